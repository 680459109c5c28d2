using System;
using UnityEngine;

[Serializable]
public class SyncItems
{
    public ItemName cannon_1;
    public ItemName cannon_2;
    public ItemName cannon_3;
    public ItemName cannon_4;
    public ItemName cannon_ultimate;

    /// <summary>
    /// Every cannon gets its own ItemName, so a fresh sync serializes all five entries. The field
    /// names become the JSON keys.
    /// </summary>
    public SyncItems()
    {
        cannon_1 = new ItemName();
        cannon_2 = new ItemName();
        cannon_3 = new ItemName();
        cannon_4 = new ItemName();
        cannon_ultimate = new ItemName();
    }

    //Here's a static method that converts a JSON string into an instance of this class...
    public static SyncItems Deserlize(string data) { return JsonUtility.FromJson<SyncItems>(data); }
    public static string Serlize(SyncItems data) { return JsonUtility.ToJson(data); }

    }
