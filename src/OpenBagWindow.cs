/*
 * Shows the reward for opening a star bag and can share it to a social wall. Initialize records
 * the bag as opened, grants a random bonus, sends an analytics event and fills the sprite and
 * texts. It also subscribes to the social controller's post result and the share indicator's
 * animation end, and OnClose removes both before running the caller's callback. Sharing builds a
 * PostWallData with per-network text, title, link and picture, and keeps it in _postWallData so
 * later post results can be matched to it.
 */
using System.Collections;
using UnityEngine;
using Zenject;

public class OpenBagWindow : Windows.BaseWindow
{
    [Inject] private ISocialController _socialController;
    [Inject] private IAnalyticsController _analyticsController;

    public tk2dSprite BonusSprite;
    public TextMeshController BonusQuantity;

    public TextMeshController TextWithStar;

    /// <summary>
    /// Star count shown in the text, derived from the bag index: index 0 gives STARS_PER_BAG, index
    /// 2 gives three times STARS_PER_BAG.
    /// </summary>
    private int _bagStars;

    private BonusType _bonusType;
    [SerializeField] private BaseAsyncIndication _shareIndication;
    [SerializeField] private tk2dUIItem _nextButton;
    [SerializeField] private tk2dUIToggleButton _shareCheckbox;

    private PostWallData _postWallData;
    /// <summary>
    /// When true, StartShare simulates the post through TestShare instead of calling PostWall;
    /// Initialize always resets it to false.
    /// </summary>
    private bool _test;
    /// <summary>
    /// Flipped by each StartShare call made while logged out, so the authorization window opens on
    /// every other such call; set back to false once a share goes ahead.
    /// </summary>
    private bool LoginNeeded = false;

    private OpenBagWindowParams _params;

    public override void Initialize(Windows.BaseWindowParams @params)
    {
        base.Initialize(@params);

        _shareCheckbox.gameObject.SetActive(false);
        _params = @params as OpenBagWindowParams;

        // Both subscriptions are removed in OnClose, so each Initialize must be paired with a
        // close.
        _socialController.OnPostFinished += OnPostFinished;
        _shareIndication.OnAnimationFinished += OnIndicatorAnimationFinished;

        // The bag is reported and the bonus granted before the analytics call, so the event
        // carries the bonus actually added.
        UserDataHolder.ReportBagOpened(_params.Season, _params.BagIndex);
        _bonusType = UserDataHolder.AddRandomBonus();
        _bagStars = (_params.BagIndex + 1) * Constants.STARS_PER_BAG;
        _test = false;

        _analyticsController.SendOpenGiftbag(_bonusType, _params.BagIndex, _params.Stars, _params.Season);

        SetBonusType(_bonusType);
        Refresh();
    }

    /// <summary>
    /// Formats the localized element of TextWithStar with _bagStars as its argument, shows the
    /// fixed BAG_BONUSES_COUNT, and hides the share checkbox again.
    /// </summary>
    public void Refresh()
    {
        var localizedText = TextWithStar.GetComponent<GUILocalizedText>();
        TextWithStar.SetText(localizedText.Element, _bagStars);
        BonusQuantity.SetText(Constants.BAG_BONUSES_COUNT.ToString());
        FormattersFormat();
        _shareCheckbox.gameObject.SetActive(false);
    }

    /// <summary>
    /// Maps the bonus to a sprite name; any BonusType not listed leaves the current sprite
    /// unchanged.
    /// </summary>
    public void SetBonusType(BonusType type)
    {
        switch (type)
        {
            case BonusType.Mixer:
                BonusSprite.SetSprite("BonusWind");
                break;
            case BonusType.Single:
                BonusSprite.SetSprite("BonusSnowball");
                break;
            case BonusType.Line:
                BonusSprite.SetSprite("BonusLightning");
                break;
        }
    }

    /// <summary>
    /// The callback runs last, after the handlers are removed and the base close has run; it is
    /// called without a null check, so it must be set.
    /// </summary>
    public override void OnClose()
    {
        _socialController.OnPostFinished -= OnPostFinished;
        _shareIndication.OnAnimationFinished -= OnIndicatorAnimationFinished;
        base.OnClose();
        _params.Callback();
    }

