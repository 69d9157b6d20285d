/*
 * Debug options object whose public methods and properties are grouped by Category attributes. The
 * methods are buttons that add fixed amounts of money or crushed ore to Player.Instance, and the
 * properties are read-only flags reporting whether ad placements are ready. A single shared
 * instance is exposed through Current. The nested attribute classes only store range, step, sort
 * and display-name values for members.
 */
using System;
using System.ComponentModel;
using Crusher.Core;

public class SROptions
{
    #region Money

    [Category("Money")]
    public void Add1k()
    {
        Player.Instance.playerMoney += 1000;
    }

    [Category("Money")]
    public void Add10k()
    {
        Player.Instance.playerMoney += 10000;
    }

    [Category("Money")]
    public void Add100k()
    {
        Player.Instance.playerMoney += 100000;
    }

    [Category("Money")]
    public void Add100000k()
    {
        // Adds 100000 thousand, that is 100,000,000.
        Player.Instance.playerMoney += 100000000;
    }

    #endregion

    #region Crushed

    [Category("CrushedOre")]
    public void Add1k_Crushed()
    {
        Player.Instance.crushedAmount += 1000;
    }

    [Category("CrushedOre")]
    public void Add10k_Crushed()
    {
        Player.Instance.crushedAmount += 10000;
    }

    [Category("CrushedOre")]
    public void Add100k_Crushed()
    {
        Player.Instance.crushedAmount += 100000;
    }

    [Category("CrushedOre")]
    public void Add100000k_Crushed()
    {
        Player.Instance.crushedAmount += 100000000;
    }
    #endregion

    #region Ads

    /// <summary>
    /// Both income flags query the same rewarded placement and ad type, so they report the same
    /// readiness. The ore flag checks the interstitial placement instead.
    /// </summary>
    [Category("Ads")]
    public bool Available_Incomex2
    {
        get
        {
            return SDKBundleManager.Instance.adsManager.IsPlacementReady(Consts.RewardedId, AdType.REWARDEDVIDEO);
        }
    }

    [Category("Ads")]
    public bool Available_IdleIncome
    {
        get
        {
            return SDKBundleManager.Instance.adsManager.IsPlacementReady(Consts.RewardedId, AdType.REWARDEDVIDEO);
        }
    }

    [Category("Ads")]
    public bool Available_OreUnlocked
    {
        get
        {
            return SDKBundleManager.Instance.adsManager.IsPlacementReady(Consts.InterstitialId, AdType.INTERSTITIAL);
        }
    }

    #endregion

    /// <summary>
    /// Raises PropertyChanged with the given property name only when a handler is subscribed.
    /// </summary>
    public void OnPropertyChanged(string propertyName)
    {
        if (PropertyChanged != null)
            PropertyChanged(this, propertyName);
    }


    /// <summary>
    /// Created once at type initialization, and Current returns this same instance every time.
    /// </summary>
    private static readonly SROptions _current = new SROptions();

    public static SROptions Current => _current;

    /// <summary>
    /// These nested attributes hold values only, with each readonly field set once in its
    /// constructor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NumberRangeAttribute : Attribute
    {
        public readonly double Max;
        public readonly double Min;

        public NumberRangeAttribute(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IncrementAttribute : Attribute
    {
        public readonly double Increment;

        public IncrementAttribute(double increment)
        {
            Increment = increment;
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class SortAttribute : Attribute
    {
        public readonly int SortPriority;

        public SortAttribute(int priority)
        {
            SortPriority = priority;
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class DisplayNameAttribute : Attribute
    {
        public readonly string Name;

        public DisplayNameAttribute(string name)
        {
            Name = name;
        }
    }

    public event SROptionsPropertyChanged PropertyChanged;
}
