/*
 * Offline reward popup whose buttons delegate to the earnings or ads singleton, then close
 * silently.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfflinePopUp : DefultPopup
{
    public Text reward;

    public void SetMessage(string amount)
    {

        // amount must parse as an int; 120000 shows as 120,000 under a comma-grouping culture.
        reward.text = string.Format("{0:n0}", int.Parse(amount));
    }

    public void Claim()
    {
        OfflineEarning.Instance.Claim();
        ClosePanelNoSound();
    }
    public void Double()
    {
        AdsManager.Instance.DoubleOfflineReward();
        ClosePanelNoSound();
    }
    public void ClaimReward()
    {
        AdsManager.Instance.GetReward();
        ClosePanelNoSound();
    }
}
