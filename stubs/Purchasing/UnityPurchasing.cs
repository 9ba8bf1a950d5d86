// Stand-in for Unity IAP (UnityEngine.Purchasing): the store is ready on the next frame, as the real
// one answers later, with the configured products and the prices the host set (a product without a
// price is one the store does not know, so it cannot be bought). Every purchase answers unpaid
// through OnPurchaseFailed and a restore finds nothing; only a test's own call,
// UnityPurchasing.ApproveNextPurchase, makes one purchase go through. It prints what the player
// would see.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IStoreConfiguration
    {
    }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public interface IPurchasingModule
    {
    }

    public enum FakeStoreUIMode
    {
        Default = 0,
        StandardUser = 1,
        DeveloperUser = 2
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private StandardPurchasingModule()
        {
        }

        public FakeStoreUIMode useFakeStoreUIMode { get; set; }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        private readonly StoreConfiguration _configuration = new StoreConfiguration();

        private ConfigurationBuilder()
        {
            products = new List<ProductDefinition>();
        }

        internal List<ProductDefinition> products { get; private set; }

        /// <summary>
        /// Both modules are ignored, so their settings, such as useFakeStoreUIMode, change nothing.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            if (_configuration is T)
            {
                return (T)(object)_configuration;
            }
            throw new ArgumentException("No binding for configuration type " + typeof(T).Name);
        }

        /// <summary>
        /// Only the id is kept. The type and the store ids are dropped, where Unity IAP keeps both.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition(id));
            return this;
        }

        private sealed class StoreConfiguration : IGooglePlayConfiguration
        {
            /// <summary>
            /// Stores nothing, so no receipt is ever checked against the key.
            /// </summary>
            public void SetPublicKey(string key)
            {
            }
        }
    }

    public static class UnityPurchasing
    {
        private static readonly Dictionary<string, string> Prices = new Dictionary<string, string>();
        private static int _approvals;
        private static Store _initializing;

        /// <summary>Answers on the next frame: OnInitialized with the configured products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = new List<Product>();
            foreach (var definition in builder.products)
            {
                string price;
                Prices.TryGetValue(definition.id, out price);
                products.Add(new Product(definition, new ProductMetadata(price), price != null));
            }
            _initializing = new Store(listener, new ProductCollection(products));
        }

        internal static void Step()
        {
            var store = _initializing;
            _initializing = null;
            if (store != null)
            {
                store.Listener.OnInitialized(store, store);
            }
        }

        /// <summary>Stand-in only: the price the store gives a product, as the player sees it (e.g. "$0.99").</summary>
        public static void SetPrice(string productId, string localizedPriceString)
        {
            Prices[productId] = localizedPriceString;
        }

        /// <summary>Stand-in only, for tests: the next purchase of an available product is paid.</summary>
        public static void ApproveNextPurchase()
        {
            _approvals++;
        }

        internal static void ResetState()
        {
            Prices.Clear();
            _approvals = 0;
            _initializing = null;
        }

        private sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public Store(IStoreListener listener, ProductCollection products)
            {
                Listener = listener;
                this.products = products;
            }

            public IStoreListener Listener { get; private set; }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(string productId)
            {
                var product = products.WithID(productId);
                if (product == null || !product.availableToPurchase)
                {
                    Debug.Log("[IAP] " + productId + " is not for sale");
                    Listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                if (_approvals == 0)
                {
                    Debug.Log("[IAP] buy " + productId + " for " + product.metadata.localizedPriceString + ": payment declined");
                    Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                _approvals--;
                Debug.Log("[IAP] buy " + productId + " for " + product.metadata.localizedPriceString + ": paid");
                // The returned result is ignored, so Pending does not make the purchase come back
                // later as it would in Unity IAP.
                Listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return this is T ? (T)(object)this : default(T);
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                Debug.Log("[IAP] restore purchases: nothing to restore");
                callback(true);
            }
        }
    }
}
