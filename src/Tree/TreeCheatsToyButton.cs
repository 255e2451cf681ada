/*
 * A toy button for the cheats layout; it adds nothing to the inherited cheats-button behaviour.
 */
using UnityEngine;

namespace Tree
{
	public class TreeCheatsToyButton : TreeCheatsWindowButton
	{
	}
}
