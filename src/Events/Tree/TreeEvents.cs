/*
 * Immutable payloads for tree decoration actions: buying a decoration kind, with a flag for
 * closing the window that is true unless told otherwise; placing a toy at a 2D position; and
 * setting or removing a garland or tinsel.
 */
using Tree;
using UnityEngine;

namespace Events.Tree
{
    public class BuyDecorEvent
    {
        public TreeDecorKind Kind { get; private set; }
        public bool CloseWindow { get; private set; }

        public BuyDecorEvent(TreeDecorKind kind, bool closeWindow = true)
        {
            Kind = kind;
            CloseWindow = closeWindow;
        }
    }

    public class TreeToyPicked
    {
        public TreeDecorKind Kind { get; private set; }
        public Vector2 Position { get; private set; }

        public TreeToyPicked(TreeDecorKind kind, Vector2 position)
        {
            Kind = kind;
            Position = position;
        }
    }

    public class TreeGarlandPicked
    {
        public TreeDecorKind Kind { get; private set; }
        public bool Remove { get; private set; }

        public TreeGarlandPicked(TreeDecorKind kind, bool remove)
        {
            Kind = kind;
            Remove = remove;
        }
    }

    /// <summary>
    /// Carries the same data as a garland pick, but the separate type lets a handler tell tinsel
    /// picks from garland picks.
    /// </summary>
    public class TreeTinselPicked : TreeGarlandPicked
    {
        public TreeTinselPicked(TreeDecorKind kind, bool remove) : base(kind, remove)
        {
        }
    }
}
