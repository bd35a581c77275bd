// Stand-in for the Unity engine (UnityEngine.UI and CanvasGroup): UI components as plain state holders.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;

        // Whether the groups on go and its parents let it take pointer input (raycast) or be interactable.
        internal static bool Allows(GameObject go, bool raycast)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                    if (g.enabled && !(raycast ? g.blocksRaycasts : g.interactable)) return false;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    // Takes pointer-down, so a press on it or below it is not routed to a parent.
    public class Selectable : MonoBehaviour, IPointerDownHandler
    {
        public void OnPointerDown(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();

        // Checked again here: an earlier handler of the same click may have turned the button off.
        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && CanvasGroup.Allows(gameObject, false)) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        [SerializeField] float m_Value;

        // Range 0..1, Unity's default.
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public abstract class LayoutGroup : MonoBehaviour { }
    public class HorizontalLayoutGroup : LayoutGroup { }
}
