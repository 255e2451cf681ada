/*
 * Starts line effects on the sides that match a light type: Horizontal plays the right and left
 * lines, Vertical the top and bottom, and Cross all four. Any other value plays none.
 */
using UnityEngine;

public class LightingEffectController : MonoBehaviour
{
    public LineEffectController TopLine;
    public LineEffectController BottomLine;
    public LineEffectController RightLine;
    public LineEffectController LeftLine;

    public void Play(LightType type)
    {
        switch (type)
        {
            case LightType.Horizontal:
                RightLine.Play();
                LeftLine.Play();
                break;
            case LightType.Vertical:
                TopLine.Play();
                BottomLine.Play();
                break;
            case LightType.Cross:
                TopLine.Play();
                BottomLine.Play();
                RightLine.Play();
                LeftLine.Play();
                break;
        }
    }
}
