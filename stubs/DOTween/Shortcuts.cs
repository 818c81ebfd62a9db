// Stand-in of DOTween (DG.Tweening): shortcut tweens on Transform, RectTransform, Graphic, Image and Text, and target-wide kill/complete/rewind. Not DOTween's code; written from the game's calls.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // ---- helpers ----
        static Tweener To<T>(Component target, float duration, Func<T> get, Action<T> set, T end, Func<T, T, float, T> lerp)
        {
            var tw = new Tweener(target, duration);
            T a = default, b = end;
            tw.capture = () => { a = get(); if (tw.isFrom) { b = a; a = end; } };
            tw.apply = f => set(lerp(a, b, f));
            return tw;
        }

        // A tween that adds offset(f) to the start value, f being the eased 0..1 progress (offset(1) is zero).
        static Tweener Offset<T>(Component target, float duration, Func<T> get, Action<T> set, Func<float, Vector3> offset, Func<T, Vector3, T> add)
        {
            var tw = new Tweener(target, duration);
            T a = default;
            tw.capture = () => a = get();
            tw.apply = f => set(add(a, f >= 1 ? Vector3.zero : offset(f)));
            return tw;
        }

        static float LF(float a, float b, float f) => a + (b - a) * f;
        static Vector2 L2(Vector2 a, Vector2 b, float f) => new Vector2(LF(a.x, b.x, f), LF(a.y, b.y, f));
        static Vector3 L3(Vector3 a, Vector3 b, float f) => new Vector3(LF(a.x, b.x, f), LF(a.y, b.y, f), LF(a.z, b.z, f));
        static Color LC(Color a, Color b, float f) => new Color(LF(a.r, b.r, f), LF(a.g, b.g, f), LF(a.b, b.b, f), LF(a.a, b.a, f));
        static Vector2 Snap(Vector2 v, bool snap) => snap ? new Vector2(MathF.Round(v.x), MathF.Round(v.y)) : v;
        static float Snap(float v, bool snap) => snap ? MathF.Round(v) : v;
        static Vector3 Add3(Vector3 a, Vector3 o) => new Vector3(a.x + o.x, a.y + o.y, a.z + o.z);
        static Vector2 Add2(Vector2 a, Vector3 o) => new Vector2(a.x + o.x, a.y + o.y);
        static System.Random NewRandom() => new System.Random(++TweenManager.seed);

        // Random points (fading if asked), zero at both ends, joined by straight lines.
        static Func<float, Vector3> Shake(float duration, Vector3 strength, int vibrato, bool fadeOut)
        {
            var rnd = NewRandom();
            int n = Math.Max(2, (int)MathF.Round(vibrato * duration));
            var pts = new Vector3[n + 1];
            for (int i = 1; i < n; i++)
            {
                float k = fadeOut ? 1f - (float)i / n : 1f;
                pts[i] = new Vector3(strength.x * R(rnd) * k, strength.y * R(rnd) * k, strength.z * R(rnd) * k);
            }
            pts[0] = pts[n] = Vector3.zero;
            return f =>
            {
                float x = Mathf.Clamp01(f) * n;
                int i = Math.Min((int)x, n - 1);
                return L3(pts[i], pts[i + 1], x - i);
            };
        }
        static float R(System.Random r) => (float)(r.NextDouble() * 2 - 1);

        // A damped swing towards `punch` and back, elasticity scaling the backswings.
        static Func<float, Vector3> Punch(Vector3 punch, float duration, int vibrato, float elasticity)
        {
            float halfCycles = Math.Max(1, (int)MathF.Round(vibrato * duration));
            return f =>
            {
                float s = MathF.Sin(f * MathF.PI * halfCycles) * (1 - f);
                if (s < 0) s *= elasticity;
                return new Vector3(punch.x * s, punch.y * s, punch.z * s);
            };
        }

        static Vector3 RotateEnd(Vector3 start, Vector3 end, RotateMode mode)
        {
            if (mode == RotateMode.FastBeyond360) return end;
            if (mode == RotateMode.LocalAxisAdd) return Add3(start, end);
            return new Vector3(start.x + Mathf.DeltaAngle(start.x, end.x), start.y + Mathf.DeltaAngle(start.y, end.y), start.z + Mathf.DeltaAngle(start.z, end.z));
        }

        static Tweener Rotate(Transform t, Vector3 endValue, float duration, RotateMode mode, bool local)
        {
            var tw = new Tweener(t, duration);
            Vector3 a = default, b = default;
            tw.capture = () =>
            {
                Vector3 cur = local ? t.localEulerAngles : t.eulerAngles;
                if (tw.isFrom) { a = endValue; b = cur; } else { a = cur; b = RotateEnd(cur, endValue, mode); }
            };
            tw.apply = f => { if (local) t.localEulerAngles = L3(a, b, f); else t.eulerAngles = L3(a, b, f); };
            return tw;
        }

        // ---- Transform ----
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => To(target, duration, () => target.localScale, v => target.localScale = v, endValue, L3);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, endValue, duration, mode, false);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, endValue, duration, mode, true);

        /// <summary>
        /// The randomness argument is ignored here and in every other shake shortcut: each axis
        /// just gets a random offset within strength. DOTween uses randomness to vary the shake
        /// direction.
        /// </summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
            => Offset(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, Shake(duration, strength, vibrato, fadeOut), Add3);

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true)
            => DOShakeRotation(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);

        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
            => Offset(target, duration, () => target.localScale, v => target.localScale = v, Shake(duration, strength, vibrato, fadeOut), Add3);

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
            => DOShakeScale(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
            => Offset(target, duration, () => target.localScale, v => target.localScale = v, Punch(punch, duration, vibrato, elasticity), Add3);

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
            => Offset(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, Punch(punch, duration, vibrato, elasticity), Add3);

        // ---- RectTransform ----
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => To(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = Snap(v, snapping), endValue, L2);

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
            => To(target, duration, () => target.anchoredPosition.x,
                  x => target.anchoredPosition = new Vector2(Snap(x, snapping), target.anchoredPosition.y), endValue, LF);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
            => To(target, duration, () => target.anchoredPosition.y,
                  y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, Snap(y, snapping)), endValue, LF);

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => To(target, duration, () => target.sizeDelta, v => target.sizeDelta = Snap(v, snapping), endValue, L2);

        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, Vector2 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
            => Offset(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = Snap(v, snapping),
                      Shake(duration, new Vector3(strength.x, strength.y, 0), vibrato, fadeOut), Add2);

        public static Tweener DOPunchAnchorPos(this RectTransform target, Vector2 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
            => Offset(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = Snap(v, snapping),
                      Punch(new Vector3(punch.x, punch.y, 0), duration, vibrato, elasticity), Add2);

        // A Sequence moving straight to endValue while hopping numJumps arcs of height jumpPower.
        public static Sequence DOJumpAnchorPos(this RectTransform target, Vector2 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            int jumps = Math.Max(1, numJumps);
            var tw = new Tweener(target, duration) { ease = Ease.Linear };
            Vector2 a = default;
            tw.capture = () => a = target.anchoredPosition;
            tw.apply = f =>
            {
                Vector2 p = L2(a, endValue, f);
                float g = f >= 1 ? 0 : f * jumps - MathF.Floor(f * jumps);
                p.y += jumpPower * 4 * g * (1 - g);
                target.anchoredPosition = Snap(p, snapping);
            };
            var s = DOTween.Sequence();
            s.target = target;
            return s.Append(tw);
        }

        // ---- Graphic / Image / Text ----
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
            => To(target, duration, () => target.color.a, x => { var c = target.color; c.a = x; target.color = c; }, endValue, LF);

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
            => To(target, duration, () => target.color, c => target.color = c, endValue, LC);

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
            => To(target, duration, () => target.fillAmount, x => target.fillAmount = x, endValue, LF);

        // Writes endValue in letter by letter; the letters not yet written show the old text or, with scrambling, random characters.
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            // richTextEnabled is ignored, so rich-text tags are revealed character by character.
            // DOTween, with it set, treats tags as whole tags rather than as plain text.
            endValue = endValue ?? "";
            string chars = string.IsNullOrEmpty(scrambleChars) ? "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789" : scrambleChars;
            var rnd = NewRandom();
            var tw = new Tweener(target, duration);
            string a = "";
            tw.capture = () => a = target.text ?? "";
            tw.apply = f =>
            {
                if (f >= 1) { target.text = endValue; return; }
                int n = Math.Max(0, Math.Min(endValue.Length, (int)(endValue.Length * f)));
                var sb = new System.Text.StringBuilder(endValue, 0, n, endValue.Length);
                if (scrambleMode != ScrambleMode.None)
                    for (int i = n; i < endValue.Length; i++) sb.Append(chars[rnd.Next(chars.Length)]);
                else if (a.Length > n) sb.Append(a, n, a.Length - n);
                target.text = sb.ToString();
            };
            return tw;
        }

        // ---- every tween of a target ----
        public static int DOKill(this Component target, bool complete = false)
        {
            var list = TweenManager.ByTarget(target);
            foreach (var t in list) t.Kill(complete);
            return list.Count;
        }

        public static int DOComplete(this Component target)
        {
            var list = TweenManager.ByTarget(target);
            foreach (var t in list) t.Complete();
            return list.Count;
        }

        public static int DORewind(this Component target, bool includeDelay = true)
        {
            var list = TweenManager.ByTarget(target);
            foreach (var t in list) t.Rewind(includeDelay);
            return list.Count;
        }
    }
}
