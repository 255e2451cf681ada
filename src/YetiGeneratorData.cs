/*
 * Reads the shared settings plus the regular-yeti chance from key 1 of the factor object, when the
 * type is yeti or gremlin.
 */
using System;
using JsonObject;

[Serializable]
public class YetiGeneratorData : DefaultGeneratorData
{
  public float ChanceRegularYeti;

  private const string GENERATOR_TYPE = "yeti";
  private const string GENERATOR_TYPE2 = "gremlin";

  public YetiGeneratorData(JSON json) : base(json)
  {
    if (type == GENERATOR_TYPE || type == GENERATOR_TYPE2)
    {
      ChanceRegularYeti = json.ToJSON(FACTOR_KEY).ToFloat("1");
    }
  }

  /// <summary>
  /// Any draw above ChanceRegularYeti gives a chief. For example, a value of 0.7 yields a regular
  /// yeti about 70% of the time.
  /// </summary>
  public YetiType GetYetiType()
  {
    float chance = UnityEngine.Random.Range(0.0f, 1.0f);

    return chance > ChanceRegularYeti ? YetiType.Chief : YetiType.Regular;
  }
}
