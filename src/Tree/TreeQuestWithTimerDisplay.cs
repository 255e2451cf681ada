/*
 * Quest display that adds a countdown to the end of the timed quest, which is its start time plus
 * its hour count. RestartTimer stops any running countdown before starting a new one, so each
 * display runs only one timer coroutine. When time runs out, the timed quest is cleared in saved
 * data, reloaded, and shown again through Init, which restarts the countdown.
 */
using System.Collections;
using UnityEngine;
using Zenject;

namespace Tree
{
    [ExecuteInEditMode]
    public class TreeQuestWithTimerDisplay : TreeQuestDisplay
    {
        [Inject] private TreeData.ITree17DataController _dataController;
        [SerializeField] private TextMeshController Timer;
        private Coroutine _timerCoroutine;

        public void Init(TreeQuestWithTimer quest)
        {
            base.Init(quest);
            RestartTimer(quest);
        }

        public void RestartTimer(TreeQuestWithTimer quest)
        {
            if (_timerCoroutine != null)
            {
                StopCoroutine(_timerCoroutine);
            }
            _timerCoroutine = StartCoroutine(TimerUpdate(quest));
        }

        private IEnumerator TimerUpdate(TreeQuestWithTimer quest)
        {
            string[] timeParts = new string[3];
            // StartTime is compared with UtcNow, so it must be in UTC.
            System.DateTime endTime = quest.StartTime + new System.TimeSpan(quest.Hours, 0, 0);
            while (true)
            {
                var delta = endTime - System.DateTime.UtcNow;
                // A claimable quest shows dashes and stops counting.
                if (claimable)
                {
                    Timer.SetText("--:--:--");
                    break;
                }
                if (delta.TotalSeconds > 0)
                {
                    // Each part is zero-padded to two digits, so 1h 5m 9s shows as 01:05:09. Hours
                    // is only the hour component, so whole days are not shown.
                    timeParts[0] = delta.Hours.ToString();
                    timeParts[1] = delta.Minutes.ToString();
                    timeParts[2] = delta.Seconds.ToString();
                    for (int i = 0; i < 3; i++)
                    {
                        if (timeParts[i].Length == 1)
                        {
                            timeParts[i] = "0" + timeParts[i];
                        }
                    }
                    Timer.SetText(timeParts[0] + ":" + timeParts[1] + ":" + timeParts[2]);
                    yield return new WaitForSeconds(1);
                    continue;
                }
                // Saving null as the timed quest, together with the current usual quests, clears
                // it; the reloaded timed quest is then shown.
                var usual = _dataController.LoadUsual();
                _dataController.SaveQuests(null, usual);
                var updated = _dataController.LoadTimed();
                Init(updated);
                break;
            }
        }
    }
}
