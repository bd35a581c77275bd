/*
 * Mirrors a swipe unit's rotation onto another RectTransform and ignores the previous angle.
 */
using UnityEngine;

namespace Norvelix {
  public class RotateSwipeListener : MonoBehaviour, IRotateSwipeListener {
    public RectTransform m_rectTransform;

    public void OnRotateSwipe(float rotation, float prevRotation) {
      m_rectTransform.SetRotation(rotation);
    }
  }
}
