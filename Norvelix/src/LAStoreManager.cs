/*
 * Runs in-app purchasing as an engine system. InitSystem caches GamePersisters, and StartSystem
 * registers a single non-consumable unlock-all product with a StoreManager, subscribes this object
 * for callbacks and sets up the store window. A successful unlock-all purchase, or any successful
 * restore, marks IapData as paid, saves and hides the window. DoesNeedPurchase reports whether the
 * free version is still active and opens the store when it is.
 */
using System.Collections.Generic;
using UnityEngine;
using Norvelix;
using UnityEngine.Purchasing;

public class LAStoreManager : MonoBehaviour, ISystem, IStoreCallback, IPostPurchaseCallback , IRestorePurchaseCallback
{
    public LAStoreWindow m_storeWindow;

    StoreManager m_storeManager;
    GamePersisters m_persisters;
    GameEngine m_gameEngine;

    public void InitSystem(GameEngine gameEngine)
    {
        m_gameEngine = gameEngine;

        m_persisters = m_gameEngine.GetSystem<GamePersisters>();
    }

    public void StartSystem()
    {
        List<StoreProductData> products = new List<StoreProductData>();
        // This is the only product in the list, so index 0 in the store window maps to it.
        products.Add(new StoreProductData(GameConstants.IAP_UNLOCK_ALL, ProductType.NonConsumable));

        // StartSystem must run before PurchaseProduct, GetProductAt or RestorePurchase, because
        // all of them use m_storeManager.
        m_storeManager = new StoreManager(products);
        m_storeManager.AddStoreCallback(this);

        m_storeWindow.Setup(this);
    }

    public void OnChangeScene(int index)
    {
    }

    public void PurchaseProduct(string productId)
    {
        m_storeManager.PurchaseProduct(productId);
    }

    #region IPostPurchaseCallback implementation

    public void OnPostPurchaseSuccess(PePostPurchaseSuccess pe)
    {
        // Any other product id is ignored.
        if (GameConstants.IAP_UNLOCK_ALL == pe.PurchaseId)
        {
            OnSaveSuccessUnlockAll();
        }
    }

    public void OnPostPurchaseFailure(PePostPurchaseFailure pe)
    {
    }

    #endregion

    public Product GetProductAt(int index)
    {
        var products = m_storeManager.GetProducts();
        // An index at or past the array length yields null; with one product, index 1 returns
        // null.
        if (products.Length > index)
        {
            return products[index];
        }

        return null;
    }

    #region IRestorePurchaseCallback implementation

    public void OnRestorePurchase(PeRestore pe)
    {
        // Any successful restore unlocks everything, without checking which product was restored.
        if (RestorePurchaseStatus.SUCCESS == pe.Status)
        {
            OnSaveSuccessUnlockAll();
        }
    }

    #endregion



    public void ShowStore(bool flag)
    {
        // Setup runs again on each show, so the button gets the product as the store reports it at
        // that moment.
        m_storeWindow.Setup(this);
        m_storeWindow.SetShow(flag);
    }


    public void RestorePurchase()
    {
        m_storeManager.RestorePurchases();
    }

    void OnSaveSuccessUnlockAll()
    {
        // The paid flag is set first, then saved, then the window is closed.
        m_persisters.GetData<IapData>().SetPaidIapVersion();
        m_persisters.SaveAll();
        m_storeWindow.Hide();
    }

    public bool DoesNeedPurchase()
    {
        IapData iapData = m_persisters.GetData<IapData>();
        // True only when IAP is on and the stored version equals IAP_FREE_VERSION; a true result
        // also opens the store.
        bool show = GameConstants.IS_IAP_ON && iapData.GetIapVersion() == IapData.IAP_FREE_VERSION;

        if (show)
        {
            ShowStore(true);
        }

        return show;
    }
}
