/*
 * Two link directions: Prev is 0 and Next is 1, so Prev is the default value.
 */
namespace Game
{
public enum BlizzardLinkType
{
    Prev,
    Next
}
}
