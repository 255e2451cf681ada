/*
 * Reads a treasure value and spawn coordinates, only when the JSON type is treasure; otherwise
 * Treasure stays 0 and Coords is left unset.
 */
using System;
using JsonObject;

[Serializable]
public class TreasureGeneratorData : BaseGeneratorData
{
  private const string TYPE_KEY = "type";
  private const string TREASURE_KEY = "treasure";
  private const string COL_KEY = "col";
  private const string ROW_KEY = "row";

  public int Treasure;

  public TreasureGeneratorData(JSON json)
  {
    if (json.ToString(TYPE_KEY) == TREASURE_KEY)
    {
      Treasure = json.ToInt(TREASURE_KEY);
      Coords = new ItemCoords(json.ToInt(COL_KEY), json.ToInt(ROW_KEY));
    }
  }
}
