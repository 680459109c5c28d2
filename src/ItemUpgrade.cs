using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Sits on an upgrade button: faded while the gold can't pay the upgrade.
/// </summary>
public class ItemUpgrade : MonoBehaviour
{
    public float FadeAlpha = 0.5f;

    public void FadeOn()
    {
        GetComponent<Image>().DOFade(FadeAlpha, 0.2f);
    }

    public void FadeOff()
    {
        GetComponent<Image>().DOFade(1f, 0.2f);
    }
}
