/*
 * Two-state toggle control: clicking Button flips IsActive, Move swaps the background sprite and
 * which label renders, and Update eases the knob toward the matching end each frame. FastActive
 * does the same but also places the knob at its end at once instead of animating.
 */
using UnityEngine;
using Zenject;

public class SliderControl : MonoBehaviour
{
    public tk2dUIItem Button;
    public tk2dSprite ButtonImage;

    public TextMeshController TextOn;
    public TextMeshController TextOff;

    public tk2dSprite Background;

    private bool IsActive = false;


    /// <summary>
    /// Knob's local positions for the off and on ends; Update eases toward one of them and
    /// FastActive jumps straight to it.
    /// </summary>
    private Vector3 OffPos = new Vector3(-28,0,0);
    private Vector3 OnPos = new Vector3(29,0,0);

    void Start()
    {
        Button.OnClick += (() => {

            SetActive(!GetActive());
        });

    }

    public void SetActive(bool value)
    {
        IsActive = value;
        Move();
    }

    public bool GetActive()
    {
        return IsActive;
    }

    public void FastActive(bool value)
    {
        IsActive = value;
        Move();        
        ButtonImage.gameObject.transform.localPosition = (!IsActive) ? OffPos : OnPos;
    }
    
    /// <summary>
    /// Applies only the non-moving visuals; the knob position is left to Update or FastActive.
    /// </summary>
    private void Move()
    {
        if (IsActive)
        {
            Background.SetSprite("bgSliderOn");
            TextOff.GetComponent<Renderer>().enabled = false;
            TextOn.GetComponent<Renderer>().enabled = true;

            
            
        }
        else
        {
            Background.SetSprite("bgSliderOff");
            TextOff.GetComponent<Renderer>().enabled = true;
            TextOn.GetComponent<Renderer>().enabled = false;
     
            
            
        }

    }
    public  void Update()
    {

        // Labels are re-read from LanguageController every frame, so a language change shows
        // without reinitializing.
        TextOn.SetText(LanguageController.GetText(LangElement.SettingsWindow_Menu_Slider_On));
        TextOff.SetText(LanguageController.GetText(LangElement.SettingsWindow_Menu_Slider_Off));

        if (IsActive)
        {
            
            
            // Lerp with t = 10 * deltaTime closes a fixed share of the remaining gap each frame:
            // at 60 fps t is about 0.167, so the first frame from OffPos moves about 9.5 of the 57
            // units. Vector3.Lerp clamps t, so a frame longer than 0.1 s snaps to the end.
            ButtonImage.transform.localPosition = Vector3.Lerp(ButtonImage.gameObject.transform.localPosition, OnPos, 10 * Time.deltaTime);
        } else
        {
            
            ButtonImage.transform.localPosition = Vector3.Lerp(ButtonImage.gameObject.transform.localPosition, OffPos, 10 * Time.deltaTime);
        }
    }

}
