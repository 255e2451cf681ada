/*
 * Shows a countdown on the map to a fixed target date that depends on the current language. A
 * coroutine redraws it once a second and is restarted on each enable.
 */
using UnityEngine;
using System;
using System.Collections;

public class TreeMapTimerController : MonoBehaviour
{
    [SerializeField]
    private GameObject _timer; // The timer itselft

    [SerializeField]
    private TextMeshController _timerTMC; // Timer numbers.

    private Coroutine _timerCoroutine;
    private void OnEnable()
    {
        // As in the quests button, every enable restarts the timer.
        if (_timerCoroutine != null)
        {
            StopCoroutine(_timerCoroutine);
        }

        _timerCoroutine = StartCoroutine(RefreshTimer());
    }

    private IEnumerator RefreshTimer()
    {
        var tick = false;
        bool isTimeLeft;
        do
        {
            // The target is rebuilt on each pass, so a language change takes effect on the next
            // tick. If reading the language throws, the error is logged and the default date
            // stays.
            var targetDate = new DateTime(2016, 12, 25);
            try
            {
                if (LanguageController.CurrentLanguage == LangType.RU)
                    targetDate = new DateTime(2017, 1, 1);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            tick = !tick;
            var split = !tick ? " " : ":";
            var span = targetDate - DateTime.Now;
            // Once time is up the timer is hidden and the loop stops; unlike the gift, no other
            // object is toggled here.
            isTimeLeft = span.TotalSeconds > 0;
            _timer.SetActive(isTimeLeft);
            if (isTimeLeft)
            {
                // More than a day left shows days, hours and minutes; otherwise it shows hours,
                // minutes and seconds, with a blinking separator.
                if (span.TotalDays > 1)
                {
                    _timerTMC.Text = span.Days + (LanguageController.CurrentLanguage != LangType.RU ? "d" : "д") +
                                     ". " +
                                     span.Hours.ToString("D2") + split +
                                     span.Minutes.ToString("D2");
                }
                else
                {
                    _timerTMC.Text = span.Hours.ToString("D2") + split +
                                     span.Minutes.ToString("D2") + split +
                                     span.Seconds.ToString("D2");
                }
            }

            _timerTMC.Commit();
            yield return new WaitForSeconds(1f);
        } while (isTimeLeft);
    }
}
