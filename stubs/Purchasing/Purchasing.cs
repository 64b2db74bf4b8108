// Stand-in for the in-app purchase service: the billing stand-in that answers unpaid (every purchase fails, nothing is restored).
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }

    public interface IStoreExtension
    {
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ProductUnavailable,
        PaymentDeclined,
        UserCancelled,
        Unknown
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; } = "";
        public string localizedDescription { get; internal set; } = "";
    }

    public class Product
    {
        // Public so that a test acting as the store can make the product it sells.
        public Product(string pId, ProductType pType)
        {
            definition = new ProductDefinition { id = pId, storeSpecificId = pId, type = pType };
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public bool availableToPurchase { get; } = true;
    }

    public class ProductCollection
    {
        private readonly List<Product> _products;

        internal ProductCollection(List<Product> pProducts)
        {
            _products = pProducts;
        }

        public Product WithID(string pId)
        {
            return _products.Find(p => p.definition.id == pId);
        }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product pPurchasedProduct)
        {
            purchasedProduct = pPurchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> Products = new List<Product>();

        public static ConfigurationBuilder Instance(IPurchasingModule pModule)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string pId, ProductType pType)
        {
            Products.Add(new Product(pId, pType));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // There is no store: the products are known at once, without price or description.
        public static void Initialize(IStoreListener pListener, ConfigurationBuilder pBuilder)
        {
            var store = new UnpaidStore(pListener, pBuilder.Products);
            pListener.OnInitialized(store, store);
        }
    }

    internal class UnpaidStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener _listener;

        internal UnpaidStore(IStoreListener pListener, List<Product> pProducts)
        {
            _listener = pListener;
            products = new ProductCollection(pProducts);
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product pProduct)
        {
            Debug.Log("Billing: purchase of " + pProduct.definition.id + " declined (no payment)");
            _listener.OnPurchaseFailed(pProduct, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default;
        }

        public void RestoreTransactions(Action<bool> pCallback)
        {
            pCallback(false);
        }
    }
}
