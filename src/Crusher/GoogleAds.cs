/*
 * Shows rewarded video ads through the Google Mobile Ads plugin and runs a caller's callback when
 * the viewer earns the reward. Start initializes the SDK, takes the plugin's shared rewarded-video
 * object, subscribes the handlers and loads the first ad, and each close loads the next one.
 * ShowRewarded stores the callback and shows the loaded ad, and the reward handler later runs and
 * clears it. Instance is published so other code can reach this component.
 */
using Crusher.Common;
using GoogleMobileAds.Api;
using Crusher.Core;
using System;
using UnityEngine;

namespace Crusher
{
    public class GoogleAds : MonoBehaviour, IGoogleAds
    {
        /// <summary>
        /// Assigned in both Awake and Start, so it points at the last GoogleAds component to wake,
        /// and callers can use it only after that Awake has run.
        /// </summary>
        public static IGoogleAds Instance;

        private RewardBasedVideoAd rewardBasedVideo;
        private Action onRewarded;
        public RewardBasedVideoAd RewardedAd
        {
            get { return rewardBasedVideo; }
        }

        private void Awake()
        {
            Instance = this;
        }

        public void Start()
        {
            string appId = "YOUR_ADMOB_APP_ID";
            MobileAds.Initialize(appId);
            Instance = this;
            this.rewardBasedVideo = RewardBasedVideoAd.Instance;
            // Called when an ad is shown.
            this.rewardBasedVideo.OnAdOpening += HandleOnAdOpened;
            // Called when the ad is closed.
            this.rewardBasedVideo.OnAdClosed += HandleOnAdClosed;
            this.rewardBasedVideo.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            this.rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;

            RequestAds();
        }

        private void RequestAds()
        {
            string adUnitId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";
            AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID_1").AddTestDevice("YOUR_TEST_DEVICE_ID_2").Build();

            rewardBasedVideo.LoadAd(request, adUnitId);
        }

        /// <summary>
        /// The callback stays stored until the reward event fires or a later call replaces it, so
        /// closing the ad without a reward leaves it in place.
        /// </summary>
        public void ShowRewarded(Action onRewarded)
        {
            this.onRewarded = onRewarded;
            rewardBasedVideo.Show();
        }

        public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            MonoBehaviour.print("HandleFailedToReceiveAd event received with message: "
                                + args.Message);
        }

        public void HandleOnAdOpened(object sender, EventArgs args)
        {
            MonoBehaviour.print("HandleAdOpened event received");
        }

        public void HandleOnAdClosed(object sender, EventArgs args)
        {
            MonoBehaviour.print("HandleAdClosed event received");

            // Reloading on close keeps an ad ready for the next ShowRewarded call.
            RequestAds();
        }

        public void HandleOnAdLeavingApplication(object sender, EventArgs args)
        {
            MonoBehaviour.print("HandleAdLeavingApplication event received");
        }

		public void HandleRewardBasedVideoRewarded(object sender, Reward args)
		{
            // Only the ad being shown pays, and only once.
            var reward = onRewarded;
            onRewarded = null;
            reward?.Invoke();
        }
	}
}
