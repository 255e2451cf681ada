/*
 * SnowWindow adds no members to what BaseClearFieldWindow provides.
 */
namespace Windows
{
    public class SnowWindow : BaseClearFieldWindow
    {
    }
}
