/*
 * Shows a points value as a row of digit sprites that pops in, rises, fades and then hands itself
 * back through the callback. SetDataAndAnimate sets up the sprites and position, then starts
 * AnimationCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ScoreDigits : MonoBehaviour
{
    #region Unity Inspector Variables

    [SerializeField]
    private List<tk2dSprite> _digits = new List<tk2dSprite>();

    [SerializeField]
    private int _oneDigitOffset;

    [SerializeField]
    private Transform _content;

    #endregion

    private System.Action<ScoreDigits> _callback;

    public void SetDataAndAnimate(int points, System.Action<ScoreDigits> callback)
    {
        _callback = callback;
        _digits.ForEach(c =>
        {
            // Restores full opacity, since a previous animation leaves every digit faded to zero
            // alpha.
            c.color = new Color(1, 1, 1, 1);
        });
        int id = 0;
        var splitChars = points.ToString().ToCharArray();
        foreach (var c in splitChars)
        {
            // Each character names the sprite to show; _digits must have at least as many entries
            // as the number has characters.
            _digits[id].gameObject.SetActive(true);
            _digits[id].SetSprite(c.ToString());
            id++;
        }
        for (int i = id; i < _digits.Count; i++)
        {
            _digits[i].gameObject.SetActive(false);
        }
        // Shifts the content by one offset per extra digit, e.g. 250 has three digits, giving 2 ×
        // _oneDigitOffset.
        _content.transform.localPosition = new Vector3((float)_oneDigitOffset * ((float)id -1.0f), 0.0f, 0.0f);
        StartCoroutine(AnimationCoroutine());
    }

    IEnumerator AnimationCoroutine()
    {
        _content.transform.localScale = Vector3.zero;
        _content.transform.DOScale(1.0f, 0.3f).SetEase(Ease.OutBack);
        _content.transform.DOLocalMoveY(25.0f, 0.6f).SetEase(Ease.OutCubic);
        yield return new WaitForSeconds(0.4f);

        _digits.ForEach(c =>
        {
            DOTween.ToAlpha(() => c.color, x => c.color = x, 0, 0.2f).SetEase(Ease.InOutCubic);
        });
        yield return new WaitForSeconds(0.2f);

        _callback(this);
    }
}
