// Stand-in for the ads and analytics SDK bundle (SDKBundleManager): no ad network or analytics service
// is here. Events are logged; an ad placement is ready once the ads were initialised with its id.
using System.Collections.Generic;
using UnityEngine;

public enum AdType
{
    INTERSTITIAL,
    BANNER,
    REWARDEDVIDEO
}

public class SDKBundleManager
{
    static SDKBundleManager instance;

    static SDKBundleManager() => EngineHost.Resetting += () => instance = null;

    public static SDKBundleManager Instance => instance ??= new SDKBundleManager();

    public readonly FacebookManager fbManager = new FacebookManager();
    public readonly AdsManager adsManager = new AdsManager();
    public readonly TenjinManager tenjinManager = new TenjinManager();

    public class FacebookManager
    {
        public void TrackEvent(string name, Dictionary<string, object> parameters) => Debug.Log("Tracked event: " + name);
    }

    public class AdsManager
    {
        readonly HashSet<(string, AdType)> placements = new HashSet<(string, AdType)>();

        public void InitializeAdsWith(string[] interstitialIds, string[] bannerIds, string[] rewardedIds)
        {
            foreach (var id in interstitialIds) placements.Add((id, AdType.INTERSTITIAL));
            foreach (var id in bannerIds) placements.Add((id, AdType.BANNER));
            foreach (var id in rewardedIds) placements.Add((id, AdType.REWARDEDVIDEO));
        }

        public bool IsPlacementReady(string id, AdType type) => placements.Contains((id, type));
    }

    public class TenjinManager
    {
        public void SetApiKey(string apiKey)
        {
        }
    }
}
