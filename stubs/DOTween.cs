// Stand-in for DOTween (DG.Tweening): tweens over scaled game time, stepped each frame by the
// engine stand-in, with the default ease (out-quad) and Ease.Linear, OnComplete, SetId and Kill.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public delegate void TweenCallback();
    /// <summary>
    /// Only these two eases exist here, while DOTween has many more, so SetEase can pick just
    /// these.
    /// </summary>
    public enum Ease { Linear, OutQuad }
    public enum RotateMode { Fast }

    public class Tween
    {
        internal object target, id;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tween SetEase(Ease e) { ease = e; return this; }
        public Tween SetId(object tweenId) { id = tweenId; return this; }

        internal void Finish()
        {
            DOTween.tweens.Remove(this);
            apply(1);
            onComplete?.Invoke();
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static Tween Add(object target, float duration, Action<float> apply)
        {
            var t = new Tween { target = target, duration = duration, apply = apply };
            tweens.Add(t);
            return t;
        }

        internal static void Step(float dt)
        {
            foreach (var t in tweens.ToList())
            {
                if (!tweens.Contains(t)) continue;
                if (t.target is UnityEngine.Object o && o == null) { tweens.Remove(t); continue; }
                t.elapsed += dt;
                float k = t.duration <= 0 ? 1 : Math.Min(1, t.elapsed / t.duration);
                if (k >= 1) t.Finish();
                else t.apply(t.ease == Ease.Linear ? k : k * (2 - k));
            }
        }

        internal static int Kill(Func<Tween, bool> which, bool complete)
        {
            var list = tweens.Where(which).ToList();
            foreach (var t in list)
            {
                if (complete) t.Finish();
                else tweens.Remove(t);
            }
            return list.Count;
        }

        public static int Kill(object id, bool complete = false) => Kill(t => Equals(t.id, id), complete);

        public static Tween To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = getter();
            return Add(null, duration, k => setter((int)Math.Round(from + (endValue - from) * k)));
        }
        public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = getter();
            return Add(null, duration, k => setter(from + (endValue - from) * k));
        }
        public static Tween To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            var from = getter();
            return Add(null, duration, k => setter(Color.Lerp(from, endValue, k)));
        }
        public static Tween To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            var from = getter();
            return Add(null, duration, k => setter(Vector3.Lerp(from, endValue, k)));
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform t, Vector3 endValue, float duration)
        {
            var from = t.position;
            return DOTween.Add(t, duration, k => t.position = Vector3.Lerp(from, endValue, k));
        }

        static Vector3 Short(Vector3 from, Vector3 to) =>
            new Vector3(Mathf.DeltaAngle(from.x, to.x), Mathf.DeltaAngle(from.y, to.y), Mathf.DeltaAngle(from.z, to.z));

        /// <summary>RotateMode.Fast: the short way round on each axis.</summary>
        public static Tween DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // mode is ignored in both rotations. RotateMode has only Fast here, which goes the
            // short way round on each axis as DOTween's Fast does, while DOTween also offers
            // further modes.
            var from = t.eulerAngles;
            var by = Short(from, endValue);
            return DOTween.Add(t, duration, k => t.eulerAngles = from + by * k);
        }

        public static Tween DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var from = t.localEulerAngles;
            var by = Short(from, endValue);
            return DOTween.Add(t, duration, k => t.localEulerAngles = from + by * k);
        }

        public static Tween DOScale(this Transform t, Vector3 endValue, float duration)
        {
            var from = t.localScale;
            return DOTween.Add(t, duration, k => t.localScale = Vector3.Lerp(from, endValue, k));
        }

        public static Tween DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            var from = t.position;
            return DOTween.Add(t, duration, k =>
                t.position = Vector3.Lerp(from, endValue, k) + Vector3.up * (jumpPower * Math.Abs(MathF.Sin(MathF.PI * numJumps * k))));
        }

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(t => t.target == (object)target, complete);
    }
}
