/*
 * Button that toggles the inventory panel and swaps its own sprite to match: index 1 while the
 * panel is shown and 0 while it is hidden, resized to the sprite's native size. Setup must run
 * before any tap.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Norvelix
{
    public class InventoryTrigger : UnityEngine.MonoBehaviour
    {
        private InventoryController m_inventoryController;
        private TapController m_tapController;
        public Image m_image;
        public List<Sprite> m_sprites = new List<Sprite>();

        public void Setup(InventoryController inventCont)
        {
            m_inventoryController = inventCont;
            m_tapController = new TapController(gameObject);
            m_tapController.AddTapEvent(OnTap);
        }

        public void Toggle(bool flag)
        {
            int idx = flag == true ? 1 : 0;
            m_image.sprite = m_sprites[idx];
            m_image.SetNativeSize();
        }

        public void OnTap(BaseEventData baseEvent)
        {
            // ToggleInventory already calls Toggle through the view's SetVisible, so the same
            // sprite is set twice.
            int idx = m_inventoryController.ToggleInventory() == true ? 1 : 0;
            m_image.sprite = m_sprites[idx];
            m_image.SetNativeSize();
        }
    }
}
