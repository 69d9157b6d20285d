/*
 * Drives the four production line upgrade buttons: speed, tooth count, tooth size and value. Each
 * button writes its current stat and cost into its UpgradeButton, which uses UpgradeCost to fade
 * the button when the player cannot pay. A click asks Player.BuyElement to charge the current cost
 * and run the matching upgrade, then redraws only that button and plays a light haptic.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Crusher.Core;
using Crusher.UI;
using MoreMountains.NiceVibrations;
using Crusher;

public class LineBonusPanel : MonoBehaviour
{
    public Button lineSpeed;
    public Button lineToothCount;
    public Button lineToothSize;
    public Button lineValue;
    /// <summary>
    /// Set in Awake to the latest instance, so other code can call DisplayAll to refresh the panel.
    /// </summary>
    public static LineBonusPanel Instance;

    void Awake() => Instance = this;

    void Start()
    {
        // Start runs after every Awake, so Player.Instance should exist before DisplayAll first
        // reads it.
        lineSpeed.onClick.AddListener(() => UpgradeLineSpeed());
        lineToothCount.onClick.AddListener(() => UpgradeLineToothCount());
        lineToothSize.onClick.AddListener(() => UpgradeLineToothSize());
        lineValue.onClick.AddListener(() => UpgradeLineValue());

        DisplayAll();
    }

    public void DisplayAll()
    {
        DisplayLineSpeed();
        DisplayToothCount();
        DisplayToothSize();
        DisplayLineSpeed();
        DisplayLineValue();
    }

    void DisplayLineSpeed()
    {
        var upgradeButton = lineSpeed.GetComponent<UpgradeButton>();

        // "0.##" keeps at most two decimals and drops trailing zeros, so 1.5 shows as 1.5 and 2.0
        // as 2; the TextMeshPro size tag shrinks the unit to 70 percent.
        upgradeButton.descriptionPro.text = string.Format(
                "{0}<size=70%> m/s",
                Player.Instance.ProductionLine.Speed.ToString("0.##"));

        upgradeButton.cost.text = string.Format("{0}", Player.Instance.ProductionLine.SpeedUpgradeCost.Compact());
        // This copy of the cost is what the button's loop compares with the player's money for its
        // fade.
        upgradeButton.UpgradeCost = Player.Instance.ProductionLine.SpeedUpgradeCost;
    }

    void DisplayToothCount()
    {
        var upgradeButton = lineToothCount.GetComponent<UpgradeButton>();
        upgradeButton.descriptionPro.text = string.Format("{0}", Player.Instance.ProductionLine.ToothCount);
        upgradeButton.cost.text = string.Format("{0}", Player.Instance.ProductionLine.CountUpgradeCost.Compact());
        upgradeButton.UpgradeCost = Player.Instance.ProductionLine.CountUpgradeCost;
    }

    void DisplayToothSize()
    {
        var upgradeButton = lineToothSize.GetComponent<UpgradeButton>();

        upgradeButton.descriptionPro.text = string.Format(
                "{0}<size=70%> m",
                Player.Instance.ProductionLine.ToothSize.ToString("0.##"));

        upgradeButton.cost.text = string.Format("{0}", Player.Instance.ProductionLine.ToothSizeCost.Compact());
        upgradeButton.UpgradeCost = Player.Instance.ProductionLine.ToothSizeCost;
    }

    void DisplayLineValue()
    {
        var upgradeButton = lineValue.GetComponent<UpgradeButton>();
        // The value upgrade shows as a multiplier, so 1.25 reads as x1.25.
        upgradeButton.descriptionPro.text = string.Format("x{0}", Player.Instance.ProductionLine.ProductionValue.ToString("0.##"));
        upgradeButton.cost.text = string.Format("{0}", Player.Instance.ProductionLine.ValueCost.Compact());
        upgradeButton.UpgradeCost = Player.Instance.ProductionLine.ValueCost;
    }

    void UpgradeLineSpeed()
    {
        // The cost is read before the purchase and the upgrade is passed as a delegate for
        // BuyElement to run. The redraw comes only after a success, so the button then shows the
        // raised stat and the next cost.
        var upgradeSuccess = Player.Instance.BuyElement(Player.Instance.ProductionLine.SpeedUpgradeCost, Player.Instance.ProductionLine.UpgradeSpeed);
        if (upgradeSuccess)
        {
            DisplayLineSpeed();
            // The second argument passes the player's vibration setting along with the haptic
            // request.
            MMVibrationManager.Haptic(HapticTypes.Selection, Player.Instance.vibrationEnabled);
        }
    }

    void UpgradeLineToothCount()
    {
        var upgradeSuccess = Player.Instance.BuyElement(Player.Instance.ProductionLine.CountUpgradeCost, Player.Instance.ProductionLine.UpgradeToothCount);
        if (upgradeSuccess)
        {
            DisplayToothCount();
            MMVibrationManager.Haptic(HapticTypes.Selection, Player.Instance.vibrationEnabled);
        }
    }

    void UpgradeLineToothSize()
    {
        var upgradeSuccess = Player.Instance.BuyElement(Player.Instance.ProductionLine.ToothSizeCost, Player.Instance.ProductionLine.UpgradeToothSize);
        if (upgradeSuccess)
        {
            DisplayToothSize();
            MMVibrationManager.Haptic(HapticTypes.Selection, Player.Instance.vibrationEnabled);
        }
    }

    void UpgradeLineValue()
    {
        var upgradeSuccess = Player.Instance.BuyElement(Player.Instance.ProductionLine.ValueCost, Player.Instance.ProductionLine.UpgradeValueLevel);
        if (upgradeSuccess)
        {
            DisplayLineValue();
            MMVibrationManager.Haptic(HapticTypes.Selection, Player.Instance.vibrationEnabled);
        }
    }
}
