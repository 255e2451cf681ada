/*
 * Runs MechanicsController's turn against a small board built in code, not a scene. Start binds
 * the event bus, field, item factory, a do-nothing destroy controller, the views and the test's
 * chosen mechanics, then resolves the controller, field and factory. Put places items straight
 * into the field. Turn resets the mechanics and runs one execution as a coroutine for two seconds
 * of engine time. Each test then asserts on the field, the Ran record or the controller's
 * completion state, so Start must come before Put or Turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LevelLoading;
using UnityEngine;
using Xunit;
using Zenject;

namespace Game.Tests
{
    /// <summary>
    /// The turn's mechanics without the Game scene: MechanicsController with real mechanics on a
    /// board model bound by a test installer.
    /// </summary>
    public class MechanicsTests : TestWorld, IDisposable
    {
        /// <summary>
        /// Static and shared by every Step instance, so a test must clear it first; its order is
        /// the order the controller ran the steps in.
        /// </summary>
        static readonly List<MechanicType> Ran = new List<MechanicType>();

        /// <summary>Records its run; as ElfGirl does after a collection, it leaves itself pending once.</summary>
        class Step : BaseMechanic
        {
            readonly MechanicType _type;
            public Step(MechanicType type) { _type = type; }
            public override MechanicType MechanicType => _type;
            public override IEnumerator Execute()
            {
                Ran.Add(_type);
                // Counts this type's entries after the Add. A Wall completes at once, while an
                // ElfGirl sees a count of 1 on its first run and stays incomplete, then a count of
                // 2 on its second run and completes.
                WasCompleted = _type != MechanicType.ElfGirl || Ran.Count(t => t == _type) > 1;
                yield break;
            }
        }

        /// <summary>
        /// Destroys nothing and always reports not destroying; the snow test uses only its
        /// OnItemDestroyed hook, which it invokes by hand to report a cleared snow.
        /// </summary>
        class DestroyController : IItemsDestroyController
        {
            public Action<BaseItem> OnItemDestroyed { get; set; }
            public bool IsDestroying => false;
            public IEnumerator Destroy(CombinationsContainer container, Action callback) { yield break; }
            public void ItemDamaged(BaseItem item, bool isDestroyed, float releaseDelay = 0f) { }
            public void DamageNode(DestroyNode node) { }
        }

        readonly DestroyController _destroyController = new DestroyController();
        MechanicsController _controller;
        MechanicsView _view;
        FieldRepository _field;
        IItemsFactory _items;

        void Start(Action<DiContainer> mechanics)
        {
            UserDataHolder.LoadOptions();
            UserDataHolder.Options.Sound = false;
            // Each prefab path maps to the components its built object gets; TilePrefab builds a
            // Hole, yet the hook below still names its item Tile.
            Resources.Prefabs["Items/SnowPrefab"] = new[] { typeof(Snow), typeof(DefaultTargetComponent) };
            Resources.Prefabs["Items/SpinnerCellPrefab"] = new[] { typeof(SpinnerCell) };
            Resources.Prefabs["Items/TilePrefab"] = new[] { typeof(Hole) };
            // Strips the 6-character "Items/" prefix and the 6-character "Prefab" suffix to get
            // the ItemType name: "Items/SnowPrefab" has length 16, so Substring(6, 4) gives
            // "Snow", and "Items/SpinnerCellPrefab" gives Substring(6, 11), "SpinnerCell".
            Resources.PrefabBuilt = (path, prefab) => prefab.GetComponent<BaseItem>().ItemType =
                (ItemType)Enum.Parse(typeof(ItemType), path.Substring(6, path.Length - 12));
            _view = new GameObject("Mechanics").AddComponent<MechanicsView>();
            DiContainer container = SceneCompositionRoot.Run(null, new Bindings(c =>
            {
                BindEventBus(c);
                c.Bind<ItemsPriority>().ToSingle();
                c.Bind<PositionHelper>().ToSingle();
                c.BindAllInterfacesToSingle<FieldRepository>();
                c.Bind<FieldRepository>().ToSingle();
                c.Bind<ItemsFactoryView>().ToSingleInstance(new GameObject("Items").AddComponent<ItemsFactoryView>());
                c.BindAllInterfacesToSingle<ItemsFactory>();
                c.Bind<IItemsDestroyController>().ToInstance(_destroyController);
                c.Bind<SnowMechanicView>().ToSingleInstance(new GameObject("Snow").AddComponent<SnowMechanicView>());
                c.Bind<MechanicsView>().ToSingleInstance(_view);
                // The test's IMechanic bindings go in before the controller is bound, in the order
                // the test lists them; the first test checks that run order does not follow this
                // order.
                mechanics(c);
                c.BindAllInterfacesToSingle<MechanicsController>();
            }));
            _controller = (MechanicsController)container.Resolve<IMechanicsController>();
            _field = container.Resolve<FieldRepository>();
            _items = container.Resolve<IItemsFactory>();
        }

        /// <summary>The item prefabs set here are the Game scene's own later; they are dropped again.</summary>
        public new void Dispose()
        {
            // Because the class lists IDisposable again, the interface maps to this hiding method
            // rather than TestWorld's, so these removals run before base.Dispose resets the engine
            // and deletes the prefs file.
            foreach (string type in new[] { "Snow", "SpinnerCell", "Tile" })
                Resources.Prefabs.Remove("Items/" + type + "Prefab");
            Resources.PrefabBuilt = null;
            base.Dispose();
        }

        int Turn()
        {
            int finished = 0;
            _controller.ResetMechanics();
            // Started on the view so the coroutine advances with engine frames; the callback
            // counts completions, so a return of 1 means the execution finished exactly once
            // within the two seconds.
            _view.StartCoroutine(_controller.ExecuteMechanics(() => finished++));
            Engine.RunFor(2);
            return finished;
        }

        BaseItem Put(ItemType type, int i, int j, bool blocker = false)
        {
            var coords = new ItemCoords(i, j);
            // Only snow gets item data; the other types are built with null data.
            BaseItem item = _items.GetItem(type, type == ItemType.Snow ? new SnowData() : null, coords, ItemInitializationType.AtStart);
            // Blockers, substrates and items are separate layers of a cell, so a snow blocker or a
            // spinner cell can share coordinates with a tile.
            if (blocker) _field.AddAsBlocker(item, coords);
            else if (type == ItemType.SpinnerCell) _field.AddAsSubstrate(item, coords);
            else _field.AddAsItem(item, coords);
            return item;
        }

        [Fact]
        public void PendingMechanicsRunInViewOrderAndEachKeepsItsOwnCompletion()
        {
            // Ran is static, so entries left by an earlier test would shift the expected sequence.
            Ran.Clear();
            Start(c =>
            {
                // Bound ElfGirl before Wall, yet Ran expects Wall first; the snow and spinner
                // mechanics are not Steps and never add to Ran.
                c.Bind<IMechanic>().ToInstance(new Step(MechanicType.ElfGirl));
                c.Bind<IMechanic>().ToInstance(new Step(MechanicType.Wall));
                c.Bind<IMechanic>().ToSingle<SnowMechanic>();
                c.Bind<IMechanic>().ToSingle<SpinnerMechanic>();
            });

            // One completion callback even though ElfGirl left itself pending, which
            // WasAllMechanicsCompleted then reports as false.
            Assert.Equal(1, Turn());
            Assert.Equal(new[] { MechanicType.Wall, MechanicType.ElfGirl }, Ran);
            Assert.False(_controller.WasAllMechanicsCompleted());

            // No ResetMechanics this time, so only the pending ElfGirl runs again and Wall is not
            // appended a second time.
            _view.StartCoroutine(_controller.ExecuteMechanics(() => { }));
            Engine.RunFor(1);
            Assert.Equal(new[] { MechanicType.Wall, MechanicType.ElfGirl, MechanicType.ElfGirl }, Ran);
            Assert.True(_controller.WasAllMechanicsCompleted());
        }

        [Fact]
        public void SnowSpreadsToOneNeighbourOnlyInATurnWithoutClearedSnow()
        {
            Start(c => c.Bind<IMechanic>().ToSingle<SnowMechanic>());
            // The snow will sit at (4, 4) with a tile under it and under each of its four
            // neighbours.
            foreach (var (i, j) in new[] { (4, 4), (3, 4), (5, 4), (4, 3), (4, 5) })
                Put(ItemType.Tile, i, j);
            BaseItem snow = Put(ItemType.Snow, 4, 4, true);

            Turn();
            // Two snows after one turn means exactly one neighbour got snow, and the test expects
            // it at (3, 4).
            Assert.Equal(2, _field.GetAllBlockers<Snow>(ItemType.Snow).Count);
            Assert.True(_field.GetCell(3, 4).Blockers.ContainsKey(ItemType.Snow));
            Assert.True(_controller.WasAllMechanicsCompleted());

            // Reports the original snow as destroyed; the do-nothing destroy controller leaves it
            // on the field, so the count stays 2 only if this turn does not spread.
            _destroyController.OnItemDestroyed(snow);
            Turn();
            Assert.Equal(2, _field.GetAllBlockers<Snow>(ItemType.Snow).Count);
        }

        [Fact]
        public void EachSpinnerTurnsOnlyItsOwnSquare()
        {
            Start(c => c.Bind<IMechanic>().ToSingle<SpinnerMechanic>());
            // One tile in the top-left cell of each 2 by 2 spinner square.
            Put(ItemType.Tile, 0, 0);
            Put(ItemType.Tile, 4, 4);
            foreach (var (i, j) in new[] { (0, 0), (1, 0), (0, 1), (1, 1), (4, 4), (5, 4), (4, 5), (5, 5) })
                Put(ItemType.SpinnerCell, i, j);
            // Both groups are added after Start has already initialized the controller, so the
            // Dispose and Initialize that follow re-run its setup with the spinners present.
            _field.Spinners.Add(new SpinnerGroup(new SpinnerGroupData(new JsonObject.JSON("{\"clockwise\":true,\"size\":2,\"col\":0,\"row\":0}"))));
            _field.Spinners.Add(new SpinnerGroup(new SpinnerGroupData(new JsonObject.JSON("{\"clockwise\":true,\"size\":2,\"col\":4,\"row\":4}"))));
            _controller.Dispose();
            _controller.Initialize();

            Turn();
            foreach (var (i, j) in new[] { (1, 0), (5, 4) })
            {
                // Each tile is expected one cell over and still inside its own square, (0, 0) to
                // (1, 0) and (4, 4) to (5, 4), with its transform at that cell's local position to
                // two decimals, so the turn must finish moving it within two seconds.
                Transform tile = _field.GetCell(i, j).Item.transform;
                Assert.Equal(new ItemCoords(i, j).GetLocalPosition().x, tile.localPosition.x, 2);
                Assert.Equal(new ItemCoords(i, j).GetLocalPosition().y, tile.localPosition.y, 2);
            }
            Assert.True(_controller.WasAllMechanicsCompleted());
        }

        /// <summary>
        /// Season 2 of the stand-in server's seasons file holds a level per mechanic; each reads
        /// through Level and LevelFieldData into the generators and drops it names.
        /// </summary>
        [Fact]
        public void MechanicLevelsReadIntoTheirGeneratorsAndDrops()
        {
            // The path climbs four directories from the test output folder to stubs/Server.
            var seasons = new JsonObject.JSON(System.IO.File.ReadAllText(System.IO.Path.Combine(
                AppContext.BaseDirectory, "../../../../stubs/Server/seasons.json"))).ToArray<JsonObject.JSON>("seasons");
            var season = new Season();
            season.ReadFromJson(seasons.First(s => s.ToInt("season") == 2));
            // Each level of the season is read into its own LevelFieldData, kept in level order,
            // so index 1 below is the season's second level.
            var fields = season.levels.Select(level => { var data = new LevelFieldData(); data.Read(level); return data; }).ToList();

            // Every generator type and every drop type must appear in at least one level, so a
            // level reader that drops any one of them fails here.
            foreach (GeneratorType type in Enum.GetValues(typeof(GeneratorType)))
                Assert.Contains(fields, f => f.GeneratorsData[type].Count > 0);
            foreach (DropGeneratorType type in Enum.GetValues(typeof(DropGeneratorType)))
                Assert.Contains(fields, f => f.DropGeneratorsData[type].Period > 0);
            Assert.True(((BirdNewGeneratorBaseData)fields[1].GeneratorsBaseData[GeneratorType.BirdNew]).IsActive);
            Assert.Contains(fields, f => f.Spinners.Count > 0);
        }
    }
}
