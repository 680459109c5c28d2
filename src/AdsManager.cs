/*
 * Shows Unity Monetization video ads on request and hands each outcome to game code. Every public
 * entry point starts a coroutine that shows the Loading overlay and polls until the placement is
 * ready or a time limit passes. It then shows the ad with a callback. Rewarded placements wait up
 * to five seconds and show a localized "NoAds" popup on timeout. The interstitial waits one second
 * and skips silently. The reward callbacks grant their bonus only on a Finished result, but their
 * cleanup runs for any result.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.UI;

public class AdsManager : SingletonMonoBehaviour<AdsManager>
{
    [Header("Monetization Params")]
    public string gameIdAndroid = "";
    public string gameIdIOS = "";

    public string rewardedVideoId = "rewardedVideo";
    public string videoId = "video";
    public bool testMode = true;



    private ShowAdCallbacks adsCallBacks;
    private ShowAdCallbacks adsCallBacksVideo;
    private ShowAdPlacementContent adInter;


    public GameObject Loading;

    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {
        // The SDK is initialized here with the Android game ID, and both ad coroutines need this
        // before a placement can become ready.
        Monetization.Initialize(gameIdAndroid, testMode);
    }

    #region GamePanel

    public void DoubleGameReward()
    {
        StartCoroutine(ShowAdWhenReady(GameFinishCallback));
    }
    public void DoubleOfflineReward()
    {
        StartCoroutine(ShowAdWhenReady(OfflineFinishCallback));
    }
    public void GetReward()
    {
        StartCoroutine(ShowAdWhenReady(RewardFinishCallback));
    }


    public void StartAD()
    {

        StartCoroutine(ShowInterAdWhenReady(InterFinishCallback));
    }
    private IEnumerator ShowAdWhenReady(ShowAdFinishCallback RewardCallback)
    {
        Loading.SetActive(true);
        float timeWaite = 0;
        // Time is summed from deltaTime, and each WaitForSeconds(0) resumes about a frame later,
        // so at 60 fps the loop polls roughly 300 times before the 5 s limit.
        while (!Monetization.IsReady(rewardedVideoId) && timeWaite < 5f)
        {
            timeWaite += Time.deltaTime;
            Debug.LogError("wait");
  
            yield return new WaitForSeconds(0);
        }
        Loading.SetActive(false);


        ShowAdPlacementContent ad = Monetization.GetPlacementContent(rewardedVideoId) as ShowAdPlacementContent;
        // On timeout the player gets the localized NoAds message instead of an ad; otherwise the
        // placement is shown and RewardCallback receives its ShowResult.
        if (timeWaite >= 5)
        {

      
            SingletonMonoBehaviour<TitleController>.Instance.MessagePopup(LocalizationManager.instance.GetLocalizedValue("NoAds"));
            timeWaite = 0;
    
        }
       else if (ad != null)
        {
            ad.Show(RewardCallback);
        }
    }
    private IEnumerator ShowInterAdWhenReady(ShowAdFinishCallback RewardCallback)
    {
        Loading.SetActive(true);
        float timeWaite = 0;
        while (!Monetization.IsReady(videoId) && timeWaite < 1f)
        {
            timeWaite += Time.deltaTime;
            Debug.LogError("wait");

            yield return new WaitForSeconds(0);
        }
        Loading.SetActive(false);     
        // Unlike the rewarded path, readiness is checked again after the one-second wait, and
        // nothing is shown or reported if the placement is still not ready.
        if(Monetization.IsReady(videoId))
        {
           
            adInter = Monetization.GetPlacementContent(videoId) as ShowAdPlacementContent;

            if (adInter != null)
            {
                adInter.Show(RewardCallback);
            }
        }
    }
    private void GameFinishCallback(ShowResult result)
    {
        // Gold is doubled only when the video was watched to the end, but the double button is
        // hidden whether the ad finished, was skipped or failed.
        if (result == ShowResult.Finished)
        {

            GameManager.Instance.DoubleGold();
        }
        GameManager.Instance.PanelGameOver.DoubleBtn.SetActive(false);
    }


    
    private void OfflineFinishCallback(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            SingletonMonoBehaviour<OfflineEarning>.Instance.MakeDouble();
        }
    
     // Offline earnings are claimed for every result and are doubled first only when the ad
     // finished.
     SingletonMonoBehaviour<OfflineEarning>.Instance.Claim();
        SingletonMonoBehaviour<TitleController>.Instance.CloseActivePopUp(false);
    }
    #endregion

    #region PlayerUpgrade

    void RewardFinishCallback(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            SingletonMonoBehaviour<OfflineEarning>.Instance.ClaimReward();
        }

        SingletonMonoBehaviour<TitleController>.Instance.CloseActivePopUp(false);

    } // This callback holds the logic applied on the player when he completes the full view of a RewardedVideo.

    void InterFinishCallback(ShowResult result)
    {

    }



    #endregion
}
