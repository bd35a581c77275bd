/*
 * Serializable list of the scene ids unlocked on the map, which the constructor creates empty.
 */
using System.Collections.Generic;
using System;
namespace Norvelix
{
    [Serializable]
    public class MapData
    {
        public List<string> m_openedSceneIds;
        public MapData()
        {
            m_openedSceneIds = new List<string>();
        }
    }
}
