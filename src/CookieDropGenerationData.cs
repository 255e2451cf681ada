/*
 * Builds cookie drop odds. After the base drop settings are read, one chance per cookie type is
 * looked up in the drop's factor list, and the cumulative ranges used for random picks are
 * rebuilt.
 */
using UnityEngine;
using LevelLoading;

    public class CookieDropGenerationData : FactorItemGenerationData<CookieType>
    {
        public CookieDropGenerationData(BaseDrop drop) : base(drop)
        {
        }

        public override bool Read(BaseDrop drop)
        {
            // base.Read already ran DetectChances on an empty table, so the DetectChances call
            // below is what gives the added types their ranges.
            if (base.Read(drop))
            {
                var factorDrop = drop as FactorsDrop;
                if (factorDrop != null)
                {
                    // Runs from Star up to, but not including, All; for a type with value 2 the
                    // key is Cookie_2, lowercased in AddChance to cookie_2.
                    for (var i = CookieType.Star; i < CookieType.All; i++)
                    {
                        
                        AddChance(i, ItemType.Cookie + "_" + (int)i, factorDrop);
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

        private void AddChance(CookieType type, string value, FactorsDrop drop)
        {
            var chance = ReadChance(drop.factors, value.ToLower());
            // Dictionary.Add throws on a key that is already present, so chances can be filled
            // only once per instance.
            Chances.Add(type, new ChanceData(chance));
        }
    }
