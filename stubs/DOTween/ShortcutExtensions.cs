// Stand-in for DOTween: the tween shortcuts on Transform and TrailRenderer, and DOKill.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// This stub ignores snapping, so the position always moves smoothly; DOTween itself rounds
        /// the tweened value to whole numbers when snapping is true.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To<Vector3, Vector3, VectorOptions>(target, () => target.position.x, x => { Vector3 v = target.position; v.x = x; target.position = v; }, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Play(new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration, () =>
            {
                Vector3 s = target.localScale;
                return p => target.localScale = s + (endValue - s) * p;
            }));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.To<Vector3, Vector3, VectorOptions>(target, () => target.localScale.y, y => { Vector3 v = target.localScale; v.y = y; target.localScale = v; }, endValue, duration);
        }

        // Fast turns each axis the short way, FastBeyond360 goes through the given angles, *AxisAdd rotate by endValue (each loop adds it again).
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            TweenerCore<Quaternion, Vector3, QuaternionOptions> tween = new TweenerCore<Quaternion, Vector3, QuaternionOptions>(target, duration, () =>
            {
                Quaternion s = target.rotation;
                if (mode == RotateMode.WorldAxisAdd) return p => target.rotation = Quaternion.Euler(endValue * p) * s;
                if (mode == RotateMode.LocalAxisAdd) return p => target.rotation = s * Quaternion.Euler(endValue * p);
                Vector3 a = s.eulerAngles;
                Vector3 d = endValue - a;
                if (mode == RotateMode.Fast) d = new Vector3(Shortest(d.x), Shortest(d.y), Shortest(d.z));
                return p => target.rotation = Quaternion.Euler(a + d * p);
            });
            tween.incremental = mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd;
            return DOTween.Play(tween);
        }

        // Scales out by `punch` and back to the start scale (vibrato and elasticity are not modelled).
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return DOTween.Play(new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration, () =>
            {
                Vector3 s = target.localScale;
                return p => target.localScale = s + punch * MathF.Sin(MathF.PI * p);
            }));
        }

        public static TweenerCore<float, float, FloatOptions> DOTime(this TrailRenderer target, float endValue, float duration)
        {
            return DOTween.To<float, float, FloatOptions>(target, () => target.time, t => target.time = t, endValue, duration);
        }

        // Stops the tweens made on `target`, completing them (end value and OnComplete) when asked; returns how many.
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(t => ReferenceEquals(t.target, target), complete);
        }

        static float Shortest(float angle)
        {
            angle %= 360f;
            return angle > 180f ? angle - 360f : angle < -180f ? angle + 360f : angle;
        }
    }
}
