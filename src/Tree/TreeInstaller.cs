/*
 * Installs the tree scene's Zenject bindings. IInstantiator is rebound to the container, the event
 * subscription and publisher classes are bound as singletons, and CoinsController is bound to the
 * serialized instance. TreeView is bound to the instance found in the scene, and the tree
 * controllers are bound as singletons.
 */
using EventHandlers;
using UnityEngine;
using Zenject;

namespace Tree
{
    public class TreeInstaller : MonoInstaller
    {
        [SerializeField]
        private CoinsController _coinsController;

        public override void InstallBindings()
        {
            Container.Rebind<IInstantiator>().ToSingleInstance(Container);

            Container.BindAllInterfacesToSingle<EventSubscriptions>();
            Container.BindAllInterfacesToSingle<EventPublisher>();

            Container.Bind<CoinsController>().ToSingleInstance(_coinsController);

            // Binding TreeController by all of its interfaces as well is what lets Zenject call
            // Initialize and Dispose on it through IInitializable and IDisposable.
            Container.Bind<TreeController>().ToSingle();
            Container.BindAllInterfacesToSingle<TreeController>();

            // A TreeView must already exist in the scene when bindings are installed.
            Container.Bind<TreeView>().ToSingleInstance(Finder.Find<TreeView>());

            Container.Bind<TreeStoreController>().ToSingle();
            Container.BindAllInterfacesToSingle<TreeStoreController>();

            Container.Bind<TreeDecorationsController>().ToSingle();
        }
    }
}
