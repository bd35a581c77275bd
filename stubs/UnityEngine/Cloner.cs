// Stand-in for the Unity engine (UnityEngine): Instantiate's copy of a hierarchy and its serialized field values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

static class Cloner
{
    internal static bool s_building;
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public static GameObject Clone(GameObject src)
    {
        Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        s_building = true;
        GameObject copy;
        try
        {
            copy = CopyTree(src, map);
            foreach (KeyValuePair<Object, Object> p in map)
                if (p.Key is Component c) CopyFields(c, p.Value, c.GetType(), map);
            copy.name = src.name + "(Clone)";
        }
        finally { s_building = false; }
        if (copy.activeInHierarchy) Lifecycle.SetTreeActive(copy.transform, true);
        return copy;
    }

    static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
    {
        GameObject go = new GameObject(src.name, src.transform.GetType());
        go.m_active = src.m_active;
        map[src] = go;
        foreach (Component c in src.m_components)
        {
            Component n = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
            if (!(c is Transform)) go.Attach(n);
            map[c] = n;
        }
        foreach (Transform ch in src.transform.m_children)
        {
            Transform t = CopyTree(ch.gameObject, map).transform;
            t.m_parent = go.transform;
            go.transform.m_children.Add(t);
        }
        return go;
    }

    static bool Engine(Type t) => t.Assembly == typeof(Object).Assembly;

    // Unity's rule: public or [SerializeField], not static, not [NonSerialized]; the stand-in's own types keep all their state.
    internal static IEnumerable<FieldInfo> Serialized(Type type)
    {
        for (Type t = type; t != null && t != typeof(object) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(Fields))
                if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (Engine(t) || f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    yield return f;
    }

    static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map)
    {
        foreach (FieldInfo f in Serialized(type))
        {
            object v = Copy(f.GetValue(src), map, out bool ok);
            if (ok) f.SetValue(dst, v);
        }
    }

    static object Copy(object v, Dictionary<Object, Object> map, out bool ok)
    {
        ok = true;
        if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
        if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
        // Delegates are copied here and pointed at the clone's objects; Unity does not serialize
        // plain C# delegates, so Instantiate leaves such fields at their initial values.
        if (v is Delegate d) return Remap(d, map);
        Type t = v.GetType();
        if (v is Array arr)
        {
            Array a = Array.CreateInstance(t.GetElementType(), arr.Length);
            for (int i = 0; i < arr.Length; i++) a.SetValue(Copy(arr.GetValue(i), map, out _), i);
            return a;
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            IList l = (IList)Activator.CreateInstance(t);
            foreach (object e in (IList)v) l.Add(Copy(e, map, out _));
            return l;
        }
        if (t.IsValueType && !t.IsDefined(typeof(SerializableAttribute), false)) return v;
        if (t.Assembly == typeof(object).Assembly || !(Engine(t) || t.IsDefined(typeof(SerializableAttribute), false))) { ok = false; return v; }
        object n = t.IsValueType ? v : CreateInstance(t);
        CopyFields(v, n, t, map);
        return n;
    }

    static object CreateInstance(Type t)
    {
        return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
    }

    static Delegate Remap(Delegate d, Dictionary<Object, Object> map)
    {
        Delegate r = null;
        foreach (Delegate e in d.GetInvocationList())
            r = Delegate.Combine(r, e.Target is Object o && map.TryGetValue(o, out Object m)
                ? Delegate.CreateDelegate(d.GetType(), m, e.Method) : e);
        return r;
    }
}
