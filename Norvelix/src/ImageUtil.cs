/*
 * Wraps one UI Image given at construction and reads or writes its sprite, color, alpha,
 * visibility and the size, anchored position, rotation and scale of its RectTransform. Each call
 * acts directly on the wrapped Image, and the class keeps no other state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix
{
    public class ImageUtil
    {
        Image m_image;

        public ImageUtil(Image img)
        {
            m_image = img;
        }

        public void SetSize(Vector2 size)
        {
            m_image.rectTransform.sizeDelta = size;
        }

        public void SetColor(string color)
        {
            m_image.color = ColorExt.HexToColor(color);
        }

        public void SetPos(Vec2 pos)
        {
            SetPos(new Vector2(pos.m_x, pos.m_y));
        }

        public void SetPos(Vector2 pos)
        {
            m_image.rectTransform.anchoredPosition = pos;
        }

        /// <summary>
        /// Color is a struct and the color property returns a copy, so the alpha is changed on a
        /// local copy that is then written back.
        /// </summary>
        public void SetAlpha(float alpha)
        {
            Color tmp = m_image.color;
            tmp.a = alpha;
            m_image.color = tmp;
        }

        public void SetSprite(Sprite sprite)
        {
            m_image.sprite = sprite;
        }

        public void SetVisible(bool isVisible)
        {
            m_image.enabled = isVisible;
        }

        public void SetRotation(float angle)
        {
            // Sets the world rotation around z only, so any x or y tilt is replaced.
            m_image.rectTransform.rotation = Quaternion.Euler(0f, 0f, angle);
        }

        public void SetScale(Vector2 scale)
        {
            m_image.rectTransform.localScale = scale;
        }

        public float GetAlpha()
        {
            return m_image.color.a;
        }

        public bool GetVisible()
        {
            return m_image.enabled;
        }

        /// <summary>
        /// Reads the laid-out rect size, which can differ from the sizeDelta written by SetSize
        /// when the anchors are stretched.
        /// </summary>
        public float GetWidth()
        {
            return m_image.rectTransform.rect.width;  
        }

        public float GetHeight()
        {
            return m_image.rectTransform.rect.height;
        }

        public float GetPosX()
        {
            return m_image.rectTransform.anchoredPosition.x;
        }

        public float GetPosY()
        {
            return m_image.rectTransform.anchoredPosition.y;
        }

        public Vector2 GetPos()
        {
            return m_image.rectTransform.anchoredPosition;
        }

        public Color GetImageColor()
        {
            return m_image.color;
        }

        public Sprite GetSprite()
        {
            return m_image.sprite;
        }

        public string GetSpriteName()
        {
            // A missing Image or a missing sprite both yield an empty string.
            if (m_image == null)
            {
                return string.Empty;
            }

            return m_image.sprite == null ? string.Empty : m_image.sprite.name;
        }

        public Vector2 GetScale()
        {
            return m_image.rectTransform.localScale;
        }

        /// <summary>
        /// eulerAngles reports z in 0 to 360, so after SetRotation(-90) this returns 270; the value
        /// is rounded to a whole degree.
        /// </summary>
        public float GetRotation()
        {
            return Mathf.Round(m_image.rectTransform.eulerAngles.z);
        }
    }
}
