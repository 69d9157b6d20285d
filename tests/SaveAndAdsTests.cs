/*
 * Tests saving and restoring across a restart, idle income paid for time away, and the rewarded ad
 * bonus. Time away is simulated by writing an earlier leaveTime into the save as a file time
 * before starting again, or by editing it while paused. RewardBasedVideoAd's ClosedEarlyForTests
 * makes the next ad end before its reward.
 */
using System;
using System.Linq;
using Crusher.Core;
using GoogleMobileAds.Api;
using Xunit;

namespace Tests
{
    /// <summary>Save and load, idle income and the rewarded ad boost.</summary>
    public class SaveAndAdsTests : GameTest
    {
        [Fact]
        public void TheNextStartRestoresTheGame()
        {
            // The money, Iron and one collected Halloween wheel let the upgrades, the Coal slot
            // and the Pumpkin Wheel at slot 8 all be chosen below.
            RestartWithSave(save =>
            {
                save.playerMoney = "100000000";
                save.unlockedOre = "Iron";
                save.crushedAmount = 25000;
                save.haloweenData.collectedWheelsNumber = 1;
            });
            Run("wait 1", "click WheelSpeedButton", "click LineTab", "click LineValueButton", "click ProductionTab", "click GeneratorCountButton",
                "click OresButton", "click OreSlot(Clone)[2]", "click WheelsButton", "wait 1", "click WheelSlot(Clone)[8]",
                "click SettingsButton", "wait 1", "set VolumeSlider 0.5", "set VibrationToggle off");
            // State that no button sets is put on Player directly. Restart then saves it on quit
            // and loads it on start.
            Player.PlayerItems.Add(Player.AllAvailableItems[0]);
            Player.PlayerChests.Add(new Chest { item = Player.AllAvailableItems[1], oreName = "Stone", chestNumber = 4 });
            Player.AddBonusFromAd();
            Player.pumpkinCrushedAmount = 1234;
            var money = Player.playerMoney.ToString();
            var crushed = Player.crushedAmount;

            Restart();

            Assert.Equal(money, Player.playerMoney.ToString());
            Assert.Equal(crushed, Player.crushedAmount);
            Assert.Equal("Coal", Player.CurrentOre.name);
            Assert.Equal("Iron", Player.LastUnlockedOre.name);
            Assert.Equal("Pumpkin Wheel", Player.selectedWheel.name);
            Assert.Equal(2, Player.Wheel.GetLevels()["speedUpgradeLevel"]);
            Assert.Equal(2, Player.ProductionLine.GetLevels()["valueLevel"]);
            Assert.Equal(2, Player.Generator.MaxCount);
            Assert.Equal("Stone Gear", Player.PlayerItems.Single().name);
            Assert.Equal(("Stone Plate", 4), (Player.PlayerChests.Single().item.name, Player.PlayerChests.Single().chestNumber));
            // The ad bonus comes back as x2 with about ten minutes left, rounded to whole seconds.
            Assert.Equal((2f, 600f), (Player.AdBonus, (float)Math.Round(Player.AdRemainingTime)));
            Assert.Equal(0.5f, Player.Volume);
            Assert.False(Player.vibrationEnabled);
            Assert.Equal(1234, Player.pumpkinCrushedAmount);
            Run("wait 1");
            // After a frame, the restored wheel's skin shows on both wheels.
            Assert.Equal(("[Pumpkin Wheel shield]", "[Pumpkin Wheel shield]"), (Shown("LeftWheel/Shield"), Shown("RightWheel/Shield")));
        }

