// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that lists the products it is configured with
// and answers unpaid. A purchase fails with PaymentDeclined on the next frame; only when a run or test sets
// StandInStore.PurchasesSucceed (off by default) does the store hand the product over to ProcessPurchase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PaymentDeclined, ProductUnavailable }
    public enum InitializationFailureReason { PurchasingUnavailable }

    public interface IPurchasingModule { }
    public interface IExtensionProvider { }

    public interface IStoreController
    {
        void InitiatePurchase(string productId, string payload);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    /// <summary>Stand-in only: the switch a run or test sets to let purchases succeed.</summary>
    public static class StandInStore
    {
        public static bool PurchasesSucceed { get; set; }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; }
        public ProductType type { get; }
    }

    /// <summary>No store prices anything: the price is 0 in no currency.</summary>
    public class ProductMetadata
    {
        public decimal localizedPrice { get { return 0m; } }
        public string isoCurrencyCode { get { return ""; } }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>The store answers on the next frame with the configured products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.products);
            Runtime.Delay(0f, () => listener.OnInitialized(store, store));
        }

        sealed class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            readonly List<ProductDefinition> definitions;
            readonly List<Product> pending = new List<Product>();

            internal Store(IStoreListener listener, List<ProductDefinition> definitions)
            {
                this.listener = listener;
                this.definitions = new List<ProductDefinition>(definitions);
            }

            public void InitiatePurchase(string productId, string payload)
            {
                var definition = definitions.Find(d => d.id == productId);
                var product = new Product(definition ?? new ProductDefinition(productId, ProductType.Consumable));
                Runtime.Delay(0f, () =>
                {
                    if (definition == null) listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    else if (!StandInStore.PurchasesSucceed) listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    else
                    {
                        product.transactionID = Guid.NewGuid().ToString("N");
                        product.receipt = "{\"Store\":\"StandInStore\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"" + payload + "\"}";
                        pending.Add(product);
                        if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete) pending.Remove(product);
                    }
                });
            }

            public void ConfirmPendingPurchase(Product product) { pending.Remove(product); }
        }
    }
}
