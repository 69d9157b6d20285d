/*
 * One entry in a wheel selection list. It shows a wheel's icon, lock state, price or unlock
 * requirement, and lets the player select or buy that wheel. WheelSlotEnabled runs on Start, on
 * OnEnable and as a callback handed to the purchase dialog. It rebuilds the button's single
 * listener and the visible images and labels from the premium flag, the PlayerPrefs key, special
 * conditions and ore progress. While the slot is enabled, a coroutine shows the selected marker.
 * Selecting goes through ChangeSelectedWheel, which checks the unlock rules again before it sets
 * Player.Instance.selectedWheel and updates both wheel holders found in Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Crusher.Core;

namespace Crusher
{
    public class WheelSlot : MonoBehaviour
    {
        public WheelObject wheel;
        public Image requiredImage;
        public Image wheelImage;
        public Image padlock;
        public Image premiumFrame;
        public TextMeshProUGUI premiumName;
        public TextMeshProUGUI Cost;
        public Text RequiredLabel;
        public GameObject selected;
        public Text specialCondition;

        [SerializeField]
        private Button currentButton;
        /// <summary>
        /// Holds the running Display coroutine. Null means none is running, which keeps
        /// StartDisplay from starting a second loop.
        /// </summary>
        private Coroutine display = null;
        private BuyDialog _PurchaseDialog = null;
        private WheelHolder[] wheelsOnScene;

        /// <summary>
        /// Write-once setter: the first non-null value is kept and later assignments are ignored.
        /// </summary>
        public BuyDialog PurchaseDialog { set { if (_PurchaseDialog == null) _PurchaseDialog = value; } }

        void Start()
        {
            // Needs at least two objects tagged "wheel". With fewer, the indexing below throws,
            // and any objects beyond the first two are ignored.
            GameObject[] wheelHolders = GameObject.FindGameObjectsWithTag("wheel");
            wheelsOnScene = new WheelHolder[2];
            wheelsOnScene[0] = wheelHolders[0].GetComponent<WheelHolder>();
            wheelsOnScene[1] = wheelHolders[1].GetComponent<WheelHolder>();

            wheelImage.sprite = wheel.icon;
            WheelSlotEnabled();
            StartDisplay();
        }

        void OnEnable()
        {
            // On first activation Unity calls OnEnable before Start, so WheelSlotEnabled runs
            // twice then. The null check in StartDisplay keeps the coroutine to one.
            WheelSlotEnabled();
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

        void StartDisplay()
        {
            if (display == null)
            {
                display = StartCoroutine(Display());
            }
        }

        void StopDisplay()
        {
            if (display != null)
            {
                StopCoroutine(display);
                display = null;
            }
        }

        IEnumerator Display()
        {
            while(true)
            {
                // Selection is matched by wheel name, not by object reference. The check repeats
                // every 0.25 seconds until the coroutine is stopped.
                selected.SetActive(wheel.name == Player.Instance.selectedWheel.name);
                yield return new WaitForSeconds(0.25f);
            }
        }

        /// <summary>
        /// The only caller passes this slot's own wheel, so newWheel and wheel are the same object
        /// here.
        /// </summary>
        void ChangeSelectedWheel(WheelObject newWheel)
        {
            if (newWheel.specialCondition)
            {
                bool verify = Player.Instance.SpecialConditionsFinished(newWheel.conditionType);
                if (!verify)
                {
                    return;
                }
            }
            else
            {
                var allOres = Player.Instance.AllAvailableOres;
                // IndexOf returns -1 for an ore not in the list. For example, a last unlocked
                // index of 3 against a required index of 5 returns without selecting.
                var playerLast = allOres.IndexOf(Player.Instance.LastUnlockedOre);
                var requiredOreIndex = allOres.IndexOf(wheel.requiredOre);
                if (playerLast < requiredOreIndex)
                {
                    return;
                }
            }
            Player.Instance.selectedWheel = newWheel;
            foreach(WheelHolder wh in wheelsOnScene)
            {
                wh.ChangeWheelGraphics(wheel.wheelShield, wheel.fireAdd, wheel.arm, wheel.tooth);
            }
        }

        void WheelSlotEnabled()
        {
            var allOres = Player.Instance.AllAvailableOres;
            var playerLast = allOres.IndexOf(Player.Instance.LastUnlockedOre);
            var requiredOreIndex = allOres.IndexOf(wheel.requiredOre);

            // Old listeners are cleared first, so repeated calls leave exactly one handler on the
            // button.
            currentButton.onClick.RemoveAllListeners();
            // This reduces to "not premium, or owned". PlayerPrefs.GetInt returns 0 for a missing
            // key, so an unbought premium wheel opens the purchase dialog instead.
            if ((wheel.Premium && (PlayerPrefs.GetInt(wheel.Key) > 0)) || !wheel.Premium)
            {
                currentButton.onClick.AddListener(ChangeWheelClick);
            }
            else
            {
                currentButton.onClick.AddListener(OpenPurchaseDialog);
            }
            if (wheel.Premium)
            {
                premiumFrame.gameObject.SetActive(true);
                wheelImage.gameObject.SetActive(true);
                RequiredLabel.gameObject.SetActive(false);
                requiredImage.gameObject.SetActive(false);

                // An unowned premium wheel shows its price and padlock and hides its name.
                if (PlayerPrefs.GetInt(wheel.Key) <= 0)
                {
                    Cost.text = wheel.Cost.ToString();
                    Cost.gameObject.SetActive(true);
                    padlock.gameObject.SetActive(true);
                    premiumName.gameObject.SetActive(false);
                    premiumName.text = String.Empty;
                }
                else
                {
                    Cost.gameObject.SetActive(false);
                    padlock.gameObject.SetActive(false);
                    premiumName.gameObject.SetActive(true);
                    premiumName.text = wheel.name;
                }
            }
            else
            {
                if (wheel.specialCondition)
                {
                    var verify = Player.Instance.SpecialConditionsFinished(wheel.conditionType);
                    padlock.gameObject.SetActive(!verify);
                    wheelImage.gameObject.SetActive(verify);
                    RequiredLabel.gameObject.SetActive(false);
                    requiredImage.gameObject.SetActive(false);
                    specialCondition.gameObject.SetActive(true);
                    // The label is the only hint for a special wheel, since the ore requirement is
                    // hidden for it.
                    specialCondition.text = verify ? "Unlocked" : "Secret";
                }
                else
                {
                    // Equal indices count as unlocked, so a required index of 2 with a last
                    // unlocked index of 2 shows the wheel.
                    bool unlocked = (requiredOreIndex <= playerLast);
                    padlock.gameObject.SetActive(!unlocked);
                    wheelImage.gameObject.SetActive(unlocked);
                    RequiredLabel.gameObject.SetActive(true);
                    requiredImage.sprite = wheel.requiredOre.requirementSprite;
                    requiredImage.gameObject.SetActive(true);
                }
                Cost.gameObject.SetActive(false);
                premiumFrame.gameObject.SetActive(false);
            }
        }

        void ChangeWheelClick()
        {
            ChangeSelectedWheel(wheel);
        }

        void OpenPurchaseDialog()
        {
            // WheelSlotEnabled is passed so the dialog can refresh this slot's listener and
            // visuals.
            _PurchaseDialog.ShowWheelDialog(wheel, WheelSlotEnabled);
        }
    }
}
