using UnityEngine;

/// <summary>
/// Tutorial step 4: hold the charge until the bar is full (IsDone), then the shot fills the ultimate.
/// </summary>
public class Step04 : MonoBehaviour
{
    public bool IsReady = true;
    public bool IsDone;
    public Animation StepAnim;
    public GameObject UltiHint;
    public BarCharge Bar;

    void Update()
    {
        IsDone = IsReady && Bar.BarTransform.fillAmount >= 1f;
    }

    public void Restart()
    {
        IsDone = false;
        IsReady = true;
        StepAnim.Play();
    }

    public void OpenUlti()
    {
        UltiHint.SetActive(true);
    }

    public void EndStep()
    {
        UltiHint.SetActive(false);
        TutoManager.Instance.NextStep();
    }
}
