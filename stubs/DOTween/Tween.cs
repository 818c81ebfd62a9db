// Stand-in of DOTween (DG.Tweening): enums, Tween, Tweener, Sequence and the frame-driven manager. Not DOTween's code; written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Unset, Linear, InQuad, OutQuad, OutCubic, InOutCubic, OutExpo, OutBack }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }
    public enum ScrambleMode { None, All }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();
    }

    // Keeps the root tweens and advances them once per simulated frame (Host.Updating).
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        internal static int seed;
        static TweenManager() { Host.Updating += Tick; Host.Resetting += Clear; }
        internal static void Add(Tween t) => tweens.Add(t);

        static void Clear()
        {
            foreach (var t in tweens) { t.active = false; t.playing = false; }
            tweens.Clear();
            seed = 0;
        }

        static void Tick()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.sequenced) continue;
                if (t.TargetDestroyed()) { t.Die(); continue; }
                if (!t.playing) continue;
                t.Advance((t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime) * t.timeScale);
            }
            tweens.RemoveAll(t => !t.active || t.sequenced);
        }

        internal static List<Tween> ByTarget(object target)
        {
            var list = new List<Tween>();
            foreach (var t in tweens)
                if (t.active && !t.sequenced && t.target != null && ReferenceEquals(t.target, target)) list.Add(t);
            return list;
        }

        internal static void Call(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); } catch (Exception e) { Debug.LogException(e); }
        }

        internal static float EaseAt(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.OutCubic: { float u = t - 1; return u * u * u + 1; }
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - MathF.Pow(-2 * t + 2, 3) / 2;
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - MathF.Pow(2, -10 * t);
                case Ease.OutBack: { const float s = 1.70158f; float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
                default: return t * (2 - t); // OutQuad, the default
            }
        }
    }

    public abstract class Tween
    {
        public float timeScale = 1f;
        internal object target;
        internal bool active = true, playing = true, backwards, sequenced, unscaled, autoKill = true;
        internal bool captured, startFired, complete, delayDone, pendingPlay = true, fresh = true;
        internal float delay, delayElapsed, pos;   // pos: position inside the current loop
        internal int loops = 1, loopIdx, ver;
        internal LoopType loopType;
        internal Ease ease;
        internal TweenCallback onStart, onPlay, onStepComplete, onComplete, onRewind;

        internal Tween() { TweenManager.Add(this); }

        internal abstract float Duration { get; }          // one loop
        internal virtual void Capture() { }                  // read start values
        internal abstract void Render(float from, float to, bool cb); // positions inside the current loop
        internal virtual void ResetChildren() { }
        internal float FullDuration => loops < 0 ? float.PositiveInfinity : Duration * loops;
        internal bool TargetDestroyed() => target is UnityEngine.Object o && o == null;

        // Root tween: one frame of time.
        internal void Advance(float dt)
        {
            if (!delayDone)
            {
                if (!backwards)
                {
                    delayElapsed += dt;
                    if (delayElapsed < delay) return;
                    dt = delayElapsed - delay;
                }
                delayDone = true;
            }
            int v = ver;
            if (!backwards && !startFired) { Start(true); if (!active || v != ver) return; }
            if (pendingPlay) { pendingPlay = false; TweenManager.Call(onPlay); if (!active || v != ver || !playing) return; }
            if (backwards) Backward(dt, true, true); else Forward(dt, true, true);
        }

        void Start(bool own)
        {
            startFired = true;
            if (!captured) { captured = true; Capture(); }
            if (own) TweenManager.Call(onStart);
        }

        // cb: internal callbacks (sequence callbacks, nested tweens'); own: this tween's OnStart/OnStepComplete/OnComplete.
        internal void Forward(float dt, bool cb, bool own)
        {
            if (complete || !active) return;
            int v = ver;
            if (!startFired) { Start(own); if (!active || v != ver) return; }
            float d = Duration;
            while (true)
            {
                float to = pos + dt;
                if (to < d) { Render(pos, to, cb); pos = to; fresh = false; return; }
                Render(pos, d, cb);
                fresh = false;
                if (!active || v != ver) return;
                dt = to - d; pos = d;
                if (own) { TweenManager.Call(onStepComplete); if (!active || v != ver) return; }
                if (loops >= 0 && loopIdx + 1 >= loops)
                {
                    complete = true; playing = false;
                    if (!own) return; // CompleteNow fires OnComplete and kills itself
                    TweenManager.Call(onComplete);
                    if (complete && v == ver && autoKill && !sequenced && active) Die();
                    return;
                }
                if (d <= 0) return; // endless zero-length loop: one step per frame
                loopIdx++; pos = 0;
                fresh = loopType == LoopType.Restart;
                if (fresh) ResetChildren();
                if (dt <= 0) return;
            }
        }

        internal void Backward(float dt, bool cb, bool own)
        {
            if (!captured || !active) return;
            int v = ver;
            complete = false;
            float d = Duration;
            while (true)
            {
                float to = pos - dt;
                if (to > 0) { Render(pos, to, cb); pos = to; return; }
                Render(pos, 0, cb);
                if (!active || v != ver) return;
                dt = -to; pos = 0;
                if (loopIdx == 0)
                {
                    if (!sequenced) { playing = false; if (own) TweenManager.Call(onRewind); }
                    return;
                }
                loopIdx--; pos = d;
            }
        }

        // Nested tween: go to local time L (delay included) of the parent sequence.
        internal void DriveTo(float L, bool cb)
        {
            if (!active) return;
            float t = L - delay, full = FullDuration;
            if (t >= full - 1e-4f) { if (!complete) Forward(float.PositiveInfinity, cb, cb); return; }
            if (t < 0) t = 0;
            float cur = complete ? full : loopIdx * Duration + pos;
            if (t > cur) Forward(t - cur, cb, cb);
            else if (t < cur) Backward(cur - t, cb, cb);
        }

        internal void ResetToStart()
        {
            ver++;
            ResetChildren();
            loopIdx = 0; pos = 0; complete = false; startFired = false; fresh = true;
            if (captured) Render(0, 0, false);
        }

        internal void CompleteNow()
        {
            if (!active || loops < 0 || complete) return;
            delayDone = true;
            ver++;
            int v = ver;
            Forward(float.PositiveInfinity, false, false);
            if (!active || v != ver) return;
            TweenManager.Call(onComplete);
            if (complete && v == ver && autoKill && !sequenced && active) Die();
        }

        internal virtual void Die() { active = false; playing = false; }

        internal void SetPlaying(bool back)
        {
            if (!active || sequenced) return;
            backwards = back;
            bool atEnd = back ? (captured && loopIdx == 0 && pos == 0 && !complete) || !captured : complete;
            if (atEnd) return;
            if (!playing) pendingPlay = true;
            playing = true;
        }
    }

    public sealed class Tweener : Tween
    {
        internal readonly float duration;
        internal Action capture;
        internal Action<float> apply;
        internal bool isFrom;

        internal Tweener(object target, float duration) { this.target = target; this.duration = duration; ease = Ease.OutQuad; }
        internal override float Duration => duration;
        internal override void Capture() => capture?.Invoke();

        internal override void Render(float from, float to, bool cb)
        {
            if (!captured || TargetDestroyed() || apply == null) return;
            float p = loopType == LoopType.Yoyo && (loopIdx & 1) == 1 ? duration - to : to;
            apply(TweenManager.EaseAt(ease, duration > 0 ? p / duration : 1f));
        }
    }

    public sealed class Sequence : Tween
    {
        struct Item { public float at; public Tween tween; public TweenCallback callback; }
        readonly List<Item> items = new List<Item>();
        float duration;

        internal Sequence() { ease = Ease.Linear; }
        internal override float Duration => duration;

        void Add(float at, Tween t, TweenCallback cb)
        {
            int i = items.Count;
            while (i > 0 && items[i - 1].at > at) i--;
            items.Insert(i, new Item { at = at, tween = t, callback = cb });
        }

        public Sequence Append(Tween t) => Insert(duration, t);

        public Sequence Insert(float atPosition, Tween t)
        {
            if (!active || t == null || !t.active || t.sequenced) return this;
            t.sequenced = true; t.playing = false; t.delayDone = true;
            if (t.loops < 0) t.loops = 1;
            Add(atPosition, t, null);
            duration = Math.Max(duration, atPosition + t.delay + t.FullDuration);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback) => InsertCallback(duration, callback);

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            if (!active || callback == null) return this;
            Add(atPosition, null, callback);
            duration = Math.Max(duration, atPosition);
            return this;
        }

        public Sequence AppendInterval(float interval) { if (active) duration += interval; return this; }

        float Map(float p) => ease == Ease.Linear || duration <= 0 ? p : duration * TweenManager.EaseAt(ease, p / duration);

        internal override void Render(float from, float to, bool cb)
        {
            bool odd = loopType == LoopType.Yoyo && (loopIdx & 1) == 1;
            float a = Map(odd ? duration - from : from), b = Map(odd ? duration - to : to);
            bool inclusive = fresh && !odd && from == 0;
            int v = ver;
            if (b >= a)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    var it = items[i];
                    if (it.tween != null) it.tween.DriveTo(b - it.at, cb);
                    else if (cb && (it.at > a || (inclusive && it.at == a)) && it.at <= b) TweenManager.Call(it.callback);
                    if (!active || v != ver) return;
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    var it = items[i];
                    if (it.tween != null) it.tween.DriveTo(b - it.at, cb);
                    else if (cb && it.at >= b && it.at < a) TweenManager.Call(it.callback);
                    if (!active || v != ver) return;
                }
            }
        }

        internal override void Capture() { }

        internal override void ResetChildren()
        {
            for (int i = items.Count - 1; i >= 0; i--)
                if (items[i].tween != null && items[i].tween.active) items[i].tween.ResetToStart();
        }

        internal override void Die()
        {
            base.Die();
            foreach (var it in items) if (it.tween != null) it.tween.Die();
        }
    }
}
