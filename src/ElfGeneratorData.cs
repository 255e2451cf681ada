/*
 * Uses the shared DefaultGeneratorData parsing unchanged and adds no fields.
 */
using System;
using JsonObject;

[Serializable]
public class ElfGeneratorData : DefaultGeneratorData
{
  private const string GENERATOR_TYPE = "elf";

  public ElfGeneratorData(JSON json) : base(json)
  {
  }
}
