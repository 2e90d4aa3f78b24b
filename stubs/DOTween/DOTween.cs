// Stand-in for DOTween (DG.Tweening), written from what the game calls, members the game calls
// only. Tweens advance with the engine's frames (on scaled time, or unscaled after SetUpdate(true)),
// take their start value on their first frame, and call onComplete when their last loop ends.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, OutQuad }

    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal object target;
        internal float duration, elapsed;
        internal int loops = 1, loop;
        internal LoopType loopType;
        internal Ease ease;
        internal bool unscaled, started, killed;

        public void Kill() { killed = true; }

        internal abstract void Begin();
        internal abstract void Apply(float t);

        static float Eased(Ease ease, float t) => ease == Ease.Linear ? t : t * (2f - t);

        /// <summary>Moves the tween on by dt; false once it has ended or its target is gone.</summary>
        internal bool Step(float dt)
        {
            if (killed || (target is UnityEngine.Object o && o == null)) return false;
            if (!started) { started = true; Begin(); }
            elapsed += dt;
            while (elapsed >= duration)
            {
                loop++;
                if (loops >= 0 && loop >= loops)
                {
                    Apply(loopType == LoopType.Yoyo && loop % 2 == 0 ? 0f : 1f);
                    onComplete?.Invoke();
                    return false;
                }
                elapsed = duration > 0 ? elapsed - duration : 0f;
                if (duration <= 0) break;
            }
            float p = duration > 0 ? elapsed / duration : 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
            Apply(Eased(ease, p));
            return true;
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Vector3> get;
        readonly Action<Vector3> set;
        readonly Func<Vector3, Vector3> end;
        Vector3 from, to;

        internal Tweener(object target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
        {
            this.target = target;
            this.duration = duration;
            this.get = get;
            this.set = set;
            this.end = end;
            TweenRunner.Add(this);
        }

        internal override void Begin()
        {
            from = get();
            to = end(from);
        }

        internal override void Apply(float t) => set(from + (to - from) * t);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        /// <summary>-1 loops for ever; 0 and 1 both play once.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        /// <summary>true: the tween runs on unscaled time, so it goes on while Time.timeScale is 0.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    /// <summary>
    /// In this class the snapping argument of the move calls and the complete argument of DOKill
    /// are ignored; in DOTween, snapping rounds the tweened values to whole numbers, and complete
    /// finishes each tween before killing it.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            new Tweener(target, duration, () => target.localPosition, v => target.localPosition = v, _ => endValue);
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            new Tweener(target, duration, () => target.localPosition, v => target.localPosition = v, v => new Vector3(endValue, v.y, v.z));
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            new Tweener(target, duration, () => target.localPosition, v => target.localPosition = v, v => new Vector3(v.x, endValue, v.z));
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            new Tweener(target, duration, () => target.position, v => target.position = v, _ => endValue);
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, duration, () => target.localScale, v => target.localScale = v, _ => endValue);
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, _ => endValue);
        /// <summary>Turns by the given angles about the local axes.</summary>
        public static Tweener DOLocalAxisRotate(this Transform target, Vector3 byValue, float duration) =>
            new Tweener(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, v => v + byValue);
        public static Tweener DOFade(this Material target, float endValue, float duration) =>
            new Tweener(target, duration, () => new Vector3(target.color.a, 0, 0),
                v => target.color = new Color(target.color.r, target.color.g, target.color.b, v.x), _ => new Vector3(endValue, 0, 0));
        /// <summary>Stops every tween of this target where it stands.</summary>
        public static int DOKill(this Component target, bool complete = false) => TweenRunner.Kill(target);
    }

    /// <summary>The object whose Update moves every running tween on.</summary>
    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (runner == null) runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            runner.tweens.Add(t);
        }

        internal static int Kill(object target)
        {
            if (runner == null) return 0;
            List<Tween> of = runner.tweens.FindAll(t => t.target == target);
            foreach (Tween t in of) t.killed = true;
            runner.tweens.RemoveAll(t => t.killed);
            return of.Count;
        }

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
                if (!t.Step(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime)) tweens.Remove(t);
        }
    }
}

namespace DG.Tweening.Core { internal static class Core { } }
namespace DG.Tweening.Plugins.Options { internal static class Options { } }
