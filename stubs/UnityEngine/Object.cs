// Stand-in of Unity (UnityEngine): Object (destroy, instantiate, destroyed-equals-null) and GameObject. Not Unity's code; written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    static int s_NextId;
    internal string m_Name = "";
    internal bool m_Destroyed;
    readonly int m_Id = ++s_NextId;

    public virtual string name { get => m_Name; set => m_Name = value ?? ""; }
    public int GetInstanceID() => m_Id;
    public override string ToString() => name + " (" + GetType().FullName + ")";

    internal static bool IsNull(Object o) => o is null || o.m_Destroyed;
    public static implicit operator bool(Object o) => !IsNull(o);
    public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
    public static bool operator !=(Object a, Object b) => !(a == b);

    /// <summary>Destroyed at the end of the frame (or once `t` seconds of game time have passed).</summary>
    public static void Destroy(Object obj, float t = 0f)
    {
        if (obj is null) return;
        Host.s_PendingDestroy.Add((obj, Time.timeAsDouble + t));
    }

    public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent, false);
    public static Object Instantiate(Object original) => Instantiate(original, null, false);

    /// <summary>Deep copy of a GameObject tree (or of the tree of a component's object) into the scene.</summary>
    public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
    {
        if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
        var srcGo = original as GameObject ?? (original as Component)?.gameObject;
        if (srcGo == null)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            Serialization.CopyState(original, copy, o => o);
            copy.m_Name = original.m_Name + "(Clone)";
            return copy;
        }
        var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        var root = CloneTree(srcGo, map);
        root.m_Name = srcGo.m_Name + "(Clone)";
        Func<Object, Object> remap = o => o is not null && map.TryGetValue(o, out var c) ? c : o;
        foreach (var pair in map)
            if (pair.Key is Component sc) { Serialization.CopyState(sc, (Component)pair.Value, remap); Serialization.FillDefaults((Component)pair.Value); }
        GameObject.s_Roots.Add(root);
        Host.s_Behaviours.AddRange(root.Behaviours());
        if (parent != null) root.transform.SetParent(parent, worldPositionStays, false);
        root.RefreshTree();
        return map[original];
    }

    static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
    {
        var go = new GameObject(src.m_Name, true, src.transform is RectTransform);
        go.m_Active = src.m_Active;
        map[src] = go;
        map[src.transform] = go.transform;
        foreach (var c in src.m_Components)
        {
            if (c is Transform || c.m_Destroyed) continue;
            var copy = (Component)Activator.CreateInstance(c.GetType(), true);
            go.Attach(copy);
            map[c] = copy;
        }
        foreach (var child in src.transform.m_Children)
        {
            var cc = CloneTree(child.gameObject, map);
            cc.transform.LinkTo(go.transform);
        }
        return go;
    }
}

public sealed class GameObject : Object
{
    internal static readonly List<GameObject> s_Roots = new List<GameObject>();
    /// <summary>The scene's root objects in order (for the host's walks: raycasts, screen text).</summary>
    internal static IReadOnlyList<GameObject> SceneRoots => s_Roots;
    /// <summary>Set by the prefab loader: objects made meanwhile are assets (not in the scene, no callbacks).</summary>
    internal static bool s_MakingAssets;

    internal readonly List<Component> m_Components = new List<Component>();
    internal readonly bool m_Scene;
    internal bool m_Active = true;

    public GameObject() : this("New Game Object") { }
    public GameObject(string name) : this(name, false, false) { }
    internal GameObject(string name, bool detached, bool rect)
    {
        m_Name = name ?? "";
        m_Scene = !s_MakingAssets;
        Attach(rect ? new RectTransform() : new Transform());
        if (m_Scene && !detached) s_Roots.Add(this);
    }

    public Transform transform => (Transform)m_Components[0];
    public bool activeSelf => m_Active;
    public bool activeInHierarchy => m_Scene && !m_Destroyed && m_Active && (transform.m_Parent == null || transform.m_Parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        if (m_Active == value) return;
        m_Active = value;
        RefreshTree();
    }

    internal void Attach(Component c)
    {
        c.m_GameObject = this;
        m_Components.Add(c);
    }

    /// <summary>Brings every behaviour of this tree up to date with its object's state (Awake, OnEnable, OnDisable).</summary>
    internal void RefreshTree()
    {
        if (m_Scene) foreach (var b in Behaviours()) b.Refresh();
    }
    /// <summary>This object and all under it, depth first.</summary>
    internal List<GameObject> Tree(List<GameObject> into = null)
    {
        (into ??= new List<GameObject>()).Add(this);
        foreach (var t in transform.m_Children) t.gameObject.Tree(into);
        return into;
    }
    internal List<MonoBehaviour> Behaviours() => Tree().SelectMany(g => g.m_Components.OfType<MonoBehaviour>()).ToList();

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type type)
    {
        if (type == null || type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
        {
            Debug.LogError("AddComponent: " + type + " is not a concrete component type");
            return null;
        }
        if (typeof(Transform).IsAssignableFrom(type))
        {
            if (type == typeof(RectTransform) && !(transform is RectTransform)) ReplaceTransform();
            return transform;
        }
        foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            foreach (var req in rc.m_Types)
                if (req != null && GetComponent(req) == null) AddComponent(req);
        // DisallowMultipleComponent is not checked here, so a second copy is always added; Unity
        // refuses it with an error.
        var comp = (Component)Activator.CreateInstance(type, true);
        Serialization.FillDefaults(comp);
        Attach(comp);
        if (m_Scene && comp is MonoBehaviour b)
        {
            Host.s_Behaviours.Add(b);
            b.Refresh();
        }
        return comp;
    }

    void ReplaceTransform()
    {
        var old = transform;
        var rt = new RectTransform { m_LocalPosition = old.m_LocalPosition, m_LocalRotation = old.m_LocalRotation, m_LocalScale = old.m_LocalScale };
        rt.m_GameObject = this;
        rt.m_Parent = old.m_Parent;
        rt.m_Children.AddRange(old.m_Children);
        foreach (var ch in rt.m_Children) ch.m_Parent = rt;
        if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
        m_Components[0] = rt;
        old.m_Destroyed = true;
    }

    public T GetComponent<T>() { foreach (var c in m_Components) if (!c.m_Destroyed && c is T t) return t; return default; }
    public Component GetComponent(Type type) { foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c; return null; }
    public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in m_Components) if (!c.m_Destroyed && c is T t) l.Add(t); return l.ToArray(); }

    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
        MonoBehaviour.Deliver(this, methodName, value, options);
    public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
}

public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
