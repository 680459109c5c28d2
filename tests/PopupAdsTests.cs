/*
 * Drives the title screen's popups, offline earnings, the daily reward and rewarded ads. Absences
 * are faked by backdating the tick stamps kept in PlayerPrefs before a restart. Ad outcomes come
 * from the Monetization result that the base class sets to Finished. The paid amounts are checked
 * exactly because every payout starts from zero gold at level 2.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Monetization;
using UnityEngine.UI;
using Xunit;

public class PopupAdsTests : GameTest
{
    static PlayerProfile Profile { get { return GameManager.Instance.MyPlayerProfile; } }

    // Ends a first run, then starts again as if the player had been away and the reward had waited.
    void ComeBackAfter(int offlineMinutes, int rewardMinutes)
    {
        Play();
        // At level 2 and zero gold the sums below are exact: 600 minutes away pays 120,000, which
        // is 200 per minute.
        Profile.Level = 2;
        Profile.SetGold(0);
        Quit();
        // Both stamps are DateTime ticks stored as strings, so subtracting minutes fakes the time
        // spent away and the time since the last reward.
        PlayerPrefs.SetString("offline", DateTime.Now.AddMinutes(-offlineMinutes).Ticks.ToString());
        PlayerPrefs.SetString("daily", DateTime.Now.AddMinutes(-rewardMinutes).Ticks.ToString());
        // Save writes the backdated stamps to the prefs file before Start points PlayerPrefs at it
        // again.
        PlayerPrefs.Save();
        Start();
    }

    [Fact]
    public void TitleLetsTheCannonsFireOrAsksForAnUpdate()
    {
        // With no network, the title runs straight away without waiting for the server.
        Application.internetReachability = NetworkReachability.NotReachable;
        Start();
        Assert.True(Get<Animation>("TitleController").isPlaying);
        Assert.Equal(GameStatu.Finish, GameManager.Instance.GameStatu);
        TitleController.Instance.UpdatePanel();
        Assert.True(Get<Panel>("UpdatePanel").IsOpen());
    }

    [Fact]
    public void PopupsShowTheirTextAndTheActiveOneCloses()
    {
        Start();
        TitleController title = TitleController.Instance;
        title.MessagePopup("hello");
        title.RewardPopUp("50");
        title.OfflinePopUp("1234");
        Assert.Equal("hello", Get<Text>("Message").text);
        Assert.Equal("50", Get<Text>("DailyReward").text);
        // The offline reward is shown with a thousands separator, while the daily reward text
        // keeps the raw string.
        Assert.Equal("1,234", Get<Text>("OfflineReward").text);
        // Only the last popup opened closes, which is the offline one. The message popup stays
        // open, and the Close clip is played.
        title.CloseActivePopUp(true);
        Assert.False(Get<OfflinePopUp>("OfflinePopUp").IsOpen());
        Assert.True(Get<MessagePopUp>("MessagePopUp").IsOpen());
        Assert.Equal("Close", PanelSetting.Instance.MyAudio.clip.name);
    }

    [Fact]
    public void OfflineEarningsArePaidAfterAnAbsence()
    {
        Play();
        Assert.False(Get<OfflinePopUp>("OfflinePopUp").IsOpen());
        Quit();
        // Quitting is what writes the offline stamp.
        Assert.True(PlayerPrefs.HasKey("offline"));

        ComeBackAfter(600, 0);
        Assert.True(Get<OfflinePopUp>("OfflinePopUp").IsOpen());
        Assert.Equal("120,000", Get<Text>("OfflineReward").text);
        Get<OfflinePopUp>("OfflinePopUp").Claim();
        Assert.Equal(120000f, Profile.Gold);
        Assert.False(Get<OfflinePopUp>("OfflinePopUp").IsOpen());
        // Claiming restarts the away clock at the present moment.
        Assert.True(DateTime.Now.Ticks - long.Parse(PlayerPrefs.GetString("offline")) < TimeSpan.TicksPerMinute);

        ComeBackAfter(600, 0);
        Get<OfflinePopUp>("OfflinePopUp").Double();
        // Doubling pays after the ad finishes, so the test waits; 2 × 120,000 gives 240,000.
        Until(() => Profile.Gold == 240000f);

        // From here ads report Skipped. 499 minutes is too short to open the popup at all.
        Monetization.result = ShowResult.Skipped;
        ComeBackAfter(499, 0);
        Assert.False(Get<OfflinePopUp>("OfflinePopUp").IsOpen());
        ComeBackAfter(600, 0);
        Get<OfflinePopUp>("OfflinePopUp").Double();
        // A skipped ad still pays the single amount, 120,000, since gold was reset to zero.
        Until(() => Profile.Gold == 120000f);

        // A pause during the title, as after a game over, starts the away clock; the resume pays.
        ComeBackAfter(100, 0);
        Program.Command("pause", System.IO.TextWriter.Null);
        Assert.False(Get<OfflinePopUp>("OfflinePopUp").IsOpen());
        // The stamp the pause just wrote is moved 600 minutes back, so the resume sees a
        // 600-minute absence.
        PlayerPrefs.SetString("offline", (long.Parse(PlayerPrefs.GetString("offline")) - 600 * TimeSpan.TicksPerMinute).ToString());
        Program.Command("resume", System.IO.TextWriter.Null);
        Assert.True(Get<OfflinePopUp>("OfflinePopUp").IsOpen());
        Assert.Equal("120,000", Get<Text>("OfflineReward").text);
    }

    [Fact]
    public void DailyRewardCountsDownThenPays()
    {
        Play();
        // Right after a claim the countdown reads between 03:00:00 and 04:59:59. A reward 241
        // minutes old is already Ready.
        Assert.Matches("^0[34]:[0-5][0-9]:[0-5][0-9]$", Get<Text>("RewardTime").text);
        Assert.False(Get<Button>("RewardBtn").interactable);

        ComeBackAfter(0, 241);
        Assert.Equal("Ready!", Get<Text>("RewardTime").text);
        Assert.True(Get<Button>("RewardBtn").interactable);
        OfflineEarning.Instance.OpenReward();
        // The daily reward at level 2 is 48,000.
        Assert.Equal("48000", Get<Text>("DailyReward").text);
        Get<RewardPopUp>("RewardPopUp").ClaimReward();
        Assert.Equal(48000f, Profile.Gold);
        Frames(1);
        Assert.Matches("^0[34]:", Get<Text>("RewardTime").text);

        PlayerPrefs.SetString("daily", DateTime.Now.AddMinutes(-300).Ticks.ToString());
        OfflineEarning.Instance.GetReward();
        Frames(1);
        // With the stamp 300 minutes old, GetReward makes the reward claimable again through the
        // offline popup, adding 48,000 for 96,000 in all.
        Get<OfflinePopUp>("OfflinePopUp").ClaimReward();
        Until(() => Profile.Gold == 96000f);
    }

    [Fact]
    public void RewardedAdsPayOnlyWhenFinishedAndTheBannerShows()
    {
        Advertisement.Banner.shown = null;
        Play();
        Profile.SetGold(100);
        // A finished ad doubles the game-over gold from 100 to 200. It also hides the double
        // button and shows the in-game banner.
        AdsManager.Instance.DoubleGameReward();
        Until(() => Profile.Gold == 200f);
        Assert.False(GameManager.Instance.PanelGameOver.DoubleBtn.activeSelf);
        Assert.Equal("InGame_Banner", Advertisement.Banner.shown);

        Monetization.result = ShowResult.Skipped;
        AdsManager.Instance.DoubleGameReward();
        AdsManager.Instance.StartAD();
        // After a skipped ad and 12 frames, gold is still 200 and the loading overlay is gone.
        Frames(12);
        Assert.Equal(200f, Profile.Gold);
        Assert.False(AdsManager.Instance.Loading.activeSelf);
    }

    [Fact]
    public void NoAdsMessageShowsWhenNoAdIsReady()
    {
        Advertisement.Banner.shown = null;
        Application.internetReachability = NetworkReachability.NotReachable;
        // An empty ads game id and no network mean no ad ever becomes ready.
        Start("");
        AdsManager.Instance.DoubleGameReward();
        Assert.True(AdsManager.Instance.Loading.activeSelf);
        // Each frame is 0.1 s. No message has appeared after 4.5 s, but it has after 5.5 s, so the
        // give-up delay falls between the two.
        Frames(45);
        Assert.False(Get<MessagePopUp>("MessagePopUp").IsOpen());
        Frames(10);
        Assert.Equal("No ads available right now", Get<Text>("Message").text);
        Assert.True(GameManager.Instance.PanelGameOver.DoubleBtn.activeSelf);
        Assert.Null(Advertisement.Banner.shown);
    }
}
