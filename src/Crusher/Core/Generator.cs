/*
 * Holds the ore generator's tunable stats and how many times each has been upgraded. The
 * constructor sets each stat's starting value. Each Upgrade method changes one stat by a fixed
 * step and raises its level by one. Each cost property passes the current level to the inherited
 * CalculateExponentialCost, so a price follows its level. GetLevels exposes the six levels by
 * name, and UpgradeGravity also writes the global 2D physics gravity.
 */
using System.Collections.Generic;

namespace Crusher.Core
{
    public class Generator : Upgradeable
    {
        #region Public Properties
        public float Speed { get; set; }
        public int MaxCount { get; set; }
        public float Gravity { get; set; }

        public float PressTime { get; set; }
        public float PressRegen { get; set; }

        public float PressSpeed { get; set; }
        #endregion

        #region Private Variables
        /// <summary>
        /// Every level starts at 1 and only its own Upgrade method raises it; each cost property
        /// reads one of them.
        /// </summary>
        int speedLevel = 1;
        int countLevel = 1;
        int gravityLevel = 1;
        int pressTimeLevel = 1;
        int pressRegenLevel = 1;
        int pressSpeedLevel = 1;
        #endregion

        public Generator()
        {
            this.Speed = 2.5f;
            this.MaxCount = 1;
            this.Gravity = 1.0f;
            this.PressTime = 10;
            this.PressRegen = 0.1f;
            this.PressSpeed = 1.0f;
        }

        /// <summary>
        /// Builds a new dictionary on every call with fixed string keys, so callers get a snapshot
        /// of the levels, not live values.
        /// </summary>
        public Dictionary<string, int> GetLevels()
        {
            Dictionary<string, int> dictionary = new Dictionary<string, int>();
            dictionary.Add("speedLevel", speedLevel);
            dictionary.Add("countLevel", countLevel);
            dictionary.Add("gravityLevel", gravityLevel);
            dictionary.Add("pressTimeLevel", pressTimeLevel);
            dictionary.Add("pressRegenLevel", pressRegenLevel);
            dictionary.Add("pressSpeedLevel", pressSpeedLevel);
            return dictionary;
        }

        public void UpgradeSpeed()
        {
            // Speed shrinks by 6% per upgrade: 2.5 becomes 2.35, then about 2.209.
            // Player.ShowIdleIncome divides idle seconds by Speed, so a lower value yields more
            // ores.
            Speed = Speed * 0.94f;
            speedLevel += 1;
        }

        public void UpgradeMaxCount()
        {
            MaxCount += 1;
            countLevel += 1;
        }

        public void UpgradeGravity()
        {
            Gravity += 0.2f;
            gravityLevel += 1;
            // Logs the gravity that was in effect before the assignment below.
            UnityEngine.Debug.Log("Current Gravity : " + UnityEngine.Physics2D.gravity);

            // Physics2D.gravity is global, so this affects every 2D body; after one upgrade
            // Gravity is 1.2 and the vertical pull becomes -11.76.
            UnityEngine.Physics2D.gravity = new UnityEngine.Vector3(0, -9.8f * Gravity);
        }

        public void UpgradePressTime()
        {
            PressTime += 0.25f;
            pressTimeLevel += 1;
        }

        public void UpgradePressRegen()
        {
            PressRegen += 0.05f;
            pressRegenLevel += 1;
        }

        public void UpgradePressSpeed()
        {
            PressSpeed += 0.1f;
            pressSpeedLevel += 1;
        }

        public BigInteger SpeedUpgradeCost
        {
            get
            {
                return CalculateExponentialCost(new BigInteger(20), 1.8f, speedLevel, 25);
            }
        }

        public BigInteger CountUpgradeCost
        {
            get
            {
                // A flat 5000 is added on top of the exponential part of the price.
                return CalculateExponentialCost(new BigInteger(30), 2.70f, countLevel, 3) + 5000;
            }
        }

        public BigInteger GravityUpgradeCost
        {
            get
            {
                return CalculateExponentialCost(new BigInteger(150), 2.7f, gravityLevel, 15);
            }
        }

        public BigInteger PressTimeUpgradeCost
        {
            get
            {
                return CalculateExponentialCost(new BigInteger(500), 2.4f, pressTimeLevel, 20);
            }
        }

        public BigInteger PressRegenUpgradeCost
        {
            get
            {
                return CalculateExponentialCost(new BigInteger(550), 2.5f, pressRegenLevel, 20);
            }
        }

        public BigInteger PressSpeedUpgradeCost
        {
            get
            {
                return CalculateExponentialCost(new BigInteger(700), 2.7f, pressSpeedLevel, 20);
            }
        }

    }
}
