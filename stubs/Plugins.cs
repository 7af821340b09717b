// Stand-ins for the Unity plug-ins the game calls, not rebuilt here:
// - Unity Ads (UnityEngine.Advertisements): ready, and reports each ad as Finished unless a test sets NextResult or State;
//   the result comes back at the start of the next frame, after the ad's own screen would close.
// - Unity Analytics (UnityEngine.Analytics): prints each call as one line.
// - Unity IAP (UnityEngine.Purchasing): a billing stand-in that initialises, lists the products with a price,
//   answers every purchase as unpaid (declined) and restores nothing; only a test's own call to PayNextPurchase
//   makes one purchase pay. Receipt data is never decoded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
    public enum PlacementState { Ready, NotAvailable, Disabled, Waiting, NoFill }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported = true;
        public static bool isInitialized { get; private set; }
        /// <summary>Stand-in settings a test may change: the placement state and the result of the next ads.</summary>
        public static PlacementState State = PlacementState.Ready;
        public static ShowResult NextResult = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode) => isInitialized = true;
        public static bool IsReady(string placementId) => isInitialized && State == PlacementState.Ready;
        public static PlacementState GetPlacementState(string placementId) => State;

        public static void Show(string placementId, ShowOptions options)
        {
            var result = NextResult;
            Debug.Log("Ad shown: " + placementId + ", " + result);
            EngineLoop.NextFrame.Add(() => options?.resultCallback?.Invoke(result));
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum Gender { Male, Female, Unknown }
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult SetUserId(string userId)
        {
            Debug.Log("Analytics user id: " + userId);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult SetUserGender(Gender gender)
        {
            Debug.Log("Analytics user gender: " + gender);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics event: " + customEventName + (eventData == null ? "" : " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value))));
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class ProductMetadata
    {
        public string localizedPriceString;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase = true;
        public bool hasReceipt;
    }

    public class ProductCollection
    {
        public Product[] all;
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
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

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder.Products);
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The billing stand-in: every purchase is declined unless a test called PayNextPurchase first.</summary>
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        static bool _payNext;
        readonly IStoreListener _listener;
        public ProductCollection products { get; }

        internal StandInStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            _listener = listener;
            products = new ProductCollection
            {
                all = definitions.Select((d, i) => new Product { definition = d, metadata = new ProductMetadata { localizedPriceString = "$" + (i + 1) + ".99" } }).ToArray()
            };
        }

        /// <summary>For tests only: the next purchase is paid.</summary>
        public static void PayNextPurchase() => _payNext = true;

        public void InitiatePurchase(string productId)
        {
            var product = products.WithID(productId);
            if (_payNext && product != null)
            {
                _payNext = false;
                if (_listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product }) == PurchaseProcessingResult.Complete && product.definition.type == ProductType.NonConsumable)
                    product.hasReceipt = true;
                return;
            }
            _listener.OnPurchaseFailed(product, product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;
        public void RestoreTransactions(Action<bool> callback) => callback(true);
    }
}

namespace UnityEngine.Purchasing.Security
{
    /// <summary>Receipt validation is not part of the billing stand-in: nothing is decoded.</summary>
    public static class Obfuscator
    {
        public static byte[] DeObfuscate(byte[] data, int[] order, int key) =>
            throw new NotSupportedException("The billing stand-in does not validate receipts.");
    }
}

namespace UnityEngine.SceneManagement
{

    /// <summary>The one scene the host plays: what is not a prefab asset and has no parent is one of its roots.</summary>
    public struct Scene
    {
        public GameObject[] GetRootGameObjects() =>
            GameObject.All.Where(go => !go.IsAsset && !go.Destroyed && go.transform.parent == null).ToArray();
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();
    }
}

namespace UnityEngine.Events
{
    /// <summary>Named by a using in DebugGame.cs only.</summary>
    public delegate void UnityAction();
}
