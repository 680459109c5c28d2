/*
 * Drives one cannon's timing circle. A needle animation turns while the cannon is ready; a press
 * freezes it and starts the charge bar; the release multiplies both readings, rates the shot,
 * fires the cannon and adds a strike. After a shot Ready is false, so Update counts up to the
 * cannon's CoolDownTimer, then Init makes it ready again. BarCharge can set Cancel to swallow one
 * release, and tutorial step 3 adds reactions to both press and release.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CercleCharge : MonoBehaviour {
    [Header("Motion Param")]
    public Animation MyAnim;
    public Animation CercleMotion;
    public Animation CoolDwonAnim;
    public Image Mask;
    public Transform BarCooldwn;
    public string MotionName;
    public float Speed;
    public Text MessageTxt;
    public Animation MessageMotion;
    public Color[] MessageColor;

    public Image NeedleImg;
    public Image CercleImg;

    [Header("Cooldown Param")]

    public float Count;

    [Header("Controller Param")]
    public BarCharge MyBarCharge;
    public Canon MyCanon;
    public Transform NeedleTransform;
    public float MaxAngle;
    public float NeedleZRot;
    public float Value;
    public bool Cancel;
    public bool Ready;
    public bool IsDown;



    // Use this for initialization
    void Start()
    {
       Init();
    }

    private void Update()
    {

        if (MyCanon.CanonStatu == CanonStatu.Locked && GameManager.Instance.GameStatu != GameStatu.Finish)
            return;

    
        if (!Ready)
        {

            // With CoolDownTimer 2 and Count 0.5, the mask fills 0.75 and the bar scales to 0.25
            // in x.
            if (Count < MyCanon.CoolDownTimer)
            {
                Count += Time.deltaTime;

                Mask.fillAmount = 1 - (Count / MyCanon.CoolDownTimer);

                BarCooldwn.localScale = new Vector3(Count / MyCanon.CoolDownTimer, BarCooldwn.localScale.y, BarCooldwn.localScale.z);
            }
            else
            {
                CoolDwonAnim.Play();
                Init();
         
            }
        }
    
    }

    /// <summary>
    /// Angles above 180 are folded so both sides of zero count alike, then scaled: 340 degrees
    /// folds to 20, and with MaxAngle 80 the value is 0.75.
    /// </summary>
    public void GetDonwValue()
    {
        if (Ready && GameManager.Instance.GameStatu == GameStatu.Finish && MyCanon.CanonStatu == CanonStatu.UnLocekd)
        {
            CoolDwonAnim.Stop();

            Mask.fillAmount = 1;

            BarCooldwn.localScale = new Vector3(0, BarCooldwn.localScale.y, BarCooldwn.localScale.z);


            IsDown = true;
            // Speed 0 holds the needle still; Init restores Speed.
            MyAnim[MotionName].speed = 0f;
            NeedleZRot = NeedleTransform.eulerAngles.z;

            if (NeedleZRot > 180)
            {
                NeedleZRot = 360 - NeedleZRot;
            }

            Value = 1 - (NeedleZRot / MaxAngle);
            MyBarCharge.StartMotion();
        }

        if(!TutoManager.Instance.EndTuto && TutoManager.Instance.IndexCurrentStep == 3)
        {
            if(((Step04)TutoManager.Instance.CurrentStep).IsReady)
            {
                MyBarCharge.MyAnim.Play("TutoBarCharge");
            }
        }
    }

    public void GetUpValue()

    {
        // Fires only on a release that follows a press while ready, not cancelled and unlocked.
        // Needle value 0.75 times bar value 0.8 gives 0.6. Cancel is cleared afterwards in every
        // case.
        if (!Cancel && Ready && IsDown && MyCanon.CanonStatu == CanonStatu.UnLocekd)
        {

            IsDown = false;
            Ready = false;
            MyBarCharge.GetValue();

            Value *= MyBarCharge.Value;

            Message(Value);
            MyCanon.Fire(Value);
            CercleMotion.Play();
            GameManager.Instance.MyStrike.AddStrike();


        }
        Cancel = false;

        if (!TutoManager.Instance.EndTuto && TutoManager.Instance.IndexCurrentStep == 3)
        {
            if(!((Step04)TutoManager.Instance.CurrentStep).IsDone)
            {
                if (((Step04)TutoManager.Instance.CurrentStep).IsReady)
                {
                    ((Step04)TutoManager.Instance.CurrentStep).Restart();
                }
            }
            else
            {
                Message(0.9f);
                MyCanon.Fire(0);

                GameManager.Instance.MyPlayer.MyUltiPower.AddCharge(0.25f);

                if(!GameManager.Instance.MyPlayer.MyUltiPower.Ready)
                {
                    ((Step04)TutoManager.Instance.CurrentStep).OpenUlti();
                }
                else
                {

                    ((Step04)TutoManager.Instance.CurrentStep).EndStep();
                }

              
            }


        }

    }

    public void Init()
    {
        Ready = true;
        Cancel = false;
        IsDown = false;
        Count = 0f;
        MyAnim[MotionName].speed = Speed;
        MyBarCharge.Init();
        CercleMotion.Stop();

        Mask.fillAmount = 1;
        BarCooldwn.localScale = new Vector3(1,BarCooldwn.localScale.y, BarCooldwn.localScale.z);
    }


    /// <summary>
    /// Values of at least 0.9 give PERFECT, above 0.7 give AWESOME and above 0.5 give GOOD, adding
    /// 0.25, 0.2 or 0.15 ult charge; lower values show nothing. MessageColor needs three entries.
    /// </summary>
    public void Message(float value)
    {
        if(value >= 0.9f)
        {

            MessageTxt.text = "PERFECT";
            MessageTxt.color = MessageColor[0];
            MessageMotion.Play();
            GameManager.Instance.MyPlayer.MyUltiPower.AddCharge(0.25f);
        }
        else if(value > 0.7f)
        {
            MessageTxt.text = "AWESOME";
            MessageTxt.color = MessageColor[1];
            MessageMotion.Play();
            GameManager.Instance.MyPlayer.MyUltiPower.AddCharge(0.2f);

        }
        else if(value >0.5f)
        {
            MessageTxt.text = "GOOD";
            MessageTxt.color = MessageColor[2];
            MessageMotion.Play();
            GameManager.Instance.MyPlayer.MyUltiPower.AddCharge(0.15f);
        }
    }

    public void Active()
    {
        MyAnim.Play();
        // A duration of zero applies the alpha immediately.
        NeedleImg.DOFade(1,0f);
        CercleImg.DOFade(1, 0f);
        Mask.DOFade(0.3f, 0f);
    }

    public void DesActive()
    {
        MyAnim.Stop();
        NeedleImg.DOFade(0.09f, 0f);
        CercleImg.DOFade(0.09f, 0f);
        Mask.DOFade(0.3f, 0f);
    }
}
