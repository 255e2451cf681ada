/*
 * Parameters for InfoWindow: which info group to show and an optional callback on close.
 */
using System;

namespace Windows
{
	public class InfoWindowParams : BaseWindowParams
	{ 
		public InfoWindowType WindowType;
		public Action Callback;

		public InfoWindowParams(InfoWindowType windowType, Action callback)
		{ 
			WindowType = windowType;
			Callback = callback;
		}
	}
}
