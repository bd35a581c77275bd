using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    /// <summary>
    /// Decides when its generator may be played and when it is solved. Once every solve condition
    /// holds it marks the generator data solved, tells the entity and plays "OnSolved" on
    /// m_onSolvedObjects, staying busy until those transitions end.
    /// </summary>
    public class PuzzleChecker : MonoBehaviour, IPuzzleChecker
    {
        [Tooltip("puzzle entities of this scene that must be solved before this puzzle can be played")]
        public List<string> m_dependentPuzzleEntityIds = new List<string>();
        [Tooltip("generators of the same puzzle entity that must be solved before this puzzle can be played")]
        public List<string> m_dependentPuzzleGeneratorIds = new List<string>();
        [Tooltip("objects with an ITransitionable that play OnSolved once solved")]
        public List<GameObject> m_onSolvedObjects = new List<GameObject>();

        private PuzzleEntity m_puzzleEntity;
        private IPuzzleGenerator m_puzzleGenerator;
        private List<IPuzzleSolveCondition> m_solveConditions = new List<IPuzzleSolveCondition>();
        private List<IPuzzlePlayabilityCondition> m_playabilityConditions = new List<IPuzzlePlayabilityCondition>();
        private PostPuzzleSolvedProcessor m_postProcessor;
        private bool m_hasSolved;
        private bool m_isPostProcessing;

        /// <summary>
        /// Playability conditions added before Setup are kept. A generator saved as solved is
        /// solved at once: its conditions are forced and "OnSolved" plays without telling the
        /// entity again.
        /// </summary>
        public void Setup(PuzzleEntity puzzleEntity, IPuzzleGenerator puzzleGenerator, List<IPuzzleSolveCondition> solveConditions)
        {
            m_puzzleEntity = puzzleEntity;
            m_puzzleGenerator = puzzleGenerator;
            m_postProcessor = new PostPuzzleSolvedProcessor(m_onSolvedObjects);

            if (puzzleGenerator.GetPuzzleGeneratorData().m_hasSolved)
            {
                m_hasSolved = true;
                m_isPostProcessing = true;
            }

            for (int i = 0; i < solveConditions.Count; ++i)
            {
                AddSolveCondition(solveConditions[i]);
            }
        }

        public bool CanPlay()
        {
            if (m_hasSolved || !HasDependenciesSolved())
            {
                return false;
            }

            for (int i = 0; i < m_playabilityConditions.Count; ++i)
            {
                if (!m_playabilityConditions[i].CanPlayPuzzle())
                {
                    return false;
                }
            }
            return true;
        }

        public bool HasSolved()
        {
            return m_hasSolved;
        }

        /// <summary>
        /// With no solve condition yet nothing is solved, since conditions may still be added.
        /// </summary>
        public bool UpdatePuzzleChecker()
        {
            if (!m_hasSolved && m_solveConditions.Count > 0 && HaveAllConditionsSolved())
            {
                m_hasSolved = true;
                m_isPostProcessing = true;
                m_puzzleGenerator.GetPuzzleGeneratorData().m_hasSolved = true;
                m_puzzleEntity.CheckPuzzleGeneratorsHaveSolved();
            }

            if (m_isPostProcessing)
            {
                m_isPostProcessing = m_postProcessor.UpdatePostProcessor();
            }
            return m_hasSolved;
        }

        /// <summary>
        /// Asks every condition, not stopping at the first false, since some tell listeners what
        /// they find.
        /// </summary>
        private bool HaveAllConditionsSolved()
        {
            bool allSolved = true;
            for (int i = 0; i < m_solveConditions.Count; ++i)
            {
                allSolved &= m_solveConditions[i].HasSolved();
            }
            return allSolved;
        }

        public void AddPlayabilityCondition(IPuzzlePlayabilityCondition playCondition)
        {
            m_playabilityConditions.Add(playCondition);
        }

        public void AddSolveCondition(IPuzzleSolveCondition solveCondition)
        {
            m_solveConditions.Add(solveCondition);
            if (m_hasSolved)
            {
                solveCondition.ForceSolve();
            }
        }

        public bool IsBusy()
        {
            return m_isPostProcessing;
        }

        public bool HasDependenciesSolved()
        {
            for (int i = 0; i < m_dependentPuzzleEntityIds.Count; ++i)
            {
                if (!m_puzzleEntity.CheckPuzzleEntityHasSolved(m_dependentPuzzleEntityIds[i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < m_dependentPuzzleGeneratorIds.Count; ++i)
            {
                if (!m_puzzleEntity.HasPuzzleGeneratorSolved(m_dependentPuzzleGeneratorIds[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
