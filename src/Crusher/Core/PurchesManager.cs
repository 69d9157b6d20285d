using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Crusher.Core
{
    /// <summary>
    /// The game's store listener: registers each premium wheel's Key as a non-consumable product and
    /// marks a processed purchase bought in PlayerPrefs under that Key.
    /// </summary>
    public class PurchesManager : IStoreListener
    {
        private IStoreController controller;
        private Action purchased;

        public IExtensionProvider ExtensionProvider { get; private set; }

        public PurchesManager(List<WheelObject> premiumWheels)
        {
            var builder = new ConfigurationBuilder();
            foreach (var wheel in premiumWheels)
            {
                builder.AddProduct(wheel.Key, ProductType.NonConsumable);
            }
            UnityPurchasing.Initialize(this, builder);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            this.controller = controller;
            ExtensionProvider = extensions;
        }

        /// <summary>onPurchased runs once the store has processed the purchase; a failed one leaves all as it was.</summary>
        public void BuyProduct(string productId, Action onPurchased)
        {
            purchased = onPurchased;
            controller.InitiatePurchase(productId);
        }

        public PurchaseProcessingResult ProcessPurchase(string productId)
        {
            PlayerPrefs.SetInt(productId, 1);
            purchased?.Invoke();
            purchased = null;
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(string productId, PurchaseFailureReason reason)
        {
            purchased = null;
            Debug.Log($"Purchase of {productId} failed: {reason}");
        }
    }
}
