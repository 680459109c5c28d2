/*
 * Shows an offline-earnings amount and, on claim, hands the payout to OfflineEarning before
 * closing without sound.
 */
using UnityEngine;
using UnityEngine.UI;
public class RewardPopUp : DefultPopup {
    public Text reward;
    public void SetMessage(string amount) {
        reward.text=amount;
	}
    public void ClaimReward(){
        SingletonMonoBehaviour<OfflineEarning>.Instance.ClaimReward ();
        ClosePanelNoSound ();
    }
}
