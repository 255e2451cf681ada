/*
 * Provides the shared base for popup windows: injected window and analytics controllers, inspector
 * settings for the window type and panel visibility, and a scale tween for showing and hiding.
 * Initialize runs the text formatters on this GameObject and marks the window initialized, and
 * OnClose clears that flag. Show(true) activates the object and grows it from zero to
 * _defaultWindowScale. Show(false) shrinks it and deactivates it only when the tween completes,
 * with _isClosing true in between. HideInstantly skips the tween, and subclasses cast the
 * Initialize argument to their own params type.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Windows
{
    /// <summary>
    /// Empty base for per-window argument objects; each window casts the Initialize argument to its
    /// own subclass of this.
    /// </summary>
    public abstract class BaseWindowParams
    {
        
    }
    
    public class BaseWindow : MonoBehaviour, IWindowController
    {
        public bool IsInitialized
        {
            get { return _isInitialized; }
        }

        public bool IsUserCanCloseWindow
        {
            get { return _isUserCanCloseWindow; }
        }

        public WindowType WindowType
        {
            get { return _windowType; }
        }

        public bool IsShowLivesPanelInGame
        {
            get { return _isShowLivesPanelInGame; }
        }

        public bool IsShowCoinsPanelInGame
        {
            get { return _isShowCoinsPanelInGame; }
            protected set { _isShowCoinsPanelInGame = value; }
        }

        
        /// <summary>
        /// Filled lazily by FormattersFormat from the components on this GameObject only, then
        /// reused on later calls.
        /// </summary>
        protected List<TextWithSpriteFormatter> formatters;

        /// <summary>
        /// Cached in OnEnable or Start, whichever runs first; SetLocalPosition, Show and
        /// HideInstantly read it, so they need one of those to have run.
        /// </summary>
        protected Transform _transform;

        [Inject] 
        protected IWindowsController _windowsController;

        [Inject] protected IAnalyticsController _analytics;

        [SerializeField] protected float _defaultWindowScale = 1f;

        [SerializeField] private WindowType _windowType;
        //Показывать панель жизней в состоянии игры?
        [SerializeField] private bool _isShowLivesPanelInGame;
        //Показывать панель монет в состоянии игры?
        [SerializeField] private bool _isShowCoinsPanelInGame;

        /// <summary>
        /// Starts true; subclasses set it false while an operation is running, as
        /// ConfirmSocialWindow does during login.
        /// </summary>
        protected bool _isUserCanCloseWindow = true;

        /// <summary>
        /// True only between Show(false) and the end of its hide tween, or until HideInstantly or a
        /// new Show(true) resets it.
        /// </summary>
        protected bool _isClosing;
        
        /// <summary>
        /// Holds the latest scale tween so a later Show(true) or HideInstantly can kill it before
        /// it completes.
        /// </summary>
        protected DG.Tweening.Tweener _tweener;
        
        private bool _isInitialized;

        protected GUILocalizedText _titleLocTextScript;

        /// <summary>
        /// Asks the windows controller to close the window of this window's WindowType instead of
        /// hiding itself directly.
        /// </summary>
        protected virtual void CloseButtonClick()
        {
            _windowsController.CloseWindow(WindowType);
        }

        protected virtual void OnEnable()
        {
            if (_transform == null)
            {
                _transform = transform;
            }
        }

        protected virtual void Start()
        {
            if (_transform == null)
            {
                _transform = transform;
            }
        }

        /// <summary>
        /// Formats texts before setting the initialized flag; overrides call this at different
        /// points relative to their own setup.
        /// </summary>
        public virtual void Initialize(BaseWindowParams @params)
        {
            FormattersFormat();
            _isInitialized = true;
        }

        public virtual void OnClose()
        {
            _isInitialized = false;
        }

        public virtual void OnFocus()
        {
            
        }
        
        public void SetLocalPosition(Vector3 position)
        {
            _transform.localPosition = position;
        }

        public void Show(bool value)
        {
            if (value)
            {
                // Killing a running hide tween here stops its OnComplete from deactivating the
                // window just after it was reopened.
                if (_tweener != null)
                {
                    _tweener.Kill();
                }
                _isClosing = false;
                gameObject.SetActive(value);
                // Starting from zero scale lets the OutBack ease grow the window to
                // _defaultWindowScale over 0.5 seconds.
                _transform.localScale = Vector3.zero;
                _tweener = _transform.DOScale(_defaultWindowScale, 0.5f)
                    .SetEase(Ease.OutBack);
            }
            else
            {
                // The object stays active during this 0.4 second shrink; OnHideComplete
                // deactivates it when the tween ends.
                _tweener = _transform.DOScale(0f, 0.4f)
                    .SetEase(Ease.InBack)
                    .OnComplete(OnHideComplete);
                _isClosing = true;
            }
        }

        public void HideInstantly()
        {
            // Killing the tween keeps a pending OnHideComplete from running later; zero scale
            // leaves the state Show(true) expects.
            if (_tweener != null)
            {
                _tweener.Kill();
            }
            
            _transform.localScale = Vector3.zero;
            gameObject.SetActive(false);
            _isClosing = false;
        }
        
        /// <summary>
        /// Destroys the GameObject; when gameObject is null it only reports the window type and -2
        /// to analytics.
        /// </summary>
        public void Destroy()
        {
            if (this != null)
            {
                if (gameObject != null)
                {
                    Destroy(gameObject);
                }
                else
                {
                    _analytics.SendCloseNullWindow(_windowType,-2);
                }
            }
        }

        protected void FormattersFormat()
        {
            if (formatters == null)
            {
                // GetComponents searches this GameObject only, not its children.
                formatters = new List<TextWithSpriteFormatter>(GetComponents<TextWithSpriteFormatter>());
            }

            // Every call reformats each enabled formatter, so Initialize refreshes texts each time
            // the window is opened.
            foreach (var formatter in formatters)
            {
                if (formatter.enabled)
                {
                    formatter.FormatText();
                }
            }
        }

        private void OnHideComplete()
        {
            gameObject.SetActive(false);
            _isClosing = false;
        }
    }
}
