using UnityEngine;
using UnityEngine.UI;

public class BarCharge : MonoBehaviour
{
    [Header("Motion Param")]
    public Animation MyAnim;
    public string MotionName;
    public float Speed;

    [Header("Controller Param")]
    public Image BarTransform;
    public float MaxHeight;
    public float Value;
    public CercleCharge MyCercle;

    // Use this for initialization
    void Start()
    {
        MyAnim[MotionName].speed = Speed;
        BarTransform.fillAmount = 0f;
    }

    public void StartMotion()
    {
        MyAnim.Play();
    }

    public void GetValue()
    {
        MyAnim.Stop();
        Value = BarTransform.fillAmount;

        // A floor of 0.1 keeps an early release from scaling the shot to zero.
        if (Value <= 0.1f)
        {
            Value = 0.1f;
        }
    }

    public void CancelCharge()
    {
        Value = 0.1f;
        // Cancel is set first, so this release fires nothing and the next one fires as usual.
        MyCercle.Cancel = true;
        MyCercle.GetUpValue();
    }

    public void Init()
    {
        BarTransform.fillAmount = 0f;
        Value = 0.1f;
    }
}
