// Stand-in for DOTween: the manager that steps live tweens once a frame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Host.Ticking += (scaledDt, unscaledDt) => Update(scaledDt);
            Host.Resetting += () => tweens.Clear();
        }

        // A zero-length tween is applied (and completed) at once.
        internal static T Play<T>(T tween) where T : Tween
        {
            if (tween.duration <= 0f)
            {
                tween.Complete();
                return tween;
            }
            tween.active = true;
            tweens.Add(tween);
            return tween;
        }

        // Tweens one number of the target (an axis, an alpha, a trail time) from its value when the tween starts to endValue.
        internal static TweenerCore<T1, T2, TPlugOptions> To<T1, T2, TPlugOptions>(Component target, Func<float> get, Action<float> set, float endValue, float duration) where TPlugOptions : struct, IPlugOptions
        {
            return Play(new TweenerCore<T1, T2, TPlugOptions>(target, duration, () =>
            {
                float s = get();
                return p => set(s + (endValue - s) * p);
            }));
        }

        // Stops the chosen tweens, completing those with an end when asked.
        internal static int Kill(Predicate<Tween> which, bool complete)
        {
            List<Tween> killed = tweens.FindAll(which);
            tweens.RemoveAll(killed.Contains);
            foreach (Tween t in killed)
            {
                if (complete && t.loops != -1 && t.active) t.Complete();
                t.active = false;
            }
            return killed.Count;
        }

        static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.target == null || t.Step(dt))
                {
                    t.active = false;
                    tweens.Remove(t);
                }
            }
        }
    }
}
