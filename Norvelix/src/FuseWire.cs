/*
 * Stretches and rotates a UI wire from its own anchored position to the second swapped unit's
 * position. It acts only when a swap notice carries this wire's listener index.
 */
using UnityEngine;
using Norvelix;

public class FuseWire : MonoBehaviour, ICommonSwapProcessorListener<SwapUnitData>
{
    public int m_listenerIdx;
    public RectTransform m_rectTransform;
    public float m_angleOffset;

    public void OnObserveSwapTo(SwapUnitData unit1, SwapUnitData unit2, int idx)
    {
        if (idx == m_listenerIdx)
        {
            // Width is the straight-line distance, so from (0,0) to (3,4) the width becomes 5;
            // unit1 is not used.
            m_rectTransform.SetWidth(Vector2.Distance(m_rectTransform.anchoredPosition, unit2.m_pos));
            m_rectTransform.SetRotation(MathExtensions.AngleBetween(unit2.m_pos.x - m_rectTransform.anchoredPosition.x, unit2.m_pos.y - m_rectTransform.anchoredPosition.y, m_angleOffset));
        }
    }
}
