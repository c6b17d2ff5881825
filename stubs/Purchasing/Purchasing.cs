// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing service: it answers unpaid, every purchase fails, unless a test's own call to StandInStore.SetPaid(true) made it pay.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }
    public enum InitializationFailureReason { }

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
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider { }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; private set; }
        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString; localizedTitle = title; localizedDescription = description; isoCurrencyCode = currencyCode; this.localizedPrice = localizedPrice;
        }
        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            // The stand-in store knows no prices.
            metadata = new ProductMetadata("-", definition.id, string.Empty, string.Empty, 0m);
            availableToPurchase = true;
        }
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
    }

    public class ProductCollection
    {
        readonly List<Product> list;
        internal ProductCollection(IEnumerable<Product> products) { list = products.ToList(); }
        public Product[] all { get { return list.ToArray(); } }
        // null for an id the store was not configured with.
        public Product WithID(string id) { return list.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; private set; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
        ConfigurationBuilder() { }
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.RemoveAll(d => d.id == id);
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Completes at once: the listener's OnInitialized gets a controller over the configured products.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null) throw new ArgumentNullException("listener");
            if (builder == null) throw new ArgumentNullException("builder");
            var controller = new StandInStore(listener, builder.definitions.Select(d => new Product(d)));
            listener.OnInitialized(controller, controller);
        }
    }

    // The store's controller. Unpaid unless SetPaid(true) was called: every purchase then fails with PaymentDeclined.
    public sealed class StandInStore : IStoreController, IExtensionProvider
    {
        static bool paid;

        // Only a test's own explicit call changes this; the default is unpaid.
        public static void SetPaid(bool isPaid) { paid = isPaid; }

        // Purchases started, by product id, for tests to read.
        public static readonly List<string> Attempts = new List<string>();

        readonly IStoreListener listener;
        readonly ProductCollection collection;

        internal StandInStore(IStoreListener listener, IEnumerable<Product> products) { this.listener = listener; collection = new ProductCollection(products); }

        public ProductCollection products { get { return collection; } }

        public void InitiatePurchase(string productId)
        {
            Product product = collection.WithID(productId);
            if (product == null)
            {
                Attempts.Add(productId);
                listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            InitiatePurchase(product);
        }

        public void InitiatePurchase(Product product)
        {
            Attempts.Add(product == null ? null : product.definition.id);
            if (product == null || !collection.all.Contains(product) || !product.availableToPurchase)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (!paid)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public static void StandInReset() { paid = false; Attempts.Clear(); }
    }
}
