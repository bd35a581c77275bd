/*
 * A generator that treats each abacus bar as a solve condition. Init fetches the IPuzzleChecker on
 * the same object, sets up every bar and hands the bar list to the checker. Updates and the busy
 * state are delegated to that checker, so Init must run before either is used.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix {
  public class PuzzleAbacus : MonoBehaviour, IPuzzleGenerator {
    public PuzzleGeneratorData m_puzzleGeneratorData;
    public List<AbacusBar> m_abacusBars = new List<AbacusBar>();
    IPuzzleChecker m_puzzleChecker;

    public PuzzleGeneratorData GetPuzzleGeneratorData() {
      return m_puzzleGeneratorData;
    }

    public void SetPuzzleGeneratorData(PuzzleGeneratorData data) {
      m_puzzleGeneratorData = data;
    }

    public void Init(PuzzleEntity puzzleEntity) {
      m_puzzleChecker = GetComponent<IPuzzleChecker>();

      List<IPuzzleSolveCondition> conditions = new List<IPuzzleSolveCondition>();
      for (int i = 0; i < m_abacusBars.Count; i++) {
        conditions.Add(m_abacusBars[i]);
        m_abacusBars[i].Setup(puzzleEntity);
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
