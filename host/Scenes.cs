// What Unity's scene files and prefabs hold for this game: the build list, one builder per scene,
// and the prefab table that Resources.Load answers from.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Host
{
    public static partial class Scenes
    {
        public const string Preloader = "Preloader";
        public const string Menu = "Menu";
        public const string Map = "Map";
        public const string Game = "Game";
        public const string Tree17 = "Tree17";

        static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>
        {
            { Preloader, BuildPreloader },
            { Menu, BuildMenu },
            { Map, BuildMap },
            { Game, BuildGame },
            { Tree17, BuildTree17 },
        };

        /// <summary>
        /// Hands the scene list, the scene builders and the prefab table to the stand-ins.
        /// </summary>
        public static void Register()
        {
            SceneManager.BuildScenes = new List<string> { Preloader, Menu, Map, Game, Tree17 };
            SceneManager.SceneBuilder = Build;
            RegisterWindowPrefabs();
            UnityEngine.Resources.PrefabBuilt = AddPrefabChildren;
            RegisterMapPrefabs();
            UnityEngine.Resources.Loader = path => path == "SoundsDatabase" ? SoundsDatabaseAsset() : null;
        }

        /// <summary>
        /// The sound table: a clip for each SoundType, named after it.
        /// </summary>
        static SoundsDatabase SoundsDatabaseAsset()
        {
            var asset = ScriptableObject.CreateInstance<SoundsDatabase>();
            asset.data.Data = Enum.GetValues(typeof(SoundType)).Cast<SoundType>().Distinct()
                .Select(type => new SoundData { SoundType = type, Audio = new AudioData { AudioClip = new AudioClip { name = type.ToString() } } })
                .ToList();
            return asset;
        }

        static void Build(string name)
        {
            Action builder;
            if (Builders.TryGetValue(name, out builder))
                builder();
            foreach (BaseAsyncIndication indication in UnityEngine.Object.FindObjectsOfType<BaseAsyncIndication>())
                HideIndication(indication);
        }

        /// <summary>
        /// An async indication's Progress, Success and Fail start hidden, as the scenes and prefabs
        /// hold them.
        /// </summary>
        static void HideIndication(BaseAsyncIndication indication)
        {
            foreach (GameObject state in new[] { indication.Progress, indication.Success, indication.Fail })
                if (state != null)
                    state.SetActive(false);
        }

        /// <summary>
        /// Each window prefab "<WindowType>Window" carries the window class of that type.
        /// </summary>
        static void RegisterWindowPrefabs()
        {
            Type[] types = typeof(GlobalInstaller).Assembly.GetTypes();
            foreach (WindowType windowType in Enum.GetValues(typeof(WindowType)))
            {
                string className = windowType == WindowType.ExitGame ? "ExitWindow" : windowType + "Window";
                Type window = types.FirstOrDefault(t => t.Name == className && typeof(MonoBehaviour).IsAssignableFrom(t));
                if (window != null)
                {
                    UnityEngine.Resources.Prefabs[windowType + "Window"] = new[] { window };
                    WindowPrefabs[windowType + "Window"] = windowType;
                }
            }
        }

        /// <summary>
        /// Child objects that the windows look up by path in their prefabs.
        /// </summary>
        static readonly Dictionary<string, string[]> PrefabChildren = new Dictionary<string, string[]>
        {
            { "SettingsWindow", new[]
                {
                    "MenuSettingsGroup/SocialGroup", "MenuSettingsGroup/ButtonsGroup/LangSelector",
                    "MenuSettingsGroup/ButtonsGroup/HelpButton", "MenuSettingsGroup/PrivatePolicy",
                    "MenuSettingsGroup/Underline", "MapSettingsGroup/LanguageGroup",
                    "MapSettingsGroup/PrivatePolicy", "MapSettingsGroup/Underline",
                }
            },
            { "LevelWinWindow", new[] { "SocialPanel" } },
            { "LevelStartWindow", new[] { "SocialPanel" } },
            { "QuestWindow", new[] { "Layout/TasksGroup/Task3" } },
        };

        static readonly Dictionary<string, WindowType> WindowPrefabs = new Dictionary<string, WindowType>();

        /// <summary>
        /// A window prefab holds its own WindowType, and the child objects its window looks up.
        /// </summary>
        static void AddPrefabChildren(string path, GameObject prefab)
        {
            BuildTreePrefab(path, prefab);
            foreach (BaseAsyncIndication indication in prefab.GetComponentsInChildren<BaseAsyncIndication>(true))
                HideIndication(indication);
            AddItemPrefabValues(prefab);
            WindowType windowType;
            if (WindowPrefabs.TryGetValue(path, out windowType))
            {
                typeof(Windows.BaseWindow).GetField("_windowType", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(prefab.GetComponent<Windows.BaseWindow>(), windowType);
            }
            if (path == "WindowsShowListWindow")
                WindowsShowListPrefab(prefab);
            Action<GameObject> fill;
            if (WindowPrefabData.TryGetValue(path, out fill))
                fill(prefab);
            string[] children;
            if (!PrefabChildren.TryGetValue(path, out children))
                return;
            foreach (string child in children)
            {
                Transform node = prefab.transform;
                foreach (string name in child.Split('/'))
                {
                    Transform next = node.Find(name);
                    if (next == null)
                    {
                        next = new GameObject(name).transform;
                        next.SetParent(node);
                    }
                    node = next;
                }
            }
        }

        static T Add<T>(Transform parent) where T : Component
        {
            var node = new GameObject(typeof(T).Name);
            node.transform.SetParent(parent);
            return node.AddComponent<T>();
        }

        static SceneCompositionRoot Context(GameObject root, MonoInstaller installer, bool isGlobal)
        {
            var context = root.AddComponent<SceneCompositionRoot>();
            context.IsGlobal = isGlobal;
            context.Installers.Add(installer);
            return context;
        }

        /// <summary>
        /// The global root that ApplicationView keeps across scenes, with every view GlobalInstaller
        /// finds, and the preloader's own screen.
        /// </summary>
        static void BuildPreloader()
        {
            var root = new GameObject("Application");
            root.AddComponent<ApplicationView>();
            Transform views = root.transform;
            Add<AsyncProcessor>(views);
            // The version code is the newest [BundleVersion] of the saved data.
            var analyticsView = Add<AnalyticsView>(views);
            analyticsView.BundleVersion = "1.0";
            analyticsView.BundleVersionCode = "37";
            // Stand-in app ids and Adjust tokens, in place of the real ones that the scene holds.
            analyticsView.AndroidAppId = analyticsView.IOSAppId = "stand-in-app-id";
            analyticsView.AdjustAndroidToken = analyticsView.AdjsutIosToken = "stand-in-adjust-token";
            Add<DeviceIdBridge>(views);
            Add<LanguageView>(views);
            Add<NotificationSenderView>(views);
            Add<SocialView>(views);
            Add<ServerView>(views);
            Add<RequestView>(views).RequestPrefab.AddComponent<RequestObject>();
            FillActions(Add<ActionsView>(views));
            Add<OfferWallView>(views);
            FillTreeDecorCatalogue(Add<Tree.TreeDecorDataView>(views));
            Add<RewardsView>(views);
            AddRewardGroups(Add<RewardsPanel>(views));
            Add<PaymentView>(views);

            var scenesView = Add<ScenesView>(views);
            foreach (SceneId scene in new[] { SceneId.Preloader, SceneId.Menu, SceneId.Map, SceneId.Game, SceneId.Tree17 })
            {
                scenesView.scenesData.Add(new ScenesView.SceneData { scene = scene, name = scene.ToString() });
                scenesView.LoaderData.Add(new ScenesView.LoaderSceneData { Scene = scene });
            }

            var windowsView = Add<WindowsView>(views);
            windowsView.Background.gameObject.AddComponent<BoxCollider>();
            // Leaving the game and a lost connection come before any other window.
            foreach (WindowType urgent in new[] { WindowType.ExitGame, WindowType.NoConnection })
                windowsView.WindowsPriority.Add(new WindowsView.WindowPriorityData { WindowType = urgent, Priority = 10 });
            Add<SoundView>(views);

            var musicView = Add<MusicView>(views);
            musicView.audioSources.Add(musicView.gameObject.AddComponent<AudioSource>());
            musicView.audioSources.Add(musicView.gameObject.AddComponent<AudioSource>());
            foreach (SceneId scene in new[] { SceneId.Menu, SceneId.Map, SceneId.Game, SceneId.Tree17 })
                musicView.musicData.Add(new MusicView.MusicData { scene = scene, audioClip = new AudioClip { name = "music_" + scene } });

            var integrationView = Add<IntegrationView>(views);
            foreach (SocialNetworkType network in new[] { SocialNetworkType.VK, SocialNetworkType.FB, SocialNetworkType.OK })
                integrationView.Apps.Add(new SocialNetworkAppData { Type = network, AppId = network + "-app" });

            Context(root, Add<GlobalInstaller>(views), true);

            new GameObject("Preloader").AddComponent<PreloaderController>();
        }

        static void BuildMenu()
        {
            var root = new GameObject("Menu");
            root.AddComponent<Menu.MenuView>();
            Context(root, root.AddComponent<MenuInstaller>(), false);
        }
    }
}
