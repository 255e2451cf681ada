/*
 * Wraps a TextMesh so its text can be set from strings, numbers, enums or localized elements,
 * word-wrapped to a width measured from font glyph advances. The same text is mirrored onto copies
 * that draw a shadow or an outline. Every SetText overload ends in SetText(string), which calls
 * Commit only when Text changes. Commit formats the text, writes it to the main mesh and every
 * effect copy, then raises OnTextChanged. RefreshEffect rebuilds the copies by cloning this
 * object. RefreshEffectMesh, RefreshEffectColor and the two position refresh methods push later
 * setting changes onto existing copies.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class TextMeshController : MonoBehaviour 
{
	[HideInInspector]
	public TextMesh TextMesh;

	public bool WordWrapEnabled;
	public int WordWrapPixelWidth;

    public string Text;
    

	public TextMeshEffect Effect;

	/// <summary>
	/// Clones that draw the shadow or outline. Commit writes the same text to each, and ClearEffect
	/// destroys them.
	/// </summary>
	public TextMesh[] EffectsCopies;

	/// <summary>
	/// This is the shadow copy's local position. Its z alone is also used as the depth of every
	/// outline copy.
	/// </summary>
	public Vector3 ShadowOffset;
	/// <summary>
	/// The four straight outline copies sit this far from the center; the four diagonal ones sit
	/// half of it along each axis.
	/// </summary>
	public float OutlineWidth;

	public Color EffectColor;

    /// <summary>
    /// Raised at the end of every Commit, even when the main mesh already showed the same text.
    /// </summary>
    public System.Action OnTextChanged;

    void Start()
	{
		TextMesh = GetComponent<TextMesh>();
	}
	/// <summary>
	/// Lets code that runs before Start get the TextMesh and an empty, non-null EffectsCopies.
	/// Commit and the refresh loops iterate that array without a null check.
	/// </summary>
	public void TryFindTextMesh()
	{
		if (TextMesh == null)
		{
			TextMesh = GetComponent<TextMesh>();
		}

		if (EffectsCopies == null)
		{
			EffectsCopies = new TextMesh[0];
		}
	}
	public float GetWidth()
	{
		return GetWidth(Text);
	}
	/// <summary>
	/// Sums each character's advance at the mesh's font size and style, then scales by
	/// characterSize / 10. For example, advances totalling 200 with characterSize 0.5 give 10. It
	/// also assigns the measured string to the mesh, so the displayed text changes until the next
	/// Commit.
	/// </summary>
	public float GetWidth(string text)
	{

        
        // Returns 0 until Start or TryFindTextMesh has set TextMesh.
        if (this.TextMesh == null)
		{
			return 0;
		}

		float width = 0;
		TextMesh.text = text;

		foreach (char c in text)
		{
			CharacterInfo info = new CharacterInfo();
			TextMesh.font.GetCharacterInfo(c, out info, TextMesh.fontSize, TextMesh.fontStyle);
			width += info.advance;
		}

		return width * TextMesh.characterSize / 10f;
	}

    /// <summary>
    /// Measures the renderer's world-space bounds instead of glyph advances, so the transform's
    /// scale is included. The previous text is put back afterwards.
    /// </summary>
    public float WidthTextWithoutChange(string text)
    {
        if (this.TextMesh == null)
        {
            return 0;
        }

        string bufText = this.TextMesh.text;
        this.TextMesh.text = text;
        float result = this.TextMesh.GetComponent<Renderer>().bounds.size.x;
        this.TextMesh.text = bufText;
        return result;
    }

	/// <summary>
	/// Greedy wrap: words are added to the current line until adding the next one would reach
	/// WordWrapPixelWidth, and then the line is closed. Each width check goes through GetWidth, so
	/// it also rewrites the mesh text.
	/// </summary>
	public string FormatText(string inputText)
	{
        

        if (WordWrapEnabled && WordWrapPixelWidth > 0)
        {
            // Literal backslash-n pairs become real newlines. They stay inside words, because only
            // spaces split the text.
            inputText = inputText.Replace("\\n", "\n");
            string[] words = inputText.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);

			var formatedText = string.Empty;
            var currentLine = string.Empty;
            
            for (int i = 0; i < words.Length; ++i)
			{
				var lineWithWord = currentLine + words[i];
                
                // The measured string is the current line with its trailing space plus the new
                // word, and reaching the width exactly also breaks. A first word wider than the
                // limit produces an empty first line before it.
                if (WordWrapPixelWidth <= GetWidth(lineWithWord))
				{
					formatedText += currentLine.Trim() + "\n";
					currentLine = string.Empty;
				}
				currentLine += words[i] + " ";
			}
            // Removes the space added after the last word.
            currentLine = currentLine.Trim().TrimEnd(new char[] { '\n' });
            if (currentLine.Length > 0)
            {
                formatedText += currentLine;
            }
            return formatedText;
		}

        // With wrapping off or a width of zero or less, the input is returned untouched, including
        // any literal backslash-n pairs.
        return inputText;
	}

	public string SetText(string text)
	{
		// Equal text skips Commit, so wrapping is not redone and OnTextChanged does not fire.
		// After changing wrap or effect settings, call Commit directly.
		if (Text != text)
		{
			Text = text;

			Commit();
		}
        return text;
	}

	public string SetText(int number)
	{
        return SetText(number.ToString());
	}

    public string SetText(Enum @enum)
    {
        // LangElement values are localized; any other enum shows its member name.
        if (@enum is LangElement)
        {
            return SetText((LangElement)@enum);
        }
        else
        {
            return SetText(@enum.ToString());
        }
    }

    public string SetText(LangElement elem)
    {
        return SetText(LanguageController.GetText(elem));
    }

    public string SetText(LangElement elem, object arg0)
    {
        // The localized string is used as a composite format, so string.Format throws if it refers
        // to an index beyond the arguments given.
        return SetText( string.Format(LanguageController.GetText(elem), arg0) );
    }

    public string SetText(LangElement elem, object arg0, object arg1)
    {
        return SetText(string.Format(LanguageController.GetText(elem), arg0, arg1));
    }

    public string SetText(LangElement elem, LangType lang)
    {
        return SetText(LanguageController.GetText(elem, lang));
    }
    

    public void SetEffectColor(Color color)
	{
		EffectColor = color;
		RefreshEffect();
	}

	/// <summary>
	/// Needs TextMesh set and EffectsCopies non-null, as after Start or TryFindTextMesh.
	/// </summary>
	public void Commit()
	{
        

		string newText = FormatText(Text);
		if (TextMesh.text != newText)
		{
			TextMesh.text = newText;
		}

		foreach (TextMesh copyMesh in EffectsCopies)
		{
			copyMesh.text = newText;
		}

        if(OnTextChanged != null)
            OnTextChanged();
	}

	public void RefreshEffect()
	{
		// The current copies are always destroyed first. None, or any unlisted Effect value,
		// therefore ends with no copies.
		ClearEffect();
		switch (Effect)
		{
			case TextMeshEffect.None:
				break;
			case TextMeshEffect.Shadow:
				CreateShadow();
				break;
			case TextMeshEffect.Outline:
				CreateOutline();
				break;
		}
	}

	/// <summary>
	/// Clones the whole object with its children, then removes the cloned controller and localizer
	/// with DestroyImmediate. The copy thus never starts its own text handling and only shows text
	/// that Commit writes.
	/// </summary>
	void CreateShadow()
	{
		EffectsCopies = new TextMesh[1];

		GameObject go = Instantiate(gameObject);
		go.name = name + "shadow";
		EffectsCopies[0] = go.GetComponent<TextMesh>();

		TextMeshController tmController = EffectsCopies[0].GetComponent<TextMeshController>();
		GUILocalizedText localizer = EffectsCopies[0].GetComponent<GUILocalizedText>();

		if (localizer != null)
		{
			DestroyImmediate(localizer);
		}

		DestroyImmediate(tmController);
		
		// Parenting makes the copy follow this object and turns ShadowOffset into a local offset.
		EffectsCopies[0].transform.parent = transform;
		EffectsCopies[0].transform.localPosition = ShadowOffset;
		
		EffectsCopies[0].color = EffectColor;
	}

	void CreateOutline()
	{
		// Eight copies are made: indices 0 to 3 on the axes and 4 to 7 on the diagonals, placed by
		// GetOutlineLocalPostionByIndex.
		EffectsCopies = new TextMesh[4*2];

		for (int i = 0; i < EffectsCopies.Length; i++)
		{
			GameObject copyGO = Instantiate(gameObject);
			copyGO.name = "outline_" + (i+1);

			EffectsCopies[i] = copyGO.GetComponent<TextMesh>();


			TextMeshController tmController = EffectsCopies[i].GetComponent<TextMeshController>();
			GUILocalizedText localizer = EffectsCopies[i].GetComponent<GUILocalizedText>();

			if (localizer != null)
			{
				DestroyImmediate(localizer);
			}
			DestroyImmediate(tmController);
		}

		for (int i = 0; i < EffectsCopies.Length; i++)
		{
			EffectsCopies[i].transform.parent = transform;
			EffectsCopies[i].transform.localPosition = GetOutlineLocalPostionByIndex(i);
			EffectsCopies[i].color = EffectColor;
		}
	}

	/// <summary>
	/// With OutlineWidth 2, indices 0 to 3 sit at (±2, 0) and (0, ±2), and 4 to 7 at (±1, ±1), all
	/// at ShadowOffset.z. Any other index gets the zero vector.
	/// </summary>
	Vector3 GetOutlineLocalPostionByIndex(int index)
	{
		var sidesOffset = OutlineWidth / 2;
		switch (index)
		{
			case 0: return new Vector3(OutlineWidth, 0, ShadowOffset.z);
			case 1: return new Vector3(-OutlineWidth, 0, ShadowOffset.z);
			case 2: return new Vector3(0, OutlineWidth, ShadowOffset.z);
			case 3: return new Vector3(0, -OutlineWidth, ShadowOffset.z);
			case 4: return new Vector3(sidesOffset, sidesOffset, ShadowOffset.z);
			case 5: return new Vector3(-sidesOffset, sidesOffset, ShadowOffset.z);
			case 6: return new Vector3(sidesOffset, -sidesOffset, ShadowOffset.z);
			case 7: return new Vector3(-sidesOffset, -sidesOffset, ShadowOffset.z);
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Copies layout settings only; text and color are set elsewhere.
	/// </summary>
	public void RefreshEffectMesh()
	{
		foreach (TextMesh copy in EffectsCopies)
		{
			if (copy != null)
			{
				copy.alignment = TextMesh.alignment;
				copy.characterSize = TextMesh.characterSize;
				copy.font = TextMesh.font;
				copy.lineSpacing = TextMesh.lineSpacing;
				copy.anchor = TextMesh.anchor;
			}
		}
	}

	public void RefreshEffectColor()
	{
		foreach (TextMesh copy in EffectsCopies)
		{
			if (copy != null)
			{
				copy.color = EffectColor;
			}
		}
	}

	public void RefreshShadowPostion()
	{
        // Needs at least one copy, as after CreateShadow.
        EffectsCopies[0].transform.localPosition = ShadowOffset;
    }

	public void RefreshOutlinePosition()
	{
		for (int i = 0; i < EffectsCopies.Length; i++)
		{
			EffectsCopies[i].transform.localPosition = GetOutlineLocalPostionByIndex(i);
		}
	}

	void ClearEffect()
	{
		foreach (TextMesh copy in EffectsCopies)
		{
			if (copy != null)
			{
				DestroyImmediate(copy.gameObject);
			}
		}
		// Leaves an empty array rather than null, so later loops stay valid.
		EffectsCopies = new TextMesh[0];
	}

	/// <summary>
	/// Clamps only when the measured width exceeds maxTextLength. It first cuts to maxChars, then
	/// removes two characters at a time until the text plus "..." fits. For example, 20 characters
	/// with maxChars 12 become 12, then 10, 8 and so on as needed.
	/// </summary>
	public string GetClampedText(string displayedName, int maxChars, float maxTextLength)
	{
		bool clamped = false;

		if (GetWidth(displayedName) > maxTextLength)
		{
			if (displayedName.Length > maxChars)
			{
				displayedName = displayedName.Substring(0, maxChars);
				clamped = true;
			}
			while (GetWidth(displayedName + "...") > maxTextLength)
			{
				displayedName = displayedName.Substring(0, displayedName.Length - 2);
				clamped = true;
			}
		}

		if (clamped)
		{
			return (displayedName + "...");
		}

		return displayedName;
	}

	public void ChangeTextClamped(string text, int maxChars, float maxTextLength)
	{
		Text = GetClampedText(text, maxChars, maxTextLength);
		Commit();
	}
}
