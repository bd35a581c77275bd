/*
 * Serializable save model for carried items. InventoryData holds the list, and each
 * InventoryUnitData names the item, its sprite, its display size and its text id.
 */
using System;
using System.Collections.Generic;
namespace Norvelix
{
    [Serializable]
    public struct InventoryUnitData
    {
        public string m_inventoryId;
        public string m_spriteName;
        public Vec2 m_size;
        public string m_textId;

        /// <summary>
        /// Entry with only an id: empty sprite name and text id, and a zero size.
        /// </summary>
        public InventoryUnitData(string inventoryId)
        {
            m_inventoryId = inventoryId;
            m_spriteName = string.Empty;
            m_size = new Vec2(0f, 0f);
            m_textId = string.Empty;
        }

        /// <summary>
        /// In this constructor the sprite name comes first, before the id, and the size defaults to
        /// 85 by 85.
        /// </summary>
        public InventoryUnitData(string spriteName, string inventoryId, string textId)
        {
            m_spriteName = spriteName;
            m_inventoryId = inventoryId;
            m_size = new Vec2(85f, 85f);
            m_textId = textId;
        }

        public InventoryUnitData(string spriteName, string inventoryId, Vec2 size, string textId)
        {
            m_spriteName = spriteName;
            m_inventoryId = inventoryId;
            m_size = size;
            m_textId = textId;
        }
    }

    [Serializable]
    public class InventoryData
    {
        public List<InventoryUnitData> m_inventories;

        public InventoryData()
        {
            m_inventories = new List<InventoryUnitData>();
        }
    }
}
