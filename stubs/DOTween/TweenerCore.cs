// Stand-in for DOTween: the typed tween that every shortcut returns.
using System;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct, IPlugOptions
    {
        internal TweenerCore(Component target, float duration, Func<Action<float>> begin) : base(target, duration, begin)
        {
        }
    }
}
