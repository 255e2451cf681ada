using System;
using System.Collections.Generic;
using JsonObject;

namespace LevelLoading
{
    /// <summary>
    /// One level as sent by the server: size, moves, star scores, goals, the board cells, the
    /// colour weights, the generators, the drops, the bag columns and the spinners.
    /// </summary>
    [Serializable]
    public class Level
    {
        const string COLS_KEY = "cols";
        const string ROWS_KEY = "rows";
        const string MOVES_KEY = "moves";
        const string BRONZE_KEY = "bronze";
        const string SILVER_KEY = "silver";
        const string GOLD_KEY = "gold";
        const string TARGETS_KEY = "targets";
        const string ITEMS_KEY = "items";
        const string ROUNDED_HOLE_KEY = "roundedHole";
        const string FACTOR_KEY = "factor";
        const string GENERATORS_KEY = "generators";
        const string GENERATOR_TYPE_KEY = "type";
        const string DROPS_KEY = "drops";
        const string TARGET_OUTPUTS_KEY = "targetOutputs";
        const string SPINNERS_KEY = "spinners";

        public int cols;
        public int rows;
        public int moves;
        public int bronze;
        public int silver;
        public int gold;
        public Targets targets = new Targets();
        public LevelItem[][] items;
        public ColorFactor factor = new ColorFactor();

        public List<YetiGeneratorData> YetiGenerators = new List<YetiGeneratorData>();
        public List<BirdGeneratorData> BirdGenerators = new List<BirdGeneratorData>();
        public List<ElfGeneratorData> ElfGenerators = new List<ElfGeneratorData>();
        public List<PetardGeneratorData> PetardGenerators = new List<PetardGeneratorData>();
        public List<ElfGirlGeneratorData> ElfGirlGenerators = new List<ElfGirlGeneratorData>();
        public List<BirdNewGeneratorData> BirdNewGenerators = new List<BirdNewGeneratorData>();
        public List<TreasureGeneratorData> TreasureGenerators = new List<TreasureGeneratorData>();
        public List<BirdNewSplitGeneratorData> BirdNewSplitGenerators = new List<BirdNewSplitGeneratorData>();
        /// <summary>
        /// Stays inactive with its defaults unless the level has a "bird_new" generator.
        /// </summary>
        public BirdNewGeneratorBaseData BirdNewGeneratorBase = new BirdNewGeneratorBaseData();

        public Drops drops = new Drops();
        public bool[] targetOutputs;
        public List<SpinnerGroupData> Spinners = new List<SpinnerGroupData>();

        public void ReadFromJson(JSON jsonObject)
        {
            cols = jsonObject.ToInt(COLS_KEY);
            rows = jsonObject.ToInt(ROWS_KEY);
            moves = jsonObject.ToInt(MOVES_KEY);
            bronze = jsonObject.ToInt(BRONZE_KEY);
            silver = jsonObject.ToInt(SILVER_KEY);
            gold = jsonObject.ToInt(GOLD_KEY);

            // Targets are read before the cells, because a stone eater cell switches them to
            // unknown mode.
            targets.ReadFromJson(jsonObject.ToJSON(TARGETS_KEY));

            // The cells come row by row in one flat list of rows * cols entries. A null entry is a
            // hole; every other cell is part of the board, and "roundedHole" marks a rounded hole.
            JSON[] cellJsons = jsonObject.ToArray<JSON>(ITEMS_KEY);
            items = new LevelItem[rows][];
            for (int row = 0; row < rows; row++)
            {
                items[row] = new LevelItem[cols];
                for (int col = 0; col < cols; col++)
                {
                    items[row][col] = new LevelItem();
                    JSON cellJson = cellJsons[row * cols + col];
                    if (cellJson == null)
                    {
                        continue;
                    }
                    items[row][col].ReadFromJson(cellJson, () => targets.IsUnknownMode = true);
                    items[row][col].IsHole = false;
                    items[row][col].IsRoundedHole = cellJson.ToBoolean(ROUNDED_HOLE_KEY);
                }
            }

            factor.ReadFromJson(jsonObject.ToJSON(FACTOR_KEY));

            foreach (JSON generatorJson in jsonObject.ToArray<JSON>(GENERATORS_KEY))
            {
                ReadGenerator(generatorJson);
            }

            drops.ReadFromJson(jsonObject.ToJSON(DROPS_KEY));
            targetOutputs = jsonObject.ToArray<bool>(TARGET_OUTPUTS_KEY);

            foreach (JSON spinnerJson in jsonObject.ToArray<JSON>(SPINNERS_KEY))
            {
                Spinners.Add(new SpinnerGroupData(spinnerJson));
            }
        }

