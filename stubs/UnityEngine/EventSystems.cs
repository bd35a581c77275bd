// Stand-in for the Unity engine (UnityEngine.EventSystems): pointer events, handlers, EventTrigger, and PointerInput,
// which sends a tap or drag to a named object the way Unity's input module would (no raycasting).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position, delta, pressPosition;
        public bool dragging, eligibleForClick;
        public GameObject pointerPress, pointerDrag;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    // The game only registers click entries.
    public enum EventTriggerType { PointerClick }

    // Like Unity's, it also takes pointer-down and drag, so a press or drag on its object is not routed to a parent.
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerClickHandler, IDragHandler
    {
        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public UnityEvent<BaseEventData> callback = new UnityEvent<BaseEventData>();
        }

        public List<Entry> triggers = new List<Entry>();

        public void OnPointerDown(PointerEventData eventData) { }
        public void OnDrag(PointerEventData eventData) { }
        public void OnPointerClick(PointerEventData eventData)
        {
            foreach (Entry e in triggers.ToArray())
                if (e.eventID == EventTriggerType.PointerClick && e.callback != null) e.callback.Invoke(eventData);
        }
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
        // then up, click (dragging still true) when the pressed object also took the drag, and end-drag. A frame runs
        // after each drag, as Unity's input module sends at most one drag event a frame.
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
                EngineLoop.RunFrame();
            }
            Release(go, e);
            return true;
        }

        static PointerEventData Press(GameObject go, Vector2 pos)
        {
            if (!go.activeInHierarchy || !CanvasGroup.Allows(go, true)) return null;
            PointerEventData e = new PointerEventData { position = pos, pressPosition = pos, eligibleForClick = true };
            e.pointerPress = ExecuteHierarchy<IPointerDownHandler>(go, h => h.OnPointerDown(e)) ?? GetEventHandler<IPointerClickHandler>(go);
            e.pointerDrag = GetEventHandler<IDragHandler>(go);
            return e;
        }

        static void Release(GameObject go, PointerEventData e)
        {
            Execute<IPointerUpHandler>(e.pointerPress, h => h.OnPointerUp(e));
            if (e.eligibleForClick && e.pointerPress != null && e.pointerPress == GetEventHandler<IPointerClickHandler>(go))
                Execute<IPointerClickHandler>(e.pointerPress, h => h.OnPointerClick(e));
            if (e.pointerDrag != null && e.dragging) Execute<IEndDragHandler>(e.pointerDrag, h => h.OnEndDrag(e));
        }

        static List<T> Handlers<T>(GameObject go)
        {
            List<T> r = new List<T>();
            if (go != null && go.activeInHierarchy)
                foreach (Component c in go.GetComponents<Component>())
                    if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) r.Add(h);
            return r;
        }

        static void Execute<T>(GameObject go, Action<T> call)
        {
            foreach (T h in Handlers<T>(go))
            {
                try { call(h); }
                catch (Exception ex) { EngineLoop.Errors.Add(ex); Debug.LogException(ex); }
            }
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
