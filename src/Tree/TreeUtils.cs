using TreeData;
using UnityEngine;
using Zenject;

namespace Tree
{
    /// <summary>
    /// Checks the same ranges as TreeToyData.DecorType, in a different order, so the two must be
    /// changed together when kinds are added.
    /// </summary>
    public static class TreeUtils
    {
        public static TreeDecorType TypeOf(TreeDecorKind kind)
        {
            if (kind >= TreeDecorKind.Toy_R2D2 && kind <= TreeDecorKind.Toy_Mandalorian)
            {
                return TreeDecorType.Toy;
            }
            if ((kind >= TreeDecorKind.Top_Star) && kind <= TreeDecorKind.Top_BeSkeptical)
            {
                return TreeDecorType.Top;
            }
            if (kind >= TreeDecorKind.Garland_Tinsel && kind <= TreeDecorKind.Garland_String_2)
            {
                return TreeDecorType.Garland;
            }
            if (kind >= TreeDecorKind.Tinsel_Foil_Blue && kind <= TreeDecorKind.Tinsel_Dot_Red)
            {
                return TreeDecorType.Tinsel;
            }

            return TreeDecorType.Toy;
        }
    }
}
