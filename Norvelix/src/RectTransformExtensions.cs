using UnityEngine;

namespace Norvelix
{
    /// <summary>
    /// Size, position and rotation shortcuts on a RectTransform.
    /// </summary>
    public static class RectTransformExtensions
    {
        public static void SetSize(this RectTransform rt, Vector2 size)
        {
            rt.sizeDelta = size;
        }

        public static Vector2 GetSize(this RectTransform rt)
        {
            return rt.rect.size;
        }

        public static void SetWidth(this RectTransform rt, float width)
        {
            rt.sizeDelta = new Vector2(width, rt.sizeDelta.y);
        }

        /// <summary>
        /// Multiplies the current size, e.g. a native size.
        /// </summary>
        public static void SetMultiplySize(this RectTransform rt, float multiplier)
        {
            rt.sizeDelta = rt.sizeDelta * multiplier;
        }

        public static void SetPos(this RectTransform rt, Vector2 pos)
        {
            rt.anchoredPosition = pos;
        }

        public static void SetPos(this RectTransform rt, Vec2 pos)
        {
            rt.anchoredPosition = new Vector2(pos.m_x, pos.m_y);
        }

        /// <summary>
        /// World z rotation in 0 to 360, not rounded.
        /// </summary>
        public static float GetRotation(this RectTransform rt)
        {
            return rt.eulerAngles.z;
        }

        public static void SetRotation(this RectTransform rt, float angle)
        {
            rt.rotation = Quaternion.Euler(0f, 0f, angle);
        }

        public static void SetRotation(this RectTransform rt, Vector3 eulerAngles)
        {
            rt.eulerAngles = eulerAngles;
        }

        /// <summary>
        /// Would rt, moved to the anchored position, overlap other where it stands now? Edges that
        /// only touch do not count. Rotation is ignored.
        /// </summary>
        public static bool WillIntersect(this RectTransform rt, RectTransform other, Vector2 anchoredPos)
        {
            Vector3 shift;
            if (null != rt.parent)
            {
                shift = rt.parent.TransformPoint(anchoredPos) - rt.parent.TransformPoint(rt.anchoredPosition);
            }
            else
            {
                shift = anchoredPos - rt.anchoredPosition;
            }

            Vector3 pos = rt.position + shift;
            Vector3 scale = rt.lossyScale;
            Rect r = rt.rect;
            Vector3 otherPos = other.position;
            Vector3 otherScale = other.lossyScale;
            Rect o = other.rect;

            return pos.x + r.xMin * scale.x < otherPos.x + o.xMax * otherScale.x
                && otherPos.x + o.xMin * otherScale.x < pos.x + r.xMax * scale.x
                && pos.y + r.yMin * scale.y < otherPos.y + o.yMax * otherScale.y
                && otherPos.y + o.yMin * otherScale.y < pos.y + r.yMax * scale.y;
        }
    }
}
