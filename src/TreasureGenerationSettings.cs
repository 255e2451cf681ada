/// <summary>
/// Settings type passed to TreasureGenerator that adds nothing to BaseGenerationSettings.
/// </summary>
public class TreasureGenerationSettings: BaseGenerationSettings
{

}
