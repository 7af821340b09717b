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
            // The game's statics outlive a boot (one process plays many): as at a first start no level runs, and the
            // load chain runs again and lists the characters and the strip's items anew.
            Gameplay.CurrentGameState = Gameplay.GameState.MainMenu;
            Main.GameLoaded = false;
            Character.AllCharacters.Clear();
            FoodSnakeScript.Items = null;
            if (!keepData || DataFolder == null)
                DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            GameHost.Boot(editor, editor ? RuntimePlatform.LinuxEditor : RuntimePlatform.Android, dataFolder: DataFolder);
            for (int i = 0; i < 600 && !Main.GameLoaded; i++) GameHost.RunFrames(1);
        }
    }
}
