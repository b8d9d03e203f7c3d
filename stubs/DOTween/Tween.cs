// Stand-in for DOTween's Tween/Tweener, Ease, RotateMode and TweenCallback: a value moved over game time by the hidden runner.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset, Linear, InQuad, OutQuad, InOutQuad, InOutSine, OutBack
    }

    public enum RotateMode
    {
        Fast, FastBeyond360
    }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal TweenCallback onComplete;
        internal Action<float> apply;

        // Applies the eased position t (0..1); returns true when the tween has reached its end.
        internal bool Step(float dt)
        {
            elapsed += dt;
            float t = duration > 0 ? Math.Min(1f, elapsed / duration) : 1f;
            apply(Evaluate(t));
            return t >= 1f;
        }

        float Evaluate(float t)
        {
            // A custom curve is approximated by an in-out ease (monotone, same end points).
            Ease e = curve != null ? Ease.InOutQuad : ease;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.InOutSine: return (float)(0.5 - 0.5 * Math.Cos(Math.PI * t));
                case Ease.OutBack:
                    float u = t - 1, c = 1.70158f;
                    return 1 + (c + 1) * u * u * u + c * u * u;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween
    {
    }
}
