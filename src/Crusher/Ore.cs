using UnityEngine;

namespace Crusher
{
    /// <summary>
    /// An ore the generator drops: the coins a crushed piece pays, a piece's weight in kg, the crushed
    /// tonnes that unlock it, its art and its big-ore prefab, whose remains are its shards.
    /// </summary>
    public class Ore : ScriptableObject
    {
        public int oreValue;
        public float weight;
        public long requiredTons;
        public Sprite sprite;
        public Sprite requirementSprite;
        public GameObject bigOre;
    }
}
