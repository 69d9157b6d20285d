/*
 * Every two seconds it shows either the press upgrade button or the requirement text, depending on
 * whether the player's press is available. Start and OnEnable both start the loop and OnDisable
 * and OnDestroy stop it, with one tracked handle between them.
 */
using Crusher.Core;
using System.Collections;
using UnityEngine;

namespace Crusher.UI
{
    public class PressUpgradeLimit : MonoBehaviour
    {
        public GameObject upgradeButton;
        public GameObject requirementDescription;
        private Coroutine display;

        void Start()
        {
            // OnEnable already runs before Start, so the null check in StartDisplay keeps this
            // second call from starting a duplicate loop.
            StartDisplay();
        }

        void OnEnable()
        {
            StartDisplay();
        }

        void OnDisable()
        {
            StopDisplay();
        }

        void OnDestroy()
        {
            StopDisplay();
        }

        private void StartDisplay()
        {
            if (display == null)
            {
                display = StartCoroutine(Display());
            }
        }

        private void StopDisplay()
        {
            if (display != null)
            {
                StopCoroutine(display);
                // Clearing the handle lets the next OnEnable start a fresh loop.
                display = null;
            }
        }

        private IEnumerator Display()
        {
            while (true)
            {
                // The loop ends for good once both objects are active in the hierarchy at the same
                // time, and the toggling stops after that.
                if (upgradeButton.activeInHierarchy && requirementDescription.activeInHierarchy) {
                    break;
                }
                upgradeButton.SetActive(Player.Instance.PressAvailable);
                requirementDescription.SetActive(!Player.Instance.PressAvailable);
                yield return new WaitForSeconds(2);
            }
        }
    }
}
