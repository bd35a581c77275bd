/*
 * Wraps Unity IAP. StoreManager keys the configured product data by id and creates a
 * UnityStoreAdapter, which starts initialization with those products. It forwards purchase and
 * restore requests to the adapter and passes every resulting event to each registered
 * IStoreCallback. The adapter is the Unity IAP listener: it turns purchase status, restore
 * results, initialization failure and completed or failed purchases into event objects for
 * BroadcastPurchaseEvent, and hands the product list back once initialized.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Norvelix
{
    public class StoreManager
    {
        /// <summary>
        /// Keyed by product id; a duplicate id in the constructor list makes Dictionary.Add throw.
        /// </summary>
        public Dictionary<string, StoreProductData> StoreProductDatas = new Dictionary<string, StoreProductData>();
        private IStoreAdapter _storeAdapter;
        /// <summary>
        /// Empty until Unity IAP initializes and the adapter calls SetProducts.
        /// </summary>
        private Product[] _products = new Product[0];

        private List<IStoreCallback> _storeCallbacks = new List<IStoreCallback>();

        public StoreManager(List<StoreProductData> storeData)
        {
            for(int i = 0; i < storeData.Count; i++)
            {
                StoreProductDatas.Add(storeData[i]._id, storeData[i]);
            }

            _storeAdapter = new UnityStoreAdapter(this);
        }

        public void PurchaseProduct(string productId)
        {
            Debug.Log("trying to find product id : " + productId);

            // Ids not in the configured data are ignored, and no event is sent.
            if (StoreProductDatas.ContainsKey(productId))
            {
                Debug.Log("id found , make purchase : " + productId);
                _storeAdapter.MakePurchase(productId);
            }
        }

        public void RemoveStoreCallback(IStoreCallback storeCallback)
        {
            _storeCallbacks.Remove(storeCallback);
        }

        public void AddStoreCallback(IStoreCallback storeCallback)
        {
            _storeCallbacks.Add(storeCallback);
        }

        public Product[] GetProducts()
        {
            return _products;
        }

        /// <summary>
        /// Each event runs its own Execute against every callback, so the event object decides how
        /// each callback is notified.
        /// </summary>
        public void BroadcastPurchaseEvent(PurchasingEvent pe)
        {
            foreach (var callback in _storeCallbacks)
            {
                pe.Execute(callback);
            }
        }

        public void SetProducts(Product[] prods)
        {
            _products = prods;
        }

        public void RestorePurchases()
        {
            _storeAdapter.RestorePurchases();
        }
    }
    public class UnityStoreAdapter : IStoreListener, IStoreAdapter
    {
        /// <summary>
        /// Static, so every adapter sees the same controller and extension provider once
        /// initialization has succeeded.
        /// </summary>
        private static IStoreController _storeController;
        private static IExtensionProvider _storeExtensionProvider;
        private StoreManager _storeManager;

        public UnityStoreAdapter(StoreManager storeManager)
        {
            // Initialization is started only while no controller has been stored yet.
            if (_storeController == null)
            {
                _storeManager = storeManager;
                InitializePurchasing();
            }
        }

        public void InitializePurchasing()
        {
            if (IsInitialized())
            {
                return;
            }

            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var entry in _storeManager.StoreProductDatas)
            {
                // Each product is registered under its id with its configured product type.
                builder.AddProduct(entry.Key, entry.Value._type);
            }

            // Asynchronous: the result arrives later through OnInitialized or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }

        private bool IsInitialized()
        {
            // Both references are set together in OnInitialized, so both being non-null marks
            // success.
            return _storeController != null && _storeExtensionProvider != null;
        }

        public void MakePurchase(string productId)
        {
            if (IsInitialized())
            {
                Product product = _storeController.products.WithID(productId);
                // Listeners get PURCHASING before the store flow starts; an unknown or unavailable
                // product gives NOT_FOUND_ID instead.
                if (product != null && product.availableToPurchase)
                {
                    PePurchasing pe = new PePurchasing();
                    pe.Status = PurchasingStatus.PURCHASING;
                    _storeManager.BroadcastPurchaseEvent(pe);
                    _storeController.InitiatePurchase(product);
                }
                else
                {
                    PePurchasing pe = new PePurchasing();
                    pe.Status = PurchasingStatus.NOT_FOUND_ID;
                    _storeManager.BroadcastPurchaseEvent(pe);
                }
            }
            else
            {
                PePurchasing pe = new PePurchasing();
                pe.Status = PurchasingStatus.NOT_INITIALIZED;
                _storeManager.BroadcastPurchaseEvent(pe);
            }
        }

        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                PePurchasing pe = new PePurchasing();
                pe.Status = PurchasingStatus.NOT_INITIALIZED;
                _storeManager.BroadcastPurchaseEvent(pe);
                return;
            }

            // Transactions are restored through the Apple extension on iPhone and macOS players
            // only; on any other platform UNSUPPORTED_PLATFORM is sent.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");
                PeRestore pe = new PeRestore();
                pe.Status = RestorePurchaseStatus.START;
                _storeManager.BroadcastPurchaseEvent(pe);

                var apple = _storeExtensionProvider.GetExtension<IAppleExtensions>();
                // The callback runs later and sends SUCCESS or FAILED from its result flag, after
                // START has already gone out.
                apple.RestoreTransactions((result) =>
                {
                    PeRestore peResult = new PeRestore();
                    peResult.Status = result ? RestorePurchaseStatus.SUCCESS : RestorePurchaseStatus.FAILED;
                    _storeManager.BroadcastPurchaseEvent(peResult);
                    Debug.Log("RestorePurchases continuing: " + result +
                              ". If no further messages, no purchases available to restore.");
                });
            }
            else
            {

                PeRestore pe = new PeRestore();
                pe.Status = RestorePurchaseStatus.UNSUPPORTED_PLATFORM;
                _storeManager.BroadcastPurchaseEvent(pe);
            }
        }

        /// <summary>
        /// Called by Unity IAP on success; after this IsInitialized is true and GetProducts returns
        /// the full store product list.
        /// </summary>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _storeController = controller;
            _storeExtensionProvider = extensions;

            PePrePurchasePass prePurchasePass = new PePrePurchasePass();
            prePurchasePass.IAPProducts = _storeController.products.all;
            _storeManager.SetProducts(_storeController.products.all);
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            PePrePurchaseFail prePurchaseFail = new PePrePurchaseFail();
            prePurchaseFail.InitFailReason = error;
            _storeManager.BroadcastPurchaseEvent(prePurchaseFail);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            PePostPurchaseSuccess pe = new PePostPurchaseSuccess();
            // IAPProduct is null when the purchased id is not in the configured data, while
            // PurchaseId is always set.
            pe.IAPProduct = _storeManager.StoreProductDatas.ContainsKey(args.purchasedProduct.definition.id)
                ? args.purchasedProduct
                : null;
            pe.PurchaseId = args.purchasedProduct.definition.id;
            _storeManager.BroadcastPurchaseEvent(pe);
            // Complete tells Unity IAP the purchase is finished once listeners have been notified,
            // so it is not held as pending.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // Only the reason is passed on, not the product.
            PePostPurchaseFailure pe = new PePostPurchaseFailure();
            pe.FailureReason = failureReason;
            _storeManager.BroadcastPurchaseEvent(pe);
        }
    }
}
