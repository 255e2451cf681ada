/*
 * TutorialWindow adds no members to what BaseWindow provides.
 */
namespace Windows
{
    public class TutorialWindow : BaseWindow
    {
    }
}
