/*
 * Drives one gift bag on the map. SetCurrentStars compares the season's stars with the number this
 * bag needs and switches the bag between its idle and opened animations. While the bag is closed,
 * the tooltip button shows a star tooltip. The tooltip hides on the next mouse press or after two
 * seconds, and the button is disabled while the tooltip is up.
 */
using System.Collections;
using UnityEngine;

public class GiftsBagController : MonoBehaviour 
{
    /// <summary>
    /// Scales the star requirement: bag index 3 needs three times STARS_PER_BAG.
    /// </summary>
    public int GiftsBagIndex = 1;

    public tk2dSpriteAnimator BagAnimator;
    public tk2dUIItem ToolTipButton;
    public GameObject ToolTipObject;
    public GameObject StarsGroup;
    public TextMeshController StarsLabel;
    public TextMeshController StarsAmountLabel;
    private int _currentStars;
    private bool _opened;

    private bool _resetToolTip;

    private int _starsAmount
    {
        get
        {
            return Constants.STARS_PER_BAG * GiftsBagIndex;
        }
    }

    int _seasonIndex;

    /// <summary>
    /// Any mouse press closes an open tooltip and sets _resetToolTip. On a later frame, once the
    /// tooltip is hidden, the disabled button is enabled again.
    /// </summary>
    private void Update()
    {
        if(ToolTipObject.gameObject.activeSelf)
        {
            if(Input.GetMouseButtonDown(0))
            {
                ToolTipObject.gameObject.SetActive(false);
                _resetToolTip = true;
            }
        }
        else if(_resetToolTip)
        {
            if(!ToolTipButton.enabled)
            {
                _resetToolTip = false;
                ToolTipButton.enabled = true;
            }
        }
    }

    /// <summary>
    /// Toggles the tooltip. Showing it refreshes the star labels and starts the two-second
    /// auto-hide.
    /// </summary>
    private void ToolTipButtonClick()
    {
        if(ToolTipObject != null)
        {
            if(!ToolTipObject.gameObject.activeSelf)
            {
                ToolTipObject.gameObject.SetActive(true);
                ToolTipButton.enabled = false;
                RefteshStars();
                StartCoroutine(WaitTooltip());
            }
            else
            {
                ToolTipObject.gameObject.SetActive(false);
                ToolTipButton.enabled = true;
            }
        }
    }

    /// <summary>
    /// This runs even if a mouse press has already hidden the tooltip, so it hides the tooltip
    /// again and re-enables the button after two seconds.
    /// </summary>
    private IEnumerator WaitTooltip()
    {
        yield return new WaitForSeconds(2);
        ToolTipObject.gameObject.SetActive(false);
        ToolTipButton.enabled = true;
    }

    public void SetCurrentStars(int seasonIndex, int stars)
    {
        _seasonIndex = seasonIndex;
        _currentStars = stars;
        // The bag opens once stars reach the requirement, for example 10 of 10.
        SetOpened(_currentStars >= _starsAmount);
    }

    public void SetOpened(bool opened)
    {
        _opened = opened;
        // An opened bag has no tooltip, so its button is disabled.
        ToolTipButton.enabled = !_opened;
        if(_opened)
        {
            BagAnimator.Play("GiftBag_opened");
        }
        else
        {
            BagAnimator.Play("GiftBag_idle");
        }
        RefteshStars();
    }

    public void RefteshStars()
    {
        // The star group is hidden when the bag is open. The count label reads current/required,
        // for example 7/10.
        StarsGroup.gameObject.SetActive(!_opened);
        StarsLabel.SetText(_currentStars + "/" + _starsAmount);
        var label = StarsAmountLabel.GetComponent<GUILocalizedText>();
        StarsAmountLabel.SetText(label.Element, _starsAmount);
    }
}
