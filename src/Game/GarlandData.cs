/*
 * Garland item data holding an index set at construction.
 */
using System;

namespace Game
{
    public class GarlandData  : BaseItemData
    {
        public int Index;

        public GarlandData(int index)
        {
            ItemType = ItemType.Garland;
            Index = index;
        }
    }
}
