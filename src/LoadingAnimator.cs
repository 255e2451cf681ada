/*
 * Shows or hides a set of Animation components that all play the "LoadingAnimation" clip, with
 * start times staggered so they move one after another.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadingAnimator : MonoBehaviour
{
    [SerializeField] private List<Animation> _animations = new List<Animation>();

    public void Show(bool value)
    {
        gameObject.SetActive(value);

        if(value == false)
        {
            // Hiding stops every animation and puts each object back at local position zero, so
            // the next show does not start from an offset left mid-animation.
            StopAllCoroutines();

            foreach(Animation item in _animations)
            {
                item.Stop();
                item.gameObject.transform.localPosition = Vector3.zero;
            }
        }
        else
        {
            float delay = 0;
            // run animation
            foreach(Animation item in _animations)
            {
                // Each item starts 0.05 s further into the clip than the one before it, so the
                // third item starts at 0.1 s.
                item["LoadingAnimation"].time = delay;
                item.Play("LoadingAnimation");
                delay += 0.05f;
            }
        }
    }
}
