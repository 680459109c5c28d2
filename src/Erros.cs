using System;
using UnityEngine;

/// <summary>
/// One entry of Error.erros. It has the same shape as Error, plus a field string.
/// </summary>
[Serializable]
public class Erros
{
    public String type;
    public ResponseCode code;
    public int subCode;
    public String message;
    public String description;
    public String field;
    public String traceId;

    //Here's a static method that converts a JSON string into an instance of this class...
    public static Erros Deserlize(string data) { return JsonUtility.FromJson<Erros>(data); }
}
