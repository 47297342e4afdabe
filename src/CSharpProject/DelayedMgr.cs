/*
 * Turns each Delayed call into its own coroutine on this singleton component, so several waits run
 * side by side; each coroutine waits with WaitForSeconds, then calls its callback unless that
 * callback is null.
 */
using System;
using System.Collections;
using UnityEngine;

namespace CSharpProject
{
    public class DelayedMgr : MonoSingleBase<DelayedMgr>
    {
        public void Awake()
        {
            gameObject.name = "[ DelayedMgr ]";
        }

        /// <summary>
        /// Calls callBack once, time seconds (scaled time) from now.
        /// </summary>
        public void Delayed(float time, Action callBack)
        {
            StartCoroutine(WaitCall(time, callBack));
        }

        private IEnumerator WaitCall(float time, Action callBack)
        {
            yield return new WaitForSeconds(time);
            if (callBack != null)
            {
                callBack();
            }
        }
    }
}
