/*
 * Opens, closes and queries windows by WindowType; closing reopens the last queued window unless
 * isOpenLastFromQueue is false.
 */
using Windows;

public interface IWindowsController
{
    void OpenWindow(WindowType windowType, BaseWindowParams @params = null);
    void CloseWindow(WindowType windowType, bool isOpenLastFromQueue = true);
    bool IsAnyWindowOpened();
    void CloseWindowsInstantly();
    void DestroyAllWindows();
    void OpenLastFromQueue();
    bool IsWindowOpened(WindowType windowType);
}
