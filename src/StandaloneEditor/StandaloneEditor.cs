/*
 * Shows and hides the editor panel with a scale tween. The object is activated before it grows and
 * is deactivated only after the shrink tween completes.
 */
using UnityEngine;
using DG.Tweening;
namespace StandaloneEditor
{
    public class StandaloneEditor : MonoBehaviour
    {
        [SerializeField] private OpenSeasonGroup _openSeasonGroup;

        private bool _isShow;

        public void SwitchState(bool value)
        {
            // A call with the current state is ignored, so no duplicate tween starts.
            if (_isShow == value)
                return;

            _isShow = value;

            if (value)
            {
                gameObject.SetActive(true);

                transform.DOScale(1, 0.1f)
                    .SetEase(Ease.OutBack);
            }
            else transform.DOScale(0, 0.1f)
                    .SetEase(Ease.InBack)
                .OnComplete(OnAnimationFinished);
        }

        public void SwitchState()
        {
            SwitchState(!_isShow);
        }

        private void OnAnimationFinished()
        {
            gameObject.SetActive(false);
        }

        private void Awake()
        {
            // Starting at scale zero matches the initial false value of _isShow.
            transform.localScale = Vector3.zero;
        }
    }
}
