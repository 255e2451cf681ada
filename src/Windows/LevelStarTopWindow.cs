/*
 * Holds the scene references of a social level-start window: title and score text, the friends
 * panel, and a list pairing each star object with the sound played for it. It also receives
 * injected level-loading and scene controllers.
 */
using Sounds;
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Windows
{
    public class LevelStarTopWindow : SocialActivityWindow
    {
        public TextMeshController WindowTitle;
        public TextMeshController Score;
        public FriendsPanel FriendsPanel;
        [Inject]
        protected ILevelLoadingController _levelLoadingController;
        [Inject]
        protected IScenesController _scenesController;

        protected TaskData _levelTask;

        public List<StarData> Stars = new List<StarData>();

        [Serializable]
        public class StarData
        {
            public GameObject Star;
            public SoundType SoundType;
        }
    }
}
