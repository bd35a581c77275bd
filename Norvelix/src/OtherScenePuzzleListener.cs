/*
 * On Start, looks up the saved data of one scene and, if the named puzzle entity there is recorded
 * as solved, plays the on-solved transition on each listed object. It runs once and does nothing
 * when the game engine instance, scene persister, scene data or entity data is missing.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Norvelix
{
    public class OtherScenePuzzleListener : MonoBehaviour
    {
        public string m_sceneId;
        public string m_puzzleEntityId;

        public List<GameObject> m_transitionObjects = new List<GameObject>(); 

        void Start()
        {
            GameEngine gengine = GameEngine.Instance;
            if (null != gengine)
            {
                GamePersisters persistermanager = gengine.GetSystem<GamePersisters>();
                LAScenePersister scenepersister = persistermanager.GetPersister<LAScenePersister>();
                if (null != scenepersister)
                {
                    LASceneData scene = scenepersister.GetSceneData(m_sceneId);
                    if (scene != null)
                    {
                        // Matches by entity id; if several entries share an id, Find returns the
                        // first.
                        PuzzleEntityData puzzleEntData = scene.m_puzzleEntitiesData.Find(x => x.m_id == m_puzzleEntityId);
                        if (puzzleEntData != null)
                        {
                            if (puzzleEntData.m_hasSolved)
                            {
                                OnMatchPuzzleData();
                            }
                        }
                    }
                }
            }

        }

        private void OnMatchPuzzleData()
        {
            for (int i = 0; i < m_transitionObjects.Count; ++i)
            {
                // Objects without an ITransitionable component are skipped rather than failing.
                var trans = m_transitionObjects[i].GetComponent<ITransitionable>();
                if (trans!= null)
                {
                    trans.SetPlay(GameConstants.ON_SOLVED_TRANSITION_ID);
                }
            }
        }
    }
}
