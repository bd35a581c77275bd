/*
 * Opens the map screen when its opener condition allows it, and passes the unlocked scene ids from
 * MapData and the current scene id from LASceneData to the view. InitGameController prepares the
 * view and resolves the condition; StartGameController does nothing.
 */
using UnityEngine;

namespace Norvelix
{
    public class MapController : UnityEngine.MonoBehaviour, IGameController
    {
        public MapView m_mapView;
        private GamePersisters m_gamePersisters;
        public GameObject m_openerConditionObj;
        private IButtonOpenerCondition m_openerCondition;
        public void InitGameController(IGameStarter gameStarter)
        {
            m_mapView.Setup();
            m_gamePersisters = gameStarter.GetGameEngine().GetSystem<GamePersisters>();
            // The linked object must carry an IButtonOpenerCondition, because ShowMap calls it
            // without a null check.
            m_openerCondition = m_openerConditionObj.GetComponent<IButtonOpenerCondition>();
        }

        public void StartGameController()
        {
        }

        public void ShowMap()
        {
            if(false == m_openerCondition.CanTap())
            {
                return;
            }
            MapData mapData = m_gamePersisters.GetData<MapData>();
            LASceneData laSceneData = m_gamePersisters.GetData<LASceneData>();
            m_mapView.ShowMapView(mapData.m_openedSceneIds, laSceneData.m_sceneId);
        }
    }
}
