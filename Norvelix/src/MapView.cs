/*
 * Shows the map screen and updates its tiles: unlocked scenes are colored and the current scene
 * gets the glow.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Norvelix
{
    public class MapView : UnityEngine.MonoBehaviour
    {
        public MapContainer m_mapContainer;
        public CSceneController m_sceneController;

        public void Setup()
        {
            m_mapContainer.Setup();
        }

        public void ShowMapView(List<string> openedIds, string curSceneId)
        {
            // Asks the scene controller to make the "MapScreen" entry visible before the tiles are
            // updated.
            SetVisibleData setVisibleData = new SetVisibleData("MapScreen", true, true);
            m_sceneController.ProcessSceneEvent(setVisibleData);
            for(int i = 0; i < openedIds.Count; ++i)
            {
                // Only enables tiles, so tiles colored when the map was opened earlier stay
                // colored.
                m_mapContainer.SetEnableMapUnit(openedIds[i], true);
            }
            m_mapContainer.SetGlowPos(curSceneId);
        }
    }
}
