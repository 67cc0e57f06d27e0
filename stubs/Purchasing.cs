// Stand-in for Unity's store (UnityEngine.Purchasing): no store is reached. Initialize hands the
// listener a controller whose purchases are always declined (unpaid); only a test's own call to the
// listener's ProcessPurchase completes one.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, PaymentDeclined, UserCancelled, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IPurchasingModule { }
    public interface IExtensionProvider { }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class Product
    {
        public string id;
    }

    public class PurchaseEventArgs { }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class IDs : IEnumerable
    {
        Dictionary<string, string[]> ids = new Dictionary<string, string[]>();
        public void Add(string id, params string[] stores) => ids[id] = stores;
        public IEnumerator GetEnumerator() => ids.GetEnumerator();
    }

    public class ConfigurationBuilder
    {
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();
        /// <summary>
        /// The product is not recorded; Unity's builder adds it to the configuration.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs) => this;
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// OnInitialized is called at once, before Initialize returns, with null extensions.
        /// Unity's store initializes later and passes a real provider.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) =>
            listener.OnInitialized(new UnpaidStore { listener = listener }, null);

        class UnpaidStore : IStoreController
        {
            public IStoreListener listener;

            public void InitiatePurchase(string productId)
            {
                Console.WriteLine("Store: " + productId + " not paid");
                listener.OnPurchaseFailed(new Product { id = productId }, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
