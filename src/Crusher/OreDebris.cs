/*
 * Marks a piece of ore debris that pays the player for its ore when it reaches the collect zone,
 * or when it hits a crusher tooth while turbo is active, and then parks itself as an inactive
 * child of the pool.
 */
using Crusher.Core;
using UnityEngine;

namespace Crusher
{
    public class OreDebris : MonoBehaviour
    {
        public Ore currentOre;

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.tag == "CollectZone")
            {
                DestroyDebris();
            }
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (Player.Instance.TurboActive)
            {
                if (collision.gameObject.tag == "Tooth")
                {
                    DestroyDebris();
                }
            }
        }

        private void DestroyDebris()
        {
            Player.Instance.Collect(currentOre);
            transform.SetParent(OreGenerator.Instance.Pool.transform);
            gameObject.SetActive(false);
        }
    }
}
