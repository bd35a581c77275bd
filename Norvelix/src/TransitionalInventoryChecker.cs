/*
 * Lets the selected inventory item decide whether a transitional unit steps forward or back.
 */
using UnityEngine;

namespace Norvelix {
    public class TransitionalInventoryChecker : MonoBehaviour {
        public string m_shouldNextId;
        public string m_shouldPrevId;
        private InventoryController m_inventoryController;

        public void Setup(PuzzleEntity puzzleEntity) {
            m_inventoryController = puzzleEntity.GetGameStarter().GetController<InventoryController>();
        }

        /// <summary>
        /// Both checks run, so an item matching neither id does nothing, and one matching both
        /// steps forward and then back.
        /// </summary>
        public void CheckInventory(ITransitionalUnit unit) {
            if (m_inventoryController.GetSelectedInventory() == m_shouldNextId) {
                unit.SetNextTransition();
            }
            
            if (m_inventoryController.GetSelectedInventory() == m_shouldPrevId) {
                unit.SetPreviousTransition();
            }
        }
    }
}
