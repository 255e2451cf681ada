/*
 * Reads a spawn position from the col and row keys, only when the JSON type is bird_new; for any
 * other type Coords is left unset.
 */
using JsonObject;
using UnityEngine;

[System.Serializable]
public class BirdNewGeneratorData : BaseGeneratorData
{
  private const string TYPE_KEY = "type";
  private const string COL_KEY = "col";
  private const string ROW_KEY = "row";

  public BirdNewGeneratorData(JSON json)
  {
    string type = json.ToString(TYPE_KEY); 
    if (type == "bird_new")
    {
      Coords = new ItemCoords(json.ToInt(COL_KEY), json.ToInt(ROW_KEY));
    }
  }
}