    /// <summary>
    /// A successful share animation closes the window; a failed one hides the checkbox and shows
    /// the next button instead.
    /// </summary>
    private void OnIndicatorAnimationFinished(bool success)
    {
        if (success)
            CloseButtonClick();
        else
        {
            _shareCheckbox.gameObject.SetActive(false);
            _nextButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Reacts only to the post this window started: data must be the same reference held in
    /// _postWallData, so results for other posts are ignored.
    /// </summary>
    private void OnPostFinished(bool success, PostWallData data)
    {
        if (_postWallData != null && _postWallData == data)
            _shareIndication.ReportOperationEnd(success);
    }

    void OnNextButtonClick(tk2dUIItem obj)
    {
        CloseButtonClick();
    }

    /// <summary>
    /// Has a bool parameter so it can be passed as the authorization window's callback. When logged
    /// in it uses the current language for the default text and title, EN texts for FB, and RU
    /// texts for VK and OK.
    /// </summary>
    private void StartShare(bool isSuccess = false)
    {
        if (_socialController.IsLogined())
        {
            LoginNeeded = false;
            var text = LanguageController.GetText(LangElement.Post_OpenBag_Text);
            var title = LanguageController.GetText(LangElement.Post_OpenBag_Title);
            var text_ru = LanguageController.GetText(LangElement.Post_OpenBag_Text, LangType.RU);
            var title_ru = LanguageController.GetText(LangElement.Post_OpenBag_Title, LangType.RU);
            var picture = PostWallPictures.GetBagOpenedPicture(_socialController.GetCurrentType());
            var text_en = LanguageController.GetText(LangElement.Post_OpenBag_Text, LangType.EN);
            var title_en = LanguageController.GetText(LangElement.Post_OpenBag_Title, LangType.EN);

            // FB gets no LinkSet entry here, so only the default link is set for it; VK and OK get
            // their own links below.
            _postWallData = new PostWallData(text, title, "https://social.example/fb-app", picture);
            _postWallData.MessageSet.Add(SocialNetworkType.FB, text_en);
            _postWallData.TitleSet.Add(SocialNetworkType.FB, title_en);
            _postWallData.MessageSet.Add(SocialNetworkType.VK, text_ru);
            _postWallData.TitleSet.Add(SocialNetworkType.VK, title_ru);
            _postWallData.LinkSet.Add(SocialNetworkType.VK, "https://social.example/vk-app");
            _postWallData.MessageSet.Add(SocialNetworkType.OK, text_ru);
            _postWallData.TitleSet.Add(SocialNetworkType.OK, title_ru);
            _postWallData.LinkSet.Add(SocialNetworkType.OK, "https://social.example/ok-app");

            _postWallData.PictureSet.Add(SocialNetworkType.FB, PostWallPictures.GetBagOpenedPicture(SocialNetworkType.FB));
            _postWallData.PictureSet.Add(SocialNetworkType.VK, PostWallPictures.GetBagOpenedPicture(SocialNetworkType.VK));
            _postWallData.PictureSet.Add(SocialNetworkType.OK, PostWallPictures.GetBagOpenedPicture(SocialNetworkType.OK));

            if (_test == false)
            {
                _socialController.PostWall(_postWallData, OnShareFinished, Windows.AuthWindowCallReason.unknown);
            }
            else
            {
                StartCoroutine(TestShare(false));
            }
            // The window is closed right after the post is started; the response is handled by
            // OnShareFinished, which is passed straight to PostWall.
            CloseButtonClick();
        }
        else
        {
            // While logged out, the first call opens authorization and the next call only flips
            // the flag back.
            LoginNeeded = !LoginNeeded;
            if (LoginNeeded)
            {
                // StartShare is passed as the callback, so the share is tried again after
                // authorization.
                _windowsController.OpenWindow(WindowType.Authorization,
                new Windows.AuthorizationWindowParams(StartShare, Windows.AuthWindowCallReason.OpenBagWindow));
            }
        }
    }

    /// <summary>
    /// Sends the post analytics only for CODE_SUCCESS; any other code is ignored.
    /// </summary>
    private void OnShareFinished(BaseResponse response)
    {
        if (response.Code == BaseResponse.CODE_SUCCESS)
            _analyticsController.SendPostOpenGiftbag(_params.BagIndex, _params.Stars, _params.Season);
    }

    /// <summary>
    /// Waits two seconds, then feeds the given result and the current post through OnPostFinished,
    /// which matches it and ends the indicator.
    /// </summary>
    private IEnumerator TestShare(bool result)
    {
        yield return new WaitForSeconds(2f);
        OnPostFinished(result, _postWallData);
    }

    /// <summary>
    /// Season, stars and bag index feed reporting and analytics; Callback is invoked once from
    /// OnClose.
    /// </summary>
    public class OpenBagWindowParams : Windows.BaseWindowParams
    {
        public int Season;
        public int Stars;
        public int BagIndex;
        public System.Action Callback;

        public OpenBagWindowParams(int season, int stars, int bagIndex, System.Action callback)
        {
            Season = season;
            Stars = stars;
            BagIndex = bagIndex;
            Callback = callback;
        }
    }
}
