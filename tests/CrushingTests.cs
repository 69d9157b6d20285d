/*
 * Checks crushing income, the upgrade buttons, tab switching and turbo. It drives the scene
 * through GameTest's Run commands and reads the printed scene back with Shown, where a null result
 * means the object is hidden. Tests that need a later game quit, rewrite the saved PlayerSaveData
 * and start again with RestartWithSave. The others set fields on Player directly and call its
 * methods.
 */
using System.Linq;
using Crusher.Core;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Crushing, upgrades, tabs and turbo.</summary>
    public class CrushingTests : GameTest
    {
        /// <summary>
        /// Each tab is paired with the buttons on its panel. The loop clicks the tab before each
        /// button, because a panel's buttons are only shown while its tab is selected.
        /// </summary>
        static readonly (string tab, string[] buttons)[] UpgradeButtons =
        {
            ("WheelsTab", new[] { "WheelSpeedButton", "ToothCountButton", "ToothSizeButton", "TurboPowerButton", "TurboRechargeButton", "TurboTimeButton" }),
            ("LineTab", new[] { "LineSpeedButton", "LineToothCountButton", "LineToothSizeButton", "LineValueButton" }),
            ("ProductionTab", new[] { "GeneratorSpeedButton", "GeneratorCountButton", "GravityButton", "PressTimeButton", "PressRegenButton", "PressSpeedButton" })
        };

        [Fact]
        public void CrushedOrePaysCoinsAndTonnes()
        {
            Run("wait 60");

            Assert.True(Player.playerMoney > 0);
            Assert.True(Player.crushedAmount > 0);
            // A label that was never refreshed would still read 0 coins and 0.000 tonnes.
            Assert.DoesNotContain("0 / 0.000 T", Shown("Canvas/Cash"));
        }

        [Fact]
        public void CollectMultipliesValueBySpeedTeethTurboAndAdBonus()
        {
            Run("wait 1");
            var stone = Player.AllAvailableOres[0];
            Player.Wheel.RotationSpeed = 200;
            Player.Wheel.ToothCount = 7;
            Player.TurboActive = true;
            Player.AdBonus = 2;

            Player.Collect(stone);

            // 2 coins x line value 1 x turbo 1.5 x ad bonus 2 x speed 2 x (7 / 3 = 2 teeth)
            Assert.Equal("24", Player.playerMoney.ToString());
            // Tonnes take only the speed and teeth factors, so the total is weight x 2 x 2.
            Assert.Equal(stone.weight * 2 * 2, Player.crushedAmount, 3);

            // With two teeth, 2 / 3 rounds down to 0, so this collect adds nothing and the money
            // stays 24.
            Player.Wheel.ToothCount = 2;
            Player.Collect(stone);
            Assert.Equal("24", Player.playerMoney.ToString());
        }

        [Fact]
        public void EveryUpgradeTakesItsCostAndShowsItsNewValueAndNextCost()
        {
            // The money covers every cost, and a save at Diamond shows the production buttons
            // gated on the tenth ore.
            RestartWithSave(save =>
            {
                save.playerMoney = "100000000";
                save.unlockedOre = "Diamond";
            });
            Run("wait 1");

            foreach (var (tab, button) in UpgradeButtons.SelectMany(group => group.buttons.Select(button => (group.tab, button))))
            {
                Run("click " + tab);
                var money = Player.playerMoney;
                var value = Shown(button + "/Value");
                var cost = Shown(button + "/Cost");

                Run("click " + button);

                // Value and cost are read before the click, so each button must change both labels
                // and not only take money.
                Assert.True(Player.playerMoney < money, button);
                Assert.NotEqual(value, Shown(button + "/Value"));
                Assert.NotEqual(cost, Shown(button + "/Cost"));
            }
            // One gravity upgrade scales the default -9.8 by 1.2.
            Assert.Equal(-9.8f * 1.2f, Physics2D.gravity.y, 3);
            // After the tooth count upgrade, show lists four Tooth entries on the left wheel.
            Assert.Equal(4, Run("show").Split('\n').Count(line => line.StartsWith("LeftWheel/Tooth[")));
        }

        [Fact]
        public void WithoutMoneyOrTheTenthOreUpgradesStayShut()
        {
            Run("wait 1");
            var value = Shown("WheelSpeedButton/Value");

            Run("click WheelSpeedButton");

            Assert.Equal(value, Shown("WheelSpeedButton/Value"));
            Assert.Equal("60", Shown("WheelSpeedButton/Cost"));
            // Without money the button is dimmed, and the click above leaves its value unchanged.
            Assert.Equal("[button] dimmed 0.6", Shown("WheelSpeedButton"));
            Run("click ProductionTab");
            // A fresh game has not reached the tenth ore, so a requirement label stands in place
            // of the press time button.
            Assert.Null(Shown("PressTimeButton"));
            Assert.Equal("Press time: unlocks with the tenth ore", Shown("PressTimeRequirement"));
        }

        [Fact]
        public void ATabShowsItsPanelAloneAndSwapsTheTabSprites()
        {
            Run("wait 1");
            Assert.NotNull(Shown("WheelSpeedButton"));
            Assert.Null(Shown("LineSpeedButton"));
            Assert.Null(Shown("GravityButton"));

            Run("click LineTab");
            Assert.Null(Shown("WheelSpeedButton"));
            Assert.Null(Shown("GravityButton"));
            Assert.NotNull(Shown("LineSpeedButton"));
            Assert.Equal("[line tab on]", Shown("LineTab"));
            Assert.Equal("[wheel tab off]", Shown("WheelsTab"));
        }

        [Fact]
        public void TurboFromTheSixthOreShowsItsBonusAndEarnsFaster()
        {
            Run("wait 1");
            // There is no turbo before the sixth ore, and the restart at Silver gives it.
            Assert.Null(Shown("TurboButton"));

            RestartWithSave(save => save.unlockedOre = "Silver");
            Run("wait 10");
            var money = Player.playerMoney;
            // Both windows last five seconds: this wait, and the hold followed by wait 1 and wait
            // 4.
            Run("wait 5");
            var withoutTurbo = Player.playerMoney - money;

            money = Player.playerMoney;
            Run("hold TurboButton", "wait 1");
            Assert.Equal("Turbo Bonus / x1.50", Shown("TurboBonus"));
            Run("wait 4");
            var withTurbo = Player.playerMoney - money;

            Assert.True(withTurbo > withoutTurbo, $"{withTurbo} with turbo, {withoutTurbo} without");
        }
    }
}
