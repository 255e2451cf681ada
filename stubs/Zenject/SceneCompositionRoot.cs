// Stands in for Zenject's SceneCompositionRoot: the scene context that runs installers and drives Initialize/Tick/Dispose.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
    /// <summary>
    /// Awake: makes the container (parent = GlobalContainer unless IsGlobal), runs the installers,
    /// injects every MonoBehaviour of the active scene, and constructs every IInitializable.
    /// Start: Initialize in priority order. Update: Tick. OnDestroy: Dispose.
    /// </summary>
    [DefaultExecutionOrder(-10000)]
    public class SceneCompositionRoot : MonoBehaviour
    {
        /// <summary>The container of the root marked IsGlobal; parent of every other scene's container.</summary>
        public static DiContainer GlobalContainer { get; set; }

        public List<MonoInstaller> Installers = new List<MonoInstaller>();

        public bool IsGlobal;

        public DiContainer Container { get; private set; }

        private void Awake()
        {
            Container = new DiContainer(IsGlobal ? null : GlobalContainer);
            if (IsGlobal)
            {
                GlobalContainer = Container;
            }

            InstallAll(Container, Installers == null ? new IInstaller[0] : Installers.ToArray());
            InjectActiveScene();
            Container.ConstructInitializables();
        }

        private void Start()
        {
            Container.InitializeAll();
        }

        private void Update()
        {
            Container.TickAll();
        }

        private void OnDestroy()
        {
            if (Container == null) return;
            Container.DisposeAll();
            if (IsGlobal && GlobalContainer == Container)
            {
                GlobalContainer = null;
            }
        }

        private void InjectActiveScene()
        {
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
            {
                if (root == null) continue;
                foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
                {
                    if (behaviour == null || behaviour is MonoInstaller || behaviour is SceneCompositionRoot) continue;
                    Container.Inject(behaviour);
                }
            }
        }

        /// <summary>Sets each installer's Container and runs InstallBindings (MonoInstaller or Installer; null entries skipped).</summary>
        public static void InstallAll(DiContainer container, params IInstaller[] installers)
        {
            foreach (IInstaller installer in installers)
            {
                if (installer == null || (installer is Object unityObject && unityObject == null)) continue;
                MonoInstaller monoInstaller = installer as MonoInstaller;
                if (monoInstaller != null)
                {
                    monoInstaller.Container = container;
                }
                Installer plainInstaller = installer as Installer;
                if (plainInstaller != null)
                {
                    plainInstaller.Container = container;
                }
                if (installer.IsEnabled)
                {
                    installer.InstallBindings();
                }
            }
        }

        /// <summary>
        /// For tests without a scene: makes a container with the given parent, runs the installers,
        /// constructs every IInitializable and then calls Initialize in priority order. Call
        /// TickAll() / DisposeAll() on the result to drive it further.
        /// </summary>
        public static DiContainer Run(DiContainer parent, params IInstaller[] installers)
        {
            DiContainer container = new DiContainer(parent);
            InstallAll(container, installers);
            container.InitializeAll();
            return container;
        }
    }
}
