/*
 * Scene-side setup for ScenesController: the loader objects, a scene name for each SceneId, and
 * per-scene loader visibility and position. Unity's level-loaded message is forwarded to
 * LevelLoadedAction.
 */
using DG.Tweening;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;

public class ScenesView : MonoBehaviour
{
    public GameObject Loader;
    public Vector3 DefaultLoaderPosition;
    public BoxCollider LoaderCollider;
    public GameObject LoadingTextObject;

    public List<SceneData> scenesData = new List<SceneData>();
    public List<LoaderSceneData> LoaderData = new List<LoaderSceneData> ();

    public Action LevelLoadedAction;

    [Serializable]
    public class SceneData
    {
        public SceneId scene;
        public string name;
    }

    [Serializable]
    public class LoaderSceneData
    {
        public SceneId Scene;
        public bool IsShowed;
        public Vector3 Position;
    }

    public LoaderSceneData GetLoaderSceneData( SceneId scene )
    {
        // Returns null when the scene has no LoaderData entry. If there are duplicates, the first
        // one wins.
        return
            this.LoaderData.FirstOrDefault( c => c.Scene == scene );
    }

    private void OnLevelWasLoaded( int level )
    {
        if ( LevelLoadedAction != null )
        {
            this.LevelLoadedAction();
        }
        else
        {
            Debug.LogError("LevelLoadedAction is NULL");
        }
    }
}
