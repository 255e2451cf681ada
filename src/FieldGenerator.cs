/*
 * Builds the playing field for the current level when the dependency container initializes it, and
 * tears down its generators on dispose. Initialize subscribes the field-parent handler, then
 * GenerateField loads the level data from the game scene parameters and runs a fixed pipeline.
 * That pipeline centres the field, builds cumulative colour intervals, resolves random tile
 * colours and places items into the FieldRepository layers. It then creates generators, generator
 * bases, drop generators, bags and spinners. Finally it rerolls random tile colours until a move
 * exists and no match is already on the board. _levelData, _chances and _maxRange are shared
 * across these steps and with GetRandomizedColor, so the step order matters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using Zenject;

public class FieldGenerator : IInitializable, IDisposable
{
    /// <summary>
    /// Exposes the view's bag objects directly; SetupBags activates, hides and repositions them by
    /// the same index as the level's Bags flags.
    /// </summary>
    public List<GameObject> Bags => _view.BagsLine;
    /// <summary>
    /// Null until Initialize has run GenerateField; its dX and dY are filled in by
    /// CalculateFieldPositionOffsets.
    /// </summary>
    public LevelFieldData LevelData => _levelData;

    /// <summary>
    /// Upper end of the cumulative chance scale built by CalculateChances, equal to the sum of all
    /// positive chances.
    /// </summary>
    private float _maxRange;
    private LevelFieldData _levelData;
    /// <summary>
    /// Per-colour interval on the chance scale, filled once; Dictionary.Add would throw on a key
    /// that is already present if CalculateChances ran again on the same instance.
    /// </summary>
    private readonly Dictionary<ItemColor, ChanceData> _chances = new Dictionary<ItemColor, ChanceData>();

    private readonly GameView _view;
    private readonly ILevelLoadingController _levelLoadingController;
    private readonly SceneParamsRepository _sceneParamsRepository;
    private readonly IInstantiator _instantiator;
    private readonly FieldRepository _fieldRepository;
    private readonly IItemsFactory _itemsFactory;
    private readonly IMovesFinder _movesFinder;
    private readonly ICombinationsController _combinationsController;

    public FieldGenerator(
        GameView view,
        ILevelLoadingController levelLoadingController,
        SceneParamsRepository sceneParamsRepository,
        IInstantiator instantiator,
        FieldRepository fieldRepository,
        IItemsFactory itemsFactory,
        IMovesFinder movesFinder,
        ICombinationsController combinationsController
        )
    {
        _view = view;
        _levelLoadingController = levelLoadingController;
        _sceneParamsRepository = sceneParamsRepository;
        _instantiator = instantiator;
        _fieldRepository = fieldRepository;
        _itemsFactory = itemsFactory;
        _movesFinder = movesFinder;
        _combinationsController = combinationsController;
    }

    /// <summary>
    /// Zenject calls this once after construction.
    /// </summary>
    public void Initialize()
    {
        // The subscription comes before GenerateField because CalculateFieldPositionOffsets
        // publishes FieldParentMoved during generation; subscribing afterwards would miss that
        // event.
        EventSubscriptions.Add<EventHandlers.GameEventHandlers.FieldParentMovesHandler>();

        GenerateField();
    }

    /// <summary>
    /// Unsubscribes the handler and disposes the generator of each cell that has one, plus every
    /// drop generator held by the repository.
    /// </summary>
    public void Dispose()
    {
        EventSubscriptions.Remove<EventHandlers.GameEventHandlers.FieldParentMovesHandler>();

        Cell[,] cells = _fieldRepository.Cells;
        int rows = cells.GetLength(0); //count of rows
        int columns = cells.GetLength(1); // count of columns

        Cell cell;
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < columns; j++)
            {
                cell = cells[i, j];

                // Only cells given a generator by CreateGenerators have one; the rest are skipped.
                if (cell.Generator != null)
                {
                    cell.Generator.Dispose();
                }
            }
        }

        // Drop generators live in a repository list rather than on cells, so they are disposed
        // separately.
        _fieldRepository.DropGenerators.ForEach(x => x.Dispose());
    }

    /// <summary>
    /// Picks a colour by weight: draws a float on [0, _maxRange] and returns the first colour whose
    /// half-open interval contains it. With chances red 2 and green 3, red covers [0,2) and green
    /// [2,5); a draw of 3.1 gives green.
    /// </summary>
    public ItemColor GetRandomizedColor()
    {
        float value = Random.Range(0, _maxRange);

        foreach (KeyValuePair<ItemColor, ChanceData> data in _chances)
        {
            // Zero-chance colours keep MinValue and MaxValue at 0, so value < 0 fails and they are
            // never picked.
            if (data.Value.MaxValue >= 0 && data.Value.MinValue >= 0 && value >= data.Value.MinValue &&
                value < data.Value.MaxValue)
            {
                return data.Key;
            }
        }

        // Reached when no interval matches, for example when every chance is zero so _maxRange and
        // the draw are both 0, or when the draw lands exactly on _maxRange, which Unity's float
        // Random.Range can return.
        return ItemColor.blue;
    }

    /// <summary>
    /// Runs the whole build once. Chances must exist before InitializeRandomColors, colours must be
    /// fixed in the level data before CreateItems builds tiles from it, and cells must hold their
    /// items before generators and the move check use them; the move-and-match check runs last so
    /// it sees the finished board.
    /// </summary>
    private void GenerateField()
    {
        var gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
        // The level is chosen by season, level number and level type from the parameters stored
        // for the game scene.
        _levelData = _levelLoadingController.GetLevelFieldData(gameParams.Season, gameParams.Level, gameParams.LevelType);
        CalculateFieldPositionOffsets();
        CalculateChances();
        InitializeRandomColors();
        CreateItems();

        CreateGenerators();
        CreateGeneratorsBase();
        CreateDropGenerators();
        SetupBags();
        CreateSpinners();
        SetupFieldForPossibleMovesAndMatches();
    }

    /// <summary>
    /// Centres a level smaller than the FIELD_SIZE grid by half the unused space: a level two
    /// columns narrower than FIELD_SIZE gets a dX of one CELL_SIZE.
    /// </summary>
    private void CalculateFieldPositionOffsets()
    {
        _levelData.dX = (Constants.FIELD_SIZE - _levelData.Columns) * Constants.CELL_SIZE / 2;
        _levelData.dY = (Constants.FIELD_SIZE - _levelData.Rows) * Constants.CELL_SIZE / 2;

        //Field position difference due to uneven cells number
        _view.FieldParent.transform.localPosition += new Vector3(_levelData.dX, -_levelData.dY, 0);

        // Y is negated because a positive dY moves the field down; the same offset the transform
        // received is published as FieldParentMoved.
        EventPublisher.Publish(new Events.GameEvents.FieldParentMoved(_levelData.dX, -_levelData.dY));
    }

    /// <summary>
    /// Rerolls random tile colours until the board has at least one possible move and no ready-made
    /// combination, stopping after FIELD_GENERATION_MIXES rerolls.
    /// </summary>
    private void SetupFieldForPossibleMovesAndMatches()
    {
        bool isRandomizeRequired = false;
        int repetition = 0;

        do
        {
            // The counter is checked right after a reroll, so the last reroll is kept without
            // being tested: with a limit of 3 the loop rerolls three times and exits straight
            // after the third.
            if (isRandomizeRequired)
            {
                RandomizeField();
                isRandomizeRequired = false;

                repetition++;
                if (repetition >= Constants.FIELD_GENERATION_MIXES)
                {
                    break;
                }
            }

            // A null move means no swap is available, so the board has to be rerolled.
            var possibleMove = _movesFinder.GetFirstPossibleMove();
            if (possibleMove == null)
            {
                isRandomizeRequired = true;
            }

            // Combinations are only searched for when a move exists, since otherwise a reroll is
            // already due.
            if (!isRandomizeRequired)
            {
                var combinations = _combinationsController.FindCombinations();
                // A non-empty result means matches are already on the board before the player
                // acts, so those boards are rerolled too.
                if (!combinations.IsEmpty())
                {
                    isRandomizeRequired = true;
                }
            }
        } while (isRandomizeRequired == true);

        Debug.Log($"Field randomizing count - {repetition}/{1000}");
    }

    /// <summary>
    /// Lays the chances end to end in enumeration order: blue 1, red 0, green 2 give blue [0,1),
    /// red left at 0 to 0, green [1,3) and _maxRange 3.
    /// </summary>
    private void CalculateChances()
    {
        _maxRange = 0f;
        foreach (KeyValuePair<ItemColor, float> item in _levelData.Chances)
        {
            ChanceData chanceData = new ChanceData();
            chanceData.Chance = item.Value;
            // Non-positive chances get no interval and do not advance _maxRange.
            if (chanceData.Chance > 0)
            {
                chanceData.MinValue = _maxRange;
                chanceData.MaxValue = _maxRange + chanceData.Chance;
                _maxRange = chanceData.MaxValue;
            }

            _chances.Add(item.Key, chanceData);
        }
    }

    /// <summary>
    /// Resolves random-colour tiles in the level data itself, so CreateItems later builds them with
    /// a concrete colour; only Tile entries are touched and other types fall through the switch.
    /// </summary>
    private void InitializeRandomColors()
    {
        for (int i = 0; i < Constants.FIELD_SIZE; i++)
        {
            for (int j = 0; j < Constants.FIELD_SIZE; j++)
            {
                foreach (KeyValuePair<ItemType, BaseItemData> pair in _levelData.MainField[i, j])
                {
                    switch (pair.Key)
                    {
                        case ItemType.Tile:
                            TileData itemData = pair.Value as TileData;
                            if (itemData.IsRandomColor)
                            {
                                itemData.Color = GetRandomizedColor();
                            }
                            break;
                    }
                }
            }
        }
    }


    /// <summary>
    /// The reroll used by the move check: unlike InitializeRandomColors it works on the live cells,
    /// updating both the TileData colour and the tile's shown colour, while fixed-colour tiles and
    /// non-tile items keep their state.
    /// </summary>
    private void RandomizeField()
    {
        Cell[,] cells = _fieldRepository.Cells;
        int rows = cells.GetLength(0);
        int columns = cells.GetLength(1);

        Cell cell;
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < columns; j++)
            {
                cell = cells[i, j];
                // Cells without an item have nothing to reroll.
                if (cell.Item != null)
                {
                    switch (cell.Item.ItemType)
                    {
                        case ItemType.Tile:
                            Tile tile = cell.Item as Tile;
                            var tileData = tile.TileData;

                            if (tileData.IsRandomColor)
                            {
                                tileData.Color = GetRandomizedColor();
                                tile.SetColor(tileData.Color);
                            }
                            break;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Creates one drop generator per configured type, skipping types whose Period is zero or
    /// negative.
    /// </summary>
    private void CreateDropGenerators()
    {
        foreach (KeyValuePair<DropGeneratorType, BaseLevelDropData> item in _levelData.DropGeneratorsData)
        {
            if (item.Value.Period <= 0) continue;

            switch (item.Key)
            {
                case DropGeneratorType.DownItem:
                    _fieldRepository.DropGenerators.Add(_instantiator.Instantiate<DownItemDropGenerator>());
                    break;
                case DropGeneratorType.Diamond:
                    _fieldRepository.DropGenerators.Add(_instantiator.Instantiate<DiamondDropGenerator>());
                    break;
                case DropGeneratorType.Petard:
                    _fieldRepository.DropGenerators.Add(_instantiator.Instantiate<PetardDropGenerator>());
                    break;
                case DropGeneratorType.Cookie:
                    _fieldRepository.DropGenerators.Add(_instantiator.Instantiate<CookieDropGenerator>());
                    break;
                case DropGeneratorType.Spirit:
                    _fieldRepository.DropGenerators.Add(_instantiator.Instantiate<SpiritDropGenerator>());
                    break;
                default:
                    Debug.LogError("No implementation for " + item.Key);
                    break;
            }

            // The generator just created is the last in the list, so it is picked up by index and
            // initialized with this type's data.
            _fieldRepository.DropGenerators[_fieldRepository.DropGenerators.Count - 1].Initialize(item.Value);
        }
    }

    /// <summary>
    /// Creates one generator base per configured generator type, initializes it with that type's
    /// data and stores it in the repository; BirdNew is the only type with a case here.
    /// </summary>
    private void CreateGeneratorsBase()
    {
        foreach (KeyValuePair<GeneratorType, BaseGeneratorBaseData> item in _levelData.GeneratorsBaseData)
        {
            BaseGeneratorBase generatorBase = null;

            switch (item.Key)
            {
                case GeneratorType.BirdNew:
                    generatorBase = _instantiator.Instantiate<BirdNewGeneratorBase>();
                    break;
                default:
                    Debug.LogError("No implementation for " + item.Key);
                    break;
            }

            generatorBase.Initialize(item.Value);
            _fieldRepository.GeneratorBases.Add(generatorBase);
        }
    }

    /// <summary>
    /// Attaches a generator to each cell listed for each generator type, resolving the cell from
    /// the data's Coords and initializing the generator with that same data; a cell listed twice
    /// ends up holding the later generator.
    /// </summary>
    private void CreateGenerators()
    {
        foreach (KeyValuePair<GeneratorType, List<BaseGeneratorData>> item in _levelData.GeneratorsData)
        {
            foreach (BaseGeneratorData data in item.Value)
            {
                // GetCell reads the repository's grid, which CreateItems has filled by this point.
                Cell cell = _fieldRepository.GetCell(data.Coords);
                switch (item.Key)
                {
                    case GeneratorType.Bird:
                        cell.Generator = _instantiator.Instantiate<BirdGenerator>();
                        break;
                    case GeneratorType.Elf:
                        cell.Generator = _instantiator.Instantiate<ElfGenerator>();
                        break;
                    case GeneratorType.Yeti:
                        cell.Generator = _instantiator.Instantiate<YetiGenerator>();
                        break;
                    case GeneratorType.Petard:
                        cell.Generator = _instantiator.Instantiate<PetardGenerator>();
                        break;
                    case GeneratorType.ElfGirl:
                        cell.Generator = _instantiator.Instantiate<ElfGirlGenerator>();
                        break;
                    case GeneratorType.BirdNew:
                        cell.Generator = _instantiator.Instantiate<BirdNewGenerator>();
                        break;
                    case GeneratorType.Treasure:
                        cell.Generator = _instantiator.Instantiate<TreasureGenerator>();
                        break;
                    case GeneratorType.BirdNewSplit:
                        cell.Generator = _instantiator.Instantiate<BirdNewSplitGenerator>();
                        break;
                    default:
                        Debug.LogError("No implementation for " + item.Key);
                        break;
                }

                cell.Generator.Initialize(data);
            }
        }
    }

    /// <summary>
    /// Walks every grid position and builds each item listed there through the items factory,
    /// putting it in the repository as an item, blocker or substrate depending on its type. Every
    /// part of the cell is then set to zero scale.
    /// </summary>
    private void CreateItems()
    {
        for (int i = 0; i < Constants.FIELD_SIZE; i++)
        {
            for (int j = 0; j < Constants.FIELD_SIZE; j++)
            {
                foreach (KeyValuePair<ItemType, BaseItemData> pair in _levelData.MainField[i, j])
                {
                    ItemCoords coord = new ItemCoords(i, j);
                    switch (pair.Key)
                    {
                        case ItemType.Hole:
                            // Background cell views are a flat list indexed j * FIELD_SIZE + i, so
                            // position (2, 1) maps to FIELD_SIZE + 2; a hole hides its background
                            // cell.
                            _view.Cells[j * Constants.FIELD_SIZE + i].SetActive(false);
                            Hole holeItem = _itemsFactory.GetItem(ItemType.Hole, pair.Value, coord, ItemInitializationType.AtStart) as Hole;
                            _fieldRepository.AddAsItem(holeItem, coord);
                            break;
                        case ItemType.RoundedHole:
                            _view.Cells[j * Constants.FIELD_SIZE + i].SetActive(false);
                            RoundedHole roundedHoleItem = _itemsFactory.GetItem(ItemType.RoundedHole, pair.Value, coord, ItemInitializationType.AtStart) as RoundedHole;
                            _fieldRepository.AddAsItem(roundedHoleItem, coord);
                            break;
                        case ItemType.Empty: //nothing to do
                            break;
                        case ItemType.Tile:
                            Tile tileItem = _itemsFactory.GetItem(ItemType.Tile, pair.Value, coord, ItemInitializationType.AtStart) as Tile;
                            _fieldRepository.AddAsItem(tileItem, coord);
                            break;
                        case ItemType.Yeti:
                            Yeti yetiItem = _itemsFactory.GetItem(ItemType.Yeti, pair.Value, coord, ItemInitializationType.AtStart) as Yeti;
                            _fieldRepository.AddAsBlocker(yetiItem, coord);
                            break;
                        case ItemType.Box:
                            Box boxItem = _itemsFactory.GetItem(ItemType.Box, pair.Value, coord, ItemInitializationType.AtStart) as Box;
                            _fieldRepository.AddAsBlocker(boxItem, coord);
                            break;
                        case ItemType.Ice:
                            Ice iceItem = _itemsFactory.GetItem(ItemType.Ice, pair.Value, coord, ItemInitializationType.AtStart) as Ice;
                            _fieldRepository.AddAsSubstrate(iceItem, coord);
                            break;
                        case ItemType.Bird:
                            Bird birdItem = _itemsFactory.GetItem(ItemType.Bird, pair.Value, coord, ItemInitializationType.AtStart) as Bird;
                            _fieldRepository.AddAsItem(birdItem, coord);
                            break;
                        case ItemType.DownItem:
                            DownItem downItem = _itemsFactory.GetItem(ItemType.DownItem, pair.Value, coord, ItemInitializationType.AtStart) as DownItem;
                            _fieldRepository.AddAsItem(downItem, coord);
                            break;
                        case ItemType.Elf:
                            Elf elfItem = _itemsFactory.GetItem(ItemType.Elf, pair.Value, coord, ItemInitializationType.AtStart) as Elf;
                            _fieldRepository.AddAsItem(elfItem, coord);
                            break;
                        case ItemType.Diamond:
                            Diamond diamondItem = _itemsFactory.GetItem(ItemType.Diamond, pair.Value, coord, ItemInitializationType.AtStart) as Diamond;
                            _fieldRepository.AddAsItem(diamondItem, coord);
                            break;
                        case ItemType.YetiLair:
                            YetiLair lairItem = _itemsFactory.GetItem(ItemType.YetiLair, pair.Value, coord, ItemInitializationType.AtStart) as YetiLair;
                            _fieldRepository.AddAsItem(lairItem, coord);
                            break;
                        case ItemType.Petard:
                            Petard petardItem = _itemsFactory.GetItem(ItemType.Petard, pair.Value, coord, ItemInitializationType.AtStart) as Petard;
                            _fieldRepository.AddAsItem(petardItem, coord);
                            break;
                        case ItemType.Lock:
                            Lock lockItem = _itemsFactory.GetItem(ItemType.Lock, pair.Value, coord, ItemInitializationType.AtStart) as Lock;
                            _fieldRepository.AddAsBlocker(lockItem, coord);
                            break;
                        case ItemType.Spirit:
                            Spirit spiritItem = _itemsFactory.GetItem(ItemType.Spirit, pair.Value, coord, ItemInitializationType.AtStart) as Spirit;
                            _fieldRepository.AddAsItem(spiritItem, coord);
                            break;
                        case ItemType.Cookie:
                            Cookie cookieItem = _itemsFactory.GetItem(ItemType.Cookie, pair.Value, coord, ItemInitializationType.AtStart) as Cookie;
                            _fieldRepository.AddAsItem(cookieItem, coord);
                            break;
                        case ItemType.Snow:
                            Snow snowItem = _itemsFactory.GetItem(ItemType.Snow, pair.Value, coord, ItemInitializationType.AtStart) as Snow;
                            _fieldRepository.AddAsBlocker(snowItem, coord);
                            break;
                        case ItemType.Sweet:
                            Sweet sweetItem = _itemsFactory.GetItem(ItemType.Sweet, pair.Value, coord, ItemInitializationType.AtStart) as Sweet;
                            _fieldRepository.AddAsItem(sweetItem, coord);
                            break;
                        case ItemType.ElfGirl:
                            ElfGirl elfGirlItem = _itemsFactory.GetItem(ItemType.ElfGirl, pair.Value, coord, ItemInitializationType.AtStart) as ElfGirl;
                            _fieldRepository.AddAsItem(elfGirlItem, coord);
                            break;
                        case ItemType.Wreath:
                            WreathController controller = new WreathController();

                            List<ItemCoords> coords = new List<ItemCoords>()
                            {
                                coord,
                                new ItemCoords(coord.I + 1, coord.J),
                                new ItemCoords(coord.I, coord.J + 1),
                                new ItemCoords(coord.I + 1, coord.J + 1)
                            };

                            for (int count = 0; count < coords.Count; count++)
                            {
                                Wreath wreath = _itemsFactory.GetItem(ItemType.Wreath, pair.Value, coords[count], ItemInitializationType.AtStart) as Wreath;
                                wreath.Initialize(count / 2 == 0, count % 2 == 0, controller);
                                _fieldRepository.AddAsBlocker(wreath, coords[count]);
                            }
                            break;
                        case ItemType.Garland:
                            Game.Garland garlandItem = _itemsFactory.GetItem(ItemType.Garland, pair.Value, coord, ItemInitializationType.AtStart) as Game.Garland;
                            _fieldRepository.AddAsItem(garlandItem, coord);
                            break;
                        case ItemType.Blizzard:
                            Game.Blizzard blizzardItem = _itemsFactory.GetItem(ItemType.Blizzard, pair.Value, coord, ItemInitializationType.AtStart) as Game.Blizzard;
                            _fieldRepository.AddAsBlocker(blizzardItem, coord);
                            break;
                        case ItemType.StoneEater:
                            // A stone eater puts a simple blue tile as the item on its anchor
                            // cell, then covers the same 2x2 block as a wreath with four
                            // StoneEater blockers.
                            Tile coverTileItem = _itemsFactory.GetItem(ItemType.Tile, new TileData(ItemColor.blue, SuperType.Simple), coord, ItemInitializationType.AtStart) as Tile;
                            _fieldRepository.AddAsItem(coverTileItem, coord);

                            List<ItemCoords> stoneCoords = new List<ItemCoords>()
                            {
                                coord,
                                new ItemCoords(coord.I + 1, coord.J),
                                new ItemCoords(coord.I, coord.J + 1),
                                new ItemCoords(coord.I + 1, coord.J + 1)
                            };

                            for (int count = 0; count < stoneCoords.Count; count++)
                            {
                                StoneEater stone = _itemsFactory.GetItem(ItemType.StoneEater, pair.Value, stoneCoords[count], ItemInitializationType.AtStart) as StoneEater;
                                _fieldRepository.AddAsBlocker(stone, stoneCoords[count]);
                            }
                            break;
                        case ItemType.Treasure:
                            // Treasure is built with AtRuntime, unlike every other item here,
                            // which uses AtStart.
                            Treasure treasureItem = _itemsFactory.GetItem(ItemType.Treasure, pair.Value, coord, ItemInitializationType.AtRuntime) as Treasure;
                            _fieldRepository.AddAsSubstrate(treasureItem, coord);
                            break;
                        case ItemType.Wall:
                            Wall wall = _itemsFactory.GetItem(ItemType.Wall, pair.Value, coord, ItemInitializationType.AtStart) as Wall;
                            _fieldRepository.AddAsBlocker(wall, coord);
                            break;
                        case ItemType.SpinnerCell:
                            SpinnerCell spinnerCell = _itemsFactory.GetItem(ItemType.SpinnerCell, pair.Value, coord, ItemInitializationType.AtStart) as SpinnerCell;
                            _fieldRepository.AddAsSubstrate(spinnerCell, coord);
                            break;
                        case ItemType.Skull:
                            Skull skull = (Skull)_itemsFactory.GetItem(ItemType.Skull, pair.Value, coord, ItemInitializationType.AtStart);
                            _fieldRepository.AddAsBlocker(skull, coord);
                            break;
                        default:
                            Debug.LogError("No implementation for " + pair.Key);
                            break;
                    }
                }

                // Background cell, item, substrates and blockers all start at zero scale, so the
                // built field is invisible at this point.
                _view.Cells[j * Constants.FIELD_SIZE + i].transform.localScale = Vector3.zero;
                if (_fieldRepository.Cells[i, j].Item != null)
                {
                    _fieldRepository.Cells[i, j].Item.transform.localScale = Vector3.zero;
                }

                foreach (KeyValuePair<ItemType, BaseItem> substrate in _fieldRepository.Cells[i, j].Substrate)
                {
                    substrate.Value.transform.localScale = Vector3.zero;
                }

                foreach (KeyValuePair<ItemType, BaseItem> blocker in _fieldRepository.Cells[i, j].Blockers)
                {
                    blocker.Value.transform.localScale = Vector3.zero;
                }

                // The bags also start at zero scale.
                foreach (GameObject bag in _view.BagsLine)
                {
                    bag.transform.localScale = Vector3.zero;
                }
            }
        }
    }

    /// <summary>
    /// Shows the bag row only when the task targets DownItem. Each flagged bag is lifted above
    /// trailing hole cells: the scan runs over its line from index 8 down, and each Hole or
    /// RoundedHole raises the bag one CELL_SIZE until a non-hole cell ends the scan.
    /// </summary>
    private void SetupBags()
    {
        if (!_levelData.Task.ContainsTarget(TaskType.DownItem))
        {
            _view.BagsParent.SetActive(false);
            return;
        }

        _view.BagsParent.SetActive(true);
        for (int i = 0; i < _levelData.Bags.Length; i++)
        {
            if (_levelData.Bags[i])
            {
                _view.BagsLine[i].SetActive(true);
                for (int j = 8; j >= 0; j--)
                {
                    if (_levelData.Contains(i, j, new List<ItemType> { ItemType.Hole, ItemType.RoundedHole }))
                    {
                        // Reaching index 0 still on holes means the whole line is holes, so the
                        // bag is hidden; a line with holes only at 8 and 7 just lifts its bag by
                        // two cells.
                        if (j == 0)
                        {
                            _view.BagsLine[i].SetActive(false);
                        }
                        else
                        {
                            _view.BagsLine[i].transform.localPosition += new Vector3(0, Constants.CELL_SIZE, 0);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                // Bags not flagged in the level data stay hidden.
                _view.BagsLine[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Wraps each spinner group from the level data in a SpinnerGroup and stores it in the
    /// repository.
    /// </summary>
    public void CreateSpinners()
    {
        foreach (SpinnerGroupData item in _levelData.Spinners)
        {
            _fieldRepository.Spinners.Add(new SpinnerGroup(item));
        }
    }

    /// <summary>
    /// One colour's slice of the chance scale from CalculateChances: [MinValue, MaxValue) of width
    /// Chance, with both bounds left at 0 when Chance is not positive.
    /// </summary>
    public class ChanceData
    {
        public float Chance;
        public float MinValue;
        public float MaxValue;
    }
}
