/// <summary>
/// Tells BirdNewSplitGenerator whether to draw from all colours by configured chance or to use the
/// quota-weighted draw.
/// </summary>
public class OwlNewSplitGenerationSettings : BaseGenerationSettings
{
  public bool IsAnyColor;

  public OwlNewSplitGenerationSettings(bool isAnyColor)
  {
    IsAnyColor = isAnyColor;
  }
}
