/*
 * Loads, saves and resets the note-diary save file under Application.persistentDataPath through
 * the given serializer, and holds the loaded NoteDiaryData for others to read through GetModel.
 */
using System.IO;
using UnityEngine;

namespace Norvelix
{
    public class NoteDiaryPersister: MonoBehaviour, IPersister, IGenericPersister<NoteDiaryData>
    {
        private NoteDiaryData m_data;

        public static string GetPath()
        {
            return Path.Combine(Application.persistentDataPath, "notediarydata" + GameConstants.SAVED_FILE_FORMAT);
        }

        #region IPersister
        public void Save(IDataSerializer serializer)
        {
            serializer.Save<NoteDiaryData>(m_data, GetPath());
        }

        public void Reset(IDataSerializer serializer)
        {
            m_data = new NoteDiaryData();
            serializer.Save<NoteDiaryData>(m_data, GetPath());
        }

        /// <summary>
        /// Must run before Save or GetModel, which otherwise work on null; when nothing can be
        /// loaded, an empty NoteDiaryData is created and written at once so the file exists
        /// afterwards.
        /// </summary>
        public void Init(GamePersisters persisters, IDataSerializer serializer)
        {
            m_data = serializer.Load<NoteDiaryData>(GetPath());
            if (m_data == null)
            {
                Debug.Log("note diary data doesnt exist, create new");
                m_data = new NoteDiaryData();
                serializer.Save<NoteDiaryData>(m_data, GetPath());
            }
        }

        public NoteDiaryData GetModel()
        {
            return m_data;
        }

        #endregion

    }


}
