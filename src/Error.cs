using System;
using UnityEngine;

[Serializable]
public class Error
{ 
    public String type;
    public ResponseCode code;
    public int subCode;
    public String message;
    public String description;
    public String traceId;
    public Erros[] erros;

    /// <summary>
    /// erros starts as an empty array, so loops over it run zero times instead of failing on null.
    /// </summary>
    public Error() 
    {
        erros = new Erros[0];
    }
    //Here's a static method that converts a JSON string into an instance of this class...
    public static Error Deserlize(string data) { return JsonUtility.FromJson<Error>(data); }
}
