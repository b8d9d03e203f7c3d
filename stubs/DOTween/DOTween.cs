// Stand-in for DOTween's engine: one hidden DontDestroyOnLoad runner advances every tween by Time.deltaTime each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static DOTweenRunner s_Runner;
        internal static readonly List<Tween> s_Tweens = new List<Tween>();

        internal static Tweener Add(UnityEngine.Object target, float duration, Action<float> apply)
        {
            if (s_Runner == null)
            {
                // First use, or the previous runner went with an engine reset: old tweens go too.
                s_Tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<DOTweenRunner>();
            }
            Tweener tw = new Tweener { target = target, duration = duration, apply = apply };
            s_Tweens.Add(tw);
            return tw;
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    internal class DOTweenRunner : MonoBehaviour
    {
        void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween tw in DOTween.s_Tweens.ToArray())
            {
                if (tw.target == null)
                {
                    // Target destroyed: the tween is killed without completing.
                    DOTween.s_Tweens.Remove(tw);
                }
                else if (tw.Step(dt))
                {
                    DOTween.s_Tweens.Remove(tw);
                    if (tw.onComplete != null)
                    {
                        tw.onComplete();
                    }
                }
            }
        }
    }
}
