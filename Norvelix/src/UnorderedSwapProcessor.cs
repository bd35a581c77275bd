/*
 * Pairs taps on UnorderedSwapUnits and exchanges their slot data, which includes the parent. After
 * each swap it checks whether the units sit in the groups described by m_winCondition. It
 * registers itself as the puzzle's solve condition, and HasSolved returns the result of that
 * latest check. Listeners receive every unit's current checker data after each swap. Setup must
 * run before Process.
 */
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Norvelix
{
    public class UnorderedSwapProcessor : MonoBehaviour, ISwapProcessor<UnorderedSwapUnit>, IPuzzleSolveCondition
    {
        private IPuzzleChecker m_puzzleChecker;
        private SwapController m_swapController;
        private ToggleController m_toggleController;
        private bool m_hasSolved;

        /// <summary>
        /// When set, each Id must sit at the matching position within its group. Otherwise only
        /// membership of the group counts.
        /// </summary>
        public bool m_orderByIdx;
        [SerializeField] public SfxComponent m_sfxSwap;

        public List<UnorderedSwapUnit> m_swapUnits = new List<UnorderedSwapUnit>();
        public List<SwapWinCondition> m_winCondition = new List<SwapWinCondition>();
        public List<GameObject> m_swapProcessorListeners = new List<GameObject>();

        private List<ISwapProcessorListener> m_listeners = new List<ISwapProcessorListener>();

        public void Setup(IPuzzleChecker puzzleChecker, PuzzleEntity puzzleEnt)
        {
            m_puzzleChecker = puzzleChecker;
            // This processor is a single condition for the whole arrangement, rather than one
            // condition per unit.
            m_puzzleChecker.AddSolveCondition(this);

            m_swapController = new SwapController();
            m_toggleController = new ToggleController();

            for (int i = 0; i < m_swapUnits.Count; i++)
            {
                m_swapUnits[i].Setup(this);
            }

            for (int i = 0; i < m_swapProcessorListeners.Count; i++)
            {
                var lis = m_swapProcessorListeners[i].GetComponent<ISwapProcessorListener>();
                if (lis != null)
                {
                    m_listeners.Add(lis);
                }
            }

            if (m_sfxSwap != null)
            {
                m_sfxSwap.Setup(puzzleEnt.GetGameStarter().GetGameEngine().GetSystem<AudioManager>());
            }
        }

        public bool Process(UnorderedSwapUnit unit)
        {
            if (!m_puzzleChecker.CanPlay()) return false;

            m_toggleController.AddToggleable(unit, true);
            var toggleables = m_toggleController.GetToggleables();

            if (toggleables.Count > 1)
            {
                // The second unit in the swap is the one just tapped.
                m_swapController.SetSwap(toggleables[0] as ISwappablePuzzleUnit<UnorderedSwapUnitData>, unit);
                m_toggleController.Clear();
                // The result is recomputed only after a swap, so it stays false until the first
                // swap even if the starting layout already matches.
                m_hasSolved = CheckWin();

                if (m_sfxSwap != null)
                {
                    m_sfxSwap.Play();
                }
            }

            return true;
        }

        public bool HasSolved()
        {
            return m_hasSolved;
        }

        public void ForceSolve()
        {
            m_hasSolved = true;
        }

        private bool CheckWin()
        {
            var checkerData = new List<SwapCheckerData>();
            for (int i = 0; i < m_swapUnits.Count; i++)
            {
                checkerData.Add(m_swapUnits[i].GetSwapCheckerData());
            }

            foreach (var listener in m_listeners)
            {
                listener.OnUpdateSwap(checkerData);
            }

            for (int i = 0; i < m_winCondition.Count; i++)
            {
                // Win condition i describes group i. Units in groups with no matching condition
                // are never checked.
                var groupList = checkerData.FindAll(x => x.Group == i);

                for (int j = 0; j < m_winCondition[i].Contents.Count; j++)
                {
                    SwapCheckerData findData;

                    if (m_orderByIdx)
                    {
                        // Example: with Contents [4, 7], Id 4 must be at IdxInGroup 0 and Id 7 at
                        // IdxInGroup 1.
                        findData = groupList.Find(x => x.Id == m_winCondition[i].Contents[j] && x.IdxInGroup == j);
                    }
                    else
                    {
                        findData = groupList.Find(x => x.Id == m_winCondition[i].Contents[j]);
                    }

                    // SwapCheckerData is a class, so Find returns null when no unit matches.
                    if (findData == null) return false;
                    // A matched unit is removed so it cannot satisfy a second entry. Contents [3,
                    // 3] therefore needs two units with Id 3. Units left over in the group do not
                    // affect the result.
                    groupList.Remove(findData);
                }
            }

            return true;
        }
    }

}
