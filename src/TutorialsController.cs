/*
 * Finds the tutorial prefab for the current level at scene start, creates it inactive under the
 * tutorial parent, and sets IsTutorial. It also subscribes the handlers for tutorial finish and
 * item hints, and Dispose removes them whether or not a tutorial was found. ShowNextStep and
 * FinishCurrentStep show or hide the tutorial object and pass the call on to it, so they depend on
 * a prefab having been found.
 */
using EventHandlers.GameEventHandlers;
using Events.GameEvents;
using UnityEngine;
using Zenject;

public class TutorialsController : ITutorialsController, IInitializable, System.IDisposable
{
    private readonly TutorialsView _view;
    private readonly SceneParamsRepository _sceneParamsRepository;
    private readonly IInstantiator _instantiator;
    private Tutorial _tutorial;

    public TutorialsController(
        TutorialsView view, 
        SceneParamsRepository sceneParamsRepository,
        IInstantiator instantiator
    )
    {
        _view = view;
        _sceneParamsRepository = sceneParamsRepository;
        _instantiator = instantiator;
    }
    
    public void Initialize()
    {
        EventSubscriptions.Add<HandleTutorialFinished>();
        EventSubscriptions.Add<HintItemsHandler>();
        
        var gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
        var levelType = gameParams.LevelType;
        var season = gameParams.Season;
        var level = gameParams.Level;
        // Non-normal levels use the season alone as the key. Normal levels use level plus season
        // times MAX_LEVEL_IN_SEASON.
        var sesonLevel = levelType != LevelType.Normal ? season : level + season * Constants.MAX_LEVEL_IN_SEASON;
        GameObject prefab = _view.GetPrefab(levelType, sesonLevel);
        // Without a prefab, IsTutorial stays false and _tutorial stays null.
        if (prefab == null)
            return;
		
        IsTutorial = true;
        GameObject tutorialInstance = _instantiator.InstantiatePrefab(prefab);
        tutorialInstance.transform.parent = _view.TutorialsParent;
        tutorialInstance.transform.localPosition = Vector3.zero;
        tutorialInstance.SetActive(false);
        _tutorial = tutorialInstance.GetComponent<Tutorial>();
    }
    
    public void Dispose()
    {
        EventSubscriptions.Remove<HandleTutorialFinished>();
        EventSubscriptions.Remove<HintItemsHandler>();
    }

    public bool IsTutorial { get; set; }

    public void ShowNextStep()
    {
        _tutorial.gameObject.SetActive(true);
        _tutorial.ShowNextStep();
    }

    public void FinishCurrentStep()
    {
        _tutorial.gameObject.SetActive(false);
        _tutorial.FinishCurrentStep();
    }

    public void FixParentPosition(Vector3 offset) =>
        _view.TutorialsParent.transform.localPosition += offset;
}