        [Fact]
        public void AnOpenedChestCountsTheWholeTimeAway()
        {
            // Two opened chests with 300 and 100 seconds left are saved on the quit inside
            // RestartWithSave, which then moves the leave time back two minutes.
            Player.PlayerChests.Add(new Chest { item = Player.AllAvailableItems[0], oreName = "Stone", opened = true, timeToOpen = 300 });
            Player.PlayerChests.Add(new Chest { item = Player.AllAvailableItems[1], oreName = "Stone", opened = true, timeToOpen = 100 });

            RestartWithSave(save => save.leaveTime = DateTime.Now.AddMinutes(-2).ToFileTime());

            // 300 minus 120 leaves 180, less a few seconds for the restart. The 100-second chest
            // finished and gave its Stone Plate.
            Assert.InRange(Player.PlayerChests.Single().timeToOpen, 175, 180);
            Assert.Equal("Stone Plate", Player.PlayerItems.Single().name);
        }

        [Fact]
        public void AnHourAwayPaysTheIdleIncomeAndTheAdDoublesIt()
        {
            // A plain restart has a leave time of just now, so no idle dialog appears.
            Restart();
            Run("wait 3");
            Assert.Null(Shown("Dialog/Title"));

            RestartWithSave(save => save.leaveTime = DateTime.Now.AddHours(-1).ToFileTime());
            Run("wait 3");
            // 3600 s at an ore each 2.5 s, 2 coins an ore halved
            Assert.Equal("1440", Player.playerMoney.ToString());
            Assert.Equal("Idle Income", Shown("Dialog/Title"));
            // Cancel keeps the base income and gives no ad bonus.
            Run("click CancelButton");
            Assert.Equal("1440", Player.playerMoney.ToString());
            Assert.Equal(1, Player.AdBonus);

            RestartWithSave(save => save.leaveTime = DateTime.Now.AddHours(-1).ToFileTime());
            // An ad closed early still doubles the idle income to 2880 but adds no bonus. A
            // finished ad below gives at least three times 1440 and the x2 bonus.
            RewardBasedVideoAd.Instance.ClosedEarlyForTests = true;
            Run("wait 3", "click AcceptButton");
            Assert.Equal("2880", Player.playerMoney.ToString());
            Assert.Equal(1, Player.AdBonus);

            RestartWithSave(save => save.leaveTime = DateTime.Now.AddHours(-1).ToFileTime());
            Run("wait 3", "click AcceptButton");
            Assert.True(Player.playerMoney >= 1440 * 3);
            Assert.Equal(2, Player.AdBonus);
        }

        [Fact]
        public void ResumingAfterAnHourPaysTheIdleIncome()
        {
            Run("wait 3", "pause");
            // The save is edited while paused, so resuming finds an hour away.
            EditSave(save => save.leaveTime = DateTime.Now.AddHours(-1).ToFileTime());
            var money = Player.playerMoney;

            Run("resume", "wait 3");

            Assert.True(Player.playerMoney >= money + 1440);
            Assert.Equal("Idle Income", Shown("Dialog/Title"));
        }

        [Fact]
        public void TheAdOfferDoublesIncomeForTenMinutesAndComesBackAfter45Seconds()
        {
            // The offer is hidden at 19 s and shown by 25 s, with its timer slider at 0.75.
            Run("wait 19");
            Assert.Null(Shown("AdButton"));
            Run("wait 6");
            Assert.Equal("slider 0.75", Shown("AdTimer"));

            Run("click AdButton", "click AcceptButton", "wait 1");
            Assert.Equal("Bonus / x2 / 09:58", Shown("Canvas/AdBonus"));
            Assert.Null(Shown("AdButton"));

            // After the ad is taken, the offer stays hidden past 20 s and returns by 45 s.
            Run("wait 20");
            Assert.Null(Shown("AdButton"));
            Run("wait 25");
            Assert.NotNull(Shown("AdButton"));

            var remaining = Player.AdRemainingTime;
            // An ad closed early adds no time, so the remaining bonus only runs down.
            RewardBasedVideoAd.Instance.ClosedEarlyForTests = true;
            Run("click AdButton", "click AcceptButton", "wait 1");
            Assert.True(Player.AdRemainingTime < remaining);
        }
    }
}
