/*
 * Holds one row of six inventory slots. Awake gathers the slot components already under this
 * object and pads the row with empty slots made from the prefab. New items fill the first empty
 * slot in list order. Removing an item moves its slot to the end of both the list and the
 * transform's children, so filled slots stay packed at the front. Visibility goes through a
 * CanvasGroup, so the bar stays active while hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix
{
    public class InventoryBar : MonoBehaviour
    {
        public GameObject m_inventoryItemPrefab;
        public CanvasGroup m_canvasGroup;
        private InventoryView m_inventoryView;

        private int m_index;

        private List<IInventoryItem> m_inventoryItems = new List<IInventoryItem>();

        /// <summary>
        /// Target slot count; Awake creates only the difference, so a bar that already has more
        /// slot children gets no new ones.
        /// </summary>
        private int MAX_INVENTORY_ITEM = 6;

        public void SetIndex(int index)
        {
            m_index = index;
        }

        public int GetIndex()
        {
            return m_index;
        }

        void Awake()
        {
            // Expects a parent; the InventoryView found there is handed to every slot created
            // below.
            InventoryView inventoryView = transform.parent.GetComponent<InventoryView>();
            if (inventoryView)
            {
                m_inventoryView = inventoryView;
            }
            foreach (Transform child in transform)
            {
                var item = child.GetComponent<IInventoryItem>();
                if(item != null)
                {
                    m_inventoryItems.Add(item);
                }
            }

            // For example, 2 existing slot children leave 4 slots to create; a negative result
            // creates none.
            int emptySlotCount = MAX_INVENTORY_ITEM - m_inventoryItems.Count;
            for(int i = 0; i < emptySlotCount; i++)
            {
                GameObject itemObject = Instantiate(m_inventoryItemPrefab);
                // Passing false keeps the prefab's local layout instead of preserving its world
                // position under the new parent.
                itemObject.transform.SetParent(transform, false);
                var item = itemObject.GetComponent<InventoryItem>();
                if (item)
                {
                    item.SetInventoryView(m_inventoryView);
                    item.SetContent(null, new Vec2(0f, 0f), false);
                    m_inventoryItems.Add(item);
                }
            }
        }

        /// <summary>
        /// Counts only InventoryItem slots; returns true when none of them is empty, including when
        /// there are none.
        /// </summary>
        public bool IsFull()
        {
            foreach(var item in m_inventoryItems)
            {
                var inventoryItem = item as InventoryItem;
                if(inventoryItem && null == inventoryItem.GetContent())
                {
                    return false;
                }
            }

            return true;
        }

        InventoryItem GetAvailableInventoryItem()
        {
            // Scans in list order, so the earliest empty slot is chosen; null means no slot is
            // free.
            for (int i = 0; i < m_inventoryItems.Count; i++)
            {
                var item = m_inventoryItems[i] as InventoryItem;
                if (item != null && item.GetContent() == null)
                {
                    item.m_content.transform.localScale = Vector3.one;
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// When no slot is free the call has no effect and reports nothing.
        /// </summary>
        public void AddInventory(Sprite inventorySprite, InventoryUnitData inventoryData, bool isNewEntry = false)
        {
            var item = GetAvailableInventoryItem();

            if (item)
            {
                item.SetContent(inventorySprite, inventoryData.m_size, isNewEntry);
                item.SetInventoryId(inventoryData.m_inventoryId);
                item.SetTextId(inventoryData.m_textId);
            }                
        }


        /// <summary>
        /// Throws for an index outside the slots, and returns null when that slot is not an
        /// InventoryItem.
        /// </summary>
        public InventoryItem GetInventoryItemByIndex(int index)
        {
            return m_inventoryItems[index] as InventoryItem;
        }

        public InventoryItem GetInventoryItemById(string inventoryId)
        {
            foreach (var iterItem in m_inventoryItems)
            {
                var item = iterItem as InventoryItem;
                if (item != null && item.GetInventoryId() == inventoryId)
                {
                    return item;
                }
            }
            return null;
        }

        public void RemoveInventory(string inventoryId)
        {
            var item = GetInventoryItemById(inventoryId);

            if (item != null)
            {
                // Moving the slot to the last child and to the end of the list keeps visual order
                // and list order the same, so the remaining items close up and the freed slot is
                // picked last.
                item.transform.SetAsLastSibling();
                m_inventoryItems.Remove(item);
                item.SetContent(null, new Vec2(0f, 0f), false);
                m_inventoryItems.Add(item);
            }
        }

        /// <summary>
        /// Empties each slot's content in place, without moving any slot.
        /// </summary>
        public void RemoveAllInventory()
        {
            for (int i = 0; i < m_inventoryItems.Count; i++)
            {
                var item = m_inventoryItems[i] as InventoryItem;
                if(item != null)
                {
                    item.SetContent(null, new Vec2(0f, 0f), false);
                }
            }
        }

        /// <summary>
        /// Removes whatever the first slot holds, going through its id.
        /// </summary>
        public void RemoveFirstIndexInventory()
        {
            var item = m_inventoryItems[0] as InventoryItem;
            if(item)
            {
                RemoveInventory(item.GetInventoryId());
            }
        }

        /// <summary>
        /// Show and Hide set alpha and raycast blocking together, so a hidden bar is invisible and
        /// takes no taps.
        /// </summary>
        public void Show()
        {
            m_canvasGroup.alpha = 1f;
            m_canvasGroup.blocksRaycasts = true;
        }

        public void Hide()
        {
            m_canvasGroup.alpha = 0f;
            m_canvasGroup.blocksRaycasts = false;
        }

        public void ClearSelection()
        {
            foreach(var item in m_inventoryItems)
            {
                var inventoryItem = item as InventoryItem;
                if(inventoryItem)
                {
                    inventoryItem.ClearSelection();
                }
            }
        }

        public bool IsInventoryItemInBar(string inventoryId)
        {
            foreach (var item in m_inventoryItems)
            {
                var inventoryItem = item as InventoryItem;
                if (inventoryItem != null && inventoryItem.GetInventoryId() == inventoryId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when at least one InventoryItem slot holds content.
        /// </summary>
        public bool HasAtLeastOneItem()
        {
            foreach (var item in m_inventoryItems)
            {
                var inventoryItem = item as InventoryItem;
                if (inventoryItem && null != inventoryItem.GetContent())
                {
                    return true;
                }
            }

            return false;
        }
    }
}
