using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using com.playGenesis.VkUnityPlugin;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Sign-in, sync, mail, friends' scores and wall posts through the booted game's SocialController, against the
    /// stand-in servers run as a child process.
    /// </summary>
    public class SocialTests : TestWorld, IDisposable
    {
        readonly string _state = Path.GetTempFileName();
        readonly Process _server;

        static string Folder([CallerFilePath] string file = null)
        {
            return Path.GetDirectoryName(file);
        }

        public SocialTests()
        {
            Resources.Folder = Path.Combine(Folder(), "..", "src", "Resources");
            File.Delete(_state);
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint) free.LocalEndpoint).Port;
            free.Stop();
            _server = Process.Start(new ProcessStartInfo("dotnet", "\"" + typeof(StandInServer.Program).Assembly.Location + "\" --port " + port + " --state \"" + _state + "\"")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            });
            Assert.StartsWith("Listening", _server.StandardOutput.ReadLine());
            foreach (string host in StandInServer.Program.HostNames) WWW.HostMap[host] = "127.0.0.1:" + port;
            VkApi.StubReset();
            Boot();
        }

        void IDisposable.Dispose()
        {
            _server.Kill();
            _server.WaitForExit();
            _server.Dispose();
            foreach (string host in StandInServer.Program.HostNames) WWW.HostMap.Remove(host);
            File.Delete(_state);
            VkApi.StubReset();
            Dispose();
        }

        /// <summary>Frames until the answer came, at most 20 seconds.</summary>
        static T Wait<T>(Func<T> answer) where T : class
        {
            var watch = Stopwatch.StartNew();
            while (answer() == null && watch.Elapsed < TimeSpan.FromSeconds(20))
            {
                System.Threading.Thread.Sleep(5);
                Engine.Frame();
            }
            return answer();
        }

        static LoginResponse Login()
        {
            LoginResponse result = null;
            SocialController.Instance.Login(SocialNetworkType.VK, r => result = r);
            return Wait(() => result);
        }

        [Fact]
        public void SignInMergesProgressAndGrantsFirstLoginCoinsOnce()
        {
            VkApi.StubUser = new VkStubUser { UserId = "200002", AccessToken = "vk-test-token-200002" };
            int coins = UserDataHolder.GetCoins();
            UserDataHolder.EndBattle(new LevelEndData { IsWin = true, Season = 0, LevelNumber = 0, Type = LevelType.Normal, Points = 6000, Stars = 2 });

            LoginResponse login = Login();

            Assert.Equal(10, login.Code);
            Assert.Equal("200002", login.UserId);
            Assert.Equal(6000, UserDataHolder.GetScoreForLevel(0, 0));
            Assert.Equal(3, UserDataHolder.GetStarsForLevel(0, 0));
            Assert.Equal(3100, UserDataHolder.GetScoreForLevel(0, 1));
            Assert.Equal(coins + 300, UserDataHolder.GetCoins());
        }
    }
}
