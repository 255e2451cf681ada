/*
 * Holds the score text, stars and progress bar that ScoreController drives.
 */
using UnityEngine;

public class ScoreView : MonoBehaviour
{
    public TextMeshController ScoreText;

    public tk2dSprite BronzeStar;
    public tk2dSprite SilverStar;
    public tk2dSprite GoldStar;

    /// <summary>
    /// Bar lengths at each star threshold; ScoreController interpolates the bar between them.
    /// </summary>
    public int BronzeProgressBarLength;
    public int SilverProgressBarLength;
    public int GoldProgressBarLength;

    public GameObject NormalLevelGroup;

    public tk2dSlicedSprite ProgressBarSprite;
    public tk2dSlicedSprite ProgressBarGlowSprite;
    public int ProgressBarMinLength;

    public string Star_enabled = "star_enabled";
    public string Star_disabled = "star_disabled";
}
