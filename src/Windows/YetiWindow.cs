/*
 * Declares a window type that adds nothing to BaseClearFieldWindow.
 */
namespace Windows
{
    public class YetiWindow : BaseClearFieldWindow
    {

    }
}
