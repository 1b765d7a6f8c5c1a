// Stand-in for Google Mobile Ads (GoogleMobileAds.Api, legacy API): ads load at once; a shown rewarded video completes and rewards.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
    }

    public class InterstitialAd
    {
        private readonly string _adUnitId;
        private bool _loaded;

        public InterstitialAd(string adUnitId)
        {
            _adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            _loaded = true;
        }

        public bool IsLoaded()
        {
            return _loaded;
        }

        public void Show()
        {
            _loaded = false;
            Debug.Log("Interstitial ad shown: " + _adUnitId);
        }
    }

    public class RewardBasedVideoAd
    {
        private bool _loaded;

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        /// <summary>
        /// Never raised by this stub; the SDK raises it when a load fails.
        /// </summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            _loaded = true;
            if (OnAdLoaded != null)
            {
                OnAdLoaded(this, EventArgs.Empty);
            }
        }

        public bool IsLoaded()
        {
            return _loaded;
        }

        public void Show()
        {
            _loaded = false;
            Debug.Log("Rewarded video shown and watched to the end");
            // Only OnAdRewarded fires here; the SDK also raises opening, started and closed events
            // around the reward.
            if (OnAdRewarded != null)
            {
                OnAdRewarded(this, new Reward());
            }
        }
    }
}
