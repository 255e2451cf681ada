/*
 * Pre-level targets popup with the same timing as LevelTaskWindow, but with no task panel and no
 * callback on close.
 */
using System.Collections;
using UnityEngine;
using Zenject;

namespace Windows
{
	public class LevelTaskWindow_old : BaseWindow
    {
        public float TimeBeforeClose;
        public float TimeBeforeUserCanClose;

        [Inject]
	    private ILevelLoadingController _levelLoadingController;

		[Inject]
		private SceneParamsRepository _sceneParamsRepository;
        
	    private bool _isCanClose;
        private float _timeFromOpen;

      
        private GameParams _gameParams;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
            var task = _levelLoadingController.GetTaskForLevel(_gameParams.Season, _gameParams.Level, _gameParams.LevelType);

            _isCanClose = false;
            _timeFromOpen = 0f;
            StartCoroutine(TimerToClose());
        }

        public override void OnClose()
        {
            base.OnClose();
            StopAllCoroutines();
        }

        private void Update()
        {
            // Time since open accumulates each frame, and taps before TimeBeforeUserCanClose are
            // ignored.
            _timeFromOpen += Time.deltaTime;

            if (_timeFromOpen < TimeBeforeUserCanClose)
            {
                return;
            }

            if (Input.GetMouseButtonDown(0) && !_isClosing)
            {
                _windowsController.CloseWindow(WindowType, true);
            }
        }

        private IEnumerator TimerToClose()
        {
            while (enabled)
            {
                // After each TimeBeforeClose wait, the window closes unless a close is already
                // under way.
                yield return new WaitForSeconds(TimeBeforeClose);

                if (_isClosing)
                {
                    break;
                }
                _windowsController.CloseWindow(WindowType, true);
            }
        }
    }
}
