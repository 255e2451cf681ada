// What Unity's scene files and prefabs hold for this game: the build list, one builder per scene,
// and the prefab table that Resources.Load answers from.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Scenes
    {
        public const string Preloader = "Preloader";
        public const string Menu = "Menu";
        public const string Map = "Map";
        public const string Game = "Game";
        public const string Tree17 = "Tree17";

        static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();

        /// <summary>
        /// Hands the scene list, the scene builders and the prefab table to the stand-ins.
        /// </summary>
        public static void Register()
        {
            SceneManager.BuildScenes = new List<string> { Preloader, Menu, Map, Game, Tree17 };
            SceneManager.SceneBuilder = Build;
        }

        static void Build(string name)
        {
            Action builder;
            if (Builders.TryGetValue(name, out builder))
                builder();
        }
    }
}
