using GoogleMobileAds.Api;

namespace Crusher.Common
{
    public interface IGoogleAds
    {
        RewardBasedVideoAd RewardedAd { get; }
    }
}
