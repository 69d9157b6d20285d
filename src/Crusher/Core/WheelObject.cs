using Crusher.Enums;
using UnityEngine;

namespace Crusher.Core
{
    /// <summary>
    /// A wheel skin. A regular wheel unlocks with its required ore, a special one with its condition;
    /// a premium one is bought in the store under its Key, which is also the PlayerPrefs key that marks
    /// it bought, for the price Cost.
    /// </summary>
    public class WheelObject : ScriptableObject
    {
        public Sprite icon;
        public Sprite wheelShield;
        public Sprite fireAdd;
        public Sprite arm;
        public Sprite tooth;
        public Ore requiredOre;
        public bool specialCondition;
        public WheelCondition conditionType;
        public bool Premium;
        public string Key;
        public string Cost;
    }
}
