/*
 * Loads and shows AdMob interstitial and rewarded video ads, and requests a new one after each is
 * closed or after a failed load is noticed. Start initializes the SDK, creates the first
 * interstitial, subscribes to the shared rewarded-video instance and starts its first load. Two
 * flags record load failures: the failure callbacks set them and the load callbacks clear them. A
 * show call that finds no loaded ad re-requests only when its flag is set, and otherwise just
 * logs. Interstitials are limited by a minimum interval and can be suspended, and rewarded
 * completions are passed on through OnRewardVideoRewarded.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Minimum gap in seconds between interstitial attempts; the check in TryToShowInterstitial
    /// uses a strict greater-than.
    /// </summary>
    [SerializeField] float secondsBetweenInterstitial;
    InterstitialAd interstitial;
    RewardBasedVideoAd rewardBasedVideo;
    /// <summary>
    /// Time.time of the last interstitial attempt or timer reset. It starts at 0, so the first
    /// attempt needs secondsBetweenInterstitial seconds since startup unless
    /// SetFirstInterstitialTimer is called.
    /// </summary>
    float previousInterstitialTime;
    bool adsPaused;
    /// <summary>
    /// Set by a failed load; the next show call consumes it and requests again.
    /// </summary>
    bool rewardFailedToLoad;
    bool interstitialFailedToLoad;
    public event Action OnRewardVideoRewarded;

    /// <summary>
    /// Becomes true on the first SetFirstInterstitialTimer call and is never cleared in this class.
    /// </summary>
    public bool FirstInterstitialTimerAlreadySet { get; private set; }

    public void Start()
    {
        string appId = "YOUR_ADMOB_APP_ID";
        MobileAds.Initialize(appId);

        // Must be assigned before any show call, because ShowInterstitial dereferences it without
        // a null check.
        interstitial = RequestInterstitial();
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Handlers are attached before the first LoadAd so the outcome of that load sets or clears
        // rewardFailedToLoad.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedFailedToLoad;
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedLoaded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;

        RequestRewardBasedVideo();
    }

    private void RequestRewardBasedVideo()
    {
        Debug.Log("Getting new reward video request");
        string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
        AdRequest request = RequestBuilder();
        rewardBasedVideo.LoadAd(request, adUnitId);
    }

    /// <summary>
    /// Returns a bottom smart banner that has already started loading; the caller holds the
    /// reference.
    /// </summary>
    BannerView RequestBanner()
    {
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

        BannerView returnBanner = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);

        AdRequest request = RequestBuilder();
        returnBanner.LoadAd(request);
        return returnBanner;
    }

    /// <summary>
    /// Each interstitial gets its own handlers, and DestroyInterstitial removes them before the
    /// object is replaced.
    /// </summary>
    InterstitialAd RequestInterstitial()
    {
        Debug.Log("Getting new interstitial request");
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        InterstitialAd returnInterstitial = new InterstitialAd(adUnitId);

        returnInterstitial.OnAdClosed += HandleAdClosed;
        returnInterstitial.OnAdFailedToLoad += InterstitialFailedToLoad;
        returnInterstitial.OnAdLoaded += InterstitialLoaded;

        AdRequest request = RequestBuilder();
        returnInterstitial.LoadAd(request);

        return returnInterstitial;
    }

    AdRequest RequestBuilder()
    {
        return new AdRequest.Builder().Build();

    }

    private void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            // Only a failed load triggers a new request; a load still in progress is left alone
            // rather than discarded.
            if (interstitialFailedToLoad)
            {
                interstitialFailedToLoad = false;
                DestroyInterstitial();
                interstitial = RequestInterstitial();
            }
            else
            {
                Debug.LogWarning("--Ads: interstitial not loaded yet!");
            }
        }
    }

    #region Interstitial callback handlers

    void HandleRewardBasedLoaded(object sender, System.EventArgs e)
    {
        rewardFailedToLoad = false;
    }

    void InterstitialLoaded(object sender, System.EventArgs e)
    {
        interstitialFailedToLoad = false;
    }

    /// <summary>
    /// A shown interstitial cannot be shown again, so it is destroyed and a fresh one starts
    /// loading right away.
    /// </summary>
    void HandleAdClosed(object sender, EventArgs args)
    {
        DestroyInterstitial();
        interstitial = RequestInterstitial();
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        RequestRewardBasedVideo();
    }

    //Currently this event is used only when we finished rewardBasedVideo
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        if (OnRewardVideoRewarded != null)
        {
            OnRewardVideoRewarded();
        }
    }

    void InterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.LogError("--Ads: interstitial Failed to load: " + e.Message);
        interstitialFailedToLoad = true;
    }

    /// <summary>
    /// Handlers are removed before Destroy so the old object can no longer change this manager's
    /// state.
    /// </summary>
    void DestroyInterstitial()
    {
        interstitial.OnAdClosed -= HandleAdClosed;
        interstitial.OnAdFailedToLoad -= InterstitialFailedToLoad;
        interstitial.OnAdLoaded -= InterstitialLoaded;
        interstitial.Destroy();
    }

    void HandleRewardBasedFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.LogError("--Ads: reward based video Failed to load: " + e.Message);
        rewardFailedToLoad = true;
    }

    #endregion

    #region ShowAds

    /// <summary>
    /// Example: with secondsBetweenInterstitial 60 and previousInterstitialTime 100, a call at time
    /// 150 gives 50, which is not above 60, so it is skipped; a call at 161 proceeds and stores
    /// 161. The timestamp is stored even if ShowInterstitial then finds nothing loaded.
    /// </summary>
    public void TryToShowInterstitial()
    {
        if (!adsPaused && Time.time - previousInterstitialTime > secondsBetweenInterstitial)
        {
            previousInterstitialTime = Time.time;
            ShowInterstitial();
        }
        else
        {
            // Reached both while paused and while the interval has not yet elapsed.
            Debug.Log("--Ads: interstitial paused");
        }
    }

    public void ShowRewardedBaseVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            if (rewardFailedToLoad)
            {
                rewardFailedToLoad = false;
                RequestRewardBasedVideo();
            }
            else
            {
                Debug.LogWarning("--Ads: reward based video not loaded yet!");
            }
        }
    }

    #endregion

    /// <summary>
    /// Only sets the flag; interstitials stay suspended until EnableAllAds is called.
    /// </summary>
    internal void PauseAllAds(float secondsToDisableAds)
    {
        adsPaused = true;
    }

    internal void EnableAllAds()
    {
        adsPaused = false;
    }

    /// <summary>
    /// Restarts the interstitial interval from the current time.
    /// </summary>
    public void SetFirstInterstitialTimer()
    {
        FirstInterstitialTimerAlreadySet = true;
        previousInterstitialTime = Time.time;
    }
}
