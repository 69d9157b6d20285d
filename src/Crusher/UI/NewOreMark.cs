/*
 * Polls the player every half second and shows the marker once the crushed amount reaches the
 * unlock threshold of the ore after the last unlocked one. When the last ore in the list is
 * already unlocked, it hides the marker and ends the coroutine for good.
 */
using System.Collections;
using Crusher.Core;
using UnityEngine;

namespace Crusher.UI 
{
    public class NewOreMark : MonoBehaviour
    {
        public GameObject newOreMark;

        private void Start()
        {
            StartCoroutine(CheckNewOre());
        }

        private IEnumerator CheckNewOre()
        {
            while (true)
            {
                var player = Player.Instance;
                var lastUnlocked = player.LastUnlockedOre;

                var lastIndex = player.AllAvailableOres.IndexOf(lastUnlocked);

                if (lastIndex == player.AllAvailableOres.Count - 1) {
                    newOreMark.SetActive(false);
                    break;
                }
                
                // If the last unlocked ore is not in the list, IndexOf returns -1, so this picks
                // the first ore.
                var nextOre = player.AllAvailableOres[lastIndex + 1];
                // The threshold is requiredTons times 1000, so requiredTons 5 shows the mark from
                // 5000 crushed; the L suffix makes the multiplication use long.
                newOreMark.SetActive(player.crushedAmount >= nextOre.requiredTons * 1000L);
                yield return new WaitForSeconds(0.5f);
            }
        }
    }
}
