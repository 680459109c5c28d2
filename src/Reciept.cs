/*
 * Parses JSON text with JsonUtility into a record of Store, TransactionID and Payload string
 * fields.
 */
using UnityEngine;

[System.Serializable]
public class Reciept
{
    public string Store;
    public string TransactionID;
    public string Payload;
    public static Reciept Deserlize(string data) {
        return JsonUtility.FromJson<Reciept>(data);
    }
}
