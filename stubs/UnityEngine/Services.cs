// Stand-in for the engine's scene manager, analytics service and store (in-app purchases). The
// store knows no prices and answers every purchase unpaid (PaymentDeclined); only a test's own call
// to UnityPurchasing.ApproveNextPurchase makes the next purchase go through.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Records analytics events in a list and runs store replies as delayed callbacks, with one
    /// flag deciding whether the next purchase succeeds.
    /// </summary>
    public static class SceneManager { }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>Events recorded since the start, in order.</summary>
        public static readonly List<string> Events = new List<string>();

        public static void CustomEvent(string customEventName)
        {
            Events.Add(customEventName);
            Debug.Log("Analytics event: " + customEventName);
        }
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, PaymentDeclined, Unknown }

    public interface IPurchasingModule { }
    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class IDs : System.Collections.IEnumerable
    {
        internal readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) byStore[s] = id; }
        public System.Collections.IEnumerator GetEnumerator() { return byStore.GetEnumerator(); }
    }

    public class ProductDefinition
    {
        public string storeSpecificId { get; internal set; }
    }

    /// <summary>The stand-in store knows no prices.</summary>
    public class ProductMetadata
    {
        /// <summary>
        /// Always empty in this stub, unlike Unity, which reports the store's localized price.
        /// </summary>
        public string localizedPriceString { get { return ""; } }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// Always true in this stub, whereas Unity's value reflects the store's answer.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // This stub keeps only the GooglePlay id on every platform, unlike Unity, which picks
            // the id for the store in use.
            storeIDs.byStore.TryGetValue(GooglePlay.Name, out var storeId);
            products.Add(new Product { definition = new ProductDefinition { storeSpecificId = storeId ?? id } });
            return this;
        }
    }

    /// <summary>The store: initialization answers after a second, purchases a frame later, as a store service does.</summary>
    public static class UnityPurchasing
    {
        static bool approveNext;

        /// <summary>For tests only: the next purchase is paid.</summary>
        public static void ApproveNextPurchase() { approveNext = true; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            approveNext = false;
            var store = new Store { listener = listener, products = new ProductCollection { all = builder.products.ToArray() } };
            EngineHost.Later(() => listener.OnInitialized(store, store), 1f);
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal IStoreListener listener;
            public ProductCollection products { get; internal set; }
            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
            public void RestoreTransactions(Action<bool> callback) { EngineHost.Later(() => callback(true)); }

            public void InitiatePurchase(Product product)
            {
                var paid = approveNext;
                approveNext = false;
                EngineHost.Later(() =>
                {
                    if (paid) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                    else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                });
            }
        }
    }
}
