/*
 * Keeps the licence flag in a file under Application.persistentDataPath, read and written through
 * the shared serializer. After Init, GetModel returns a non-null IapData. Save and Reset both
 * write the current model.
 */
using System.IO;
using UnityEngine;

namespace Norvelix
{
    /// <summary>
    /// Same load or create pattern as the map persister. A game reset keeps the purchase: it only
    /// writes it.
    /// </summary>
    public class IapPersister : MonoBehaviour, IPersister, IGenericPersister<IapData>
    {
        private const string FILE_NAME = "purchase";
        private IapData m_iapData;

        public static string GetPath()
        {
            // For example, persistentDataPath/purchase.json.
            return Path.Combine(Application.persistentDataPath, FILE_NAME + GameConstants.SAVED_FILE_FORMAT);
        }

        public void Save(IDataSerializer serializer)
        {
            serializer.Save<IapData>(m_iapData, GetPath());
        }

        public void Reset(IDataSerializer serializer)
        {
            Save(serializer);
        }

        public void Init(GamePersisters persisters, IDataSerializer serializer)
        {
            // Any null result from Load counts as a first run: a free-version IapData replaces it
            // and is written at once.
            m_iapData = serializer.Load<IapData>(GetPath());
            if (m_iapData == null)
            {
                Debug.Log("purchase data doesnt exist, create new");
                m_iapData = new IapData();
                serializer.Save<IapData>(m_iapData, GetPath());
            }
        }

        /// <summary>
        /// Null until Init has run.
        /// </summary>
        public IapData GetModel()
        {
            return m_iapData;
        }
    }
}
