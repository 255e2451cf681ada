/*
 * Builds down-item drop odds. After the base settings are read, each DownItemType gets a chance
 * from the drop's factor list, keyed by its enum name, and the ranges used for random picks are
 * rebuilt.
 */
using LevelLoading;
using UnityEngine;

public class DownItemDropGenerationData : FactorItemGenerationData<DownItemType> 
{
    public DownItemDropGenerationData(BaseDrop drop) : base(drop)
    {
    }

    public override bool Read(BaseDrop drop)
    {
        // The base Read ran DetectChances before any entries existed; the call below sets the real
        // ranges. Without factors the table stays empty.
        if (base.Read(drop))
        {
            var factorDrop = drop as FactorsDrop;
            if (factorDrop != null)
            {
                // Runs from sock up to, but not including, all. Unlike cookies, the keys are the
                // enum names exactly as written.
                for (var i = DownItemType.sock; i < DownItemType.all; i++)
                {
                    AddChance(i, i.ToString(), factorDrop);
                }
                DetectChances();
            }
            else
            {
                Debug.LogError("cannot find chances for bag drop");
            }
            return true;
        }
        return false;
    }

    private void AddChance(DownItemType downItemType, string value, FactorsDrop drop)
    {
        var chance = ReadChance(drop.factors, value);
        Chances.Add(downItemType, new ChanceData(chance));
    }
}
