/*
 * Tappable image in an unordered swap puzzle. Setup builds the unit's slot from the group and
 * index in m_checkerData, the current position and rotation, and the parent. Taps are forwarded to
 * the processor. Swap takes on another slot, reparenting the unit and placing it. Id stays the
 * unit's identity while its group and index change with each swap.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Norvelix
{
    [RequireComponent(typeof(Image))]
    public class UnorderedSwapUnit : MonoBehaviour, ISwappablePuzzleUnit<UnorderedSwapUnitData>, IToggleableUnit
    {
        public SwapCheckerData m_checkerData;

        private UnorderedSwapUnitData m_unitData;
        private ToggleableLogic m_toggleLogic;
        private TapController m_tapController;
        private Image m_image;
        private ISwapProcessor<UnorderedSwapUnit> m_processor;

        public void Setup(ISwapProcessor<UnorderedSwapUnit> processor)
        {
            m_processor = processor;

            m_image = GetComponent<Image>();
            m_unitData = new UnorderedSwapUnitData(m_checkerData.Group, m_checkerData.IdxInGroup, m_image.rectTransform.anchoredPosition, m_image.rectTransform.eulerAngles, transform.parent);

            m_toggleLogic = new ToggleableLogic(gameObject);
            m_tapController = new TapController(gameObject);
            m_tapController.AddTapEvent(OnTap);
        }

        public SwapCheckerData GetSwapCheckerData()
        {
            // Id comes from the serialized data, which never changes. Group and index come from
            // the current slot, so they reflect every swap.
            return new SwapCheckerData(m_checkerData.Id, m_unitData.m_group, m_unitData.m_idx);
        }

        private void OnTap(BaseEventData baseEvent)
        {
            m_processor.Process(this);
        }

        public UnorderedSwapUnitData GetCurSwap()
        {
            return m_unitData;
        }

        public void Swap(UnorderedSwapUnitData swapData)
        {
            m_unitData = swapData;
            // The parent is changed before the position and rotation are applied, so those values
            // are set under the new parent.
            transform.SetParent(swapData.m_parent);
            m_image.rectTransform.SetPos(m_unitData.m_pos);
            m_image.rectTransform.SetRotation(m_unitData.m_rotation);
        }

        public void SetToggle()
        {
            m_toggleLogic.SetToggle();
        }

        public bool ToggleFlag()
        {
            return m_toggleLogic.IsSelected;
        }
    }
}
