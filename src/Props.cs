using System;
using UnityEngine;

/// <summary>
/// Level record for one named prop of an item, read from JSON.
/// </summary>
[Serializable]
public class Props
{
    public string name;
    public int level;
    public string createdAt;
    //Here's a static method that converts a JSON string into an instance of this class...
    public static Props Deserlize(string data) { return JsonUtility.FromJson<Props>(data); }

      

}
