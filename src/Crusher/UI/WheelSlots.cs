using Crusher.Core;
using System;
using System.Linq;
using UnityEngine;

namespace Crusher.UI
{
    /// <summary>
    /// Rebuilds the wheel list each time the panel opens, interleaving premium wheels among regular
    /// ones.
    /// </summary>
    public class WheelSlots : MonoBehaviour
    {
        [SerializeField] BuyDialog _BuyDialog;

        public GameObject wheelSlot;

        private void OnEnable()
        {
            DisplayWheels();
        }

        private void DisplayWheels()
        {
            // Destroy takes effect at the end of the frame, so old and new slots coexist briefly
            // in this frame.
            ClearChildren();

            GameObject slotInstance;
            // Counter for display all wheels from
            int iteratorPremium = 0;
            int indexIteratorAll = 0;
            var player = Player.Instance;

            //Display all wheels available, order by ore and then order by condition, to make sure that all special condition wheels are at the end of the list
            var wheelList = player.AllAvailableWheels.OrderBy(w => player.AllAvailableOres.IndexOf(w.requiredOre));
            // OrderBy is stable, so wheels stay sorted by ore within each specialCondition group.
            var orderedWheelList = wheelList.OrderBy(w => w.specialCondition).ToList();
            if (Player.Instance.collectedEventWheels != 0) {
                for (int i = 0; i < Player.Instance.collectedEventWheels; i++) {
                    // Only the first collectedEventWheels event wheels are shown, appended after
                    // the sorted list.
                    orderedWheelList.Add(Player.Instance.AllEventWheels[i]);
                }
            }
            foreach (WheelObject grindWheel in orderedWheelList)
            {
                //If the wheel list is divided by 4 and premium listing is not finished, display appropriate number of premium wheels
                if (indexIteratorAll > 0 && indexIteratorAll % 4 == 0 && iteratorPremium != player.AllPremiumWheels.Count)
                {
                    //Display two premium wheels
                    for (int i = 0; i < 2 && iteratorPremium < player.AllPremiumWheels.Count; i++)
                    {
                        slotInstance = Instantiate(wheelSlot, transform);
                        slotInstance.GetComponent<WheelSlot>().wheel = player.AllPremiumWheels[iteratorPremium];
                        slotInstance.GetComponent<WheelSlot>().PurchaseDialog = _BuyDialog;
                        iteratorPremium++;
                    }

                }
                slotInstance = Instantiate(wheelSlot, transform);
                slotInstance.GetComponent<WheelSlot>().wheel = grindWheel;
                indexIteratorAll++;
            }
        }

        private void ClearChildren()
        {
            foreach (Transform child in transform) Destroy(child.gameObject);
        }
    }
}
