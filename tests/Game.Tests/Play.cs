using System;
using System.IO;
using Assets.Scripts;
using Host;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>Boots a fresh game on the stand-in engine the way the host does, with its own saved data.</summary>
    public static class Play
    {
        public static string DataFolder;

        public static void Boot(bool editor = false, bool keepData = false)
        {
            EngineLoop.Reset();
            Debug.Errors.Clear();
            // A real player starts each run in a new process; these statics outlive a reboot in one.
            Main.GameLoaded = false;
            Character.AllCharacters.Clear();
            GameButton.AllGameButtons.Clear();
            Scroller.AllScrollers.Clear();
            Gameplay.CurrentGameState = Gameplay.GameState.MainMenu;
            GameGui.CurrentGuiLayer = GameGui.LoadingScreenGuiLayer;
            if (!keepData || DataFolder == null)
                DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            GameHost.Boot(editor, editor ? RuntimePlatform.LinuxEditor : RuntimePlatform.Android, dataFolder: DataFolder);
            for (int i = 0; i < 600 && !Main.GameLoaded; i++) GameHost.RunFrames(1);
        }
    }
}
