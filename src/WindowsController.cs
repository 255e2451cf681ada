/*
 * Manages a stack of modal windows whose last entry is the top one, creating each type on request
 * and caching it. Opening waits for any running close and compares configured priorities with the
 * top window: it either hides the top and shows the new window after half a second, or pushes the
 * new window hidden. Closing animates out, removes and destroys the window, can reveal the next
 * one down, and every stack change ends in a background refresh.
 */
using Zenject;
using UnityEngine;
using Events;
using Events.WindowsEvents;
using System.Collections;
using System.Collections.Generic;
using EventHandlers.WindowsEventHandlers;
using Windows;

public class WindowsController : IWindowsController, IInitializable
{
    private readonly WindowsView _view;

    /// <summary>
    /// Cached instances by type; an entry is dropped and its window destroyed after the close
    /// finishes, so the next open creates a fresh one.
    /// </summary>
    private Dictionary<WindowType, IWindowController> _createdWindows = new Dictionary<WindowType, IWindowController>();
    /// <summary>
    /// Opening order; the last element is the top window, and windows pushed under a
    /// higher-priority one sit here hidden and uninitialized.
    /// </summary>
    private List<IWindowController> _openedWindows = new List<IWindowController>();
    /// <summary>
    /// Latest parameters per type, kept so OpenLastFromQueue can initialize a window that was
    /// pushed without being shown.
    /// </summary>
    private Dictionary<WindowType, BaseWindowParams> _windowsParams = new Dictionary<WindowType, BaseWindowParams>();

    [Inject] private readonly IAnalyticsController _analyticsController;

    private Coroutine _backgroundCoroutine;
    /// <summary>
    /// Set during the half-second close transition; opens and queue reveals wait until it clears.
    /// </summary>
    private bool _isClosing;
    private Coroutine _closeCoroutine;
    private Coroutine _openCoroutine;
    /// <summary>
    /// Types between the start of an open and their addition to the stack, so a repeated request
    /// for one of them is ignored.
    /// </summary>
    private HashSet<WindowType> _openingWindows = new HashSet<WindowType>();
    private HashSet<WindowType> _closingWindows = new HashSet<WindowType>();

    public WindowsController(WindowsView view)
    {
        _view = view;
    }

    public void Initialize()
    {
        EventSubscriptions.Add<CheckTopPanels>();
        EventSubscriptions.Add<CreateWindow>();
        // The background sits one unit further along z than the position windows start at.
        _view.Background.transform.localPosition = _view.InitWindowPosition + new Vector3(0, 0, 1);
    }

    public void OpenWindow(WindowType windowType, BaseWindowParams @params = null)
    {
        if (_windowsParams.ContainsKey(windowType))
            _windowsParams[windowType] = @params;
        else
        {
            _windowsParams.Add(windowType, null);
            _windowsParams[windowType] = @params;
        }

        _openCoroutine = _view.StartCoroutine(OpenWindowCoroutine(windowType, @params));
    }

    public void CloseWindow(WindowType windowType, bool isOpenLastFormQueue = true)
    {
        _closeCoroutine = _view.StartCoroutine(CloseWindowCoroutine(windowType, isOpenLastFormQueue));
    }

    public bool IsAnyWindowOpened()
    {
        return _openedWindows.Count > 0;
    }

    public bool IsWindowOpened(WindowType windowType)
    {
        foreach (var window in _openedWindows)
        {
            if (window.WindowType == windowType)
            {
                return true;
            }
        }

        return false;
    }

    public void CloseWindowsInstantly()
    {
        if (_closeCoroutine != null)
        {
            _view.StopCoroutine(_closeCoroutine);
        }

        // No increment: each pass removes the first element, so the loop ends when the list is
        // empty.
        for (int i = 0; i < _openedWindows.Count;)
        {
            IWindowController window = _openedWindows[i];
            _openedWindows.Remove(window);
            window.OnClose();
            window.HideInstantly();
        }

        // A stopped close coroutine would leave the lock collider on and _isClosing true, and
        // OpenWindowCoroutine would then wait forever, so both are reset here.
        _view.LockWindowCollider.SetActive(false);

        RefreshBackground();
        _isClosing = false;
        _closingWindows.Clear();
    }

    public void DestroyAllWindows()
    {
        if (_openCoroutine != null)
        {
            _view.StopCoroutine(_openCoroutine);
            _openCoroutine = null;
        }

        foreach (var window in _createdWindows)
        {
            if (window.Value == null)
            {
                _analyticsController.SendCloseNullWindow(window.Key, -1);
            }
            else
            {
                window.Value.Destroy();
            }
        }

        _createdWindows.Clear();
        _openedWindows.Clear();
        _openingWindows.Clear();
        Resources.UnloadUnusedAssets();
    }

    public void OpenLastFromQueue()
    {
        _view.StartCoroutine(OpenLastFromQueueCoroutine());
    }

    private IEnumerator OpenLastFromQueueCoroutine()
    {
        // Waiting keeps the window being closed from being revealed again.
        while (_isClosing)
        {
            yield return new WaitForEndOfFrame();
        }

        if (_openedWindows.Count > 0)
        {
            var lastWindow = _openedWindows[_openedWindows.Count - 1];
            lastWindow.Show(true);
            // A deferred window was never initialized, so it gets the parameters stored by
            // OpenWindow here.
            if (!lastWindow.IsInitialized)
            {
                lastWindow.Initialize(_windowsParams[lastWindow.WindowType]);
            }

            lastWindow.OnFocus();
            EventPublisher.Publish(new WindowShowed(lastWindow));
        }
        RefreshBackground();
    }

