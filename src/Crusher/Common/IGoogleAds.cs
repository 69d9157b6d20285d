using System;
using GoogleMobileAds.Api;

namespace Crusher.Common
{
    public interface IGoogleAds
    {
        RewardBasedVideoAd RewardedAd { get; }

        /// <summary>Shows the rewarded video; onRewarded runs once the player has earned its reward.</summary>
        void ShowRewarded(Action onRewarded);
    }
}
