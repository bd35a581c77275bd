/*
 * A swipeable image that turns with the swipe and reports each change to an IRotationalProcessor
 * and to any IRotateSwipeListener found on m_listenerObjs. In absolute mode the image faces the
 * swipe angle. In incremental mode it adds the angle swept since the previous event. m_curRotation
 * is what processors read through GetRotation; SetRotation, swiping and the end of AnimateRotation
 * update it. While m_rotateDisabled is set, swiping updates and the end-of-swipe report are
 * skipped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using GarsaVio;

namespace Norvelix {
  [RequireComponent(typeof(SwipeableObject))]
  public class RotateOnSwipeUnit : MonoBehaviour, ISwipeListener {
    IRotationalProcessor m_processor;
    public Image m_image;
    public List<GameObject> m_listenerObjs = new List<GameObject>();
    List<IRotateSwipeListener> m_listeners = new List<IRotateSwipeListener>();
    float m_curRotation;
    ImageUtil m_imageUtil;
    bool m_rotateDisabled;
    public float m_angleOffset;
    public SfxComponent m_sfxComponent;
    public bool m_isIncrementalDegree;
    float m_originSwipeDegree;

    public void DisableRotation(bool flag) {
      m_rotateDisabled = flag;
    }

    public void AnimateRotation(float rotation) {
      // Input is blocked for the 0.1 second tween, and m_curRotation changes only on completion,
      // so GetRotation returns the old angle until then.
      m_rotateDisabled = true;
      MathExtensions.ClampAngle(rotation, 0, 360);
      m_image.rectTransform.DORotate(new Vector3(0, 0, rotation), 0.1f, RotateMode.Fast).SetEase(Ease.InExpo).OnComplete(() => {
        m_curRotation = rotation;
        m_rotateDisabled = false;
      });
    }

    public void SetRotation(float rotation) {
      m_curRotation = rotation;
      m_imageUtil.SetRotation(rotation);
    }

    public float GetRotation() {
      return m_curRotation;
    }

    public void Setup(IRotationalProcessor processor, PuzzleEntity puzzleEntity) {
      m_processor = processor;
      m_imageUtil = new ImageUtil(m_image);

      // Starts from the image's existing rotation, so an angle set in the scene is the initial
      // state.
      m_curRotation = m_imageUtil.GetRotation();

      if (null != m_sfxComponent) {
        m_sfxComponent.Setup(puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<AudioManager>());
      }

      for (int i = 0; i < m_listenerObjs.Count; i++) {
        var listener = m_listenerObjs[i].GetComponent<IRotateSwipeListener>();
        if (listener != null) {
          m_listeners.Add(listener);
        }
      }
    }

    public void EnabledRotation(bool flag) {
      m_rotateDisabled = !flag;
    }

    public void OnStartSwipe(SwipeMovement swipeMov, Vector2 deltaPos) {
      if (!m_rotateDisabled && null != m_sfxComponent) {
        m_sfxComponent.Play();
      }
      // Recorded even while rotation is disabled.
      m_originSwipeDegree = MathExtensions.AngleBetween(deltaPos.x, deltaPos.y, m_angleOffset);
    }

    public void OnHoldSwipe(SwipeMovement swipeMov) {

    }

    public void OnSwiping(SwipeMovement swipeMov, Vector2 deltaPos) {
      if (m_rotateDisabled) {
        return;
      }

      float prevRotation = m_curRotation;
      if (m_isIncrementalDegree) {
        float newSwipeDegress = MathExtensions.AngleBetween(deltaPos.x, deltaPos.y, m_angleOffset);
        // Only the change since the previous event is added, and the base moves forward. A base of
        // 30 and a new angle of 45 add 15, and the base becomes 45.
        float angleDiffFromOrigin = newSwipeDegress - m_originSwipeDegree;
        m_originSwipeDegree = newSwipeDegress;
        m_curRotation = MathExtensions.ClampAngle(prevRotation + angleDiffFromOrigin, 0, 360);
      } else {
        m_curRotation = MathExtensions.AngleBetween(deltaPos.x, deltaPos.y, m_angleOffset);
      }

      m_imageUtil.SetRotation(m_curRotation);
      // DeltaAngle gives the shortest signed turn from the new angle back to the previous one, so
      // it is the negative of the turn. Going from 10 to 20 reports -10, and from 350 to 10
      // reports -20.
      m_processor.ProcessRotating(this, Mathf.DeltaAngle(m_curRotation, prevRotation));

      for (int i = 0; i < m_listeners.Count; i++) {
        // Listeners receive the new and previous absolute angles after the image has been set.
        m_listeners[i].OnRotateSwipe(m_curRotation, prevRotation);
      }
    }

    public void OnEndSwipe(SwipeMovement swipeMov) {
      // A disabled unit sends no ProcessEndRotate, so no snapping, progress check or solve test
      // follows.
      if (m_rotateDisabled) {
        return;
      }
      m_processor.ProcessEndRotate(this);
    }
  }
}
