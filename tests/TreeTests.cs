using System.Linq;
using Tree;
using UnityEngine;
using Xunit;
using Zenject;

namespace Game.Tests
{
    /// <summary>
    /// The Tree17 scene as the host builds it, reached from the menu as the map's tree button does.
    /// </summary>
    public class TreeTests : TestWorld
    {
        static void OpenTree()
        {
            SceneCompositionRoot.GlobalContainer.Resolve<IScenesController>().LoadScene(SceneId.Tree17, new TreeParams());
            Engine.RunFor(2);
        }

        [Fact]
        public void Smoke()
        {
            var log = new System.Text.StringBuilder();
            Application.logMessageReceived += (c, st, t) => { if (t != LogType.Log) log.AppendLine(t + " " + c + " " + st); };
            Boot();
            OpenTree();
            Object.FindObjectOfType<TreeView>().ClickTree();
            Engine.RunFor(1);
            Object.FindObjectOfType<TreeView>().StoreButtonClick();
            Engine.RunFor(1);
            System.IO.File.WriteAllText("/tmp/t12/log.txt", log.ToString());
            System.IO.File.WriteAllText("/tmp/t12/dump.txt", Host.Commands.Dump());
            Assert.NotNull(Object.FindObjectOfType<TreeView>());
        }
    }
}
