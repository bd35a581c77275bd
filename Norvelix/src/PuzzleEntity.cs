using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    /// <summary>
    /// Root of a puzzle prefab. It hands the saved data to the generators below it, drives them each
    /// frame and passes their solves on to its observers and to the puzzle controller.
    /// </summary>
    public class PuzzleEntity : MonoBehaviour
    {
        public PuzzleEntityData m_puzzleEntityData;

        private IGameStarter m_gameStarter;
        private IPuzzleController m_puzzleController;
        private List<IPuzzleGenerator> m_puzzleGenerators = new List<IPuzzleGenerator>();
        /// <summary>
        /// Generators whose solve has been announced, or that were saved as solved.
        /// </summary>
        private List<IPuzzleGenerator> m_solvedGenerators = new List<IPuzzleGenerator>();
        private MessageManager m_messageManager = new MessageManager();

        /// <summary>
        /// Keeps the saved data object itself, so solves land in the scene data that is saved. Each
        /// generator gets the saved entry with its own id before any generator runs Init.
        /// </summary>
        public void InitPuzzleEntity(IGameStarter gameStarter, PuzzleEntityData data, IPuzzleController puzzleController)
        {
            m_gameStarter = gameStarter;
            m_puzzleEntityData = data;
            m_puzzleController = puzzleController;

            // The instance is still inactive here, so inactive generators are included.
            m_puzzleGenerators.AddRange(GetComponentsInChildren<IPuzzleGenerator>(true));
            for (int i = 0; i < m_puzzleGenerators.Count; ++i)
            {
                string id = m_puzzleGenerators[i].GetPuzzleGeneratorData().m_id;
                PuzzleGeneratorData savedData = data.m_puzzleDatas.Find(x => x.m_id == id);
                if (null != savedData)
                {
                    m_puzzleGenerators[i].SetPuzzleGeneratorData(savedData);
                }
            }

            for (int i = 0; i < m_puzzleGenerators.Count; ++i)
            {
                m_puzzleGenerators[i].Init(this);
                if (m_puzzleGenerators[i].GetPuzzleGeneratorData().m_hasSolved)
                {
                    m_solvedGenerators.Add(m_puzzleGenerators[i]);
                }
                if (m_puzzleGenerators[i] is IObserver)
                {
                    m_messageManager.AddObserver(m_puzzleGenerators[i] as IObserver);
                }
            }
        }

        public void OnCompleteInitPuzzles()
        {
            for (int i = 0; i < m_puzzleGenerators.Count; ++i)
            {
                m_puzzleGenerators[i].OnDoneInitAll();
            }
        }

        void Update()
        {
            for (int i = 0; i < m_puzzleGenerators.Count; ++i)
            {
                m_puzzleGenerators[i].UpdatePuzzleGenerator();
            }
        }

        /// <summary>
        /// Before InitPuzzleEntity (building scene data in the editor) the generator list is taken
        /// from the generators' own data.
        /// </summary>
        public PuzzleEntityData GetPuzzleEntityData()
        {
            if (null == m_puzzleController)
            {
                m_puzzleEntityData.m_puzzleDatas = new List<PuzzleGeneratorData>();
                foreach (IPuzzleGenerator generator in GetComponentsInChildren<IPuzzleGenerator>(true))
                {
                    m_puzzleEntityData.m_puzzleDatas.Add(generator.GetPuzzleGeneratorData());
                }
            }
            return m_puzzleEntityData;
        }

        public IGameStarter GetGameStarter()
        {
            return m_gameStarter;
        }

        public ITransitionable GetTransitionable()
        {
            return GetComponent<ITransitionable>();
        }

        public bool IsBusy()
        {
            for (int i = 0; i < m_puzzleGenerators.Count; ++i)
            {
                if (m_puzzleGenerators[i].IsBusy())
                {
                    return true;
                }
            }
            return false;
        }

        public void AddPuzzleObserver(IObserver observer)
        {
            m_messageManager.AddObserver(observer);
        }

        public void WillShowPuzzle()
        {
            m_messageManager.BroadcastMessage(new WillShowPuzzleEntityEvent(true));
        }

        public void WillHidePuzzle()
        {
            m_messageManager.BroadcastMessage(new WillShowPuzzleEntityEvent(false));
        }

        /// <summary>
        /// Another entity of the scene has been solved.
        /// </summary>
        public void SetPuzzleEntitySolved(string puzzleId)
        {
            m_messageManager.BroadcastMessage(new OnSolvedPuzzleEntityEvent(puzzleId));
        }

        /// <summary>
        /// A generator of another entity of the scene has been solved.
        /// </summary>
        public void SetOtherPuzzleGeneratorSolved(string puzzleId, string puzzleGenId)
        {
            m_messageManager.BroadcastMessage(new OnSolvedOtherPuzzleGeneratorEvent(puzzleId, puzzleGenId));
        }

        /// <summary>
        /// Called after a generator's data is marked solved. Each newly solved generator is
        /// announced once, here and to the other entities; when all are solved the entity is marked
        /// solved before its own observers and the other entities hear of it.
        /// </summary>
        public void CheckPuzzleGeneratorsHaveSolved()
        {
            bool hasAllSolved = true;
            for (int i = 0; i < m_puzzleGenerators.Count; ++i)
            {
                PuzzleGeneratorData data = m_puzzleGenerators[i].GetPuzzleGeneratorData();
                if (!data.m_hasSolved)
                {
                    hasAllSolved = false;
                }
                else if (!m_solvedGenerators.Contains(m_puzzleGenerators[i]))
                {
                    m_solvedGenerators.Add(m_puzzleGenerators[i]);
                    m_messageManager.BroadcastMessage(new OnSolvedPuzzleGeneratorEvent(data.m_id));
                    m_puzzleController.NotifyOtherPuzzleGenHasSolved(m_puzzleEntityData.m_id, data.m_id);
                }
            }

            if (hasAllSolved && !m_puzzleEntityData.m_hasSolved)
            {
                m_puzzleEntityData.m_hasSolved = true;
                m_messageManager.BroadcastMessage(new OnSolvedPuzzleEntityEvent(m_puzzleEntityData.m_id));
                m_puzzleController.CheckAllPuzzleSolved(m_puzzleEntityData.m_id);
            }
        }

        /// <summary>
        /// A generator id that this entity does not hold counts as solved.
        /// </summary>
        public bool HasPuzzleGeneratorSolved(string puzzleGeneratorId)
        {
            for (int i = 0; i < m_puzzleGenerators.Count; ++i)
            {
                PuzzleGeneratorData data = m_puzzleGenerators[i].GetPuzzleGeneratorData();
                if (data.m_id == puzzleGeneratorId)
                {
                    return data.m_hasSolved;
                }
            }
            return true;
        }

        public bool CheckPuzzleEntityHasSolved(string puzzleId)
        {
            return m_puzzleController.HasPuzzleSolved(puzzleId);
        }

        public bool HasAllPuzzleEntitiesSolved()
        {
            return m_puzzleController.HasAllPuzzleSolved();
        }

        public bool SetNextScene(string sceneId)
        {
            return m_puzzleController.SetNextScene(sceneId);
        }

        public bool SwitchPuzzleEntity(string id)
        {
            return m_puzzleController.SwitchPuzzleEntity(id);
        }
    }
}
