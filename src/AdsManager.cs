/*
 * Persistent singleton that initializes the ad SDK for two ad types and shows an ad only when one
 * is loaded. ShowRewardedVideo logs the request, shows a rewarded video and logs that when one is
 * ready, and otherwise falls back to an interstitial; when neither is loaded nothing is shown.
 */
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    public string AppKey;

    private const int InterstitialAdType = 1;
    private const int RewardedVideoAdType = 128;

    void Awake()
    {
        if (!Instance) { Instance = this; DontDestroyOnLoad(this.gameObject); } else if (Instance != this) Destroy(this.gameObject);
    }

    private void Start()
    {
        // The two type values are combined with bitwise OR into one mask, so both are initialized
        // in a single call.
        Appodeal.initialize(AppKey, InterstitialAdType | RewardedVideoAdType);
    }

    public void ShowInterstitial()
    {
        if (Appodeal.isLoaded(InterstitialAdType))
        {
            Appodeal.show(InterstitialAdType);
        }
    }

    public void ShowRewardedVideo()
    {
        AnalyticManager.Instance.RequestRewardAd();
        if (Appodeal.isLoaded(RewardedVideoAdType))
        {
            Appodeal.show(RewardedVideoAdType);
            AnalyticManager.Instance.RewardAdShown();
        }
        else if (Appodeal.isLoaded(InterstitialAdType))
        {
            Appodeal.show(InterstitialAdType);
        }
    }
}
