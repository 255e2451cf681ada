/*
 * Window listing the timed quest and the usual quests. Initialize marks quests as started the
 * first time the window opens, then loads and shows them. Claim finds the quest whose claim button
 * was pressed and publishes its reward. It then saves the quest set with that slot nulled and
 * reloads every display from saved data.
 */
using System.Collections.Generic;
using System.Linq;
using Events.Tree;
using UnityEngine;
using Windows;
using Zenject;

namespace Tree
{
    [ExecuteInEditMode]
    public class TreeQuestsWindow : BaseWindow
    {
        [Inject] private readonly TreeData.ITree17DataController _dataController;
        [SerializeField] private TreeQuestWithTimerDisplay _timedDisplay;
        /// <summary>
        /// Displays are filled by index from the loaded usual quests, so the loaded array needs at
        /// least as many entries as there are displays.
        /// </summary>
        [SerializeField] private List<TreeQuestDisplay> _questsDisplay;
        private TreeQuestWithTimer _timed;
        private TreeQuest[] _quests;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            if (!_dataController.AreQuestsStarted())
            {
                _dataController.ReportQuestsStarted();
            }
            RefreshQuests();
        }

        /// <summary>
        /// Regaining focus reloads the timed quest and restarts its countdown from saved data.
        /// </summary>
        public override void OnFocus()
        {
            base.OnFocus();
            _timed = _dataController.LoadTimed();
            _timedDisplay.RestartTimer(_timed);
        }

        private void RefreshQuests()
        {
            _timed = _dataController.LoadTimed();
            _timedDisplay.Init(_timed);
            _quests = _dataController.LoadUsual();
            for (int i = 0; i < _questsDisplay.Count; i++)
            {
                _questsDisplay[i].Init(_quests[i]);
            }
        }

        public void Claim(tk2dUIItem btn)
        {
            // Buttons are matched by reference to each display's claim item.
            if (btn == _timedDisplay.ClaimUIItem)
            {
                _timed = _dataController.LoadTimed();
                EventPublisher.Publish(new TreeQuestClaimEvent(_timed.Reward));
                // The timed slot is saved as null together with the usual quests.
                _timed = null;
                SaveQuests();
            }
            else
            for (int i = 0; i < _questsDisplay.Count; i++)
            {
                // This loop is the else branch. The timed quest is reloaded so it is saved back
                // unchanged while this usual slot is saved as null.
                if (btn == _questsDisplay[i].ClaimUIItem)
                {
                    EventPublisher.Publish(new TreeQuestClaimEvent(_quests[i].Reward));
                    _quests[i] = null;
                    _timed = _dataController.LoadTimed();
                    SaveQuests();
                    break;
                }
            }
            // Reloads all displays from what was just saved.
            RefreshQuests();
        }

        private void SaveQuests()
        {
            _dataController.SaveQuests(_timed, _quests.ToArray());
        }

        public void CheatReQuestClick()
        {
        }
    }
}
