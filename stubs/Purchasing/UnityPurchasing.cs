// Stand-in for the Unity IAP billing service (UnityEngine.Purchasing): answers unpaid (every purchase fails with PaymentDeclined, Apple restore answers false) unless a test's own call sets UnityPurchasing.TestAcceptPurchases.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { PaymentDeclined }

    // The stand-in store never fails to initialize, so no reason is ever given.
    public enum InitializationFailureReason { }

    public class ProductDefinition
    {
        public string id;
    }

    public class ProductMetadata
    {
        public string localizedTitle;
        public string localizedDescription;
        public string localizedPriceString;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase = true;

        public Product(string id)
        {
            definition = new ProductDefinition { id = id };
            // Placeholder text made from the id: there is no real store catalog.
            metadata = new ProductMetadata { localizedTitle = id, localizedDescription = id, localizedPriceString = "$0.99" };
        }
    }

    public class ProductCollection
    {
        public Product[] all;

        public ProductCollection(Product[] products)
        {
            all = products;
        }

        public Product WithID(string id)
        {
            return Array.Find(all, p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        public PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal List<Product> m_products = new List<Product>();

        /// <summary>
        /// The module argument is ignored here, whereas Unity IAP uses it to choose and set up the
        /// store.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        // The type changes nothing in the stand-in store.
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_products.Add(new Product(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Test hook: only a test's own call sets it; while false every purchase is declined (unpaid).
        public static bool TestAcceptPurchases;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder.m_products.ToArray());
            // OnInitialized runs synchronously inside Initialize here, while Unity IAP reports
            // initialization later, after Initialize has returned.
            listener.OnInitialized(store, store);
        }
    }

    class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        IStoreListener m_listener;

        public ProductCollection products { get; private set; }

        public StandInStore(IStoreListener listener, Product[] all)
        {
            m_listener = listener;
            products = new ProductCollection(all);
        }

        public void InitiatePurchase(Product product)
        {
            if (!UnityPurchasing.TestAcceptPurchases)
            {
                m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            // Both the declined and the accepted outcome reach the listener before
            // InitiatePurchase returns, and the PurchaseProcessingResult is ignored; Unity IAP
            // reports the purchase result later, in a callback, after InitiatePurchase has
            // returned.
            m_listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>()
        {
            return (T)(object)this;
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            callback(false);
        }
    }
}
