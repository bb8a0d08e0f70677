// Stand-in for Unity IAP (UnityEngine.Purchasing), the app store's billing (not rebuilt): it hands
// the listener its products on Initialize, and a purchase answers unpaid unless a test's own call
// to StoreStandIn.Approve has approved it; then ProcessPurchase gets a receipt with a purchaseToken.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PaymentDeclined, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider { }
    public interface IPurchasingModule { }
    public interface IStoreConfiguration { }
    public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class IDs : IEnumerable
    {
        readonly Dictionary<string, string> ids = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (string s in stores) ids[s] = id; }
        public IEnumerator GetEnumerator() { return ids.GetEnumerator(); }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder : IGooglePlayConfiguration
    {
        internal readonly List<Product> products = new List<Product>();
        internal string publicKey;

        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

        /// <summary>
        /// The storeIDs argument is ignored; Unity IAP uses it to map store-specific product ids.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new Product { definition = new ProductDefinition { id = id, type = type } });
            return this;
        }

        public T Configure<T>() where T : IStoreConfiguration { return (T)(object)this; }
        public void SetPublicKey(string key) { publicKey = key; }
    }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class ProductMetadata
    {
        /// <summary>
        /// Every product shows this fixed price, where Unity IAP takes the price from the store.
        /// </summary>
        public string localizedPriceString = "$0.99";
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata = new ProductMetadata();
        public bool availableToPurchase = true;
        public string receipt;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all;
        internal ProductCollection(List<Product> all) { this.all = all; }
        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StoreStandIn controller = new StoreStandIn(listener, builder.products);
            // OnInitialized is called at once inside Initialize, while Unity IAP calls it later
            // once the store answers.
            listener.OnInitialized(controller, controller);
        }

        public static void ClearTransactionLog()
        {
            StoreStandIn.transactionLog.Clear();
            Debug.Log("store transaction log cleared");
        }
    }

    /// <summary>The store's side of a purchase: unpaid unless approved by a test.</summary>
    public class StoreStandIn : IStoreController, IExtensionProvider
    {
        static readonly HashSet<string> approved = new HashSet<string>();
        public static readonly List<string> transactionLog = new List<string>();
        readonly IStoreListener listener;

        internal StoreStandIn(IStoreListener listener, List<Product> products)
        {
            this.listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; private set; }

        /// <summary>Lets the next purchase of this product be paid. For a test's own call only.</summary>
        public static void Approve(string productId) { approved.Add(productId); }

        public void InitiatePurchase(Product product)
        {
            if (!approved.Remove(product.definition.id))
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            string order = Guid.NewGuid().ToString("N");
            transactionLog.Add(order);
            string json = "{\\\"orderId\\\":\\\"" + order + "\\\",\\\"productId\\\":\\\"" + product.definition.id + "\\\",\\\"purchaseToken\\\":\\\"token-" + order + "\\\"}";
            product.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"" + order + "\",\"Payload\":\"{\\\"json\\\":\\\"" + json + "\\\",\\\"signature\\\":\\\"\\\"}\"}";
            // The PurchaseProcessingResult is ignored, so Pending changes nothing here, unlike
            // Unity IAP, which keeps such a purchase unfinished.
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
