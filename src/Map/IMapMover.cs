/*
 * Map scrolling contract: move to an offset, compute limits, drive clouds and switch seasons.
 */
using UnityEngine;

namespace Map
{
	public interface IMapMover
	{
		bool	IsSeasonChanging	{ get; }

		void	MoveToPosition(float yOffset);
		void	CalculateLimits();
		void	InitializeClouds();
		void	SwitchSeason(bool isNext);
		void	OpenClouds();
	}
}
