/// <summary>
/// Holds a bird spawn position and reports through CanGenerate whether the cell there can take a
/// new item. The cell must hold a tile or petard and be free of blockers and holes. TryToGenerate
/// always returns null, so this generator never creates an item itself.
/// </summary>
public class BirdNewGenerator : BaseGenerator
{
  private FieldRepository _fieldModel;
  private BirdNewGeneratorData _data;

  public BirdNewGenerator(FieldRepository fieldModel)
  {
    _fieldModel = fieldModel;
  }

  public ItemCoords Coords { get { return _data.Coords; } }

  #region Override
  public override GeneratorType Type { get { return GeneratorType.BirdNew; } }

  public override void Initialize(BaseGeneratorData data)
  {
    _data = data as BirdNewGeneratorData;
  }

  public override BaseItem TryToGenerate(BaseGenerationSettings settings = null)
  {
    return null;
  }

  public override void Dispose()
  {
    base.Dispose();
  }
  #endregion
  #region Public methods
  public bool CanGenerate()
  {
    Cell cell = _fieldModel.GetCell(_data.Coords);
    if (cell.Item != null && !cell.IsUnderBlockers() && !cell.IsAnyHole())
    {
      if (cell.Item.ItemType == ItemType.Tile || cell.Item.ItemType == ItemType.Petard)
        return true;
    }

    return false;
  }
  #endregion
}
