/*
 * Switches scenes and manages the loading overlay. LoadScene stores the scene's parameters, moves
 * the current scene to last, shows the loader with its collider and text, closes and destroys all
 * windows, and starts an async load. When the view reports a loaded level, unused assets are
 * unloaded. UpdateLoader applies the per-scene loader settings, and PublishSceneChangedEvent
 * reports the last and current scenes.
 */
using Zenject;
using UnityEngine.SceneManagement;
using Events;
using UnityEngine;
using Data;

public class ScenesController : IScenesController, IInitializable
{
    // DI
    private readonly ScenesView _view;

    private readonly SceneParamsRepository _sceneParamsRepository;
    private readonly IWindowsController _windowsController;

    private SceneId _currentScene;
    private SceneId _lastScene;

    public ScenesController(
        ScenesView view,
        SceneParamsRepository sceneParamsRepository,
        IWindowsController windowsController )
    {
        this._view = view;
        this._sceneParamsRepository = sceneParamsRepository;
        this._windowsController = windowsController;
    }

    public void Initialize()
    {
        EventSubscriptions.Add<EventHandlers.ShowSceneWhenInitialized>();

        // Until Initialize assigns this, ScenesView logs an error on every level load.
        this._view.LevelLoadedAction = this.OnSceneLoaded;
    }

    public SceneId CurrentScene
    {
        get
        {
            return _currentScene;
        }
    }

    public void LoadScene( SceneId scene ,BaseSceneParams @params = null )
    {
        _sceneParamsRepository.AddParams( scene, @params );

        // Restarting the current scene makes the last and current scenes the same, and
        // SceneChanged then reports them that way.
        this._lastScene = _currentScene;
        this._currentScene = scene;
        // A scene id with no entry in scenesData gives an empty name.
        var newSceneName = GetSceneName( scene );
        this._view.Loader.transform.localPosition = this._view.DefaultLoaderPosition;
        // The collider and loading text are on during the load; UpdateLoader turns both off.
        EnableLoader( true, true, true );
        this._windowsController.CloseWindowsInstantly();
        this._windowsController.DestroyAllWindows();
        SceneManager.LoadSceneAsync( newSceneName );
    }

    public void RestartScene( BaseSceneParams @params)
    {
        this.LoadScene( this._currentScene, @params );
    }

    public void UpdateLoader()
    {
        // Needs a LoaderData entry for the current scene, because a missing entry comes back as
        // null.
        var data = this._view.GetLoaderSceneData( this._currentScene );
        EnableLoader( data.IsShowed, false, false );
        // While hidden, the loader keeps its previous position.
        if ( !data.IsShowed )
        {
            return;
        }
        this._view.Loader.transform.localPosition = data.Position;
    }

    public void PublishSceneChangedEvent()
    {
        EventPublisher.Publish<SceneChanged>( new SceneChanged( this._lastScene, this._currentScene ) );
    }

    void EnableLoader( bool graphicsValue, bool colliderValue, bool textValue )
    {
        this._view.Loader.SetActive ( graphicsValue );
        this._view.LoaderCollider.enabled = colliderValue;
        this._view.LoadingTextObject.SetActive ( textValue );
    }

    private void OnSceneLoaded()
    {
        UnityEngine.Resources.UnloadUnusedAssets();
    }
    private string GetSceneName( SceneId scene )
    {
        foreach ( var sceneData in _view.scenesData )
        {
            if ( sceneData.scene == scene )
            {
                return sceneData.name;
            }
        }
        return string.Empty;
    }
}
