/*
 * Drives the map's quests button with three coroutines started on every enable. One shows a marker
 * when started quests have a completed entry. One reloads the timed quest and its end time, and
 * one redraws the countdown to that end time each second. The loader and the countdown share
 * _timed and _targetDate, and each loop stops once the objects it writes to are destroyed.
 */
using UnityEngine;
using System;
using System.Collections;
using Zenject;

public class TreeMapQuestsButtonUpdater : MonoBehaviour
{
	void OnEnable ()
	{
		// Every enable restarts each coroutine; one left from an earlier enable is stopped first.
		if (_questsCheckCoroutine != null)
		{
			StopCoroutine(_questsCheckCoroutine);
		}
		_questsCheckCoroutine = StartCoroutine(Check());
		
		if (_timedUpdateCoroutine != null)
		{
			StopCoroutine(_timedUpdateCoroutine);
		}
		_timedUpdateCoroutine = StartCoroutine(UpdateTimed());
		
		if (_timerCoroutine != null)
		{
			StopCoroutine(_timerCoroutine);
		}
		_timerCoroutine = StartCoroutine(Timer());
	}
	
	IEnumerator Check()
	{
		// Runs every three seconds; the marker is shown only when quests have started and at least
		// one is completed.
		while (_indicator != null)
		{
			if (_dataController.AreQuestsStarted())
			{
				_indicator.SetActive(_dataController.isAnyQuestsCompleted());
			}
			else
			{
				_indicator.SetActive(false);
			}
			
			yield return new WaitForSeconds(3.0f);
		}
	}
	
	IEnumerator UpdateTimed()
	{
		while ((_timer != null) && (_timerTMC != null))
		{
			bool timedQuestsActive = false;
			if (_dataController.AreQuestsStarted())
			{
				// Refreshed every five seconds. The countdown target is the quest's start time
				// plus its hour count, for example the start plus 24 hours.
				_timed = _dataController.LoadTimed();
				if (_timed != null)
				{
					timedQuestsActive = true;
				}
			}

			if (timedQuestsActive)
			{
				_targetDate = _timed.StartTime + new TimeSpan(_timed.Hours, 0, 0);
			}
			else
			{
				_timer.SetActive(false);
			}
			
			yield return new WaitForSeconds(5.0f);
		}
	}
	
	IEnumerator Timer()
	{
		while ((_timer != null) && (_timerTMC != null))
		{
			if (_timed != null)
			{
				// The target is compared with UTC time. More than one hour left shows hours and
				// minutes, so 1 h 30 min gives "01:30"; otherwise it shows minutes and seconds.
				_span = _targetDate - DateTime.UtcNow;
				_timePassed = _span.TotalSeconds < 0;
				
				_timer.SetActive(!_timePassed);
				if (!_timePassed)
				{
					_tick = !_tick;
					_split = !_tick ? " " : ":";
					if (_span.TotalHours > 1)
					{
						_timerTMC.Text = _span.Hours.ToString("D2") +
							_split +
							_span.Minutes.ToString("D2");
					}
					else
					{
						_timerTMC.Text = _span.Minutes.ToString("D2") + _split + _span.Seconds.ToString("D2");
					}
					_timerTMC.Commit();
				}
			}
			
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	// Data controller where we look for new quests.
	[Inject]
	private TreeData.ITree17DataController _dataController;

	// 'Quests' label.
	[SerializeField]
	private GameObject _indicator;

	// Timer.
	[SerializeField]
	private GameObject _timer;

	[SerializeField]
	private TextMeshController _timerTMC;

	private Tree.TreeQuestWithTimer _timed;	// Timed quest.
	private DateTime _targetDate;			// Target date.
	private bool _timePassed;				// Checks that time are passed.
	private TimeSpan _span;					// Current timespan.
	private bool _tick;						// Timer tick
	private string _split;					// Timer split symbol.
	
	private Coroutine _questsCheckCoroutine;
	private Coroutine _timedUpdateCoroutine;
	private Coroutine _timerCoroutine;
}
