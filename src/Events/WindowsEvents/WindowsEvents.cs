/*
 * Message types for the window event bus. The shown, hidden and closed events each carry the
 * window controller involved. A window request carries the type to create and a callback that
 * receives that type and the created GameObject. All properties are set only in the constructors.
 */
using System;

using UnityEngine;

using Windows;

namespace Events.WindowsEvents
{
	public class WindowHidden
	{
		public WindowHidden(IWindowController window)
		{
			Window = window;
		}

		public IWindowController Window { get; private set; }
	}

	public class WindowShowed
	{
		public WindowShowed(IWindowController window)
		{
			Window = window;
		}

		public IWindowController Window { get; private set; }
	}

	public class WindowClosed
	{
		public WindowClosed(IWindowController window)
		{
			Window = window;
		}

		public IWindowController Window { get; private set; }
	}

	public class WindowRequested
	{
		public WindowRequested(WindowType windowType, Action<WindowType, GameObject> callback)
		{
			Callback = callback;
			WindowType = windowType;
		}

		public Action<WindowType, GameObject> Callback { get; private set; }
		public WindowType WindowType { get; private set; }
	}
}
