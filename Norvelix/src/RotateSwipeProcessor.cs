/*
 * A stage checker for a group of rotation units. When a swipe ends, it optionally snaps the unit
 * to one of m_totalRotation evenly spaced angles, then compares each unit's angle with the current
 * stage's targets. A match advances the local stage, can animate every unit back to 0 for the next
 * stage, and plays a sound. Matched or not, the result goes to the shared progress checker. Setup
 * must run before any swipe so the checkers and the snap list exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Norvelix {
  public class RotateSwipeProcessor : MonoBehaviour, IRotationalProcessor {
    /// <summary>
    /// The allowed error in degrees for unsnapped units. A target of 90 accepts anything from 70
    /// through 110.
    /// </summary>
    const float m_leeway = 20;
    public List<RotateOnSwipeUnit> m_rotateUnits = new List<RotateOnSwipeUnit>();
    public List<RotateCondition> m_rotateConditions = new List<RotateCondition>();
    public int m_totalRotation;
    public bool m_shouldAnimateOnNext;
    public bool m_isSnappable;
    public SfxComponent m_sfxCorrect;
    IPuzzleChecker m_puzzleChecker;
    IPuzzleProgressChecker m_progressChecker;
    List<float> m_snaps = new List<float>();
    int m_curProgress;

    void SetNextProgress() {
      if (m_shouldAnimateOnNext) {
        for (int i = 0; i < m_rotateUnits.Count; i++) {
          m_rotateUnits[i].AnimateRotation(0);
        }
      }
    }

    void CheckProgress() {
      bool isCorrect = true;
      List<float> stageTarget = m_rotateConditions[m_curProgress].m_rotations;
      for (int i = 0; i < stageTarget.Count; i++) {
        // Targets beyond the number of units are skipped and count as matched. Units beyond the
        // number of targets are never checked.
        if (i < m_rotateUnits.Count) {
          if (m_isSnappable) {
            // Snapped angles come straight from m_snaps, so a near-exact comparison is enough.
            if (!Mathf.Approximately(m_rotateUnits[i].GetRotation(), stageTarget[i])) {
              isCorrect = false;
              break;
            }
          } else {
            float curAngle = MathExtensions.ClampAngle(m_rotateUnits[i].GetRotation(), 0, 360);
            // Normalizing first and then using DeltaAngle means a unit at 350 counts as 20 away
            // from a target of 10.
            float diffAngle = Mathf.Abs(Mathf.DeltaAngle(curAngle, stageTarget[i]));
            
            if (diffAngle > m_leeway) {
              isCorrect = false;
              break;
            }
          }
        }
      }

      if (isCorrect) {
        m_curProgress += 1;
        // No reset animation runs after the last stage.
        if (m_curProgress < m_rotateConditions.Count) {
          SetNextProgress();
        }
        if (null != m_sfxCorrect) {
          m_sfxCorrect.Play();
        }
      }
      // Reported after every end of a swipe, whether the stage matched or not.
      m_progressChecker.CheckSegment(isCorrect, true, false);
    }

    public void Setup(IPuzzleChecker puzzleChecker, IPuzzleProgressChecker progressChecker, PuzzleEntity puzzleEntity) {
      m_puzzleChecker = puzzleChecker;
      m_progressChecker = progressChecker;

      for (int i = 0; i < m_rotateUnits.Count; i++) {
        m_rotateUnits[i].Setup(this, puzzleEntity);
      }

      // With m_totalRotation 8, the snaps are 0, 45, 90 and so on up to 315.
      float interval = 360f / m_totalRotation;
      for (int i = 0; i < m_totalRotation; i++) {
        m_snaps.Add(interval * i);
      }

      if (null != m_sfxCorrect) {
        m_sfxCorrect.Setup(puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<AudioManager>());
      }
    }

    public void ProcessRotating(RotateOnSwipeUnit rotateUnit, float deltaRot) {
      
    }

    public void ProcessEndRotate(RotateOnSwipeUnit rotateUnit) {
      // Checked before snapping, so a blocked swipe leaves the unit's angle unsnapped.
      if (!m_puzzleChecker.CanPlay()) {
        return;
      }

      if (m_isSnappable) {
        float curRot = rotateUnit.GetRotation();
        // 360 is not a snap point, so angles past the last half step snap to 0. With eight steps,
        // 350 snaps to 0 rather than 315.
        curRot = curRot > 360 - 180f / m_totalRotation ? 0 : curRot;
        float nearestRot = MathExtensions.GetNearestPoint(curRot, m_snaps);
        rotateUnit.SetRotation(nearestRot);
      }
      CheckProgress();
    }

    public void ResetProgress() {
      m_curProgress = 0;
    }

    public void DisableAll() {
      for (int i = 0; i < m_rotateUnits.Count; i++) {
        m_rotateUnits[i].DisableRotation(true);
      }
    }
  }
}
