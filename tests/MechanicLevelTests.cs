using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Zenject;

namespace Game.Tests
{
    public class MechanicLevelTests : TestWorld, IClassFixture<LevelTests.Server>
    {
        readonly Host.Commands _commands = new Host.Commands(TextWriter.Null);
        readonly ITestOutputHelper _out;
        public MechanicLevelTests(ITestOutputHelper output) { _out = output; }

        FieldRepository Play(int level)
        {
            Boot();
            _commands.Run("wait 1");
            UnityEngine.Random.InitState(1);
            SceneCompositionRoot.GlobalContainer.Resolve<IScenesController>()
                .LoadScene(SceneId.Game, new GameParams(1, level, LevelType.Normal, LevelStartCallType.FromMap));
            Engine.RunFor(6);
            UnityEngine.Random.InitState(1);
            return UnityEngine.Object.FindObjectOfType<GameInstaller>().GetComponent<SceneCompositionRoot>().Container.Resolve<FieldRepository>();
        }

        void Run(string command, float seconds = 3)
        {
            _commands.Run(command);
            Engine.RunFor(seconds);
        }

        static string Name(BaseItem item)
        {
            if (item == null) return "-";
            var c = item.GetComponent<DefaultColorComponent>();
            return item.ItemType + (c != null ? ":" + item.GetColorableProperty().Color : "");
        }

        string Board(FieldRepository field)
        {
            var s = new System.Text.StringBuilder();
            for (int j = 0; j < 6; j++)
            {
                for (int i = 0; i < 6; i++)
                {
                    Cell cell = field.GetCell(i, j);
                    string x = Name(cell.Item) + string.Concat(cell.Blockers.Values.Select(b => "|B" + b.ItemType)) + string.Concat(cell.Substrate.Values.Select(b => "|S" + b.ItemType)) + (cell.Generator != null ? "|G" : "");
                    s.Append(x.PadRight(26));
                }
                s.AppendLine();
            }
            return s.ToString();
        }

        [Theory]
        [InlineData(0)] [InlineData(1)] [InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(5)] [InlineData(6)] [InlineData(7)] [InlineData(8)] [InlineData(9)]
        [InlineData(10)] [InlineData(11)] [InlineData(12)] [InlineData(13)] [InlineData(14)] [InlineData(15)] [InlineData(16)] [InlineData(17)] [InlineData(18)] [InlineData(19)]
        public void Explore(int level)
        {
            var log = new System.Text.StringBuilder();
            Application.LogCallback cb = (m, st, t) => { if (t != LogType.Log && t != LogType.Warning) log.AppendLine(t + ": " + m + "\n" + st); };
            Application.logMessageReceived += cb;
            var field = Play(level);
            File.WriteAllText("/tmp/w9/level" + level + ".txt", Board(field) + log);
            Application.logMessageReceived -= cb;
        }
    }
}
