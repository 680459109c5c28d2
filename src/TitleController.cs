/*
 * Singleton that plays the title animation and opens popups, tracking only the last popup opened
 * through MessagePopup, OfflinePopUp or RewardPopUp. StartAnim also sets the game state to Finish.
 */
using UnityEngine;

public class TitleController : SingletonMonoBehaviour<TitleController>
{
    public Animation TitleAnim;
    public MessagePopUp MessagePanel;
    public OfflinePopUp OfflinePanel;
    public RewardPopUp RewardPanel;
    public Panel UpdateVersionPanel;
    DefultPopup activePopUp;

    public void StartAnim()
    {
        TitleAnim.Play();
        GameManager.Instance.GameStatu = GameStatu.Finish;
    }

    public void UpdatePanel()
    {
        UpdateVersionPanel.Open();
    }

    public void MessagePopup(string text)
    {
        MessagePanel.SetMessage(text);
        OpenPopUp(MessagePanel);
    }

    public void OfflinePopUp(string amount)
    {
        OfflinePanel.SetMessage(amount);
        OpenPopUp(OfflinePanel);
    }

    public void RewardPopUp(string amount)
    {
        RewardPanel.SetMessage(amount);
        OpenPopUp(RewardPanel);
    }

    void OpenPopUp(DefultPopup popUp)
    {
        activePopUp = popUp;
        popUp.Open();
    }

    /// <summary>
    /// Does nothing when no popup is tracked; opening a second popup first replaces the tracked one
    /// and leaves the first open. Sound index 2 plays before the close.
    /// </summary>
    public void CloseActivePopUp(bool sound)
    {
        if (activePopUp == null)
            return;
        if (sound)
        {
            PanelSetting.Instance.PlaySoundFX(2);
        }
        activePopUp.ClosePanelNoSound();
        activePopUp = null;
    }
}
