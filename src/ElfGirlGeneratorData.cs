/*
 * Reads per-color spawn chances from factor keys elf_girl_ plus the color, only when the JSON type
 * is elf_girl.
 */
using System;
using JsonObject;

[Serializable]
public class ElfGirlGeneratorData : ColorGeneratorData
{
  private const string GENERATOR_TYPE = "elf_girl";

  public ElfGirlGeneratorData(JSON json) : base(json, GENERATOR_TYPE)
  {
  }
}
