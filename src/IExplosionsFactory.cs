/// <summary>
/// Creates an explosion for a given board item and releases an ItemExplosion once it is done with.
/// </summary>
public interface IExplosionsFactory
{
    void CreateExplosion(BaseItem item);
    void ReleaseExplosion(ItemExplosion explosion);
}
