/*
 * Sets a uniform local scale on its own transform and, when a callback is given, invokes it at the
 * end of the frame.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Tree
{
    // This script scales nested children
    public class TreeScaler : MonoBehaviour
    {
        private Transform tf;

        void Start()
        {
            tf = transform;
        }

        void OnEnable()
        {
            tf = transform;
        }

        public void Scale(float scale, Action callback = null)
        {
            StartCoroutine(ScaleRoutine(scale, callback));
        }

        /// <summary>
        /// The scale is applied before the first yield, so it takes effect during the Scale call
        /// itself.
        /// </summary>
        IEnumerator ScaleRoutine(float scale, Action callback)
        {
            tf.localScale = Vector3.one * scale;
            if (callback != null)
            {
                yield return new WaitForEndOfFrame();
                callback();
            }
        }
    }
}
