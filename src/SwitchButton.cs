using UnityEngine;
using DG.Tweening;

/// <summary>
/// An on/off switch of the settings panel; its knob moves as PanelSetting moves SoundBtn.
/// </summary>
public class SwitchButton : MonoBehaviour
{
    public Transform Knob;

    public void SwitchOn()
    {
        Knob.DOLocalMoveX(98, 0.2f);
    }

    public void SwitchOff()
    {
        Knob.DOLocalMoveX(-98, 0.2f);
    }
}
