/// <summary>
/// Pool of the fireballs a super piece sends to its targets.
/// </summary>
public class SuperLongFireballFactory : BaseFactory<SuperLongFireball>
{
}
