/*
 * Generator that records a treasure type and coordinates from its data but creates no item.
 * TryToGenerate keeps the given settings and returns null.
 */
using Zenject;

public class TreasureGenerator: BaseGenerator
{
    private TreasureGenerationSettings _settings;

    /// <summary>
    /// Values start at 1 and are cast directly from the data's Treasure number.
    /// </summary>
    public enum TreasureType
    {
        Treasure1x2 = 1,
        Treasure2x1 = 2,
        Treasure2x4 = 3,
        Treasure4x2 = 4,
        Treasure3x6 = 5,
        Treasure6x3 = 6
    }

    public TreasureType TreasureTypeValue { get; private set; }
    public ItemCoords Coords { get; private set; }

    public override GeneratorType Type { get { return GeneratorType.Treasure; } }

    public override void Initialize(BaseGeneratorData data)
    {
        var treasureData = (TreasureGeneratorData) data;

        // The cast does not check the range, so a number outside 1–6 is kept as an unnamed value.
        TreasureTypeValue = (TreasureType)treasureData.Treasure;
        Coords = treasureData.Coords;
    }

    public override BaseItem TryToGenerate(BaseGenerationSettings settings = null)
    {
        // A settings object of another type is stored as null.
        _settings = settings as TreasureGenerationSettings;

        return null;
    }
}
