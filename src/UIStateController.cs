/*
 * Switches a UI element between active and inactive looks by rewriting alpha only, so each sprite
 * keeps its RGB tint across toggles. Inactive disables the click handler, fades every listed
 * sprite and sliced sprite to alpha 0.3, and sets the text to alpha 0.5 with a fully transparent
 * effect color. Active re-enables clicks and sets all of these to alpha 1.
 */
using System.Collections.Generic;

using UnityEngine;

public class UIStateController : MonoBehaviour
{
	[SerializeField]
	protected tk2dUIItem ClickHandler;
	[SerializeField]
	protected List<tk2dSprite> Sprites;
	[SerializeField]
	protected List<tk2dSlicedSprite> SlicedSprites;
	[SerializeField]
	protected TextMeshController TextController;

	protected UIElementState _elementState;

	public UIElementState State
	{
		get
		{
			return _elementState;
		}
		set
		{
			_elementState = value;
			// Values other than Inactive and Active store the state but change nothing visible.
			switch (_elementState)
			{
				case UIElementState.Inactive:
					if (ClickHandler != null)
					{
						ClickHandler.enabled = false;
					}
					foreach (var sprite in Sprites)
					{
						if (sprite != null)
						{
							sprite.color = SetInactive(sprite.color);
						}
					}
					foreach (var slicedSprite in SlicedSprites)
					{
						if (slicedSprite != null)
						{
							slicedSprite.color = SetInactive(slicedSprite.color);
						}
					}
					if (TextController != null)
					{
						TextController.TextMesh.color = SetAlfa(TextController.TextMesh.color, 0.5f);
						TextController.EffectColor = SetAlfa(TextController.EffectColor, 0f);
						TextController.RefreshEffectColor();
					}
					break;

				case UIElementState.Active:
					if (ClickHandler != null)
					{
						ClickHandler.enabled = true;
					}
					foreach (var sprite in Sprites)
					{
						if (sprite != null)
						{
							sprite.color = SetActive(sprite.color);
						}
					}
					foreach (var slicedSprite in SlicedSprites)
					{
						if (slicedSprite != null)
						{
							slicedSprite.color = SetActive(slicedSprite.color);
						}
					}
					if (TextController != null)
					{
						TextController.TextMesh.color = SetActive(TextController.TextMesh.color);
						TextController.EffectColor = SetActive(TextController.EffectColor);
						TextController.RefreshEffectColor();
					}
					break;
			}
		}
	}

	public static Color SetInactive(Color clr)
	{
		return SetAlfa(clr, 0.3f);
	}

	public static Color SetActive(Color clr)
	{
		return SetAlfa(clr, 1f);
	}

	/// <summary>
	/// Color is a struct, so clr is a copy, and the caller's color changes only when the result is
	/// assigned back.
	/// </summary>
	public static Color SetAlfa(Color clr, float a)
	{
		clr.a = a;
		return clr;
	}
}
