/*
 * Keeps the ordered list of hint ids not yet used, saved to a file under
 * Application.persistentDataPath. A new or reset list holds m_hintIdPrefix followed by 1 through
 * m_hintCount. The first element is the current hint, and removing it moves on to the next.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

namespace Norvelix
{
    public class HintProgressData
    {
        public List<string> m_hintId;
        public HintProgressData()
        {
            m_hintId = new List<string>();
        }

        public HintProgressData(List<string> hintIds)
        {
            m_hintId = new List<string>(hintIds);
        }

    }

    public class HintPersister : MonoBehaviour, IPersister, IGenericPersister<HintProgressData>
    {
        public string m_hintIdPrefix;
        public int m_hintCount;
        private HintProgressData m_hintData;

        public static string GetPath()
        {
            return Path.Combine(Application.persistentDataPath, "hintdata" + GameConstants.SAVED_FILE_FORMAT);
        }

        #region IPersister
        public void Save(IDataSerializer serializer)
        {
            serializer.Save<HintProgressData>(m_hintData, GetPath());
        }

        public void Reset(IDataSerializer serializer)
        {
            List<string> list = new List<string>();

            // With prefix p and m_hintCount 3 this gives p1, p2, p3; a count of 0 or less gives an
            // empty list.
            for(int i = 1; i <= m_hintCount; i++)
            {
                list.Add(m_hintIdPrefix + i.ToString());
            }
            m_hintData = new HintProgressData(list);
            serializer.Save<HintProgressData>(m_hintData, GetPath());
        }

        /// <summary>
        /// Must run before any other member uses the data; a failed load builds and saves the full
        /// list, the same one Reset produces.
        /// </summary>
        public void Init(GamePersisters persisters, IDataSerializer serializer)
        {
            m_hintData = serializer.Load<HintProgressData>(GetPath());
            if (m_hintData == null)
            {
                Debug.Log("hint data doesnt exist, create new");

                List<string> list = new List<string>();

                for (int i = 1; i <= m_hintCount; i++)
                {
                    list.Add(m_hintIdPrefix + i.ToString());
                }
                m_hintData = new HintProgressData(list);
                serializer.Save<HintProgressData>(m_hintData, GetPath());
            }
        }

        public HintProgressData GetModel()
        {
            return m_hintData;
        }
        #endregion

        /// <summary>
        /// Returns false when the id was not in the list; only the first match is removed.
        /// </summary>
        public bool RemoveHint(string hintId)
        {
            return m_hintData.m_hintId.Remove(hintId);
        }

        public string GetCurHintId()
        {
            // An empty string signals that no hints are left.
            if(m_hintData.m_hintId.Count > 0)
            {
                return m_hintData.m_hintId[0];
            }
            return string.Empty;
        }
    }

}
