/*
 * Coroutine and restart helpers for GEAnim.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PELLAVEL.Extension
{
    public static class GEAnimExtension
    {
        public static IEnumerator AnimationComplete(this GEAnim _anim, Action _callback)
        {
            // Checks IsAnimating once per frame and runs _callback once it reports false; the
            // iterator must be started as a coroutine.
            while (_anim.IsAnimating())
            {
                yield return null;
            }
            _callback();
        }

        public static void MoveInReset(this GEAnim _anim)
        {
            _anim.transform.localPosition = _anim.m_MoveOriginal;
            _anim.MoveIn();
        }
    }
}
