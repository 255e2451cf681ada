/// <summary>
/// The flags use bits 24–26, so they can be ORed with any value below 1 &lt;&lt; 24 (16,777,216)
/// without overlap. Because None is 0, HasFlag(None) is always true.
/// </summary>
[System.Flags]
public enum tk2dTileFlags
{
    None      = 0,
    FlipX     = 1 << 24,
    FlipY     = 1 << 25,
    Rot90     = 1 << 26, // these are bits we use to rearrange the uvs
}
