/*
 * Every frame, in edit mode and play mode, resizes each sliced sprite to fit its paired text. The
 * three lists are matched by index, so meshControllers and texts need at least as many entries as
 * sprites.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class TipbackResizer : MonoBehaviour {
	[SerializeField]
	protected List<tk2dSlicedSprite> sprites;
    [SerializeField]
    protected List<TextMeshController> meshControllers;
    [SerializeField]
    protected List<TextMesh> texts;

	[SerializeField]
	bool _riseTipBack = true;

	int singleStringHeight = 25;
	int spriteHeight = 70;

	void Update(){
        
        // Per-line height is 35 when raised and 25 otherwise.
        if (_riseTipBack)
        {
            singleStringHeight = 35;

        }
        else
        {
            singleStringHeight = 25;
        }
        
        for (int i = 0; i < sprites.Count; i++)
        {
            // Width is the wrap width plus the horizontal borders times spriteHeight: wrap width
            // 300 with borders of 0.1 each gives 300 + 0.2 × 70 = 314.
            float newWidthPopup = meshControllers[i].WordWrapPixelWidth + (sprites[i].borderLeft + sprites[i].borderRight) * spriteHeight;
			// Empty entries are dropped, so blank lines do not add height.
			int linesCount = (texts[i].text.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries).Length);
			float newHeightPopup = (linesCount * singleStringHeight) + (sprites[i].borderTop + sprites[i].borderBottom) * spriteHeight;

			// Height never falls below spriteHeight (70).
			if(newHeightPopup<spriteHeight)
				newHeightPopup = spriteHeight;

            sprites[i].dimensions = new Vector2(newWidthPopup, newHeightPopup);
        }
	}

}
