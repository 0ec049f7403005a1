// Stand-in for Unity IAP (UnityEngine.Purchasing): a store with no payment service. Initialization
// succeeds at once with every added product on sale, but every purchase is declined (OnPurchaseFailed
// with PaymentDeclined) and ProcessPurchase is never called; restoring transactions answers false.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public class AppleAppStore { public const string Name = "AppleAppStore"; }
    public class GooglePlay { public const string Name = "GooglePlay"; }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            if (id == null) throw new ArgumentNullException("id");
            this.id = id;
            this.storeSpecificId = storeSpecificId ?? id;
            this.type = type;
        }
        public ProductDefinition(string id, ProductType type) : this(id, id, type) { }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
    }

    public class Product
    {
        public Product(ProductDefinition definition, bool availableToPurchase = true)
        {
            if (definition == null) throw new ArgumentNullException("definition");
            this.definition = definition;
            this.availableToPurchase = availableToPurchase;
        }
        public Product(string id, ProductType type) : this(new ProductDefinition(id, type)) { }

        public ProductDefinition definition { get; private set; }
        public bool availableToPurchase { get; private set; }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; private set; }
    }

    public class ProductCollection
    {
        private readonly List<Product> list;
        internal ProductCollection(List<Product> list) { this.list = list; }

        public Product[] all { get { return list.ToArray(); } }

        public Product WithID(string id)
        {
            foreach (Product p in list) if (p.definition.id == id) return p;
            return null;
        }
    }

    // Store-specific ids for one product: { storeSpecificId, storeName } entries.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> idByStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores) idByStore[store] = id;
        }

        internal string IdFor(string store)
        {
            string id;
            return store != null && idByStore.TryGetValue(store, out id) ? id : null;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            foreach (KeyValuePair<string, string> kv in idByStore) yield return new KeyValuePair<string, string>(kv.Value, kv.Key);
        }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        private StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
        private ConfigurationBuilder() { }

        /// <summary>
        /// The module argument is ignored, whereas in Unity IAP the module decides the store; here
        /// CurrentStore picks it.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type) { return AddProduct(id, type, null); }

        // A second product with an id already added is ignored.
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            foreach (ProductDefinition d in definitions) if (d.id == id) return this;
            string storeId = storeIDs == null ? null : storeIDs.IdFor(CurrentStore());
            definitions.Add(new ProductDefinition(id, storeId ?? id, type));
            return this;
        }

        // The store the running platform would use; other platforms use the general ids.
        private static string CurrentStore()
        {
            // Application.platform is always LinuxPlayer in this program's stub, so this gives
            // null and every product keeps its general id. On Android or iOS, Unity IAP would use
            // the GooglePlay or AppleAppStore id.
            string platform = Application.platform.ToString();
            if (platform == "Android") return GooglePlay.Name;
            if (platform == "IPhonePlayer" || platform == "OSXPlayer" || platform == "tvOS") return AppleAppStore.Name;
            return null;
        }
    }

    public static class UnityPurchasing
    {
        // Answers at once: OnInitialized with one product on sale per added product, or
        // OnInitializeFailed(NoProductsAvailable) when none was added.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null) throw new ArgumentNullException("listener");
            if (builder == null) throw new ArgumentNullException("builder");
            if (builder.definitions.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            List<Product> products = new List<Product>();
            foreach (ProductDefinition d in builder.definitions) products.Add(new Product(d, true));
            // OnInitialized runs before Initialize returns, whereas Unity IAP calls it later, once
            // the store has answered.
            listener.OnInitialized(new UnpaidStoreController(listener, new ProductCollection(products)), new NoStoreExtensions());
        }
    }

    internal sealed class UnpaidStoreController : IStoreController
    {
        private readonly IStoreListener listener;
        private readonly ProductCollection collection;

        internal UnpaidStoreController(IStoreListener listener, ProductCollection collection)
        {
            this.listener = listener;
            this.collection = collection;
        }

        public ProductCollection products { get { return collection; } }

        public void InitiatePurchase(Product product)
        {
            if (product == null) throw new ArgumentNullException("product");
            bool onSale = collection.WithID(product.definition.id) == product && product.availableToPurchase;
            Debug.Log("Purchasing: no payment service, purchase of '" + product.definition.id + "' not paid");
            listener.OnPurchaseFailed(product, onSale ? PurchaseFailureReason.PaymentDeclined : PurchaseFailureReason.ProductUnavailable);
        }
    }

    internal sealed class NoStoreExtensions : IExtensionProvider, IAppleExtensions
    {
        public T GetExtension<T>() where T : IStoreExtension
        {
            object self = this;
            return self is T ? (T)self : default(T);
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("Purchasing: no payment service, nothing to restore");
            if (callback != null) callback(false);
        }
    }
}
