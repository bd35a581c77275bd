/*
 * One hole of the peg board. It knows its row and column, whether it holds a peg and whether it is
 * picked. It plays matching transitions on its ITransitionable and forwards taps to the PegBoard.
 * Its swap data carries only the empty flag, so swapping two units exchanges their occupancy.
 */
using UnityEngine;

namespace Norvelix
{
    public struct PegSwapData
    {
        public bool m_isEmpty;
        public PegSwapData(bool isEmpty) { m_isEmpty = isEmpty; }
    }
    public class PegUnit : MonoBehaviour, IToggleableUnit, ISwappablePuzzleUnit<PegSwapData>
    {
        public int Row { get; private set; }
        public int Col { get; private set; }
        public bool m_isEmptyAtStart;
        private PegBoard m_pegBoard;
        private TapController m_tapController;
        private ITransitionable m_transitionable;
        private bool m_isSelected;
        private bool m_isEmpty;

        public void Setup(PegBoard pegBoard, int r, int c)
        {
            Row = r;
            Col = c;
            m_pegBoard = pegBoard;
            m_tapController = new TapController(gameObject);
            m_tapController.AddTapEvent(OnTap);
            // Fetched here, so SetEmpty and SetToggle need Setup to have run first.
            m_transitionable = GetComponent<ITransitionable>();
            SetEmpty(m_isEmptyAtStart);
        }

        public bool IsEmpty()
        {
            return m_isEmpty;
        }

        public void SetEmpty(bool flag)
        {
            // Transitions play only when the state changes. Since m_isEmpty starts false, a unit
            // that starts filled plays none at setup.
            if (m_isEmpty != flag)
            {
                m_isEmpty = flag;
                m_transitionable.SetPlay(flag ? "OnInactive" : "OnActive"); 
            }
        }

        public void Reset()
        {
           SetEmpty(m_isEmptyAtStart);
        }
        private void OnTap(UnityEngine.EventSystems.BaseEventData baseEvent)
        {
            m_pegBoard.Process(this);
        }

        public PegSwapData GetCurSwap()
        {
            return new PegSwapData(m_isEmpty);
        }

        public void Swap(PegSwapData pegData)
        {
            SetEmpty(pegData.m_isEmpty);
        }
        public void SetToggle()
        {
            // Each call flips the selection, so a second toggle on the same unit unselects it.
            m_isSelected = !m_isSelected;
            m_transitionable.SetPlay(m_isSelected ? "OnSelect" : "OnUnselect");
        }

        public bool ToggleFlag()
        {
            return m_isSelected;
        }
    }

}
