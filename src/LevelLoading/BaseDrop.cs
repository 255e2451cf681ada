using System;
using JsonObject;

namespace LevelLoading
{
    /// <summary>
    /// Drop settings of one kind of falling item. With ability off the level has no such drop.
    /// </summary>
    [Serializable]
    public class BaseDrop
    {
        const string ABILITY_KEY = "ability";
        const string STEP_KEY = "step";
        const string MAX_KEY = "max";
        const string MAX_ON_FIELD_KEY = "maxOnField";
        const string TARGET_INPUTS_KEY = "targetInputs";

        public bool ability;
        public int step;
        public int max;
        public int maxOnField;
        public bool[] targetInputs;

        public virtual void ReadFromJson(JSON jsonObject)
        {
            ability = jsonObject.ToBoolean(ABILITY_KEY);
            step = jsonObject.ToInt(STEP_KEY);
            max = jsonObject.ToInt(MAX_KEY);
            maxOnField = jsonObject.ToInt(MAX_ON_FIELD_KEY);
            // One entry per column, at most nine.
            targetInputs = jsonObject.ToArray<bool>(TARGET_INPUTS_KEY);
        }
    }
}
