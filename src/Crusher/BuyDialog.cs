/*
 * ShowWheelDialog fills the image, name and price from a WheelObject and opens the window. Buy
 * passes that wheel's Key to Player.Instance.InAppManager.BuyProduct, whose callback runs the
 * caller's action and then hides the window. The wheel and the action are kept from the last
 * ShowWheelDialog call, so Buy needs that call first.
 */
using System;
using Crusher.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Crusher
{
    /// <summary>Shows a premium wheel with its price; buying goes through the player's store listener.</summary>
    public class BuyDialog : MonoBehaviour
    {
        public GameObject dialog;
        public Image wheelImage;
        public Text wheelName;
        public Text price;
        public Button buyButton;
        public Button closeButton;

        private WheelObject wheel;
        private Action purchased;

        private void Start()
        {
            // The listeners are attached in Start, so the buttons do nothing before this component
            // has started.
            buyButton.onClick.AddListener(Buy);
            closeButton.onClick.AddListener(() => dialog.SetActive(false));
        }

        /// <summary>onPurchased runs after a purchase, before the dialog closes.</summary>
        public void ShowWheelDialog(WheelObject wheel, Action onPurchased)
        {
            this.wheel = wheel;
            // Each call replaces the stored action, so only the latest caller's action runs after
            // a purchase.
            purchased = onPurchased;
            wheelImage.sprite = wheel.icon;
            wheelName.text = wheel.name;
            // Cost is a ready-made price string, shown as it stands.
            price.text = wheel.Cost;
            dialog.SetActive(true);
        }

        private void Buy()
        {
            Player.Instance.InAppManager.BuyProduct(wheel.Key, () =>
            {
                purchased();
                dialog.SetActive(false);
            });
        }
    }
}
