/*
 * Holds the item ids a slot accepts, plus exceptional entries, and asks the inventory controller
 * whether the selected item matches them. Setup must supply the controller before any check, and
 * the match result is passed back unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Norvelix
{ 
    public class NeedInventoryLogic : MonoBehaviour
	{
		public List<string> m_inventoryIds = new List<string>();
        public List<ExceptionalNeedInventory> m_exceptionalInventoryIds = new List<ExceptionalNeedInventory>();

        private InventoryController m_inventoryController;
       
        public void Setup(InventoryController inventCont)
		{
            m_inventoryController = inventCont;
		}

		public string CheckSelectedInventory()
		{
            return m_inventoryController.MatchSelectedInventory(m_inventoryIds, m_exceptionalInventoryIds, false);
        }
	}
}
