/*
 * Builds the ore list at start: one prefab instance per available ore, parented to this object in
 * list order, each with its OreSlotSetUp given that ore.
 */
using System.Collections.Generic;
using Crusher.Core;
using UnityEngine;

namespace Crusher.UI
{
    public class OreSlot : MonoBehaviour
    {
        public GameObject oreSlotPrefab;

        private void Start()
        {
            List<Ore> availableOres = Player.Instance.AllAvailableOres;
            foreach (Ore newOre in availableOres)
            {
                GameObject oreSlotInstance = Instantiate(oreSlotPrefab, transform);
                OreSlotSetUp oreSlotSetUp = oreSlotInstance.GetComponent<OreSlotSetUp>();
                oreSlotSetUp.currentOre = newOre;
            }
        }
    }
}
