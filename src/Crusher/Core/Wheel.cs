/*
 * Models the crusher wheel's upgradeable stats and their prices. Wheel starts each stat at a
 * default value and each level at 1. Every upgrade adds a fixed step to one stat and raises its
 * level, and each cost property feeds the current level into Upgradeable's exponential formula.
 * GetLevels exposes the levels, keyed by field name, for saving.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Crusher.Core
{
    public class Upgradeable
    {
        #region Pricing

        /// <summary>
        /// Cost is baseCost times (level + 1) raised to costIncrease, with the float power
        /// converted to BigInteger before the multiplication.
        /// </summary>
        protected BigInteger CalculateExponentialCost(BigInteger baseCost, float costIncrease, int currentLevel)
        {
            var exponential = Mathf.Pow(currentLevel + 1, costIncrease);

            return baseCost * (BigInteger)exponential;
        }

        /// <summary>
        /// Adds level divided by the divider to the exponent as a float, so prices climb faster at
        /// higher levels. Example: speed at level 1 uses 2^(1.7 + 1/50), about 3.29, which is
        /// converted and then multiplied by 20. At level 10 it uses 11^1.9, about 95.2, before
        /// conversion.
        /// </summary>
        protected BigInteger CalculateExponentialCost(BigInteger baseCost, float costIncrease, int currentLevel, float exponentialInceaseDivider)
        {
            var exponential = Mathf.Pow(currentLevel + 1, costIncrease + (currentLevel / exponentialInceaseDivider));

            return baseCost * (BigInteger)exponential;
        }

        #endregion

    }

    public class Wheel : Upgradeable
    {
        public float RotationSpeed { get; set; } = 100f;

        public int ToothCount { get; set; } = 3;

        public float ToothSize { get; set; } = 1;

        public float TurboPower { get; set; } = 1.5f;

        public float TurboRechargeTime { get; set; } = .1f;

        public float TurboTime { get; set; } = 5f;

        /// <summary>
        /// Levels start at 1, so a stat upgraded n times reports n + 1. The save loader relies on
        /// this when replaying saved levels.
        /// </summary>
        private int speedUpgradeLevel = 1;
        private int countLevel = 1;
        private int sizeLevel = 1;
        private int powerLevel = 1;
        private int rechargeLevel = 1;
        private int timeLevel = 1;

        public Wheel()
        {

        }

        /// <summary>
        /// Keys come from nameof of the level fields, so renaming a field changes the key the save
        /// code looks up.
        /// </summary>
        public Dictionary<string, int> GetLevels()
        {
            var levels = new Dictionary<string, int>();

            levels.Add(nameof(speedUpgradeLevel), speedUpgradeLevel);
            levels.Add(nameof(countLevel), countLevel);
            levels.Add(nameof(sizeLevel), sizeLevel);
            levels.Add(nameof(powerLevel), powerLevel);
            levels.Add(nameof(rechargeLevel), rechargeLevel);
            levels.Add(nameof(timeLevel), timeLevel);

            return levels;
        }

        #region Upgrades
        /// <summary>
        /// Example: three upgrades take RotationSpeed from 100 to 124 and the level to 4. Passing
        /// false skips the Journal increment, as happens when levels are replayed on load.
        /// </summary>
        public void UpgradeRotationSpeed(bool incrementAchievment = true)
        {
            RotationSpeed += 8f;
            speedUpgradeLevel++;
            if (incrementAchievment)
                GameGrind.Journal.Increment("Ultra Fast cutters", 1);
        }

        public void UpgradeToothCount(bool incrementAchievment = true)
        {
            ToothCount++;
            countLevel++;
            if (incrementAchievment)
                GameGrind.Journal.Increment("Like the Jaws", 1);
        }

        public void UpgradeToothSize()
        {
            ToothSize += 0.035f;
            sizeLevel++;
        }

        public void UpgradeTurboPower()
        {
            TurboPower += 0.1f;
            powerLevel++;
        }

        public void UpgradeRechangeTime()
        {
            TurboRechargeTime += 0.035f;
            rechargeLevel++;
        }

        public void UpgradeTurboTime()
        {
            TurboTime += 0.35f;
            timeLevel++;
        }
        #endregion

        #region Pricing
        public BigInteger SpeedUpgradeCost => CalculateExponentialCost(new BigInteger(20), 1.7f, speedUpgradeLevel, 50);

        public BigInteger ToothCountUpgradeCost => CalculateExponentialCost(new BigInteger(30), 1.8f, countLevel, 50);

        public BigInteger ToothSizeUpgradeCost => CalculateExponentialCost(new BigInteger(25), 2.2f, sizeLevel, 30);

        public BigInteger TurboPowerUpgradeCost => CalculateExponentialCost(new BigInteger(500), 2.4f, powerLevel, 20);

        public BigInteger TurboRechargeUpgradeCost => CalculateExponentialCost(new BigInteger(550), 2.5f, rechargeLevel, 20);

        public BigInteger TurboTimeUpgradeCost => CalculateExponentialCost(new BigInteger(700), 2.7f, timeLevel, 20);

        #endregion
    }
}
