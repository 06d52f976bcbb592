/*
 * Stand-in for Unity IAP (a billing service, not rebuilt): only what the game's IAPManager calls.
 * It initialises at once with the products it is given (the store's catalogue gives no localized
 * price), answers every purchase unpaid (failed) and finds nothing to restore. The store behind
 * it, UnityPurchasing.Store, never pays; a test alone may put a paying one there.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription,
    }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum InitializationFailureReason { PurchasingUnavailable }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IGooglePlayStoreExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type) => (this.id, this.type) = (id, type);

        public string id { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) => this.definition = definition;

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id) => all.FirstOrDefault(product => product.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) => purchasedProduct = product;

        public Product purchasedProduct { get; }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        /// <summary>
        /// The module is ignored here; Unity uses it to choose the store behind the purchases.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.all.Add(new Product(new ProductDefinition(id, type)));
            return this;
        }
    }

    /// <summary>The billing service behind the stand-in: it pays for nothing.</summary>
    public class BillingStore
    {
        public virtual bool Pay(ProductDefinition product) => false;
    }

    public static class UnityPurchasing
    {
        /// <summary>The store the purchases go to; only a test replaces it.</summary>
        public static BillingStore Store = new BillingStore();

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("[UnityIAP] Initialize " + string.Join(", ", builder.products.all.Select(product => product.definition.id)));
            var controller = new StoreController(listener, builder.products);
            // OnInitialized runs before Initialize returns; Unity reports initialisation later,
            // once the store answers.
            listener.OnInitialized(controller, controller);
        }
    }

    class StoreController : IStoreController, IExtensionProvider, IGooglePlayStoreExtensions
    {
        readonly IStoreListener listener;

        internal StoreController(IStoreListener listener, ProductCollection products) => (this.listener, this.products) = (listener, products);

        public ProductCollection products { get; }

        public void InitiatePurchase(string productId)
        {
            var product = products.WithID(productId);
            var paid = UnityPurchasing.Store.Pay(product.definition);
            Debug.Log("[UnityIAP] Purchase " + productId + (paid ? ": paid" : ": unpaid"));
            // The Complete or Pending answer is ignored here; Unity keeps a Pending purchase until
            // the game confirms it.
            if (paid) listener.ProcessPurchase(new PurchaseEventArgs(product));
            else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("[UnityIAP] RestoreTransactions: nothing to restore");
            callback(true);
        }
    }
}
