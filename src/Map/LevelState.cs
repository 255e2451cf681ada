/*
 * Level availability states with fixed values: available, current and unavailable.
 */
using UnityEngine;

namespace Map
{
	public enum LevelState
	{
		Available = 0,
		Current = 1,
		Unavailable = 2
	}
}
