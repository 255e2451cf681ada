/*
 * Registers the game scene's services with the Zenject container. Plain classes are bound as
 * singletons by concrete type, by all their interfaces, or both. Scene objects such as views and
 * factories are bound to an existing instance found in the scene or assigned in the inspector.
 * Many mechanics are bound to IMechanic, giving one contract several bindings for code that
 * resolves them as a collection, and a few also get a narrower interface of their own.
 */
using Events;
using Game;
using Game.Task.Signals;
using UnityEngine;
using Zenject;
using Zenject.Commands;

public class GameInstaller : MonoInstaller
{
    /// <summary>
    /// Assigned in the inspector and bound below as the only instance of their type.
    /// </summary>
    [SerializeField] private LivesController _livesController;
    [SerializeField] private CoinsController _coinsController;

    [SerializeField] private FieldEditorView _fieldEditorView;

    public override void InstallBindings()
    {
        // Replaces any IInstantiator binding this container would otherwise use with the container
        // itself.
        Container.Rebind<IInstantiator>().ToSingleInstance(Container);

        Container.BindAllInterfacesToSingle<EventSubscriptions>();
        Container.BindAllInterfacesToSingle<EventPublisher>();

        // Binding both the interfaces and the concrete type lets consumers ask for either form of
        // the same service.
        Container.BindAllInterfacesToSingle<FieldController>();
        Container.Bind<FieldController>().ToSingle();

        Container.BindAllInterfacesToSingle<FieldGenerator>();
        Container.Bind<FieldGenerator>().ToSingle();

        Container.BindAllInterfacesToSingle<ItemsMoveController>();

        Container.Bind<FieldRepository>().ToSingle();
        // Gives FieldRepository an explicit priority of -100 in Zenject's execution order, setting
        // its hooks apart from services left at the default order.
        ExecutionOrderInstaller.BindPriority<FieldRepository>(Container, -100);
        Container.BindAllInterfacesToSingle<FieldRepository>();

        // InputController takes GameController by concrete type, while its IInitializable and
        // IDisposable interfaces are what let Zenject call Initialize and Dispose.
        Container.Bind<GameController>().ToSingle();
        Container.BindAllInterfacesToSingle<GameController>();

        // Views are bound to an object returned by Finder.Find rather than created by the
        // container.
        Container.Bind<GameView>().ToSingleInstance(Finder.Find<GameView>());
        Container.Bind<LivesController>().ToSingleInstance(_livesController);
        Container.Bind<CoinsController>().ToSingleInstance(_coinsController);

        Container.BindAllInterfacesToSingle<ItemsFactory>();
        Container.Bind<ItemsFactoryView>().ToSingleInstance(Finder.Find<ItemsFactoryView>());

        Container.BindAllInterfacesToSingle<CombinationsController>();

        Container.BindAllInterfacesToSingle<ItemsDestroyController>();
        Container.Bind<ItemsDestroyView>().ToSingleInstance(Finder.Find<ItemsDestroyView>());

        Container.BindAllInterfacesToSingle<ExplosionsFactory>();
        Container.Bind<ExplosionsFactoryView>().ToSingleInstance(Finder.Find<ExplosionsFactoryView>());
        Container.Bind<DamagePatternsController>().ToSingle();
        Container.BindAllInterfacesToSingle<DamagePatternsController>();
        Container.Bind<LineExplosionFactory>().ToSingleInstance(Finder.Find<LineExplosionFactory>());
        Container.Bind<SquareExplosionFactory>().ToSingleInstance(Finder.Find<SquareExplosionFactory>());
        Container.Bind<SuperLongFireballFactory>().ToSingleInstance(Finder.Find<SuperLongFireballFactory>());

        Container.Bind<ItemsPriority>().ToSingle();

        Container.BindAllInterfacesToSingle<MechanicsController>();
        Container.Bind<MechanicsView>().ToSingleInstance(Finder.Find<MechanicsView>());

        BindMechanics();

        Container.BindAllInterfacesToSingle<TaskController>();
        Container.Bind<TaskView>().ToSingleInstance(Finder.Find<TaskView>());
        // TaskModel is bound twice: as its own type only when injected into TaskController, and as
        // ITaskModel for every other consumer, such as InputController.
        Container.Bind<TaskModel>().ToSingle().WhenInjectedInto<TaskController>();
        Container.Bind<ITaskModel>().ToSingle<TaskModel>();
        // Declares the signal and its trigger together, so code can fire through the trigger and
        // others can listen on the signal.
        Container.BindSignal<AnimatedTaskItemStartedSignal>();
        Container.BindTrigger<AnimatedTaskItemStartedSignal.Trigger>();
        Container.Bind<TaskPanel>().ToSingleInstance(Finder.Find<TaskPanel>());
        Container.Bind<TaskItemFactory>().ToSingleInstance(Finder.Find<TaskItemFactory>());

        Container.BindAllInterfacesToSingle<MovesController>();
        Container.Bind<MovesView>().ToSingleInstance(Finder.Find<MovesView>());

        Container.BindAllInterfacesToSingle<BonusesController>();
        Container.Bind<BonusesView>().ToSingleInstance(Finder.Find<BonusesView>());

        Container.Bind<PositionHelper>().ToSingle();
        Container.BindAllInterfacesToSingle<MixFieldController>();
        Container.Bind<MixFieldView>().ToSingleInstance(Finder.Find<MixFieldView>());

        Container.BindAllInterfacesToSingle<MovesFinder>();

        Container.Bind<HintController>().ToSingle();
        Container.BindAllInterfacesToSingle<HintController>();
        Container.Bind<HintView>().ToSingleInstance(Finder.Find<HintView>());

        Container.BindAllInterfacesToSingle<ScoreController>();
        Container.Bind<ScoreView>().ToSingleInstance(Finder.Find<ScoreView>());
        Container.Bind<ScoreDigitsFactory>().ToSingleInstance(Finder.Find<ScoreDigitsFactory>());

        Container.BindAllInterfacesToSingle<MovesToScoreController>();
        Container.Bind<MovesToScoreView>().ToSingleInstance(Finder.Find<MovesToScoreView>());

        Container.BindAllInterfacesToSingle<TutorialsController>();
        Container.Bind<TutorialsView>().ToSingleInstance(Finder.Find<TutorialsView>());
        Container.Bind<BirdMechanicView>().ToSingleInstance(Finder.Find<BirdMechanicView>());
        Container.Bind<DownItemMechanicView>().ToSingleInstance(Finder.Find<DownItemMechanicView>());

        // These mechanics join the same IMechanic collection as those in BindMechanics; the wall
        // mechanic also gets its own interface.
        Container.Bind<IMechanic>().ToSingle<WallMechanic>();
        Container.Bind<IWallMechanic>().ToSingle<WallMechanic>();
        Container.Bind<IMechanic>().ToSingle<SpinnerMechanic>();
        Container.Bind<IMechanic>().ToSingle<BirdNewSplitGenerationMechanic>();
        Container.Bind<SnowMechanicView>().ToSingleInstance(Finder.Find<SnowMechanicView>());

        Container.Bind<PhrasesController>().ToSingleInstance(Finder.Find<PhrasesController>());
        Container.Bind<ParticlesController>().ToSingleInstance(Finder.Find<ParticlesController>());

        Container.Bind<InputController>().ToSingle();
        Container.BindAllInterfacesToSingle<ItemsGenerator>();
        Container.Bind<GarlandsController>().ToSingle();
    }

