using UnityEngine;

/// <summary>
/// Puts Sprite on the line of Text, Offset after the text's right edge, as in "Get 5 [coin]".
/// BaseWindow runs every enabled formatter on its object when it initializes. Sprites are taken
/// as centred on their pivot.
/// </summary>
public class TextWithSpriteFormatter : MonoBehaviour
{
    public TextMeshController Text;
    public tk2dSprite Sprite;
    public float Offset = 2f;

    /// <summary>
    /// riseWarning false keeps quiet about a missing Text or Sprite, for subclasses that lay out
    /// other objects.
    /// </summary>
    public virtual void FormatText(bool riseWarning = true)
    {
        if (riseWarning && (Text == null || Sprite == null))
        {
            Debug.LogWarning("TextWithSpriteFormatter: \"" + name + "\" needs a Text and a Sprite");
        }

        Format();
    }

    /// <summary>
    /// Keeps the text where it is and moves only the sprite.
    /// </summary>
    protected virtual void Format()
    {
        if (Text == null || Sprite == null)
            return;

        float textWidth = MeasureText();
        Place(Text.transform.position.x - textWidth * AnchorPivot(Text.TextMesh.anchor), textWidth);
    }

    /// <summary>
    /// The width of the text shown now, without the scale of the transforms.
    /// </summary>
    protected float MeasureText()
    {
        Text.TryFindTextMesh();
        return Text.GetWidth(Text.TextMesh.text);
    }

    protected float RowWidth(float textWidth)
    {
        return textWidth + Offset + Sprite.GetBounds().size.x;
    }

    /// <summary>
    /// Moves the text so that its left edge is at the world x left, and the sprite after it.
    /// </summary>
    protected void Place(float left, float textWidth)
    {
        Vector3 textPosition = Text.transform.position;
        Text.transform.position = new Vector3(left + textWidth * AnchorPivot(Text.TextMesh.anchor), textPosition.y, textPosition.z);

        Vector3 spritePosition = Sprite.transform.position;
        float spriteX = left + textWidth + Offset + Sprite.GetBounds().size.x / 2f;
        Sprite.transform.position = new Vector3(spriteX, spritePosition.y, spritePosition.z);
    }

    /// <summary>
    /// Where the anchor sits along the text: 0 at the left edge, 0.5 in the middle, 1 at the right.
    /// </summary>
    private static float AnchorPivot(TextAnchor anchor)
    {
        switch (anchor)
        {
            case TextAnchor.UpperCenter:
            case TextAnchor.MiddleCenter:
            case TextAnchor.LowerCenter:
                return 0.5f;
            case TextAnchor.UpperRight:
            case TextAnchor.MiddleRight:
            case TextAnchor.LowerRight:
                return 1f;
        }
        return 0f;
    }
}
