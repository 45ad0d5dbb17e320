// Stand-in for DOTween: the tween types and the one engine that steps them.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InCirc, OutCirc, InOutCirc }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    // A tween drives one property of `target`: `begin` reads the start value and returns the setter for an eased progress 0..1.
    public abstract class Tween
    {
        internal readonly Component target;
        internal readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> set;
        float elapsed;
        int loop;
        internal int loops = 1;
        internal bool incremental;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool active, completed;

        internal Tween(Component target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        // Advances by dt; true when the tween has ended.
        internal bool Step(float dt)
        {
            if (set == null) set = begin();
            elapsed += dt;
            while (elapsed >= duration * 0.99999f) // frames summing to the duration end it despite float rounding
            {
                if (loops != -1 && loop + 1 >= loops)
                {
                    Complete();
                    return true;
                }
                set(1f);
                loop++;
                elapsed -= duration;
                if (incremental) set = begin();
            }
            set(Evaluate(Math.Max(elapsed, 0f) / duration));
            return false;
        }

        // Jumps to the end of the last loop, then calls OnComplete.
        internal void Complete()
        {
            if (set == null) set = begin();
            set(1f);
            for (; incremental && loop + 1 < loops; loop++)
            {
                set = begin();
                set(1f);
            }
            active = false;
            completed = true;
            Call(onComplete);
        }

        internal static void Call(TweenCallback callback)
        {
            try
            {
                callback?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: an error inside a tween callback was taken care of (" + e.Message + ")");
            }
        }

        float Evaluate(float t)
        {
            float u = 1f - t;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * u * u;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - u * u * u;
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * u * u * u;
                case Ease.InCirc: return 1f - MathF.Sqrt(1f - t * t);
                case Ease.OutCirc: return MathF.Sqrt(1f - u * u);
                case Ease.InOutCirc: return t < 0.5f ? (1f - MathF.Sqrt(1f - 4f * t * t)) / 2f : (1f + MathF.Sqrt(1f - 4f * u * u)) / 2f;
                default: return 1f - u * u; // OutQuad, DOTween's default ease
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener(Component target, float duration, Func<Action<float>> begin) : base(target, duration, begin)
        {
        }
    }
}
