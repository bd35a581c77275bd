// Stand-in for the Unity engine (UnityEngine): Object, the base of scene objects and assets.
using System;

namespace UnityEngine;

public class Object
{
    static int s_nextId;
    int m_id = ++s_nextId;
    string m_name;
    [NonSerialized] internal bool m_destroyed;

    public virtual string name { get => m_name; set => m_name = value; }
    public int GetInstanceID() => m_id;
    public override string ToString() => name + " (" + GetType().FullName + ")";
    public override bool Equals(object o) => o is Object x ? this == x : o == null && !this;
    public override int GetHashCode() => m_id;

    static bool Dead(Object o) => (object)o == null || o.m_destroyed;
    public static implicit operator bool(Object o) => !Dead(o);
    public static bool operator ==(Object a, Object b)
    {
        return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);

    public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
    public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }
    public static Object Instantiate(Object original) => Cloner.Clone(original, null);
    public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent);

    public static void Destroy(Object obj) => EngineLoop.QueueDestroy(obj, 0f);
    public static void Destroy(Object obj, float t) => EngineLoop.QueueDestroy(obj, t);
    public static void DestroyImmediate(Object obj) => EngineLoop.DestroyNow(obj);
    public static void DontDestroyOnLoad(Object target)
    {
        GameObject go = target as GameObject ?? (target as Component)?.gameObject;
        if (go != null) go.transform.root.gameObject.m_keep = true;
    }

    public static T FindObjectOfType<T>() where T : Object
    {
        foreach (GameObject go in EngineLoop.s_objects.ToArray())
            if (go.activeInHierarchy)
                foreach (Component c in go.m_components)
                    if (c is T t && (!(c is Behaviour b) || b.enabled)) return t;
        return null;
    }

    internal Object ShallowCopy() { Object o = (Object)MemberwiseClone(); o.m_id = ++s_nextId; return o; }
}