    private IEnumerator OpenWindowCoroutine(WindowType windowType, BaseWindowParams _params)
    {
        while (_isClosing)
        {
            yield return new WaitForEndOfFrame();
        }

        // Opening a type that is already in the stack or still being opened does nothing.
        if (!IsWindowOpened(windowType) && !_openingWindows.Contains(windowType))
        {
            _openingWindows.Add(windowType);

            // The WindowRequested handler must call OnWindowCreated before this returns, otherwise
            // the dictionary indexer below throws KeyNotFoundException.
            if (!_createdWindows.ContainsKey(windowType))
            {
                CreateWindow(windowType);
            }

            IWindowController window = _createdWindows[windowType];
            window.SetLocalPosition(_view.InitWindowPosition);
            window.HideInstantly();

            if (_openedWindows.Count > 0)
            {
                var lastWindow = _openedWindows[_openedWindows.Count - 1];
                var priority = GetWindowPriority(lastWindow.WindowType);
                var newPriority = GetWindowPriority(windowType);
                // Equal or higher priority replaces the top: with top 3 and new 5, the top hides
                // and the new window shows after 0.5 s. With top 5 and new 3, the new window is
                // only pushed, hidden; when the top closes, OpenLastFromQueue shows and
                // initializes it.
                if (priority <= newPriority)
                {
                    _view.LockWindowCollider.SetActive(true);
                    lastWindow.Show(false);
                    EventPublisher.Publish(new WindowHidden(lastWindow));
                    yield return new WaitForSeconds(0.5f);

                    _view.LockWindowCollider.SetActive(false);
                    window.Show(true);
                    window.Initialize(_params);
                    EventPublisher.Publish(new WindowShowed(window));
                }
            }
            else
            {
                window.Show(true);
                window.Initialize(_params);
                EventPublisher.Publish(new WindowShowed(window));
            }

            // Added in both branches, so a deferred window becomes the last element and is the
            // first revealed when the window above it is removed.
            _openedWindows.Add(window);
            _openingWindows.Remove(windowType);

            RefreshBackground();
        }
    }

    private IEnumerator CloseWindowCoroutine(WindowType windowType, bool isOpenLastFromQueue)
    {
        var window = GetOpenedWindow(windowType);

        // A window that is not in the stack, refuses user closing, or is already closing is left
        // alone.
        if (window != null && window.IsUserCanCloseWindow && !_closingWindows.Contains(windowType))
        {
            _closingWindows.Add(windowType);
            _view.LockWindowCollider.SetActive(true);
            window.Show(false);
            EventPublisher.Publish(new WindowHidden(window));
            _isClosing = true;

            yield return new WaitForSeconds(0.5f);

            _openedWindows.Remove(window);
            _closingWindows.Remove(windowType);
            window.OnClose();
            _isClosing = false;

            _view.LockWindowCollider.SetActive(false);

            // _isClosing is already cleared, so the reveal coroutine does not wait.
            if (isOpenLastFromQueue)
            {
                OpenLastFromQueue();
            }

            EventPublisher.Publish(new WindowClosed(window));
            _createdWindows.Remove(windowType);

            window.Destroy();

            Resources.UnloadUnusedAssets();
        }

    }

    private void CreateWindow(WindowType windowType)
    {
        EventPublisher.Publish(new WindowRequested(windowType, OnWindowCreated));
    }

    private void OnWindowCreated(WindowType windowType, GameObject instance)
    {
        BaseWindow window = instance.GetComponent<BaseWindow>();
        _createdWindows.Add(windowType, window);
    }

    private IWindowController GetOpenedWindow(WindowType windowType)
    {
        foreach (var window in _openedWindows)
        {
            if (window.WindowType == windowType)
            {
                return window;
            }
        }

        return null;
    }


    private void RefreshBackground()
    {
        if (_backgroundCoroutine != null)
        {
            _view.StopCoroutine(_backgroundCoroutine);
        }

        // Stopping the previous refresh keeps an older fade from finishing after a newer one.
        _backgroundCoroutine = _view.StartCoroutine(RefreshBackgroundCoroutine());
    }

    private IEnumerator RefreshBackgroundCoroutine()
    {
        var windowIsOpened = _openedWindows.Count != 0;
        _view.Background.GetComponent<BoxCollider>().enabled = windowIsOpened;
        // If a window opens within this delay, the next refresh stops this coroutine, so the
        // fade-out and AllWindowsClosed are skipped.
        if (!windowIsOpened)
        {
            yield return new WaitForSeconds(0.05f);
        }

        if (windowIsOpened)
        {
            FadeController.FadeIn(_view.Background.gameObject, 0.1f, new Color(0, 0, 0, 0.3f));
        }
        else
        {
            FadeController.FadeOut(_view.Background.gameObject, 0.1f);
        }

        if (!windowIsOpened)
        {
            EventPublisher.Publish(new AllWindowsClosed());
        }
    }

    /// <summary>
    /// Uses the first matching entry in the view's list, or the view default when the type is not
    /// listed.
    /// </summary>
    private int GetWindowPriority(WindowType window)
    {
        foreach (WindowsView.WindowPriorityData data in _view.WindowsPriority)
        {
            if (data.WindowType == window)
            {
                return data.Priority;
            }
        }

        return _view.DefaultWindowPriority;
    }
}
