/*
 * Extension method that maps a TreeDecorKind to its category using half-open enum ranges, checked
 * in the order toy, top, garland, tinsel, with Toy as the fallback. TreeToyData.DecorType makes
 * the same range checks in a different order.
 */
using TreeData;
using UnityEngine;
using Zenject;

namespace Tree
{
    public static class TreeUtils
    {
        /// <summary>
        /// The count members are exclusive bounds: kind == garlands_count fails the garland test
        /// and returns Toy unless an earlier range contains it.
        /// </summary>
        public static TreeDecorType TypeOf(this TreeDecorKind kind)
        {
            if (kind >= TreeDecorKind.toy_01 && kind < TreeDecorKind.toys_count)
            {
                return TreeDecorType.Toy;
            }
            if ((kind >= TreeDecorKind.top_01) && kind < TreeDecorKind.tops_count)
            {
                return TreeDecorType.Top;
            }
            if (kind >= TreeDecorKind.garland_01 && kind < TreeDecorKind.garlands_count)
            {
                return TreeDecorType.Garland;
            }
            if (kind >= TreeDecorKind.tinsel_01 && kind < TreeDecorKind.tinsels_count)
            {
                return TreeDecorType.Tinsel;
            }

            return TreeDecorType.Toy;
        }
    }
}
