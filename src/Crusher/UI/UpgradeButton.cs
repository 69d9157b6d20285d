/*
 * Shows whether an upgrade can be afforded. Every tenth of a second it compares UpgradeCost with
 * the player's money and sets the button image fully opaque or at 0.6 alpha. The coroutine handle
 * keeps exactly one loop running across enable, disable and destroy.
 */
using System.Collections;
using Crusher.Core;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Crusher.UI
{
    public class UpgradeButton : MonoBehaviour
    {
        public Text description;
        public Text cost;
        public TextMeshProUGUI descriptionPro;

        /// <summary>
        /// Set from outside, for example by LineBonusPanel, whenever the shown cost changes, and
        /// read on the next tick of the loop.
        /// </summary>
        public BigInteger UpgradeCost { get; set; } = new BigInteger(0);
        private Image imageButton;
        private Coroutine statsCoroutine;

        private void Start()
        {
            imageButton = GetComponent<Image>();
            // OnEnable runs before Start, so the loop may already be running here and this call
            // adds nothing. Until this line assigns imageButton, the null check in the loop skips
            // the alpha update.
            StartStats();
        }

        private void OnEnable()
        {
            StartStats();
        }

        private void OnDisable()
        {
            StopStats();
        }

        private void OnDestroy()
        {
            StopStats();
        }

        private void StartStats()
        {
            if (statsCoroutine == null) {
                // The null check keeps Start and OnEnable from starting two loops.
                statsCoroutine = StartCoroutine(CheckPlayerStats());
            }
        }

        private void StopStats()
        {
            if (statsCoroutine != null) {
                StopCoroutine(statsCoroutine);
                statsCoroutine = null;
            }
        }

        private IEnumerator CheckPlayerStats()
        {
            while (true)
            {
                Image imgButton = imageButton;
                Player player = Player.Instance;
                if (imgButton != null && player != null)
                {
                    Color colorAlpha = imgButton.color;
                    // The button is opaque when money is at least the cost, so a cost of 100 with
                    // exactly 100 money counts as affordable.
                    colorAlpha.a = (UpgradeCost <= player.playerMoney) ? 1 : 0.6f;
                    imgButton.color = colorAlpha;
                }

                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
