/*
 * Each time this object is enabled, shows only the loading animators whose language matches the
 * current language; when it is disabled, hides all of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoadingController : MonoBehaviour
{
    [SerializeField] private List<AnimatorData> _animatorsData = new List<AnimatorData>();

    private void OnEnable()
    {
        // Every entry is either shown or hidden, so animators for other languages are switched
        // off.
        _animatorsData.ForEach(c => c.Animator.Show(c.Lang == LanguageController.GetCurrentLanguage()));
    }

    private void OnDisable()
    {
        _animatorsData.ForEach(c => c.Animator.Show(false));
    }

    [Serializable]
    class AnimatorData
    {
        public LangType Lang;
        public LoadingAnimator Animator;
    }
}
