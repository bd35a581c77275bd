/*
 * Shows or hides the store window and wires its first button to the product at index 0 of
 * LAStoreManager.
 */
using System.Collections.Generic;
using UnityEngine;
using Norvelix;
using UnityEngine.UI;

public class LAStoreWindow : MonoBehaviour
{
    public List<StoreItemButton> m_storeButtons = new List<StoreItemButton>();

    public void Setup(LAStoreManager storeManager)
    {
        // Needs at least one entry in m_storeButtons; no other button is set up.
        m_storeButtons[0].Setup(storeManager, storeManager.GetProductAt(0));
    }

    public void SetShow(bool flag)
    {
        this.gameObject.SetActive(flag);
    }

    public void Show()
    {
        SetShow(true);
    }

    public void Hide()
    {
        SetShow(false);
    }
}
