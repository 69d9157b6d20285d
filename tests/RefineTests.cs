/*
 * Tests refine boxes, chests and the forge. Boxes drop during play and are found with Box. Chests
 * and items are either earned through clicks and waits or added straight to Player's lists, and
 * the printed scene then shows them.
 */
using System.Collections.Generic;
using System.Linq;
using Crusher;
using Crusher.Core;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Refine boxes, chests and the forge.</summary>
    public class RefineTests : GameTest
    {
        /// <summary>
        /// Returns the first RefineBox in the scene, or null before one has dropped.
        /// </summary>
        static RefineBox Box() => Object.FindObjectsOfType<RefineBox>().FirstOrDefault();

        [Fact]
        public void AClickedRefineBoxAddsAChestAndItsRefineIsNotOfferedAgain()
        {
            // Twenty seconds is enough for a box to drop, and its refine is one of the two stone
            // refines.
            Run("wait 20");
            var refine = Box().refine;
            Assert.Contains(refine.name, new[] { "Stone Gear", "Stone Plate" });

            // The chest keeps the box's refine and chest number 0, and the player's chest count
            // moves to 1.
            Run("click RefineBox(Clone)", "wait 0.1");
            Assert.Equal((refine, 0), (Player.PlayerChests.Single().item, Player.PlayerChests.Single().chestNumber));
            Assert.Equal(1, Player.chestNumber);
            Assert.Equal("[no sprite] | Stone chest", Shown("CollectedChest(Clone)"));
            Run("wait 2");
            Assert.Null(Shown("CollectedChest(Clone)"));

            // A later box must offer another refine, because a collected one is not offered again.
            Run("wait 20");
            Assert.NotEqual(refine, Box().refine);
        }

        [Fact]
        public void TwentyToothHitsDestroyAnUncollectedBox()
        {
            Run("wait 20");
            var box = Box();
            var body = box.GetComponent<Rigidbody2D>();
            // With no gravity and no speed, the box stays where it is placed. It must survive
            // three seconds and be destroyed within thirty more, with no chest added.
            body.gravityScale = 0;
            body.velocity = Vector2.zero;
            box.transform.position = new Vector3(0.1f, 0);

            Run("wait 3");
            Assert.True(box != null);
            Run("wait 30");
            Assert.True(box == null);
            Assert.Empty(Player.PlayerChests);
        }

        [Fact]
        public void AChestOpensForItsPriceAndGivesItsItemAfterTheCountdown()
        {
            Player.PlayerChests.Add(new Chest { item = Player.AllAvailableItems[0], oreName = "Stone", chestNumber = 2 });
            Run("wait 1", "click RefinesButton", "wait 1");
            Assert.Equal("OPEN CHEST FOR 120", Shown("OpenChestButton/Price"));

            Run("click OpenChestButton");
            Assert.False(Player.PlayerChests.Single().opened);
            Assert.NotNull(Shown("OpenChestButton"));

            // The first click failed for lack of money. With 1000 the price of 120 is taken, and
            // the bound of 900 still allows up to 19 coins crushed in the two seconds.
            Player.playerMoney = new BigInteger(1000);
            Run("click OpenChestButton", "wait 2");
            Assert.True(Player.playerMoney < 1000 - 120 + 20);
            // The countdown started at five minutes. After 300 more seconds the chest is gone and
            // its item is held.
            Assert.Equal("4:58", Shown("Chest(Clone)/Timer"));

            Run("wait 300");
            Assert.Empty(Player.PlayerChests);
            Assert.Equal("Stone Gear", Shown("Items/Item(Clone)"));
            Assert.Null(Shown("Chest(Clone)/Timer"));
        }

        [Fact]
        public void TheForgeMakesARecipesResultOnceFromItsItemsAndFailsWithoutThem()
        {
            RestartWithSave(save => save.refinesData.refinesNames = new List<string> { "Stone Gear" });
            Run("wait 1", "click RefinesButton", "click OpenForgeButton");
            // Ten hammer clicks finish a forge. With only the gear it fails, and the hammer is
            // hidden two seconds later.
            for (int i = 0; i < 10; i++) Run("click HammerButton");
            Assert.Equal("The forge failed", Shown("FailPanel"));
            Assert.Null(Shown("ForgedItem"));
            Run("wait 2");
            Assert.Null(Shown("HammerButton"));

            RestartWithSave(save => save.refinesData.refinesNames = new List<string> { "Stone Gear", "Stone Plate" });
            Run("wait 1", "click RefinesButton", "click OpenForgeButton");
            for (int i = 0; i < 10; i++) Run("click HammerButton");
            Assert.Equal("Stone Engine", Shown("ForgedItem"));
            Assert.Null(Shown("FailPanel"));
            // The engine is listed third, after the gear and plate. It is still there after a
            // restart, and forging again fails, so each recipe's result is made once.
            Assert.Equal("Stone Engine", Shown("Items/Item(Clone)[2]"));

            Restart();
            Run("wait 1", "click RefinesButton");
            Assert.Equal("Stone Engine", Shown("Items/Item(Clone)[2]"));
            Run("click OpenForgeButton");
            for (int i = 0; i < 10; i++) Run("click HammerButton");
            Assert.Equal("The forge failed", Shown("FailPanel"));
        }
    }
}
