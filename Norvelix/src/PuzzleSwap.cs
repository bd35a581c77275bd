/*
 * Puzzle generator that owns its own checker and runs a plain two-tap swap puzzle over SwapUnit
 * children. Init must run first: it creates both controllers and sets up each unit. It also
 * shuffles the slots if asked and passes all the units to the checker as solve conditions. After
 * that, UpdatePuzzleGenerator and IsBusy simply forward to the checker. Process swaps whichever
 * two units are tapped in turn, with no rule about which unit may be picked first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    [RequireComponent(typeof(PuzzleChecker))]
    public class PuzzleSwap : MonoBehaviour, ISwapProcessor<SwapUnit>, IPuzzleGenerator
    {
        public PuzzleGeneratorData m_puzzleGeneratorData;
        private SwapController m_swapController;
        private ToggleController m_toggleController;
        private IPuzzleChecker m_puzzleChecker;

        public List<SwapUnit> m_swapUnits = new List<SwapUnit>();

        [SerializeField] public bool m_randomizeAtStart;
        [SerializeField] public SfxComponent m_sfxSwap;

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
            // Both controllers are created here rather than in field initialisers, so Process and
            // the shuffle below depend on Init having run.
            m_swapController = new SwapController();
            m_toggleController = new ToggleController();

            if (m_swapUnits.Count == 0)
            {
                m_swapUnits = new List<SwapUnit>(GetComponentsInChildren<SwapUnit>());
            }

            var solvesConditions = new List<IPuzzleSolveCondition>();

            for (int i = 0; i < m_swapUnits.Count; i++)
            {
                var swapUnit = m_swapUnits[i];
                // Position i in the list becomes the unit's index and OriginIdx. The units are set
                // up before the shuffle, so each unit captures its own slot before any slots are
                // exchanged.
                swapUnit.Setup(this, i, puzzleEntity);
                solvesConditions.Add(swapUnit);
            }

            if (m_randomizeAtStart)
            {
                for (int i = 0; i < m_swapUnits.Count; i++)
                {
                    var swapIdx = MathExtensions.GetRandomValue(0, m_swapUnits.Count, 1, false)[0];
                    m_swapController.SetSwap(m_swapUnits[i], m_swapUnits[swapIdx]);
                }
            }

            m_puzzleChecker = GetComponent<IPuzzleChecker>();
            // The checker receives the full list of units at once. This class does not call
            // AddSolveCondition.
            m_puzzleChecker.Setup(puzzleEntity, this, solvesConditions);

            if (m_sfxSwap != null)
            {
                m_sfxSwap.Setup(puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<AudioManager>());
            }
        }

        public void OnDoneInitAll()
        {

        }

        public void UpdatePuzzleGenerator()
        {
            m_puzzleChecker.UpdatePuzzleChecker();
        }

        public bool IsBusy()
        {
            return m_puzzleChecker.IsBusy();
        }

        /// <summary>
        /// This processor configures itself in Init, so the ISwapProcessor Setup entry point does
        /// nothing here.
        /// </summary>
        public void Setup(IPuzzleChecker puzzleChecker, PuzzleEntity puzzleEnt)
        {
            
        }

        public bool Process(SwapUnit unit)
        {
            if (!m_puzzleChecker.CanPlay()) return false;

            // Unlike CommonSwapProcessor, any unit may be the first or second pick. The second
            // accepted tap triggers the swap straight away.
            m_toggleController.AddToggleable(unit, true);
            var toggleables = m_toggleController.GetToggleables();

            if (toggleables.Count > 1)
            {
                m_swapController.SetSwap(toggleables[0] as SwapUnit, toggleables[1] as SwapUnit);
                m_toggleController.Clear();

                if (m_sfxSwap != null)
                {
                    m_sfxSwap.Play();
                }
            }

            return true;
        }
    }
}
