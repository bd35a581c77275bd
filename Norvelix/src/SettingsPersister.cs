using System.IO;
using UnityEngine;

namespace Norvelix
{
    /// <summary>
    /// Same load or create pattern as the map persister. A game reset keeps the player's settings
    /// and the object other systems hold; it only writes them.
    /// </summary>
    public class SettingsPersister : MonoBehaviour, IPersister, IGenericPersister<SettingsData>
    {
        private const string FILE_NAME = "settings";
        private SettingsData m_settingsData;

        public static string GetPath()
        {
            return Path.Combine(Application.persistentDataPath, FILE_NAME + GameConstants.SAVED_FILE_FORMAT);
        }

        public void Save(IDataSerializer serializer)
        {
            serializer.Save<SettingsData>(m_settingsData, GetPath());
        }

        public void Reset(IDataSerializer serializer)
        {
            Save(serializer);
        }

        public void Init(GamePersisters persisters, IDataSerializer serializer)
        {
            m_settingsData = serializer.Load<SettingsData>(GetPath());
            if (m_settingsData == null)
            {
                Debug.Log("settings data doesnt exist, create new");
                m_settingsData = new SettingsData();
                serializer.Save<SettingsData>(m_settingsData, GetPath());
            }
        }

        public SettingsData GetModel()
        {
            return m_settingsData;
        }
    }
}
