/*
 * Shows a reward popup that plays a sound and closes on any mouse click or after TimeToClose
 * seconds. For tree toys it shows the decoration's icon looked up by kind. For other rewards it
 * shows an icon placed from RewardsData, plus the amount when it is above one. Closing stops the
 * timer coroutine and runs the params' close callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Zenject;

namespace Windows
{
    public class RewardWindow : BaseWindow
    {
        /// <summary>
        /// Per-reward-type icon layout; the icon sprite is looked up by the RewardType's enum name.
        /// </summary>
        [Serializable]
        public class RewardData
        {
            public RewardType RewardType;
            public Vector2 IconPosition = Vector2.zero;
            public float IconScale = 1f;
        }

        [Inject]
        private Tree.TreeDecorDataView _view;

        /// <summary>
        /// Seconds of frame time before the window closes by itself.
        /// </summary>
        public float TimeToClose;
        public TextMeshController Count;
        public tk2dSprite Icon;
        public tk2dSprite ToyIcon;
        public List<RewardData> RewardsData;

        private float _time;
        private RewardWindowParams _params;
       
        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            SoundController.Play(SoundType.common_buy);
            _params = @params as RewardWindowParams;
            UpdateWindow();
            _time = 0f;
            // _time is reset before the coroutine starts, so a reopened window counts from zero
            // again.
            StartCoroutine(Timer());

        }

        public override void OnClose()
        {
            base.OnClose();
            StopAllCoroutines();
            if (_params.OnClosedCallback != null)
            {
                _params.OnClosedCallback();
            }
        }

        
        public void UpdateWindow()
        {
            // For TreeToyID, Count does not hold an amount: it holds a TreeDecorKind value, cast
            // below to find the toy icon.
            var isTree = _params.RewardType == RewardType.TreeToyID;
            Icon.gameObject.SetActive(!isTree);
            Count.gameObject.SetActive(!isTree);
            ToyIcon.gameObject.SetActive(isTree);
            if (isTree)
            {
                ToyIcon.SetSprite(_view.GetData((Tree.TreeDecorKind)_params.Count).IconSprite);
            }
            else
            {
                // GetRewardData returns null when no entry matches, so RewardsData needs an entry
                // for every non-tree type this window shows.
                RewardData data = GetRewardData(_params.RewardType);
                Icon.SetSprite(data.RewardType.ToString());
                Icon.transform.localPosition = new Vector3(data.IconPosition.x, data.IconPosition.y, -2);
                Icon.transform.localScale = Vector3.one * data.IconScale;
                Count.SetText(_params.Count.ToString());
                // The amount is set and then shown only above one. For example, Count 1 hides it;
                // Count 5 shows "5".
                Count.gameObject.SetActive(_params.Count > 1);
            }
        }
        
        private void Update()
        {
            // Any left click or tap closes the window; the _isClosing check stops repeated
            // CloseWindow calls while it is closing.
            if (Input.GetMouseButtonDown(0))
            {
                if (!_isClosing)
                {
                    _windowsController.CloseWindow(WindowType);                    
                }
            }
        }

        /// <summary>
        /// Waits one frame, then adds each frame's deltaTime. With TimeToClose 2, it closes on the
        /// first frame where the total passes 2 seconds. It stops early once closing starts by
        /// another route.
        /// </summary>
        private IEnumerator Timer()
        {
            yield return new WaitForEndOfFrame();
            while(!_isClosing)
            {
                _time += Time.deltaTime;
                if (_time > TimeToClose)
                {
                    _windowsController.CloseWindow(WindowType);
                    yield break;
                }
                else
                {
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        /// <summary>
        /// Returns the first entry whose type matches, so duplicate entries after it are ignored.
        /// </summary>
        private RewardData GetRewardData(RewardType rewardType)
        {
            foreach (RewardData data in RewardsData)
            {
                if (data.RewardType == rewardType)
                {
                    return data;
                }
            }
            return null;
        }
    }
}
