// Stand-in for the Google Mobile Ads SDK (an ad service): loads succeed at once, shows are logged.
using System;
using UnityEngine;

#pragma warning disable 67 // OnAdFailedToLoad is never raised: loads never fail here
namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>What both ads do: a load succeeds at once; a shown ad is closed and no longer loaded.</summary>
    public abstract class Ad
    {
        protected string adUnitId;
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        /// <summary>
        /// Loads at once and raises OnAdLoaded during the call, unlike the Google Mobile Ads SDK,
        /// which loads over the network later and may fail.
        /// </summary>
        protected void Load()
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("Ad shown: " + GetType().Name + " " + adUnitId);
            Shown();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Shown() { }

        public void Destroy() { loaded = false; }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { Load(); }
    }

    public class RewardBasedVideoAd : Ad
    {
        static RewardBasedVideoAd instance;
        static RewardBasedVideoAd() { Host.Cleared += () => instance = null; }
        public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }

        public event EventHandler<Reward> OnAdRewarded;

        RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            Load();
        }

        /// <summary>
        /// The reward is always type reward and amount 1, while the SDK's comes from the ad unit's
        /// settings.
        /// </summary>
        protected override void Shown() { OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 }); }
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }
        public void LoadAd(AdRequest request) { }
    }
}
