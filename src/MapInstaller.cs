/*
 * MapParams carries the entry mode that MapController reads on startup. MapInstaller registers the
 * map scene's services in the Zenject container: the event classes, MapController under all its
 * interfaces so the container calls its Initialize, Tick and Dispose, and scene components found
 * through Finder as single instances.
 */
using Map;
using UnityEngine;
using Zenject;

public class MapParams: BaseSceneParams {
    public MapEntryMode Mode;

    /// <summary>
    /// Leaves Mode at its default enum value.
    /// </summary>
    public MapParams() {
    }

    public MapParams(MapEntryMode mode) {
        Mode = mode;
    }
}

public class MapInstaller: MonoInstaller
{
    public override void InstallBindings()
    {
        Container.Rebind<IInstantiator>().ToSingleInstance(Container);
        Container.BindAllInterfacesToSingle<EventSubscriptions>();
        Container.BindAllInterfacesToSingle<EventPublisher>();

        Container.BindAllInterfacesToSingle<MapController>();
        Container.Bind<MapView>().ToSingleInstance(Finder.Find<MapView>());
        Container.Bind<LivesController>().ToSingleInstance(Finder.Find<LivesController>());
        Container.Bind<CoinsController>().ToSingleInstance(Finder.Find<CoinsController>());
        Container.Bind<IMapMover>().ToSingleInstance(Finder.Find<MapMover>());
        Container.Bind<ArrowController>().ToSingleInstance(Finder.Find<ArrowController>());
        // Constructed by the container once and shared, unlike the found scene objects above.
        Container.Bind<BackgroundLoadingController>().ToSingle();
        Container.Bind<BackgroundLoadingView>().ToSingleInstance(Finder.Find<BackgroundLoadingView>());
    }
}
