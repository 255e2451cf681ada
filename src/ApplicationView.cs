/*
 * A scene object that forwards Unity's OnApplicationPause to whatever handler is assigned. It also
 * gives keyboard shortcuts for changing time scale and for opening a window list.
 */
using UnityEngine;
using Zenject;
using System;

public class ApplicationView : MonoBehaviour
{
    [Inject]
    private IWindowsController _windowsController;

    public GameObject AppMetricaPrefab;
	public Action<bool> OnApplicationPauseAction;

	private void OnApplicationPause(bool isPaused)
	{
		// If no handler has been assigned, the pause notification is dropped.
		if (OnApplicationPauseAction != null)
		{
			OnApplicationPauseAction(isPaused);
		}
	}

    protected void Update()
    {
        // Only the first matching key is handled in a frame. Left Control slows time to 0.2, Left
        // Shift speeds it up to 10, and Left Alt restores 1.
        if (Input.GetKeyDown(KeyCode.LeftControl))
        {
            Time.timeScale = 0.2f;
        }
        else if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            Time.timeScale = 10.0f;
        }
        else if (Input.GetKeyDown(KeyCode.LeftAlt))
        {
            Time.timeScale = 1.0f;
        }
        else if (Input.GetKeyDown(KeyCode.KeypadPeriod))
        {
            _windowsController.OpenWindow(WindowType.WindowsShowList, null);
        }
    }
}
