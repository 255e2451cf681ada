using UnityEngine;

/// <summary>
/// Like TextWithSpriteFormatter, but moves the text and the sprite together so that the row is
/// centred on Center.
/// </summary>
public class TextWithSpriteFormatter_Centered : TextWithSpriteFormatter
{
    public Transform Center;

    protected override void Format()
    {
        if (Text == null || Sprite == null || Center == null)
            return;

        float textWidth = MeasureText();
        Place(Center.position.x - RowWidth(textWidth) / 2f, textWidth);
    }
}
