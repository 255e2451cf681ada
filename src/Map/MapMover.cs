using DG.Tweening;
using Strategy;
using System.Collections;
using UnityEngine;
using Zenject;

namespace Map
{
    /// <summary>
    /// Map mover.
    /// </summary>
    public class MapMover : MonoBehaviour, IMapMover
    {
        /// <summary>
        /// The background loading controller.
        /// </summary>
        [Inject]
        private BackgroundLoadingController _backgroundLoadingController;
        /// <summary>
        /// The windows controller.
        /// </summary>
        [Inject]
        private IWindowsController _windowsController;
        /// <summary>
        /// The map controller.
        /// </summary>
        [Inject]
        private IMapController _mapController;

        /// <summary>
        /// The map transform.
        /// </summary>
        [SerializeField]
        private Transform _mapTransform;
        /// <summary>
        /// The camera.
        /// </summary>
        [SerializeField]
        private Camera _camera;
        /// <summary>
        /// The tk_2d camera.
        /// </summary>
        [SerializeField]
        private tk2dCamera _tk2dCamera;
        /// <summary>
        /// The speed of the lerp.
        /// </summary>
        [SerializeField]
        private float _lerpSpeed;
        /// <summary>
        /// The speed multiple.
        /// </summary>
        [SerializeField]
        private float _speedMul;
        /// <summary>
        /// The top clouds.
        /// </summary>
        [SerializeField]
        private CloudsController _topCloudsController;
        /// <summary>
        /// The bottom clouds.
        /// </summary>
        [SerializeField]
        private CloudsController _bottomCloudsController;
        /// <summary>
        /// The maximum clouds offset.
        /// </summary>
        [SerializeField]
        private float _maxCloudsOffset;
        /// <summary>
        /// The minimum clouds offset.
        /// </summary>
        [SerializeField]
        private float _minCloudsOffset;
        /// <summary>
        /// The maximum fade offset.
        /// </summary>
        [SerializeField]
        private float _maxFadeOffset;

        /// <summary>
        /// The bottom limit.
        /// </summary>
        private float _bottomLimit;
        /// <summary>
        /// The top limit.
        /// </summary>
        private float _topLimit;

        /// <summary>
        /// Determines if mouse down.
        /// </summary>
        private bool _isMouseDown;
        /// <summary>
        /// The last offset.
        /// </summary>
        private Vector3 _lastOffset;
        /// <summary>
        /// The current offset.
        /// </summary>
        private Vector3 _currentOffset;
        /// <summary>
        /// The fade offset.
        /// </summary>
        private Vector3 _fadeOffset;
        /// <summary>
        /// The clouds offset.
        /// </summary>
        private Vector3 _cloudsOffset;
        /// <summary>
        /// The type of the clouds.
        /// </summary>
        private CloudsType _cloudsType;
        /// <summary>
        /// The clouds tweener.
        /// </summary>
        private Tweener _cloudsTweener;
        /// <summary>
        /// Determines if season is changing.
        /// </summary>
        private bool _isSeasonChanging;

