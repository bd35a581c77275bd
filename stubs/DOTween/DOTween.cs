// Working replacement for DOTween (DG.Tweening), written for this project: the members the game calls, advanced each frame by a kept-alive behaviour.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Unlike DOTween's Ease, the Flash family and the internal entries are absent; Eval derives
    /// each curve from an entry's position, so the order here must stay as it is.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    /// <summary>
    /// DOTween also offers FastBeyond360, WorldAxisAdd and LocalAxisAdd; this stub has only Fast.
    /// </summary>
    public enum RotateMode { Fast }

    public abstract class Tween
    {
        internal const float Eps = 1e-4f;
        internal object target;
        internal float m_duration, m_delay, m_delayDone, m_time, m_pos;
        internal int m_loops = 1;
        internal LoopType m_loopType;
        internal Ease m_ease = Ease.OutQuad;
        internal TweenCallback m_onComplete;
        internal bool m_active = true, m_started, m_complete;

        internal float Full { get { return m_loops < 0 ? float.PositiveInfinity : m_duration * m_loops; } }

        protected abstract void Startup();
        // v: eased progress of the current loop; k: loop index for Incremental (else 0).
        internal abstract void Apply(float v, int k, bool callbacks);

        // Shows the state at time t (0..Full, delay excluded).
        internal void Goto(float t, bool callbacks)
        {
            if (!m_started) { m_started = true; Startup(); }
            int k;
            float p;
            if (m_duration <= 0f || (m_loops >= 0 && t >= Full - Eps)) { k = Math.Max(m_loops, 1) - 1; p = 1f; }
            else { k = (int)(t / m_duration); p = (t - k * m_duration) / m_duration; }
            if (m_loopType == LoopType.Yoyo && k % 2 == 1) p = 1f - p;
            Apply(Eases.Eval(m_ease, p), m_loopType == LoopType.Incremental ? k : 0, callbacks);
        }

        internal void Step(float dt)
        {
            if (m_delayDone < m_delay)
            {
                m_delayDone += dt;
                if (m_delayDone < m_delay - Eps) return;
                dt = Math.Max(0f, m_delayDone - m_delay);
            }
            m_time += dt;
            bool end = m_loops >= 0 && m_time >= Full - Eps;
            Goto(end ? Full : m_time, true);
            if (end) Finish();
        }

        internal void Finish()
        {
            m_complete = true;
            DoKill();
            if (m_onComplete != null) m_onComplete();
        }

        internal void DoKill()
        {
            m_active = false;
            DOTween.s_tweens.Remove(this);
        }

        // Infinite loops cannot be completed, as in DOTween.
        internal void DoComplete(bool callbacks)
        {
            if (!m_active || m_loops < 0) return;
            Goto(Full, callbacks);
            Finish();
        }
    }

    public class Tweener : Tween
    {
        internal Func<Action<float, int>> m_setup;
        Action<float, int> m_set;

        protected override void Startup() { m_set = m_setup(); }
        internal override void Apply(float v, int k, bool callbacks) { m_set(v, k); }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> m_items = new List<Tween>();
        float m_last;

        internal Sequence() { m_ease = Ease.Linear; }

        protected override void Startup() { }

        // As in DOTween, a nested tween's delay becomes a gap before it and it is no longer reached by target calls.
        public Sequence Append(Tween t)
        {
            DOTween.s_tweens.Remove(t);
            if (t.m_loops < 0) t.m_loops = 1;
            t.m_pos = m_duration + t.m_delay;
            t.m_delay = 0f;
            m_items.Add(t);
            m_duration = Math.Max(m_duration, t.m_pos + t.Full);
            return this;
        }

        internal override void Apply(float v, int k, bool callbacks)
        {
            float s = v * m_duration;
            bool forward = s >= m_last;
            for (int n = 0; n < m_items.Count; n++)
            {
                Tween t = m_items[forward ? n : m_items.Count - 1 - n];
                float local = s - t.m_pos;
                if (local <= 0f && !t.m_started) continue;
                local = Math.Min(Math.Max(local, 0f), t.Full);
                bool wasDone = t.m_complete;
                t.Goto(local, callbacks);
                t.m_complete = local >= t.Full - Eps;
                if (t.m_complete && !wasDone && callbacks && t.m_onComplete != null) t.m_onComplete();
            }
            m_last = s;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_tweens = new List<Tween>();
        static Driver s_driver;

        sealed class Driver : MonoBehaviour
        {
            void Update() { Step(Time.deltaTime); }
        }

        internal static void Step(float dt)
        {
            foreach (Tween t in s_tweens.ToArray())
            {
                if (!t.m_active) continue;
                if (t.target is UnityEngine.Object o && !o) t.DoKill();
                else t.Step(dt);
            }
        }

        internal static T Add<T>(T t) where T : Tween
        {
            if (!s_driver)
            {
                // A destroyed driver (e.g. after EngineLoop.Reset) takes its tweens with it.
                if ((object)s_driver != null) s_tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_driver = go.AddComponent<Driver>();
            }
            s_tweens.Add(t);
            return t;
        }

        /// <summary>
        /// Internal and taking a target and a lerp, unlike DOTween's public DOTween.To(getter,
        /// setter, endValue, duration).
        /// </summary>
        internal static Tweener To<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            return Add(new Tweener { target = target, m_duration = duration, m_setup = () =>
            {
                T from = get();
                return (v, k) => set(lerp(from, end, v + k));
            } });
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        public static bool IsTweening(object target) { return s_tweens.Exists(t => t.m_active && t.target == target); }

        public static int Kill(object target, bool complete = false)
        {
            List<Tween> found = s_tweens.FindAll(t => t.target == target);
            foreach (Tween t in found) t.Kill(complete);
            return found.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// DOTween also has SetEase overloads taking an overshoot, or an amplitude and period; here
        /// there are none, so Back keeps its fixed 1.70158 and Elastic its fixed 0.3 period.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.m_ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.m_delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.m_loops = loops == 0 ? 1 : loops;
            t.m_loopType = loopType;
            return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_onComplete = action; return t; }

        // Kill(true) completes first: it jumps to the end and fires OnComplete.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null) { Debug.LogWarning("DOTween: Kill on a null tween"); return; }
            if (!t.m_active) return;
            if (complete) t.DoComplete(false);
            t.DoKill();
        }

        public static void Complete(this Tween t, bool withCallbacks = false) { t.DoComplete(withCallbacks); }
    }

    public static class ShortcutExtensions
    {
        static Vector2 L(Vector2 a, Vector2 b, float t) { return a + (b - a) * t; }
        static Vector3 L(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        static float L(float a, float b, float t) { return a + (b - a) * t; }
        static Color L(Color a, Color b, float t) { return a + (b - a) * t; }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.To(target, () => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration, L);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, () => target.localScale, x => target.localScale = x, endValue, duration, L);
        }

        // Fast (the only mode) turns each axis the short way.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Add(new Tweener { target = target, m_duration = duration, m_setup = () =>
            {
                Vector3 from = target.eulerAngles;
                Vector3 d = endValue - from;
                d = new Vector3(Wrap(d.x), Wrap(d.y), Wrap(d.z));
                return (v, k) => target.eulerAngles = from + d * (v + k);
            } });
        }

        static float Wrap(float a)
        {
            a %= 360f;
            return a > 180f ? a - 360f : a <= -180f ? a + 360f : a;
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.color.a, x => { Color c = target.color; c.a = x; target.color = c; }, endValue, duration, L);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.alpha, x => target.alpha = x, endValue, duration, L);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.To(target, () => target.color, x => target.color = x, endValue, duration, L);
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Punch(target, () => target.localEulerAngles, x => target.localEulerAngles = x, punch, duration, vibrato, elasticity);
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Punch(target, () => target.localScale, x => target.localScale = x, punch, duration, vibrato, elasticity);
        }

        // Swings vibrato half-waves that die away and ends back at the start; elasticity scales the swings past the start.
        static Tweener Punch(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            return DOTween.Add(new Tweener { target = target, m_duration = duration, m_setup = () =>
            {
                Vector3 from = get();
                return (v, k) =>
                {
                    float s = (float)Math.Sin(v * Math.PI * Math.Max(vibrato, 1));
                    set(from + punch * ((s < 0f ? s * elasticity : s) * (1f - v)));
                };
            } });
        }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

        // Infinite loops are left running, as in DOTween.
        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            List<Tween> found = DOTween.s_tweens.FindAll(t => t.target == (object)target && t.m_loops >= 0);
            foreach (Tween t in found) t.DoComplete(withCallbacks);
            return found.Count;
        }
    }

    static class Eases
    {
        // Each family is given by its In curve; Out and InOut are derived from it.
        internal static float Eval(Ease e, float t)
        {
            if (e == Ease.Unset) e = Ease.OutQuad;
            if (e == Ease.Linear) return t;
            int family = ((int)e - 2) / 3, kind = ((int)e - 2) % 3;
            if (kind == 0) return In(family, t);
            if (kind == 1) return 1f - In(family, 1f - t);
            return t < 0.5f ? In(family, 2f * t) / 2f : 1f - In(family, 2f - 2f * t) / 2f;
        }

        static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case 1: return t * t;
                case 2: return t * t * t;
                case 3: return t * t * t * t;
                case 4: return t * t * t * t * t;
                case 5: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                case 6: return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
                case 7: return t <= 0f || t >= 1f ? t : -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * 2 * Math.PI / 0.3));
                case 8: return t * t * (2.70158f * t - 1.70158f);
                default: return 1f - OutBounce(1f - t);
            }
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
