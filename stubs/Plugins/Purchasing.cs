// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers unpaid; only a test may complete a purchase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { }
    public enum PurchaseFailureReason { PaymentDeclined = 5 }

    public class ProductDefinition
    {
        public string id { get; }
        internal ProductDefinition(string id) { this.id = id; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; }
        internal ProductMetadata(string priceString) { localizedPriceString = priceString; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        /// <summary>
        /// Always true here; Unity IAP reports each product's availability from the store.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
        internal Product(ProductDefinition def, ProductMetadata meta) { definition = def; metadata = meta; }
    }

    public class ProductCollection
    {
        readonly List<Product> m_products;
        internal ProductCollection(List<Product> products) { m_products = products; }
        public Product WithID(string id) { return m_products.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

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

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule s_instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return s_instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }
        /// <summary>
        /// The product type is dropped, so consumable and non-consumable products behave alike
        /// here.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(new ProductDefinition(id)); return this; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) { StandInStore.Open(listener, builder); }
    }

    // The stand-in store: lists the configured products at fixed prices (by their order) and declines every payment.
    public class StandInStore : IStoreController, IExtensionProvider
    {
        static readonly string[] Prices = { "$0.99", "$1.99", "$4.99", "$9.99", "$19.99" };
        static StandInStore s_store;

        readonly IStoreListener m_listener;
        public ProductCollection products { get; }

        StandInStore(IStoreListener listener, List<Product> list) { m_listener = listener; products = new ProductCollection(list); }

        internal static void Open(IStoreListener listener, ConfigurationBuilder builder)
        {
            var list = new List<Product>();
            for (int i = 0; i < builder.products.Count; i++) list.Add(new Product(builder.products[i], new ProductMetadata(Prices[i % Prices.Length])));
            s_store = new StandInStore(listener, list);
            // OnInitialized is called before Initialize returns and OnInitializeFailed is never
            // called. Unity IAP reports initialization later, once the store answers.
            listener.OnInitialized(s_store, s_store);
        }

        public void InitiatePurchase(Product product)
        {
            Debug.Log("Store: payment for " + product?.definition.id + " declined");
            // Every purchase fails at once with PaymentDeclined and no payment screen, unlike a
            // real store.
            m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        /// <summary>FOR TESTS ONLY: completes a purchase of the initialized store as if paid. The game and the Player never call this.</summary>
        public static PurchaseProcessingResult CompletePurchaseForTest(string productId)
        {
            Product product = s_store.products.WithID(productId);
            product.receipt = "{\"Store\":\"StandInStore\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") + "\",\"Payload\":\"test\"}";
            return s_store.m_listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
