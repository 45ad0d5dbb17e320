// Stand-in for DOTween's sprite module: fading a SpriteRenderer.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleSprite
    {
        // Alpha only.
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.Play(new TweenerCore<Color, Color, ColorOptions>(target, duration, () =>
            {
                float s = target.color.a;
                return p =>
                {
                    Color c = target.color;
                    c.a = s + (endValue - s) * p;
                    target.color = c;
                };
            }));
        }
    }
}
