/*
 * A rotary phone puzzle that is its own single solve condition. Each dial press reaches Process,
 * which rotates m_phoneWheel to that dial's angle and checks the dial's index against a
 * SequenceController built from m_correctIndexes. When the index matches and the sequence count is
 * then zero, the puzzle is marked solved. Init must run before Process, since it builds the
 * sequence and the checker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix {
  [RequireComponent(typeof(PuzzleChecker))]
  public class PuzzlePhone : MonoBehaviour, IPuzzleSolveCondition, IPuzzleGenerator {
    public PuzzleGeneratorData m_puzzleGeneratorData;
    public RectTransform m_phoneWheel;
    public TweenData m_tweenData;
    public List<PhoneDial> m_phoneDials = new List<PhoneDial>();
    public List<int> m_correctIndexes = new List<int>();
    TransitionUtil m_transitionUtil = new TransitionUtil();
    bool m_hasSolved;
    SequenceController<int> m_sequenceController;
    IPuzzleChecker m_puzzleChecker;
    public SfxComponent m_sfxDial;

    public bool HasSolved() {
      // Solved is reported only after the wheel tween finishes, so it never shows while the dial
      // is still turning.
      return m_hasSolved && !m_transitionUtil.IsPlaying(m_phoneWheel);
    }

    public void ForceSolve() {
      m_hasSolved = true;
    }

    public void Process(PhoneDial dial) {
      if (m_puzzleChecker.CanPlay()) {
        m_transitionUtil.SetRotation(m_phoneWheel, new RotationData(dial.m_rotationAngle, m_tweenData));

        // Count is read only after IsMatchPeek returns true for this dial.
        if (m_sequenceController.IsMatchPeek(dial.m_index) && m_sequenceController.Count() == 0) {
          m_hasSolved = true;
        }

        if (null != m_sfxDial) {
          m_sfxDial.Play();
        }
      }
    }

    public PuzzleGeneratorData GetPuzzleGeneratorData() {
      return m_puzzleGeneratorData;
    }

    public void SetPuzzleGeneratorData(PuzzleGeneratorData data) {
      m_puzzleGeneratorData = data;
    }

    public void Init(PuzzleEntity puzzleEntity) {
      m_sequenceController = new SequenceController<int>(m_correctIndexes);
      m_puzzleChecker = GetComponent<IPuzzleChecker>();

      List<IPuzzleSolveCondition> conditions = new List<IPuzzleSolveCondition>();
      conditions.Add(this);
      // The checker is set up before the dials, so m_puzzleChecker is ready by the time any dial
      // calls Process.
      m_puzzleChecker.Setup(puzzleEntity, this, conditions);

      for (int i = 0; i < m_phoneDials.Count; i++) {
        m_phoneDials[i].Setup(this);
      }

      if (null != m_sfxDial) {
        m_sfxDial.Setup(puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<AudioManager>());
      }
    }

    public void OnDoneInitAll() {
      
    }

    public void UpdatePuzzleGenerator() {
      m_puzzleChecker.UpdatePuzzleChecker();
    }

    public bool IsBusy() {
      return m_puzzleChecker.IsBusy();
    }
  }
}
