// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api, GoogleMobileAds.Common), an ad
// service: there is no ad network here. A requested rewarded video loads at once; showing it raises
// opening, rewarded and closed, and then it must be requested again. Only a test's own call makes the
// player close it early, with no reward.
using System;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    /// <summary>The loaded state of the one rewarded video.</summary>
    public class RewardBasedVideoAdClient
    {
        public bool Loaded { get; set; }
    }
}

namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("MobileAds initialized: " + appId);
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;

            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        readonly RewardBasedVideoAdClient client = new RewardBasedVideoAdClient();

        static RewardBasedVideoAd() => EngineHost.Resetting += () => instance = null;

        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
#pragma warning disable CS0067 // an ad always loads here
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning restore CS0067
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            client.Loaded = true;
        }

        public bool IsLoaded() => client.Loaded;

        internal bool ClosedEarlyForTests { get; set; }

        public void Show()
        {
            if (!client.Loaded) return;
            client.Loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            if (!ClosedEarlyForTests) OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
