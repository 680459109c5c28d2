using System;
using UnityEngine;

[Serializable]
public class ItemName
{
    public int quantity;
    /// <summary>
    /// Entries start locked until a caller sets otherwise.
    /// </summary>
    public bool isLocked = true;
    public PropName props;

    /// <summary>
    /// props is created here, so a new entry always has upgrade levels to read.
    /// </summary>
    public ItemName()
    {
        props = new PropName();
    }

    //Here's a static method that converts a JSON string into an instance of this class...
    public static ItemName Deserlize(string data) { return JsonUtility.FromJson<ItemName>(data); }
    public static string Serlize(ItemName data) { return JsonUtility.ToJson(data); }




}
