/*
 * Holds the shop layout's scroll arrows and the buttons the decorations window fills with buyable
 * decorations.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tree
{
	[ExecuteInEditMode]
	public class TreeDecorWindowShopLayoutView : MonoBehaviour
	{
		public GameObject ScrollLeftButton;
		public GameObject ScrollRightButton;
		public List<TreeWindowShopButton> Buttons;
	}
}
