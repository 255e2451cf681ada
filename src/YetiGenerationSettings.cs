/// <summary>
/// Carries the target cell that YetiGenerator places a new Yeti on.
/// </summary>
public class YetiGenerationSettings : BaseGenerationSettings
{
    public YetiGenerationSettings(ItemCoords coords)
    {
        Coords = coords;
    }

    public ItemCoords Coords { get; private set; }
}
