/*
 * Runs the host program in a separate dotnet process fed a command script, with its PlayerPrefs
 * path set to this test's file, so a later run or the test itself sees what an earlier run saved.
 * Host output holds dumps that each begin with "scene " and the scene name, which tests split on
 * to check one screen at a time. Other tests Boot the game in this process, with or without the
 * local servers, and check PlayerPrefs or the tracked events.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Zenject;

namespace Game.Tests
{
    /// <summary>
    /// The start as a player runs it: the host program, fed commands, with a PlayerPrefs file that
    /// lives on between its runs.
    /// </summary>
    public class StartTests : TestWorld
    {
        static string RunHost(params string[] commands)
        {
            // Each command is one line of a temp script, whose path is passed to the host as its
            // argument.
            string script = Path.GetTempFileName();
            File.WriteAllLines(script, commands);
            var start = new ProcessStartInfo("dotnet", "\"" + typeof(Host.Program).Assembly.Location + "\" \"" + script + "\"")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            start.Environment["PLAYERPREFS_PATH"] = PlayerPrefs.FilePath;
            using (Process host = Process.Start(start))
            {
                // Output is read to the end before WaitForExit, so a full output pipe cannot stall
                // the host.
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                File.Delete(script);
                return output;
            }
        }

        static int Count(string text, string part)
        {
            // Counts non-overlapping literal matches; Escape keeps characters in part from acting
            // as pattern syntax.
            return Regex.Matches(text, Regex.Escape(part)).Count;
        }

        [Fact]
        public void SettingsChangeTheShownOptionsAndTheNextStartKeepsThem()
        {
            string first = RunHost("wait 2", "dump", "click MenuView.SettingsButtonClick", "wait 1", "dump",
                "click SettingsWindow.SoundSliderClick", "click SettingsWindow.MusicSliderClick",
                "click SettingsWindow.LanguageButtonClick", "wait 1",
                "click LanguageWindow.RussianButtonClick", "wait 2", "dump", "quit");
            // Skip(1) drops the text before the first dump, so each entry starts at a scene name
            // such as "Menu".
            string[] dumps = first.Split("\nscene ").Skip(1).ToArray();
            Assert.StartsWith("Menu", dumps[0]);
            Assert.Contains("Menu [MenuView]", dumps[0]);
            Assert.Contains("TextMesh \"On\"", dumps[1]);
            Assert.Contains("SettingsWindow(Clone)", dumps[2]);
            // After the language switch, the same label reads in Russian.
            Assert.Contains("TextMesh \"Вкл\"", dumps[2]);

            string second = RunHost("wait 2", "click MenuView.SettingsButtonClick", "wait 1", "dump", "quit");
            Assert.Contains("TextMesh \"Выкл\"", second);
            // Two off slider backgrounds show that the first run saved both sound and music as
            // off.
            Assert.Equal(2, Count(second, "bgSliderOff"));
        }

        [Fact]
        public void PlayOpensTheFirstLevelForANewPlayerAndTheMapOnceItIsScored()
        {
            Assert.Contains("scene Game", RunHost("wait 2", "click MenuView.PlayButtonClick", "wait 2", "dump", "quit"));

            SceneCompositionRoot.Run(null, new Bindings(BindEventBus));
            UserDataHolder.LoadUserData();
            // Written in this process to the same prefs file the host reads, so its next run sees
            // level 0 of season 0 scored.
            UserDataHolder.EndBattle(new LevelEndData { IsWin = true, Season = 0, LevelNumber = 0, Type = LevelType.Normal, Points = 500, Stars = 1 });
            Assert.Contains("scene Map", RunHost("wait 2", "click MenuView.PlayButtonClick", "wait 2", "dump", "quit"));
        }

        [Fact]
        public void WithTheServersStoppedAfterOneStartTheNextPlaysTheFirstLevelFromTheCachedPack()
        {
            string state = Path.GetTempFileName();
            Process server = StartServers(state);
            Boot();
            // Runs frames, for up to 20 seconds, until the level pack is stored locally, and only
            // then stops the servers.
            FramesUntil(() => PlayerPrefs.HasKey(RemoteLevelLoadingController.LOCAL_LEVELS_KEY));
            StopServers(server);
            File.Delete(state);

            // A moves counter of 20 shows the first level loaded while the servers are down.
            Assert.Contains("MovesText [MeshRenderer] [TextMesh \"20\"]", RunHost("wait 2", "click MenuView.PlayButtonClick", "wait 2", "dump", "quit"));
        }

        [Fact]
        public void PauseAndResumeReachTheApplicationController()
        {
            Boot();
            EventTracker.StubSent.Clear();

            // One frame after each broadcast is expected to be enough for the tracker to hold the
            // event.
            Engine.Broadcast("OnApplicationPause", true);
            Engine.Frame();
            Assert.Contains(EventTracker.StubSent, sent => sent.Contains("app deactivate"));
            Assert.DoesNotContain(EventTracker.StubSent, sent => sent.Contains("app activate"));

            Engine.Broadcast("OnApplicationPause", false);
            Engine.Frame();
            Assert.Contains(EventTracker.StubSent, sent => sent.Contains("app activate"));
        }

        [Fact]
        public void QuitAsksInTheExitWindowWhichALesserWindowWaitsBehind()
        {
            string[] dumps = RunHost("wait 2", "click MenuView.QuitButtonClick", "wait 1",
                "click MenuView.SettingsButtonClick", "wait 1", "dump",
                "click ExitWindow.CloseButtonClick", "wait 1", "dump", "quit").Split("\nscene ").Skip(1).ToArray();
            // The settings click during the exit window opens nothing; once the exit window
            // closes, the settings window it held back is shown.
            Assert.Contains("ExitGameWindow(Clone) [ExitWindow]", dumps[0]);
            Assert.DoesNotContain("SettingsWindow(Clone)", dumps[0]);
            Assert.DoesNotContain("ExitGameWindow(Clone)", dumps[1]);
            Assert.Contains("SettingsWindow(Clone) [SettingsWindow]", dumps[1]);
        }
    }
}
