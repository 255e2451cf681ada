using System.Collections;

/// <summary>
/// Deals the damage of one destroy group. DealDamage runs as a coroutine and ends when the
/// pattern's damage has all been published.
/// </summary>
public abstract class BaseDamagePattern
{
    public abstract IEnumerator DealDamage(BaseDamagePatternParams @params);
}
