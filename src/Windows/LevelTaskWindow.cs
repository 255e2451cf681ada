/*
 * Shows the current level's targets at the start of play, then closes itself. The targets come
 * from the task for the Game scene's season, level and type. A tap closes the window once
 * TimeBeforeUserCanClose has passed, and a coroutine closes it anyway after TimeBeforeClose. On
 * close, coroutines stop and the caller's callback runs.
 */
using System.Collections;
using Zenject;

namespace Windows
{
	public class LevelTaskWindow : BaseWindow
	{
	    public float TimeBeforeClose;
	    public float TimeBeforeUserCanClose;

		public TaskPanel TaskPanel;

		[Inject]
	    private ILevelLoadingController _levelLoadingController;

		[Inject]
		private SceneParamsRepository _sceneParamsRepository;
        
	    private bool _isCanClose;
        private float _timeFromOpen;

      
        private GameParams _gameParams;
		private LevelTaskWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
			_params = @params as LevelTaskWindowParams;

			_gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
			var task = _levelLoadingController.GetTaskForLevel(_gameParams.Season, _gameParams.Level, _gameParams.LevelType);
			TaskPanel.Initialize(task.Targets);
			_isCanClose = false;
		    _timeFromOpen = 0f;
		    StartCoroutine(TimerToClose());
        }

		public override void OnClose()
		{
			base.OnClose();
			// Stops the auto-close coroutine before the callback runs.
			StopAllCoroutines();
			if(_params.Callback != null)
			{
				_params.Callback();
			}
		}

	    private void Update()
	    {
	        _timeFromOpen += UnityEngine.Time.deltaTime;

	        // Taps are ignored early on. For example, with TimeBeforeUserCanClose set to 1,
	        // presses in the first second do nothing.
	        if (_timeFromOpen < TimeBeforeUserCanClose)
	        {
	            return;
	        }

            if (UnityEngine.Input.GetMouseButtonDown(0) && !_isClosing)
	        {
	            _windowsController.CloseWindow(WindowType, true);
	        }
    }

        private IEnumerator TimerToClose()
	    {
	        while (this.enabled)
	        {
	            // If the window is already closing when the wait ends, the loop exits without
	            // another close request.
	            yield return new UnityEngine.WaitForSeconds(TimeBeforeClose);

	            if (_isClosing)
	            {
	                break;
	            }
				_windowsController.CloseWindow(WindowType, true);
	        }
	    }
    }
}
