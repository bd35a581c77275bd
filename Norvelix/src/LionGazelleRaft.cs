/*
 * A raft for the lion and gazelle crossing puzzle that carries one or two units between two sides.
 * Units board through AddPassenger and are placed on the raft's deploy offsets. A tap only moves
 * the raft when the puzzle checker allows play and at least one unit is aboard. The tap tweens the
 * raft and its passengers toward the side given by the raft's offset, then sends each unit to a
 * stored position and flips its offset. After the raft's own tween,
 * PuzzleLionGazelle.CheckShouldReset decides whether everything resets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using GarsaVio;

namespace Norvelix {
  public class LionGazelleRaft : MonoBehaviour, IPuzzlePlayabilityCondition {
    private const int MIN_PASSENGERS = 1;
    private const int MAX_PASSENGERS = 2;
    public List<Vector2> m_deployPosOffsets = new List<Vector2>();
    public float m_destinationPos;
    public TweenData m_tweenData;
    public LionGazelleData CommonData;
    List<LionGazelleUnit> m_passengers = new List<LionGazelleUnit>();
    TransitionUtil m_transitionUtil = new TransitionUtil();
    Vector2 m_originPos;
    TapController m_tapController;
    PuzzleLionGazelle m_processor;
    IPuzzleChecker m_puzzleChecker;
    public SfxComponent m_sfxMove;

    /// <summary>
    /// Added as a playability condition in Setup. Returns false while the raft's RectTransform is
    /// still tweening.
    /// </summary>
    public bool CanPlayPuzzle() {
      return !m_transitionUtil.IsPlaying(CommonData.RTransform);
    }

    public void Setup(PuzzleLionGazelle processor, IPuzzleChecker puzzleChecker, PuzzleEntity puzzleEnt) {
      m_tapController = new TapController(gameObject);
      m_tapController.AddTapEvent(OnTap);

      // The raft starts with offset 1. Reset returns it to that value, and the tap target's sign
      // comes from it.
      CommonData = new LionGazelleData(GetComponent<RectTransform>(), MIN_PASSENGERS);
      // Taken before any move so that Reset can snap the raft back here.
      m_originPos = CommonData.RTransform.anchoredPosition;
      m_processor = processor;
      m_puzzleChecker = puzzleChecker;
      m_puzzleChecker.AddPlayabilityCondition(this);

      if (null != m_sfxMove) {
        m_sfxMove.Setup(puzzleEnt.GetGameStarter().GetGameEngine().GetSystem<AudioManager>());
      }
    }

    public void AddPassenger(LionGazelleUnit passenger) {
      if (!m_passengers.Contains(passenger)) {
        m_passengers.Add(passenger);
      }

      // Slot index is the passenger count minus one, so the first passenger gets offset 0 and the
      // second offset 1, or offset 0 when the one left aboard holds offset 1. The offsets list needs
      // at least MAX_PASSENGERS entries.
      int slot = m_passengers.Count - MIN_PASSENGERS;
      if (slot > 0 && m_passengers[0].CommonData.RTransform.anchoredPosition == CommonData.RTransform.anchoredPosition + m_deployPosOffsets[slot]) {
        slot = 0;
      }
      Vector2 passengerDeployPos = CommonData.RTransform.anchoredPosition + m_deployPosOffsets[slot];
      passenger.CommonData.SetPos(passengerDeployPos);
    }

    public bool RemovePassenger(LionGazelleUnit unit) {
      return m_passengers.Remove(unit);
    }

    public bool CanAddPassenger() {
      return m_passengers.Count < MAX_PASSENGERS;
    }

    public void Reset() {
      // CommonData is null until Setup runs, so an early Reset does nothing.
      if (null != CommonData) {
        print("reset raft");
        CommonData.OffsetPos = MIN_PASSENGERS;
        CommonData.SetPos(m_originPos);
      }
    }

    void OnTap(BaseEventData baseEvent) {
      if (!m_puzzleChecker.CanPlay()) {
        return;
      }

      if (m_passengers.Count >= MIN_PASSENGERS) { // Only allow to move if raft has atleast 1 passenger
        // The target x is m_destinationPos times the raft's offset, read before FlipOffset below.
        // With m_destinationPos 300, offset 1 gives (300, 0) and offset -1 gives (-300, 0). Raft
        // and passengers share this data.
        var interData = new InterpolationData(new Vec2(m_destinationPos * CommonData.OffsetPos, 0), m_tweenData);
        for (int i = 0; i < m_passengers.Count; i++) {
          // The offset and index are copied into locals, so each callback uses this tap's values
          // rather than the loop variable.
          int curOffPos = m_passengers[i].CommonData.OffsetPos;
          int idx = i;
          m_passengers[i].CommonData.SetMove(interData, () => {
            // An offset of 1 clamps to index 1, the unit's m_destPos. Any lower offset clamps to
            // index 0, its start position.
            m_passengers[idx].SetPos(Mathf.Clamp(curOffPos, MIN_PASSENGERS - 1, MIN_PASSENGERS));
            m_passengers[idx].CommonData.FlipOffset();
            // Count is read when the callback runs, so the list empties once the last index's move
            // completes.
            if (idx == m_passengers.Count - 1) {
              m_passengers.Clear();
            }
          });
        }

        CommonData.SetMove(interData, () => {
          m_processor.CheckShouldReset();
        });
        // Flipped after both moves start, so interData already holds the pre-flip target.
        CommonData.FlipOffset();
        if (null != m_sfxMove) {
          m_sfxMove.Play();
        }
      }
    }
  }
}
