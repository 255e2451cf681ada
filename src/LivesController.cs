using System.Collections;
using UnityEngine;

/// <summary>
/// Lives panel controller.
/// </summary>
public class LivesController : TopPanelController
{
    /// <summary>
    /// The lives text.
    /// </summary>
    [SerializeField]
    private TextMeshController Lives;
    /// <summary>
    /// The timer text.
    /// </summary>
    [SerializeField]
    private TextMeshController Timer;
    /// <summary>
    /// The full lives text.
    /// </summary>
    [SerializeField]
    private TextMeshController Full;
    /// <summary>
    /// The lives mode.
    /// </summary>
    [SerializeField]
    private LivesMode Mode;
    /// <summary>
    /// The click collider.
    /// </summary>
    [SerializeField]
    private BoxCollider Collider;

    /// <summary>
    /// Updates the panel.
    /// </summary>
    public void UpdatePanel(bool isTimerTick = false)
    {
        // Fake lives and real lives are counted separately; five counts as full in both.
        var lives = Mode == LivesMode.FakeLives ? UserDataHolder.GetFakeLives() : UserDataHolder.GetLives();
        var isFull = lives == Constants.MAX_LIVES;

        // The refill timer only advances once a second while lives are below five.
        if (lives < Constants.MAX_LIVES && isTimerTick)
        {
            UserDataHolder.IncreaseTimer();
        }

        Timer.gameObject.SetActive(!isFull);
        Full.gameObject.SetActive(isFull);
        Lives.SetText(lives.ToString());
        Collider.enabled = !isFull;

        // After 1800 seconds (30 minutes) lives are recalculated.
        if (UserDataHolder.GetTimer() > Constants.LIVE_RESTORE_TIME)
        {
            UserDataHolder.CalculateLives();
        }

        // Remaining time is 1800 minus the timer, e.g. a timer of 1000 gives 800 seconds, shown as
        // 13:20.
        var timeLeft = Constants.LIVE_RESTORE_TIME - UserDataHolder.GetTimer();
        var minutes = (int)timeLeft / 60;
        var seconds = (int)timeLeft % 60;
        var text = string.Format("{0}:{1}", minutes.ToString("D2"), seconds.ToString("D2"));
        Timer.SetText(text);
    }

    /// <summary>
    /// Switchs the mode.
    /// </summary>
    /// <param name="mode">Lives mode.</param>
    public void SwitchMode(LivesMode mode)
    {
        Mode = mode;
        UpdatePanel();
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        UpdatePanel();
    }

    /// <summary>
    /// Raises the disable event.
    /// </summary>
    private void OnDisable()
    {
        // Stops the timer so it does not run twice after the panel is enabled again.
        StopAllCoroutines();
    }

    /// <summary>
    /// Raises the enable event.
    /// </summary>
    private void OnEnable()
    {
        // Refreshes the panel once a second while enabled.
        StartCoroutine(TimerCoroutine());
    }

    /// <summary>
    /// Raises the mouse click event.
    /// </summary>
    private void MouseClick()
    {
        // With full lives the click does nothing, checked against the count of the current mode.
        if (Mode != LivesMode.FakeLives && UserDataHolder.GetLives() == Constants.MAX_LIVES)
        {
            return;
        }

        if (Mode == LivesMode.FakeLives && UserDataHolder.GetFakeLives() == Constants.MAX_LIVES)
        {
            return;
        }

        EventPublisher.Publish(new Events.LivesButtonClicked());
    }

    /// <summary>
    /// Updates the panel every second.
    /// </summary>
    /// <returns>The timer coroutine.</returns>
    private IEnumerator TimerCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            UpdatePanel(true);
        }
    }
}
