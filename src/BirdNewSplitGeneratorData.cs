/*
 * Configuration for the split bird generator, read from level JSON. It holds spawn coordinates,
 * move timing (StartStep, Step), a field cap, and per-color targets, move deadlines and draw
 * chances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JsonObject;

[Serializable]
public class BirdNewSplitGeneratorData : BaseGeneratorData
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
  /// These defaults apply only to the parameterless constructor; the JSON constructor overwrites
  /// every one of them.
  /// </summary>
  public int StartStep = 1;
  public int Step = 2;
  public int MaxOnField = 3;
  public List<GenerationData> Data = new List<GenerationData>();
  #region
  private const string TYPE_KEY = "type";
  private const string COL_KEY = "col";
  private const string ROW_KEY = "row";
  private const string START_STEP_KEY = "startStep";
  private const string STEP_KEY = "step";
  private const string MAX_ON_FIELD = "maxOnField";
  private const string TARGET_STOP_KEY = "targetStop";

  private const string AMOUNT_KEY = "amount";
  private const string MOVES_KEY = "moves";
  private const string FACTOR_KEY = "factor";
  #endregion

  public BirdNewSplitGeneratorData()
  {
  }

  public BirdNewSplitGeneratorData(JSON json)
  {
    IsActive = true;
    Coords = new ItemCoords(json.ToInt(COL_KEY), json.ToInt(ROW_KEY));
    StartStep = json.ToInt(START_STEP_KEY);
    Step = json.ToInt(STEP_KEY);
    MaxOnField = json.ToInt(MAX_ON_FIELD);
    StopGenerateIfTaskComplete = json.ToBoolean(TARGET_STOP_KEY);

    JSON amount = json.ToJSON(AMOUNT_KEY);
    JSON moves = json.ToJSON(MOVES_KEY);
    JSON chance = json.ToJSON(FACTOR_KEY);

    // Data gets one entry for each ItemColor except any, in the order Enum.GetValues returns. Each
    // entry is read by the same key from the amount, moves and factor objects.
    var colors = Enum.GetValues(typeof(ItemColor)).Cast<ItemColor>();
    foreach (var color in colors)
    {
      if (color == ItemColor.any)
        continue;

      string key = GetKeyNameForColor(color);
      Data.Add(new GenerationData(color, amount.ToInt(key), moves.ToInt(key), chance.ToFloat(key)));
    }
  }

  /// <summary>
  /// Keys are bird_ followed by the color's server name.
  /// </summary>
  private string GetKeyNameForColor(ItemColor color)
  {
    return "bird_" + color.GetServerName();
  }
}
