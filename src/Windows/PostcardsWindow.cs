/*
 * Pages through postcards two at a time and posts a chosen card to the player's social wall,
 * charging its price only when the post succeeds. Initialize subscribes to each slot's card button
 * and to the social controller's post result, computes the page count and draws the current page;
 * OnClose removes those subscriptions. Pressing a card checks login, connectivity and coins, then
 * builds a PostWallData with per-network texts, links and pictures. It keeps that data in
 * _postWallList until a result for it arrives and shows progress on _postIndication.
 */
using System;
using System.Collections.Generic;
using Events;
using UnityEngine;
using Zenject;

namespace Windows
{
    public class PostcardsWindow : BaseWindow
    {
        /// <summary>
        /// 2 postcards per page
        /// </summary>
        private const int MAX_POSTCARDS_PER_PAGE = 2;

        [Inject] private IInstantiator _instantiator;
        [Inject] private ISocialController _socialController;

        [SerializeField] private BaseAsyncIndication _postIndication;
        public tk2dUIItem PrevButton;
        public tk2dUIItem NextButton;

        public string[] PostcardsSprites;

        private int _pageCount;
        private int _currentPage;

        [SerializeField]
        private List<PostCardSlot> _slots;

        /// <summary>
        /// Posts in flight; each is removed by reference when OnPostFinished reports it.
        /// </summary>
        private List<PostWallData> _postWallList;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _postWallList = new List<PostWallData>();

            for (int i = 0; i < _slots.Count; i++)
                _slots[i].OnCardButtonPressed += OnCardButtonPressed;
            _socialController.OnPostFinished += OnPostFinished;
            UpdatePages();
            FormattersFormat();
        }

        public override void OnClose()
        {
            base.OnClose();

            for (int i = 0; i < _slots.Count; i++)
                _slots[i].OnCardButtonPressed -= OnCardButtonPressed;

            _socialController.OnPostFinished -= OnPostFinished;
        }

        private void OnPostFinished(bool success, PostWallData data)
        {
            if (_postWallList.Contains(data))
                _postWallList.Remove(data);
        }
        
        private void OnCardButtonPressed(PostcardInfo obj)
        {
            // When logged in, an unreachable network opens NoConnection and stops before anything
            // else happens.
            if (_socialController.IsLogined())
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    _windowsController.OpenWindow(WindowType.NoConnection);
                    return;
                }

