using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads the background sprite collection of a season and reports it through
/// OnSeasonBackgroundDownloaded, one frame after the request, in request order.
/// </summary>
public class BackgroundLoadingController
{
    private const string BackgroundPathFormat = "SeasonBackgrounds/Season{0}";

    private readonly BackgroundLoadingView _view;

    public event Action<tk2dSpriteCollectionData> OnSeasonBackgroundDownloaded;

    public BackgroundLoadingController(BackgroundLoadingView view)
    {
        _view = view;
    }

    public void RequestSeasonBackground(int season)
    {
        _view.StartCoroutine(LoadSeasonBackground(season));
    }

    private IEnumerator LoadSeasonBackground(int season)
    {
        yield return null;

        var collection = Resources.Load<tk2dSpriteCollectionData>(string.Format(BackgroundPathFormat, season));
        if (collection == null)
        {
            Debug.LogWarning("Season background not found: " + season);
        }

        if (OnSeasonBackgroundDownloaded != null)
        {
            OnSeasonBackgroundDownloaded(collection);
        }
    }
}
