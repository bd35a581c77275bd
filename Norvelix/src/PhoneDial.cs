/*
 * A dial button that forwards taps and finished swipes to PuzzlePhone.Process, which reads its
 * m_index and m_rotationAngle. Setup must run first so the processor and tap handler exist. The
 * remaining swipe callbacks do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using GarsaVio;

namespace Norvelix {
  [RequireComponent(typeof(SwipeableObject))]
  public class PhoneDial : MonoBehaviour, ISwipeListener {
    public int m_index;
    public float m_rotationAngle;
    PuzzlePhone m_processor;
    TapController m_tapController;

    void ProcessInput() {
      m_processor.Process(this);
    }

    public void Setup(PuzzlePhone processor) {
      m_processor = processor;
      m_tapController = new TapController(gameObject);
      m_tapController.AddTapEvent(OnTap);
    }

    void OnTap(BaseEventData baseEvent) {
      ProcessInput();
    }

    public void OnStartSwipe(SwipeMovement swipeMov, Vector2 deltaPos) {
    }

    public void OnSwiping(SwipeMovement swipeMov, Vector2 deltaPos) {
    }

    public void OnEndSwipe(SwipeMovement swipeMov) {
      ProcessInput();
    }

    public void OnHoldSwipe(SwipeMovement swipeMov) {
    }
  }
}
