/*
 * Drives the editor-only debug tools of a booted game by pressing their keys and console buttons
 * through the host, then reads the player state, game speed, windows, screen size and debug texts
 * they change. Each test starts from BootToMenu, and most end by requiring no logged errors beyond
 * those the test expects. The working folder and the time scale are process-wide, so a test that
 * changes either puts it back in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The editor's debug keys, debug console and trailer scenario, in the editor's play mode.</summary>
    public class EditorToolsTests
    {
        /// <summary>
        /// Name of the spawned debug console object, the root of every console path below.
        /// </summary>
        const string Console = "DebugConsole(Clone)";

        /// <summary>
        /// Marks the tutorial done and saves it before pressing Play, so Play opens the main menu;
        /// clearing the error list after the wait leaves only errors raised by the test itself.
        /// </summary>
        static void BootToMenu()
        {
            Play.Boot(editor: true);
            Main.PlayerState.TutorialCompleted = true;
            PlayerState.Save("test: tutorial done", false);
            GameHost.Do(GameButton.ButtonActions.StartGame, "GameLoader/LoadingScreen/BottomPart/Part/PlayButton");
            GameHost.Wait(2);
            UnityEngine.Debug.Errors.Clear();
        }

        /// <summary>
        /// Splits a chord on '+' and parses each part as a KeyCode name, so "LeftControl+V" presses
        /// LeftControl and V together; a name that is no KeyCode makes Enum.Parse throw.
        /// </summary>
        static void Keys(string keys) => GameHost.Key(Array.ConvertAll(keys.Split('+'), Enum.Parse<KeyCode>));

        [Fact]
        public void DebugKeysDoTheirJobsInMenuAndLevel()
        {
            BootToMenu();
            // Screenshots go to ../Screenshots from the working folder, as from a Unity project folder.
            var project = Directory.CreateDirectory(Path.Combine(Play.DataFolder, "project")).FullName;
            // The old working folder is kept so the finally block can put it back even when an
            // assertion fails.
            var folder = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(project);
            try
            {
                Keys("G");
                // G sets the gold to 127 here, and D then lowers it to 63.
                Assert.Equal(127, Main.PlayerState.Gold);
                Keys("D");
                Assert.Equal(63, Main.PlayerState.Gold);
                Keys("W");
                // W gives world 1, level 1 its first two gems; R clears that level's gems again.
                Assert.Equal(new[] { 1, 1, 0 }, Main.PlayerState.Worlds[0].Levels[0].Gems);
                Keys("R");
                Assert.Equal(0, Main.PlayerState.Worlds[0].Levels[0].GemsSummary());
                // These keys are only checked for logging no error, which the check after the
                // finally block catches.
                foreach (var key in new[] { "Q", "T", "Z", "L", "Pause", "LeftControl+V", "KeypadMinus" }) Keys(key);
                Keys("H");
                Assert.False(Main.PlayerState.SushiHintsEnabled);
                Keys("X");
                Assert.True(DebugGame.UseCustomScreenSafeArea);
                Keys("LeftControl+C");
                Assert.StartsWith("HsvColor.FromHsv(", GUIUtility.systemCopyBuffer);
                Keys("V");
                GameHost.RunFrames(2);
                Keys("V");
                Keys("P");
                Assert.True(Directory.GetFiles(Path.Combine(Play.DataFolder, "Screenshots")).Length >= 3);
                // The first C shows the console with the screenshot message already in its log;
                // the second C hides it.
                Keys("C");
                Assert.Contains("Screenshot captured", Main.DebugConsoleLogText.text);
                Keys("C");
                Assert.False(Main.DebugConsole.activeSelf);

                Level.StartNewLevel(0, 0, Gameplay.GuiAnimationType.None);
                GameHost.Wait(2);
                // In a level, S toggles the speed between 0 and the level's own speed, and
                // KeypadPlus raises it above that.
                Keys("S");
                Assert.Equal(0f, GameTime.CurrentGameSpeed);
                Keys("S");
                Assert.Equal(GameTime.LevelGameSpeed, GameTime.CurrentGameSpeed);
                Keys("KeypadPlus");
                Assert.True(GameTime.CurrentGameSpeed > GameTime.LevelGameSpeed);
                // W wins and R restarts, closing the victory window; L loses, and D on the defeat
                // window is only checked for errors.
                Keys("W");
                GameHost.Wait(5);
                Assert.True(Main.VictoryWindow.gameObject.activeSelf);
                Keys("R");
                GameHost.Wait(1);
                Assert.False(Main.VictoryWindow.gameObject.activeSelf);
                Keys("L");
                GameHost.Wait(5);
                Assert.True(Main.DefeatWindow.gameObject.activeSelf);
                Keys("D");
                GameHost.Wait(1);
            }
            finally
            {
                Directory.SetCurrentDirectory(folder);
            }
            Assert.Empty(UnityEngine.Debug.Errors);
        }

        [Fact]
        public void DebugConsoleOpensSwitchesModesClearsAndShowsOverlays()
        {
            BootToMenu();
            // LeftControl+V logs its palette message while no console exists yet; C then brings
            // the console up.
            Keys("LeftControl+V");
            Keys("C");
            // A message logged before the console existed is replayed into its log.
            Assert.Contains("To set custom palette", Main.DebugConsoleLogText.text);
            Assert.False(GameHost.Find(Console + "/Window").gameObject.activeSelf);
            GameHost.Do(GameButton.ButtonActions.DebugOpenConsole, Console + "/OpenButton");
            Assert.False(GameHost.Find(Console + "/OpenButton").gameObject.activeSelf);
            GameHost.Do(GameButton.ButtonActions.DebugSwitchModeToLog, Console + "/Window/SwitchModeButton");
            Assert.True(GameHost.Find(Console + "/Window/Log").gameObject.activeSelf);
            Assert.Equal("Buttons", GameHost.Find(Console + "/Window/SwitchModeButton/Text").GetComponent<TextMesh>().text);
            GameHost.Do(GameButton.ButtonActions.DebugClearLog, Console + "/Window/ClearButton");
            Assert.Equal("", Main.DebugConsoleLogText.text);
            GameHost.Do(GameButton.ButtonActions.DebugSwitchModeToButtons, Console + "/Window/SwitchModeButton");

            // The live overlays write to the debug text made while loading.
            GameHost.Do(GameButton.ButtonActions.DebugConsoleButton, Console + "/Window/ButtonsList/ToggleAdStatus");
            GameHost.RunFrames(1);
            // The ad status overlay is read one frame after being toggled on, then toggled off;
            // the level stats overlay stays on and shows the monster count once a level starts.
            Assert.StartsWith("Video ad status: Ready", DebugGame.RealTimeText.text);
            GameHost.Do(GameButton.ButtonActions.DebugConsoleButton, Console + "/Window/ButtonsList/ToggleAdStatus");
            GameHost.Do(GameButton.ButtonActions.DebugConsoleButton, Console + "/Window/ButtonsList/ToggleShowLevelStats");
            GameHost.Do(GameButton.ButtonActions.DebugCloseConsole, Console + "/Window/CloseButton");
            Assert.True(GameHost.Find(Console + "/OpenButton").gameObject.activeSelf);
            Level.StartNewLevel(0, 0, Gameplay.GuiAnimationType.None);
            GameHost.RunFrames(1);
            Assert.Contains("Number of monsters: 2-4", DebugGame.RealTimeText.text);

            GameHost.Do(GameButton.ButtonActions.DebugOpenConsole, Console + "/OpenButton");
            // Opening the console in a level pauses the game; removing the console hides it and
            // lifts the pause.
            Assert.True(Gameplay.GamePaused);
            GameHost.Do(GameButton.ButtonActions.DebugRemoveConsole, Console + "/Window/RemoveButton");
            Assert.False(Main.DebugConsole.activeSelf);
            Assert.False(Gameplay.GamePaused);
            Assert.Empty(UnityEngine.Debug.Errors);
        }

        [Fact]
        public void EveryConsoleButtonRunsItsCase()
        {
            BootToMenu();
            Keys("C");
            // Each value of the button type enum is pressed through the console button of the same
            // name.
            foreach (DebugGame.ConsoleButtonType type in Enum.GetValues(typeof(DebugGame.ConsoleButtonType)))
            {
                // As a user would: wait for the controls, bring the console back, open it and show its buttons.
                Play.WaitForControls();
                if (!Main.DebugConsole.activeSelf) Keys("C");
                if (!GameHost.Find(Console + "/Window").gameObject.activeSelf)
                    GameHost.Do(GameButton.ButtonActions.DebugOpenConsole, Console + "/OpenButton");
                if (!GameHost.Find(Console + "/Window/ButtonsList").gameObject.activeSelf)
                    GameHost.Do(GameButton.ButtonActions.DebugSwitchModeToButtons, Console + "/Window/SwitchModeButton");
                // Gold before the press, for the AddGold check: 10 gold before means 10 * 5 + 127
                // = 177 after.
                var gold = Main.PlayerState.Gold;
                GameHost.Do(GameButton.ButtonActions.DebugConsoleButton, Console + "/Window/ButtonsList/" + type);
                // A fifth of a second lets the effect show before its case is checked; types
                // without a case are only pressed.
                GameHost.Wait(0.2f);
                if (type == DebugGame.ConsoleButtonType.ShowPlayerState) Assert.Contains("SAVED PROGRESS:", Main.DebugConsoleLogText.text);
                if (type == DebugGame.ConsoleButtonType.AddGold) Assert.Equal(gold * 5 + 127, Main.PlayerState.Gold);
                if (type == DebugGame.ConsoleButtonType.StartTutorial) Assert.True(Level.CurrentLevelIsTutorial());
                if (type == DebugGame.ConsoleButtonType.StartScenarioForTrailer) Assert.Equal(1080, Screen.height);
            }
            Assert.Contains("application info", Main.DebugConsoleLogText.text);
            // The only error is the one the TestLogError button logs.
            Assert.Single(UnityEngine.Debug.Errors);
        }

        [Fact]
        public void TrailerRunsThroughItsThreeScreenSizesToItsEnd()
        {
            BootToMenu();
            // Frames of 1/30 s, as an editor running at 30 frames a second: every gap the trailer
            // waits is scaled time, so its 283 s take half the host's frames.
            Time.timeScale = 2f;
            try
            {
                // O starts the trailer; Time.time at that press is the first pass start, and each
                // later change of screen height adds another.
                Keys("O");
                var passStarts = new System.Collections.Generic.List<float> { Time.time };
                bool paletteChosen = false, skinChosen = false;
                int upgrades = 0;
                // Each pass takes the same scripted time, so the last one ends as long after its start
                // as the first did.
                while (passStarts.Count < 3 || Time.time < passStarts[2] + passStarts[1] - passStarts[0] + 1f)
                {
                    var height = Screen.height;
                    GameHost.RunFrames(1);
                    if (Screen.height != height) passStarts.Add(Time.time);
                    // Palette 8 and top skin 20 only need to be seen selected on some frame, so
                    // the flags are ORed across frames.
                    paletteChosen |= Main.MainMenuChangePalettesList.Find("8/Selected").gameObject.activeSelf;
                    skinChosen |= Main.MainMenuChangeTopSkinsList.Find("20/Selected").gameObject.activeSelf;
                    upgrades = Math.Max(upgrades, Main.PlayerState.UpgradesCurrentProgress.Sum());
                    // Fails at once, listing the logged errors, if any error is logged or 400 s
                    // pass from the first start.
                    Assert.True(Time.time < passStarts[0] + 400 && UnityEngine.Debug.Errors.Count == 0, string.Join("\n", UnityEngine.Debug.Errors));
                }
                Assert.Equal(new Vector2(1920, 886), new Vector2(Screen.width, Screen.height));
                Assert.True(DebugGame.UseCustomScreenSafeArea);
                Assert.True(paletteChosen && skinChosen);
                // Upgrades 0 to 6 bought 55 times in all from none.
                Assert.Equal(55, upgrades);
            }
            finally
            {
                // Puts the time scale back even when the loop fails, so later tests run at normal
                // speed.
                Time.timeScale = 1f;
            }
        }

        [Fact]
        public void UncompletingAnObjectiveTakesItsGemProgressBack()
        {
            BootToMenu();
            GameHost.Do(GameButton.ButtonActions.OpenStartLevelWindow, "MainMenuScene(Clone)/MenuScreens/Levels/Worlds/1/1");
            Play.WaitForControls();
            const string objective = "AnimatedGuiScene(Clone)/StartLevelWindow/Objectives/Objective1/";
            // Index of this achievement in AchievementsProgress.
            var gems = (int)Achievements.AchievementType.CollectProgressGems5;

            // Completing the objective adds 1 to that achievement; uncompleting must take it back
            // to 0 and leave the level with no gems.
            GameHost.Do(GameButton.ButtonActions.DebugCompleteObjectiveInLevelStartWindow, objective + "Reward/Uncompleted/Complete");
            Assert.Equal(1, Main.PlayerState.AchievementsProgress[gems]);
            GameHost.Do(GameButton.ButtonActions.DebugUncompleteObjectiveInLevelStartWindow, objective + "Reward/Uncomplete");

            Assert.Equal(0, Main.PlayerState.AchievementsProgress[gems]);
            Assert.Equal(0, Main.PlayerState.Worlds[0].Levels[0].GemsSummary());
        }
    }
}
