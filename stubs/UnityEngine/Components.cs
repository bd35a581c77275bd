// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour and their life cycle.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Component : Object
{
    [NonSerialized] internal GameObject m_gameObject;
    [NonSerialized] internal bool m_awoken, m_started, m_on;

    public GameObject gameObject => m_gameObject;
    public Transform transform => m_gameObject.transform;
    public override string name { get => m_gameObject.name; set => m_gameObject.name = value; }

    public T GetComponent<T>() => m_gameObject.GetComponent<T>();
    public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();
}

public class Behaviour : Component
{
    bool m_enabled = true;
    public bool enabled
    {
        get => m_enabled;
        set
        {
            if (m_enabled == value) return;
            m_enabled = value;
            if (m_gameObject != null && m_gameObject.activeInHierarchy && m_awoken) Lifecycle.Switch(this, value);
        }
    }
    public bool isActiveAndEnabled => m_enabled && m_gameObject.activeInHierarchy && !m_destroyed;
}

public class MonoBehaviour : Behaviour
{
    public static void print(object message) => Debug.Log(message);
}

static class Lifecycle
{
    static readonly Dictionary<(Type, string), MethodInfo> s_cache = new Dictionary<(Type, string), MethodInfo>();

    public static void Call(Component c, string method)
    {
        MethodInfo m;
        if (!s_cache.TryGetValue((c.GetType(), method), out m))
        {
            for (Type t = c.GetType(); m == null && t != typeof(Component); t = t.BaseType)
                m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            s_cache[(c.GetType(), method)] = m;
        }
        if (m == null) return;
        // The return value is thrown away, so an IEnumerator Start or other message only creates
        // its iterator and runs none of its body; Unity runs an IEnumerator Start as a coroutine.
        try { m.Invoke(c, null); }
        catch (TargetInvocationException e)
        {
            EngineLoop.Errors.Add(e.InnerException);
            Debug.LogException(e.InnerException);
        }
    }

    // Awake (once) then OnEnable (if enabled) for a component that is now active in hierarchy.
    public static void Activate(Component c)
    {
        if (c.m_destroyed) return;
        if (!c.m_awoken) { c.m_awoken = true; Call(c, "Awake"); }
        if (c is Behaviour b && b.enabled && !c.m_destroyed && c.gameObject.activeInHierarchy) Switch(c, true);
    }

    // OnEnable / OnDisable, each only once per change of state.
    public static void Switch(Component c, bool on)
    {
        if (c.m_on == on) return;
        c.m_on = on;
        Call(c, on ? "OnEnable" : "OnDisable");
    }

    public static void SetTreeActive(Transform t, bool active)
    {
        foreach (Component c in t.gameObject.m_components.ToArray())
            if (active) Activate(c); else Switch(c, false);
        foreach (Transform ch in t.m_children.ToArray())
            if (ch.gameObject.m_active) SetTreeActive(ch, active);
    }
}
