/*
 * Runs several SequentialProcessors as successive stages of one puzzle. All of them are registered
 * as solve conditions on one shared puzzle checker, and this object serves as their listener and
 * as a playability condition. Each stage has an object whose transitions a parallel transition
 * manager drives, and play is blocked while that manager is playing. OnProcessSequential counts
 * misses against m_maxTries, restarting every processor at stage 0 when the limit is hit. It moves
 * to the next stage on a finished result with no next batch, then passes the state to every
 * listener.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    [RequireComponent(typeof(PuzzleChecker))]
    public class PuzzleMultiSequential : MonoBehaviour, IPuzzlePlayabilityCondition , IPuzzleGenerator, ISequentialProcessorListener
    {
        public PuzzleGeneratorData m_puzzleGeneratorData;
        private IPuzzleChecker m_puzzleChecker;
        public List<SequentialProcessor> m_sequentialProcessors = new List<SequentialProcessor>();
        private int m_curStage = 0;
        public List<GameObject> m_transitionableObjects = new List<GameObject>();
        private List<ITransitionable> m_transitionables = new List<ITransitionable>();
        private ITransitionManager m_transitionManager;

        public List<GameObject> m_listenerObjects = new List<GameObject>();
        private List<IMultiSequentialListener> m_listeners = new List<IMultiSequentialListener>();
        [Tooltip("if more than 0 then everytime it reaches 0 , the current sequence will restart")]
        public uint m_maxTries;
        /// <summary>
        /// Misses since the last restart; it stays 0 when m_maxTries is 0.
        /// </summary>
        private uint m_curTries;

        private void InitTransitionables()
        {
            for (int i = 0; i < m_transitionableObjects.Count; i++)
            {
                m_transitionables.Add(m_transitionableObjects[i].GetComponent<ITransitionable>());

                // Only the later stages get OnInit; SetCurStage(0) below starts stage 0.
                if (i > 0)
                {
                    m_transitionManager.AddTransition(m_transitionables[i], "OnInit");
                }
            }
            SetCurStage(0);
        }

        private void InitListeners()
        {
            for(int i = 0; i < m_listenerObjects.Count; i++)
            {
                IMultiSequentialListener listener = m_listenerObjects[i].GetComponent<IMultiSequentialListener>();
                // Every listener object has to carry an IMultiSequentialListener, because the
                // result is used without a null check.
                listener.OnInit(m_maxTries, m_sequentialProcessors.Count);
                m_listeners.Add(listener);
            }
        }

        private void SetCurStage(int nextStage)
        {
            // A stage past the last one is ignored, so the puzzle stays on its final stage.
            if(nextStage >= m_transitionables.Count) { return; }
            // OnEnd is skipped only when both the old and the new stage are 0. For example, going
            // from 1 to 2 ends stage 1 and starts stage 2, and a restart from stage 2 ends stage 2
            // and starts stage 0.
            if (nextStage > 0 || m_curStage > 0)
            {
                m_transitionManager.AddTransition(m_transitionables[m_curStage], "OnEnd");
            }
            m_curStage = nextStage;
            m_transitionManager.AddTransition(m_transitionables[m_curStage], "OnStart");
        }
        public void OnProcessSequential(SequentialProcessorEvent ev)
        {
            if(ev.m_matchResult < 0)
            {
                if(m_maxTries > 0)
                {
                    m_curTries++;
                    // Example: with m_maxTries 3, the third miss resets the count and restarts all
                    // processors at stage 0.
                    if (m_curTries >= m_maxTries)
                    {
                        print("restart puzzle");
                        m_curTries = 0;
                        for(int i = 0; i < m_sequentialProcessors.Count; i++)
                        {
                            m_sequentialProcessors[i].RestartPuzzle();
                        }
                        SetCurStage(0);
                    }
                }
            }
            else if (ev.m_matchResult == 0 && false == ev.m_canNextBatch)
            {
                SetCurStage(m_curStage + 1);
            }

            for(int i = 0; i < m_listeners.Count; i++)
            {
                m_listeners[i].OnPostProcess(m_curTries, m_curStage, ev);
            }
        }
        public bool CanPlayPuzzle()
        {
            return false == m_transitionManager.IsPlaying() ;
        }

        public PuzzleGeneratorData GetPuzzleGeneratorData()
        {
            return m_puzzleGeneratorData;
        }

        public void SetPuzzleGeneratorData(PuzzleGeneratorData data)
        {
            m_puzzleGeneratorData = data;
        }

        public void Init(PuzzleEntity puzzleEntity)
        {
            // Created before InitTransitionables, which queues transitions on it.
            m_transitionManager = new TransitionManagerParallel();
            m_puzzleChecker = GetComponent<IPuzzleChecker>();
            List<IPuzzleSolveCondition> conditions = new List<IPuzzleSolveCondition>();
            for (int i = 0; i < m_sequentialProcessors.Count; i++)
            {
                m_sequentialProcessors[i].Setup(m_puzzleChecker, puzzleEntity, this);
                conditions.Add(m_sequentialProcessors[i]);
            }

            m_puzzleChecker.Setup(puzzleEntity, this, conditions);
            m_puzzleChecker.AddPlayabilityCondition(this);
            InitTransitionables();
            InitListeners();
        }
        public void OnDoneInitAll()
        {
        }

        public void UpdatePuzzleGenerator()
        {
            m_puzzleChecker.UpdatePuzzleChecker();
            // Has to run every frame for the checker and the stage transitions to advance.
            m_transitionManager.UpdateTransitions();
        }

        public bool IsBusy()
        {
            return m_puzzleChecker.IsBusy();
        }
    }
}
