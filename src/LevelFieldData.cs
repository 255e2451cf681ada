/*
 * Builds a field description from a loaded Level. Read walks every cell of a FIELD_SIZE square and
 * stores each cell's items in a dictionary keyed by ItemType. It also copies generator lists, drop
 * settings, color chances, bags, spinners and the level task. The loop keeps the current cell in
 * _i and _j, which every TryAdd helper reads, so those helpers only make sense while Read runs.
 * Entries are stored as MainField[column, row], and Contains and GetColoredData index MainField
 * directly, so callers pass the column first. A second Read on the same instance throws, because
 * its Dictionary.Add calls meet keys that are already present.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;

using LevelLoading;

#endregion

public class LevelFieldData
{
    /// <summary>
    /// Every cell gets its own empty dictionary in the constructor, so no cell is null after
    /// construction.
    /// </summary>
    public Dictionary<ItemType, BaseItemData>[,] MainField;
    /// <summary>
    /// Filled by Read with one list per generator kind, built from the level's typed generator
    /// lists.
    /// </summary>
    public Dictionary<GeneratorType, List<BaseGeneratorData>> GeneratorsData = new Dictionary<GeneratorType, List<BaseGeneratorData>>();
    public Dictionary<DropGeneratorType, BaseLevelDropData> DropGeneratorsData = new Dictionary<DropGeneratorType, BaseLevelDropData>();
    /// <summary>
    /// Read adds an entry only for BirdNew.
    /// </summary>
    public Dictionary<GeneratorType, BaseGeneratorBaseData> GeneratorsBaseData = new Dictionary<GeneratorType, BaseGeneratorBaseData>();

    public List<SpinnerGroupData> Spinners = new List<SpinnerGroupData>();
    public Dictionary<ItemColor, float> Chances = new Dictionary<ItemColor, float>();

    public TaskData Task = new TaskData();
    /// <summary>
    /// One flag per entry of the level's targetOutputs, copied by ReadBags; flags past that array's
    /// length stay false.
    /// </summary>
    public bool[] Bags = new bool[Constants.FIELD_SIZE];

    public FieldAppearanceType FieldAppearance;

    public int Columns;
    public int Rows;

    public float dX;
    public float dY;

    /// <summary>
    /// Set at the start of Read and read by every cell helper.
    /// </summary>
    private Level _level;

    /// <summary>
    /// Row and column of the cell Read is processing, shared with the TryAdd helpers instead of
    /// being passed as arguments.
    /// </summary>
    private int _i, _j;

    public LevelFieldData()
    {
        MainField = new Dictionary<ItemType, BaseItemData>[Constants.FIELD_SIZE, Constants.FIELD_SIZE];
        
        // Pre-filling every cell makes AddToMainField's null check a fallback only, and Contains
        // and GetColoredData never meet a null cell.
        InitializeArray();
    }

    public void Read(Level level)
    {
        _level = level;

        Columns = level.cols;
        Rows = level.rows;

        // Replaces the empty default dictionary; a color listed twice in the level's factors makes
        // ToDictionary throw.
        Chances = level.factor.Chances.ToDictionary(key => key.Color, value => value.Value);

        // Cast only retypes each element as BaseGeneratorData; ToList gives a new list held by
        // this object.
        GeneratorsData.Add(GeneratorType.Yeti, _level.YetiGenerators.Cast<BaseGeneratorData>().ToList());
        GeneratorsData.Add(GeneratorType.Bird, _level.BirdGenerators.Cast<BaseGeneratorData>().ToList());
        GeneratorsData.Add(GeneratorType.Elf, _level.ElfGenerators.Cast<BaseGeneratorData>().ToList());
        GeneratorsData.Add(GeneratorType.Petard, _level.PetardGenerators.Cast<BaseGeneratorData>().ToList());
        GeneratorsData.Add(GeneratorType.ElfGirl, _level.ElfGirlGenerators.Cast<BaseGeneratorData>().ToList());
        GeneratorsData.Add(GeneratorType.BirdNew, _level.BirdNewGenerators.Cast<BaseGeneratorData>().ToList());
        GeneratorsData.Add(GeneratorType.Treasure, _level.TreasureGenerators.Cast<BaseGeneratorData>().ToList());
        GeneratorsData.Add(GeneratorType.BirdNewSplit, _level.BirdNewSplitGenerators.Cast<BaseGeneratorData>().ToList());

        GeneratorsBaseData.Add(GeneratorType.BirdNew, _level.BirdNewGeneratorBase);

        for (var i = 0; i < Constants.FIELD_SIZE; i++)
        {
            _i = i;
            for (var j = 0; j < Constants.FIELD_SIZE; j++)
            {
                _j = j;
                // Cells outside the level's rows and columns become holes. The bounds tests
                // short-circuit before items[i][j] is indexed, so this order of checks matters.
                // For example, with 7 rows every i from 7 to FIELD_SIZE - 1 is a hole.
                if (i >= Rows || j >= Columns || level.items[i][j].IsHole)
                {
                    AddHole();
                    continue;
                }
                // A rounded hole holds nothing else, so the rest of the cell is skipped.
                if (TryAddRoundedHole()) continue;
                // The layer helpers below run independently and their results are ignored, so one
                // cell can carry several layers, such as ice plus a lock, before its piece is
                // chosen.
                TryAddYeti();
                TryAddIce();
                TryAddBox();
                TryAddLock();
                TryAddSnow();
                TryAddWreath();
                TryAddBlizzard();
                TryAddTreasure();
                TryAddWall();
                TryAddSkull();
                TryAddSpinner();
                // From here on, the first helper that succeeds ends the cell. A yeti lair, garland
                // or blank cell gets no piece, and at most one of the tile-based pieces below is
                // placed.
                if (TryAddYetiLair()) continue;
                if (TryAddGarland()) continue;
                if (IsBlank()) continue;
                if (TryAddStoneEater()) continue;
                // Runs before the bird, petard and other prefix checks, whose prefixes never start
                // with a color word. An empty Tile string is taken as a tile of random color.
                if (TryAddTile()) continue;
                if (TryAddBird()) continue;
                if (TryAddPetard()) continue;
                if (TryAddElf()) continue;
                if (TryAddElfGirl()) continue;
                if (TryAddDiamond()) continue;
                if (TryAddCookie()) continue;
                if (TryAddSpirit()) continue;
                if (TryAddSweet()) continue;
                // Reached only when no piece matched; a Tile string that is not a down item name
                // leaves the cell with just its layers.
                TryAddDownItem();
            }
        }

        // Task.Read appends targets to its existing list.
        Task.Read(level);
        // Each drop section of the level becomes a typed drop-generation object keyed by its
        // DropGeneratorType.
        DropGeneratorsData.Add(DropGeneratorType.DownItem, new DownItemDropGenerationData(level.drops.bag));
        DropGeneratorsData.Add(DropGeneratorType.Petard, new PetardDropGenerationData(level.drops.petard));
        DropGeneratorsData.Add(DropGeneratorType.Diamond, new DiamondDropGenerationData(level.drops.diamond));
        DropGeneratorsData.Add(DropGeneratorType.Cookie, new CookieDropGenerationData(level.drops.cookie));
        DropGeneratorsData.Add(DropGeneratorType.Spirit, new SpiritDropGenerationData(level.drops.spirit));

        ReadBags();

        Spinners = level.Spinners;
    }

    public bool Contains(int i, int j, List<ItemType> itemTypes)
    {
        // True when the cell holds at least one of the given types; an empty list gives false.
        return itemTypes.Any(itemType => MainField[i, j].ContainsKey(itemType));
    }

    public ColoredItemData GetColoredData(int i, int j)
    {
        // Takes the first entry whose value is a ColoredItemData. With none, FirstOrDefault
        // returns a default pair whose null Value makes the result null. With several colored
        // items in one cell, the dictionary's enumeration order decides which one is returned.
        return MainField[i, j].FirstOrDefault(c => c.Value is ColoredItemData).Value as ColoredItemData;
    }

    private void InitializeArray()
    {
        for (var i = 0; i < Constants.FIELD_SIZE; i++)
        {
            for (var j = 0; j < Constants.FIELD_SIZE; j++)
            {
                MainField[i, j] = new Dictionary<ItemType, BaseItemData>();
            }
        }
    }

    private void AddHole()
    {
        var holeData = new HoleData();
        AddToMainField(holeData);
    }

    private bool TryAddRoundedHole()
    {
        if (!_level.items[_i][_j].IsRoundedHole)
        {
            return false;
        }

        var roundedHoleData = new RoundedHoleData();
        AddToMainField(roundedHoleData);
        return true;
    }

    private bool TryAddYeti()
    {
        // Zero means no yeti; any other number is cast straight to YetiType without a range check.
        if (_level.items[_i][_j].Yeti == 0)
        {
            return false;
        }

        var yetiData = new YetiData((YetiType)_level.items[_i][_j].Yeti);
        AddToMainField(yetiData);
        return true;
    }

    private bool TryAddIce()
    {
        if (_level.items[_i][_j].Ice == 0)
        {
            return false;
        }

        var iceData = new IceData(_level.items[_i][_j].Ice);
        AddToMainField(iceData);
        return true;
    }

    private bool TryAddBox()
    {
        if (_level.items[_i][_j].Box == 0)
        {
            return false;
        }

        var boxData = new BoxData(_level.items[_i][_j].Box);
        AddToMainField(boxData);
        return true;
    }

    private bool TryAddLock()
    {
        if (_level.items[_i][_j].Lock == 0)
        {
            return false;
        }

        var lockData = new LockData(_level.items[_i][_j].Lock);
        AddToMainField(lockData);
        return true;
    }

    private bool TryAddSnow()
    {
        if (!_level.items[_i][_j].IsSnow)
        {
            return false;
        }

        var snowData = new SnowData();
        AddToMainField(snowData);
        return true;
    }

    private bool TryAddWreath()
    {
        if (!_level.items[_i][_j].IsWreath)
        {
            return false;
        }

        // Wreaths read from a level always start with both flags false and level 3.
        var wreathData = new WreathData(false, false, 3);
        AddToMainField(wreathData);
        return true;
    }

    private void TryAddBlizzard()
    {
        if (!_level.items[_i][_j].IsBlizzard)
        {
            return;
        }

        var links = _level.items[_i][_j].BlizzardLinks;

        // Takes the first Next link and the first Prev link in the cell's list; a missing
        // direction gives the element type's default value.
        var blizzardData = new BlizzardData(
                links.FirstOrDefault(c => c.LinkType == Game.BlizzardLinkType.Next),
                links.FirstOrDefault(c => c.LinkType == Game.BlizzardLinkType.Prev)
                );
        AddToMainField(blizzardData);
    }

    private bool TryAddYetiLair()
    {
        if (!_level.items[_i][_j].IsYetiLair)
        {
            return false;
        }

        var yetiLairData = new YetiLairData();
        AddToMainField(yetiLairData);
        return true;
    }

    private bool IsBlank()
    {
        return _level.items[_i][_j].IsBlank;
    }

    private bool TryAddTile()
    {
        var tile = _level.items[_i][_j].Tile;
        if (!IsTile(tile))
        {
            return false;
        }

        // An empty Tile gives ItemColor.any, so TileData marks the tile as random-colored.
        // GetColorFromString needs an exact name, so a string that only starts with a color word
        // also gives any.
        var color = GetColorFromString(tile);
        // An empty or unrecognised SuperTile gives a simple tile.
        var superType = GetSuperTypeFromString(_level.items[_i][_j].SuperTile);
        
        var tileData = new TileData(color, superType);
        AddToMainField(tileData);
        return true;
    }

    private bool TryAddBird()
    {
        var tile = _level.items[_i][_j].Tile;
        if (!tile.StartsWith("bird_"))
        {
            return false;
        }

        // For example, bird_X becomes X, which must equal an ItemColor name exactly; otherwise the
        // bird gets ItemColor.any.
        var color = tile.Replace("bird_", string.Empty);
        var clr = GetColorFromString(color);

        var birdData = new BirdData(clr);
        AddToMainField(birdData);
        return true;
    }

    private bool TryAddPetard()
    {
        var tile = _level.items[_i][_j].Tile;
        if (!tile.StartsWith("petard_"))
        {
            return false;
        }

        var color = tile.Replace("petard_", string.Empty);
        var clr = GetColorFromString(color);
        // The timer comes from the cell's own PetardTimer, not from the drop settings.
        var petardData = new PetardData(clr, _level.items[_i][_j].PetardTimer);
        AddToMainField(petardData);
        return true;
    }

    private bool TryAddGarland()
    {
        if (!_level.items[_i][_j].IsGarland)
        {
            return false;
        }

        var garlandData = new Game.GarlandData(_level.items[_i][_j].GarlandIndex);
        AddToMainField(garlandData);
        return true;
    }

    private bool TryAddDownItem()
    {
        var tile = _level.items[_i][_j].Tile;
        var downItemType = GetDownItemTypeFromString(tile);
        // any is the no-match result of GetDownItemTypeFromString, so no down item is added.
        if (downItemType == DownItemType.any)
        {
            return false;
        }

        var downItemData = new DownItemData(downItemType);
        AddToMainField(downItemData);
        return true;
    }

    private bool TryAddStoneEater()
    {
        if (!_level.items[_i][_j].IsStoneEater)
        {
            return false;
        }

        var stoneEaterData = new StoneEaterData(_level.items[_i][_j].StoneEaterTasks);
        AddToMainField(stoneEaterData);
        return true;
    }

    private bool TryAddElf()
    {
        var tile = _level.items[_i][_j].Tile;
        // Exact match, so elf_girl_ tiles fall through to TryAddElfGirl.
        if (tile != "elf")
        {
            return false;
        }

        var elfData = new ElfData();
        AddToMainField(elfData);
        return true;
    }

    private bool TryAddElfGirl()
    {
        var tile = _level.items[_i][_j].Tile;
        if (!tile.StartsWith("elf_girl_"))
        {
            return false;
        }

        var color = tile.Replace("elf_girl_", string.Empty);
        var clr = GetColorFromString(color);

        var elfGirlData = new ElfGirlData(clr);
        AddToMainField(elfGirlData);
        return true;
    }

    private bool TryAddDiamond()
    {
        var tile = _level.items[_i][_j].Tile;
        if (tile != "diamond")
        {
            return false;
        }

        var diamondData = new DiamondData();
        AddToMainField(diamondData);
        return true;
    }

    private bool TryAddCookie()
    {
        var tile = _level.items[_i][_j].Tile;
        if (!tile.StartsWith("cookie_"))
        {
            return false;
        }

        var cookieTypeIndex = tile.Replace("cookie_", string.Empty);
        // The suffix is a number, not a name: cookie_2 becomes (CookieType)2. A non-numeric suffix
        // makes int.Parse throw FormatException and aborts Read.
        var cookieType = (CookieType)int.Parse(cookieTypeIndex);

        var cookieData = new CookieData(cookieType);
        AddToMainField(cookieData);
        return true;
    }

    private bool TryAddSpirit()
    {
        var tile = _level.items[_i][_j].Tile;
        if (!tile.StartsWith("spirit_"))
        {
            return false;
        }

        var color = tile.Replace("spirit_", string.Empty);
        var clr = GetColorFromString(color);
        var spiritMoves = _level.items[_i][_j].SpiritMoves;

        var spiritData = new SpiritData(clr, spiritMoves);
        AddToMainField(spiritData);
        return true;
    }

    private bool TryAddSweet()
    {
        var tile = _level.items[_i][_j].Tile;
        if (!tile.StartsWith("sweet_"))
        {
            return false;
        }

        // sweet_type = sweet_0
        var level = int.Parse(tile.Replace("sweet_", string.Empty));

        // The number after the prefix becomes the sweet level; a non-numeric suffix has already
        // made int.Parse throw.
        var sweetData = new SweetData(level);

        AddToMainField(sweetData);
        return true;
    }

    private void TryAddTreasure()
    {
        if (!_level.items[_i][_j].IsTreasure)
        {
            return;
        }

        var treasureData = new TreasureData(_level.items[_i][_j].TreasureCoords);
        AddToMainField(treasureData);
    }

    private void TryAddWall()
    {
        if (!_level.items[_i][_j].IsWall)
        {
            return;
        }

        // WallData throws ArgumentOutOfRangeException for any wall type other than top, bottom,
        // right or left, which aborts Read. An empty WallSlot gives ItemColor.any.
        var wallData = new WallData(_level.items[_i][_j].WallType, GetColorFromString(_level.items[_i][_j].WallSlot));
        AddToMainField(wallData);
    }

    private void TryAddSpinner()
    {
        if (!_level.items[_i][_j].IsSpinner)
        {
            return;
        }

        var spinnerData = new SpinnerCellData(_level.items[_i][_j].SpinnerCoords);
        AddToMainField(spinnerData);
    }

    private void TryAddSkull()
    {
        if (!_level.items[_i][_j].IsSkull)
        {
            return;
        }

        // Skull is passed as a raw number and cast to SkullType inside SkullData.
        var skullData = new SkullData(_level.items[_i][_j].Skull);
        AddToMainField(skullData);
    }

    private void AddToMainField(BaseItemData data)
    {
        // The loop's row _i becomes the second index. For example, row 2, column 5 is stored in
        // MainField[5, 2].
        if (MainField[_j, _i] == null)
        {
            MainField[_j, _i] = new Dictionary<ItemType, BaseItemData>();
        }
        // Dictionary.Add throws ArgumentException if the cell already holds this ItemType, so a
        // cell carries at most one item per type.
        MainField[_j, _i].Add(data.ItemType, data);
    }

    private void RemoveFromMainField(ItemType itemType, int i, int j)
    {
        // Uses the same swapped order as AddToMainField; removing a type that is absent does
        // nothing.
        if (MainField[j, i] == null) return;

        if (MainField[j, i].ContainsKey(itemType))
        {
            MainField[j, i].Remove(itemType);
        }
    }

    private bool IsTile(string value)
    {
        // Only prefixes are checked, so any string starting with one of the six color words counts
        // as a tile, and so does an empty string.
        return value.StartsWith("blue") || value.StartsWith("green")  || value.StartsWith("red") || value.StartsWith("purple") || value.StartsWith("yellow") || value.StartsWith("orange") || string.IsNullOrEmpty(value);
    }

    private ItemColor GetColorFromString(string color)
    {
        if (!string.IsNullOrEmpty(color))
        {
            // Walks ItemColor from blue up to, but not including, any, comparing member names, so
            // it relies on the colors lying between those two members. Empty input and unmatched
            // names both return any.
            for (var c = ItemColor.blue; c < ItemColor.any; c++)
            {
                if (c.ToString() == color)
                {
                    return c;
                }
            }
        }

        return ItemColor.any;
    }

    private SuperType GetSuperTypeFromString(string superType)
    {
        if (string.IsNullOrEmpty(superType))
        {
            return SuperType.Simple;
        }
        // double maps to Cross and color to SuperLong; anything else falls back to Simple.
        switch (superType)
        {
            case "horizontal":
                return SuperType.LongHorizontal;
            case "vertical":
                return SuperType.LongVertical;
            case "double":
                return SuperType.Cross;
            case "color":
                return SuperType.SuperLong;
        }

        return SuperType.Simple;
    }

    private DownItemType GetDownItemTypeFromString(string downItemType)
    {
        if (!string.IsNullOrEmpty(downItemType))
        {
            // Same name matching over DownItemType from sock up to any; any doubles as the
            // no-match result that TryAddDownItem checks.
            for (var type = DownItemType.sock; type < DownItemType.any; type++)
            {
                if (type.ToString() == downItemType)
                {
                    return type;
                }
            }
        }

        return DownItemType.any;
    }

    private void ReadBags()
    {
        // A targetOutputs array longer than FIELD_SIZE would run past Bags and throw
        // IndexOutOfRangeException.
        for (var i = 0; i < _level.targetOutputs.Length; i++)
        {
            Bags[i] = _level.targetOutputs[i];
        }
    }
}
