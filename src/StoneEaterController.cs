/*
 * Drives the stone eater's Spine animation through a queue of task keys and coroutines that
 * coordinate through shared flags. SetTasks runs once: it stores the queue, blocks user actions,
 * subscribes to events and the task-item signal, and hides the skeleton. Show drops the creature
 * in and then calls ShowNextTarget, which takes the first key, shows it in the cloud and publishes
 * StoneEaterShowedTask. When the queue is empty it plays a looping celebration instead.
 * _isMouthOpen and _isHappy make the happy and next-target coroutines wait for each other, and
 * each of them stops the idle loop that Idle restarts.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Game.EventHandlers.StoneEater;
using Game.Events.StoneEater;
using Game.Task.Signals;
using Spine.Unity;
using UnityEngine;
using Zenject;

public class StoneEaterController : MonoBehaviour
{
    public enum StoneEaterAnimation
    {
        BeforeLanding,
        Landing,
        GetFood,
        Idle,
        Happy,
        VeryHappyStart,
        Still,
        Eating,
        VeryHappyEnd
    }

    [Inject]
    private readonly SceneParamsRepository _sceneParamsRepository;

    [Inject]
    private readonly AnimatedTaskItemStartedSignal _animatedTaskItemStartedSignal;

    /// <summary>
    /// Set true by SetTasks and ShowHappy; the only place that clears it is after a task is shown
    /// in ShowNextTargetCoroutine.
    /// </summary>
    public bool BlockUserActions = false;

    [SerializeField]
    private SkeletonAnimation _animator;
    [SerializeField]
    private StoneEaterCloud _cloud;

    private List<string> _tasks;
    private bool _isInitialized;
    private bool _isMouthOpen;
    private bool _isHappy;
    private StoneEater _stoneEaterPart;
    private Coroutine _idleCoroutine;
    private float _openMouthTimer;

    public void SetTasks(List<string> tasks, StoneEater stoneEaterPart)
    {
        // Later calls are ignored, so the first StoneEater to initialize fixes the task list and
        // the stone eater part.
        if (_isInitialized)
            return;

        _stoneEaterPart = stoneEaterPart;

        BlockUserActions = true;
        _isInitialized = true;
        _tasks = tasks;

        EventSubscriptions.Add<ShowStoneEater>();
        EventSubscriptions.Add<ShowTask>();
        EventSubscriptions.Add<ShowTaskOrWinAnimation>();
        _animatedTaskItemStartedSignal.Event += OpenMouth;
        // The skeleton stays hidden until ShowCoroutine turns it on.
        _animator.gameObject.SetActive(false);
    }

    public void Show()
    {
        StartCoroutine(ShowCoroutine());
    }

    public void ShowNextTarget()
    {
        StartCoroutine(ShowNextTargetCoroutine());
    }

    public void ShowHappy()
    {
        // This guard allows only one happy coroutine at a time.
        if (_isHappy)
            return;

        _isHappy = true;
        BlockUserActions = true;
        StartCoroutine(ShowHappyCoroutine());
    }

    private IEnumerator ShowHappyCoroutine()
    {
        while (true)
        {
            // Polls once per frame until the eating freeze has ended, so Happy never cuts into an
            // open mouth.
            if (!_isMouthOpen)
            {
                if (_idleCoroutine != null)
                    StopCoroutine(_idleCoroutine);

                SoundController.Play(SoundType.stone_tongue);
                PlayAnimation(StoneEaterAnimation.Happy);
                // _isHappy stays true for these 2.833 s, which keeps ShowNextTargetCoroutine
                // waiting until the Happy animation has played.
                yield return new WaitForSeconds(2.833f);
                break;
            }
            yield return new WaitForEndOfFrame();
        }

        _isHappy = false;
    }

    private void OpenMouth()
    {
        // A repeated signal while the mouth is open only restores the timer to 0.5 s instead of
        // starting a second coroutine.
        if (_isMouthOpen)
        {
            ResetOpenMouthTimer();
            return;
        }

        if (_idleCoroutine != null)
            StopCoroutine(_idleCoroutine);

        _isMouthOpen = true;
        ResetOpenMouthTimer();
        StartCoroutine(OpenMouthCoroutine());
    }

    private void ResetOpenMouthTimer()
    {
        _openMouthTimer = 0.5f;
    }

    private IEnumerator OpenMouthCoroutine()
    {
        yield return new WaitForSeconds(0.05f);

        PlayAnimation(StoneEaterAnimation.Eating);
        SoundController.Play(SoundType.stone_mouth);

        yield return new WaitForSeconds(0.25f);
        // A time scale of zero freezes the Eating animation on its pose 0.25 s in.
        _animator.timeScale = 0f;

        // The timer counts down only in this loop, and each signal puts it back to 0.5 s, so the
        // freeze ends after 0.5 s of loop time with no new signal.
        while (_openMouthTimer > 0f)
        {
            _openMouthTimer -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        _animator.timeScale = 1f;

        yield return new WaitForSeconds(0.2f);
        // With no tasks left the idle loop is not restarted, which leaves the creature free for
        // the very-happy path.
        if (_tasks.Count > 0)
            Idle();

        // Cleared only after the 0.2 s tail, and ShowHappyCoroutine waits for this flag.
        _isMouthOpen = false;
    }

    private IEnumerator ShowNextTargetCoroutine()
    {
        while (true)
        {
            if (!_isHappy)
            {
                if (_idleCoroutine != null)
                    StopCoroutine(_idleCoroutine);

                if (_tasks.Count != 0)
                {
                    PlayAnimation(StoneEaterAnimation.GetFood);
                    SoundController.Play(SoundType.stone_food);
                    var task = _tasks[0];

                    _cloud.ShowTask(task);
                    // The key is removed only after the cloud has shown it, so the front of the
                    // queue is always the next task.
                    _tasks.RemoveAt(0);

                    EventPublisher.Publish(new StoneEaterShowedTask(task));

                    yield return new WaitForSeconds(1.833f);

                    Idle();
                    // Actions are unblocked only after the 1.833 s GetFood wait, once idling has
                    // begun.
                    BlockUserActions = false;                    
                }
                else
                {
                    PlayAnimation(StoneEaterAnimation.VeryHappyStart);
                    SoundController.Play(SoundType.stone_joy);
                    yield return new WaitForSeconds(0.333f);

                    // The last animation loops, and BlockUserActions is left as it is.
                    PlayAnimation(StoneEaterAnimation.VeryHappyEnd, true);
                }

                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    private void Idle()
    {
        if (_idleCoroutine != null)
            StopCoroutine(_idleCoroutine);

        _idleCoroutine = StartCoroutine(IdleCoroutine());
    }

    private IEnumerator IdleCoroutine()
    {
        while (true)
        {
            PlayAnimation(StoneEaterAnimation.Still);
            // Random.Range with int arguments excludes the maximum, so the pause is a whole 4, 5,
            // 6 or 7 seconds.
            yield return new WaitForSeconds(Random.Range(4, 8));

            SoundController.Play(SoundType.stone_eyes);
            PlayAnimation(StoneEaterAnimation.Idle);
            yield return new WaitForSeconds(2f);
        }
    }

    private IEnumerator ShowCoroutine()
    {
        // Starts from the board item's position, which is why SetTasks must have run before Show.
        gameObject.transform.position = _stoneEaterPart.transform.position;
        _animator.gameObject.SetActive(true);
        PlayAnimation(StoneEaterAnimation.BeforeLanding);

        var y = transform.position.y;
        // The creature starts high at y 600 and falls back to its stored y in 0.3 s; Landing plays
        // on arrival.
        transform.position = transform.position.SetY(600f);
        transform.DOMoveY(y, 0.3f).SetEase(Ease.Linear).OnComplete(() => PlayAnimation(StoneEaterAnimation.Landing));
        SoundController.Play(SoundType.stone_fall);

        yield return new WaitForSeconds(0.933f);
        PlayAnimation(StoneEaterAnimation.Still);

        yield return new WaitForSeconds(0.2f);
        ShowNextTarget();
    }

    /// <summary>
    /// Removes the same subscriptions and handler that SetTasks added.
    /// </summary>
    private void OnDestroy()
    {
        EventSubscriptions.Remove<ShowStoneEater>();
        EventSubscriptions.Remove<ShowTask>();
        EventSubscriptions.Remove<ShowTaskOrWinAnimation>();
        _animatedTaskItemStartedSignal.Event -= OpenMouth;
    }

    /// <summary>
    /// Maps each enum value to its Spine animation name. Track 0 is always used, so each call
    /// replaces whatever is playing.
    /// </summary>
    private void PlayAnimation(StoneEaterAnimation animation, bool isLoop = false)
    {
        var animationName = string.Empty;
        switch (animation)
        {
            case StoneEaterAnimation.BeforeLanding:
                animationName = "00_before_landing";
                break;
            case StoneEaterAnimation.Landing:
                animationName = "01_landing";
                break;
            case StoneEaterAnimation.GetFood:
                animationName = "02_get_food";
                break;
            case StoneEaterAnimation.Idle:
                animationName = "03_idle";
                break;
            case StoneEaterAnimation.Happy:
                animationName = "04_happy";
                break;
            case StoneEaterAnimation.VeryHappyStart:
                animationName = "05_very_happy";
                break;
            case StoneEaterAnimation.Still:
                animationName = "06_still";
                break;
            case StoneEaterAnimation.Eating:
                animationName = "07_eating";
                break;
            case StoneEaterAnimation.VeryHappyEnd:
                animationName = "08_very_happy_loop";
                break;
        }

        _animator.state.SetAnimation(0, animationName, isLoop);
    }
}
