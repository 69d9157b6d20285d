/*
 * Integration tests that drive the game with scripted Run commands ("wait", "click", "set") and
 * then check the results through Shown, the captured log, and Player and Journal state. They cover
 * achievement progress and persistence, volume and vibration settings, social links,
 * culture-dependent consent, rating pop-up timing, screen-size layout selection and debug buttons.
 * Restart and RestartWithSave reload the game between steps, so several checks confirm that state
 * survives a reload.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Crusher.Core;
using Crusher.Enums;
using GameGrind;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Achievements, settings, consent, the rating pop-up, the layout and the debug options.</summary>
    public class SettingsTests : GameTest
    {
        /// <summary>
        /// Single throws if no achievement, or more than one, has this title, so a renamed title
        /// fails loudly.
        /// </summary>
        static Achievement Achievement(string title) => Journal.achievementMaster.Single(a => a.title == title);

        [Fact]
        public void AchievementsMoveCompleteAtTheirGoalAndSurviveARestart()
        {
            // The large starting balance lets the test buy the wheel-speed, tooth-count and ore
            // upgrades clicked below.
            RestartWithSave(save => save.playerMoney = "100000000");
            Run("wait 5", "click WheelSpeedButton", "click ToothCountButton", "click OresButton", "click OreSlot(Clone)[1]", "click AcceptButton",
                "click SettingsButton", "click IdleWorldButton", "click IdleWorldButton");
            // The "wait 5" before the clicks is what pushes this time-based progress to at least
            // 5.
            Assert.True(Achievement("Short-term Crushing").progress >= 5);
            Assert.True(Achievement("Crushing Apprentiece").progress > 0);
            Assert.Equal(1, Achievement("Ultra Fast cutters").progress);
            Assert.Equal(1, Achievement("Like the Jaws").progress);
            Assert.Equal(1, Achievement("Always in the move").progress);
            // Two IdleWorldButton clicks are not yet enough to complete Discovery.
            Assert.False(Achievement("Discovery").completed);

            // The third click completes it.
            Run("click IdleWorldButton");
            Assert.True(Achievement("Discovery").completed);
            Assert.False(Achievement("All-Master").completed);

            // Every achievement except All-Master is forced to completed, and after the 1.1-second
            // wait All-Master is expected to complete because all the others are done.
            Journal.achievementMaster.Where(a => a.title != "All-Master").ToList().ForEach(a => a.completed = true);
            Run("wait 1.1");
            Assert.True(Achievement("All-Master").completed);

            // After the reload, both a completed flag and a progress count must still hold, which
            // shows achievement state is saved.
            Restart();
            Assert.True(Achievement("Discovery").completed);
            Assert.Equal(1, Achievement("Ultra Fast cutters").progress);
        }

        [Fact]
        public void SettingsSetTheVolumeVibrationAndLinks()
        {
            Run("wait 1", "click SettingsButton", "wait 1");
            // The slider starts at full volume on a first run and keeps that value after a
            // restart.
            Assert.Equal("slider 1", Shown("VolumeSlider"));
            Restart();
            Run("wait 1", "click SettingsButton", "wait 1");
            Assert.Equal("slider 1", Shown("VolumeSlider"));

            Run("set VolumeSlider 0.4");
            // Moving the slider must set the volume of every AudioSource in the scene, and the
            // camera's source keeps it after a restart.
            Assert.All(UnityEngine.Object.FindObjectsOfType<AudioSource>(), source => Assert.Equal(0.4f, source.volume));
            Restart();
            Assert.Equal(0.4f, Camera.main.GetComponent<AudioSource>().volume);

            // Mute drops the slider to 0, and turning vibration off swaps the visible indicator
            // from VibrationOn to VibrationOff.
            Run("wait 1", "click SettingsButton", "wait 1", "click MuteButton", "set VibrationToggle off");
            Assert.Equal("slider 0", Shown("VolumeSlider"));
            Assert.Equal(0f, Player.Volume);
            Assert.False(Player.vibrationEnabled);
            Assert.Equal("[vibration off]", Shown("VibrationOff"));
            Assert.Null(Shown("VibrationOn"));

            Run("click FacebookButton", "click InstagramButton", "click YoutubeButton", "click IdleWorldAtomButton", "click IdleCastleButton");
            // Each of the five link buttons is expected to write exactly one open-url log line.
            Assert.Equal(5, log.ToString().Split('\n').Count(line => line.StartsWith("[open-url] https://")));
            Assert.All(Enum.GetValues<WheelCondition>(), condition => Assert.True(Player.SpecialConditionsFinished(condition)));
            // The two link buttons for the studio's other games count toward Discovery, giving
            // progress 2.
            Assert.Equal(2, Achievement("Discovery").progress);
        }

        [Fact]
        public void ConsentIsAskedInTheEuOnlyUntilAccepted()
        {
            var culture = CultureInfo.CurrentCulture;
            try
            {
                // A US culture gets no consent prompt and consent is granted straight away.
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                Restart();
                Run("wait 1");
                Assert.Null(Shown("ConsentMessage"));
                Assert.Contains("MoPub: consent granted", log.ToString());

                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Restart();
                // The log is cleared after the restart, so the DoesNotContain check below sees
                // only the German-culture run and not the earlier US grant.
                log.GetStringBuilder().Clear();
                Run("wait 1");
                Assert.NotNull(Shown("ConsentMessage"));
                Assert.DoesNotContain("MoPub: consent granted", log.ToString());

                Run("click PrivacyPolicyButton", "click AcceptConsentButton");
                Assert.Contains("[open-url] https://www.publisher.example/en/privacy_policy", log.ToString());
                Assert.Contains("Tenjin: opted in", log.ToString());
                Assert.Null(Shown("ConsentMessage"));
                Restart();
                Run("wait 1");
                Assert.Null(Shown("ConsentMessage"));
            }
            finally
            {
                // The process-wide culture is restored so that other tests are not affected.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TheRatingPopUpWaitsItsDelayAndEightHoursAndEndsAfterTheStore()
        {
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
            RestartWithSave(save => save.unlockedOre = "Copper");
            Run("wait 2");
            Assert.Null(Shown("RatingText"));

            var controller = UnityEngine.Object.FindObjectsOfType<RatingPupUpController>().Single();
            // Reflection moves the private enterGameTime back one hour, so the delay is already
            // met without real waiting.
            typeof(RatingPupUpController).GetField("enterGameTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, DateTime.Now.AddHours(-1));
            Run("wait 1.1");
            Assert.NotNull(Shown("RatingText"));
            Assert.Equal(1, Player.ratePopUpsDisplayedNumber);

            Run("click NotNowButton", "wait 2");
            Assert.Null(Shown("RatingText"));

            // Moving the last display back 9 hours clears the eight-hour gap, so the pop-up may
            // show again.
            Player.lastPopUpDisplayed = DateTime.Now.AddHours(-9);
            Run("wait 1.1", "click RateButton");
            Assert.Contains("[open-url] https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME", log.ToString());
            Assert.Equal(3, Player.ratePopUpsDisplayedNumber);

            // Even with the gap cleared again, the pop-up must stay hidden once the store has been
            // opened.
            Player.lastPopUpDisplayed = DateTime.Now.AddHours(-9);
            Run("wait 2");
            Assert.Null(Shown("RatingText"));
        }

        [Fact]
        public void AMobileScreenOver6Point5InchesGetsTheTabletLayout()
        {
            Run("wait 1");
            Assert.NotNull(Shown("PhoneLayout"));

            // At 1536×2048 pixels the diagonal is 2560 px, and 2560 / 264 dpi ≈ 9.7 inches, which
            // is over 6.5, so the tablet layout is expected.
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
            Environment.SetEnvironmentVariable("UNITY_SCREEN_WIDTH", "1536");
            Environment.SetEnvironmentVariable("UNITY_SCREEN_HEIGHT", "2048");
            Environment.SetEnvironmentVariable("UNITY_SCREEN_DPI", "264");
            Restart();
            Run("wait 1");
            Assert.NotNull(Shown("TabletLayout"));
            Assert.Null(Shown("PhoneLayout"));

            // The same screen values on a non-mobile platform fall back to the phone layout.
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", "LinuxPlayer");
            Restart();
            Run("wait 1");
            Assert.NotNull(Shown("PhoneLayout"));
        }

        [Fact]
        public void DebugOptionsAddMoneyAndCrushedOreAndTellTheAdPlacements()
        {
            Run("wait 1");
            Assert.Null(Shown("Add1k"));
            Assert.Null(Shown("Available_Incomex2"));
            var money = Player.playerMoney;
            var crushed = Player.crushedAmount;

            Run("click DebugButton", "click Add1k", "click Add100000k", "click Add10k_Crushed", "wait 0.5");

            // The expected gain is 1,000 + 100,000,000 = 100,001,000. The >= comparison allows for
            // money earned during the half-second wait.
            Assert.True(Player.playerMoney >= money + 100001000);
            Assert.True(Player.crushedAmount >= crushed + 10000);
            // Shown returns "True" for each ad-placement label once the debug panel is open.
            Assert.Equal(new[] { "True", "True", "True" }, new[] { "Available_Incomex2", "Available_IdleIncome", "Available_OreUnlocked" }.Select(Shown));
        }
    }
}
