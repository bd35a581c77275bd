using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    /// <summary>
    /// Holds the IPersister components of its object and children and the one serializer they share.
    /// Every model is loaded in InitSystem, so other systems can read them in StartSystem.
    /// </summary>
    public class GamePersisters : MonoBehaviour, ISystem
    {
        private List<IPersister> m_persisters = new List<IPersister>();
        private IDataSerializer m_serializer;

        public void InitSystem(GameEngine gameEngine)
        {
            m_serializer = new JsonDataSerializer();
            m_persisters.AddRange(GetComponentsInChildren<IPersister>(true));

            // The scene persister reads the player data, so the player persister goes first.
            IPersister player = GetPersister<LAPlayerPersister>();
            if (player != null)
            {
                m_persisters.Remove(player);
                m_persisters.Insert(0, player);
            }

            for (int i = 0; i < m_persisters.Count; ++i)
            {
                m_persisters[i].Init(this, m_serializer);
            }
        }

        public void StartSystem()
        {
        }

        public void OnChangeScene(int index)
        {
        }

        /// <summary>
        /// Returns the model of the first persister that is an IGenericPersister of T, or default.
        /// </summary>
        public T GetData<T>()
        {
            for (int i = 0; i < m_persisters.Count; ++i)
            {
                IGenericPersister<T> persister = m_persisters[i] as IGenericPersister<T>;
                if (persister != null)
                {
                    return persister.GetModel();
                }
            }

            return default(T);
        }

        public T GetPersister<T>() where T : class
        {
            return m_persisters.Find(x => x is T) as T;
        }

        public void SaveAll()
        {
            for (int i = 0; i < m_persisters.Count; ++i)
            {
                m_persisters[i].Save(m_serializer);
            }
        }

        /// <summary>
        /// Settings and the purchase are kept, so the objects other systems hold stay in use.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < m_persisters.Count; ++i)
            {
                m_persisters[i].Reset(m_serializer);
            }
        }
    }
}
