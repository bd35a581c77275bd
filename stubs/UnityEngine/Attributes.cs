// Stand-in for the Unity engine (UnityEngine): inspector and component attributes.
using System;

namespace UnityEngine;

[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
/// <summary>
/// The tooltip text is dropped, whereas Unity's attribute keeps it in a tooltip field.
/// </summary>
[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    internal readonly Type m_Type0;
    public RequireComponent(Type type) => m_Type0 = type;
}
