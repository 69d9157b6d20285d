/*
 * Saves the player's state as JSON in PlayerPrefs and restores it, returning how many seconds
 * passed since the last save. SavePlayer copies Player.Instance into a PlayerSaveData through
 * SaveBasicValues and the Prepare helpers, each of which catches and logs its own errors. It then
 * writes the JSON and calls Journal.Save. LoadPlayer parses the stored JSON and passes it to
 * MapGameSaveDataToPlayerState. That method rebuilds the wheel, generator and production line by
 * replaying upgrades on fresh objects, restores items and chests, and advances opened chest timers
 * by the time away. Upgrade levels travel as plain integers, keyed by the strings each component's
 * GetLevels returns.
 */
using GameGrind;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Crusher.Core.Saving
{
    public class PlayerDataLogic
    {
        /// <summary>
        /// PlayerPrefs key for the single save slot. Changing it makes existing saves invisible, so
        /// LoadPlayer returns 0 and leaves the player as it is.
        /// </summary>
        const string saveKey = "IdleMineCrusherSave";

        public PlayerDataLogic()
        {
            
        }

        public static void SavePlayer()
        {
            var player = Player.Instance;
            var data = new PlayerSaveData();
            MapPlayerToGameData(player, data);
            var save = JsonUtility.ToJson(data);
            Debug.Log("--SAVE--" + save);
            PlayerPrefs.SetString(saveKey, save);
            Journal.Save();
        }

        /// <summary>
        /// Returns the seconds elapsed since the save's leaveTime. When 0 is returned because there
        /// is no save or the JSON parses to null, the player is left untouched. Exceptions from the
        /// loaders that have no try block leave this method.
        /// </summary>
        public static float LoadPlayer()
        {
            var json = PlayerPrefs.GetString(saveKey);
            Debug.Log("--LOAD--" + json);

            // With no stored key, GetString returns an empty string, so a first run ends here with
            // 0.
            if (string.IsNullOrEmpty(json))
            {
                return 0f;
            }

            var data = JsonUtility.FromJson<PlayerSaveData>(json);
            if (data == null)
            {
                return 0f;
            }

            var player = Player.Instance;
            return MapGameSaveDataToPlayerState(data, player);
        }

        /// <summary>
        /// The string keys must match the names Wheel.GetLevels uses, which are its private field
        /// names via nameof. A missing key throws KeyNotFoundException, which is caught below.
        /// Because wheelData is created first, the fields filled before the failure are kept and
        /// the rest stay 0.
        /// </summary>
        private static void PrepareWheelSaveData(Player player, PlayerSaveData gameData)
        {
            try
            {
                gameData.wheelData = new WheelLevelsSaveData();

                var levels = player.Wheel.GetLevels();
                gameData.wheelData.speed = levels["speedUpgradeLevel"];
                gameData.wheelData.toothSize = levels["sizeLevel"];
                gameData.wheelData.toothCount = levels["countLevel"];
                gameData.wheelData.turboTime = levels["timeLevel"];
                gameData.wheelData.turboPower = levels["powerLevel"];
                gameData.wheelData.turboRechargeTime = levels["rechargeLevel"];
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }

        }

        /// <summary>
        /// Same scheme as the wheel. The keys must match what Generator.GetLevels returns, and a
        /// failed lookup keeps the fields filled so far.
        /// </summary>
        private static void PrepareGeneratorSaveData(Player player, PlayerSaveData gameData)
        {
            try
            {
                gameData.generatorData = new GeneratorLevelsSaveData();
                var levels = player.Generator.GetLevels();
                gameData.generatorData.gravity = levels["gravityLevel"];
                gameData.generatorData.count = levels["countLevel"];
                gameData.generatorData.speed = levels["speedLevel"];

                gameData.generatorData.pressTime = levels["pressTimeLevel"];
                gameData.generatorData.pressRegen = levels["pressRegenLevel"];
                gameData.generatorData.pressSpeed = levels["pressSpeedLevel"];
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }

        }

        /// <summary>
        /// Production line levels follow the same key-matching rule, with partial results kept on a
        /// failed lookup.
        /// </summary>
        private static void PrepareLineSaveData(Player player, PlayerSaveData gameData)
        {
            try
            {
                gameData.lineData = new LineLevelsSaveData();
                var levels = player.ProductionLine.GetLevels();
                gameData.lineData.speed = levels["speedLevel"];
                gameData.lineData.toothSize = levels["sizeLevel"];
                gameData.lineData.toothCount = levels["countLevel"];
                gameData.lineData.value = levels["valueLevel"];
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }

        /// <summary>
        /// Only item names are stored, and LoadRefines maps them back through AllAvailableItems,
        /// where a duplicated name resolves to its first match. A null PlayerItems saves an empty
        /// list.
        /// </summary>
        private static void PrepareRefinesData(Player player, PlayerSaveData gameData)
        {
            try
            {
                gameData.refinesData = new RefinesSaveData();
                gameData.refinesData.refinesNames = new List<string>();

                if(player.PlayerItems != null)
                {
                    foreach (var item in player.PlayerItems)
                    {
                        gameData.refinesData.refinesNames.Add(item.name);
                    }
                }
                
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }

        /// <summary>
        /// Stores every chest with its current timeToOpen and its item's name, plus the
        /// collected-chest counter. A chest whose item is null throws at item.name, and the catch
        /// keeps only the chests added before it.
        /// </summary>
        private static void PrepareChestsData(Player player, PlayerSaveData gameData)
        {
            try
            {
                gameData.chestsData = new ChestsDataContainer();
                gameData.chestsData.chestsSaveData = new List<ChestsSaveData>();
                gameData.chestsData.collectedChestsCount = player.chestNumber;

                if(player.PlayerChests != null)
                {
                    foreach (var chest in player.PlayerChests)
                    {
                        var chestsData = new ChestsSaveData();
                        chestsData.alreadyOpened = chest.opened;
                        chestsData.itemName = chest.item.name;
                        chestsData.oreName = chest.oreName;
                        chestsData.chestNumber = chest.chestNumber;
                        chestsData.timeToOpen = chest.timeToOpen;
                        gameData.chestsData.chestsSaveData.Add(chestsData);
                    }
                }
                
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }

        /// <summary>
        /// The three event counters are copied as they are, and LoadHaloweenData reads the same
        /// fields back.
        /// </summary>
        private static void PrepareHaloweenData(Player player, PlayerSaveData gameData)
        {
            try
            {
                gameData.haloweenData = new HaloweenSaveData();
                gameData.haloweenData.pumpkinCrushedAmount = player.pumpkinCrushedAmount;
                gameData.haloweenData.challangeClaimed = player.eventAccepted;
                gameData.haloweenData.collectedWheelsNumber = player.collectedEventWheels;
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }

        /// <summary>
        /// leaveTime is taken from the local clock as a file time, and LoadDate compares it with
        /// the local clock on the next load. Each helper fills its own part of gameData and handles
        /// its own errors, so one failing section does not stop the others.
        /// </summary>
        private static void MapPlayerToGameData(Player player, PlayerSaveData gameData)
        {
            gameData.leaveTime = DateTime.Now.ToFileTime();

            SaveBasicValues(player, gameData);
            PrepareLineSaveData(player, gameData);
            PrepareGeneratorSaveData(player, gameData);
            PrepareWheelSaveData(player, gameData);
            PrepareRefinesData(player, gameData);
            PrepareChestsData(player, gameData);
            PrepareHaloweenData(player, gameData);
        }

        /// <summary>
        /// A null player leaves every basic field at its default. Money is saved as its ToString
        /// text so LoadBasicValues can rebuild it with the BigInteger string constructor. Ore and
        /// wheel names become null when those objects are null, and the loaders then fall back to
        /// the first entry of each list.
        /// </summary>
        private static void SaveBasicValues(Player player, PlayerSaveData gameData)
        {

            if (player == null)
                return;

            try
            {
                gameData.playerMoney = player.playerMoney?.ToString();
                gameData.crushedAmount = player.crushedAmount;
                gameData.currentOre = player.CurrentOre?.name;
                gameData.selectedWheel = player.selectedWheel?.name;
                gameData.unlockedOre = player.LastUnlockedOre?.name;
                gameData.adBonus = player.AdBonus;
                gameData.adRemainingTime = player.AdRemainingTime;
                gameData.soundVolume = player.Volume;
                gameData.vibrationsEnabled = player.vibrationEnabled;
                // firstLaunch and lastPopUpDisplayed use the same file-time encoding as leaveTime
                // and are decoded with DateTime.FromFileTime.
                gameData.firstLaunchTime = player.firstLaunch.ToFileTime();
                gameData.RVwatchedNumber = player.RVWatchedNumber;
                gameData.numberOfPopUpsDisplayed = player.ratePopUpsDisplayedNumber;
                gameData.lastPopUpDisplayed = player.lastPopUpDisplayed.ToFileTime();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }

        /// <summary>
        /// Returns now minus the saved leaveTime; for example, a leaveTime ten minutes before now
        /// yields 600 seconds. A leaveTime of 0 decodes to a year before 1800, so exitDate is
        /// replaced by now and the span is zero. A decoding error also gives TimeSpan.Zero.
        /// </summary>
        private static TimeSpan LoadDate(PlayerSaveData gameData)
        {
            try
            {
                var exitDate = DateTime.FromFileTime(gameData.leaveTime);
                var now = DateTime.Now;

                if(exitDate.Year < 1800)
                {
                    exitDate = now;
                }

                var timeSpan = now - exitDate;
                
                return timeSpan;
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// crushedAmount is assigned first because the firstLaunch check below reads the loaded
        /// value: with 0 crushed, the player's existing firstLaunch stays in place. Only the money
        /// parsing and the ore and wheel lookups are guarded; an exception from the other
        /// assignments is not caught here.
        /// </summary>
        private static void LoadBasicValues(PlayerSaveData gameData, Player player)
        {
            if (gameData == null || player == null)
                return;

            player.crushedAmount = gameData.crushedAmount;

            LoadSelectedOre(gameData, player);

            LoadVisualWheel(gameData, player);

            player.AdRemainingTime = gameData.adRemainingTime;
            player.AdBonus = gameData.adBonus;
            player.Volume = gameData.soundVolume;
            player.vibrationEnabled = gameData.vibrationsEnabled;
            player.RVWatchedNumber = gameData.RVwatchedNumber;
            player.ratePopUpsDisplayedNumber = gameData.numberOfPopUpsDisplayed;
            player.lastPopUpDisplayed = DateTime.FromFileTime(gameData.lastPopUpDisplayed);

            if(player.crushedAmount != 0)
            {
                player.firstLaunch = DateTime.FromFileTime(gameData.firstLaunchTime);
            }

            try
            {
                // A null money string sets the balance to 0.
                if(gameData.playerMoney == null)
                {
                    player.playerMoney = new BigInteger(0);
                }
                else
                {
                    player.playerMoney = new BigInteger(gameData.playerMoney);
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);

                // If parsing fails, money is estimated from the digit count as 10 to that power:
                // "12345" has length 5 and becomes 100000. When parsing fails on an empty string,
                // the current money is kept.
                if(!string.IsNullOrEmpty(gameData.playerMoney))
                {
                    player.playerMoney = new BigInteger(Mathf.Pow(10, gameData.playerMoney.Length));
                }
            }
        }

        /// <summary>
        /// Matches the saved names against AllAvailableOres and falls back to the first ore when a
        /// name is missing or unknown. If the lookup throws, both fields are reset to the first
        /// ore, or to null when the list itself is null.
        /// </summary>
        private static void LoadSelectedOre(PlayerSaveData gameData, Player player)
        {
            try
            {
                player.CurrentOre = player.AllAvailableOres.FirstOrDefault(t => t.name == gameData.currentOre) ?? player.AllAvailableOres.FirstOrDefault();
                player.LastUnlockedOre = player.AllAvailableOres.FirstOrDefault(t => t.name == gameData.unlockedOre) ?? player.AllAvailableOres.FirstOrDefault();
            }
            catch (Exception e)
            {
                player.CurrentOre = player?.AllAvailableOres?.FirstOrDefault();
                player.LastUnlockedOre = player?.AllAvailableOres?.FirstOrDefault();
                UnityEngine.Debug.LogException(e);
            }
        }

        /// <summary>
        /// If the search throws, the selection resets to the first regular wheel, or to null when
        /// that list is null.
        /// </summary>
        private static void LoadVisualWheel(PlayerSaveData gameData, Player player)
        {
            try
            {
                // The saved wheel is looked up among the regular wheels, then the premium ones,
                // then the event ones, and falls back to the first regular wheel.
                player.selectedWheel = player.AllAvailableWheels.FirstOrDefault(w => w.name == gameData.selectedWheel);

                if (player.selectedWheel == null)
                {
                    player.selectedWheel = player.AllPremiumWheels.FirstOrDefault(w => w.name == gameData.selectedWheel)
                        ?? player.AllEventWheels.FirstOrDefault(w => w.name == gameData.selectedWheel);
                    if (player.selectedWheel == null)
                    {
                        player.selectedWheel = player.AllAvailableWheels.FirstOrDefault();
                    }
                }
            }
            catch (Exception e)
            {
                player.selectedWheel = player?.AllAvailableWheels?.FirstOrDefault();
                UnityEngine.Debug.LogException(e);
            }
        }

        /// <summary>
        /// Starts from a fresh Wheel, whose levels begin at 1, and replays each upgrade
        /// level-minus-one times; a saved level of 4 replays three upgrades. Rotation speed and
        /// tooth count pass false so the replay does not increment their Journal counters. Replay
        /// order does not matter, since each upgrade changes only its own stat and level. An error
        /// is logged and leaves the partly upgraded wheel in place.
        /// </summary>
        private static void LoadWheel(PlayerSaveData gameData, Player player)
        {
            try
            {
                player.Wheel = new Wheel();

                DoInLoop(gameData.wheelData.speed, () =>
                {
                    player.Wheel.UpgradeRotationSpeed(false);
                });

                DoInLoop(gameData.wheelData.toothCount, () =>
                {
                    player.Wheel.UpgradeToothCount(false);
                });

                DoInLoop(gameData.wheelData.toothSize, () =>
                {
                    player.Wheel.UpgradeToothSize();
                });

                DoInLoop(gameData.wheelData.turboPower, () =>
                {
                    player.Wheel.UpgradeTurboPower();
                });

                DoInLoop(gameData.wheelData.turboRechargeTime, () =>
                {
                    player.Wheel.UpgradeRechangeTime();
                });

                DoInLoop(gameData.wheelData.turboTime, () =>
                {
                    player.Wheel.UpgradeTurboTime();
                });
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }

        /// <summary>
        /// Uses the same replay scheme as LoadWheel but has no try block. A null lineData or a
        /// throwing upgrade therefore propagates out of LoadPlayer after player.ProductionLine has
        /// already been replaced.
        /// </summary>
        private static void LoadProductionLine(PlayerSaveData gameData, Player player)
        {
            player.ProductionLine = new ProductionLine();
             
            DoInLoop(gameData.lineData.speed, () =>
            {
                player.ProductionLine.UpgradeSpeed();
            });

            DoInLoop(gameData.lineData.toothCount, () =>
            {
                player.ProductionLine.UpgradeToothCount();
            });

            DoInLoop(gameData.lineData.toothSize, () =>
            {
                player.ProductionLine.UpgradeToothSize();
            });

            DoInLoop(gameData.lineData.value, () =>
            {
                player.ProductionLine.UpgradeValueLevel();
            });
        }

        /// <summary>
        /// Replays generator upgrades the same way, also without a try block.
        /// </summary>
        private static void LoadGenerator(PlayerSaveData gameData, Player player)
        {
            player.Generator = new Generator();

            DoInLoop(gameData.generatorData.count, () =>
            {
                player.Generator.UpgradeMaxCount();
            });

            DoInLoop(gameData.generatorData.gravity, () =>
            {
                player.Generator.UpgradeGravity();
            });

            DoInLoop(gameData.generatorData.speed, () =>
            {
                player.Generator.UpgradeSpeed();
            });

            DoInLoop(gameData.generatorData.pressTime, () =>
            {
                player.Generator.UpgradePressTime();
            });

            DoInLoop(gameData.generatorData.pressRegen, () =>
            {
                player.Generator.UpgradePressRegen();
            });

            DoInLoop(gameData.generatorData.pressSpeed, () =>
            {
                player.Generator.UpgradePressSpeed();
            });
        }

        /// <summary>
        /// Replaces PlayerItems with the saved refines in saved order, each resolved by name in
        /// AllAvailableItems. A name with no match adds null, and a repeated name adds the item
        /// again.
        /// </summary>
        private static void LoadRefines(PlayerSaveData gameData, Player player)
        {
            player.PlayerItems = new List<Item>();

            foreach (var name in gameData.refinesData.refinesNames)
            {
                var refineItem = player.AllAvailableItems.FirstOrDefault(r => r.name == name);
                player.PlayerItems.Add(refineItem);
            }
        }
        
        /// <summary>
        /// An opened chest's timer moves by the whole time away; a chest whose time has run out gives
        /// its item.
        /// </summary>
        private static void LoadChests(PlayerSaveData gameData, Player player, TimeSpan timeSpan)
        {
            // PlayerChests is rebuilt from scratch while PlayerItems is only extended, so this
            // must follow LoadRefines, which replaces PlayerItems.
            player.PlayerChests = new List<Chest>();

            player.chestNumber = gameData.chestsData.collectedChestsCount;

            var chestsData = gameData.chestsData.chestsSaveData;

            foreach (var chest in chestsData)
            {
                var item = player.AllAvailableItems.FirstOrDefault(r => r.name == chest.itemName);
                if (chest.alreadyOpened)
                {
                    // Example: with timeToOpen 600 and 250 seconds away, the chest is kept with
                    // 350 left. With 600 or more seconds away, the chest is dropped and its item
                    // goes to PlayerItems; that item is null if the name matched nothing.
                    if (timeSpan.TotalSeconds >= chest.timeToOpen)
                    {
                        player.PlayerItems.Add(item);
                    }
                    else
                    {
                        var newChest = new Chest();
                        newChest.opened = chest.alreadyOpened;
                        newChest.item = item;
                        newChest.oreName = chest.oreName;
                        newChest.chestNumber = chest.chestNumber;
                        // The int cast drops fractional seconds, so the chest keeps up to one
                        // second more than the exact remainder.
                        newChest.timeToOpen = chest.timeToOpen - (int)timeSpan.TotalSeconds;
                        player.PlayerChests.Add(newChest);
                    }
                }
                else
                {
                    // Unopened chests keep their full timeToOpen, because the time away counts
                    // only for chests already opened.
                    var newChest = new Chest();
                    newChest.opened = chest.alreadyOpened;
                    newChest.item = item;
                    newChest.oreName = chest.oreName;
                    newChest.chestNumber = chest.chestNumber;
                    newChest.timeToOpen = chest.timeToOpen;
                    player.PlayerChests.Add(newChest);
                }
            }
        }
        
        /// <summary>
        /// Has no try block, so a null haloweenData throws out of LoadPlayer.
        /// </summary>
        private static void LoadHaloweenData(PlayerSaveData gameData, Player player)
        {
            var haloweenData = gameData.haloweenData;
            player.pumpkinCrushedAmount = haloweenData.pumpkinCrushedAmount;
            player.eventAccepted = haloweenData.challangeClaimed;
            player.collectedEventWheels = haloweenData.collectedWheelsNumber;  
        }

        /// <summary>
        /// Order matters. LoadDate reads leaveTime first, and LoadBasicValues sets crushedAmount
        /// and the selected ore and wheel. LoadRefines must precede LoadChests so that items from
        /// expired chests land in the rebuilt PlayerItems list instead of being discarded.
        /// </summary>
        private static float MapGameSaveDataToPlayerState(PlayerSaveData gameData, Player player)
        {
            var timeSpan = LoadDate(gameData);
            LoadBasicValues(gameData, player);
            LoadGenerator(gameData, player);
            LoadProductionLine(gameData, player);
            LoadWheel(gameData, player);
            LoadHaloweenData(gameData, player);
            LoadRefines(gameData, player);
            LoadChests(gameData, player, timeSpan);

            // The same span that aged the chests is returned, as float seconds.
            return Convert.ToSingle(timeSpan.TotalSeconds);
        }

        /// <summary>
        /// Invokes the action reps minus one times, matching components whose levels start at 1. A
        /// reps of 1 or less does nothing, and a reps of 5 runs the action four times.
        /// </summary>
        private static void DoInLoop(int reps, Action action)
        {
            if(reps == 1)
            {
                return;
            }

            for (int i = 1; i < reps; i++)
            {
                action.Invoke();
            }
        }   
    }

    /// <summary>
    /// Root object serialized by JsonUtility, which writes only public fields of supported types,
    /// so a new field must follow that form to persist. Timestamps are longs in file-time form, and
    /// money is text.
    /// </summary>
    [Serializable]
    public class PlayerSaveData
    {
        public long leaveTime;
        /// <summary>
        /// Holds the money object's ToString text, which is parsed back by the BigInteger string
        /// constructor.
        /// </summary>
        public string playerMoney;
        public string unlockedOre;
        public double crushedAmount;
        public bool firstGame;
        public string selectedWheel;
        public string currentOre;
        public float adRemainingTime;
        public float adBonus;
        public int numberOfPopUpsDisplayed;
        public long lastPopUpDisplayed;
        public int RVwatchedNumber;
        public long firstLaunchTime;
        public float soundVolume;
        public bool vibrationsEnabled;
        public WheelLevelsSaveData wheelData;
        public LineLevelsSaveData lineData;
        public GeneratorLevelsSaveData generatorData;
        public RefinesSaveData refinesData;
        public ChestsDataContainer chestsData;
        public HaloweenSaveData haloweenData;
    }

    /// <summary>
    /// Each value is a level as reported by Wheel.GetLevels, with 1 for a stat never upgraded.
    /// LoadWheel replays the value minus one upgrades.
    /// </summary>
    [Serializable]
    public class WheelLevelsSaveData
    {
        public int speed;
        public int toothCount;
        public int toothSize;
        public int turboPower;
        public int turboRechargeTime;
        public int turboTime;
    }

    [Serializable]
    public class RefinesSaveData
    {
        /// <summary>
        /// Item names, in PlayerItems order.
        /// </summary>
        public List<string> refinesNames;
    }
}
