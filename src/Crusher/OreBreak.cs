using UnityEngine;
using Crusher.Common;


namespace Crusher
{
    /// <summary>
    /// Is attached to every ore that spawn in the scene, so it checks specific collisions the ore can have and explodes on contact with the crusher wheels.
    /// </summary>
    public class OreBreak : MonoBehaviour
    {
        public GameObject[] remains;
        public bool limited;
        public int ShardsAmount;
        public ObjectPool.OreSize ShardSize;

        /// <summary>
        /// Reaching the collect zone returns the ore to the pool without breaking it.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.tag == "CollectZone")
            {
                transform.SetParent(OreGenerator.Instance.Pool.transform);
                gameObject.SetActive(false);
            }
        }

        private void OnCollisionEnter2D(Collision2D col)
        {
            if (col.gameObject.tag == "Tooth")
            {
                // Shards spawn at this ore's own position and rotation before it is removed.
                OreGenerator.Instance.SpawnOreShards(ShardSize, transform.position, transform.rotation, ShardsAmount);

                if (limited)
                {
                    // Limited ores go through the generator so they are also dropped from its
                    // tracking list.
                    OreGenerator.Instance.DestroyLimitedOre(gameObject);
                }
                else
                {
                    transform.SetParent(OreGenerator.Instance.Pool.transform);
                    // Deactivating is what marks the instance free for the pool to reuse.
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
