/*
 * Runs the game's Zenject setup through SceneCompositionRoot.Run. Each test passes a Bindings
 * lambda, then resolves or instantiates small nested classes to check forms the installers depend
 * on. Run returns the built container, and an earlier container passed as its first argument
 * becomes the parent of the new one. The tests cover shared singles, initialize order by priority,
 * bindings chosen per receiver, field and post-inject injection, parent–child lookups, and a
 * loaded scene whose installer injects its objects. The static Order list is shared state, so the
 * one test that reads it clears it first.
 */
using System.Collections.Generic;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Game.Tests
{
    /// <summary>
    /// The Zenject forms that the game's installers rely on.
    /// </summary>
    public class ContainerTests : TestWorld
    {
        /// <summary>
        /// Static because the container, not the test, creates Early, Middle and Late, so their
        /// Initialize calls can only report here. It keeps its contents between tests, which is why
        /// the ordering test starts with Clear.
        /// </summary>
        static readonly List<string> Order = new List<string>();

        interface IService { }
        interface IOther { }
        class Service : IService, IOther { }

        class Early : IInitializable { public void Initialize() { Order.Add("early"); } }
        class Late : IInitializable { public void Initialize() { Order.Add("late"); } }
        class Middle : IInitializable { public void Initialize() { Order.Add("middle"); } }

        abstract class Adapter { }
        class VkAdapter : Adapter { }
        class FbAdapter : Adapter { }
        class NeedsVk { public readonly Adapter Adapter; public NeedsVk(Adapter adapter) { Adapter = adapter; } }
        class NeedsFb { public readonly Adapter Adapter; public NeedsFb(Adapter adapter) { Adapter = adapter; } }

        class SceneOnly { }
        class BaseView { [Inject] IService _service; public IService BaseService { get { return _service; } } }
        class View : BaseView
        {
            [InjectOptional] public SceneOnly Optional;
            public IOther FromPostInject;
            [PostInject] void Init(IOther other) { FromPostInject = other; }
        }

        class Handler
        {
            public readonly SceneOnly Scene;
            public Handler([InjectOptional] SceneOnly scene) { Scene = scene; }
        }

        [Fact]
        public void SingletonIsSharedBetweenInterfacesAndConcreteBinding()
        {
            DiContainer container = SceneCompositionRoot.Run(null, new Bindings(c =>
            {
                // Service is bound twice, once through its interfaces and once as itself, and
                // there must still be one instance: the asserts compare the concrete resolve with
                // both interface resolves by reference.
                c.BindAllInterfacesToSingle<Service>();
                c.Bind<Service>().ToSingle();
            }));
            Service service = container.Resolve<Service>();
            Assert.Same(service, container.Resolve<IService>());
            Assert.Same(service, container.Resolve<IOther>());
        }

        [Fact]
        public void InitializeRunsInPriorityOrderAfterAllAreBuilt()
        {
            Order.Clear();
            SceneCompositionRoot.Run(null, new Bindings(c =>
            {
                c.BindAllInterfacesToSingle<Middle>();
                // The binding order here is Middle, Late, Early, but the expected run order is
                // early (-100), middle (no priority), late (5). Lower numbers initialize first,
                // and the unprioritized class falls between these two values.
                ExecutionOrderInstaller.BindPriority<Late>(c, 5);
                c.BindAllInterfacesToSingle<Late>();
                ExecutionOrderInstaller.BindPriority<Early>(c, -100);
                c.BindAllInterfacesToSingle<Early>();
            }));
            Assert.Equal(new[] { "early", "middle", "late" }, Order);
        }

        [Fact]
        public void WhenInjectedIntoPicksTheBindingForEachReceiver()
        {
            DiContainer container = SceneCompositionRoot.Run(null, new Bindings(c =>
            {
                // Two bindings for the same abstract Adapter, each limited to one receiver.
                // Instantiating NeedsVk must put a VkAdapter into its constructor and NeedsFb an
                // FbAdapter, with neither binding clashing.
                c.Bind<Adapter>().ToTransient<VkAdapter>().WhenInjectedInto<NeedsVk>();
                c.Bind<Adapter>().ToTransient<FbAdapter>().WhenInjectedInto<NeedsFb>();
            }));
            Assert.IsType<VkAdapter>(container.Instantiate<NeedsVk>().Adapter);
            Assert.IsType<FbAdapter>(container.Instantiate<NeedsFb>().Adapter);
        }

        [Fact]
        public void FieldsBaseFieldsPostInjectAndOptionalAreInjected()
        {
            DiContainer container = SceneCompositionRoot.Run(null, new Bindings(c => c.BindAllInterfacesToSingle<Service>()));
            // Only Service is bound. The private [Inject] field declared on BaseView must still be
            // filled for a View. The [PostInject] method receives IOther, which is the same single
            // instance. The unbound SceneOnly leaves the [InjectOptional] field null instead of
            // failing.
            View view = container.Instantiate<View>();
            Assert.NotNull(view.BaseService);
            Assert.Same(view.BaseService, view.FromPostInject);
            Assert.Null(view.Optional);
        }

        [Fact]
        public void SceneContainerResolvesParentBindingsWithItsOwnDependencies()
        {
            DiContainer global = SceneCompositionRoot.Run(null, new Bindings(c =>
            {
                c.BindAllInterfacesToSingle<Service>();
                c.Bind<Handler>().ToTransient();
            }));
            // The scene container is built with global as its parent and adds SceneOnly. Handler
            // is bound only in global, as transient, yet resolving it through scene fills its
            // optional SceneOnly, while resolving it through global leaves it null. Nothing binds
            // IEventHandler<string>, so ResolveAll gives an empty list rather than an error.
            DiContainer scene = SceneCompositionRoot.Run(global, new Bindings(c => c.Bind<SceneOnly>().ToSingle()));
            Assert.Same(global.Resolve<IService>(), scene.Resolve<IService>());
            Assert.NotNull(scene.ResolveAll<Handler>()[0].Scene);
            Assert.Null(global.ResolveAll<Handler>()[0].Scene);
            Assert.Empty(scene.ResolveAll<IEventHandler<string>>());
        }

        class SceneInstaller : MonoInstaller
        {
            public override void InstallBindings() { Container.BindAllInterfacesToSingle<Service>(); }
        }

        class SceneView : MonoBehaviour { [Inject] public IService Service; }

        [Fact]
        public void LoadedSceneRunsItsInstallersAndInjectsItsObjects()
        {
            Scenes.Register();
            // SceneBuilder creates the scene's objects when LoadScene runs. It adds a SceneView
            // and a SceneCompositionRoot marked global, whose Installers list holds a
            // SceneInstaller that binds Service. After one Engine.Frame, the SceneView's [Inject]
            // field must hold the IService.
            SceneManager.SceneBuilder = name =>
            {
                var root = new GameObject("Root");
                root.AddComponent<SceneView>();
                var context = root.AddComponent<SceneCompositionRoot>();
                context.IsGlobal = true;
                context.Installers.Add(root.AddComponent<SceneInstaller>());
            };
            SceneManager.LoadScene(Scenes.Menu);
            Engine.Frame();
            Assert.NotNull(Object.FindObjectOfType<SceneView>().Service);
        }
    }
}
