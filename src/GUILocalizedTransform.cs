using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves this object to the local position set for the current language, for layouts whose text
/// length differs by language. A language without an entry keeps the current position.
/// LanguageController refreshes it through the "localizedTransform" tag.
/// </summary>
public class GUILocalizedTransform : MonoBehaviour
{
    [Serializable]
    public class LanguagePosition
    {
        public LangType Language;
        public Vector3 LocalPosition;
    }

    public List<LanguagePosition> Positions = new List<LanguagePosition>();

    private void Awake()
    {
        UpdateTransform();
    }

    public void UpdateTransform()
    {
        LanguagePosition data = Positions.Find(p => p.Language == LanguageController.CurrentLanguage);
        if (data != null)
        {
            transform.localPosition = data.LocalPosition;
        }
    }
}
