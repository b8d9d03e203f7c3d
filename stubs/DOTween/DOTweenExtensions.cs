// Stand-in for DOTween's shortcut (DOLocalMove, DORotate, DOScale) and settings (SetEase, OnComplete) extension methods.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = target.localPosition;
            return DOTween.Add(target, duration, t =>
            {
                Vector3 v = DOTween.Lerp(from, endValue, t);
                if (snapping)
                {
                    v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
                }
                target.localPosition = v;
            });
        }

        /// <summary>
        /// Unlike DOTween, whose DORotate tweens the world rotation (DOLocalRotate is the local
        /// one), this stub reads and writes localEulerAngles, so results differ under a rotated
        /// parent.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = target.localEulerAngles;
            if (mode == RotateMode.Fast)
            {
                // Shortest way round on each axis.
                from = new Vector3(Near(from.x, endValue.x), Near(from.y, endValue.y), Near(from.z, endValue.z));
            }
            return DOTween.Add(target, duration, t => target.localEulerAngles = DOTween.Lerp(from, endValue, t));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.localScale;
            Vector3 to = new Vector3(endValue, endValue, endValue);
            return DOTween.Add(target, duration, t => target.localScale = DOTween.Lerp(from, to, t));
        }

        static float Near(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return to - d;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            t.curve = null;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween
        {
            t.curve = curve;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
