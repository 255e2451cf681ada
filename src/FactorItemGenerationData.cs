/*
 * Weighted random choice over keyed chances. DetectChances places the positive chances end to end
 * on a range from zero to _maxRange, and GetRandomizedItem draws a float and returns the key whose
 * slice holds it.
 */
using System.Collections.Generic;
using System.Linq;
using LevelLoading;
using UnityEngine;

public class FactorItemGenerationData<T> : BaseLevelDropData
{
    public Dictionary<T, ChanceData> Chances = new Dictionary<T, ChanceData>();
    [SerializeField] protected float _maxRange;

    public FactorItemGenerationData(BaseDrop drop) : base(drop)
    {
    }

    public override bool Read(BaseDrop drop)
    {
        var baseRead = base.Read(drop);
        // ReadChances does nothing by default; the subclasses shown fill Chances in their own Read
        // overrides.
        ReadChances(drop);
        DetectChances();

        return baseRead;
    }

    protected float ReadChance(List<FactorsDrop.FactorData> input, string key)
    {
        // Matching is exact, and a missing key gives a chance of 0.
        var data = input.FirstOrDefault(c => c.Key == key);
        if (data != null)
        {
            return data.Value;
        }
        return 0;
    }

    protected virtual void ReadChances(BaseDrop drop)
    {
    }

    protected void DetectChances()
    {
        // With chances A=2, B=0, C=3: A gets [0,2), B is skipped and keeps -1 bounds, C gets
        // [2,5), and _maxRange ends at 5.
        _maxRange = 0f;
        foreach (var c in Chances)
        {
            if (c.Value.Chance <= 0f)
            {
                continue;
            }
            c.Value.MinValue = _maxRange;
            c.Value.MaxValue = _maxRange + c.Value.Chance;
            _maxRange = c.Value.MaxValue;
        }
    }

    public virtual T GetRandomizedItem()
    {        
        var randomValue = Random.Range(0f, _maxRange);

        foreach (var c in Chances)
        {
            // Entries still holding the -1 bounds never match. If nothing matches, for example an
            // empty table or all-zero chances, default(T) is returned.
            if (c.Value.MaxValue >= 0f && c.Value.MinValue >= 0f && randomValue >= c.Value.MinValue && randomValue < c.Value.MaxValue)
            {
                return c.Key;
            }
        }
        return default(T);
    }

    public class ChanceData
    {
        public float Chance;
        /// <summary>
        /// -1 marks an entry that DetectChances skipped because its chance is zero or less.
        /// </summary>
        public float MinValue = -1f;
        public float MaxValue = -1f;

        public ChanceData(float chance)
        {
            Chance = chance;
        }
    }
}
