/*
 * Drives the game's debug and cheat components in the test world and checks what each changes: the
 * time scale and window list through host key commands, saved progress from the season and level
 * editor, the scene a cheat level button starts, log filtering, the cheat button's visibility, the
 * editor's show and hide scaling, the window grid, and a logged JSON string. Private fields and
 * methods are reached by reflection through the Any flags. Tests that run host commands or resolve
 * from the global container call Boot first. The others build a bare object and advance it with
 * Engine.Frame or Engine.RunFor.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zenject;

namespace Game.Tests
{
    /// <summary>
    /// The debug and cheat tools. Components that no scene of the host places are added to an object
    /// here as a scene would add them.
    /// </summary>
    public class DebugToolsTests : TestWorld
    {
        /// <summary>
        /// Covers instance and static members, public and non-public, so one set of flags reaches
        /// the private InputField fields, the private click handler and the static log list.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        [Fact]
        public void HotkeysSetTheTimeScaleAndOpenTheWindowsListWhoseItemOpensItsWindow()
        {
            Boot();
            // TextWriter.Null discards the commands' output. LeftControl must set the time scale
            // to 0.2, and LeftAlt must bring it back to 1.
            var commands = new Host.Commands(TextWriter.Null);
            commands.Run("key LeftControl");
            Assert.Equal(0.2f, Time.timeScale);
            commands.Run("key LeftAlt");
            Assert.Equal(1f, Time.timeScale);

            // The windows list, and the window its item opens, are looked up only after a wait 1
            // command, so each can appear after its key or click has been handled.
            commands.Run("key KeypadPeriod");
            commands.Run("wait 1");
            Assert.NotNull(Object.FindObjectOfType<WindowsShowListWindow>());
            commands.Run("click WindowsShowListItem.Click");
            commands.Run("wait 1");
            Assert.NotNull(Object.FindObjectOfType<Windows.AdWindow>());
        }

        [Fact]
        public void OpeningASeasonAndLevelSetsTheProgressTheMapShows()
        {
            var group = new GameObject("OpenSeasonGroup").AddComponent<StandaloneEditor.OpenSeasonGroup>();
            Engine.FillBlanks(group);
            // FillBlanks and one frame come before the reflection reads, because the test expects
            // the _season and _level InputFields to exist by then.
            Engine.Frame();
            ((InputField)typeof(StandaloneEditor.OpenSeasonGroup).GetField("_season", Any).GetValue(group)).text = "3";
            ((InputField)typeof(StandaloneEditor.OpenSeasonGroup).GetField("_level", Any).GetValue(group)).text = "5";
            typeof(StandaloneEditor.OpenSeasonGroup).GetMethod("OpenLevelButtonClick", Any).Invoke(group, null);

            UserDataHolder.LoadUserData();
            // After the user data is reloaded, season 3 as entered must read as season 2, level 5
            // must stay 5, and season 1 must count as opened.
            Assert.Equal("season: 2, level: 5", UserDataHolder.GetOpenedLevel().ToString());
            Assert.True(UserDataHolder.IsSeasonOpened(1));
        }

        [Fact]
        public void CheatLevelButtonStartsTheLevelItNames()
        {
            Boot();
            var button = new GameObject("CheatLvlBtn").AddComponent<CheatLvlBtn>();
            button.transform.SetParent(new GameObject("CheatLvlBtns").AddComponent<CheatLvlBtnsSpawner>().transform);
            new GameObject("Text").AddComponent<TextMesh>().transform.SetParent(button.transform);
            button.GetComponentInChildren<TextMesh>().text = "2-25";
            // The button is added by hand rather than by a scene, so it is injected from the
            // global container before its click can use anything. Its child TextMesh holds the
            // level text it is meant to start.
            SceneCompositionRoot.GlobalContainer.Inject(button);

            button.CheatLvlClick();
            var game = SceneCompositionRoot.GlobalContainer.Resolve<SceneParamsRepository>().GetParams<GameParams>(SceneId.Game);
            Assert.Equal(SceneId.Game, SceneCompositionRoot.GlobalContainer.Resolve<IScenesController>().CurrentScene);
            Assert.Equal(new[] { 1, 4 }, new[] { game.Season, game.Level });
        }

        [Fact]
        public void DebugWindowFilterKeepsOnlyTheChosenLogType()
        {
            var window = new GameObject("DebugWindow").AddComponent<DebugWindow>();
            // One error containing Timeout, one other error and one plain log. After the Timeout
            // filter, the static allLogs list read by reflection must hold the Timeout record and
            // no record of another log type.
            Debug.LogError("Timeout : no answer");
            Debug.LogError("broken");
            Debug.Log("plain");

            window.OnPressTimeoutFilterButton(null);
            var shown = (List<TLogRecord>)typeof(DebugWindow).GetField("allLogs", Any).GetValue(null);
            Assert.Contains(shown, record => record.condition.EndsWith("no answer"));
            Assert.All(shown, record => Assert.Equal(TLogType.Timeout, record.logType));
            // Clears the threaded log callback so logs written after this test are not passed to
            // it.
            Application.RegisterLogCallbackThreaded(null);
        }

        [Fact]
        public void CheatButtonHidesWhileTheCheatSettingIsOff()
        {
            var cheats = new GameObject("CheatButton");
            cheats.AddComponent<CheatBtnState>();
            // Adding CheatBtnState hides its object at once while the cheat setting is off. Once
            // the setting is on and a frame has run, turning it off again without another frame
            // leaves the object active.
            Assert.False(cheats.activeSelf);

            CheatSettings.CanUseCheat = true;
            cheats.SetActive(true);
            Engine.Frame();
            CheatSettings.CanUseCheat = false;
            Assert.True(cheats.activeSelf);
        }

        [Fact]
        public void StandaloneEditorGrowsOnShowAndGoesOffAfterHiding()
        {
            var editor = new GameObject("StandaloneEditor").AddComponent<StandaloneEditor.StandaloneEditor>();
            editor.SwitchState();
            // 0.2 s of frames is enough for the show animation to reach full scale. After the
            // second switch, the same time must end with the object inactive.
            Engine.RunFor(0.2f);
            Assert.Equal(Vector3.one, editor.transform.localScale);
            editor.SwitchState();
            Engine.RunFor(0.2f);
            Assert.False(editor.gameObject.activeSelf);
        }

        [Fact]
        public void WinListerLaysTheWindowsOutInAGridWithTheirNames()
        {
            var lister = new GameObject("WinLister").AddComponent<WinLister>();
            lister.WndParent = new GameObject("Windows").transform;
            lister.WndParent.SetParent(lister.transform);
            foreach (string name in new[] { "SettingsWindow", "BankWindow", "AdWindow" })
                new GameObject(name).transform.SetParent(lister.WndParent);
            lister.TextPrefab = new GameObject("Label");
            lister.TextPrefab.AddComponent<TextMesh>();
            // One frame lays out the three children of WndParent: SettingsWindow, added first,
            // goes to (0, 800, 0) and BankWindow, added second, goes to (700, 0, 0). A label under
            // Texts is named and titled with the Window suffix dropped, so SettingsWindow gives
            // Settings.
            Engine.Frame();

            Assert.Equal(new Vector3(0, 800, 0), lister.WndParent.Find("SettingsWindow").position);
            Assert.Equal(new Vector3(700, 0, 0), lister.WndParent.Find("BankWindow").position);
            Assert.Equal("Settings", lister.transform.Find("Texts/Settings").GetComponent<TextMesh>().text);
        }

        [Fact]
        public void TestScriptLogsItsToysJson()
        {
            var logged = new List<string>();
            // Collects every logged condition while TestScript runs for one frame. The handler is
            // removed before the assert so logs written afterwards do not reach this list.
            Application.LogCallback record = (condition, stack, type) => logged.Add(condition);
            Application.logMessageReceived += record;
            new GameObject("TestScript").AddComponent<TestScript>();
            Engine.Frame();
            Application.logMessageReceived -= record;
            Assert.Contains("{\"toys\":[]}", logged);
        }
    }
}
