namespace Crusher.Core
{
    public static class Consts
    {
        public const string InterstitialId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        public const string BannerId = "YOUR_BANNER_AD_UNIT_ID";
        public const string RewardedId = "YOUR_REWARDED_AD_UNIT_ID";
        public const string TenjinID = "YOUR_TENJIN_API_KEY";

        public const string GDPRAgreedKey = "GDPRAgreed";

        /// <summary>The EU and EEA regions, where consent is asked before ads.</summary>
        public static readonly string[] gdpr_zones =
        {
            "AT", "BE", "BG", "HR", "CY", "CZ", "DK", "EE", "FI", "FR", "DE", "GR", "HU", "IE", "IT",
            "LV", "LT", "LU", "MT", "NL", "PL", "PT", "RO", "SK", "SI", "ES", "SE", "IS", "LI", "NO"
        };

        /// <summary>The ores reached before each rating pop-up, counted from one.</summary>
        public const int FirstPopUpLevel = 2;
        public const int SecondPopUpLevel = 4;
        public const int ThirdPopUpLevel = 6;

        public const int RatingPopUpDelayInSeconds = 120;
    }
}
