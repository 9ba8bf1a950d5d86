// Stand-in for Unity IAP's products (UnityEngine.Purchasing): what the store sells, with the price it
// gives, and the ids and enums the game names.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable = 0,
        NonConsumable = 1,
        Subscription = 2
    }

    public enum PurchaseProcessingResult
    {
        Complete = 0,
        Pending = 1
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable = 0,
        ExistingPurchasePending = 1,
        ProductUnavailable = 2,
        SignatureInvalid = 3,
        UserCancelled = 4,
        PaymentDeclined = 5,
        DuplicateTransaction = 6,
        Unknown = 7
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable = 0,
        NoProductsAvailable = 1,
        AppNotKnown = 2
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    /// <summary>A product's id in each store.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> _ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores)
            {
                _ids[store] = id;
            }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return _ids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Holds only the id; Unity IAP's ProductDefinition also carries the product type and the
    /// store-specific id.
    /// </summary>
    public class ProductDefinition
    {
        public ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; private set; }
    }

    /// <summary>
    /// Holds only the price text; Unity IAP's metadata also gives the title, description, decimal
    /// price and currency code.
    /// </summary>
    public class ProductMetadata
    {
        public ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }

        /// <summary>The price as the store shows it to the player, e.g. "$0.99".</summary>
        public string localizedPriceString { get; private set; }
    }

    /// <summary>
    /// Unlike Unity IAP's Product, this one has no receipt or transaction id.
    /// </summary>
    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase)
        {
            this.definition = definition;
            this.metadata = metadata;
            this.availableToPurchase = availableToPurchase;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
    }

    public class ProductCollection
    {
        private readonly List<Product> _products;

        internal ProductCollection(List<Product> products)
        {
            _products = products;
        }

        /// <summary>The product of that id, or null.</summary>
        public Product WithID(string id)
        {
            return _products.Find(product => product.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }
}

namespace UnityEngine.Purchasing.Security
{
    /// <summary>Receipt validation fails with this; nothing validates receipts here.</summary>
    public class IAPSecurityException : Exception
    {
    }
}
