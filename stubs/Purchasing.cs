// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing service: only the members the game
// calls. It lists the products it is given and answers unpaid: every purchase fails, unless a
// test's own call sets PaysForTests. Not Unity's code; it talks to no store.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { }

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

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IStoreConfiguration { }
    public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }
    public interface IPurchasingModule { }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class ProductMetadata
    {
        /// <summary>Empty: the stand-in knows no prices.</summary>
        public string localizedPriceString = "";
        public string localizedDescription = "";
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata = new ProductMetadata();
        public bool availableToPurchase = true;
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public class IDs : IEnumerable
    {
        readonly Dictionary<string, string> stores = new Dictionary<string, string>();
        public void Add(string id, params string[] storeNames) { foreach (string s in storeNames) stores[s] = id; }
        public IEnumerator GetEnumerator() => stores.GetEnumerator();
    }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder : IGooglePlayConfiguration
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();
        public T Configure<T>() where T : IStoreConfiguration => (T)(object)this;
        public void SetPublicKey(string key) { }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The store IDs are ignored here, so products are known only by id; Unity IAP maps
            // them per store.
            products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Only a test's own call sets this; while false every purchase fails unpaid.</summary>
        public static bool PaysForTests;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.products.Select(d => new Product { definition = d }).ToArray());
            // OnInitialized is called at once, inside Initialize, and OnInitializeFailed is never
            // called. Unity IAP initializes asynchronously and can report failure.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; }

            public Store(IStoreListener listener, Product[] all)
            {
                this.listener = listener;
                products = new ProductCollection { all = all };
            }

            public void InitiatePurchase(Product product)
            {
                if (!PaysForTests)
                {
                    Debug.Log("[billing] " + product.definition.id + ": not paid");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }

            /// <summary>
            /// This always gives null here, whereas Unity IAP returns the store's extension object.
            /// </summary>
            public T GetExtension<T>() where T : IStoreExtension => default;
        }
    }
}
