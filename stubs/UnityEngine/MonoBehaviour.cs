// Stand-in of Unity (UnityEngine): MonoBehaviour (lifecycle messages, coroutines, SendMessage). Not Unity's code; written from the game's calls.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Reflection;

namespace UnityEngine;

public class MonoBehaviour : Behaviour
{
    [NonSerialized] internal bool m_Awoken, m_Started, m_OnEnabled;

    /// <summary>Awake once the object is first active; OnEnable/OnDisable as "enabled and active" changes.</summary>
    internal void Refresh()
    {
        if (m_Destroyed || m_GameObject == null || !m_GameObject.m_Scene) return;
        bool active = m_GameObject.activeInHierarchy;
        if (!active) StopAllCoroutines();
        if (active && !m_Awoken) { m_Awoken = true; Call("Awake"); }
        bool on = !m_Destroyed && m_Enabled && m_GameObject.activeInHierarchy;
        if (on && !m_OnEnabled) { m_OnEnabled = true; Call("OnEnable"); }
        else if (!on && m_OnEnabled) { m_OnEnabled = false; Call("OnDisable"); }
    }

    // ---- lifecycle messages, found by name (any visibility, most derived first), cached per type ----
    static readonly ConcurrentDictionary<(Type, string, int), MethodInfo> s_Methods = new ConcurrentDictionary<(Type, string, int), MethodInfo>();
    internal static MethodInfo FindMethod(Type type, string name, int paramCount) => s_Methods.GetOrAdd((type, name, paramCount), k =>
    {
        for (var t = k.Item1; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (m.Name == k.Item2 && m.GetParameters().Length == k.Item3 && !m.IsGenericMethodDefinition) return m;
        return null;
    });

    /// <summary>Calls a lifecycle message if the type has it; an exception is logged and the frame goes on.</summary>
    internal bool Call(string message, object arg = null, bool withArg = false)
    {
        var m = FindMethod(GetType(), message, withArg ? 1 : 0);
        if (m == null) return false;
        try
        {
            var r = m.Invoke(this, withArg ? new[] { arg } : null);
            // Only Start's returned IEnumerator is run as a coroutine here; Unity also runs
            // messages such as OnCollisionEnter as coroutines when they return IEnumerator.
            if (r is IEnumerator e && message == "Start") StartCoroutine(e);
        }
        catch (Exception ex) { Debug.LogException(ex); }
        return true;
    }

    /// <summary>SendMessage: every component of the object with a method of that name gets it.</summary>
    internal static void Deliver(GameObject go, string name, object value, SendMessageOptions options)
    {
        bool received = false;
        if (go != null && go.activeInHierarchy)
            foreach (var c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || !(c is MonoBehaviour b)) continue;
                var m1 = FindMethod(c.GetType(), name, 1);
                var m0 = FindMethod(c.GetType(), name, 0);
                if (m1 != null && (value != null || m0 == null) && TryArg(m1.GetParameters()[0].ParameterType, value, out var arg))
                { received = true; Invoke(b, m1, new[] { arg }); }
                else if (m0 != null) { received = true; Invoke(b, m0, null); }
            }
        if (!received && options == SendMessageOptions.RequireReceiver)
            Debug.LogError("SendMessage " + name + " has no receiver!");
    }
    static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
    {
        try { m.Invoke(b, args); }
        catch (Exception ex) { Debug.LogException(ex); }
    }
    static bool TryArg(Type t, object value, out object arg)
    {
        arg = value;
        if (value == null) { if (t.IsValueType) arg = Activator.CreateInstance(t); return true; }
        if (t.IsInstanceOfType(value)) return true;
        try { arg = Convert.ChangeType(value, t); return true; } catch { return false; }
    }

    // ---- coroutines ----
    public Coroutine StartCoroutine(IEnumerator routine) => Start(routine, null);
    public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
    public Coroutine StartCoroutine(string methodName, object value)
    {
        var m = FindMethod(GetType(), methodName, 1);
        object[] args = null;
        if (m != null) args = new[] { TryArg(m.GetParameters()[0].ParameterType, value, out var a) ? a : null };
        else m = FindMethod(GetType(), methodName, 0);
        if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
        {
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }
        return Start((IEnumerator)m.Invoke(this, args), methodName);
    }

    Coroutine Start(IEnumerator routine, string method)
    {
        // A null routine is only logged here and null returned, unlike Unity, which throws
        // NullReferenceException.
        if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
        if (m_GameObject == null || !m_GameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            return null;
        }
        var c = new Coroutine(this, routine, method);
        Host.s_Coroutines.Add(c);
        c.Resume();
        return c;
    }

    public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_Owner == this) routine.Stop(); }
    public void StopCoroutine(IEnumerator routine) { foreach (var c in Host.s_Coroutines.ToArray()) if (c.m_Owner == this && c.m_Root == routine) c.Stop(); }
    public void StopCoroutine(string methodName) { foreach (var c in Host.s_Coroutines.ToArray()) if (c.m_Owner == this && c.m_Method == methodName) c.Stop(); }
    public void StopAllCoroutines() { foreach (var c in Host.s_Coroutines.ToArray()) if (c.m_Owner == this) c.Stop(); }
}
