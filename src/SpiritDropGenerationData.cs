/*
 * Spirit drop settings. ReadChances builds a chance table per color and reads the move count from
 * a SpiritDrop, and GetRandomizedColor picks a color by where a random draw falls.
 */
#region Using Directives

using LevelLoading;
using UnityEngine;

#endregion

public class SpiritDropGenerationData : FactorItemGenerationData<ItemColor>
{
    public int SpiritMoves;

    public SpiritDropGenerationData(BaseDrop drop) : base(drop)
    {
    }

    public ItemColor GetRandomizedColor()
    {
        var randomValue = Random.Range(0f, _maxRange);
        foreach (var chance in Chances)
        {
            // Matches the color whose [MinValue, MaxValue) range holds the draw and skips negative
            // bounds. When no range matches or the table is empty, the result is blue.
            if (chance.Value.MaxValue >= 0f && chance.Value.MinValue >= 0f && randomValue >= chance.Value.MinValue && randomValue < chance.Value.MaxValue)
            {
                return chance.Key;
            }
        }

        return ItemColor.blue;
    }

    protected override void ReadChances(BaseDrop drop)
    {
        var spiritDrop = drop as SpiritDrop;
        // Any other drop type leaves Chances empty and SpiritMoves at zero.
        if (spiritDrop == null)
        {
            Debug.LogError("Cannot find chances & moves for spirit drop");
            return;
        }

        for (var color = ItemColor.blue; color < ItemColor.any; color++)
        {
            // Each color reads the factor named spirit_ followed by the color's member name.
            AddChance(color, "spirit_" + color, spiritDrop);
        }

        SpiritMoves = spiritDrop.spiritMoves;
    }

    private void AddChance(ItemColor color, string value, SpiritDrop drop)
    {
        var chance = ReadChance(drop.factors, value);
        Chances.Add(color, new ChanceData(chance));
    }
}
