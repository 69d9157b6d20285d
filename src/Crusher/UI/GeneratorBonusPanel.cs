/*
 * Drives six upgrade buttons for the generator and the press. Each button has a Display method and
 * an Upgrade method. The Display method writes the current value, the compact cost text and
 * UpgradeCost onto the button's UpgradeButton component. The Upgrade method hands the current cost
 * and the matching Generator upgrade action to Player.BuyElement. Only when BuyElement returns
 * true is that one button redrawn and a selection haptic played. Start wires the clicks and then
 * calls DisplayAll, so every button shows values before any purchase.
 */
using Crusher.Core;
using MoreMountains.NiceVibrations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Crusher.UI
{
    public class GeneratorBonusPanel : MonoBehaviour
    {
        public Button generatorSpeed;
        public Button generatorCount;
        public Button generatorGravity;
        public Button pressTime;
        public Button pressRegen;
        public Button pressSpeed;
        /// <summary>
        /// Set in Awake, which Unity runs before any Start, so other scripts can reach the panel
        /// and call DisplayAll from their own Start.
        /// </summary>
        public static GeneratorBonusPanel Instance;

        private void Awake()
        {
            Instance = this;
        }

        // Start is called before the first frame update
        void Start()
        {
            generatorSpeed.onClick.AddListener(UpgradeGeneratorSpeed);
            generatorCount.onClick.AddListener(UpgradeGeneratorCount);
            generatorGravity.onClick.AddListener(UpgradeGeneratorGravity);
            pressTime.onClick.AddListener(UpgradePressTime);
            pressRegen.onClick.AddListener(UpgradePressRegen);
            pressSpeed.onClick.AddListener(UpgradePressSpeed);
            DisplayAll();
        }

        /// <summary>
        /// Redraws all six buttons from the current Generator state, for use after changes made
        /// outside this panel.
        /// </summary>
        public void DisplayAll()
        {
            DisplayGeneratorSpeed();
            DisplayGeneratorCount();
            DisplayGravity();
            DisplayPressTime();
            DisplayPressRegenTime();
            DisplayPressSpeed();
        }

        private void DisplayGeneratorSpeed()
        {
            var upgradeButton = generatorSpeed.GetComponent<UpgradeButton>();
            // Speed is used as seconds per item, so 60 / Speed is items per minute: Speed 1.5
            // shows "40". The "0.##" format keeps at most two decimals and drops trailing zeros.
            upgradeButton.descriptionPro.text = string.Format("{0}<size=70%> /min", (60f / Player.Instance.Generator.Speed).ToString("0.##"));
            upgradeButton.cost.text = Player.Instance.Generator.SpeedUpgradeCost.Compact();
            // The cost goes into both the visible text and UpgradeCost on the component, so the
            // two stay in step whenever this runs.
            upgradeButton.UpgradeCost = Player.Instance.Generator.SpeedUpgradeCost;
        }

        private void DisplayGeneratorCount()
        {
            var upgradeButton = generatorCount.GetComponent<UpgradeButton>();
            upgradeButton.descriptionPro.text = string.Format("{0}", Player.Instance.Generator.MaxCount.ToString());
            upgradeButton.cost.text = Player.Instance.Generator.CountUpgradeCost.Compact();
            upgradeButton.UpgradeCost = Player.Instance.Generator.CountUpgradeCost;
        }

        private void DisplayGravity()
        {
            var upgradeButton = generatorGravity.GetComponent<UpgradeButton>();
            // Gravity is a multiplier of 9.81 m/s2, so a Gravity of 2 shows "19.62".
            upgradeButton.descriptionPro.text = string.Format("{0}\n<size=70%> m/s2", (9.81f * Player.Instance.Generator.Gravity).ToString("0.##"));
            upgradeButton.cost.text = Player.Instance.Generator.GravityUpgradeCost.Compact();
            upgradeButton.UpgradeCost = Player.Instance.Generator.GravityUpgradeCost;
        }

        private void DisplayPressTime()
        {
            var upgradeButton = pressTime.GetComponent<UpgradeButton>();
            upgradeButton.descriptionPro.text = string.Format("{0}<size=70%>s", Player.Instance.Generator.PressTime.ToString("0.##"));
            upgradeButton.cost.text = Player.Instance.Generator.PressTimeUpgradeCost.Compact();
            upgradeButton.UpgradeCost = Player.Instance.Generator.PressTimeUpgradeCost;
        }

        private void DisplayPressRegenTime()
        {
            var upgradeButton = pressRegen.GetComponent<UpgradeButton>();
            // PressRegen is shown per minute: 0.05 becomes 3 and is displayed as "3".
            upgradeButton.descriptionPro.text = string.Format("{0}\n<size=70%> s/min", string.Format("{0:#,0.00}", (Player.Instance.Generator.PressRegen * 60f).ToString("0.##")));
            upgradeButton.cost.text = Player.Instance.Generator.PressRegenUpgradeCost.Compact();
            upgradeButton.UpgradeCost = Player.Instance.Generator.PressRegenUpgradeCost;
        }

        private void DisplayPressSpeed()
        {
            var upgradeButton = pressSpeed.GetComponent<UpgradeButton>();
            upgradeButton.descriptionPro.text = string.Format("{0}<size=70%>m/s", Player.Instance.Generator.PressSpeed.ToString("0.##"));
            upgradeButton.cost.text = Player.Instance.Generator.PressSpeedUpgradeCost.Compact();
            upgradeButton.UpgradeCost = Player.Instance.Generator.PressSpeedUpgradeCost;
        }

        private void UpgradeGeneratorSpeed()
        {
            // The cost is read before the purchase, and the redraw below reads the Generator
            // again, so the button then shows the next level's cost.
            var upgraded = Player.Instance.BuyElement(Player.Instance.Generator.SpeedUpgradeCost, Player.Instance.Generator.UpgradeSpeed);
            if (upgraded)
            {
                DisplayGeneratorSpeed();
                // The haptic call is made each time, with the player's vibration setting passed as
                // its second argument.
                MMVibrationManager.Haptic(HapticTypes.Selection, Player.Instance.vibrationEnabled);
            }
        }

        private void UpgradeGeneratorCount()
        {
            // A failed purchase leaves the button unchanged and gives no haptic.
            var upgraded = Player.Instance.BuyElement(Player.Instance.Generator.CountUpgradeCost, Player.Instance.Generator.UpgradeMaxCount);
            if (upgraded)
            {
                DisplayGeneratorCount();
                MMVibrationManager.Haptic(HapticTypes.Selection, Player.Instance.vibrationEnabled);
            }
        }

        private void UpgradeGeneratorGravity()
        {
            var upgraded = Player.Instance.BuyElement(Player.Instance.Generator.GravityUpgradeCost, Player.Instance.Generator.UpgradeGravity);
            if (upgraded)
            {
                DisplayGravity();
                MMVibrationManager.Haptic(HapticTypes.Selection, Player.Instance.vibrationEnabled);
            }
        }

        private void UpgradePressTime()
        {
            // Follows the same pattern as the other handlers, with the press-time cost and its
            // upgrade action.
            var upgraded = Player.Instance.BuyElement(Player.Instance.Generator.PressTimeUpgradeCost, Player.Instance.Generator.UpgradePressTime);
            if (upgraded)
            {
                DisplayPressTime();
                MMVibrationManager.Haptic(HapticTypes.Selection, Player.Instance.vibrationEnabled);
            }
        }

        private void UpgradePressRegen()
        {
            var upgraded = Player.Instance.BuyElement(Player.Instance.Generator.PressRegenUpgradeCost, Player.Instance.Generator.UpgradePressRegen);
            if (upgraded)
            {
                DisplayPressRegenTime();
                MMVibrationManager.Haptic(HapticTypes.Selection, Player.Instance.vibrationEnabled);
            }
        }

        private void UpgradePressSpeed()
        {
            // Each handler redraws only its own button, not the whole panel.
            var upgraded = Player.Instance.BuyElement(Player.Instance.Generator.PressSpeedUpgradeCost, Player.Instance.Generator.UpgradePressSpeed);
            if (upgraded)
            {
                DisplayPressSpeed();
                MMVibrationManager.Haptic(HapticTypes.Selection, Player.Instance.vibrationEnabled);
            }
        }
    }
}
