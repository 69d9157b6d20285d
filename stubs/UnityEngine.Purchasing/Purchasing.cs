// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service: there is no store here. It answers
// unpaid: a purchase fails and a restore finds nothing. Only a test's own call (ApproveForTests, internal
// to the tests) makes it approve purchases.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        ProductUnavailable
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(string productId);
        void OnPurchaseFailed(string productId, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : class;
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class ConfigurationBuilder
    {
        internal readonly Dictionary<string, ProductType> products = new Dictionary<string, ProductType>();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products[id] = type;
            return this;
        }
    }

    public static class UnityPurchasing
    {
        internal static bool approve;

        static UnityPurchasing() => EngineHost.Resetting += () => approve = false;

        /// <summary>For tests only: the store approves the purchases that follow.</summary>
        internal static void ApproveForTests() => approve = true;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder);
            // Calls OnInitialized at once, inside Initialize, unlike Unity IAP, which initializes
            // asynchronously.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            readonly ConfigurationBuilder builder;

            public Store(IStoreListener listener, ConfigurationBuilder builder)
            {
                this.listener = listener;
                this.builder = builder;
            }

            public void InitiatePurchase(string productId)
            {
                if (!builder.products.ContainsKey(productId)) listener.OnPurchaseFailed(productId, PurchaseFailureReason.ProductUnavailable);
                else if (!approve) listener.OnPurchaseFailed(productId, PurchaseFailureReason.PaymentDeclined);
                else listener.ProcessPurchase(productId);
            }

            public T GetExtension<T>() where T : class => this as T;

            public void RestoreTransactions(Action<bool> callback) => callback(true);
        }
    }
}
