/*
 * Moves the puzzle entity to another scene, or first to a puzzle entity that must be solved before
 * that scene, when SetNextScene is called. The component registers itself as its checker's only
 * solve condition, and that condition is just the saved solved flag. SetNextScene passes three
 * guards (purchase, solved dependencies, entity not busy). It then chooses between changing scene
 * and switching puzzle entity, and toggles the configured sound effects whenever it gets past the
 * guards.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    [RequireComponent(typeof(PuzzleChecker))]
    public class NextSceneNavigator : MonoBehaviour, IPuzzleSolveCondition, IPuzzleGenerator
    {
        public PuzzleGeneratorData m_puzzleGeneratorData;
        public string m_sceneId;
        public string m_puzzleId;

        private IPuzzleChecker m_puzzleChecker;

        private PuzzleEntity m_puzzleEntity;

        // should not solve puzzle and will not store solvedness
        public bool m_needSolvePuzzle;

        private SfxToggleController m_sfxController;
        public List<SfxToggleData> m_sfxData = new List<SfxToggleData>();

        private LAStoreManager m_storeManager;
        public bool m_needPurchaseToNext;

        #region IPuzzleSolveCondition implementation

        public bool HasSolved()
        {
            return m_puzzleGeneratorData.m_hasSolved;
        }

        public void ForceSolve()
        {
        }

        #endregion

        #region IPuzzleGenerator implementation

        public PuzzleGeneratorData GetPuzzleGeneratorData()
        {
            // When solving is not required, every read of the data marks it solved, so whatever
            // stores this data records the generator as solved.
            if (!m_needSolvePuzzle)
            {
                m_puzzleGeneratorData.m_hasSolved = true;
            }
            return m_puzzleGeneratorData; 
        }

        public void SetPuzzleGeneratorData(PuzzleGeneratorData data)
        {
            m_puzzleGeneratorData = data; 
        }

        public void Init(PuzzleEntity puzzleEntity)
        {
            m_puzzleEntity = puzzleEntity;

            m_puzzleChecker = GetComponent<IPuzzleChecker>();
            m_puzzleChecker.Setup(puzzleEntity, this, new List<IPuzzleSolveCondition>() {this});

            m_sfxController = new SfxToggleController(puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<AudioManager>(), m_sfxData);

            m_storeManager = puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<LAStoreManager>();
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

        #endregion

        public void SetNextScene()
        {
            // The purchase check applies only when m_needPurchaseToNext is set; otherwise the
            // store manager is never asked.
            if (m_needPurchaseToNext && m_storeManager.DoesNeedPurchase())
            {
                return;
            }

            if (!m_puzzleChecker.HasDependenciesSolved())
            {
                return;
            }

            if (m_puzzleEntity.IsBusy())
            {
                return;
            }

            // 1) no need to solve puzzle for this scene
            // 2) puz gen does not have puzzle id attached to some puzzle entity
            // like rates us chapter 1.1
            bool shouldSetNextScene = !m_needSolvePuzzle;
            // An unsolved generator with a puzzle id overrides the flag. Example:
            // m_needSolvePuzzle false, m_hasSolved false, m_puzzleId "A" gives false, so the
            // entity for "A" is checked next; with m_puzzleId empty it stays true and the scene
            // changes at once.
            if (!m_puzzleGeneratorData.m_hasSolved && !string.IsNullOrEmpty(m_puzzleId))
            {
                shouldSetNextScene = false;
            }

            if (shouldSetNextScene)
            {
                m_puzzleEntity.SetNextScene(m_sceneId);
            }
            else if (m_puzzleEntity.CheckPuzzleEntityHasSolved(m_puzzleId))
            {
                m_puzzleEntity.SetNextScene(m_sceneId);
            }
            else
            {
                // The target puzzle is still unsolved, so the player is sent to that puzzle entity
                // instead of the next scene.
                m_puzzleEntity.SwitchPuzzleEntity(m_puzzleId);
            }

            m_sfxController.ToggleSfx();
        }
    }
}
