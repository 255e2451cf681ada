/*
 * Serializable colored elf-girl item data that can take part in combinations.
 */
using System;

[Serializable]
public class ElfGirlData : ColoredItemData 
{
    public ElfGirlData (ItemColor color) : base(color, true) {
        ItemType = ItemType.ElfGirl;
    }
}
