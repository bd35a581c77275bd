/*
 * One slot in an inventory bar. It shows an item sprite, marks selection with a border and reports
 * selection changes to the InventoryView. A slot with no sprite counts as empty and ignores
 * selection.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Norvelix
{
    public class InventoryItem : UnityEngine.MonoBehaviour, IInventoryItem
    {
        private InventoryView m_inventoryView;
        public Image m_border;
        public Image m_content;
        private string m_inventoryId;
        private string m_textId;

        void Awake()
        {
            m_border.enabled = false;
        }

        public void SetInventoryView(InventoryView inventoryView)
        {
            m_inventoryView = inventoryView;
        }

        public void ClearSelection()
        {
            m_border.enabled = false;
        }

        /// <summary>
        /// Tapping the selected slot deselects it, and tapping any other slot selects that one.
        /// </summary>
        public void OnSelect()
        {
            if(GetContent() == null)
            {
                return;
            }
            if(m_border.enabled == true)
            {
                m_border.enabled = false;
                m_inventoryView.ClearSelection();
            }
            else
            {
                // The view clears selection on every bar before recording this one, so the border
                // is turned on only after that call.
                m_inventoryView.SetSelectedInventory(m_inventoryId, m_textId);
                m_border.enabled = true;
            }
        }

        public void SetContent(Sprite sprite, Vec2 size, bool isNewEntry = false)
        {
            m_content.sprite = sprite;
            m_content.rectTransform.SetSize(new Vector2(size.m_x, size.m_y));
            // A null sprite hides the image, which also makes OnSelect treat the slot as empty.
            m_content.enabled = sprite == null ? false : true;

            if(isNewEntry == true)
            {
                // A scale punch of 0.3 over 0.3 seconds that marks a newly added item.
                m_content.rectTransform.DOPunchScale(Vector3.one * 0.3f, 0.3f, 5, 0.5f);
            }
        }

        public Sprite GetContent()
        {
            return m_content.sprite;
        }

        public void SetInventoryId(string inventoryId)
        {
            m_inventoryId = inventoryId;
        }

        public string GetInventoryId()
        {
            return m_inventoryId;
        }

        public void SetTextId(string textId)
        {
            m_textId = textId;
        }
    }
}
