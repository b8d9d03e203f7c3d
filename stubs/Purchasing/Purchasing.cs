// Stand-in for Unity IAP (UnityEngine.Purchasing): initialises the products it is given; purchases answer unpaid unless a test sets TestPaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }

    public interface IPurchasingModule { }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        /// <summary>Only a test sets this: purchases then succeed at the store (the receipt check still refuses them).</summary>
        public static bool TestPaid;

        static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return s_Instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // The modules passed in are ignored and a fresh empty builder comes back each time,
            // unlike Unity IAP, where the modules choose and configure the stores.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (products.Find(p => p.id == id) == null)
            {
                products.Add(new ProductDefinition(id, type));
            }
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            // The store-specific id is always the product id, as AddProduct here takes no
            // per-store ids, whereas Unity IAP lets each store map its own id.
            storeSpecificId = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }

        internal ProductMetadata(string price, string title)
        {
            localizedPriceString = price;
            localizedTitle = title;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        // No store answers here: the title is the product id and the price is not known.
        public ProductMetadata metadata { get; private set; }
        public string receipt { get; internal set; }

        internal Product(ProductDefinition def)
        {
            definition = def;
            metadata = new ProductMetadata("N/A", def.id);
        }
    }

    public class ProductCollection
    {
        readonly List<Product> m_Products;

        internal ProductCollection(List<Product> products)
        {
            m_Products = products;
        }

        public Product[] all
        {
            get { return m_Products.ToArray(); }
        }

        public Product WithStoreSpecificID(string id)
        {
            return m_Products.Find(p => p.definition.storeSpecificId == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Answers on the next frame, like a store would, with every product the builder holds.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<Product> products = builder.products.ConvertAll(d => new Product(d));
            StoreController controller = new StoreController(listener, new ProductCollection(products));
            // OnInitializeFailed is never called, even when the builder holds no products; Unity
            // IAP can report a failure such as NoProductsAvailable instead.
            PurchasingRunner.Later(() => listener.OnInitialized(controller, new ExtensionProvider()));
        }
    }

    class ExtensionProvider : IExtensionProvider { }

    class StoreController : IStoreController
    {
        readonly IStoreListener m_Listener;

        public ProductCollection products { get; private set; }

        internal StoreController(IStoreListener listener, ProductCollection products)
        {
            m_Listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(string productId)
        {
            Product product = products.WithStoreSpecificID(productId);
            if (product == null)
            {
                Product unknown = new Product(new ProductDefinition(productId, ProductType.Consumable));
                PurchasingRunner.Later(() => m_Listener.OnPurchaseFailed(unknown, PurchaseFailureReason.ProductUnavailable));
            }
            else if (StandardPurchasingModule.TestPaid)
            {
                product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") + "\",\"Payload\":\"\"}";
                // Whatever ProcessPurchase returns is dropped, and the controller has no
                // ConfirmPendingPurchase, unlike Unity IAP, where a Pending result keeps the
                // transaction open until it is confirmed.
                PurchasingRunner.Later(() => m_Listener.ProcessPurchase(new PurchaseEventArgs(product)));
            }
            else
            {
                // No billing here: the purchase is not paid.
                PurchasingRunner.Later(() => m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
            }
        }
    }

    /// <summary>Hidden DontDestroyOnLoad object that delivers store answers on the next frame.</summary>
    class PurchasingRunner : MonoBehaviour
    {
        static PurchasingRunner s_Runner;
        static readonly List<Action> s_Queue = new List<Action>();

        internal static void Later(Action action)
        {
            if (s_Runner == null)
            {
                s_Queue.Clear();
                GameObject go = new GameObject("[UnityPurchasing]");
                Object.DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<PurchasingRunner>();
            }
            s_Queue.Add(action);
        }

        void Update()
        {
            Action[] due = s_Queue.ToArray();
            s_Queue.Clear();
            foreach (Action a in due)
            {
                a();
            }
        }
    }
}
