/*
 * Loads, saves and resets the diary save file under Application.persistentDataPath through the
 * given serializer, and holds the loaded DiaryData for others to read through GetModel.
 */
using System.IO;
using UnityEngine;

namespace Norvelix
{
    public class DiaryPersister : MonoBehaviour, IPersister, IGenericPersister<DiaryData>
    {
        private DiaryData m_diaryData;

        public static string GetPath()
        {
            return Path.Combine(Application.persistentDataPath, "diarydata" + GameConstants.SAVED_FILE_FORMAT);
        }

        #region IPersister
        public void Save(IDataSerializer serializer)
        {
            serializer.Save<DiaryData>(m_diaryData, GetPath());
        }

        public void Reset(IDataSerializer serializer)
        {
            m_diaryData = new DiaryData();
            serializer.Save<DiaryData>(m_diaryData, GetPath());
        }

        /// <summary>
        /// Must run before Save or GetModel, which otherwise work on null; when nothing can be
        /// loaded, an empty DiaryData is created and written at once so the file exists afterwards.
        /// </summary>
        public void Init(GamePersisters persisters, IDataSerializer serializer)
        {
            m_diaryData = serializer.Load<DiaryData>(GetPath());
            if (m_diaryData == null)
            {
                Debug.Log("diary data doesnt exist, create new");
                m_diaryData = new DiaryData();
                serializer.Save<DiaryData>(m_diaryData, GetPath());
            }
        }

        public DiaryData GetModel()
        {
            return m_diaryData;
        }

        #endregion

    }


}
