/*
 * Runs application startup and relays pause and resume from the persistent ApplicationView.
 * Initialize keeps the screen awake and registers handlers that open windows. It then loads
 * options and user data, opens the menu scene and checks levels, with analytics calls placed
 * between these steps. OnApplicationPaused is assigned to the view's pause callback. On pause it
 * sends a deactivate event; on resume it refreshes state, rechecks levels, sends an activate event
 * and publishes an unpaused event.
 */
using System;
using UnityEngine;
using Zenject;

public class ApplicationController : IInitializable
{
    private readonly ApplicationView _view;
    private readonly IScenesController _scenesController;
    private readonly ILevelLoadingController _levelLoadingController;
    private readonly IAnalyticsController _analyticsController;
    private readonly AppsFlyerController _appsFlyerController;

    private LevelLoadingController _levelLoader;

    public ApplicationController(ApplicationView view, IScenesController scenesController,
        ILevelLoadingController levelLoadingController, IAnalyticsController analyticsController, AppsFlyerController appsFlyerController)
    {
        _view = view;
        _scenesController = scenesController;
        _levelLoadingController = levelLoadingController;
        _analyticsController = analyticsController;
        _appsFlyerController = appsFlyerController;
    }

    public void Initialize()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // The view has to survive scene loads because it carries the pause callback that is
        // assigned a few lines below.
        UnityEngine.Object.DontDestroyOnLoad(_view);
        _analyticsController.SendRunLevelEvent();
        _appsFlyerController.SendEvent("run");
        EventSubscriptions.Add<EventHandlers.OpenLivesWindow>();
        EventSubscriptions.Add<EventHandlers.OpenBankWindow>();
        EventSubscriptions.Add<EventHandlers.OpenInviteFriendsWindow>();
        _view.OnApplicationPauseAction = OnApplicationPaused;
        InitializeAppmetrica();
        // Options and user data are each loaded just before the event that follows them, so those
        // events are created after that data has been read.
        UserDataHolder.LoadOptions();        
        _analyticsController.SendInitLevelEvent();
        UserDataHolder.LoadUserData();
        _analyticsController.SendInitUserEvent();
        _scenesController.LoadScene(SceneId.Menu, null);
        _analyticsController.SendAppStartEvent();
        _levelLoadingController.CheckLevels();
        _analyticsController.SendMemoryEvent(MemoryAnalyticsSendReason.Appstart);        
    }

    private void InitializeAppmetrica()
    {
        UnityEngine.Object.Instantiate(_view.AppMetricaPrefab);
    }

    private void OnApplicationPaused(bool isPaused)
    {
        // Pause callbacks that arrive before any scene has been set are ignored.
        if (_scenesController.CurrentScene == SceneId.Undefined)
        {
            return;
        }

        if (isPaused)
        {
            _analyticsController.SendAppDeactivateSystemEvent();
        }
        else
        {                
            // On resume, user and viral data are refreshed and levels are rechecked before the
            // activate event and the unpaused event are sent, so listeners see the refreshed
            // state.
            UserDataHolder.RefreshDataAfterUnpause();
            ViralController.RefreshDataAfterUnpause();            
            _levelLoadingController.CheckLevels();
            _analyticsController.SendAppActivateSystemEvent();                               
            EventPublisher.Publish(new Events.OnApplicationUnpausedEvent());
        }        
    }
}
