/*
 * Covers the ore picker, the wheel list and skins, premium wheels gated by the store, Halloween
 * event wheels and the iPhone-only restore button. Most tests start from a rewritten save, open a
 * menu by clicking, and wait a second so its list is built. They then check the printed scene,
 * Player fields and the log. Slots are addressed by their clone index in list order, so an index
 * stands for a fixed ore or wheel as long as the lists keep their order.
 */
using System;
using System.Linq;
using Crusher;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    /// <summary>The ore list, wheel skins, premium and event wheels, and the iOS restore.</summary>
    public class OreAndWheelTests : GameTest
    {
        /// <summary>
        /// Collects the wheel names of the scene's WheelSlot components in scene order, so the
        /// asserts check both which wheels are listed and their order.
        /// </summary>
        static string[] WheelList() =>
            EngineHost.SceneObjects().Select(go => go.GetComponent<WheelSlot>()).Where(slot => slot != null).Select(slot => slot.wheel.name).ToArray();

        [Fact]
        public void OreSlotsShowProgressAndAReachedOreResetsTheCrusherOnAccept()
        {
            // 6000 crushed shows as 6.00 of the 20 T that slot 4 needs, while slot 3, the ore
            // after Coal, can already be reached. The money and a wheel speed of 3 let the accept
            // below show that both are reset.
            RestartWithSave(save =>
            {
                save.crushedAmount = 6000;
                save.unlockedOre = "Coal";
                save.playerMoney = "5000";
                save.wheelData.speed = 3;
            });
            Run("wait 1", "click OresButton", "wait 1");
            Assert.Equal("[new ore badge]", Shown("NewOreBadge"));
            Assert.Equal("6.00/20T", Shown("OreSlot(Clone)[4]/Locked/Required"));
            Assert.Equal("New!", Shown("OreSlot(Clone)[3]/Unlocked/New"));

            // A locked slot opens no dialog. The reachable slot 3 asks first, and Cancel keeps
            // Coal and the money.
            Run("click OreSlot(Clone)[4]");
            Assert.Null(Shown("Dialog/Title"));

            Run("click OreSlot(Clone)[3]");
            Assert.Equal("Crush new Ore!", Shown("Dialog/Title"));
            Run("click CancelButton");
            Assert.Null(Shown("Dialog/Title"));
            Assert.Equal("Coal", Player.LastUnlockedOre.name);
            Assert.True(Player.playerMoney >= 5000);

            Run("click OreSlot(Clone)[0]");
            Assert.Equal("Stone", Player.CurrentOre.name);
            Assert.Equal("[selected mark]", Shown("OreSlot(Clone)[0]/Unlocked/Selected"));

            Run("click OreSlot(Clone)[3]", "click AcceptButton");
            Assert.Equal("Copper", Player.CurrentOre.name);
            Assert.Equal("Copper", Player.LastUnlockedOre.name);
            Assert.Equal("0", Player.playerMoney.ToString());
            Assert.All(Player.Wheel.GetLevels().Values, level => Assert.Equal(1, level));
        }

        [Fact]
        public void WheelsAreListedInOrderAndAnUnlockedOneReskinsBothWheels()
        {
            RestartWithSave(save => save.unlockedOre = "Iron");
            // This stray object is tagged wheel but has no wheel parts. The last assert checks
            // that it caused no NullReferenceException in the log.
            new GameObject("SpareWheel").tag = "wheel";
            Run("wait 1", "click WheelsButton", "wait 1");
            Assert.Equal(new[] { "Basic", "Saw", "Titan", "Social", "Golden", "Crystal", "Explorer", "Castle" }, WheelList());

            // Titan and the secret Social wheel are locked, so neither click moves the selection
            // off Basic.
            Run("click WheelSlot(Clone)[2]", "click WheelSlot(Clone)[3]");
            Assert.Equal("Basic", Player.selectedWheel.name);
            Assert.Equal("Secret", Shown("WheelSlot(Clone)[3]/SpecialCondition"));

            Run("click WheelSlot(Clone)[1]");
            Assert.Equal("Saw", Player.selectedWheel.name);
            Assert.Equal("[Saw shield]", Shown("LeftWheel/Shield"));
            Assert.Equal("[Saw tooth]", Shown("RightWheel/Tooth[0]"));

            // The Facebook button in settings unlocks Social, and the list is reopened to refresh
            // its label.
            Run("click CloseWheelsButton", "click SettingsButton", "click FacebookButton", "click CloseSettingsButton", "click WheelsButton", "wait 1");
            Assert.Equal("Unlocked", Shown("WheelSlot(Clone)[3]/SpecialCondition"));
            Run("click WheelSlot(Clone)[3]");
            Assert.Equal("Social", Player.selectedWheel.name);

            // Removing Crystal must shrink the rebuilt list, and slot 1 must still reskin both
            // wheels.
            Player.AllPremiumWheels.RemoveAt(1);
            Run("click CloseWheelsButton", "click WheelsButton", "wait 1", "click WheelSlot(Clone)[1]");
            Assert.Equal(new[] { "Basic", "Saw", "Titan", "Social", "Golden", "Explorer", "Castle" }, WheelList());
            Assert.Equal("[Saw shield]", Shown("RightWheel/Shield"));
            Assert.DoesNotContain("NullReferenceException", log.ToString());
        }

        [Fact]
        public void APremiumWheelStaysLockedUntilTheStoreApprovesItsPurchase()
        {
            Run("wait 1", "click WheelsButton", "wait 1", "click WheelSlot(Clone)[4]");
            Assert.Equal("Golden", Shown("BuyWheelName"));
            Assert.Equal("$1.99", Shown("BuyPrice"));

            // Until ApproveForTests, the store fails the purchase. Nothing is saved under
            // wheel_golden, and picking the wheel leaves Basic selected.
            Run("click BuyButton");
            Assert.Contains("Purchase of wheel_golden failed", log.ToString());
            Assert.Equal(0, PlayerPrefs.GetInt("wheel_golden"));
            Run("click CloseBuyButton", "click WheelSlot(Clone)[4]");
            Assert.Equal("Basic", Player.selectedWheel.name);
            Assert.NotNull(Shown("BuyWindow/BuyButton"));

            UnityPurchasing.ApproveForTests();
            Run("click BuyButton");
            Assert.Equal(1, PlayerPrefs.GetInt("wheel_golden"));
            Assert.Null(Shown("BuyWindow/BuyButton"));
            Run("click WheelSlot(Clone)[4]");
            Assert.Equal("Golden", Player.selectedWheel.name);
        }

        [Fact]
        public void CrushingPumpkinWinsTheEventWheelsAt30And100Tonnes()
        {
            // 29990 is ten short of the 30 shown threshold, so five seconds on Pumpkin wins the
            // first event wheel. The regular crushed amount stays under 1.
            RestartWithSave(save =>
            {
                save.currentOre = "Pumpkin";
                save.haloweenData.pumpkinCrushedAmount = 29990;
            });
            Run("wait 5");
            Assert.True(Player.crushedAmount < 1);
            Assert.Contains("Crushed Pumpkin: 30.", Shown("Canvas/Cash"));
            Assert.Equal("Pumpkin Wheel", Shown("WonWheelName"));

            Player.pumpkinCrushedAmount = 99990;
            Run("click CloseHalloweenButton", "wait 5");
            Assert.Equal("Ghost Wheel", Shown("WonWheelName"));
            Run("click WheelsButton", "wait 1");
            // Won event wheels follow the eight regular wheels in the list.
            Assert.Equal(new[] { "Pumpkin Wheel", "Ghost Wheel" }, WheelList().Skip(8));
        }

        [Fact]
        public void OnIPhoneOnlyTheRestoreButtonShowsAndLogsTheRestore()
        {
            Run("wait 1", "click SettingsButton", "wait 1");
            Assert.Null(Shown("RestoreButton"));

            // Application.platform reads this variable on each access, and Dispose clears it. The
            // restart rebuilds the settings menu as on an iPhone.
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", "IPhonePlayer");
            Restart();
            Run("wait 1", "click SettingsButton", "wait 1", "click RestoreButton");
            Assert.Contains("Restoration success : True", log.ToString());
        }
    }
}
