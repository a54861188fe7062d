// Stand-in for Unity's in-app billing (UnityEngine.Purchasing): UnityPurchasing.Initialize hands the
// listener the builder's products on a later frame, with price 0 (the stand-in store knows no prices).
// A purchase (IAPButton click) is answered unpaid on a later frame with
// OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); only a test's own call of
// UnityPurchasing.ApproveNextPurchaseForTest makes the next purchase go to ProcessPurchase instead.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    /// <summary>A product's id in each store: new IDs { { id, store }, ... }.</summary>
    public class IDs : IEnumerable
    {
        internal readonly Dictionary<string, string> idByStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                idByStore[store] = id;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return idByStore.GetEnumerator();
        }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        /// <summary>
        /// The module argument is ignored and a fresh builder is returned; in Unity IAP the module
        /// supplies the store implementations.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>The store stands in for Google Play: its store-specific id is the GooglePlay one.</summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeId;
            // The product type is dropped; in Unity IAP it decides how the store treats the
            // product, for example whether it can be bought again.
            products.Add(new Product(id, storeIDs.idByStore.TryGetValue(GooglePlay.Name, out storeId) ? storeId : id));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
    }

    public class ProductMetadata
    {
        /// <summary>
        /// Always 0, whatever the product; in Unity IAP this is the price the store reports, in the
        /// buyer's currency.
        /// </summary>
        public decimal localizedPrice { get { return 0m; } }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }

        internal Product(string id, string storeSpecificId)
        {
            definition = new ProductDefinition { id = id, storeSpecificId = storeSpecificId };
            metadata = new ProductMetadata();
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        /// <summary>
        /// Unity's IStoreController also offers InitiatePurchase and ConfirmPendingPurchase; here
        /// purchases go only through the internal Store, which IAPButton calls.
        /// </summary>
        ProductCollection products { get; }
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public static class UnityPurchasing
    {
        internal static Store store;
        private static bool approveNext;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var initialized = new Store(listener, builder.products.ToArray());
            EngineHost.Post(() =>
            {
                store = initialized;
                listener.OnInitialized(initialized, initialized);
            });
        }

        /// <summary>Stand-in only, for tests: the next purchase is paid and goes to ProcessPurchase.</summary>
        public static void ApproveNextPurchaseForTest()
        {
            approveNext = true;
        }

        internal static bool TakeApproval()
        {
            bool approved = approveNext;
            approveNext = false;
            return approved;
        }
    }

    internal class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener listener;

        public ProductCollection products { get; private set; }

        public Store(IStoreListener listener, Product[] products)
        {
            this.listener = listener;
            this.products = new ProductCollection { all = products };
        }

        public void InitiatePurchase(string productId)
        {
            Product product = products.all.FirstOrDefault(p => p.definition.id == productId) ?? new Product(productId, productId);
            bool approved = UnityPurchasing.TakeApproval();
            EngineHost.Post(() =>
            {
                if (approved)
                {
                    // The returned result is ignored; in Unity IAP a Pending result keeps the
                    // transaction open until ConfirmPendingPurchase is called.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            });
        }

        public T GetExtension<T>()
        {
            return (T)(object)this;
        }

        /// <summary>Nothing was ever paid for, so there is nothing to restore.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            EngineHost.Post(() => callback(true));
        }
    }

    /// <summary>A Button that asks the store for its product when clicked.</summary>
    public class IAPButton : MonoBehaviour
    {
        public enum ButtonType
        {
            Purchase
        }

        public string productId;
        public ButtonType buttonType;

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(Purchase);
        }

        private void Purchase()
        {
            if (UnityPurchasing.store == null)
            {
                Debug.LogWarning("purchase of " + productId + " failed: purchasing is not initialized");
                return;
            }
            UnityPurchasing.store.InitiatePurchase(productId);
        }
    }
}
