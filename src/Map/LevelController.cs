/*
 * Numbered level marker. It extends the base graphics update by playing the current-checkpoint
 * animation, writing a global level number, colouring its outline from the state data, and setting
 * up three star sprites from the stored stars for that level.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Map
{
    public class LevelController : BaseLevelController
	{
		public TextMeshController LevelNumber;
		public List<tk2dSprite> Stars = new List<tk2dSprite>();

		public override void Initialize(int season, int level, LevelState levelState, System.Action<int> clickCallback)
		{
			base.Initialize(season, level, levelState, clickCallback);
		}

		protected override void UpdateGraphics()
		{
			base.UpdateGraphics();

			CurrentLevelAnimator.Play("CurrentCheckpointAnimation");

			// The displayed number counts across seasons and starts at 1. Season 0, level 0 shows
			// 1, and season 1, level 0 shows MAX_LEVEL_IN_SEASON + 1.
			LevelNumber.SetText((_season * Constants.MAX_LEVEL_IN_SEASON + _level + 1).ToString());
			var data = GetStateData(_levelState);
			LevelNumber.SetEffectColor(data.OutlineColor);
			UpdateStars();
		}

		private void UpdateStars()
		{
			var i = 0;
			// The index runs over exactly three stars, so Stars needs at least three entries.
			// Stars are visible only for Available levels.
			for(i = 0; i < 3; i++)
			{
				Stars[i].gameObject.SetActive(_levelState == LevelState.Available);
			}
			var starsCount = UserDataHolder.GetStarsForLevel(_season, _level);
			bool showSpriteState = false;
			for(i = 0; i < 3; i++)
			{
				// With 2 stars saved, stars 0 and 1 get the filled sprite and star 2 gets the
				// empty one.
				showSpriteState = i < starsCount;
				Stars[i].SetSprite(showSpriteState ? "LevelStar" : "LevelStar_null");
			}
		}
	}
}
