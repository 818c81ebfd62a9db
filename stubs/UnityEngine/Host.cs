// Stand-in of Unity (UnityEngine): the host's calls — frame pump, reset, log, screen print. Not Unity's code; written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine;

/// <summary>What the host (Player, tests) calls to run the game: frames, reset, the log and the screen's text.</summary>
public static partial class Host
{
    /// <summary>Simulated seconds per frame.</summary>
    public static float FrameTime = 0.02f;
    /// <summary>Raised every frame after Update and coroutines (tweens tick here).</summary>
    public static event Action Updating;
    /// <summary>Raised by Reset (stand-ins drop their state).</summary>
    public static event Action Resetting;
    /// <summary>Every Debug.Log*/exception line: "Log: msg", "Warning: msg", "Error: msg".</summary>
    public static readonly List<string> Log = new List<string>();
    /// <summary>Texts the IMGUI drew in the last frame.</summary>
    public static readonly List<string> GuiTexts = new List<string>();

    internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
    internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
    internal static readonly List<(Object obj, double due)> s_PendingDestroy = new List<(Object, double)>();

    /// <summary>One frame: time, Start, Update, coroutines, Updating, LateUpdate, OnGUI, pending destroys.</summary>
    public static void Step()
    {
        Time.Advance(FrameTime);
        var live = s_Behaviours.ToArray();
        foreach (var b in live)
            if (!b.m_Destroyed && !b.m_Started && b.isActiveAndEnabled) { b.m_Started = true; b.Call("Start"); }
        foreach (var b in live)
            if (!b.m_Destroyed && b.m_Started && b.isActiveAndEnabled) b.Call("Update");
        foreach (var c in s_Coroutines.ToArray())
            if (c.Ready) c.Resume();
        s_Coroutines.RemoveAll(c => c.m_Done);
        try { Updating?.Invoke(); } catch (Exception ex) { Debug.LogException(ex); }
        foreach (var b in s_Behaviours.ToArray())
            if (!b.m_Destroyed && b.m_Started && b.isActiveAndEnabled) b.Call("LateUpdate");
        GuiTexts.Clear();
        foreach (var b in s_Behaviours.ToArray())
            if (!b.m_Destroyed && b.isActiveAndEnabled) b.Call("OnGUI");
        FlushDestroys();
    }

    /// <summary>Steps until `seconds` of unscaled time have passed.</summary>
    public static void Run(float seconds)
    {
        int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
        for (int i = 0; i < frames; i++) Step();
    }

    /// <summary>OnApplicationPause(paused) to every live behaviour.</summary>
    public static void ApplicationPause(bool paused)
    {
        foreach (var b in s_Behaviours.ToArray())
            if (!b.m_Destroyed && b.m_GameObject.activeInHierarchy) b.Call("OnApplicationPause", paused, true);
    }

    /// <summary>For the next test: every scene object is destroyed without callbacks; clock, log, settings back to their start.</summary>
    public static void Reset()
    {
        foreach (var root in GameObject.s_Roots) MarkDestroyed(root);
        GameObject.s_Roots.Clear();
        s_Behaviours.Clear();
        foreach (var c in s_Coroutines) c.Stop();
        s_Coroutines.Clear();
        GameObject.s_MakingAssets = false;
        s_PendingDestroy.Clear();
        Time.Reset();
        Log.Clear();
        GuiTexts.Clear();
        Random.ResetSeed();
        Application.ResetDefaults();
        Resetting?.Invoke();
    }

    static void MarkDestroyed(GameObject go)
    {
        foreach (var g in go.Tree()) { g.m_Destroyed = true; foreach (var c in g.m_Components) c.m_Destroyed = true; }
    }

    internal static void FlushDestroys()
    {
        for (int guard = 0; guard < 100; guard++)
        {
            var due = s_PendingDestroy.FindAll(p => p.due <= Time.timeAsDouble + 1e-5);
            if (due.Count == 0) return;
            s_PendingDestroy.RemoveAll(due.Contains);
            foreach (var p in due) DestroyNow(p.obj);
        }
    }

    /// <summary>OnDisable, OnDestroy, detach, mark destroyed.</summary>
    internal static void DestroyNow(Object obj)
    {
        if (obj is null || obj.m_Destroyed) return;
        if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead."); return; }
        var go = obj as GameObject;
        var bs = go != null ? go.Behaviours() : obj is MonoBehaviour mb ? new List<MonoBehaviour> { mb } : new List<MonoBehaviour>();
        foreach (var b in bs) if (b.m_OnEnabled) { b.m_OnEnabled = false; b.Call("OnDisable"); }
        foreach (var b in bs) if (b.m_Awoken && !b.m_Destroyed) b.Call("OnDestroy");
        foreach (var b in bs) { b.StopAllCoroutines(); s_Behaviours.Remove(b); }
        if (obj.m_Destroyed) return;
        if (go != null) { go.transform.Unlink(); MarkDestroyed(go); return; }
        if (obj is Component c) c.m_GameObject?.m_Components.Remove(c);
        obj.m_Destroyed = true;
    }

    /// <summary>
    /// The screen as text: active nodes that carry a component of the game's own, indented by nesting (at most 3 deep),
    /// each followed by the non-empty texts of active, enabled Text components under it; then "GUI:" lines of GuiTexts.
    /// </summary>
    public static string ScreenText()
    {
        var sb = new StringBuilder();
        foreach (var root in GameObject.s_Roots.ToArray()) Print(root, 0, null, sb);
        foreach (var g in GuiTexts) sb.Append("GUI: ").Append(g).Append('\n');
        return sb.ToString();
    }

    static void Print(GameObject go, int depth, StringBuilder line, StringBuilder sb)
    {
        if (!go.activeInHierarchy) return;
        bool own = depth < 3 && go.m_Components.Any(c => !c.m_Destroyed && c.GetType().Assembly != typeof(Object).Assembly);
        StringBuilder mine = line;
        if (own)
        {
            mine = new StringBuilder().Append(' ', depth * 2).Append(go.name.Replace("(Clone)", ""));
        }
        foreach (var c in go.m_Components)
            if (c is UI.Text t && t.enabled && !string.IsNullOrEmpty(t.text) && mine != null)
                mine.Append(" \"").Append(t.text.Replace("\n", "\\n")).Append('"');
        int at = sb.Length;
        foreach (var child in go.transform.m_Children.ToArray()) Print(child.gameObject, own ? depth + 1 : depth, mine, sb);
        if (own) sb.Insert(at, mine.Append('\n').ToString());
    }
}
