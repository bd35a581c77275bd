/*
 * A puzzle of units that step through states when tapped. Init sets up each ITransitionalUnit,
 * gives them to the checker as solve conditions, and readies the optional inventory checker. Each
 * unit's tap comes to ProcessTap, which either advances the unit or lets the inventory checker
 * choose next or previous from the selected item.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace Norvelix {
    [RequireComponent(typeof(PuzzleChecker))]
    public class PuzzleTransitional : MonoBehaviour, IPuzzleGenerator {
        public PuzzleGeneratorData m_puzzleGeneratorData;

        private IPuzzleChecker m_puzzleChecker;
        public TransitionalInventoryChecker m_inventoryChecker;
        public List<GameObject> m_transitionalUnitObjects = new List<GameObject>();
        private List<ITransitionalUnit> m_transitionalUnits = new List<ITransitionalUnit>();
        
        #region IPuzzleGenerator implementation
        public PuzzleGeneratorData GetPuzzleGeneratorData () 
        {
            return m_puzzleGeneratorData;
        }

        public void SetPuzzleGeneratorData(PuzzleGeneratorData data) 
        {
            m_puzzleGeneratorData = data;
        }

        public void Init (PuzzleEntity puzzleEntity)
        {
            List<IPuzzleSolveCondition> solveConditions = new List<IPuzzleSolveCondition>();
            for (int i = 0; i < m_transitionalUnitObjects.Count; i++) 
            {
                // Objects without an ITransitionalUnit are skipped. A unit that isn't also an
                // IPuzzleSolveCondition is added as null.
                ITransitionalUnit transitionalUnit = m_transitionalUnitObjects[i].GetComponent<ITransitionalUnit>();
                if (null != transitionalUnit) 
                {
                    transitionalUnit.Setup(this, puzzleEntity);
                    m_transitionalUnits.Add(transitionalUnit);
                    solveConditions.Add(transitionalUnit as IPuzzleSolveCondition);
                }
            }

            m_puzzleChecker = GetComponent<IPuzzleChecker>();
            m_puzzleChecker.Setup(puzzleEntity, this, solveConditions);

            if (null != m_inventoryChecker) {
                m_inventoryChecker.Setup(puzzleEntity);
            }
        }

        public void OnDoneInitAll ()
        {
            
        }

        public void UpdatePuzzleGenerator ()
        {
            m_puzzleChecker.UpdatePuzzleChecker();
        }

         public bool IsBusy() {
			return m_puzzleChecker.IsBusy();
		}
		#endregion

        /// <summary>
        /// Returns true whenever the tap is accepted, even if the inventory checker then moves
        /// nothing. It returns false while the checker blocks play or is busy.
        /// </summary>
        public bool ProcessTap(ITransitionalUnit transitionalUnit) 
        {
            if (m_puzzleChecker.CanPlay() 
                && !m_puzzleChecker.IsBusy()) 
            {
                if (null == m_inventoryChecker)
                {
                    transitionalUnit.SetNextTransition();                    
                    return true;
                }

                m_inventoryChecker.CheckInventory(transitionalUnit);    
                    
                
                return true;
            }

            return false;
        }

    }
}
