/*
 * Timed informational popup that shows one of several preconfigured groups, chosen by the info
 * type in its params. It closes itself on any mouse press or once its accumulated time passes
 * TimeToClose, then invokes the caller's callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Windows
{
	public class InfoWindow : BaseWindow
	{
		[Serializable]
		public class InfoData
		{
			public InfoWindowType InfoType;
			public GameObject Group;
		}

		public List<InfoData> Info = new List<InfoData>();

		public float TimeToClose;

		private float _time;

		private InfoWindowParams _params;

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
			_params = @params as InfoWindowParams;

			var currentData = GetData(_params.WindowType);

			foreach (var data in Info)
			{
				// Every group is toggled, so only the one matching the requested type stays
				// visible. If no entry matches, all groups are hidden.
				data.Group.SetActive(_params.WindowType == data.InfoType);
			}

			_time = 0f;
			StartCoroutine(Timer());
		}

		public override void OnClose()
		{
			base.OnClose();
			// The callback runs after the base close, then all coroutines are stopped.
			if (_params.Callback != null)
			{
				_params.Callback();
			}

			StopAllCoroutines();
		}

		private void Update()
		{
			// The _isClosing check stops repeated close requests while a close is already under
			// way.
			if (Input.GetMouseButtonDown(0) && !_isClosing)
			{
				_windowsController.CloseWindow(WindowType, true);
			}
		}

		private IEnumerator Timer()
		{
			while (enabled)
			{
				yield return new WaitForEndOfFrame();

				// Time is summed from deltaTime each frame. For example, with TimeToClose 3, the
				// close fires on the first frame where the total passes 3.
				_time += Time.deltaTime;

				if (_time > TimeToClose && !_isClosing)
				{
					_windowsController.CloseWindow(WindowType, true);
				}
			}
		}

		/// <summary>
		/// Returns the first entry with the given type, or null if there is none.
		/// </summary>
		private InfoData GetData(InfoWindowType type)
		{
			foreach (var data in Info)
			{
				if (data.InfoType == type)
				{
					return data;
				}
			}
			return null;
		}
	}
}
