// Stand-in of Unity (UnityEngine): attributes and ISerializationCallbackReceiver. Not Unity's code; written from the game's calls.
using System;

namespace UnityEngine;

/// <summary>Marks a non-public field as serialized (copied by Instantiate, read and written by JsonUtility).</summary>
[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

/// <summary>AddComponent first adds these component types when the object lacks them.</summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed class RequireComponent : Attribute
{
    internal readonly Type[] m_Types;
    public RequireComponent(Type requiredComponent) { m_Types = new[] { requiredComponent }; }
    public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Types = new[] { requiredComponent, requiredComponent2 }; }
}

/// <summary>JsonUtility calls these around writing and reading.</summary>
public interface ISerializationCallbackReceiver
{
    void OnBeforeSerialize();
    void OnAfterDeserialize();
}
