/*
 * A window announces the start of a new season and offers an optional wall post, then moves the
 * player into that season. Initialize hides the share toggle and shows only the layout objects for
 * the current language. Closing works both from the game scene, which loads the map in next-season
 * mode, and from the map scene, which switches the season in place through the optional map mover.
 * The season shown and posted is one-based, taken from the map controller or from the game scene's
 * parameters.
 */
using System.Collections.Generic;
using com.ootii.Messages;
using UnityEngine;
using Core;
using Events;
using Public;
using Facebook.Unity;
using Zenject;
using Map;

/// <summary>
/// One group of scene objects that is shown only when the UI language is Language.
/// </summary>
[System.Serializable]
internal class LocalizedLayout
{
	public LangType Language;
	public List<GameObject> Objects;
}

namespace Windows
{
	public class NewSeasonWindow : SocialActivityWindow
	{
		public tk2dUIToggleButton ShareToggle;
		public BaseAsyncIndication Indication;
		public GameObject ShareButtonGroup;

		[Inject]
		private IScenesController _scenesController;

		/// <summary>
		/// Optional bindings; both are used only when the current scene is the map, so they must be
		/// bound there.
		/// </summary>
		[InjectOptional]
		private IMapMover _mapMover;

		[InjectOptional]
		private IMapController _mapController;

		[Inject]
		private SceneParamsRepository _sceneParamsRepository;

		private PostWallData _postWallData;
		[SerializeField] private List<LocalizedLayout> Layouts;

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);

			ShareToggle.gameObject.SetActive(false);

			foreach (var layout in Layouts) {
				var isEnabled = layout.Language == LanguageController.CurrentLanguage;
				foreach (var obj in layout.Objects) {
					// SetActive is called only on a state change. An object listed under more than
					// one language ends up in the state of the last layout that lists it.
					if (obj.activeSelf != isEnabled) {
						obj.SetActive(isEnabled);
					}
				}
			}
		}

		public override void OnClose()
		{
			base.OnClose();
		}

		private void StartShare()
		{
			string message = LanguageController.GetText(LangElement.Post_Season_Text);
			int seasonNumber = GetSeasonNumber();
			string picture = PostWallPictures.GetSeasonCompletePicture(_socialController.GetCurrentType(), seasonNumber);
			string title = string.Format(LanguageController.GetText(LangElement.Post_Season_Title), seasonNumber);
			string messageEn = LanguageController.GetText(LangElement.Post_Season_Text, LangType.EN);
			string titleEn = string.Format(LanguageController.GetText(LangElement.Post_Season_Title, LangType.EN), seasonNumber);
			// The current-language text is the default, and English overrides it for FB. The post
			// is sent without a callback, so this window neither waits for nor sees the result.
			_postWallData = new PostWallData(message, title, "https://apps.facebook.com/YOUR_APP_NAMESPACE", picture);
			_postWallData.MessageSet.Add(SocialNetworkType.FB, messageEn);
			_postWallData.TitleSet.Add(SocialNetworkType.FB, titleEn);
			_postWallData.LinkSet.Add(SocialNetworkType.FB, "https://apps.facebook.com/YOUR_APP_NAMESPACE");
			_postWallData.LinkSet.Add(SocialNetworkType.OK, "http://ok.ru/game/YOUR_APP_NAME");
			_postWallData.LinkSet.Add(SocialNetworkType.VK, "http://vk.com/appYOUR_APP_ID");
			_socialController.PostWallNoCallback(_postWallData);
		}

		private void OnPostFinished(bool isSuccess, PostWallData data)
		{
			CloseButtonClick();
		}

		private int GetSeasonNumber()
		{
			int seasonNumber;
			if (_scenesController.CurrentScene == SceneId.Map) {
				seasonNumber = _mapController.CurrentSeason;
			} else {
				GameParams gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
				seasonNumber = gameParams.Season;
			}
			// Season indexes are zero-based; adding 1 gives the displayed number, so index 0
			// becomes season 1.
			return seasonNumber + 1;
		}

		protected override void CloseButtonClick()
		{
			_windowsController.CloseWindow(WindowType.NewSeason);
			// From the game scene the map loads in next-season mode. On the map, the last-played
			// markers are cleared to -1 and the mover switches the season in place.
			if (_scenesController.CurrentScene == SceneId.Game) {
				_scenesController.LoadScene(SceneId.Map, new MapParams(MapEntryMode.SwitchToNextSeason));
			} else {
				UserDataHolder.LastPlayedLevel = -1;
				UserDataHolder.LastPlayedSeason = -1;
				_mapMover.SwitchSeason(true);
			}
		}

		private void GoAheadClick()
		{
			CloseButtonClick();
		}

		private void OnAuthWindowClosed(bool loged)
		{
			// Decides by the current social network type and network reachability, not by the
			// login flag.
			if(_socialController.GetCurrentType() != SocialNetworkType.None && Application.internetReachability != NetworkReachability.NotReachable) {
				StartShare();
			}
			else {
				CloseButtonClick();
			}
		}
	}
}
