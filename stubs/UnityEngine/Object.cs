// Stand-in for the Unity engine (UnityEngine): Object, the base of scene objects and assets.
using System;

namespace UnityEngine;

public class Object
{
    [NonSerialized] internal bool m_destroyed;

    public virtual string name { get; set; }
    public override string ToString() => name + " (" + GetType().FullName + ")";
    public override bool Equals(object o) => o is Object x ? this == x : o == null && !this;
    public override int GetHashCode() => base.GetHashCode();

    static bool Dead(Object o) => (object)o == null || o.m_destroyed;
    public static implicit operator bool(Object o) => !Dead(o);
    public static bool operator ==(Object a, Object b)
    {
        return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);

    // The game only instantiates, destroys and keeps GameObjects.
    public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
    /// <summary>
    /// Passing a Component makes the cast throw InvalidCastException, while Unity clones the
    /// component's GameObject and returns the copy's component.
    /// </summary>
    public static Object Instantiate(Object original) => Cloner.Clone((GameObject)original);
    public static void Destroy(Object obj) => EngineLoop.QueueDestroy((GameObject)obj);
    public static void DontDestroyOnLoad(Object target) => ((GameObject)target).transform.root.gameObject.m_keep = true;
}
