using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using Zenject;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Gives each test a fresh player loop, no global container and its own PlayerPrefs file.
    /// </summary>
    public abstract class TestWorld : IDisposable
    {
        protected TestWorld()
        {
            Engine.Reset();
            SceneCompositionRoot.GlobalContainer = null;
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
            PlayerPrefs.Reload();
        }

        public void Dispose()
        {
            Engine.Reset();
            File.Delete(PlayerPrefs.FilePath);
        }

        /// <summary>
        /// Starts the game as the host does, through the Preloader, and runs it for two seconds.
        /// SoundController's sound table is static and filled once a process, and a window left
        /// open by an earlier test stays on LanguageController's static event; both are emptied
        /// first, as a new process would have them.
        /// </summary>
        protected static void Boot()
        {
            const System.Reflection.BindingFlags statics = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
            foreach (string name in new[] { "_sounds", "_requestedSounds" })
            {
                object table = typeof(SoundController).GetField(name, statics).GetValue(null);
                table.GetType().GetMethod("Clear").Invoke(table, null);
            }
            typeof(LanguageController).GetField("OnLanguageChanged", statics).SetValue(null, null);
            Host.Scenes.Register();
            UnityEngine.SceneManagement.SceneManager.LoadScene(Host.Scenes.Preloader);
            Engine.RunFor(2);
        }

        /// <summary>
        /// The stand-in servers as a child process on a free loopback port, every host name of the
        /// game sent to it.
        /// </summary>
        protected static Process StartServers(string statePath)
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint) free.LocalEndpoint).Port;
            free.Stop();
            Process server = Process.Start(new ProcessStartInfo("dotnet", "\"" + typeof(StandInServer.Program).Assembly.Location + "\" --port " + port + " --state \"" + statePath + "\"")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            });
            Assert.StartsWith("Listening", server.StandardOutput.ReadLine());
            foreach (string host in StandInServer.Program.HostNames) WWW.HostMap[host] = "127.0.0.1:" + port;
            return server;
        }

        /// <summary>Frames until the condition holds, at most 20 seconds.</summary>
        protected static void FramesUntil(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(20))
            {
                System.Threading.Thread.Sleep(5);
                Engine.Frame();
            }
        }

        protected static void StopServers(Process server)
        {
            server.Kill();
            server.WaitForExit();
            server.Dispose();
            foreach (string host in StandInServer.Program.HostNames) WWW.HostMap.Remove(host);
        }

        /// <summary>
        /// The first lines of GlobalInstaller and of every scene installer.
        /// </summary>
        protected static void BindEventBus(DiContainer container)
        {
            container.BindAllInterfacesToSingle<EventSubscriptions>();
            container.BindAllInterfacesToSingle<EventPublisher>();
        }

        /// <summary>
        /// An installer written inline, as the game's installers bind in InstallBindings.
        /// </summary>
        protected class Bindings : Installer
        {
            readonly Action<DiContainer> _install;

            public Bindings(Action<DiContainer> install)
            {
                _install = install;
            }

            public override void InstallBindings()
            {
                _install(Container);
            }
        }
    }
}
