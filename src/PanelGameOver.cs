/*
 * Holds the game-over panel's double button and an open flag.
 */
using UnityEngine;

public class PanelGameOver : MonoBehaviour
{
    public GameObject DoubleBtn;
    public bool isOpen;
}
