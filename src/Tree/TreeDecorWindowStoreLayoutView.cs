/*
 * Holds the store layout's scroll arrows and the buttons the decorations window fills with owned
 * decorations.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tree
{
	[ExecuteInEditMode]
	public class TreeDecorWindowStoreLayoutView : MonoBehaviour
	{
		public GameObject ScrollLeftButton;
		public GameObject ScrollRightButton;
		public List<TreeWindowStoreButton> Buttons;
	}
}
