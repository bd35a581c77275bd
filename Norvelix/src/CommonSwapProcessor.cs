/*
 * Runs tap-to-swap play for a set of SwapUnit components under a puzzle checker that is passed in
 * from outside. Setup must run before any tap reaches Process, because it stores the checker and
 * registers each unit with it as a solve condition. Setup can also shuffle the units' slots and
 * collects listeners from m_listenerObjects. Each accepted tap is added to a ToggleController.
 * Once two units are selected, the listeners are told about the pair, SwapController exchanges
 * their slot data, the selection is cleared and the swap sound plays.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    public class CommonSwapProcessor : MonoBehaviour, ISwapProcessor<SwapUnit>
    {
        [SerializeField] public bool m_randomizeAtStart;
        [SerializeField] public SfxComponent m_sfxSwap;

        public List<SwapUnit> m_swapUnits = new List<SwapUnit>();
        public List<GameObject> m_listenerObjects = new List<GameObject>();

        private SwapController m_swapController = new SwapController();
        private ToggleController m_toggleController = new ToggleController();
        private List<ICommonSwapProcessorListener<SwapUnitData>> m_listeners = new List<ICommonSwapProcessorListener<SwapUnitData>>();
        private IPuzzleChecker m_puzzleChecker;

        public void Setup(IPuzzleChecker puzzleChecker, PuzzleEntity puzzleEntity)
        {
            m_puzzleChecker = puzzleChecker;

            // An empty list is filled from the child SwapUnits. Otherwise the inspector order is
            // kept, and position i in the list becomes the unit's index and OriginIdx.
            if (m_swapUnits.Count == 0)
            {
                m_swapUnits = new List<SwapUnit>(GetComponentsInChildren<SwapUnit>());
            }

            for (int i = 0; i < m_swapUnits.Count; i++)
            {
                var swapUnit = m_swapUnits[i];
                swapUnit.Setup(this, i, puzzleEntity);
                m_puzzleChecker.AddSolveCondition(swapUnit);
            }

            if (m_randomizeAtStart)
            {
                for (int i = 0; i < m_swapUnits.Count; i++)
                {
                    // Each unit swaps with a randomly chosen unit. If the pick is i itself,
                    // SetSwap writes the unit's own data back, so nothing changes.
                    var swapIdx = MathExtensions.GetRandomValue(0, m_swapUnits.Count, 1, false)[0];
                    m_swapController.SetSwap(m_swapUnits[i], m_swapUnits[swapIdx]);
                }
            }

            for (int i = 0; i < m_listenerObjects.Count; i++)
            {
                var lis = m_listenerObjects[i].GetComponent<ICommonSwapProcessorListener<SwapUnitData>>();
                if (lis != null)
                {
                    m_listeners.Add(lis);
                }
            }

            if (m_sfxSwap != null)
            {
                m_sfxSwap.Setup(puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<AudioManager>());
            }
        }

        public bool Process(SwapUnit swapUnit)
        {
            if (!m_puzzleChecker.CanPlay()) return false;

            // The first pick must be a unit with at least one correct order. A tap on a unit with
            // an empty m_correctOrders is refused while nothing is selected.
            if (m_toggleController.GetToggleables().Count == 0 && swapUnit.m_correctOrders.Count == 0) return false;
            // The second pick must be a unit with no correct orders, so each swap pairs one
            // ordered unit with one free unit. Refused taps return false and leave the selection
            // unchanged.
            if (m_toggleController.GetToggleables().Count == 1 && swapUnit.m_correctOrders.Count != 0) return false;

            m_toggleController.AddToggleable(swapUnit, true);
            var toggleables = m_toggleController.GetToggleables();

            if (toggleables.Count > 1)
            {
                var swapUnit1 = toggleables[0] as SwapUnit;
                var swapUnit2 = toggleables[1] as SwapUnit;

                for (int i = 0; i < m_listeners.Count; i++)
                {
                    // Listeners get both units' data from before the swap, together with the first
                    // unit's original index.
                    m_listeners[i].OnObserveSwapTo(swapUnit1.GetCurSwap(), swapUnit2.GetCurSwap(), swapUnit1.OriginIdx);
                }

                m_swapController.SetSwap(swapUnit1, swapUnit2);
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
