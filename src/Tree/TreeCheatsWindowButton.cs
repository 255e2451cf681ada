/*
 * Base for the cheats-layout buttons; clicking one does nothing because its click override is
 * empty.
 */
using Events.Tree;

namespace Tree
{
    public class TreeCheatsWindowButton : TreeDecorWindowButton
    {
        protected override void BtnClick()
        {
        }
    }
}
