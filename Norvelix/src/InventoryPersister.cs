/*
 * Loads, saves and resets the InventoryData file under the application's persistent data path.
 * Init loads the file and, when the serializer returns null, creates an empty model and writes it
 * at once, so the file exists afterwards. Reset writes a new empty model every time it is called.
 * GetModel returns the live object, so any changes made to it are what Save writes.
 */
using UnityEngine;
using System.IO;

namespace Norvelix
{
    public class InventoryPersister : UnityEngine.MonoBehaviour, IPersister, IGenericPersister<InventoryData>
    {
        private const string FILE_NAME = "inventorydata";
        private InventoryData m_inventoryData;

        public static string GetPath()
        {
            return Path.Combine(Application.persistentDataPath, FILE_NAME + GameConstants.SAVED_FILE_FORMAT);
        }

        public void Save(IDataSerializer serializer)
        {
            serializer.Save<InventoryData>(m_inventoryData, GetPath());
        }

        public void Reset(IDataSerializer serializer)
        {
            m_inventoryData = new InventoryData();
            serializer.Save<InventoryData>(m_inventoryData, GetPath());
        }

        public void Init(GamePersisters persisters, IDataSerializer serializer)
        {
            // Same path that GetPath returns.
            string path = Path.Combine(Application.persistentDataPath, FILE_NAME + GameConstants.SAVED_FILE_FORMAT);
            m_inventoryData = serializer.Load<InventoryData>(path);
            if(m_inventoryData == null)
            {
                Debug.Log("inventory data doesnt exist, create new");
                m_inventoryData = new InventoryData();

                serializer.Save<InventoryData>(m_inventoryData, path);
            }
        }

        public InventoryData GetModel()
        {
            return m_inventoryData;
        }
    }
}
