using  System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Items 
{
    public string name;
    public string nickname;
    public string type;
    public int score;
    public int rank;
    public int quantity;
    public int level;
    public bool isConsumable;
    public bool isApplied;
    public bool isLocked;
    public List<Props> props;
    public string createdAt;

    /// <summary>
    /// props starts as an empty list, so entries can be appended without a null check.
    /// </summary>
    public Items() {
        props = new List<Props>();
    }
    //Here's a static method that converts a JSON string into an instance of this class...
    public static Items Deserlize(string data) { return JsonUtility.FromJson<Items>(data); }

      
}
