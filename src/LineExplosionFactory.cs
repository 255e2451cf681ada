/// <summary>
/// Pool of the line blast effects.
/// </summary>
public class LineExplosionFactory : BaseFactory<LineExplosion>
{
}
