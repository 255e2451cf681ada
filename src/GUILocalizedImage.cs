using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Switches this object's tk2d sprite to the one named for the language. A language without an
/// entry keeps the current sprite. LanguageController refreshes it through the "localizedImage"
/// tag.
/// </summary>
public class GUILocalizedImage : MonoBehaviour
{
    [Serializable]
    public class LanguageSprite
    {
        public LangType Language;
        public string SpriteName;
    }

    public List<LanguageSprite> Sprites = new List<LanguageSprite>();

    private void Awake()
    {
        LanguageController.SetImage(this);
    }

    public void ChangeLanguage(LangType language)
    {
        tk2dSprite sprite = GetComponent<tk2dSprite>();
        LanguageSprite data = Sprites.Find(s => s.Language == language);
        if (sprite != null && data != null)
        {
            sprite.SetSprite(data.SpriteName);
        }
    }
}
