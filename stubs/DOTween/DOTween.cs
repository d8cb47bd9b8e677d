// Stand-in for DOTween (DG.Tweening): only the members the game calls; tweens are driven by the Unity stand-in's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo }

    /// Eases the scripts name; every ease runs as a straight line here.
    public enum Ease { Unset, InBack, InBounce, InOutCubic, InOutQuart, InOutCirc }

    /// One running tween: moves a value from its start to its end over Duration seconds (scaled time), after Delay.
    public class Tweener
    {
        static readonly List<Tweener> running = new List<Tweener>();
        static Tweener() { Engine.FrameUpdate += Tick; }

        internal readonly UnityEngine.Object target;
        readonly Func<Vector3> get;
        readonly Action<Vector3> set;
        readonly bool punch;               // end is start + by, and the value goes out and back
        Vector3 start, end, by;
        bool started, fromSet, killed;
        float elapsed, delay;
        int loops = 1;
        LoopType loopType;

        public float Duration { get; }
        public Ease Ease { get; private set; } = Ease.Unset;

        internal Tweener(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool punch = false)
        {
            this.target = target; this.get = get; this.set = set; this.end = end; by = end; Duration = duration; this.punch = punch;
            running.Add(this);
        }

        /// loops = -1 repeats forever; Yoyo plays back and forth.
        public Tweener SetLoops(int loops, LoopType loopType = LoopType.Restart) { this.loops = loops; this.loopType = loopType; return this; }
        public Tweener SetEase(Ease ease) { Ease = ease; return this; }
        public Tweener SetDelay(float delay) { this.delay = delay; return this; }

        /// The target jumps to the given value now and tweens back to the value it had.
        public Tweener From()
        {
            if (punch || started) return this;
            Vector3 had = get();
            start = end; end = had; fromSet = true;
            set(start);
            return this;
        }

        internal static void KillAll(UnityEngine.Object target)
        {
            foreach (var t in running) if (ReferenceEquals(t.target, target)) t.killed = true;
        }

        static void Tick()
        {
            float dt = Time.deltaTime;
            foreach (var t in running.ToArray())
                if (!t.Step(dt)) { t.killed = true; running.Remove(t); }
        }

        /// Advances by dt; false once the tween is over (or its target is gone).
        bool Step(float dt)
        {
            if (killed || target == null) return false;
            if (delay > 0) { delay -= dt; if (delay > 0) return true; dt = -delay; delay = 0; }
            if (!started)
            {
                started = true;
                if (!fromSet) start = get();
                if (punch) end = start + by;
            }
            elapsed += dt;
            if (Duration <= 0) { set(punch ? start : end); return false; }
            int loop = (int)(elapsed / Duration);
            if (loops >= 0 && loop >= Math.Max(loops, 1))
            {
                bool backAtStart = punch || (loopType == LoopType.Yoyo && Math.Max(loops, 1) % 2 == 0);
                set(backAtStart ? start : end);
                return false;
            }
            float p = elapsed / Duration - loop;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
            if (punch) p = (float)Math.Sin(Math.PI * p);
            set(start + (end - start) * p);
            return true;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
            => new Tweener(t, () => t.localScale, v => t.localScale = v, endValue, duration);

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
            => new Tweener(t, () => t.position, v => t.position = v, endValue, duration);

        /// Scale goes out by punch and back to where it was over the duration (vibrato and elasticity are not modelled).
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
            => new Tweener(t, () => t.localScale, v => t.localScale = v, punch, duration, punch: true);

        /// Stops every tween of this transform or image where it is.
        public static void DOKill(this Component target) => Tweener.KillAll(target);

        public static Tweener DOFade(this Image image, float endValue, float duration)
            => new Tweener(image, () => new Vector3(image.color.a, 0, 0),
                v => { Color c = image.color; c.a = v.x; image.color = c; }, new Vector3(endValue, 0, 0), duration);
    }
}
