using UnityEngine;

/// <summary>
/// Shows Element's text in the current language on this object's TextMeshController, or on its
/// bare TextMesh. LanguageController refreshes it through the "localizedText" tag; setting
/// Element refreshes it at once.
/// </summary>
public class GUILocalizedText : MonoBehaviour
{
    [SerializeField]
    private LangElement _element;

    public LangElement Element
    {
        get { return _element; }
        set
        {
            _element = value;
            UpdateText();
        }
    }

    /// <summary>
    /// Awake rather than Start, so a window that formats this text in its Initialize is not
    /// overwritten afterwards.
    /// </summary>
    private void Awake()
    {
        UpdateText();
    }

    public void UpdateText()
    {
        TextMeshController controller = GetComponent<TextMeshController>();
        if (controller != null)
        {
            controller.TryFindTextMesh();
            controller.SetText(_element);
            return;
        }

        TextMesh textMesh = GetComponent<TextMesh>();
        if (textMesh != null)
        {
            textMesh.text = LanguageController.GetText(_element);
        }
    }
}
