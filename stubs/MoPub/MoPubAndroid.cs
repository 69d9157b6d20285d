// Stand-in for the MoPub ads SDK (MoPubAndroid), an ad service: the granted consent is only logged.
using UnityEngine;

public static class MoPubAndroid
{
    public static class PartnerApi
    {
        public static void GrantConsent() => Debug.Log("MoPub: consent granted");
    }
}
