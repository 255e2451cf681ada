/// <summary>
/// Contract for generators that, once initialized, report on each call whether they generated
/// anything.
/// </summary>
public abstract class BaseGeneratorBase
{
    public abstract GeneratorType GeneratorType { get; }

    public abstract void Initialize(BaseGeneratorBaseData data);

    public abstract bool Generate();

	public virtual void Dispose()
	{
	}
}