                // Cards priced at zero or less skip the coin check; coins are only checked here
                // and are paid later in the post callback.
                if (obj.Price <= 0 || UserDataHolder.CheckCoins(obj.Price))
                {
                    _postIndication.ReportOperationStart();
                    
                    var cardElement = LangElement.CardPost_1;

                    // The text element is CardPost_ followed by the card id; if no such enum name
                    // exists, the error is logged and CardPost_1 is used.
                    try
                    {
                        cardElement = (LangElement)System.Enum.Parse(typeof(LangElement), string.Format("CardPost_{0}", obj.CardId));
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogError("Failed parse lang element!!!");
                        Debug.Log(e);
                    }
                    
                    // Two-character backslash-n sequences in the localized text are replaced by
                    // spaces.
                    var text = LanguageController.GetText(cardElement).Replace("\\n" ," ");
                    var title = LanguageController.GetText(LangElement.AppName);
                    var link = "https://social.example/fb-app";
                    var picture = PostWallPictures.GetCardPicture(_socialController.GetCurrentType(), obj.CardId);

                    var text_en = LanguageController.GetText(cardElement, LangType.EN).Replace("\\n" ," ");
                    var title_en = LanguageController.GetText(LangElement.AppName, LangType.EN);

                    var text_ru = LanguageController.GetText(cardElement, LangType.RU).Replace("\\n" ," ");
                    var title_ru = LanguageController.GetText(LangElement.AppName, LangType.RU);
                    
                    // The defaults use the current language and network; FB gets EN texts, and VK
                    // and OK get RU texts.
                    var data = new PostWallData(text, title, link, picture);
                    data.LinkSet.Add(SocialNetworkType.FB, "https://social.example/fb-app");
                    data.LinkSet.Add(SocialNetworkType.OK, "https://social.example/ok-app");
                    data.LinkSet.Add(SocialNetworkType.VK, "https://social.example/vk-app");
                    AddPictureToPictureSet(SocialNetworkType.FB, data.PictureSet, obj.CardId);
                    AddPictureToPictureSet(SocialNetworkType.OK, data.PictureSet, obj.CardId);
                    AddPictureToPictureSet(SocialNetworkType.VK, data.PictureSet, obj.CardId);
                    data.MessageSet.Add(SocialNetworkType.FB, text_en);
                    data.TitleSet.Add(SocialNetworkType.FB, title_en);
                    data.MessageSet.Add(SocialNetworkType.VK, text_ru);
                    data.TitleSet.Add(SocialNetworkType.VK, title_ru);
                    data.MessageSet.Add(SocialNetworkType.OK, text_ru);
                    data.TitleSet.Add(SocialNetworkType.OK, title_ru);
                    data.Price = obj.Price;
                    _postWallList.Add(data);
                    // The callback ends the indicator and publishes PostcardFinishedEvent. Only a
                    // CODE_SUCCESS post for a positive price plays the buy sound and pays, so a
                    // failed post costs nothing.
                    _socialController.PostWall(data, a =>
                    {
                        var result = a.Code == BaseResponse.CODE_SUCCESS;
                        _postIndication.ReportOperationEnd(result);

                        EventPublisher.Publish(new PostcardFinishedEvent(result, data));
                        
                        if (result && obj.Price > 0)
                        {
                            SoundController.Play(SoundType.common_buy);
                            UserDataHolder.Pay(obj.Price);
                        }
                    }, AuthWindowCallReason.unknown);
                }
                else
                {
                    _windowsController.OpenWindow(WindowType.Bank);
                }
            }
            else
            {
                // When logged out, the authorization callback re-runs this handler only if login
                // actually succeeded.
                _windowsController.OpenWindow(WindowType.Authorization,
                    new AuthorizationWindowParams(a =>
                    {
                        if (_socialController.IsLogined())
                            OnCardButtonPressed(obj);
                    }, AuthWindowCallReason.PostcardWindow));
            }
        }

        /// <summary>
        /// Dictionary.Add throws for a key already present, so each network's picture is added once
        /// per post.
        /// </summary>
        private void AddPictureToPictureSet(SocialNetworkType type, Dictionary<SocialNetworkType, string> dic, int id)
        {
            dic.Add(type, PostWallPictures.GetCardPicture(type, id));
        }

        /// <summary>
        /// Clamped at page 0.
        /// </summary>
        private void OnPrevButtonPressed(tk2dUIItem obj)
        {
            _currentPage--;
            if (_currentPage < 0)
                _currentPage = 0;
            Refresh();
        }

        /// <summary>
        /// Clamped at the last page.
        /// </summary>
        private void OnNextButtonPressed(tk2dUIItem obj)
        {
            _currentPage++;
            if (_currentPage >= _pageCount)
                _currentPage = _pageCount - 1;
            Refresh();
        }

        private void UpdatePages()
        {
            // Ceiling division by two: 5 sprites give 2 full pages plus 1 for the remainder, so 3
            // pages.
            _pageCount = PostcardsSprites.Length / MAX_POSTCARDS_PER_PAGE;
            if (PostcardsSprites.Length % MAX_POSTCARDS_PER_PAGE > 0)
                _pageCount++;

            if (_currentPage >= _pageCount)
                _currentPage = _pageCount - 1;

            Refresh();
        }

        /// <summary>
        /// Returns an empty string for an index outside PostcardsSprites.
        /// </summary>
        private string GetPostcardSprite(int index)
        {
            if (index >= 0 && index < PostcardsSprites.Length)
                return PostcardsSprites[index];
            return string.Empty;
        }

        public void Refresh()
        {
            // Slot i shows Constants.CARDS at page × 2 + i: page 1 shows cards 2 and 3.
            var startIndex = _currentPage * MAX_POSTCARDS_PER_PAGE;
            for (int i = 0; i < _slots.Count; i++)
                _slots[i].Refresh(Constants.CARDS[startIndex + i]);

            RefreshNavButtons();
        }

        /// <summary>
        /// Prev shows on any page after the first, and Next on any page before the last.
        /// </summary>
        private void RefreshNavButtons()
        {
            PrevButton.gameObject.SetActive(_currentPage > 0);
            NextButton.gameObject.SetActive(_currentPage < _pageCount - 1);
        }
    }
}
