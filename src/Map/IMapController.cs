/*
 * Map screen contract: a settable current season, coming-soon and closed-season messages, map
 * refresh, sync and invite, quest and mail button updates.
 */
using UnityEngine;

namespace Map
{
	public interface IMapController
	{
		int		CurrentSeason	{ get; set; }

		void	ShowComingSoonMessage(bool value);
		void	ShowClosedSeasonMessage(bool value);
		/// <summary>
		/// isSetupMapMover defaults to true when callers omit it.
		/// </summary>
		void	UpdateMap(bool isSetupMapMover = true);
		void	TrySync();
		void	UpdateInviteButton();
		void	UpdateViralQuestButton();
		void	UpdateMailButton();
	}
}
