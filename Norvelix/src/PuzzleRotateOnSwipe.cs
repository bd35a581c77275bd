/*
 * A puzzle built from RotateSwipeProcessor groups whose stage progress is tracked by one
 * PuzzleProgressChecker. Init builds that checker with this object plus any
 * IPuzzleProgressListener found on m_listeners. It then sets up the IPuzzleChecker with this
 * object as the only solve condition and passes both checkers to each processor. Progress events
 * drive the state: reaching the last stage marks the puzzle solved and locks every rotation unit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix {
  [RequireComponent(typeof(PuzzleChecker))]
  public class PuzzleRotateOnSwipe : MonoBehaviour, IPuzzleSolveCondition, IPuzzleGenerator, IPuzzleProgressListener {
    public PuzzleGeneratorData m_puzzleGeneratorData;
    public List<RotateSwipeProcessor> m_rotateProcessors = new List<RotateSwipeProcessor>();
    public int m_maxTries;
    public List<GameObject> m_listeners = new List<GameObject>();
    IPuzzleChecker m_puzzleChecker;
    IPuzzleProgressChecker m_puzzleProgress;
    bool m_hasSolved;

    public void OnInitProgress(int maxStage, int maxTries) {
      
    }

    public void OnProgress(PuzzleProgressEvent progressEv) {
      // A miss that leaves every try unused means the tries ran out and the checker went back to
      // stage 0, so every combination starts again.
      if (m_maxTries > 0 && !progressEv.m_shouldNextSegment && progressEv.m_triesLeft == m_maxTries) {
        for (int i = 0; i < m_rotateProcessors.Count; i++) {
          m_rotateProcessors[i].ResetProgress();
        }
      }
      // Overwritten on every event, so a later event without m_isLastStage clears an earlier solve
      // or a ForceSolve.
      m_hasSolved = progressEv.m_isLastStage;
      if (m_hasSolved) {
        for (int i = 0; i < m_rotateProcessors.Count; i++) {
          m_rotateProcessors[i].DisableAll();
        }
      }
    }

    public bool HasSolved() {
      return m_hasSolved;
    }

    public void ForceSolve() {
      m_hasSolved = true;
    }

    public PuzzleGeneratorData GetPuzzleGeneratorData() {
      return m_puzzleGeneratorData;
    }

    public void SetPuzzleGeneratorData(PuzzleGeneratorData data) {
      m_puzzleGeneratorData = data;
    }

    public void Init(PuzzleEntity puzzleEntity) {
      // This object is always the first listener. Objects without the interface are skipped.
      List<IPuzzleProgressListener> listeners = new List<IPuzzleProgressListener> {this};
      foreach (GameObject listener in m_listeners) {
        IPuzzleProgressListener puzzleProgressListener = listener.GetComponent<IPuzzleProgressListener>();
        if (puzzleProgressListener != null) {
          listeners.Add(puzzleProgressListener);
        } 
      }
      // Built before the processors' Setup, because each processor keeps a reference to it.
      m_puzzleProgress = new PuzzleProgressChecker(m_rotateProcessors, m_maxTries, listeners);

      m_puzzleChecker = GetComponent<IPuzzleChecker>();
      List<IPuzzleSolveCondition> conditions = new List<IPuzzleSolveCondition>();
      conditions.Add(this);
      m_puzzleChecker.Setup(puzzleEntity, this, conditions);

      for (int i = 0; i < m_rotateProcessors.Count; i++) {
        // Every processor shares the same checker and the same progress tracker.
        m_rotateProcessors[i].Setup(m_puzzleChecker, m_puzzleProgress, puzzleEntity);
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
