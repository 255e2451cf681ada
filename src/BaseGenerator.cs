/// <summary>
/// Contract for item generators: initialize from data, then try to produce an item on each call.
/// </summary>
public abstract class BaseGenerator
{
	public abstract GeneratorType Type { get; }

	public abstract void Initialize(BaseGeneratorData data);

	public abstract BaseItem TryToGenerate(BaseGenerationSettings settings = null);

	public virtual void Dispose()
	{
	}
}

public class BaseGenerationSettings
{
}
