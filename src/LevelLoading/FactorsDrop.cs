using System;
using System.Collections.Generic;
using JsonObject;

namespace LevelLoading
{
    /// <summary>
    /// A drop that also weights what falls: every key of the "factor" object becomes one entry,
    /// for example "sock" or "cookie_1".
    /// </summary>
    [Serializable]
    public class FactorsDrop : BaseDrop
    {
        const string FACTOR_KEY = "factor";

        public List<FactorData> factors = new List<FactorData>();

        public override void ReadFromJson(JSON jsonObject)
        {
            base.ReadFromJson(jsonObject);
            JSON factorJson = jsonObject.ToJSON(FACTOR_KEY);
            foreach (string key in factorJson.fields.Keys)
            {
                factors.Add(new FactorData { Key = key, Value = factorJson.ToFloat(key) });
            }
        }

        [Serializable]
        public class FactorData
        {
            public string Key;
            public float Value;
        }
    }
}
