/*
 * Drives one slot in the ore selection list. It fills the slot's name, income and sprite from
 * currentOre, and a coroutine redraws its locked or unlocked look every quarter second from the
 * player's crushed amount. An ore unlocks once crushedAmount reaches requiredTons times 1000.
 * Pressing the slot either switches CurrentOre or, for an ore after LastUnlockedOre, asks for
 * confirmation before ResetPlayer restarts with it.
 */
using Crusher.Core;
using Crusher.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Crusher
{
    /// <summary>
    /// We asociate a script for each existing ore. This script does allow set data for each slot, such as its text, image and enabling them.
    /// </summary>
    public class OreSlotSetUp : MonoBehaviour
    {
        public Ore currentOre;
        public new Text name;
        public Image image;
        public Slider progressBar;
        public TextMeshProUGUI incomeText;
        public TextMeshProUGUI requiredTonnes;
        public TextMeshProUGUI newText;
        public TextMeshProUGUI Cost;
        public Image padlockImage;
        public Image selected;
        public GameObject activeLayout;
        public GameObject inactiveLayout;

        private Button slotButton;
        private int oreIndex;
        private Coroutine display;
        
        private void Start()
        {
            oreIndex = Player.Instance.AllAvailableOres.IndexOf(currentOre);

            name.text = currentOre.name;
            incomeText.text = $"<sprite=\"gold_coin\" index=0> <size=100%>{currentOre.oreValue}<size=70%>/kg";

            slotButton = GetComponent<Button>();
            slotButton.onClick.AddListener(SelectOreAction);
            image.sprite = currentOre.sprite;

            EnableOreSlot();
            // OnEnable already ran before this first Start, so display is set and this call starts
            // no second coroutine.
            StartDisplay();
        }

        private void OnEnable()
        {
            EnableOreSlot();
            StartDisplay();
        }

        private void OnDisable()
        {
            StopDisplay();
        }

        private void OnDestroy()
        {
            StopDisplay();
        }
        
        private void StartDisplay()
        {
            if (display is null)
            {
                display = StartCoroutine(Display());
            }
        }

        private void StopDisplay()
        {
            // Clearing the handle lets the next StartDisplay start a new loop; otherwise its null
            // check would block every restart.
            if (display != null)
            {
                StopCoroutine(display);
                display = null;
            }
        }

        private IEnumerator Display()
		{
			while (true)
			{
				Player player = Player.Instance;
				Ore ore = currentOre;
				if (player != null && ore != null)
				{
					double progress = 1;
					// With zero required tons the ore counts as unlocked from the start, and the
					// check keeps the division off zero.
					if (ore.requiredTons != 0)
					{
						// For example 10000 crushed against 5 required tons gives 10000 / 5000 =
						// 2, so the slot shows as unlocked.
						progress = player.crushedAmount / (ore.requiredTons*1000);
					}

					activeLayout?.SetActive(progress >= 1);
					inactiveLayout?.SetActive(progress < 1);

					if (activeLayout?.activeInHierarchy == true) {
						// The new label marks an ore already unlocked by tons but placed after
						// LastUnlockedOre, where picking it starts a new crusher.
						newText?.gameObject?.SetActive(progress >= 1 && player.AllAvailableOres.IndexOf(ore) > player.AllAvailableOres.IndexOf(player.LastUnlockedOre));

						selected?.gameObject?.SetActive(ore.name == player.CurrentOre.name);
					}
			
					if (inactiveLayout?.activeInHierarchy == true && progressBar != null && requiredTonnes != null)
					{
						progressBar.value = (float)progress;
						if (progress < 1)
						{
							requiredTonnes.gameObject.SetActive(true);
							// Shows crushed tonnes with two decimals and group separators, e.g.
							// 2500 gives 2.50, next to the required tonnes.
							requiredTonnes.text = $"{string.Format("{0:#,0.00}", Player.Instance.crushedAmount/1000d)}/<size=100%>{GetTonnesDisplayText(currentOre.requiredTons)}<size=70%>T";
						}
					}
				}
				
				yield return new WaitForSeconds(0.25f);
			}
        }

		private void SelectOreAction()
        {
            Ore ore = currentOre;
            if (ore == null) { return; }

            if (ore.requiredTons * 1000 > Player.Instance.crushedAmount) { return; }

            Player player = Player.Instance;
            if (player == null) { return; }

            var oreList = player.AllAvailableOres;
            if (oreList != null)
            {
                int lastUnlockedOreIndex = oreList.IndexOf(player.LastUnlockedOre);
                int selectedOreIndex = oreList.IndexOf(ore);
                // Shown in the dialog as income gained per kg, e.g. values 12 and 8 give +4.
                long earningDifference = ore.oreValue - player.LastUnlockedOre.oreValue;
                // Only an ore later than LastUnlockedOre resets progress, and only after the
                // player confirms; an earlier or equal ore just becomes current.
                if (selectedOreIndex > lastUnlockedOreIndex)
                {
                    ConfirmationDialog.Instance.ShowDialog("Crush new Ore!", $"<size=70%>Build new Crusher from scratch using more valuable ore. \r\n\r\n<size=100%>{ore.name} gives +{earningDifference}<sprite=\"gold_coin\" index=0>/kg!\r\n\r\n<size=70%>Your current crusher will be sold", () => {
                        Player.Instance.ResetPlayer(ore);
                    }, null, "New crusher!", "Cancel");
                }
                else
                {
                    player.CurrentOre = ore;
                }
            }
        }

        private void EnableOreSlot()
        {
            var oreList = Player.Instance.AllAvailableOres;

            int lastUnlockedOreIndex = oreList.IndexOf(Player.Instance.LastUnlockedOre);
            int nextUnlockableOreIndex = oreList.IndexOf(currentOre);
        }

        private string GetTonnesDisplayText(long value)
        {
            // Only values strictly above a million are shortened, by whole-million integer
            // division, so 2500000 gives "2m" while 1000000 stays "1000000".
            if (value > 1000000)
            {
                return (value / 1000000).ToString() + "m";
            }

            return value.ToString();
        }
    }
}
