/*
 * Shows one postcard offer with a language-specific picture, a free or paid frame and price text.
 * Its button handler raises OnCardButtonPressed with the PostcardInfo last passed to Refresh.
 */
using UnityEngine;
using System;

public class PostCardSlot : MonoBehaviour
{
#region Inspector
    [SerializeField]
    private tk2dBaseSprite _mainPicture;
    [SerializeField]
    private tk2dBaseSprite _framePicture;
    [SerializeField]
    private TextMeshController _priceText;
    [SerializeField]
    private GameObject _coin;
    [SerializeField]
    private tk2dUIItem _mainButton;
#endregion

    private PostcardInfo _currentInfo;
    public event Action<PostcardInfo> OnCardButtonPressed;

    public void Refresh(PostcardInfo info)
    {
        _currentInfo = info;

        // The picture name is the card's SpriteName plus a language suffix.
        _mainPicture.SetSprite(_currentInfo.SpriteName + GetLangSuffix());

        _coin.gameObject.SetActive(!_currentInfo.IsFree());

        // Free cards show the localized free label and hide the coin. Paid cards format the
        // localized price text with Price and use the golden frame.
        if (_currentInfo.IsFree())
        {
            _priceText.SetText(LanguageController.GetText(LangElement.PostcardsWindow_Free));
            _framePicture.SetSprite("Free_Frame");
        }
        else
        {
            _priceText.SetText(string.Format(LanguageController.GetText(LangElement.PostcardsWindow_Price), _currentInfo.Price));
            _framePicture.SetSprite("Golden_frame");
        }
    }

    /// <summary>
    /// Russian uses the bare sprite name, and every other language gets "_en" appended.
    /// </summary>
    private string GetLangSuffix()
    {
        var lang = LanguageController.CurrentLanguage;
        switch (lang)
        {
            case LangType.RU:
                return string.Empty;
            default:
                return "_en";
        }
    }

    private void OnMainButtonPressed(tk2dUIItem sender)
    {
        OnCardButtonPressed(_currentInfo);
    }
}
