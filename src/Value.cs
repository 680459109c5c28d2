using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Value
{
    public string nickname;
    public string avatarUrl;
    public string email;
    public Version appVersion;
    public int score;
    public int rank;
    public int xp;
    public double gold;
    public int floos;
    public Achievements[] achievements;
    public List<Items> items;
    public PlayerData player;
    public string accessToken;
    public string refreshToken;

    /// <summary>
    /// A new Value starts with an empty items list and non-null player and appVersion, so callers
    /// can fill them before any server data arrives.
    /// </summary>
    public Value() 
    {
        items=new List<Items>();
        player = new PlayerData();
        appVersion = new Version();
    }
    //Here's a static method that converts a JSON string into an instance of this class...
    public static Value Deserlize(string data) { return JsonUtility.FromJson<Value>(data); }



      

}
