/*
 * BaseGeneratorData is the root holding spawn Coords. BirdGeneratorData reads bird_ color chances
 * through ColorGeneratorData when the type is bird.
 */
using System;
using JsonObject;

[Serializable]
public class BaseGeneratorData
{
  public ItemCoords Coords;

  public BaseGeneratorData()
  {
  }
}

[Serializable]
public class BirdGeneratorData : ColorGeneratorData
{
  private const string GENERATOR_TYPE = "bird";

  public BirdGeneratorData(JSON json) : base(json, GENERATOR_TYPE)
  {
  }
}
