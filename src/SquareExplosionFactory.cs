using UnityEngine;

/// <summary>
/// Pool of the 3x3 blast effects of a cross piece.
/// </summary>
public class SquareExplosionFactory : BaseFactory<Animator>
{
}
