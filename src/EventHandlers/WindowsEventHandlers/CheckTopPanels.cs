/*
 * Reacts to window show and hide events by toggling the coins and lives top panels and playing a
 * window sound. On show, each panel follows the window's own in-game flags, and the sound depends
 * on the window type. On hide, both panels are hidden and the hide sound plays. Panels are toggled
 * only in the Game and Tree17 scenes. Either controller may be null because it is optionally
 * injected, and a null controller is simply skipped.
 */
using UnityEngine;

using Zenject;

namespace EventHandlers.WindowsEventHandlers
{
	public class CheckTopPanels : IEventHandler<Events.WindowsEvents.WindowShowed>,
												  IEventHandler<Events.WindowsEvents.WindowHidden>
	{
		private readonly CoinsController _coinsController;
		private readonly LivesController _livesController;
		private readonly IScenesController _scenesController;

		public CheckTopPanels([InjectOptional]CoinsController coinsController, [InjectOptional]LivesController livesController, IScenesController scenesController)
		{
			_coinsController = coinsController;
			_livesController = livesController;
			_scenesController = scenesController;
		}

		public void Handle(Events.WindowsEvents.WindowShowed eventMessage)
		{
			SwitchPanels(eventMessage.Window.IsShowCoinsPanelInGame, eventMessage.Window.IsShowLivesPanelInGame);

			SoundType soundToPlay = SoundType.w_window_show;
			// Types not listed here keep the generic show sound, and Mail maps to that same sound.
			switch (eventMessage.Window.WindowType)
			{
				case WindowType.LevelWin:
					soundToPlay = SoundType.w_level_win;
					break;

				case WindowType.LevelDefeat:
					soundToPlay = SoundType.w_level_lose;
					break;

				case WindowType.NewSeason:
					soundToPlay = SoundType.w_newseason;
					break;

				case WindowType.Mail:
					soundToPlay = SoundType.w_window_show;
					break;

				case WindowType.Champion:
					soundToPlay = SoundType.WindowAfterWin;
					break;
			}
			SoundController.Play(soundToPlay);
		}

		public void Handle(Events.WindowsEvents.WindowHidden eventMessage)
		{
			SwitchPanels(false, false);
			SoundController.Play(SoundType.w_window_hide);
		}

		private void SwitchPanels(bool isCoins, bool isLives)
		{
			if (_scenesController.CurrentScene != SceneId.Game && _scenesController.CurrentScene != SceneId.Tree17) { return; }

			if(_coinsController != null)
			{
				_coinsController.Show(isCoins);
			}

			if(_livesController != null)
			{
				_livesController.Show(isLives);
			}
		}
	}
}
