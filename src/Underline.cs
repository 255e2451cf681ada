/*
 * Keeps a sliced underline sprite as wide as a linked text's glyph-measured width, resizing at
 * start and on each OnTextChanged.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dSlicedSprite))]
public class Underline : MonoBehaviour {

	[SerializeField]
	TextMeshController _text;

	tk2dSlicedSprite _sprite;

	void Start () {
		_sprite = GetComponent<tk2dSlicedSprite>();
		TextChanged();

		_text.OnTextChanged += TextChanged;
	}

	void OnDestroy () {
		_text.OnTextChanged -= TextChanged;
	}

	/// <summary>
	/// Only width follows the text; height is kept. Also runnable from the context menu.
	/// </summary>
	[ContextMenu("Resize underline")]
	void TextChanged () {
		_sprite.dimensions = new Vector2(_text.GetWidth(_text.Text), _sprite.dimensions.y);
	}
}
