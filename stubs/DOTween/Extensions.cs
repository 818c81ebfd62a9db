// Stand-in of DOTween (DG.Tweening): settings, callbacks and control of tweens (null or killed tweens are ignored). Not DOTween's code; written from the game's calls.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null && t.active) t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (t != null && t.active && !t.sequenced) t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && t.active && !t.sequenced) { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; }
            return t;
        }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null && t.active && !t.sequenced) t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null && t.active) t.unscaled = isIndependentUpdate; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { if (t != null && t.active) t.autoKill = autoKillOnCompletion; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.active) t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.active) t.onPlay = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.active) t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.active) t.onComplete = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.active) t.onRewind = action; return t; }

        // The tween runs from the given value to the target's current one; the target jumps to the given value now.
        public static Tweener From(this Tweener t)
        {
            if (t == null || !t.active || t.captured) return t;
            t.isFrom = true;
            t.captured = true;
            t.Capture();
            t.Render(0, 0, false);
            return t;
        }

        public static T Play<T>(this T t) where T : Tween { t?.SetPlaying(t.backwards); return t; }
        public static T Pause<T>(this T t) where T : Tween { if (t != null && t.active && !t.sequenced) t.playing = false; return t; }
    }

    public static class TweenExtensions
    {
        public static void PlayForward(this Tween t) => t?.SetPlaying(false);
        public static void PlayBackwards(this Tween t) => t?.SetPlaying(true);
        public static bool IsPlaying(this Tween t) => t != null && t.active && t.playing;

        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active || t.sequenced) return;
            t.ResetToStart();
            if (includeDelay) { t.delayDone = false; t.delayElapsed = 0; }
            t.backwards = false;
            if (!t.playing) t.pendingPlay = true;
            t.playing = true;
        }

        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active || t.sequenced) return;
            bool moved = t.captured && (t.pos > 0 || t.loopIdx > 0 || t.complete);
            t.ResetToStart();
            if (includeDelay) { t.delayDone = false; t.delayElapsed = 0; }
            t.playing = false; t.backwards = false;
            if (moved) TweenManager.Call(t.onRewind);
        }

        public static void Complete(this Tween t) { if (t != null && !t.sequenced) t.CompleteNow(); }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.sequenced) return;
            if (complete) t.CompleteNow();
            if (t.active) t.Die();
        }
    }
}
