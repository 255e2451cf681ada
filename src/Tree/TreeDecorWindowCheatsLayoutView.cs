/*
 * Holds the inspector-assigned cheat buttons for the decorations window, split into toy, garland
 * and tinsel lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tree
{
	public class TreeDecorWindowCheatsLayoutView : MonoBehaviour
	{
		public List<TreeCheatsToyButton> ToysBtns;
		public List<TreeCheatsGarlandButton> GarlandsBtns;
		public List<TreeCheatsTinselButton> TinselsBtns;
	}
}
