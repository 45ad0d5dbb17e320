// Stand-in for DOTween's UI module: tweens of Graphic colours and RectTransform anchors and sizes.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.Play(new TweenerCore<Color, Color, ColorOptions>(target, duration, () =>
            {
                Color s = target.color;
                return p => target.color = new Color(s.r + (endValue.r - s.r) * p, s.g + (endValue.g - s.g) * p, s.b + (endValue.b - s.b) * p, s.a + (endValue.a - s.a) * p);
            }));
        }

        // Alpha only.
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.To<Color, Color, ColorOptions>(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
        }

        /// <summary>
        /// This stub ignores snapping here, in DOAnchorPosY and in DOSizeDelta, so the values
        /// always move smoothly; DOTween itself rounds the tweened values to whole numbers when
        /// snapping is true.
        /// </summary>
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To<Vector2, Vector2, VectorOptions>(target, () => target.anchoredPosition.x, x => { Vector2 v = target.anchoredPosition; v.x = x; target.anchoredPosition = v; }, endValue, duration);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To<Vector2, Vector2, VectorOptions>(target, () => target.anchoredPosition.y, y => { Vector2 v = target.anchoredPosition; v.y = y; target.anchoredPosition = v; }, endValue, duration);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.Play(new TweenerCore<Vector2, Vector2, VectorOptions>(target, duration, () =>
            {
                Vector2 s = target.sizeDelta;
                return p => target.sizeDelta = s + (endValue - s) * p;
            }));
        }
    }
}
