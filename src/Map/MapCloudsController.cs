/*
 * Positions a cloud layer on the map and animates it as seasons change; it also starts each
 * cloud's idle animation at a random frame. CloudsController moves its transform between a hidden
 * and a shown height by percentage through OffsetPercent. CloseClouds slides the layer in over the
 * map and reparents it, and OpenClouds slides it back to the hidden height. Both YWhenHiding and
 * YWhenShowing depend on _isFirstSeason, so Initialize or OpenClouds must set that flag before
 * positions are computed.
 */
using UnityEngine;
using DG.Tweening;

public class CloudRandomFrame : MonoBehaviour
{
    void Start()
    {
        var anim = GetComponent<Animation>();
        // Starts the clip at a random time within its length, so clouds that share the clip are
        // not in step. This needs an Animation component holding a clip named
        // "CloudIdleAnimation".
        anim["CloudIdleAnimation"].time = Random.Range(0f, anim["CloudIdleAnimation"].length);
        anim.Play();
    }
}

namespace Map
{
    public class CloudsController : MonoBehaviour
    {
        [SerializeField] private CloudsType _placeType;

        [SerializeField] private Transform _transform;
        [SerializeField] private GameObject _parentWhenSwitchSeason;
        [SerializeField] private GameObject _parentDefault;
        [SerializeField] int _yWhenHiding;
        [SerializeField] int _yWhenShowing;
        [SerializeField] int _yWhenNextSeason;
        [SerializeField] int _yWhenLastSeason;
        [SerializeField] int _yStartWhenSwitchSeason;
        [SerializeField] private tk2dSprite _arrowSprite;
        [SerializeField] private tk2dCamera _tk2dCamera;
        
        /// <summary>
        /// Last requested percentage, kept within 0–100 by the OffsetPercent setter.
        /// </summary>
        private float _offsetPercent;
        private bool _isChangedParent;
        /// <summary>
        /// Only OpenClouds stores its tween here, so a later Kill can stop only an opening slide.
        /// </summary>
        private Tweener _tweener;
        private bool _isFirstSeason;

        #region api

        public float OffsetPercent
        {
            get
            {
                return _offsetPercent;
            }
            set
            {
                // Out-of-range input is clamped, so 150 becomes 100 and -5 becomes 0.
                value = Mathf.Clamp(value, 0f, 100f);
                _offsetPercent = value;

                if (_tweener != null)
                {
                    // Stops a running open tween so it can't overwrite the position set below.
                    _tweener.Kill();
                }

                // Linear interpolation: hiding 100, showing 300 and offset 50 give 100 +
                // 200*50/100 = 200.
                var yPos = YWhenHiding + ((YWhenShowing - YWhenHiding)*_offsetPercent)/100f;

                _transform.localPosition = new Vector3(_transform.localPosition.x, yPos, _transform.localPosition.z);
            }
        }

        public void Initialize(bool isFirstSeason)
        {
            _isFirstSeason = isFirstSeason;
            // Snaps to the hiding height using the new _isFirstSeason.
            OffsetPercent = 0f;
        }

        public void CloseClouds(bool isNextSeason)
        {
            if (_tweener != null)
            {
                _tweener.Kill();
            }

            // The layer moves to the season-switch parent when moving forward with bottom clouds
            // or backward with top clouds; otherwise it stays under the default parent.
            _isChangedParent = (isNextSeason && (_placeType == CloudsType.Bottom)) || (!isNextSeason && (_placeType == CloudsType.Top));
            _transform.SetParent(!_isChangedParent ? _parentDefault.transform : _parentWhenSwitchSeason.transform);

            if (_isChangedParent)
            {
                // After reparenting, the layer starts from a fixed x of 0 and the configured start
                // height, not from its old local position.
                _transform.localPosition = new Vector3(0f, _yStartWhenSwitchSeason, _transform.localPosition.z);
            }

            var y = isNextSeason ? _yWhenNextSeason : _yWhenLastSeason;
            // Once the 0.5 s slide ends, OnCloseComplete moves the layer under the season-switch
            // parent in both cases. This tween is not stored in _tweener.
            _transform.DOLocalMoveY(y, 0.5f).SetEase(Ease.OutCubic).OnComplete(OnCloseComplete);
            DOTween.ToAlpha(() => _arrowSprite.color, x => _arrowSprite.color = x, 0f, 0.3f).SetEase(Ease.InOutCubic);
        }

        public void OpenClouds(bool isFirstSeason)
        {
            _transform.SetParent(_parentDefault.transform);
            _isFirstSeason = isFirstSeason;

            var distance = Vector3.Distance(_transform.localPosition, _transform.localPosition.SetY(YWhenHiding));
            // Duration grows with distance: 300 units take 300/600 = 0.5 s.
            var duration = distance/600;
            _tweener = _transform.DOLocalMoveY(YWhenHiding, duration).SetEase(Ease.OutCubic);
            DOTween.ToAlpha(() => _arrowSprite.color, x => _arrowSprite.color = x, 1f, 0.5f).SetEase(Ease.InOutCubic);
        }

        #endregion

        private int YWhenHiding
        {
            get
            {
                var result = _yWhenHiding;

                if ((_placeType == CloudsType.Bottom) && _isFirstSeason)
                {
                    // Bottom clouds in the first season use a height 500 lower. YWhenShowing
                    // applies the same shift.
                    result -= 500;
                }

                return result;
            }
        }
        
        private int YWhenShowing
        {
            get
            {
                var result = _yWhenShowing;

                if ((_placeType == CloudsType.Bottom) && _isFirstSeason)
                {
                    result -= 500;
                }

                return result;
            }
        }

        private void OnCloseComplete()
        {
            _transform.SetParent(_parentWhenSwitchSeason.transform);
        }

        void Start()
        {
            if (_placeType == CloudsType.Top)
            {
                // Top clouds replace the serialized next-season height with one scaled by the
                // screen aspect. A 1280×720 extent gives (int)(800*1.777…) = 1422.
                _yWhenNextSeason = (int)(800f*_tk2dCamera.ScreenExtents.width/_tk2dCamera.ScreenExtents.height);
            }

            OffsetPercent = 0f;
        }
    }
}
