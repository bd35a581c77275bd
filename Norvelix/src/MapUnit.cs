/*
 * One scene tile on the map, drawn either in color or with a shared grayscale material.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Norvelix
{
    public class MapUnit : MonoBehaviour
    {
        public string m_sceneId;
        public Image m_content;
        public Image m_stroke;
        public Text m_text;
        /// <summary>
        /// Null until Setup runs.
        /// </summary>
        private RectTransform m_rectTransform;
        public void Setup()
        {
            m_rectTransform = GetComponent<RectTransform>();
        }

        public RectTransform GetRectTransform()
        {
            return m_rectTransform;
        }

        public void SetEnable(bool isEnabled, Material Grayscale)
        {
            // A null material makes each graphic fall back to its default material, which is how
            // the tile returns to color.
            Material mat = isEnabled == true ? null : Grayscale;
            m_content.material = mat;
            m_stroke.material = mat;
            m_text.material = mat;
        }
    }
}
