/*
 * Holds the map's scene tiles, indexed by scene id. Setup grays every tile, SetEnableMapUnit
 * colors or grays one tile, and SetGlowPos puts a pulsing glow on one tile.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

namespace Norvelix
{
    public class MapContainer : MonoBehaviour
    {
        public List<MapUnit> m_mapUnits;
        private Dictionary<string, MapUnit> m_mapUnitDicts = new Dictionary<string, MapUnit>();
        public Material m_grayscale;
        public Image m_glow;
        public void Setup()
        {
            foreach (MapUnit mapUnit in m_mapUnits)
            {
                // Dictionary.Add throws on a repeated scene id, so ids must be unique and Setup
                // must run only once.
                m_mapUnitDicts.Add(mapUnit.m_sceneId, mapUnit);
                mapUnit.Setup();
                mapUnit.SetEnable(false, m_grayscale);
            }
        }

        public void SetEnableMapUnit(string sceneId, bool isEnabled)
        {
            // Unknown scene ids are ignored.
            if (m_mapUnitDicts.ContainsKey(sceneId))
            {
                m_mapUnitDicts[sceneId].SetEnable(isEnabled, m_grayscale);
            }
        }

        public void SetGlowPos(string sceneId)
        {
            // Stops the previous pulse first. For an unknown id, the glow stays where it was with
            // no tween running.
            DOTween.Kill(m_glow);
            if (m_mapUnitDicts.ContainsKey(sceneId))
            {
                m_glow.gameObject.SetActive(true);
                m_glow.rectTransform.localPosition = m_mapUnitDicts[sceneId].GetRectTransform().localPosition;
                m_glow.color = Color.white;
                // Fades from opaque white to clear over one second and repeats without end.
                m_glow.DOFade(0f, 1f).SetLoops(-1);
            }
        }
    }
}
