// The start: does Unity's part for the game. It points the stand-ins at their settings, builds the
// scenes that SceneManager asks for, runs frames and turns typed commands into input.
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Start();
            TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            var commands = new Commands(Console.Out);
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (!commands.Run(line))
                    return 0;
            }
            // With no more input, the game runs on for a while and shows what it has.
            commands.Run("wait 2");
            commands.Run("dump");
            return 0;
        }

        /// <summary>
        /// Sets up the stand-ins and loads the first scene, as Unity does when the player starts.
        /// </summary>
        public static void Start()
        {
            Scenes.Register();
            SceneManager.LoadScene(Scenes.Preloader);
            // The preloader passes on to the menu within the first second.
            Engine.RunFor(1);
        }
    }
}
