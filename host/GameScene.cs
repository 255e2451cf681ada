// The Game scene: what its scene file holds for GameInstaller, and the item prefabs
// Items/<ItemType>Prefab with the item class and the Default*Component classes it looks up.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void BuildGame()
        {
            RegisterItemPrefabs();
            var root = new GameObject("Game");
            Transform views = root.transform;

            var gameView = Add<GameView>(views);
            gameView.BagsLine.Clear();
            for (int j = 0; j < 9; j++)
            {
                for (int i = 0; i < 9; i++)
                {
                    var cell = new GameObject("Cell_" + i + "_" + j);
                    cell.transform.SetParent(gameView.FieldParent);
                    cell.transform.localPosition = new ItemCoords(i, j).GetLocalPosition();
                    cell.transform.localScale = Vector3.zero;
                    gameView.Cells.Add(cell);
                }
                var bag = new GameObject("Bag_" + j);
                bag.transform.SetParent(gameView.BagsParent.transform);
                gameView.BagsLine.Add(bag);
            }

            Add<ItemsFactoryView>(views).ItemsParent.SetParent(gameView.FieldParent);
            Add<ItemsDestroyView>(views);
            var explosions = Add<ExplosionsFactoryView>(views);
            explosions.ItemTypes.AddRange(new[] { ItemType.Tile, ItemType.Bird, ItemType.Petard, ItemType.Box, ItemType.Ice, ItemType.Lock, ItemType.Cookie, ItemType.Sweet, ItemType.Diamond });
            explosions.ExplosionPrefab.AddComponent<ItemExplosion>();

            Add<LineExplosionFactory>(views);
            Add<SquareExplosionFactory>(views);
            Add<SuperLongFireballFactory>(views);
            Add<MechanicsView>(views);
            Add<BirdMechanicView>(views);
            Add<DownItemMechanicView>(views);
            Add<SnowMechanicView>(views);

            var taskView = Add<TaskView>(views);
            TaskNodes(taskView.TaskPanel, TaskShowPlace.Game);
            Add<TaskItemFactory>(views);
            Add<MovesView>(views);

            var bonusesView = Add<BonusesView>(views);
            foreach (BonusType type in new[] { BonusType.Single, BonusType.Line, BonusType.Mixer })
            {
                var node = new GameObject(type + "Bonus").transform;
                node.SetParent(bonusesView.BonusesGroup.transform);
                GameObject available = Child(node, "Available"), unavailable = Child(node, "Unavailable");
                bonusesView.BonusesData.Add(new BonusesView.BonusData
                {
                    BonusType = type,
                    SpriteName = "bonus_" + type,
                    DescriptionElement = (LangElement)Enum.Parse(typeof(LangElement), "Bonus_Description_" + BonusNames[(int)type]),
                    AvailableGroup = available,
                    UnavailableGroup = unavailable,
                    CountText = Add<TextMeshController>(available.transform),
                    UnavailableText = Add<TextMeshController>(unavailable.transform),
                });
            }
            // The selected bonus's picture and text show in place of the buttons.
            bonusesView.DescriptionSprite.transform.SetParent(bonusesView.DescriptionGroup.transform);
            bonusesView.DescriptionText.transform.SetParent(bonusesView.DescriptionGroup.transform);
            bonusesView.DescriptionGroup.SetActive(false);

            Add<MixFieldView>(views);
            Add<HintView>(views);
            Add<ScoreView>(views);
            ScoreDigits digits = Add<ScoreDigitsFactory>(views).Prefab;
            for (int i = 0; i < 6; i++)
                ((List<tk2dSprite>)Field(digits, "_digits").GetValue(digits)).Add(Add<tk2dSprite>(digits.transform));
            Add<MovesToScoreView>(views).WindRosePrefab.AddComponent<MovesToScoreWindrose>();
            var tutorials = Add<TutorialsView>(views);
            LevelTutorial(tutorials, 1, (TutorialStepType.MakeCombination, LangElement.Tutorial_Lvl___1_Match3, new[] { 2, 2, 3, 2 }));
            LevelTutorial(tutorials, 2,
                (TutorialStepType.MakeCombination, LangElement.Tutorial_Lvl___2_Match4_Text_1, new[] { 2, 0, 2, 1 }),
                (TutorialStepType.MakeCombination, LangElement.Tutorial_Lvl___2_Match4_Text_2, new[] { 2, 1, 2, 2 }));
            LevelTutorial(tutorials, 3,
                (TutorialStepType.ClickSingleBonusIcon, LangElement.Tutorial_Lvl___3_BonusSingle_1, new int[0]),
                (TutorialStepType.UseBonus, LangElement.Tutorial_Lvl___3_BonusSingle_2, new[] { 4, 3 }),
                (TutorialStepType.ClickLineBonusIcon, LangElement.Tutorial_Lvl___3_BonusLine_1, new int[0]),
                (TutorialStepType.UseBonus, LangElement.Tutorial_Lvl___3_BonusLine_2, new[] { 4, 2 }),
                (TutorialStepType.ClickMixerBonusIcon, LangElement.Tutorial_Lvl___3_BonusMix_1, new int[0]),
                (TutorialStepType.ClickNextButton, LangElement.Tutorial_Lvl___3_BonusMix_2, new int[0]));
            Add<PhrasesController>(views);
            Add<ParticlesController>(views);

            var installer = root.AddComponent<GameInstaller>();
            Set(installer, "_livesController", Add<LivesController>(views));
            Set(installer, "_coinsController", Add<CoinsController>(views));
            Add<tk2dUIManager>(views);
            Context(root, installer, false);
        }

        /// <summary>
        /// Sets a private serialized field to an object of the scene, in place of its blank.
        /// </summary>
        static FieldInfo Field(object target, string field)
        {
            return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
        }

        static void Set(object target, string field, Component value)
        {
            FieldInfo info = Field(target, field);
            UnityEngine.Object.DestroyImmediate(((Component)info.GetValue(target)).gameObject);
            info.SetValue(target, value);
        }

        static GameObject Child(Transform parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent);
            return child;
        }

        /// <summary>
        /// A level's tutorial prefab (its Number is the key plus one): a step each with its type, its
        /// message and the cells it hints (column, row pairs); a ClickNextButton step holds the next
        /// button.
        /// </summary>
        static void LevelTutorial(TutorialsView view, int number, params (TutorialStepType type, LangElement text, int[] cells)[] steps)
        {
            GameObject prefab = Child(view.transform, "Tutorial_" + number);
            var tutorial = prefab.AddComponent<Tutorial>();
            foreach (var data in steps)
            {
                var step = Add<TutorialStep>(prefab.transform);
                Field(step, "_stepType").SetValue(step, data.type);
                step.langElement = data.text;
                for (int i = 0; i < data.cells.Length; i += 2)
                    step.HintCoords.Add(new ItemCoords(data.cells[i], data.cells[i + 1]));
                Localized(Add<TextMeshController>(step.transform), step.langElement);
                if (data.type == TutorialStepType.ClickNextButton)
                {
                    // The next button, 400 below the field's first cell.
                    var next = Add<TutorialNextButton>(step.transform);
                    next.transform.localPosition = new Vector3(0f, -400f, -10f);
                    next.gameObject.AddComponent<BoxCollider>().size = new Vector3(200f, 80f, 1f);
                    TreeUIItem(next.gameObject.AddComponent<tk2dUIItem>(), next.gameObject, null, "OnClick");
                }
                step.gameObject.SetActive(false);
                tutorial.StepLocs.Add(new TutorialStepLocalization { Step = step });
            }
            prefab.SetActive(false);
            view.TutorialsData.Add(new TutorialsView.TutorialData { LevelType = LevelType.Normal, Number = number, Prefab = prefab });
        }

        /// <summary>
        /// A task panel's three target nodes, as the level panel and the task windows hold them.
        /// </summary>
        static void TaskNodes(TaskPanel panel, TaskShowPlace place)
        {
            panel.ShowPlace = place;
            for (int i = 0; i < 3; i++)
                panel.Nodes.Add(Add<TaskPanelNode>(panel.transform));
        }

        /// <summary>
        /// The Default*Component classes each item class looks up on its own object.
        /// </summary>
        static readonly Dictionary<ItemType, Type[]> ItemComponents = new Dictionary<ItemType, Type[]>
        {
            { ItemType.Tile, new[] { typeof(DefaultColorComponent), typeof(DefaultHintComponent), typeof(DefaultMoveComponent), typeof(DefaultSelectComponent), typeof(DefaultSuperComponent), typeof(DefaultTargetComponent) } },
            { ItemType.Bird, new[] { typeof(DefaultColorComponent), typeof(DefaultHintComponent), typeof(DefaultMoveComponent), typeof(DefaultSelectComponent), typeof(DefaultTargetComponent) } },
            { ItemType.Petard, new[] { typeof(DefaultColorComponent), typeof(DefaultHintComponent), typeof(DefaultMoveComponent), typeof(DefaultSelectComponent), typeof(DefaultTargetComponent) } },
            { ItemType.Diamond, new[] { typeof(DefaultHintComponent), typeof(DefaultIdleComponent), typeof(DefaultMoveComponent), typeof(DefaultSelectComponent), typeof(DefaultTargetComponent) } },
            { ItemType.Cookie, new[] { typeof(DefaultHintComponent), typeof(DefaultMoveComponent), typeof(DefaultSelectComponent), typeof(DefaultTargetComponent) } },
            { ItemType.DownItem, new[] { typeof(DefaultHintComponent), typeof(DefaultMoveComponent), typeof(DefaultSelectComponent) } },
            { ItemType.Spirit, new[] { typeof(DefaultColorComponent), typeof(DefaultMoveComponent) } },
            { ItemType.ElfGirl, new[] { typeof(DefaultColorComponent), typeof(DefaultTargetComponent) } },
            { ItemType.Yeti, new[] { typeof(DefaultIdleComponent), typeof(DefaultTargetComponent) } },
        };

        static readonly Type[] TargetOnly = { typeof(DefaultTargetComponent) };
        static readonly ItemType[] Targeted = { ItemType.Lock, ItemType.Blizzard, ItemType.Garland, ItemType.Box, ItemType.Sweet, ItemType.Wreath, ItemType.Snow, ItemType.Elf };

        /// <summary>
        /// Items/<ItemType>Prefab: the item class named after the type, and its components.
        /// </summary>
        static void RegisterItemPrefabs()
        {
            Assembly game = typeof(BaseItem).Assembly;
            for (ItemType type = 0; type < ItemType.count; type++)
            {
                Type item = game.GetType(type.ToString()) ?? game.GetType("Game." + type);
                if (item == null)
                    continue;
                Type[] components;
                if (!ItemComponents.TryGetValue(type, out components))
                    components = Array.IndexOf(Targeted, type) >= 0 ? TargetOnly : new Type[0];
                var all = new List<Type> { item };
                all.AddRange(components);
                UnityEngine.Resources.Prefabs["Items/" + type + "Prefab"] = all.ToArray();
            }
            UnityEngine.Resources.Prefabs["Items/StoneEaterControllerPrefab"] = new[] { typeof(StoneEaterController) };
        }

        /// <summary>
        /// A new entry, with its key, in a serialized list of an item's private data class.
        /// </summary>
        static object AddEntry(Component target, string list, string key, object value)
        {
            var entries = (System.Collections.IList)Field(target, list).GetValue(target);
            object entry = Activator.CreateInstance(entries.GetType().GetGenericArguments()[0]);
            entry.GetType().GetField(key).SetValue(entry, value);
            entries.Add(entry);
            return entry;
        }

        /// <summary>
        /// An item prefab's own type, and a super tile's graphics and effect object for each super type.
        /// </summary>
        static void AddItemPrefabValues(GameObject prefab)
        {
            var stoneEater = prefab.GetComponent<StoneEaterController>();
            if (stoneEater != null)
            {
                // The cloud's target node lies deeper than the blanks reach.
                var cloud = (StoneEaterCloud)Field(stoneEater, "_cloud").GetValue(stoneEater);
                Field(cloud, "_taskNode").SetValue(cloud, Add<TaskPanelNode>(cloud.transform));
            }
            var item = prefab.GetComponent<BaseItem>();
            if (item == null)
                return;
            item.ItemType = (ItemType)Enum.Parse(typeof(ItemType), item.GetType().Name);
            if (item is Spirit)
                foreach (ItemColor color in Enum.GetValues(typeof(ItemColor)))
                    AddEntry(item, "_animationsData", "Color", color);
            if (item is Treasure)
                foreach (TreasureGenerator.TreasureType type in Enum.GetValues(typeof(TreasureGenerator.TreasureType)))
                {
                    object image = AddEntry(item, "_imagesData", "TreasureType", type);
                    image.GetType().GetField("SpriteName").SetValue(image, "Treasure_" + (int)type);
                }
            var super = prefab.GetComponent<DefaultSuperComponent>();
            if (super == null)
                return;
            var data = (List<DefaultSuperComponent.AnimationData>)Field(super, "_animationsData").GetValue(super);
            foreach (SuperType type in Enum.GetValues(typeof(SuperType)))
            {
                GameObject effect = type == SuperType.Simple ? null : Child(prefab.transform, type + "Effect");
                if (effect != null)
                    effect.SetActive(false);
                data.Add(new DefaultSuperComponent.AnimationData { SuperType = type, EffectObject = effect, IsAnimator = type == SuperType.SuperLong });
            }
        }
    }
}
