/*
 * Declares a TreeCheatsWindowButton subclass that adds nothing, so all of its behaviour is
 * inherited.
 */
using Zenject;

namespace Tree
{
    public class TreeCheatsTinselButton : TreeCheatsWindowButton
    {
    }
}
