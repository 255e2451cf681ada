/*
 * Keeps an on/off flag and tweens a checker's scale to match, flipping the flag on mouse clicks.
 */
using UnityEngine;
using DG.Tweening;
namespace StandaloneEditor
{
    public class Toggle : MonoBehaviour
    {
        [SerializeField] private GameObject _checker;

        private bool _isOn;

        public bool IsOn
        {
            get
            {
                return _isOn;
            }
        }

        public void Switch()
        {
            Switch(!_isOn);
        }

        public void Switch(bool value)
        {
            // Setting the current state again does nothing; the flag starts false, so
            // Switch(false) before any click runs no tween.
            if (value == _isOn)
                return;

            _isOn = value;

            _checker.transform.DOScale(_isOn ? 1 : 0, 0.2f)
                .SetEase(_isOn ? Ease.OutBack : Ease.InBack);
        }

        private void OnMouseDown()
        {
            Switch();
        }
    }
}
