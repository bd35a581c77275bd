/*
 * Tappable image in a swap puzzle. Setup records the unit's index, anchored position and rotation
 * as its slot data, and taps are forwarded to the processor. Swap takes on another unit's slot
 * data and moves the image there. HasSolved checks whether the index the unit now carries is one
 * of its allowed indices.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Norvelix
{
    [RequireComponent(typeof(Image))]
    public class SwapUnit : MonoBehaviour, ISwappablePuzzleUnit<SwapUnitData>, IPuzzleSolveCondition, IToggleableUnit
    {
        /// <summary>
        /// If the list is empty, or holds only -1, the unit counts as solved wherever it sits.
        /// CommonSwapProcessor also refuses an empty-list unit as a first pick.
        /// </summary>
        public List<int> m_correctOrders = new List<int>();
        [SerializeField] public bool m_shouldSwapRotation;

        private Image m_image;
        private ISwapProcessor<SwapUnit> m_processor;
        private SwapUnitData m_swapData;
        private TapController m_tapController;
        private ITransitionable m_transitionable;
        private ToggleableLogic m_toggleLogic;

        /// <summary>
        /// Fixed at Setup. m_swapData.m_index, by contrast, travels with each swap.
        /// </summary>
        public int OriginIdx { get; private set; }

        public void Setup(ISwapProcessor<SwapUnit> processor, int index, PuzzleEntity puzzleEntity)
        {
            m_image = GetComponent<Image>();
            m_tapController = new TapController(gameObject);
            m_tapController.AddTapEvent(OnTap);

            m_processor = processor;
            // Captures this unit's own slot before any shuffle moves it. Swaps later carry this
            // value to other units.
            m_swapData = new SwapUnitData(index, m_image.rectTransform.anchoredPosition, m_image.rectTransform.eulerAngles);

            m_transitionable = GetComponent<ITransitionable>();
            if (m_transitionable == null)
            {
                Debug.LogError(gameObject.name + " cant find ITransitionable component!");
            }

            m_toggleLogic = new ToggleableLogic(gameObject);
            OriginIdx = index;
        }

        public bool HasSolved()
        {
            if (m_correctOrders.Count == 0) return true;
            // Example: with m_correctOrders {2, 5}, the unit is solved when it holds index 2 or
            // index 5.
            if (m_correctOrders.Count == 1 && m_correctOrders[0] == -1) return true;

            for (int i = 0; i < m_correctOrders.Count; i++)
            {
                if (m_correctOrders[i] == m_swapData.m_index)
                {
                    return true;
                }
            }

            return false;
        }

        public void ForceSolve()
        {
            if (m_correctOrders.Count > 0)
            {
                // Only the index is changed, to the first allowed value. The image is not moved.
                m_swapData.m_index = m_correctOrders[0];
            }
        }

        public SwapUnitData GetCurSwap()
        {
            return m_swapData;
        }

        public void Swap(SwapUnitData swapData)
        {
            m_swapData = swapData;
            m_image.rectTransform.anchoredPosition = m_swapData.m_pos;

            // The index and position are always taken on, but the rotation only when this flag is
            // set.
            if (m_shouldSwapRotation)
            {
                m_image.rectTransform.eulerAngles = m_swapData.m_rotation;
            }
        }

        public void SetToggle()
        {
            m_toggleLogic.SetToggle();
        }

        public bool ToggleFlag()
        {
            return m_toggleLogic.IsSelected;
        }

        private void OnTap(BaseEventData baseEvent)
        {
            m_processor.Process(this);
        }
    }

}
