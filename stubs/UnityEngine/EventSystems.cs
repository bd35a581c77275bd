// Stand-in for the Unity engine (UnityEngine.EventSystems): pointer events, handlers, EventTrigger, and PointerInput,
// which sends a tap or drag to a named object the way Unity's input module would (no raycasting).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position, delta, pressPosition;
        public bool dragging, eligibleForClick;
        public int clickCount;
        public InputButton button;
        public GameObject pointerEnter, pointerPress, rawPointerPress, pointerDrag;
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public enum EventTriggerType
    {
        PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, Scroll = 7,
        UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14,
        Submit = 15, Cancel = 16
    }

    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
        IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        void Run(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry e in triggers.ToArray())
                if (e.eventID == id && e.callback != null) e.callback.Invoke(eventData);
        }

        public virtual void OnPointerEnter(PointerEventData eventData) { Run(EventTriggerType.PointerEnter, eventData); }
        public virtual void OnPointerExit(PointerEventData eventData) { Run(EventTriggerType.PointerExit, eventData); }
        public virtual void OnPointerDown(PointerEventData eventData) { Run(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Run(EventTriggerType.PointerUp, eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { Run(EventTriggerType.PointerClick, eventData); }
        public virtual void OnBeginDrag(PointerEventData eventData) { Run(EventTriggerType.BeginDrag, eventData); }
        public virtual void OnDrag(PointerEventData eventData) { Run(EventTriggerType.Drag, eventData); }
        public virtual void OnEndDrag(PointerEventData eventData) { Run(EventTriggerType.EndDrag, eventData); }
        public virtual void OnDrop(PointerEventData eventData) { Run(EventTriggerType.Drop, eventData); }
    }

    // Harness, not Unity API. The pointer is pressed on go (a CanvasGroup with blocksRaycasts off on it or a parent
    // hides it: nothing is sent and false is returned) and released over go. Events go out in Unity's order; each is
    // delivered as ExecuteEvents does: to every active, enabled handler on the first object, from the target up
    // through its parents, that has one. A handler's exception is logged and kept in EngineLoop.Errors.
    public static class PointerInput
    {
        // Down, up and click at go's world position.
        public static bool Tap(GameObject go)
        {
            PointerEventData e = Press(go, go.transform.position);
            if (e == null) return false;
            Release(go, e);
            return true;
        }

        // Down at from; then `steps` equal moves to `to`: the first move sends begin-drag, each sends drag (position, delta);
        // then up, click (dragging still true) when the pressed object also took the drag, else drop; end-drag; exit.
        public static bool Drag(GameObject go, Vector2 from, Vector2 to, int steps = 5)
        {
            PointerEventData e = Press(go, from);
            if (e == null) return false;
            for (int i = 1; i <= steps; i++)
            {
                Vector2 p = Vector2.Lerp(from, to, (float)i / steps);
                e.delta = p - e.position;
                e.position = p;
                if (e.pointerDrag == null || (!e.dragging && e.delta == Vector2.zero)) continue;
                if (!e.dragging)
                {
                    Execute<IBeginDragHandler>(e.pointerDrag, h => h.OnBeginDrag(e));
                    e.dragging = true;
                    if (e.pointerPress != e.pointerDrag)
                    {
                        Execute<IPointerUpHandler>(e.pointerPress, h => h.OnPointerUp(e));
                        e.eligibleForClick = false;
                        e.pointerPress = null;
                    }
                }
                Execute<IDragHandler>(e.pointerDrag, h => h.OnDrag(e));
            }
            Release(go, e);
            return true;
        }

        static PointerEventData Press(GameObject go, Vector2 pos)
        {
            if (!go.activeInHierarchy || !CanvasGroup.Allows(go, true)) return null;
            PointerEventData e = new PointerEventData(EventSystem.current)
            {
                position = pos, pressPosition = pos, eligibleForClick = true, clickCount = 1, pointerEnter = go, rawPointerPress = go
            };
            for (Transform t = go.transform; t != null; t = t.parent)
                Execute<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(e));
            e.pointerPress = ExecuteHierarchy<IPointerDownHandler>(go, h => h.OnPointerDown(e)) ?? GetEventHandler<IPointerClickHandler>(go);
            e.pointerDrag = GetEventHandler<IDragHandler>(go);
            return e;
        }

        static void Release(GameObject go, PointerEventData e)
        {
            Execute<IPointerUpHandler>(e.pointerPress, h => h.OnPointerUp(e));
            if (e.eligibleForClick && e.pointerPress != null && e.pointerPress == GetEventHandler<IPointerClickHandler>(go))
                Execute<IPointerClickHandler>(e.pointerPress, h => h.OnPointerClick(e));
            else if (e.pointerDrag != null && e.dragging)
                ExecuteHierarchy<IDropHandler>(go, h => h.OnDrop(e));
            e.eligibleForClick = false;
            e.pointerPress = e.rawPointerPress = null;
            if (e.pointerDrag != null && e.dragging) Execute<IEndDragHandler>(e.pointerDrag, h => h.OnEndDrag(e));
            e.dragging = false;
            e.pointerDrag = null;
            for (Transform t = go.transform; t != null; t = t.parent)
                Execute<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(e));
            e.pointerEnter = null;
        }

        static List<T> Handlers<T>(GameObject go)
        {
            List<T> r = new List<T>();
            if (go != null && go.activeInHierarchy)
                foreach (Component c in go.GetComponents<Component>())
                    if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) r.Add(h);
            return r;
        }

        static bool Execute<T>(GameObject go, Action<T> call)
        {
            List<T> hs = Handlers<T>(go);
            foreach (T h in hs)
            {
                try { call(h); }
                catch (Exception ex) { EngineLoop.Errors.Add(ex); Debug.LogException(ex); }
            }
            return hs.Count > 0;
        }

        static GameObject GetEventHandler<T>(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> call)
        {
            GameObject target = GetEventHandler<T>(go);
            if (target != null) Execute(target, call);
            return target;
        }
    }
}
