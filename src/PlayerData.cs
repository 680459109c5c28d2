using System;
using UnityEngine;

/// <summary>
/// Plain data holder. JsonUtility converts only its public fields.
/// </summary>
[Serializable]
public class PlayerData
{
    public bool merged;
    public string nickname;

    //Here's a static method that converts a JSON string into an instance of this class...
    public static PlayerData Deserlize(string data) { return JsonUtility.FromJson<PlayerData>(data); }
}
