/*
 * Diamond drop settings that the base class reads, with no chance table.
 */
using LevelLoading;
using UnityEngine;


    public class DiamondDropGenerationData : BaseLevelDropData
    {
        public DiamondDropGenerationData(BaseDrop drop) : base(drop)
        {
        }
    }
