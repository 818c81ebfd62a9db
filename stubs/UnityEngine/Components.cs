// Stand-in of Unity (UnityEngine): Component, Behaviour, Transform, RectTransform. Not Unity's code; written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Component : Object
{
    internal GameObject m_GameObject;
    public GameObject gameObject => m_GameObject;
    public Transform transform => m_GameObject?.transform;
    public override string name { get => m_GameObject?.name ?? m_Name; set { if (m_GameObject != null) m_GameObject.name = value; } }

    public T GetComponent<T>() => m_GameObject.GetComponent<T>();
    public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
    public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();

    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
        m_GameObject.SendMessage(methodName, value, options);
    public void SendMessage(string methodName, SendMessageOptions options) => m_GameObject.SendMessage(methodName, null, options);
}

public class Behaviour : Component
{
    internal bool m_Enabled = true;
    /// <summary>State only for engine components; a MonoBehaviour gets OnEnable/OnDisable as it changes.</summary>
    public bool enabled
    {
        get => m_Enabled;
        set { if (m_Enabled == value) return; m_Enabled = value; if (this is MonoBehaviour b && !m_Destroyed) b.Refresh(); }
    }
    public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
}

/// <summary>Position, rotation, scale and the hierarchy. Rotation is ignored by positions (UI use).</summary>
public class Transform : Component
{
    [NonSerialized] internal Transform m_Parent;
    [NonSerialized] internal readonly List<Transform> m_Children = new List<Transform>();
    internal Vector3 m_LocalPosition;
    internal Quaternion m_LocalRotation = Quaternion.identity;
    internal Vector3 m_LocalScale = Vector3.one;

    internal Transform() { }

    public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
    public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
    public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
    public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

    /// <summary>Origin of a root transform (a root RectTransform sits at the screen's centre).</summary>
    internal virtual Vector3 RootOrigin => Vector3.zero;

    public Vector3 position
    {
        get => m_Parent == null ? RootOrigin + m_LocalPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, m_LocalPosition);
        set
        {
            if (m_Parent == null) { m_LocalPosition = value - RootOrigin; return; }
            Vector3 d = value - m_Parent.position, s = m_Parent.lossyScale;
            m_LocalPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
        }
    }
    public Quaternion rotation
    {
        get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
        set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
    }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    /// <summary>
    /// Multiplies scales down the parent chain only; Unity's lossyScale also takes rotation into
    /// account.
    /// </summary>
    public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
    static float Div(float a, float b) => b == 0 ? 0 : a / b;

    // hierarchy
    public Transform parent { get => m_Parent; set => SetParent(value, true); }
    public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
    public int childCount => m_Children.Count;
    public Transform GetChild(int index)
    {
        if (index < 0 || index >= m_Children.Count) throw new IndexOutOfRangeException("Transform child out of bounds");
        return m_Children[index];
    }
    public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.m_Parent) if (t == p) return true; return false; }
    public Transform Find(string path)
    {
        var t = this;
        foreach (var part in path.Split('/'))
        {
            if (part.Length == 0) continue;
            t = t.m_Children.Find(c => c.gameObject.name == part);
            if (t == null) return null;
        }
        return t;
    }

    public void SetParent(Transform p) => SetParent(p, true);
    public void SetParent(Transform p, bool worldPositionStays) => SetParent(p, worldPositionStays, true);
    internal void SetParent(Transform p, bool worldPositionStays, bool refresh)
    {
        if (p is not null && p.m_Destroyed) p = null;
        if (ReferenceEquals(p, m_Parent)) return;
        if (p != null && p.IsChildOf(this)) { Debug.LogError("SetParent: a transform cannot become a child of its own child"); return; }
        bool wasActive = m_GameObject.activeInHierarchy;
        Vector3 pos = position, scale = lossyScale;
        Quaternion rot = rotation;
        Unlink();
        if (p != null) LinkTo(p); else if (m_GameObject.m_Scene) GameObject.s_Roots.Add(m_GameObject);
        if (worldPositionStays)
        {
            position = pos;
            rotation = rot;
            Vector3 ps = p == null ? Vector3.one : p.lossyScale;
            m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
        }
        if (refresh && wasActive != m_GameObject.activeInHierarchy) m_GameObject.RefreshTree();
    }
    internal void LinkTo(Transform p) { m_Parent = p; p.m_Children.Add(this); }
    internal void Unlink()
    {
        if (m_Parent != null) m_Parent.m_Children.Remove(this); else GameObject.s_Roots.Remove(m_GameObject);
        m_Parent = null;
    }

    IList Siblings => m_Parent != null ? m_Parent.m_Children : (IList)GameObject.s_Roots;
    object Me => m_Parent != null ? this : m_GameObject;
    public void SetSiblingIndex(int index)
    {
        var s = Siblings;
        if (!s.Contains(Me)) return;
        s.Remove(Me);
        s.Insert(Math.Clamp(index, 0, s.Count), Me);
    }
    public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
}

/// <summary>UI transform: anchors and pivot centred, so anchoredPosition is the local position's x and y.</summary>
public sealed class RectTransform : Transform
{
    internal Vector2 m_SizeDelta = new Vector2(100, 100);
    internal override Vector3 RootOrigin => new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

    public Vector2 anchoredPosition { get => m_LocalPosition; set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
    public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
    public Rect rect => new Rect(-m_SizeDelta.x / 2, -m_SizeDelta.y / 2, m_SizeDelta.x, m_SizeDelta.y);
}
