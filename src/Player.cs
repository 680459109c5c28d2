/*
 * Links the player to its active cannons and its ultimate power.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour
{
    public List<Canon> ActiveCanon;
    public UltiPower MyUltiPower;
}
