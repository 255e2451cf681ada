using System;
using JsonObject;

namespace LevelLoading
{
    /// <summary>
    /// Petard drop: colour factors under "petard_" keys plus the moves each petard starts with.
    /// </summary>
    [Serializable]
    public class PetardDrop : FactorsDrop
    {
        const string PETARD_MOVES_KEY = "petardMoves";

        public int petardMoves;

        public override void ReadFromJson(JSON jsonObject)
        {
            base.ReadFromJson(jsonObject);
            petardMoves = jsonObject.ToInt(PETARD_MOVES_KEY);
        }
    }
}
