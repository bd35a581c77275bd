/*
 * Keeps one LAPlayerData in memory and stores it in a file under the persistent data path.
 */
using UnityEngine;
using Norvelix;

public class LAPlayerPersister : MonoBehaviour, IPersister, IGenericPersister<LAPlayerData> {
	private LAPlayerData m_playerData;

	public static string GetPath() {
		return System.IO.Path.Combine (Application.persistentDataPath, "playerdata" + GameConstants.SAVED_FILE_FORMAT);
	}

	#region IPersister implementation
	public void Save (IDataSerializer serializer)
	{
		serializer.Save<LAPlayerData>(m_playerData, GetPath());
	}

	public void Reset (IDataSerializer serializer)
	{
		m_playerData = new LAPlayerData();
		serializer.Save<LAPlayerData>(m_playerData, GetPath());
	} 

    /// <summary>
    /// If no file loads, a default record is created and written at once, so later Loads find a
    /// file.
    /// </summary>
    public void Init (GamePersisters persisters, IDataSerializer serializer)
    {
		m_playerData = serializer.Load<LAPlayerData>(GetPath());
        if (null == m_playerData) {
           	Debug.Log ("player data doesnt exist, create new");
            m_playerData =  new LAPlayerData ();
            serializer.Save<LAPlayerData>(m_playerData, GetPath());
        }
    }
    #endregion

    #region IGenericPersister implementation
    /// <summary>
    /// Returns the stored instance itself, so a caller's changes are written by the next Save.
    /// </summary>
    public LAPlayerData GetModel() {
        
        return m_playerData;
    }
    #endregion
}
