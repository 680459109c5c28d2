/*
 * Runs two clocks kept as DateTime tick strings in PlayerPrefs. The offline clock is written on
 * pause or quit while claimed is true. On resume, when the game is over, GetOfflineEarnings turns
 * elapsed minutes into an offer, and Claim or MakeDouble pays it and restarts the clock. The daily
 * clock is created by GetReward on first run, polled every frame through Update and
 * GetRewardUpdate to drive the button countdown, and restarted by ClaimReward. GetReward or
 * SaveDailyRewardTime must run before polling reads rewardTime.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class OfflineEarning : SingletonMonoBehaviour<OfflineEarning>
{
    public int coinsPerMinute = 100;
    public int minMinutes = 500;
    public long minRewardTime = 14400;
    public string offlineKey = "offline";
    public string dailyKey = "daily";
    public Button rewardButton;
    public Text timeToreward;
    public GameObject DailyNotifs;
    public Color DalyRewordColor;
    TimeSpan timePassed;
    int minutes;
    long seconds;
    bool claimed;
    int earning;
    int earningDaily;
    long rewardTime;
    bool getReward;

    protected override void Awake()
    {
        base.Awake();
    }

    private void Update()
    {
        GetRewardUpdate();
    }
    public void GetOfflineEarnings()
    {
        long offlineTime;
        if (long.TryParse(PlayerPrefs.GetString(offlineKey, "NEW"), out offlineTime))
        {
            Debug.Log("gemme my earnings");

            // Ticks come from SaveOfflineTime; a missing key yields NEW, which fails the parse and
            // takes the else branch.
            DateTime time = new DateTime(offlineTime);
            timePassed = DateTime.Now - time;
            minutes = (int)timePassed.TotalMinutes;
            if (minutes >= minMinutes)
            {
                // For example, 600 minutes at 100 coins and level 2 gives 120000.
                earning = coinsPerMinute * minutes * GameManager.Instance.MyPlayerProfile.Level;

                TitleController.Instance.OfflinePopUp(earning.ToString());

            }
            else
            {
                // With nothing to offer, the next pause or quit may overwrite the start time.
                claimed = true;
                Debug.Log("no earning");
            }
        }
        else
        {
            claimed = true;
            minutes = 0;
        }
        GetReward();
    }

    internal void SaveDailyRewardTime()
    {
        PlayerPrefs.SetString(dailyKey, DateTime.Now.Ticks.ToString());
        // Reads back the saved ticks so rewardTime, used every frame, matches the stored value.
        long.TryParse(PlayerPrefs.GetString(dailyKey, "NEW"), out rewardTime);
    }

    internal void SaveOfflineTime()
    {
        PlayerPrefs.SetString(offlineKey, DateTime.Now.Ticks.ToString());

    }


    public void GetReward()
    {


        // NEW marks a player who has never had a daily time saved.
        if (PlayerPrefs.GetString(dailyKey, "NEW") != "NEW")
        {
            if (long.TryParse(PlayerPrefs.GetString(dailyKey, "NEW"), out rewardTime))
            {

                DateTime time = new DateTime(rewardTime);
                timePassed = DateTime.Now - time;
                seconds = (int)timePassed.TotalSeconds;
                if (seconds >= minRewardTime)
                {
                    earningDaily = (int)((minRewardTime / 60) * GameManager.Instance.MyPlayerProfile.Level);
                }
                else
                    earningDaily = 0;

            }
            else
            {
                seconds = 0;
                earningDaily = 0;
            }
        }
        else
        {
            Debug.LogError("New");
            // On first run the button starts disabled at 00:00:00 and the clock starts now.
            SetRewardButton(false, 0, 0);
            SaveDailyRewardTime();
        }
    }

    public void GetRewardUpdate()
    {

        if (PlayerPrefs.GetString(dailyKey, "NEW") != "NEW")
        {
            bool timeout = false;

            DateTime time = new DateTime(rewardTime);
            timePassed = DateTime.Now - time;
            seconds = (int)timePassed.TotalSeconds;
            if (seconds >= minRewardTime)
            {

                // With 14400 seconds the wait is 240 minutes; at level 3 and 100 coins per minute
                // this gives 72000.
                earningDaily = (int)((minRewardTime / 60) * GameManager.Instance.MyPlayerProfile.Level * coinsPerMinute);
                timeout = true;


            }
            else
            {
                timeout = false;
                earningDaily = 0;

            }
            // The remaining seconds are only displayed while not ready.
            SetRewardButton(timeout, earningDaily, (minRewardTime - seconds));
        }
    }

    public void OpenReward()
    {
        // earningDaily is nonzero only after GetReward or GetRewardUpdate found the wait elapsed.
        if (earningDaily != 0)
        {
            TitleController.Instance.RewardPopUp(earningDaily.ToString());
        }
    }
    internal void SetRewardButton(bool on, int earning, long time)
    {
        if (!on)
        {

            rewardButton.interactable = false;
            // For example, 3725 seconds shows 01:02:05; hours are not wrapped into days.
            timeToreward.text = string.Format("{0:00}:{1:00}:{2:00}", time / 3600, (time / 60) % 60, time % 60);
            rewardButton.GetComponent<Image>().color = Color.white;
        }
        else
        {

            rewardButton.interactable = true;
            timeToreward.text = "Ready!";
            rewardButton.GetComponent<Image>().color = DalyRewordColor;
        }
    }

    public void Claim()
    {
        PanelSetting.Instance.PlaySoundFX(0);

        GameManager.Instance.MyPlayerProfile.AddGold(earning);
        // Clearing the amount and restarting the clock keeps the same minutes from paying twice.
        earning = 0;
        SaveOfflineTime();
        claimed = true;



    }
    public void ClaimReward()
    {
        PanelSetting.Instance.PlaySoundFX(0);

        GameManager.Instance.MyPlayerProfile.AddGold(earningDaily);
        earningDaily = 0;
        // Restarts the countdown and refreshes rewardTime for the next frame's check.
        SaveDailyRewardTime();


    }
    public void RefuseReward()
    {

    }
    public void MakeDouble()
    {
        // Doubles the pending offer before Claim pays and resets it.
        earning *= 2;
        Claim();
    }

    private void OnApplicationPause(bool pause)
    {

        // Pause events before the save has loaded are ignored.
        if (SaveManager.Instance.gameLoaded)
        {
            if (!pause)
            {
                // Offers offline earnings on resume only when the game is over and its panel is
                // closed.
                if (GameManager.Instance.GameStatu == GameStatu.GameOver && !(GameManager.Instance.PanelGameOver.isOpen))
                {
                    // Stays false while an offer is pending, so pause and quit keep the old start
                    // time.
                    claimed = false;
                    GetOfflineEarnings();
                }
            }
            else
            {
                if (claimed)
                {
                    Debug.Log("app quit");

                    SaveOfflineTime();
                }

            }
        }
    }
    void OnApplicationQuit()
    {
        if (SaveManager.Instance.gameLoaded)
        {

            if (claimed)
            {
                Debug.LogError("app quit");

                SaveOfflineTime();

            }

        }
    }
}
