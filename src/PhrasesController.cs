/*
 * MonoBehaviour with an inspector-set phrase icon sprite and scale and colour curves, plus private
 * timer, range and previous-index fields; ShowPhrase takes a multiplier and runs no code.
 */
using DG.Tweening;
using System.Collections.Generic;
using Zenject;
using UniRx;
using UnityEngine;

public class PhrasesController : MonoBehaviour
{
    #region Unity Inspector Variables

    [SerializeField] private tk2dSprite _phraseIcon;

    [SerializeField] private AnimationCurve _scaleCurve;

    [SerializeField] private AnimationCurve _colorCurve;

    #endregion

    #region Private Variables

    private bool _isAnimated = false;
    private float _timer;

    private List<List<int>> _ranges;
    private int _prevIndex = -1;
    private int _prevGroup = -1;

    private float SPEED_SCALE = 0.7f;

    #endregion

    public void ShowPhrase(int multiplier)
    {
    }
}
