/*
 * Parses per-color spawn chances for one generator type and draws a random color from them.
 * Chances are read only when the JSON type matches GENERATOR_TYPE, and subclasses can read more
 * per-color data through ExtraRoutine.
 */
using System;
using System.Collections.Generic;
using JsonObject;
using UnityEngine;

[Serializable]
public class ColorGeneratorData : DefaultGeneratorData
{
  public float ChanceMaxRange;
  public List<float> Chances = new List<float>();

  public ColorGeneratorData(JSON json, string GENERATOR_TYPE) : base(json)
  {
    if (type == GENERATOR_TYPE)
    {
      ChanceMaxRange = 0.0f;
      float value = 0;
      string keyName = string.Empty;
      // Fills Chances in enum order so GetRandomColor can index it by the color's integer value.
      // Non-positive chances are stored but left out of ChanceMaxRange.
      for (ItemColor color = ItemColor.blue; color < ItemColor.any; color++)
      {
        keyName = GENERATOR_TYPE + "_" + color;
        value = json.ToJSON(FACTOR_KEY).ToFloat(keyName);
        Chances.Add(value);
        if (value > 0)
          ChanceMaxRange += value;
        ExtraRoutine(color, keyName, ref json);
      }
    }
  }

  protected virtual void ExtraRoutine(ItemColor color, string key, ref JSON json)
  {
  }

  public ItemColor GetRandomColor()
  {
    // With chances 1, 0 and 3 the range is 4. A random value of 2.5 passes the first color
    // (leaving 1.5), skips the zero and picks the third. With no positive chance, the result is
    // green.
    float random = UnityEngine.Random.Range(0.0f, ChanceMaxRange);

    for (ItemColor color = ItemColor.blue; color < ItemColor.any; color++)
    {
      float value = Chances[(int)color];
      if (value > 0)
      {
        if (random <= value)
          return color;
        else
          random -= value;
      }
    }

    return ItemColor.green;
  }
}
