/*
 * Petard drop settings. ReadChances fills a per-color chance table and the move count from a
 * PetardDrop, and GetRandomizedColor draws a color from that table.
 */
#region Using Directives

using LevelLoading;
using UnityEngine;

#endregion

public class PetardDropGenerationData : FactorItemGenerationData<ItemColor>
{
    public int PetardMoves;

    public PetardDropGenerationData(BaseDrop drop) : base(drop)
    {
    }

    public ItemColor GetRandomizedColor()
    {
        var randomValue = Random.Range(0f, _maxRange);
        foreach (var chance in Chances)
        {
            // Returns the color whose [MinValue, MaxValue) interval holds the draw and skips
            // entries with negative bounds. If nothing matches, including when the table is empty,
            // the result is blue.
            if (chance.Value.MaxValue >= 0f && chance.Value.MinValue >= 0f && randomValue >= chance.Value.MinValue && randomValue < chance.Value.MaxValue)
            {
                return chance.Key;
            }
        }

        return ItemColor.blue;
    }

    protected override void ReadChances(BaseDrop drop)
    {
        var petardDrop = drop as PetardDrop;
        // A drop of another type leaves Chances empty and PetardMoves at zero.
        if (petardDrop == null)
        {
            Debug.LogError("Cannot find chances & moves for petard drop");
            return;
        }

        for (var color = ItemColor.blue; color < ItemColor.any; color++)
        {
            // Each color looks up the factor named petard_ plus the color's member name.
            AddChance(color, "petard_" + color, petardDrop);
        }

        PetardMoves = petardDrop.petardMoves;
    }

    private void AddChance(ItemColor color, string value, PetardDrop drop)
    {
        var chance = ReadChance(drop.factors, value);
        Chances.Add(color, new ChanceData(chance));
    }
}