        /// <summary>
        /// Gets or sets the clouds offset.
        /// </summary>
        /// <value>The clouds offset.</value>
        private Vector3 CloudsOffset
        {
            get
            {
                return _cloudsOffset;
            }

            set
            {
                // The y offset is held between the minimum and maximum clouds offset; only the
                // clouds on the side being dragged get the new percent.
                _cloudsOffset = value.SetY(Mathf.Clamp(value.y, _minCloudsOffset, _maxCloudsOffset));
                var cloudsController = _cloudsType == CloudsType.Bottom ? _bottomCloudsController : _topCloudsController;
                // Percent is the absolute offset over the maximum, e.g. y of -30 with a maximum of
                // 60 gives 50.
                cloudsController.OffsetPercent = Mathf.Abs(_cloudsOffset.y) * 100 / _maxCloudsOffset;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is season changing.
        /// </summary>
        /// <value><c>true</c> if this instance is season changing; otherwise, <c>false</c>.</value>
        public bool IsSeasonChanging
        {
            get
            {
                return _isSeasonChanging;
            }
        }

        /// <summary>
        /// Calculates the limits.
        /// </summary>
        public void CalculateLimits()
        {
            // The map runs 1920 units tall, so the top limit is the negative height less one
            // screen; e.g. a screen 1080 high gives -840.
            _topLimit = -1920f + _tk2dCamera.ScreenExtents.height;
            _bottomLimit = 0;
        }

        /// <summary>
        /// Initializes the clouds.
        /// </summary>
        public void InitializeClouds()
        {
            _bottomCloudsController.Initialize(_mapController.CurrentSeason == 0);
        }

        /// <summary>
        /// Moves to y position.
        /// </summary>
        /// <param name="yOffset">Y offset.</param>
        public void MoveToPosition(float yOffset)
        {
            // Clamped between the top limit (negative) and zero, so CalculateLimits must run
            // first.
            var newY = Mathf.Clamp(yOffset, _topLimit, _bottomLimit);
            _mapTransform.localPosition = new Vector3(0, newY, 0);
        }

        /// <summary>
        /// Switchs the season.
        /// </summary>
        /// <param name="isNext">If set to <c>true</c> is next.</param>
        public void SwitchSeason(bool isNext)
        {
            _cloudsType = isNext ? CloudsType.Top : CloudsType.Bottom;
            SwitchSeason();
        }

        /// <summary>
        /// Opens the clouds.
        /// </summary>
        public void OpenClouds()
        {
            StartCoroutine(OpenCloudsCoroutine());
        }

        /// <summary>
        /// Opens the clouds coroutine.
        /// </summary>
        /// <returns>The clouds coroutine.</returns>
        private IEnumerator OpenCloudsCoroutine()
        {
            _bottomCloudsController.OpenClouds(_mapController.CurrentSeason == 0);
            _topCloudsController.OpenClouds(_mapController.CurrentSeason == 0);
            // The flag clears only after the clouds have had half a second to open, so Update
            // keeps ignoring input until then.
            yield return new WaitForSeconds(0.5f);
            _isSeasonChanging = false;
        }

        /// <summary>
        /// Raises the mouse down event.
        /// </summary>
        private void OnMouseDown()
        {
            if (_windowsController.IsAnyWindowOpened())
            {
                return;
            }

            // Stops the clouds from easing back while a new drag starts.
            if (_cloudsTweener != null)
            {
                _cloudsTweener.Kill();
            }

            // Resets the drag reference to the current pointer so the first frame of a drag gives
            // no jump.
            ResetControls();
            _isMouseDown = true;
        }

        /// <summary>
        /// Raises the mouse up event.
        /// </summary>
        private void OnMouseUp()
        {
            _isMouseDown = false;

            var cloudsController = _cloudsType == CloudsType.Bottom ? _bottomCloudsController : _topCloudsController;
            // The clouds always ease back to zero on release, even when the season is about to
            // switch.
            _cloudsTweener =
                DOTween.To(() => CloudsOffset, x => CloudsOffset = x, Vector3.zero, 0.5f)
                .SetEase(Ease.OutCubic);
            // Releasing the drag with the clouds pulled past 80 percent switches the season.
            if (cloudsController.OffsetPercent > 80)
            {
                SwitchSeason();
            }
        }

        /// <summary>
        /// Switchs the season.
        /// </summary>
        private void SwitchSeason()
        {
            // At season zero there is no earlier season, so a pull on the bottom clouds does
            // nothing.
            if (_mapController.CurrentSeason == 0 && _cloudsType == CloudsType.Bottom)
            {
                return;
            }

            StartCoroutine(SwitchSeasonCoroutine());
            ResetControls();
        }

        /// <summary>
        /// Switchs the season coroutine.
        /// </summary>
        /// <returns>The season coroutine.</returns>
        private IEnumerator SwitchSeasonCoroutine()
        {
            _isSeasonChanging = true;
            SoundController.Play(SoundType.map_newseason_clouds);

            var isCloudsTop = _cloudsType == CloudsType.Top;

            _bottomCloudsController.CloseClouds(isCloudsTop);
            _topCloudsController.CloseClouds(isCloudsTop);
            _mapTransform.DOLocalMoveY(isCloudsTop ? _topLimit : _bottomLimit, 0.3f);

            // Waits for the clouds to close and the map to move before deciding what happens next.
            yield return new WaitForSeconds(0.7f);

            // At season 52 a pull to the next season shows the coming soon message instead of
            // switching.
            if (_mapController.CurrentSeason == 52 && _cloudsType == CloudsType.Top)
            {
                EventPublisher.Publish(new Events.MapEvents.ComingSoonButtonRequested());
            }
            else if (isCloudsTop && UserDataHolder.GetOpenedLevel().OpenedSeason <= _mapController.CurrentSeason)
            {
                EventPublisher.Publish(new Events.MapEvents.ClosedSeasonMessageRequested());
            }
            else
            {
                // Subscribes before the change is requested so the download callback cannot be
                // missed; it unsubscribes itself once it fires.
                _backgroundLoadingController.OnSeasonBackgroundDownloaded += OnSeasonBackgroundDownloaded;
                SoundController.Play(SoundType.SwitchSeason);
                EventPublisher.Publish(new Events.MapEvents.SeasonChangeRequested(_cloudsType == CloudsType.Top));
            }
        }

        /// <summary>
        /// Raises the season background downloaded event.
        /// </summary>
        /// <param name="collection">Collection.</param>
        private void OnSeasonBackgroundDownloaded(tk2dSpriteCollectionData collection)
        {
            // A callback outside a season change is ignored and stays subscribed.
            if (!_isSeasonChanging)
            {
                return;
            }

            _backgroundLoadingController.OnSeasonBackgroundDownloaded -= OnSeasonBackgroundDownloaded;
            OpenClouds();
        }

        /// <summary>
        /// Update this instance.
        /// </summary>
        private void Update()
        {
            // All input and inertia are frozen while a season is changing.
            if (_isSeasonChanging)
            {
                return;
            }

            if (Input.GetMouseButtonDown(0))
            {
                OnMouseDown();
            }

            if (Input.GetMouseButtonUp(0))
            {
                OnMouseUp();
            }

            var offset = Vector3.zero;
            if (_isMouseDown)
            {
                offset = CalculateNewPosition();
            }
            else
            {
                // After release, the last drag step decays toward zero each frame, giving the map
                // inertia.
                _fadeOffset = Vector3.Lerp(_fadeOffset, Vector3.zero, Time.deltaTime * _lerpSpeed);
                // Returns only once the lerp reaches exactly zero; until then small moves keep
                // being applied.
                if (_fadeOffset == Vector3.zero)
                {
                    return;
                }

                offset = _fadeOffset;
            }

            Move(offset);
        }

        /// <summary>
        /// Calculates the new position.
        /// </summary>
        /// <returns>The new position.</returns>
        private Vector3 CalculateNewPosition()
        {
            // The offset is the pointer's world movement since the last frame, scaled by the speed
            // multiple.
            _lastOffset = _currentOffset;
            _currentOffset = _camera.ScreenToWorldPoint(Input.mousePosition.SetY(Input.mousePosition.y) * _speedMul);

            var newOffset = _currentOffset - _lastOffset;
            // The inertia step is clamped on y to plus or minus the maximum fade offset; the move
            // itself is not.
            _fadeOffset = newOffset.SetY(Mathf.Clamp(newOffset.y, -_maxFadeOffset, _maxFadeOffset));
            return newOffset;
        }

        /// <summary>
        /// Move the specified offset.
        /// </summary>
        /// <param name="offset">Offset.</param>
        private void Move(Vector3 offset)
        {
            // Adds the stored clouds offset so a drag back from past the limit first unwinds the
            // clouds.
            var newMapPosition = _mapTransform.localPosition + offset + _cloudsOffset;
            var isCloudsMovement = false;

            // Past either limit, the map stops at the edge and the rest of the movement goes to
            // the clouds on that side.
            if (newMapPosition.y > _bottomLimit)
            {
                isCloudsMovement = true;
                newMapPosition = newMapPosition.SetY(_bottomLimit);
                _cloudsType = CloudsType.Bottom;
                CloudsOffset += offset;
            }

            if (newMapPosition.y < _topLimit)
            {
                isCloudsMovement = true;
                newMapPosition = newMapPosition.SetY(_topLimit);
                _cloudsType = CloudsType.Top;
                CloudsOffset += offset;
            }

            // Inside the limits the clouds offset is dropped without going through the property,
            // so the clouds percent is not refreshed.
            if (!isCloudsMovement)
            {
                _cloudsOffset = Vector3.zero;
            }

            _mapTransform.localPosition = newMapPosition.SetX(0);
        }

        /// <summary>
        /// Resets the controls.
        /// </summary>
        private void ResetControls()
        {
            _lastOffset = _camera.ScreenToWorldPoint(Input.mousePosition.SetY(Input.mousePosition.y) * _speedMul);
            _currentOffset = _lastOffset;
            _fadeOffset = Vector3.zero;
        }
    }
}
