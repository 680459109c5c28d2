using System;
using UnityEngine;

[Serializable]
public class PropName
{
        /// <summary>
        /// Each upgrade level starts at 1, not 0.
        /// </summary>
        public int damage = 1;
        public int critical_damage = 1;
        public int critical_chance = 1;
        public int cooldown = 1;

    //Here's a static method that converts a JSON string into an instance of this class...
    public static PropName Deserlize(string data) { return JsonUtility.FromJson<PropName>(data); }
    public static string Serlize(PropName data) { return JsonUtility.ToJson(data); }

}