    /// <summary>
    /// Adds most mechanics to the IMechanic collection. The yeti, blizzard and stone eater
    /// mechanics also get a binding to their own interface, for code that needs that one mechanic.
    /// </summary>
    private void BindMechanics()
    {
        Container.Bind<IMechanic>().ToSingle<YetiMechanic>();
        Container.Bind<IYetiMechanic>().ToSingle<YetiMechanic>();
        Container.Bind<IMechanic>().ToSingle<YetiChiefMechanic>();
        Container.Bind<IMechanic>().ToSingle<BirdMechanic>();
        Container.Bind<IMechanic>().ToSingle<BirdGenerationMechanic>();
        Container.Bind<IMechanic>().ToSingle<DownItemMechanic>();
        Container.Bind<IMechanic>().ToSingle<ElfMechanic>();
        Container.Bind<IMechanic>().ToSingle<ElfGenerationMechanic>();
        Container.Bind<IMechanic>().ToSingle<YetiGenerationMechanic>();
        Container.Bind<IMechanic>().ToSingle<PetardMechanic>();
        Container.Bind<IMechanic>().ToSingle<SpiritMechanic>();
        Container.Bind<IMechanic>().ToSingle<SnowMechanic>();
        Container.Bind<IMechanic>().ToSingle<ElfGirlMechanic>();
        Container.Bind<IMechanic>().ToSingle<ElfGirlGenerationMechanic>();
        Container.Bind<IMechanic>().ToSingle<BlizzardMechanic>();
        Container.Bind<IBlizzardMechanic>().ToSingle<BlizzardMechanic>();
        Container.Bind<IMechanic>().ToSingle<OwlNewGenerationMechanic>();
        Container.Bind<BirdNewGeneratorBase>().ToSingle();
        // Created from the prefab at the given Resources path; InputController reads its
        // BlockUserActions flag.
        Container.Bind<StoneEaterController>().ToSinglePrefabResource("Items/StoneEaterControllerPrefab");
        Container.Bind<IMechanic>().ToSingle<StoneEaterMechanic>();
        Container.Bind<IStoneEaterMechanic>().ToSingle<StoneEaterMechanic>();
        Container.Bind<IMechanic>().ToSingle<TreasureMechanic>();
    }
}
