/*
 * Shows and sells six upgrades for the player's wheel: rotation speed, tooth count, tooth size,
 * turbo power, turbo recharge time and turbo time. Start ties each button to its buy handler and
 * then fills every button's value text, cost label and UpgradeCost from Player.Instance.Wheel.
 * Each handler passes the current cost and the wheel's matching upgrade method to
 * Player.Instance.BuyElement. Only when that returns true does it redraw that one button and play
 * a selection haptic. DisplayAll is public, so other code can refresh all six buttons through the
 * static Instance.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.NiceVibrations;
using Crusher.Core;

namespace Crusher.UI
{
    public class WheelBonusPanel : MonoBehaviour
    {
        public Button wheelSpeedUpgradeButton;
        public Button wheelToothCount;
        public Button wheelToothSize;
        public Button wheelTurboPower;
        public Button wheelTurboRechargeTime;
        public Button wheelTurboTime;
        /// <summary>
        /// Set in Awake, so it is null before any panel wakes and points to the most recently woken
        /// panel if several exist.
        /// </summary>
        public static WheelBonusPanel Instance = null;

        void Awake()
        {
            Instance = this;
        }
        void Start()
        {
            // Listeners are added in Start, which Unity runs once per component, so each handler
            // is registered only once.
            this.wheelSpeedUpgradeButton.onClick.AddListener(UpgradeWheelSpeed);
            this.wheelToothCount.onClick.AddListener(UpgradeWheelToothCount);
            this.wheelToothSize.onClick.AddListener(UpgradeWheelToothSize);
            this.wheelTurboPower.onClick.AddListener(UpgradeWheelTurboPower);
            this.wheelTurboRechargeTime.onClick.AddListener(UpgradeTurboRechargeTime);
            this.wheelTurboTime.onClick.AddListener(UpgradeTurboTime);
            DisplayAll();
        }

        public void DisplayAll()
        {
            DisplayWheelSpeed();
            DisplayWheelToothCount();
            DisplayWheelToothSize();
            DisplayTurboPower();
            DisplayTurboRechargeTime();
            DisplayTurboTime();
        }

        void DisplayWheelSpeed()
        {
            var upgrade = this.wheelSpeedUpgradeButton.GetComponent<UpgradeButton>();
            // The shown value is RotationSpeed times 0.2 with at most two decimals, so 300 gives
            // "60" and 12.345 gives "2.47". The newline and the 70% size tag put a smaller unit on
            // a second line.
            upgrade.descriptionPro.text = $"{(Player.Instance.Wheel.RotationSpeed * 0.2).ToString("0.##")}\n<size=70%> rev/min";
            upgrade.cost.text = $"{Player.Instance.Wheel.SpeedUpgradeCost.Compact()}";
            // The numeric cost is stored on the button together with its compact label, so both
            // are refreshed from the same property at the same moment.
            upgrade.UpgradeCost = Player.Instance.Wheel.SpeedUpgradeCost;
        }

        void DisplayWheelToothCount()
        {
            var upgrade = this.wheelToothCount.GetComponent<UpgradeButton>();
            // Tooth count is shown as a bare number with no unit.
            upgrade.descriptionPro.text = Player.Instance.Wheel.ToothCount.ToString();
            upgrade.cost.text = Player.Instance.Wheel.ToothCountUpgradeCost.Compact();
            upgrade.UpgradeCost = Player.Instance.Wheel.ToothCountUpgradeCost;
        }
        void DisplayWheelToothSize()
        {
            var upgrade = this.wheelToothSize.GetComponent<UpgradeButton>();
            upgrade.descriptionPro.text = $"{Player.Instance.Wheel.ToothSize.ToString("0.##")}<size=70%> m";
            upgrade.cost.text = Player.Instance.Wheel.ToothSizeUpgradeCost.Compact();
            upgrade.UpgradeCost = Player.Instance.Wheel.ToothSizeUpgradeCost;
        }
        void DisplayTurboPower()
        {
            var upgrade = this.wheelTurboPower.GetComponent<UpgradeButton>();
            // A leading "x" shows turbo power as a multiplier, so 1.5 reads "x1.5".
            upgrade.descriptionPro.text = $"x{Player.Instance.Wheel.TurboPower.ToString("0.##")}\n";
            upgrade.cost.text = Player.Instance.Wheel.TurboPowerUpgradeCost.Compact();
            upgrade.UpgradeCost = Player.Instance.Wheel.TurboPowerUpgradeCost;
        }
        void DisplayTurboRechargeTime()
        {
            var upgrade = this.wheelTurboRechargeTime.GetComponent<UpgradeButton>();
            // The recharge time is multiplied by 60 and formatted with "0.##" to a string, so 0.5
            // gives "30". The outer String.Format then receives a string, and strings ignore
            // numeric format specifiers, so the text is that "0.##" result unchanged.
            upgrade.descriptionPro.text = $"{String.Format("{0:#,0.00}", (Player.Instance.Wheel.TurboRechargeTime * 60f).ToString("0.##"))}\n<size=70%> s/min";
            upgrade.cost.text = Player.Instance.Wheel.TurboRechargeUpgradeCost.Compact();
            upgrade.UpgradeCost = Player.Instance.Wheel.TurboRechargeUpgradeCost;
        }
        void DisplayTurboTime()
        {
            var upgrade = this.wheelTurboTime.GetComponent<UpgradeButton>();
            upgrade.descriptionPro.text = $"{Player.Instance.Wheel.TurboTime.ToString("0.##")}<size=70%> s";
            upgrade.cost.text = Player.Instance.Wheel.TurboTimeUpgradeCost.Compact();
            upgrade.UpgradeCost = Player.Instance.Wheel.TurboTimeUpgradeCost;
        }

        void UpgradeWheelSpeed()
        {
            // The cost is read before the purchase. On success only this button is redrawn, so its
            // value and cost text show whatever the wheel reports after BuyElement returns. When
            // the purchase fails, nothing is redrawn and no haptic plays.
            bool purchased = Player.Instance.BuyElement(Player.Instance.Wheel.SpeedUpgradeCost, Player.Instance.Wheel.UpgradeRotationSpeed);
            if (purchased)
            {
                DisplayWheelSpeed();
                MMVibrationManager.Haptic(HapticTypes.Selection, Player.Instance.vibrationEnabled, false);
            }
        }

        void UpgradeWheelToothCount()
        {
            bool purchased = Player.Instance.BuyElement(Player.Instance.Wheel.ToothCountUpgradeCost, Player.Instance.Wheel.UpgradeToothCount);
            if (purchased)
            {
                DisplayWheelToothCount();
                MMVibrationManager.Haptic(HapticTypes.Selection, Player.Instance.vibrationEnabled, false);
            }
        }

        void UpgradeWheelToothSize()
        {
            bool purchased = Player.Instance.BuyElement(Player.Instance.Wheel.ToothSizeUpgradeCost, Player.Instance.Wheel.UpgradeToothSize);
            if (purchased)
            {
                DisplayWheelToothSize();
                MMVibrationManager.Haptic(HapticTypes.Selection, Player.Instance.vibrationEnabled, false);
            }
        }

        void UpgradeWheelTurboPower()
        {
            bool purchased = Player.Instance.BuyElement(Player.Instance.Wheel.TurboPowerUpgradeCost, Player.Instance.Wheel.UpgradeTurboPower);
            if (purchased)
            {
                DisplayTurboPower();
                MMVibrationManager.Haptic(HapticTypes.Selection, Player.Instance.vibrationEnabled, false);
            }
        }

        void UpgradeTurboRechargeTime()
        {
            // The wheel method named UpgradeRechangeTime is passed as the upgrade for this button.
            bool purchased = Player.Instance.BuyElement(Player.Instance.Wheel.TurboRechargeUpgradeCost, Player.Instance.Wheel.UpgradeRechangeTime);
            if (purchased)
            {
                DisplayTurboRechargeTime();
                MMVibrationManager.Haptic(HapticTypes.Selection, Player.Instance.vibrationEnabled, false);
            }
        }

        void UpgradeTurboTime()
        {
            bool purchased = Player.Instance.BuyElement(Player.Instance.Wheel.TurboTimeUpgradeCost, Player.Instance.Wheel.UpgradeTurboTime);
            if (purchased)
            {
                DisplayTurboTime();
                MMVibrationManager.Haptic(HapticTypes.Selection, Player.Instance.vibrationEnabled, false);
            }
        }
    }
}
