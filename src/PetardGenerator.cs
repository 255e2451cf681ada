/// <summary>
/// A petard generator cell from level data; no mechanic polls it, so TryToGenerate makes nothing.
/// </summary>
public class PetardGenerator : BaseGenerator
{
    private PetardGeneratorData _data;

    public override GeneratorType Type { get { return GeneratorType.Petard; } }

    public override void Initialize(BaseGeneratorData data)
    {
        _data = data as PetardGeneratorData;
    }

    public override BaseItem TryToGenerate(BaseGenerationSettings settings = null)
    {
        return null;
    }
}
