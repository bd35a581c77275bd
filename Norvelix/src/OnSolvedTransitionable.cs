/*
 * Plays the on-solved transition of a list of child objects once some other puzzle is solved, and
 * can then send the player back to a given scene. Triggers are auto-play at Init, persisted solved
 * data in the current scene read at Init, and live solved events for a puzzle entity, one of
 * several generators, or a generator in another entity. A further trigger is persisted data of a
 * different scene, checked each time this entity is shown. Every trigger goes through
 * SetTransition, which also sets the flag HasSolved reports to this component's checker. The
 * other-scene trigger also arms a scene change that UpdatePuzzleGenerator performs once the
 * checker is idle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    [RequireComponent(typeof(PuzzleChecker))]
    public class OnSolvedTransitionable : MonoBehaviour, IObserver, IPuzzleSolveCondition, IPuzzleGenerator, IGenericObserver<OnSolvedPuzzleGeneratorEvent>, IGenericObserver<OnSolvedPuzzleEntityEvent>, IGenericObserver<OnSolvedOtherPuzzleGeneratorEvent>, IGenericObserver<WillShowPuzzleEntityEvent>
    {
        public PuzzleGeneratorData m_puzzleGenData;

        #region IGenericObserver<OnSolvedEvent>
        #region solved conditions
        public List<string> m_solvedPuzGenIds = new List<string>();
        public string m_solvedPuzzleEntityId;
        public string m_solvedOtherPuzzleEntityId;
        public string m_solvedOtherPuzzleGeneratorId;
        #endregion
        #endregion

        /// <summary>
        /// children gameobjects that have ITransitionable component
        /// </summary>
        public List<GameObject> m_transitionableObjects = new List<GameObject>();
        /// <summary>
        /// Filled once in Init from m_transitionableObjects; objects without an ITransitionable
        /// component are skipped.
        /// </summary>
        private List<ITransitionable> m_transitionables = new List<ITransitionable>();

        /// <summary>
        /// Together with the two ids below, names a puzzle in another scene whose saved solved
        /// state is read each time this entity is shown.
        /// </summary>
        public string m_otherSceneId;
        public string m_otherScenePuzzleEntityId;
        public string m_otherScenePuzzleGenId;
        [Tooltip("should back out to this scene id on solved other scene")]
        public string m_otherSceneIdOnSolved;

        private IPuzzleChecker m_puzzleChecker;
        private bool m_hasTransitioned;
        private PuzzleEntity m_puzzleEntity;
        /// <summary>
        /// Set when the other-scene puzzle is found solved; stays set until SetNextScene accepts
        /// the change.
        /// </summary>
        private bool m_onOtherSceneTriggered;

        private AudioManager m_audioManager;
        public bool m_shouldStopSfxOnChangeScene;
        public bool m_isAutoPlay;

        #region IPuzzleSolveCondition interface

        public bool HasSolved()
        {
            return m_hasTransitioned;
        }

        public void ForceSolve()
        {
        }
        #endregion

        #region IPuzzleGenerator implementation

        public PuzzleGeneratorData GetPuzzleGeneratorData()
        {
            return m_puzzleGenData; 
        }

        public void SetPuzzleGeneratorData(PuzzleGeneratorData data)
        {
            m_puzzleGenData = data; 
            // Restores the transitioned state from save, so HasSolved is true at load for an
            // already solved generator even though this line replays no transition.
            m_hasTransitioned = m_puzzleGenData.m_hasSolved;
        }

        public void Init(PuzzleEntity puzzleEntity)
        {
            // Stored first because HasOtherPuzzleGenSolved and HasOtherPuzzleEntitySolved reach
            // the game engine through it.
            m_puzzleEntity = puzzleEntity;

            // get transitionable data
            for (int i = 0; i < m_transitionableObjects.Count; ++i)
            {
                var trans = m_transitionableObjects[i].GetComponent<ITransitionable>();
                if (trans != null)
                {
                    m_transitionables.Add(trans);
                }
            }

            m_puzzleChecker = GetComponent<IPuzzleChecker>();
            m_puzzleChecker.Setup(puzzleEntity, this, new List<IPuzzleSolveCondition>() {this});

            m_audioManager = puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<AudioManager>();


            // Auto-play transitions on every Init, even for a solved generator; the other two
            // checks return false once this generator is solved.
            if (m_isAutoPlay || HasOtherPuzzleGenSolved() || HasOtherPuzzleEntitySolved())
            {
                SetTransition();
            }
        }

        public void OnDoneInitAll()
        {
        }

        public void UpdatePuzzleGenerator()
        {
            m_puzzleChecker.UpdatePuzzleChecker();

            // With an empty return scene id the armed trigger is ignored, so no scene change
            // happens.
            if (!string.IsNullOrEmpty(m_otherSceneIdOnSolved) && m_onOtherSceneTriggered)
            {
                if (!m_puzzleChecker.IsBusy())
                {
                    if (m_shouldStopSfxOnChangeScene)
                    {
                        m_audioManager.GetSfxManager().StopAllAudio();
                    }
                    // The trigger is cleared once the scene change is accepted; while the
                    // parents' transition plays it is refused and asked again on the next update.
                    m_onOtherSceneTriggered = !m_puzzleEntity.SetNextScene(m_otherSceneIdOnSolved);
                }
            }
        }

        public bool IsBusy()
        {
            return m_puzzleChecker.IsBusy();
        }
        #endregion

        #region IGenericObserver<OnSolvedEvent>
        public void ReceiveMessage(OnSolvedPuzzleGeneratorEvent ev)
        {
            // Solved events are ignored while the checker refuses play.
            if (!m_puzzleChecker.CanPlay())
            {
                return;
            }

            // There is no break, so an id listed twice runs SetTransition twice for one event.
            for (int i = 0; i < m_solvedPuzGenIds.Count; ++i)
            {
                if (ev.m_puzzleGeneratorId == m_solvedPuzGenIds[i])
                {
                    SetTransition();
                }
            }
        }

        public void ReceiveMessage(OnSolvedPuzzleEntityEvent ev)
        {
            if (!m_puzzleChecker.CanPlay())
            {
                return;
            }

            if (ev.m_puzzleId== m_solvedPuzzleEntityId)
            {
                SetTransition();
            }
        }

        public void ReceiveMessage(OnSolvedOtherPuzzleGeneratorEvent ev)
        {
            if (!m_puzzleChecker.CanPlay())
            {
                return;
            }

            if (ev.m_puzzleGeneratorId == m_solvedOtherPuzzleGeneratorId && ev.m_puzzleId == m_solvedOtherPuzzleEntityId)
            {
                SetTransition();
            }
        }

        public void ReceiveMessage(WillShowPuzzleEntityEvent ev)
        {
            if (ev.IsShow)
            {
                if (string.IsNullOrEmpty(m_otherSceneId))
                {
                    return;
                }

                GameEngine gengine = m_puzzleEntity.GetGameStarter().GetGameEngine();
                GamePersisters persistermanager = gengine.GetSystem<GamePersisters>();
                LAScenePersister scenepersister = persistermanager.GetPersister<LAScenePersister>();
                if (null != scenepersister)
                {
                    LASceneData scene = scenepersister.GetSceneData(m_otherSceneId);
                    if (scene != null)
                    {
                        PuzzleEntityData puzzleEntData = scene.m_puzzleEntitiesData.Find(x => x.m_id == m_otherScenePuzzleEntityId);
                        // Skipped once this generator is solved, so a later show does not arm the
                        // scene change again.
                        if (puzzleEntData != null && !m_puzzleGenData.m_hasSolved)
                        {
                            // match to solved for specific puzzle gen 
                            bool hasSolved = false;
                            // With a generator id set, only that generator's saved flag counts;
                            // otherwise the whole entity's flag does.
                            if (!string.IsNullOrEmpty(m_otherScenePuzzleGenId))
                            {
                                var puzzleGenData = puzzleEntData.m_puzzleDatas.Find(x => x.m_id == m_otherScenePuzzleGenId);
                                if (puzzleGenData != null && puzzleGenData.m_hasSolved)
                                {
                                    hasSolved = true;
                                }
                            }
                            #region target any solved for the puzzle entity
                            else if (puzzleEntData.m_hasSolved)
                            {
                                hasSolved = true;
                            }
                            #endregion

                            // need to have the condition true to transition
                            if (hasSolved)
                            {
                                m_onOtherSceneTriggered = true;
                                SetTransition();
                            }
                        }
                    }
                }
            }
        }
        #endregion

        private void SetTransition()
        {
            // Set before playing, so HasSolved is already true while the transitions run.
            m_hasTransitioned = true;

            for (int i = 0; i < m_transitionables.Count; ++i)
            {
                // Every transition uses the shared on-solved transition id.
                m_transitionables[i].SetPlay(GameConstants.ON_SOLVED_TRANSITION_ID);
            }
        }

        private bool HasOtherPuzzleEntitySolved()
        {
            // Returns false without reading save data when this generator is already solved or no
            // entity id is configured.
            if (m_puzzleGenData.m_hasSolved || string.IsNullOrEmpty(m_solvedPuzzleEntityId))
            {
                return false;
            }

            GameEngine gengine = m_puzzleEntity.GetGameStarter().GetGameEngine();
            GamePersisters persistermanager = gengine.GetSystem<GamePersisters>();
            LAScenePersister scenepersister = persistermanager.GetPersister<LAScenePersister>();
            if (null != scenepersister)
            {
                LASceneData scene = scenepersister.GetCurSceneData();
                if (scene != null)
                {
                    // Reads the current scene's saved data rather than a live puzzle entity, so it
                    // sees only what was persisted.
                    PuzzleEntityData puzzleEntData = scene.m_puzzleEntitiesData.Find(x => x.m_id == m_solvedPuzzleEntityId);
                    if (puzzleEntData != null)
                    {
                        if (puzzleEntData.m_hasSolved)
                        {
                            Debug.Log("found puz ent data solved");
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private bool HasOtherPuzzleGenSolved()
        {
            // Both the entity id and the generator id are required; if either is empty, the check
            // is off.
            if (m_puzzleGenData.m_hasSolved || string.IsNullOrEmpty(m_solvedOtherPuzzleGeneratorId) || string.IsNullOrEmpty(m_solvedOtherPuzzleEntityId))
            {
                return false;
            }

            GameEngine gengine = m_puzzleEntity.GetGameStarter().GetGameEngine();
            GamePersisters persistermanager = gengine.GetSystem<GamePersisters>();
            LAScenePersister scenepersister = persistermanager.GetPersister<LAScenePersister>();
            if (null != scenepersister)
            {
                LASceneData scene = scenepersister.GetCurSceneData();
                if (scene != null)
                {
                    PuzzleEntityData puzzleEntData = scene.m_puzzleEntitiesData.Find(x => x.m_id == m_solvedOtherPuzzleEntityId);
                    if (puzzleEntData != null)
                    {
                        PuzzleGeneratorData puzzleGenData = puzzleEntData.m_puzzleDatas.Find(x => x.m_id == m_solvedOtherPuzzleGeneratorId);
                        if (puzzleGenData != null && puzzleGenData.m_hasSolved)
                        {
                            Debug.Log("found other puzzle gen solved");
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}