        /// <summary>
        /// The "type" key picks the list. A "bird_new" generator also carries the settings shared
        /// by all of them; an unknown type is skipped.
        /// </summary>
        void ReadGenerator(JSON generatorJson)
        {
            switch (generatorJson.ToString(GENERATOR_TYPE_KEY))
            {
                case "yeti":
                case "gremlin":
                    YetiGenerators.Add(new YetiGeneratorData(generatorJson));
                    break;
                case "bird":
                    BirdGenerators.Add(new BirdGeneratorData(generatorJson));
                    break;
                case "elf":
                    ElfGenerators.Add(new ElfGeneratorData(generatorJson));
                    break;
                case "petard":
                    PetardGenerators.Add(new PetardGeneratorData(generatorJson));
                    break;
                case "elf_girl":
                    ElfGirlGenerators.Add(new ElfGirlGeneratorData(generatorJson));
                    break;
                case "bird_new":
                    BirdNewGenerators.Add(new BirdNewGeneratorData(generatorJson));
                    BirdNewGeneratorBase = new BirdNewGeneratorBaseData(generatorJson);
                    break;
                case "treasure":
                    TreasureGenerators.Add(new TreasureGeneratorData(generatorJson));
                    break;
                case "bird_new_split":
                    BirdNewSplitGenerators.Add(new BirdNewSplitGeneratorData(generatorJson));
                    break;
            }
        }

        /// <summary>
        /// Weight of each colour for random tiles, read from the colour names, for example "red".
        /// </summary>
        [Serializable]
        public class ColorFactor
        {
            public List<ColorChance> Chances = new List<ColorChance>();

            public void ReadFromJson(JSON jsonObject)
            {
                for (ItemColor color = ItemColor.blue; color < ItemColor.any; color++)
                {
                    Chances.Add(new ColorChance { Color = color, Value = jsonObject.ToFloat(color.GetServerName()) });
                }
            }
        }

        [Serializable]
        public class ColorChance
        {
            public ItemColor Color;
            public float Value;
        }

        /// <summary>
        /// The five drops, each under its own key of the "drops" object.
        /// </summary>
        [Serializable]
        public class Drops
        {
            const string BAG_KEY = "bag";
            const string COOKIE_KEY = "cookie";
            const string PETARD_KEY = "petard";
            const string SPIRIT_KEY = "spirit";
            const string DIAMOND_KEY = "diamond";

            public FactorsDrop bag = new FactorsDrop();
            public FactorsDrop cookie = new FactorsDrop();
            public PetardDrop petard = new PetardDrop();
            public SpiritDrop spirit = new SpiritDrop();
            public BaseDrop diamond = new BaseDrop();

            public void ReadFromJson(JSON jsonObject)
            {
                bag.ReadFromJson(jsonObject.ToJSON(BAG_KEY));
                cookie.ReadFromJson(jsonObject.ToJSON(COOKIE_KEY));
                petard.ReadFromJson(jsonObject.ToJSON(PETARD_KEY));
                spirit.ReadFromJson(jsonObject.ToJSON(SPIRIT_KEY));
                diamond.ReadFromJson(jsonObject.ToJSON(DIAMOND_KEY));
            }
        }
    }
}
