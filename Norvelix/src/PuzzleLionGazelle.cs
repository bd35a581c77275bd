/*
 * A generator for the crossing puzzle that wires the raft and the units to the IPuzzleChecker and
 * applies the loss rule. Init sets up the raft first, then each unit, and registers only the units
 * as solve conditions. After every raft trip the raft calls CheckShouldReset. That call resets the
 * raft and all units when either side has gazelles outnumbered by lions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix {
  [RequireComponent(typeof(PuzzleChecker))]
  public class PuzzleLionGazelle : MonoBehaviour, IPuzzleGenerator {
    const int LION_UNIT_TYPE = 0;

    public LionGazelleRaft Raft;
    public List<LionGazelleUnit> Units = new List<LionGazelleUnit>();
    public PuzzleGeneratorData m_puzzleGeneratorData;
    IPuzzleChecker m_puzzleChecker;
    
    /// <summary>
    /// Counts the units with the given offset. Returns true only when that side holds at least one
    /// gazelle and more lions than gazelles. For example, 2 lions and 1 gazelle gives true, while 2
    /// lions and no gazelles gives false.
    /// </summary>
    bool IsMoreLions(int offsetPos) {
      List<LionGazelleUnit> filteredUnits = Units.FindAll(unit => unit.CommonData.OffsetPos == offsetPos);
      List<LionGazelleUnit> lionUnits = filteredUnits.FindAll(unit => unit.m_unitType == LION_UNIT_TYPE);

      int gazelleLen = filteredUnits.Count - lionUnits.Count;
      if (gazelleLen > 0 && gazelleLen < lionUnits.Count) {
        return true;
      }

      return false;
    }

    public void CheckShouldReset() {
      // The two sides are the offset values 1 and -1.
      bool shouldReset = IsMoreLions(1) || IsMoreLions(-1);

      if (shouldReset) {
        Raft.Reset();
        for (int i = 0; i < Units.Count; i++) {
          Units[i].Reset();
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
      m_puzzleChecker = GetComponent<IPuzzleChecker>();

      List<IPuzzleSolveCondition> conditions = new List<IPuzzleSolveCondition>();
      Raft.Setup(this, m_puzzleChecker, puzzleEntity);

      for (int i = 0; i < Units.Count; i++) {
        Units[i].Setup(this, puzzleEntity);
        conditions.Add(Units[i]);
      }
      m_puzzleChecker.Setup(puzzleEntity, this, conditions);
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
