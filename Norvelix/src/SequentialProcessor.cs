/*
 * Runs a tap-the-sequence puzzle: each SequenceUnit tap is matched against the current batch in
 * BatchSequenceLogic, and a completed batch advances to the next one. Completing the last batch
 * marks the puzzle solved. Setup must be called before any tap, because it builds the batch logic
 * and numbers the units by list position. It also registers an optional automator as a playability
 * condition on the checker. Results go to an optional listener as SequentialProcessorEvent values.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    public class SequentialProcessor : MonoBehaviour, IPuzzleSolveCondition, ISequentialProcessor
    {
        private BatchSequenceLogic m_batchSequenceLogic;
        public List<SequenceUnit> m_sequenceUnits = new List<SequenceUnit>();
        public List<BatchSequenceData> m_batchSequences = new List<BatchSequenceData>();
        public SequenceAutomator m_sequenceAutomator;
        private ISequentialProcessorListener m_listener;
        private IPuzzleChecker m_puzzleChecker;
        private PuzzleEntity m_puzzleEntity;
        private bool m_hasSolved;
        public bool HasSolved()
        {
            return m_hasSolved;
        }
        public void ForceSolve()
        {
            m_hasSolved = true;
        }
        
        private void InitSequenceUnits()
        {
            // An empty inspector list falls back to all SequenceUnit children in hierarchy order,
            // and that order becomes the indexes matched against the batches.
            if (m_sequenceUnits.Count == 0)
            {
                m_sequenceUnits = new List<SequenceUnit>(GetComponentsInChildren<SequenceUnit>());
            }
            for (int i = 0; i < m_sequenceUnits.Count; ++i)
            {
                m_sequenceUnits[i].Setup(this, i, m_puzzleEntity);
            }
        }
        private void InitSequenceLogic()
        {
            m_batchSequenceLogic = new BatchSequenceLogic();
            for (int i = 0; i < m_batchSequences.Count; ++i)
            {
                m_batchSequenceLogic.AddBatch(m_batchSequences[i]);
            }
            // Only a single-batch setup queues its batch here; with several batches, the first is
            // queued by AutomateSequence and later ones by Process after each completed batch.
            if(m_batchSequences.Count == 1) 
            {
                m_batchSequenceLogic.QueueCurrentBatch();
            }
        }
        public void Setup(IPuzzleChecker puzzleChecker, PuzzleEntity puzzleEntity, ISequentialProcessorListener listener = null)
        {
            m_puzzleChecker = puzzleChecker;
            m_puzzleEntity = puzzleEntity;
            m_listener = listener;
            InitSequenceLogic();
            InitSequenceUnits();
            if(null != m_sequenceAutomator) 
            {
                m_sequenceAutomator.Setup(m_sequenceUnits, puzzleEntity);
                m_puzzleChecker.AddPlayabilityCondition(m_sequenceAutomator);
            }
        }
        public void RestartPuzzle()
        {
            // Restarting is ignored while the checker reports the puzzle unplayable, so
            // m_hasSolved keeps its value then.
            if (m_puzzleChecker.CanPlay())
            {
                m_hasSolved = false;
                m_batchSequenceLogic.RestartBatch();
            }
        }
        public bool Process(ISequencePuzzleUnit sequenceUnit)
        {
            if (!m_puzzleChecker.CanPlay())
            {
                return false;
            }
            var currentIdx = sequenceUnit.GetIndex();
            var matchResult = m_batchSequenceLogic.MatchCurrentBatchSequence(currentIdx);
            var isCanNextBatch = false;
            // A result of 0 means the current batch is complete: the next batch is queued if there
            // is one, otherwise the puzzle counts as solved and isCanNextBatch stays false.
            if (matchResult == 0)
            {
                isCanNextBatch = m_batchSequenceLogic.SetNextBatch();
                if (isCanNextBatch)
                {
                    m_batchSequenceLogic.QueueCurrentBatch();
                }
                else
                {
                    m_hasSolved = true;
                }
            }
            if(null != m_listener) 
            {
                m_listener.OnProcessSequential(new SequentialProcessorEvent(matchResult, isCanNextBatch));
            }
            // True tells the tapped unit to play its feedback, whatever the match result was.
            return true;
        }
        public void AutomateSequence() 
        {
            if(null != m_sequenceAutomator && m_puzzleChecker.CanPlay()) 
            {
                m_batchSequenceLogic.QueueCurrentBatch();
                m_sequenceAutomator.AutomateSequence(m_batchSequenceLogic.GetCurrentBatchSequences());
            }
        }
    }
}
