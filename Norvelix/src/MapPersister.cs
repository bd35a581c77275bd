/*
 * Loads, saves and resets the MapData file under the application's persistent data path. Init
 * loads the file and, when the serializer returns null, writes a new empty model straight away.
 * Reset replaces the model with an empty one and saves it. GetModel returns the live object that
 * Save writes.
 */
using UnityEngine;
using System.IO;

namespace Norvelix
{
    public class MapPersister : UnityEngine.MonoBehaviour, IPersister, IGenericPersister<MapData>
    {
        private const string FILE_NAME = "mapdata";
        private MapData m_mapData;

        public static string GetPath()
        {
            return Path.Combine(Application.persistentDataPath, FILE_NAME + GameConstants.SAVED_FILE_FORMAT);
        }

        public void Save(IDataSerializer serializer)
        {
            serializer.Save<MapData>(m_mapData, GetPath());
        }

        public void Reset(IDataSerializer serializer)
        {
            m_mapData = new MapData();
            serializer.Save<MapData>(m_mapData, GetPath());
        }

        public void Init(GamePersisters persisters, IDataSerializer serializer)
        {
            // Same path that GetPath returns.
            string path = Path.Combine(Application.persistentDataPath, FILE_NAME + GameConstants.SAVED_FILE_FORMAT);
            m_mapData = serializer.Load<MapData>(path);
            if(m_mapData == null)
            {
                Debug.Log("map data doesnt exist, create new");
                m_mapData = new MapData();

                serializer.Save<MapData>(m_mapData, path);
            }
        }
        public MapData GetModel()
        {
            return m_mapData;
        }
    }
}
