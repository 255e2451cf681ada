/*
 * Declares an empty root data class and a bird data class. The bird class parses the same
 * move-scheduled settings as BirdNewSplitGeneratorData, without spawn coordinates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JsonObject;

[Serializable]
public class BaseGeneratorBaseData
{
  public BaseGeneratorBaseData()
  {
  }
}

[Serializable]
public class BirdNewGeneratorBaseData : BaseGeneratorBaseData
{
  [Serializable]
  public class GenerationData
  {
    public ItemColor Color;
    public int Amount;
    public int Moves;
    public float Chance;

    public GenerationData()
    {
    }

    public GenerationData(ItemColor color, int amount, int moves, float chance)
    {
      Color = color;
      Amount = amount;
      Moves = moves;
      Chance = chance;
    }
  }

  public bool StopGenerateIfTaskComplete;
  public bool IsActive;
  /// <summary>
  /// Defaults apply only to the parameterless constructor; the JSON constructor overwrites them.
  /// </summary>
  public int StartStep = 1;
  public int Step = 2;
  public int MaxOnField = 3;
  public List<GenerationData> Data = new List<GenerationData>();

  #region Const keys
  private const string START_STEP_KEY = "startStep";
  private const string STEP_KEY = "step";
  private const string MAX_ON_FIELD = "maxOnField";
  private const string TARGET_STOP_KEY = "targetStop";

  private const string AMOUNT_KEY = "amount";
  private const string MOVES_KEY = "moves";
  private const string FACTOR_KEY = "factor";
  #endregion

  public BirdNewGeneratorBaseData()
  {
  }

  public BirdNewGeneratorBaseData(JSON json)
  {
    IsActive = true;
    StartStep = json.ToInt(START_STEP_KEY);
    Step = json.ToInt(STEP_KEY);
    MaxOnField = json.ToInt(MAX_ON_FIELD);
    StopGenerateIfTaskComplete = json.ToBoolean(TARGET_STOP_KEY);

    JSON amount = json.ToJSON(AMOUNT_KEY);
    JSON moves = json.ToJSON(MOVES_KEY);
    JSON chance = json.ToJSON(FACTOR_KEY);

    // One Data entry per ItemColor except any, in Enum.GetValues order. Each is read from keys
    // bird_ plus the color's server name in the amount, moves and factor objects.
    var colors = Enum.GetValues(typeof(ItemColor)).Cast<ItemColor>();
    foreach (var color in colors)
    {
      if (color == ItemColor.any)
        continue;

      string key = GetKeyNameForColor(color);
      Data.Add(new GenerationData(color, amount.ToInt(key), moves.ToInt(key), chance.ToFloat(key)));
    }
  }

  private string GetKeyNameForColor(ItemColor color)
  {
    return "bird_" + color.GetServerName();
  }
}
