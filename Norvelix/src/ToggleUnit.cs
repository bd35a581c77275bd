/*
 * One tappable cell of a toggle puzzle. It forwards taps to its PuzzleToggleable, keeps its
 * selected state in ToggleableLogic, and counts as solved when that state equals m_shouldSelected.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace Norvelix
{
	public class ToggleUnit : MonoBehaviour, IPuzzleSolveCondition, IToggleableUnit
	{
        public bool m_shouldSelected;
        private ToggleableLogic m_logic;
        private TapController m_tapController;
        private PuzzleToggleable m_processor;

        /// <summary>
        /// Must run before any other member is used, since it creates the logic and the tap
        /// handler.
        /// </summary>
        public void Setup(PuzzleToggleable processor) 
        {
            m_processor = processor;
            m_logic = new ToggleableLogic (gameObject);
            m_tapController = new TapController(gameObject);
            m_tapController.AddTapEvent (OnTap);
        }

        private void OnTap(BaseEventData baseEvent) 
        {
            // The puzzle may refuse the tap, for example while the checker blocks play.
            m_processor.Process (this);
        }

        #region IPuzzleSolveCondition implementation
        public bool HasSolved ()
        {
            return m_shouldSelected == m_logic.IsSelected;
        }

        public void ForceSolve ()
        {
            m_logic.SetSelected (m_shouldSelected);
        }
		#endregion

		#region IToggleableUnit implementation
		public void SetToggle ()
		{
            m_logic.SetToggle ();
		}

		#endregion

        public bool ToggleFlag ()
        {
            return m_logic.IsSelected;
        }
		
	}
}
