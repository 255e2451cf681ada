/*
 * Reads the settings shared by count-limited generators: the raw type, spawn coordinates, total
 * count or infinite flag, field cap, step, and the stop-on-task-complete flag. These are read
 * whatever the type.
 */
using JsonObject;

public class DefaultGeneratorData : BaseGeneratorData
{
  /// <summary>
  /// Raw JSON type, which subclasses compare before reading type-specific keys.
  /// </summary>
  protected string type;

  public bool IsInfinityCount;
  public int GenerationAmount;
  public int MaxOnField;
  public int Step;
  public bool StopIfTaskCompleted;
  #region Const keys
  protected const string TYPE_KEY = "type";
  protected const string COL_KEY = "col";
  protected const string ROW_KEY = "row";
  protected const string FACTOR_KEY = "factor";
  protected const string MAXCOUNT_KEY = "maxCount";
  protected const string MAX_ON_FIELD_KEY = "maxOnField";
  protected const string STEP_KEY = "step";
  protected const string INFINITY_KEY = "infinityMaxCount";
  protected const string TARGET_STOP_KEY = "targetStop";
  #endregion

  public DefaultGeneratorData(JSON json)
  {
    type = json.ToString(TYPE_KEY);
    Coords = new ItemCoords(json.ToInt(COL_KEY), json.ToInt(ROW_KEY));
    IsInfinityCount = json.ToBoolean(INFINITY_KEY);
    GenerationAmount = json.ToInt(MAXCOUNT_KEY);
    MaxOnField = json.ToInt(MAX_ON_FIELD_KEY);
    Step = json.ToInt(STEP_KEY);
    StopIfTaskCompleted = json.ToBoolean(TARGET_STOP_KEY);
  }
}
