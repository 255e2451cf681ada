/*
 * Base component for a level marker on the map. Initialize stores the season, level, state and
 * click callback, then calls UpdateGraphics. UpdateGraphics picks the sprite from StatesData for
 * the current state. Clicks reach the callback only when the level is not Unavailable. Subclasses
 * override UpdateGraphics to add their own visuals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Map
{
    public class BaseLevelController : MonoBehaviour
    {
        public tk2dSpriteAnimator CurrentLevelAnimator;
        public List<StateData> StatesData = new List<StateData>();
        public tk2dSprite Sprite;
        public tk2dUITweenItem TweenItem;
        protected Action<int> _clickCallback;
        protected LevelState _levelState;
        protected int _season;
        protected int _level;

        /// <summary>
        /// The callback must be set before UpdateGraphics runs, because the fields are read there
        /// and again in MouseClick.
        /// </summary>
        public virtual void Initialize(int season, int level, LevelState levelState, Action<int> clickCallback)
        {
            _clickCallback = clickCallback;
            _levelState = levelState;
            _season = season;
            _level = level;
            UpdateGraphics();
        }

        protected virtual void UpdateGraphics()
        {
            // The current-level animator is shown only for the Current state. Unavailable levels
            // also lose their tween.
            CurrentLevelAnimator.gameObject.SetActive(_levelState == LevelState.Current);
            var data = GetStateData(_levelState);
            Sprite.SetSprite(data.SpriteName);
            TweenItem.enabled = !(_levelState == LevelState.Unavailable);
        }

        /// <summary>
        /// Passes the level index, not the season, to the callback. Unavailable levels swallow the
        /// click.
        /// </summary>
        protected void MouseClick()
        {
            if(_levelState == LevelState.Unavailable)
            {
                return;
            }
            _clickCallback.Invoke(_level);
        }

        /// <summary>
        /// Returns the first entry whose state matches, or null. StatesData therefore needs an
        /// entry for each state that UpdateGraphics meets.
        /// </summary>
        protected StateData GetStateData(LevelState levelState)
        {
            foreach(var val in StatesData)
            {
                if(val.LevelState == levelState)
                {
                    return val;
                }
            }
            return null;
        }
    }

    [Serializable]
    public class StateData
    {
        public LevelState LevelState;
        public Color OutlineColor;
        public string SpriteName;
    }
}
