/*
 * Runs the tree share flow. A button press checks connectivity and login, opening a no-connection
 * or authorization window when needed. A coroutine then captures a square of the screen, scales it
 * to 500 by 500, encodes it as PNG and uploads it. The uploaded image address goes into a
 * PostWallData with localized title and message per social network, which is posted through the
 * social controller. The response sets the success or failure indicators, publishes a
 * TreePostFinishedEvent and, after two seconds, shows the share button again. _postWallData is
 * shared between the upload callback and the post callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Events;
using Events.Tree;
using tk2dRuntime.TileMap;
using UnityEngine;
using Zenject;
using UniRx;

namespace Tree
{
    public class TreeShareShoter : MonoBehaviour
    {
        #region Inspector Variables

        [SerializeField]
        private ShareGroup _shareGroup;

        [Inject]
        private readonly ISocialController _socialController;

        [Inject]
        private readonly IWindowsController _windowsController;

        [Inject]
        private readonly IAnalyticsController _analyticsController;

        [Inject]
        private readonly TreeView _view;

        [SerializeField]
        Camera _camToMoveFrom;

        [SerializeField]
        Camera _camToMoveTo;
        #endregion

        #region Private Variables

        private PostWallData _postWallData;

        #endregion

        #region Handlers

        /// <summary>
        /// The authorization window's close callback retries TakeShotIfLoggined, so a user who logs
        /// in there goes straight to the screenshot.
        /// </summary>
        void OnShareButtonPressed(tk2dUIItem obj){
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoConnection);
                return;
            }

            if (TakeShotIfLoggined())
                return;

            // Если ничего не получилось делаем запрос на авторизацию
            _windowsController.OpenWindow(WindowType.Authorization, @params: new Windows.AuthorizationWindowParams(
                    onCloseCallback: ret => TakeShotIfLoggined(),
                    callReason: Windows.AuthWindowCallReason.TreePost));
        }

        /// <returns>TRUE if should be taken screenshot and post on the wall had made, otherwise FALSE</returns>
        bool TakeShotIfLoggined(){

            // Any social type other than None counts as logged in. The coroutine runs on its own,
            // so this returns before the shot is taken.
            if (_socialController.GetCurrentType() != SocialNetworkType.None)
            {
                StartCoroutine(TakeScreenshot(OnScreenshotUploaded));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the indicators to the idle state, with only the share button visible.
        /// </summary>
        void ShareIndicator_OnAnimationFinished(bool obj)
        {
            _view.ShareButton.SetActive(true);
            _view.ShareButtonStub.SetActive(false);
            _view.ShareProgress.SetActive(false);
            _view.ShareSuccess.SetActive(false);
            _view.ShareFail.SetActive(false);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Hides tree interaction, the store buttons and the share group so they stay out of the
        /// picture, and zooms the tree. It waits for the end of the frame so the frame is fully
        /// drawn before ReadPixels, then restores the zoom and the hidden objects.
        /// </summary>
        private IEnumerator TakeScreenshot(Action<string> callback)
        {
            _view.treeUIItem.enabled = false;
            foreach (var storeButton in _view.StoreButtons)
            {
                storeButton.gameObject.SetActive(false);
            }

            Texture2D currentTexture;

            int width = Screen.width;
            // The capture is a width-by-width square, vertically centered and moved by 60 pixels
            // scaled to a 640-wide screen, using integer division. For example, 640×1136 gives
            // (1136 − 640) / 2 + 60 = 308.
            int yPosteion = (Screen.height - Screen.width) / 2 + (60 * width / 640);

            _view.ShareButton.SetActive(false);
            _view.ShareButtonStub.SetActive(true);
            _view.ShareProgress.SetActive(true);
            _view.ShareSuccess.SetActive(false);
            _view.ShareFail.SetActive(false);

            currentTexture = new Texture2D(width, width, TextureFormat.RGB24, false);

            // The tree is scaled to 0.4 for SocialNetworkType.FB and to 0.75 for other networks
            // during the shot.
            float zoomScale = _socialController.GetCurrentType() != SocialNetworkType.FB ? 0.75f : 0.4f;

            _shareGroup.Deactivate();
            _view.TreeScale(zoomScale);
			yield return new WaitForEndOfFrame();
            currentTexture.ReadPixels(new Rect(0, yPosteion, width, width), 0, 0);
			// Scale is set back to a fixed 0.9, not to the scale that was active before the shot.
			_view.TreeScale(0.9f);
            yield return new WaitForEndOfFrame();
            _shareGroup.Activate();
            _view.treeUIItem.enabled = true;
            foreach (var storeButton in _view.StoreButtons)
            {
                storeButton.gameObject.SetActive(true);
            }
           
            yield return new WaitForEndOfFrame();

            // resize
            currentTexture = ScaleTexture(currentTexture, 500, 500);
            // The PNG is always 500 by 500, whatever the screen size.
            byte[] currentTextureBytes = currentTexture.EncodeToPNG();

            string uploadedUrl = string.Empty;
            // Waits for the upload to finish. If the callback never sets a URL, uploadedUrl stays
            // empty and OnScreenshotUploaded resets the indicators instead of posting.
            yield return StartCoroutine(ImageUploadHelper.UploadImage(currentTextureBytes, url =>
               {
                   uploadedUrl = url;
               }));
            callback(uploadedUrl);
        }

        private void OnScreenshotUploaded(string picture)
        {
			if (string.IsNullOrEmpty (picture))
			{
				ShareIndicator_OnAnimationFinished(false);
				return;
			}
			
            // Picks one of two messages with equal chance; that choice is used for every network's
            // text.
            LangElement mainMessage = (UnityEngine.Random.value > 0.5f) ? LangElement.Tree_Post_Message_1 : LangElement.Tree_Post_Message_2;
         
            // image url and link url set in actuall social controller
            string title = LanguageController.GetText(LangElement.Tree_Post_Title);
            string message = LanguageController.GetText(mainMessage);
            // The per-network sets below give FB English text and VK and OK Russian text, each
            // with its own link and the same uploaded picture.
            _postWallData = new PostWallData(message, title, "https://apps.facebook.com/merryxmasgame", picture);

            _postWallData.LinkSet.Add(SocialNetworkType.OK, "http://ok.ru/game/goodies");
            _postWallData.LinkSet.Add(SocialNetworkType.VK, "http://vk.com/appYOUR_VK_APP_ID");
            _postWallData.LinkSet.Add(SocialNetworkType.FB, "https://apps.facebook.com/merryxmasgame");
            _postWallData.MessageSet.Add(SocialNetworkType.FB, LanguageController.GetText(mainMessage, LangType.EN));
            _postWallData.MessageSet.Add(SocialNetworkType.VK, LanguageController.GetText(mainMessage, LangType.RU));
            _postWallData.MessageSet.Add(SocialNetworkType.OK, LanguageController.GetText(mainMessage, LangType.RU));
            _postWallData.TitleSet.Add(SocialNetworkType.FB, LanguageController.GetText(LangElement.Tree_Post_Title, LangType.EN));
            _postWallData.TitleSet.Add(SocialNetworkType.VK, LanguageController.GetText(LangElement.Tree_Post_Title, LangType.RU));
            _postWallData.TitleSet.Add(SocialNetworkType.OK, LanguageController.GetText(LangElement.Tree_Post_Title, LangType.RU));
            _postWallData.PictureSet.Add(SocialNetworkType.FB, picture);
            _postWallData.PictureSet.Add(SocialNetworkType.VK, picture);
            _postWallData.PictureSet.Add(SocialNetworkType.OK, picture);

            _socialController.PostWall(_postWallData, OnPostFinished, Windows.AuthWindowCallReason.TreePost);
        }

        private void OnPostFinished (BaseResponse response) {
            // Only CODE_SUCCESS counts as success.
            bool isSuccess = response.Code == BaseResponse.CODE_SUCCESS;

            EventPublisher.Publish(new TreePostFinishedEvent(isSuccess, _postWallData));

            _view.ShareProgress.SetActive(false);
            _view.ShareSuccess.SetActive(isSuccess);
            _view.ShareFail.SetActive(!isSuccess);

            // The result icon stays for two seconds before the indicators return to idle.
            StartCoroutine(shareBlinkResult(isSuccess));

            if (isSuccess)
            {
                _analyticsController.TreeWallPost();
            }
            else if(response.Code != 0)
            {
				Debug.LogException(new Exception("TreeShareShoter.OnPostFinished: code = " + response.Code + ", text = " + response.Text));
            }

        }

        private IEnumerator shareBlinkResult(bool isSuccess)
        {
            yield return new WaitForSeconds(2);
            ShareIndicator_OnAnimationFinished(isSuccess);
        }

        /// <summary>
        /// Each target pixel samples the source bilinearly at (j / width, i / height). For example,
        /// pixel 250 of 500 reads u = 0.5, the source's horizontal middle, whatever its size. The
        /// source format is kept, and the source must be readable.
        /// </summary>
        private Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
        {
            Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, false);
            
            float incX = (1.0f / (float)targetWidth);
            float incY = (1.0f / (float)targetHeight);
            
            for (int i = 0; i < result.height; ++i)
            {
                for (int j = 0; j < result.width; ++j)
                {
                    Color newColor = source.GetPixelBilinear((float)j / (float)result.width, (float)i / (float)result.height);
                    result.SetPixel(j, i, newColor);
                }
            }
            
            result.Apply();
            return result;
        }

        #endregion
        #region Inner classes

        /// <summary>
        /// Deactivate records only the objects that were active, so Activate turns back on exactly
        /// those and leaves already-hidden ones off.
        /// </summary>
        [Serializable]
        private class ShareGroup
        {
            [SerializeField]
            List<GameObject> ObjectsToHideDuringScreenshoting;

            List<GameObject> ObjectsWereHiden;

            public void Deactivate ()
            {
                ObjectsWereHiden = new List<GameObject>();

                foreach (var obj in ObjectsToHideDuringScreenshoting)
                {
                    if (obj.activeSelf)
                    {
                        obj.SetActive(false);
                        this.ObjectsWereHiden.Add(obj);
                    }
                }
            }

            /// <summary>
            /// Must follow Deactivate, because ObjectsWereHiden is null until the first Deactivate
            /// call.
            /// </summary>
            public void Activate()
            {
                foreach (GameObject obj in this.ObjectsWereHiden)
                {
                    obj.SetActive(true);
                }
            }
        }

        #endregion
    }
}
