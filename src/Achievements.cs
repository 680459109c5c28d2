/*
 * Plain JSON record of one achievement's code, reward, currency and status flags.
 */
using System;
using UnityEngine;

[Serializable]
public class Achievements
{
    public string code;
    public int reward;
    public int currency;
    public bool isAchieved;
    public bool isRewarded;


    public static Achievements Deserlize(string data) { return JsonUtility.FromJson<Achievements>(data); }

}
