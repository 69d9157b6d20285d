/*
 * Holds the production line's four stats and their upgrade levels, following the same pattern as
 * Generator. The constructor sets the defaults, and each Upgrade method adds a fixed step to one
 * stat and raises its level. Each cost property passes its level to the inherited
 * CalculateExponentialCost. Player.Collect multiplies each collected ore's value by
 * ProductionValue.
 */
using System.Collections.Generic;

namespace Crusher.Core
{
    public class ProductionLine : Upgradeable
    {
        public float Speed { get; set; }
        public int ToothCount { get; set; }
        public float ToothSize { get; set; }
        public float ProductionValue { get; set; }

        /// <summary>
        /// Levels start at 1 and rise only through the matching Upgrade method; the cost properties
        /// read them.
        /// </summary>
        int speedLevel = 1;
        int countLevel = 1;
        int sizeLevel = 1;
        int valueLevel = 1;

        public ProductionLine()
        {
            this.Speed = 0.5f;
            this.ToothCount = 1;
            this.ToothSize = 1.3f;
            this.ProductionValue = 1f;
        }

        /// <summary>
        /// Returns a new dictionary on every call, with four fixed keys.
        /// </summary>
        public Dictionary<string, int> GetLevels()
        {
            Dictionary<string, int> dictionary = new Dictionary<string, int>();
            dictionary.Add("speedLevel", speedLevel);
            dictionary.Add("countLevel", countLevel);
            dictionary.Add("sizeLevel", sizeLevel);
            dictionary.Add("valueLevel", valueLevel);
            return dictionary;
        }

        public void UpgradeSpeed()
        {
            Speed += 0.05f;
            speedLevel += 1;
        }

        public void UpgradeToothCount()
        {
            ToothCount += 1;
            countLevel += 1;
        }

        public void UpgradeToothSize()
        {
            ToothSize += 0.05f;
            sizeLevel += 1;
        }

        public void UpgradeValueLevel()
        {
            // Each step adds 0.2 to the collection multiplier: after two upgrades, an ore worth 10
            // yields 10 × 1.4 = 14 before the other factors in Player.Collect.
            ProductionValue += 0.2f;
            valueLevel += 1;
        }

         public BigInteger SpeedUpgradeCost
        {
            get
            {
                return CalculateExponentialCost(new BigInteger(20), 1.9f, speedLevel, 10);
            }
        }

        public BigInteger CountUpgradeCost
        {
            get
            {
                // The lowest level argument among the four costs, alongside ValueCost's 4; what it
                // does inside CalculateExponentialCost depends on that inherited method.
                return CalculateExponentialCost(new BigInteger(20), 2.1f, countLevel, 3);
            }
        }

        public BigInteger ToothSizeCost
        {
            get
            {
                return CalculateExponentialCost(new BigInteger(15), 2.5f, sizeLevel, 15);
            }
        }

        public BigInteger ValueCost
        {
            get
            {
                return CalculateExponentialCost(new BigInteger(200), 2.2f, valueLevel, 4);
            }
        }

    }
}
