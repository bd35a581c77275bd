/*
 * A draggable unit that sits at one of two stored positions, its start or m_destPos, and boards or
 * leaves the raft when a drag ends. Its offset doubles as the solve check: an offset of -1 counts
 * as solved. Setup must run before SetPos, Reset or any drag, because they all use CommonData and
 * the position list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using GarsaVio;

namespace Norvelix {
  public class LionGazelleUnit : MonoBehaviour, IDragListener, IPuzzleSolveCondition {
    public LionGazelleData CommonData;
    public Vector2 m_destPos;
    public int m_unitType; // 0 = Lions, 1 = gazelle
    PuzzleLionGazelle m_processor;
    List<Vector2> m_positions = new List<Vector2>();
    public SfxComponent m_sfxMove;

    public bool HasSolved() {
      // Reset sets the offset to 1 and ForceSolve sets it to -1.
      return CommonData.OffsetPos == -1;
    }

    public void ForceSolve() {
      SetPos(1);
      CommonData.OffsetPos = -1;
    }

    public void Setup(PuzzleLionGazelle processor, PuzzleEntity puzzleEnt) {
      m_processor = processor;
      CommonData = new LionGazelleData(GetComponent<RectTransform>(), 1);
      m_positions.Add(CommonData.RTransform.anchoredPosition);
      m_positions.Add(m_destPos);

      if (null != m_sfxMove) {
        m_sfxMove.Setup(puzzleEnt.GetGameStarter().GetGameEngine().GetSystem<AudioManager>());
      }
    }

    // Set position according to origin peek (0) and dest peek (1)
    public void SetPos(int idx) {
      // Clamped to 0..1 once Setup has added both positions, so any out-of-range index lands on a
      // valid entry.
      idx = Mathf.Clamp(idx, 0, m_positions.Count -1);
      CommonData.SetPos(m_positions[idx]);

      if (null != m_sfxMove) {
        m_sfxMove.Play();
      }
    }

    public void Reset() {
      if (null != CommonData) {
        CommonData.OffsetPos = 1;
        SetPos(0);
      }
    }

    void RemoveFromRaft(int offsetIdx) {
      // The removal result is ignored, so a unit that was never aboard is simply repositioned.
      m_processor.Raft.RemovePassenger(this);
      SetPos(offsetIdx);
    }

    public void OnDrag(Vector2 dragPos) {
    }

    public void OnDragStart(Vector2 dragPos) {
    }

    public void OnDragEnd(Vector2 dragPos) {
      // Offset 1 maps to index 0 and offset -1 to index 1: 1 * -1 = -1 clamps to 0, and -1 * -1 =
      // 1 stays 1.
      int offsetIdx = Mathf.Clamp(CommonData.OffsetPos * -1, 0, 1);

      // A unit on the other side from the raft, or any unit when the raft already holds two, goes
      // back to its stored spot. This includes a unit already aboard.
      if (CommonData.OffsetPos != m_processor.Raft.CommonData.OffsetPos || !m_processor.Raft.CanAddPassenger()) {
        RemoveFromRaft(offsetIdx);
        return;
      }

      // The unit boards only if its rect overlaps the raft's rect at its current position.
      // Otherwise it drops off the raft.
      bool willIntersect = CommonData.RTransform.WillIntersect(m_processor.Raft.CommonData.RTransform, CommonData.RTransform.anchoredPosition);

      if (willIntersect) {
        m_processor.Raft.AddPassenger(this);
      } else {
        RemoveFromRaft(offsetIdx);
      }
    }
  }
}
