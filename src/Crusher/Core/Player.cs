/*
 * Acts as the scene-wide player singleton, holding money, ore progress, the wheel, generator and
 * production-line stats, chests and event counters, and driving the timers. Awake registers
 * Instance, sets the first ore and loads saved data. Start then caches the two wheel holders,
 * refreshes panels, launches the journal, idle-income and chest coroutines, and sets up consent
 * and SDKs. Collect turns each crushed ore into money and weight, and BuyElement spends money on
 * upgrades. Data is saved after each minute of play, on pause and on quit, and idle income is
 * recomputed on resume.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Crusher.Core.Saving;
using Crusher.Enums;
using Facebook.Unity;
using UnityEngine;

namespace Crusher.Core
{
    public class Player : MonoBehaviour
    {
        #region Public Data Fields
        /// <summary>
        /// The position of LastUnlockedOre in this list serves as the player's progress, and Awake
        /// needs at least one entry.
        /// </summary>
        public List<Ore> AllAvailableOres;
        public List<WheelObject> AllAvailableWheels;
        public List<WheelObject> AllPremiumWheels;
        public List<WheelObject> AllEventWheels;
        public List<Item> AllAvailableItems;

        public List<Item> PlayerItems { get; set; } = new List<Item>();
        public List<Chest> PlayerChests { get; set; } = new List<Chest>();

        public List<Recipe> AllRecipes;

        public Wheel Wheel { get; set; } = new Wheel();
        public Generator Generator { get; set; } = new Generator();
        public ProductionLine ProductionLine { get; set; } = new ProductionLine();

        public Trophies trophies;

        public int allChestCount = 0;
        public int chestNumber = 0;

        public Crusher.UI.GDPRDialog gdprdialog;

        public int ratePopUpsDisplayedNumber;
        public DateTime lastPopUpDisplayed = DateTime.FromFileTime(0);

        public HalloweenPopUp newWheelPopUp;

        private Ore _CurrentOre;
        /// <summary>
        /// Setting an ore with a different name (compared null-safely) stops generation, swaps the
        /// pooled resource and restarts it; the same name only restarts generation, so every set
        /// needs OreGenerator.Instance to exist.
        /// </summary>
        public Ore CurrentOre
        {
            get
            {
                return _CurrentOre;
            }
            set
            {
                if (_CurrentOre?.name != value?.name)
                {
                    OreGenerator.Instance.StopGeneration();
                    _CurrentOre = value;

                    OreGenerator.Instance.Pool.ChangePooledResource(value);
                    OreGenerator.Instance.StartGeneration();
                }
                else OreGenerator.Instance.StartGeneration();
            }
        }
        public Ore LastUnlockedOre { get; set; }

        public static Player Instance;

        public double crushedAmount = 0;
        public double pumpkinCrushedAmount = 0;
        public bool eventAccepted = false;
        public int collectedEventWheels = 0;
        public DateTime firstLaunch;

        public bool TurboActive { get; set; }
        public bool TurboAvailable
        {
            get
            {
                // IndexOf gives -1 when LastUnlockedOre is not in the list, which keeps turbo off;
                // otherwise it unlocks from index 5, the sixth ore.
                int levelIndex = AllAvailableOres.IndexOf(LastUnlockedOre);
                return levelIndex > 4;
            }
        }

        public bool PressAvailable
        {
            get
            {
                int levelIndex = AllAvailableOres.IndexOf(LastUnlockedOre);
                return levelIndex > 8;
            }
        }

        public int RVWatchedNumber = 0;

        public WheelObject selectedWheel;

        public float AdRemainingTime { get; set; }
        public float AdBonus { get; set; }

        public PurchesManager InAppManager;

        private float _volume = 1;
        public float Volume
        {
            get
            {
                return _volume;
            }
            set
            {
                // The value goes to every AudioSource found at this moment; sources created later
                // are not reached by this setter, and exceptions are logged instead of thrown.
                try
                {
                    _volume = value;
                    var audios = FindObjectsOfType<AudioSource>();
                    foreach (var source in audios)
                    {
                        source.volume = value;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
        #endregion

        #region Private Fields
        public BigInteger playerMoney = new BigInteger(0);
        public bool vibrationEnabled = true;

        public bool PressWorking { get; set; }

        float autoSaveTime;
        float idleTime;
        Coroutine idleCoroutine;

        WheelHolder[] wheelsOnScene;
        #endregion

        void Awake()
        {
            // Instance is assigned first, so Player.Instance is already set when the following
            // calls run.
            Instance = this;
            CurrentOre = AllAvailableOres[0];
            LastUnlockedOre = AllAvailableOres[0];
            // The returned value becomes idleTime, which ShowIdleIncome treats as seconds away.
            idleTime = PlayerDataLogic.LoadPlayer();
            GameGrind.Journal.Load();
            // An unset DateTime equals MinValue, so a launch time is recorded only if none was set
            // by this point.
            if (firstLaunch == DateTime.MinValue)
                firstLaunch = DateTime.Now;
            InAppManager = new PurchesManager(AllPremiumWheels);

        }

        void Start()
        {
            OreGenerator.Instance.MyStart();
            // At least two objects tagged "wheel" must exist; only the first two found are kept.
            GameObject[] wheelHolders = GameObject.FindGameObjectsWithTag("wheel");
            wheelsOnScene = new WheelHolder[2];
            wheelsOnScene[0] = wheelHolders[0].GetComponent<WheelHolder>();
            wheelsOnScene[1] = wheelHolders[1].GetComponent<WheelHolder>();


            RefreshPanels();
            RefreshWheels();

            // The handle is kept so OnApplicationPause can tell whether a run is still pending.
            idleCoroutine = StartCoroutine(ShowIdleIncome());
            StartCoroutine(ProgressTime());
            StartCoroutine(ChestsCountdown());

            CheckGDPR();
            PrepareSdks();
            FB.Init(OnHideUnity);
        }

        /// <summary>
        /// Ticks once per second: the four Increment calls count seconds played, the two flags are
        /// set once their features unlock, and The Collector gets the 1-based index of the furthest
        /// ore.
        /// </summary>
        IEnumerator ProgressTime()
        {
            while (true)
            {
                yield return new WaitForSeconds(1);
                GameGrind.Journal.Increment("Short-term Crushing", 1);
                GameGrind.Journal.Increment("Long running Crushing Task", 1);
                GameGrind.Journal.Increment("Daily Work Shift", 1);
                GameGrind.Journal.Increment("Crushing Marathon", 1);
                if (TurboAvailable) GameGrind.Journal.SetValue("Furious Power", 1, true, true);
                if (PressAvailable) GameGrind.Journal.SetValue("Hydraulic Behemoth", 1, true, true);
                GameGrind.Journal.SetValue("The Collector", AllAvailableOres.IndexOf(LastUnlockedOre) + 1, true, false);
                // All-Master is excluded from the predicate, so it is granted once every other
                // achievement is completed.
                if (GameGrind.Journal.achievementMaster.TrueForAll(a => a.completed || a.title == "All-Master"))
                {
                    GameGrind.Journal.SetValue("All-Master", 1, true, true);
                }
            }

        }
        IEnumerator ShowIdleIncome()
        {
            yield return new WaitForSeconds(2.5f);
            if (CurrentOre == null) yield return new WaitForSeconds(2.5f);
            // Clearing the handle lets a later resume start a new run even while this one waits on
            // ads or the dialog.
            idleCoroutine = null;
            var ore = CurrentOre;
            if (idleTime > 0 && ore != null)
            {
                var showDialog = idleTime > 60;

                var bonus = new BigInteger(0);

                // Capped at 432000 seconds, which is five days.
                var idleSeconds = Math.Min(idleTime, 432000);

                // Example: 600 s away with Generator.Speed 2.5 gives 240 ores; an active ad boost
                // makes it 360, and with oreValue 10 the bonus is 360 × 5 = 1800.
                var ores = idleSeconds / Generator.Speed;

                if (AdRemainingTime > 0) ores *= 1.5f;

                bonus += (BigInteger)(ores * (ore.oreValue / 2));

                AdRemainingTime = Mathf.Max(0, AdRemainingTime - idleSeconds);
                idleTime = 0;

                // Money and weight are credited before any dialog, so the ad offer can only add a
                // second, equal amount.
                playerMoney += bonus;

                float idleCrushed = ores * (ore.weight / 2);

                crushedAmount += idleCrushed;
                var tries = 0;
                // Waits at most four times 10 s for a rewarded ad; if GoogleAds or its ad is null,
                // the comparison yields null rather than false and the loop ends at once.
                while (GoogleAds.Instance?.RewardedAd?.IsLoaded() == false && tries < 4)
                {
                    yield return new WaitForSeconds(10f);
                    tries++;
                }
                if (showDialog)
                { // If the player was away for more than a minute, we offer a rewarded ad to get double. The user could refuse it.

                    if (GoogleAds.Instance?.RewardedAd?.IsLoaded() == true)
                    {
                        // With no dialog instance the coroutine ends here, after the base bonus
                        // has been paid.
                        if (Crusher.UI.ConfirmationDialog.Instance == null) yield break;
                        Crusher.UI.ConfirmationDialog.Instance.ShowDialog("Idle Income",
                            String.Format("While you were away your crusher produced:\r\n\r\n<sprite=\"gold_coin\" index=0> {0}\r\n<size=70%>Crushed {1}<size=40%>T",
                                bonus,
                                String.Format("{0:#,0.000}", idleCrushed / 1000)
                                ),
                            () =>
                            {// We give a x2 on money on rewarded.
                                // The same bonus is credited a second time once the ad's reward
                                // is earned.
                                GoogleAds.Instance.ShowRewarded(() =>
                                {
                                    Instance.playerMoney += bonus;

                                    Instance.crushedAmount += idleCrushed;

                                    Instance.AddBonusFromAd();
                                });

                                try
                                {
                                    SDKBundleManager.Instance.fbManager.TrackEvent("rewarded_shown_offline", null);
                                }
                                catch (Exception)
                                {
                                    
                                }
                            }, null, "x2 income!\r\n(Ad)", "Cancel");
                    }
                }
            }
        }
        /// <summary>
        /// Each second, every chest marked opened has timeToOpen lowered by one and other chests
        /// are left alone; the first decrement runs before the first wait.
        /// </summary>
        IEnumerator ChestsCountdown()
        {
            while (true)
            {
                foreach (Chest chest in PlayerChests)
                {
                    if (chest.opened)
                    {
                        chest.timeToOpen -= 1;
                    }
                }
                yield return new WaitForSeconds(1);
            }
        }
        void Update()
        {
            // The countdown uses scaled frame time; at or below zero it is pinned to 0 and the ad
            // multiplier returns to 1.
            if (AdRemainingTime > 0) AdRemainingTime -= Time.deltaTime;
            else
            {
                AdRemainingTime = 0;
                AdBonus = 1;
            }
            autoSaveTime += Time.deltaTime;
            // Autosaves once 60 s of frame time has built up, then restarts the count.
            if (autoSaveTime > 60)
            {
                PlayerDataLogic.SavePlayer();
                autoSaveTime = 0;
            }
        }

        private void OnApplicationPause(bool pause)
        {
            // On resume, idle income is recomputed only when no earlier ShowIdleIncome run is
            // still waiting.
            if (pause)
                PlayerDataLogic.SavePlayer();
            else if (idleCoroutine == null)
            {
                idleTime = PlayerDataLogic.LoadPlayer();
                idleCoroutine = StartCoroutine(ShowIdleIncome());
                GameGrind.Journal.Load();
            }
        }

        void OnApplicationQuit()
        {
            PlayerDataLogic.SavePlayer();
        }




        #region Public Methods
        /// <summary>
        /// Starts a new run on targetOre: the wheel, generator and production line return to
        /// constructor defaults and level 1, and money is set to zero. LastUnlockedOre only moves
        /// forward in AllAvailableOres, never back. Only exceptions from the FB.LogAppEvent call
        /// are swallowed.
        /// </summary>
        public void ResetPlayer(Ore targetOre)
        {
            this.Wheel = new Wheel();
            this.Generator = new Generator();
            this.ProductionLine = new ProductionLine();
            this.CurrentOre = targetOre;
            if (AllAvailableOres.IndexOf(targetOre) > AllAvailableOres.IndexOf(LastUnlockedOre))
                LastUnlockedOre = targetOre;
            this.playerMoney = new BigInteger(0);
            RefreshPanels();
            GameGrind.Journal.Increment("Always in the move", 1);
            GameGrind.Journal.Increment("The Collector", 1);
            SDKBundleManager.Instance.fbManager.TrackEvent("level_achieved", null);
            try
            {
                FB.LogAppEvent("level_achieved");
            }
            catch (Exception)
            {
            }
        }

        public void AddBonusFromAd()
        {
            // Each call adds ten minutes, so repeated rewards stack time while the multiplier
            // stays at 2.
            AdRemainingTime += 10 * 60;
            AdBonus = 2;
        }

        /// <summary>
        /// Spends only when money covers the cost, including an exact match, and deducts before
        /// running the upgrade; on false, nothing changes.
        /// </summary>
        public bool BuyElement(BigInteger cost, Action upgradeAction)
        {
            if (playerMoney >= cost)
            {
                playerMoney -= cost;
                upgradeAction.Invoke();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same rule as above, for callbacks that take a flag; the flag is always true.
        /// </summary>
        public bool BuyElement(BigInteger cost, Action<bool> upgradeAction)
        {
            if (playerMoney >= cost)
            {
                playerMoney -= cost;
                upgradeAction.Invoke(true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The result is oreValue × ProductionValue, × TurboPower while turbo is on, × AdBonus, ×
        /// Wheel.RotationSpeed / 100, × ToothCount / 3 using integer division. Example: oreValue
        /// 10, ProductionValue 1.2, AdBonus 2, RotationSpeed 200 and 6 teeth give 10 × 1.2 × 2 × 2
        /// × 2 = 96; with under 3 teeth the tooth factor is 0 and the ore earns nothing.
        /// </summary>
        public void Collect(Ore ore)
        {
            float amount = ore.oreValue * ProductionLine.ProductionValue;
            if (TurboActive) amount *= Wheel.TurboPower;
            amount *= AdBonus;
            //check for wheel according to rotation speed
            float rotationspeed = Wheel.RotationSpeed / 100;
            int tooth = Wheel.ToothCount / 3;
            amount *= rotationspeed;
            amount *= tooth;
            playerMoney += (BigInteger)amount;
            // Weight uses the same wheel factors as money but none of the value, turbo or ad
            // multipliers.
            float weight = ore.weight * rotationspeed * tooth;
            //if current ore is not pumpkin, 
            if (ore.name != "Pumpkin") crushedAmount += weight;
            else
            {
                pumpkinCrushedAmount += weight;
                CheckForEventWheels();
            }
            // Clamped to int.MaxValue because the journal takes an int.
            int crushedValue = (crushedAmount > int.MaxValue) ? int.MaxValue : (int)crushedAmount;
            GameGrind.Journal.SetValue("Crushing Apprentiece", crushedValue, true, true);
            GameGrind.Journal.SetValue("Crushing Novice", crushedValue, true, true);
            GameGrind.Journal.SetValue("Advanced Crusher", crushedValue, true, true);
            GameGrind.Journal.SetValue("Crushing Master", crushedValue, true, true);
        }

        public int CalculateChestPrice(int number)
        {
            // The price grows with the square of number: 0 costs 20, and 3 costs 9 × 25 + 20 =
            // 245.
            int price = (int)(Math.Pow(number, 2) * 25f + 20f);
            return price;
        }

        public bool SpecialConditionsFinished(WheelCondition conditions)
        {
            // The key is the enum member's name, and only a stored 2 counts as finished; the
            // default 0 counts as not finished.
            int wheelConditionValue = PlayerPrefs.GetInt(Enum.GetName(typeof(WheelCondition), conditions), 0);
            return wheelConditionValue == 2;
        }

        public void FinishCondition(WheelCondition condition)
        {
            PlayerPrefs.SetInt(Enum.GetName(typeof(WheelCondition), condition), 2);
        }

        void CheckForEventWheels()
        {
            // The else-if means each call grants at most one wheel, and the counter makes each
            // wheel a one-time grant; a jump from zero past 100000 takes two calls.
            if (pumpkinCrushedAmount >= 30000 && collectedEventWheels == 0)
            {
                collectedEventWheels += 1;
                newWheelPopUp.gameObject.SetActive(true);
            }
            else if (pumpkinCrushedAmount >= 100000 && collectedEventWheels == 1)
            {
                collectedEventWheels += 1;
                newWheelPopUp.gameObject.SetActive(true);
            }
        }

        #endregion

        #region Internal Methods
        void RefreshPanels()
        {
            if (UI.WheelBonusPanel.Instance != null)
            {
                UI.WheelBonusPanel.Instance.DisplayAll();
            }
            if (LineBonusPanel.Instance != null)
            {
                LineBonusPanel.Instance.DisplayAll();
            }
            if (UI.GeneratorBonusPanel.Instance != null)
            {
                UI.GeneratorBonusPanel.Instance.DisplayAll();
            }
        }

        void RefreshWheels()
        {
            // Needs selectedWheel to be set; both cached holders get the same parts.
            foreach (var wheel in wheelsOnScene)
            {
                wheel.ChangeWheelGraphics(selectedWheel.wheelShield, selectedWheel.fireAdd, selectedWheel.arm, selectedWheel.tooth);
            }
        }

        /// <summary>
        /// Resets only the in-memory lists and chestNumber; no PlayerPrefs call is made here.
        /// </summary>
        public void DeleatePlayerPrefs()
        {
            PlayerItems.Clear();
            PlayerChests.Clear();
            chestNumber = 0;
        }

        void PrepareSdks()
        {
            SDKBundleManager.Instance.adsManager.InitializeAdsWith(new string[] { Consts.InterstitialId }, new string[] { Consts.BannerId }, new string[] { Consts.RewardedId });
            SetPandasTenjin();
        }

        void OnHideUnity(bool isGameShown)
        {
            if (!isGameShown)
            {
                // A time scale of 0 freezes scaled time, which also stalls the countdowns in
                // Update and every WaitForSeconds in the coroutines.
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }
        }

        void SetPandasTenjin()
        {
            SDKBundleManager.Instance.tenjinManager.SetApiKey(Consts.TenjinID);
        }

        void CheckGDPR()
        {
            if (ShouldAskConsent())
            {
                gdprdialog.gameObject.SetActive(true);
            }
            else
            {
                // Player has already agreed or is outside EU jurisdiction. Set Consent to true to enable MoPub SDK.
                MoPubAndroid.PartnerApi.GrantConsent();
                BaseTenjin tenjin = Tenjin.getInstance(Consts.TenjinID);
                tenjin.OptIn();
            }
        }

        /// <summary>  
        /// Returns true if the user is in the EU jurisdiction.  
        /// </summary>  
        public static bool ShouldAskConsent()
        {
            Debug.Log("GDPR Accepted : " + PlayerPrefs.GetInt(Consts.GDPRAgreedKey, 0));
            // A stored agreement of 1 skips the region lookup; otherwise the result is whether the
            // device region is listed in Consts.gdpr_zones.
            if (PlayerPrefs.GetInt(Consts.GDPRAgreedKey, 0) == 1) return false;
            var region = PreciseLocale.GetRegion();
            Debug.Log("Region : " + region);
            return Array.IndexOf(Consts.gdpr_zones, region) >= 0;
        }
        #endregion
    }
}
