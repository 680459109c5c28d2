/*
 * Initializes the Advertisement SDK with the game ID and test mode of the AdsManager found in the
 * scene, then shows the banner placement once it is ready.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
public class BannerAds : MonoBehaviour
{
    public string bannerPlacement = "InGame_Banner";


    void Start()
    {
    
      
        Debug.LogError(SingletonMonoBehaviour<AdsManager>.Instance.gameIdAndroid + SingletonMonoBehaviour<AdsManager>.Instance.testMode);
        Advertisement.Initialize(SingletonMonoBehaviour<AdsManager>.Instance.gameIdAndroid, SingletonMonoBehaviour<AdsManager>.Instance.testMode);
        StartCoroutine(ShowBannerWhenReady());
  
    }

    // Update is called once per frame
    void Update()
    {


    }
    IEnumerator ShowBannerWhenReady()
   
{

        // Readiness is polled every half second with no time limit, so the banner appears whenever
        // the placement loads.
        while (!Advertisement.IsReady(bannerPlacement))
        {
            yield return new WaitForSeconds(0.5f);
        }
        Advertisement.Banner.Show(bannerPlacement);
    }
      
}
