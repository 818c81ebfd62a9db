// Stand-in of Unity (UnityEngine): coroutines and yield instructions. Not Unity's code; written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class YieldInstruction { }

/// <summary>A running coroutine: a stack of enumerators (nested ones run inside it) and what it waits for.</summary>
public sealed class Coroutine : YieldInstruction
{
    internal readonly MonoBehaviour m_Owner;
    internal readonly IEnumerator m_Root;
    internal readonly string m_Method;
    readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
    object m_Wait;
    int m_Frame;
    double m_Until;
    internal bool m_Done;

    internal Coroutine(MonoBehaviour owner, IEnumerator root, string method)
    {
        m_Owner = owner; m_Root = root; m_Method = method;
        m_Stack.Push(root);
    }

    internal void Stop() { m_Done = true; m_Stack.Clear(); }

    /// <summary>Ready to go on: never in the frame it yielded in; then as its yield instruction says.</summary>
    internal bool Ready => !m_Done && m_Frame != Time.frameCount && m_Wait switch
    {
        WaitForSeconds _ => Time.timeAsDouble >= m_Until - 1e-5,
        Coroutine c => c.m_Done,
        AsyncOperation op => op.isDone,
        _ => true,
    };

    /// <summary>Runs the enumerators until the next yield (a nested IEnumerator runs at once, inside this one).</summary>
    internal void Resume()
    {
        while (!m_Done)
        {
            if (m_Stack.Count == 0)
            {
                m_Done = true;   // whoever waits on this one goes on in this same frame
                foreach (var waiter in Host.s_Coroutines.ToArray())
                    if (waiter.m_Wait == this && !waiter.m_Done && waiter.m_Frame != Time.frameCount) waiter.Resume();
                return;
            }
            var e = m_Stack.Peek();
            bool more;
            try { more = e.MoveNext(); }
            catch (Exception ex) { Debug.LogException(ex); Stop(); return; }
            if (m_Done) return;
            if (!more) { m_Stack.Pop(); continue; }
            var y = e.Current;
            if (y is IEnumerator nested) { m_Stack.Push(nested); continue; }
            m_Wait = y;
            m_Frame = Time.frameCount;
            if (y is WaitForSeconds w) m_Until = Time.timeAsDouble + w.m_Seconds;
            return;
        }
    }
}

/// <summary>Waits this many seconds of game (scaled) time; never ends while timeScale is 0.</summary>
public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float m_Seconds;
    public WaitForSeconds(float seconds) { m_Seconds = seconds; }
}

public abstract class CustomYieldInstruction : IEnumerator
{
    public abstract bool keepWaiting { get; }
    public object Current => null;
    public bool MoveNext() => keepWaiting;
    public virtual void Reset() { }
}

/// <summary>Waits this many seconds of unscaled time, counted from the first time it is asked.</summary>
public class WaitForSecondsRealtime : CustomYieldInstruction
{
    double m_Until = -1;
    public float waitTime { get; set; }
    public WaitForSecondsRealtime(float time) { waitTime = time; }
    public override bool keepWaiting
    {
        get
        {
            if (m_Until < 0) m_Until = Time.s_Realtime + waitTime;
            if (Time.s_Realtime < m_Until - 1e-5) return true;
            m_Until = -1;
            return false;
        }
    }
    public override void Reset() => m_Until = -1;
}

/// <summary>A background operation that finishes on a later frame (by default the next one).</summary>
public class AsyncOperation : YieldInstruction
{
    readonly int m_DoneFrame = Time.frameCount + 1;
    public bool isDone => Time.frameCount >= m_DoneFrame;
}
