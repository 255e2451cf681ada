using System;
using JsonObject;

namespace LevelLoading
{
    /// <summary>
    /// Spirit drop: colour factors under "spirit_" keys plus the moves each spirit starts with.
    /// </summary>
    [Serializable]
    public class SpiritDrop : FactorsDrop
    {
        const string SPIRIT_MOVES_KEY = "spiritMoves";

        public int spiritMoves;

        public override void ReadFromJson(JSON jsonObject)
        {
            base.ReadFromJson(jsonObject);
            spiritMoves = jsonObject.ToInt(SPIRIT_MOVES_KEY);
        }
    }
}
