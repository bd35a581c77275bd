/*
 * Store button that shows a product's localized title, price and description in upper case and
 * starts a purchase through the store manager when pressed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StoreItemButton : MonoBehaviour
{
    public Text m_titleText;
    public Text m_priceText;
    public Text m_descriptionText;

    public Product m_product;

    private LAStoreManager m_storeManager;

    public void OnPurchaseProduct()
    {
        if(null != m_storeManager)
        {
            print("purchasing the product");
            // The product id is always GameConstants.IAP_UNLOCK_ALL, whatever m_product holds.
            m_storeManager.PurchaseProduct(GameConstants.IAP_UNLOCK_ALL);
        }
    }

    public void Setup(LAStoreManager storeManager, Product prod)
    {
        // Only the first store manager passed in is kept.
        if(null == m_storeManager)
        {
            m_storeManager = storeManager;
        }

        // A null product leaves the texts as they were, but the store manager has already been
        // kept.
        if(null == prod)
        {
            print("product is null, set the desc to the default value instead");
            return;
        }

        m_product = prod;
        m_titleText.text = prod.metadata.localizedTitle.ToUpper();
        m_priceText.text = prod.metadata.localizedPriceString.ToUpper();
        m_descriptionText.text = prod.metadata.localizedDescription.ToUpper();
    }
}
