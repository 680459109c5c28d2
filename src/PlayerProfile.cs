/*
 * Holds level and gold; AddGold goes through SetGold, which stores a float and refreshes the label
 * through KMBhelper.KMBMaker.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerProfile : MonoBehaviour
{
    public int Level = 1;
    public float Gold;
    public Text GoldTxt;

    public void AddGold(float value)
    {
        SetGold(Gold + value);
    }

    public void SetGold(double gold)
    {
        Gold = (float)gold;
        GoldTxt.text = KMBhelper.KMBMaker(Gold);
    }
}
