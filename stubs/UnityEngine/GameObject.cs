// Stand-in for the Unity engine (UnityEngine): GameObject, its components and activation.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> m_components = new List<Component>();
    internal bool m_active = true, m_keep, m_asset;

    public GameObject(string name) : this(name, new Type[0]) { }
    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        EngineLoop.s_objects.Add(this);
        Type tt = Array.Exists(components, t => typeof(RectTransform).IsAssignableFrom(t) || t.Namespace == "UnityEngine.UI")
            ? typeof(RectTransform) : typeof(Transform);
        Attach((Component)Activator.CreateInstance(tt, true));
        foreach (Type t in components)
            if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
    }

    public Transform transform => (Transform)m_components[0];
    public bool activeSelf => m_active;
    public bool activeInHierarchy
    {
        get
        {
            for (Transform t = transform; ; t = t.m_parent)
            {
                if (!t.gameObject.m_active) return false;
                if (t.m_parent == null) return !t.gameObject.m_asset;
            }
        }
    }

    internal void Attach(Component c)
    {
        c.m_gameObject = this;
        m_components.Add(c);
        if (c is Behaviour) EngineLoop.s_behaviours.Add((Behaviour)c);
    }

    public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
    public Component AddComponent(Type type)
    {
        if (typeof(Transform).IsAssignableFrom(type))
        {
            if (type.IsInstanceOfType(transform)) return transform;
            Transform old = transform, n = (Transform)Activator.CreateInstance(type, true);
            n.m_gameObject = this;
            n.CopyFrom(old);
            m_components[0] = n;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = n;
            foreach (Transform ch in n.m_children) ch.m_parent = n;
            old.m_destroyed = true;
            return n;
        }
        foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
        if (type.Namespace == "UnityEngine.UI" && !(transform is RectTransform)) AddComponent(typeof(RectTransform));
        Component c = (Component)Activator.CreateInstance(type, true);
        Attach(c);
        if (activeInHierarchy && !Cloner.s_building) Lifecycle.Activate(c);
        return c;
    }

    public Component GetComponent(Type type) => m_components.Find(c => type.IsInstanceOfType(c));
    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
    public T[] GetComponents<T>() => Cast<T>(m_components.FindAll(c => c is T));

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        List<Component> r = new List<Component>();
        Collect(transform, typeof(T), includeInactive, r);
        return Cast<T>(r);
    }
    static void Collect(Transform t, Type type, bool inactive, List<Component> r)
    {
        if (!inactive && !t.gameObject.activeInHierarchy) return;
        foreach (Component c in t.gameObject.m_components) if (type.IsInstanceOfType(c)) r.Add(c);
        foreach (Transform ch in t.m_children) Collect(ch, type, inactive, r);
    }
    /// <summary>
    /// Checks every ancestor whether active or not, while Unity's GetComponentInParent with no
    /// argument skips inactive GameObjects, so this stub can return a component where Unity would
    /// return a higher one or null.
    /// </summary>
    public T GetComponentInParent<T>()
    {
        for (Transform t = transform; t != null; t = t.m_parent)
        {
            T c = t.gameObject.GetComponent<T>();
            if (c != null) return c;
        }
        return default(T);
    }
    static T[] Cast<T>(List<Component> l) => l.ConvertAll(c => (T)(object)c).ToArray();

    public void SetActive(bool value)
    {
        if (m_active == value) return;
        bool was = activeInHierarchy;
        m_active = value;
        if (was != activeInHierarchy) Lifecycle.SetTreeActive(transform, !was);
    }

    /// <summary>
    /// The name is compared whole, so a name containing '/' only matches an object named exactly
    /// that, while Unity reads '/' as a path through the hierarchy.
    /// </summary>
    public static GameObject Find(string name)
    {
        return EngineLoop.s_objects.Find(g => !g.m_destroyed && g.name == name && g.activeInHierarchy);
    }
}
