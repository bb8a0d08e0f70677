// Stand-in for DOTween (DG.Tweening): tweens that interpolate their target's value in the engine's
// frame loop, with delay, ease, relative, From, loops and OnComplete. A zero duration applies at once.
using System;
using System.Collections.Generic;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;
using Vector4 = System.Numerics.Vector4;

namespace DG.Tweening
{
    public enum Ease { Linear, InBack, OutBack, InCubic, InOutQuad }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, LocalAxisAdd }
    public delegate void TweenCallback();

    public class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        /// <summary>
        /// An unset ease here is Linear, the enum's first value, whereas DOTween's default ease is
        /// OutQuad.
        /// </summary>
        internal Ease ease;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool relative, started;
        internal Func<Vector4> get;
        internal Action<Vector4> set;
        internal Vector4 start, end;
        internal Func<Vector4, Vector4, float, Vector4> lerp = Vector4.Lerp;
        internal TweenCallback onComplete;

        /// <summary>Advances by dt; true once finished.</summary>
        internal bool Step(float dt)
        {
            if (delay > 1e-4f)
            {
                delay -= dt;
                return false;
            }
            if (!started)
            {
                started = true;
                start = get();
                if (relative)
                    end += start;
            }
            float total = loops < 0 ? float.MaxValue : duration * loops;
            elapsed = Math.Min(elapsed + dt, total);
            bool done = elapsed >= total - 1e-5f;
            if (duration > 0)
            {
                float cycles = elapsed / duration;
                int cycle = (int)cycles;
                float t = cycles - cycle;
                if (done)
                {
                    t = 1;
                    cycle = loops - 1;
                }
                if (loopType == LoopType.Yoyo && cycle % 2 == 1)
                    t = 1 - t;
                set(lerp(start, end, EaseOptions.Evaluate(ease, t)));
            }
            return done;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static void Step(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (tweens.Contains(t) && t.Step(dt))
                {
                    tweens.Remove(t);
                    t.onComplete?.Invoke();
                }
            }
        }

        internal static Tween To(object target, Func<Vector4> get, Action<Vector4> set, Vector4 end, float duration)
        {
            Tween t = new Tween { target = target, get = get, set = set, end = end, duration = duration };
            if (duration <= 0)
            {
                t.started = true;
                set(end);
            }
            tweens.Add(t);
            return t;
        }

        internal static int Kill(object target)
        {
            return tweens.RemoveAll(t => t.target == target);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        /// <summary>Jumps the target to the given value now and tweens back to where it was.</summary>
        public static T From<T>(this T t) where T : Tween
        {
            Vector4 current = t.get();
            t.set(t.end);
            t.start = t.end;
            t.end = current;
            t.started = true;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static Vector4 V(Vector3 v) { return new Vector4(v.x, v.y, v.z, 0); }
        static Vector3 V3(Vector4 v) { return new Vector3(v.X, v.Y, v.Z); }
        static Vector4 C(Color c) { return new Vector4(c.r, c.g, c.b, c.a); }
        static Color C(Vector4 v) { return new Color(v.X, v.Y, v.Z, v.W); }
        static Vector4 F(float f) { return new Vector4(f, 0, 0, 0); }

        /// <summary>
        /// Takes no complete flag; killed tweens never run OnComplete, as with DOTween's default
        /// DOKill().
        /// </summary>
        public static int DOKill(this Component target) { return DOTween.Kill(target); }

        public static Tween DOScale(this Transform t, Vector3 end, float duration)
        {
            return DOTween.To(t, () => V(t.localScale), v => t.localScale = V3(v), V(end), duration);
        }

        public static Tween DOScaleY(this Transform t, float end, float duration)
        {
            return DOTween.To(t, () => F(t.localScale.y), v => t.localScale = new Vector3(t.localScale.x, v.X, t.localScale.z), F(end), duration);
        }

        public static Tween DOMove(this Transform t, Vector3 end, float duration)
        {
            return DOTween.To(t, () => V(t.position), v => t.position = V3(v), V(end), duration);
        }

        public static Tween DOMoveY(this Transform t, float end, float duration)
        {
            return DOTween.To(t, () => F(t.position.y), v => t.position = new Vector3(t.position.x, v.X, t.position.z), F(end), duration);
        }

        public static Tween DOLocalMoveX(this Transform t, float end, float duration)
        {
            return DOTween.To(t, () => F(t.localPosition.x), v => t.localPosition = new Vector3(v.X, t.localPosition.y, t.localPosition.z), F(end), duration);
        }

        /// <summary>LocalAxisAdd turns by the given angles from where the transform stands.</summary>
        public static Tween DORotate(this Transform t, Vector3 end, float duration, RotateMode mode)
        {
            // Only Fast and LocalAxisAdd exist in this RotateMode, and LocalAxisAdd is done by
            // adding to world euler angles, not by turning about the local axes as DOTween does.
            Tween tween = DOTween.To(t, () => V(t.eulerAngles), v => t.eulerAngles = V3(v), V(end), duration);
            tween.relative = mode == RotateMode.LocalAxisAdd;
            return tween;
        }

        /// <summary>Swings the scale by punch, vibrato times, dying out back to the start.</summary>
        public static Tween DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato)
        {
            Tween tween = DOTween.To(t, () => V(t.localScale), v => t.localScale = V3(v), V(punch), duration);
            tween.lerp = (a, b, p) => a + b * (MathF.Sin(p * MathF.PI * vibrato) * (1 - p));
            return tween;
        }

        public static Tween DOFade(this SpriteRenderer r, float end, float duration)
        {
            return DOTween.To(r, () => F(r.color.a), v => r.color = new Color(r.color.r, r.color.g, r.color.b, v.X), F(end), duration);
        }

        public static Tween DOColor(this SpriteRenderer r, Color end, float duration)
        {
            return DOTween.To(r, () => C(r.color), v => r.color = C(v), C(end), duration);
        }

        public static Tween DOFade(this Graphic g, float end, float duration)
        {
            return DOTween.To(g, () => F(g.color.a), v => g.color = new Color(g.color.r, g.color.g, g.color.b, v.X), F(end), duration);
        }

        public static Tween DOFillAmount(this Image i, float end, float duration)
        {
            return DOTween.To(i, () => F(i.fillAmount), v => i.fillAmount = v.X, F(end), duration);
        }

        public static Tween DOFade(this CanvasGroup g, float end, float duration)
        {
            return DOTween.To(g, () => F(g.alpha), v => g.alpha = v.X, F(end), duration);
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>The ease curves: progress 0..1 to eased progress.</summary>
    public static class EaseOptions
    {
        const float back = 1.70158f;

        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InBack: return t * t * ((back + 1) * t - back);
                case Ease.OutBack: t -= 1; return t * t * ((back + 1) * t + back) + 1;
                case Ease.InCubic: return t * t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) / 2;
                default: return t;
            }
        }
    }
}
