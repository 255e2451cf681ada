/*
 * Reads petard color chances and, for each color, a moves value from the petardMoves object under
 * the same petard_ color key.
 */
using System;
using System.Collections.Generic;
using JsonObject;

[Serializable]
public class PetardGeneratorData : ColorGeneratorData
{
  private const string GENERATOR_TYPE = "petard";
  private const string PETARDMOVES_KEY = "petardMoves";

  public Dictionary<ItemColor, int> Moves = new Dictionary<ItemColor, int>();

  public PetardGeneratorData(JSON json) : base(json, GENERATOR_TYPE)
  {
  }

  /// <summary>
  /// Moves is created by its field initializer, which C# runs before the base constructor, so it
  /// exists when the base calls this hook. It is filled only when the type is petard.
  /// </summary>
  protected override void ExtraRoutine(ItemColor color, string key, ref JSON json)
  {
    Moves.Add(color, json.ToJSON(PETARDMOVES_KEY).ToInt(key));
  }
}
