/*
 * Switches the upgrades screen between three tabs, wheels, line and production, each a button
 * paired with a panel. Start wires the buttons and builds both lists in that same order, so one
 * index names a tab's panel and its button sprite. Each click hides every panel, shows the chosen
 * one and swaps the button sprites.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Crusher
{
    public class OverlapsController : MonoBehaviour
    {
        public Button wheelsOverlapButton, lineOverlapButton, productionOverlapButton;
        public GameObject scrollViewContent;
        public GameObject wheelsUpgradesOverlap, lineUpgradesOverlap, productionUpgradesOverlap;
        /// <summary>
        /// Indexed in parallel with the buttons: entry i is the sprite for button i, so each list
        /// needs at least three entries.
        /// </summary>
        public List<Sprite> activeSprites;
        public List<Sprite> inactiveSprites;
        List<GameObject> upgradesOverlapsList;
        List<Button> overlapsButtons;

        void Start()
        {
            wheelsOverlapButton.onClick.AddListener(ChangeToWheelsOverlap);
            lineOverlapButton.onClick.AddListener(ChangeToLineOverlap);
            productionOverlapButton.onClick.AddListener(ChangeToProductionOverlap);

            upgradesOverlapsList = new List<GameObject>();
            upgradesOverlapsList.Add(wheelsUpgradesOverlap);
            upgradesOverlapsList.Add(lineUpgradesOverlap);
            upgradesOverlapsList.Add(productionUpgradesOverlap);

            overlapsButtons = new List<Button>();
            overlapsButtons.Add(wheelsOverlapButton);
            overlapsButtons.Add(lineOverlapButton);
            overlapsButtons.Add(productionOverlapButton);

            // Only the sprites are set here; which panel shows at start is left to the panels' own
            // active states in the scene.
            ChangeButtonSprite(0);
        }

        void ChangeToWheelsOverlap()
        {
            SetUpUpgrades(0);
            ChangeButtonSprite(0);
        }

        void ChangeToLineOverlap()
        {
            SetUpUpgrades(1);
            ChangeButtonSprite(1);
        }

        void ChangeToProductionOverlap()
        {
            SetUpUpgrades(2);
            ChangeButtonSprite(2);
        }

        void SetUpUpgrades(int upgradeCase)
        {
            foreach (var ovl in upgradesOverlapsList)
            {
                ovl.SetActive(false);
            }

            // Hiding all first leaves exactly one panel visible; e.g. index 1 leaves only the line
            // panel active.
            upgradesOverlapsList[upgradeCase].SetActive(true);
        }

        void ChangeButtonSprite(int overlapNumber)
        {
            for (int i = 0; i < overlapsButtons.Count; i++)
            {
                Button bt = overlapsButtons[i];
                if (i == overlapNumber)
                {
                    bt.image.sprite = activeSprites[i];
                }
                else
                {
                    bt.image.sprite = inactiveSprites[i];
                }
            }
        }
    }
}
