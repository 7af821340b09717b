using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts;
using Host;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>Boots a fresh game on the stand-in engine the way the host does, with its own saved data.</summary>
    public static class Play
    {
        public static string DataFolder;
        /// <summary>The game's static fields as a fresh process has them: each boot starts from these, as a new player does.</summary>
        static readonly Dictionary<FieldInfo, object> FreshStatics = typeof(Main).Assembly.GetTypes()
            .Where(t => !t.IsGenericTypeDefinition && !t.Name.Contains('<'))
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly && !f.Name.Contains('<'))
            .ToDictionary(f => f, f => Copy(f.GetValue(null)));

        static object Copy(object value) => value is Array array ? array.Clone()
            : value is System.Collections.ICollection && value.GetType().IsGenericType ? Activator.CreateInstance(value.GetType(), value) : value;

        public static void Boot(bool editor = false, bool keepData = false, string language = "en-US", bool waitForLoad = true)
        {
            EngineLoop.Reset();
            Debug.Errors.Clear();
            if (!keepData || DataFolder == null)
                DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            foreach (var fresh in FreshStatics) fresh.Key.SetValue(null, Copy(fresh.Value));
            GameHost.Boot(editor, editor ? RuntimePlatform.LinuxEditor : RuntimePlatform.Android, dataFolder: DataFolder, language: language);
            for (int i = 0; i < 600 && waitForLoad && !Main.GameLoaded; i++) GameHost.RunFrames(1);
        }

        /// <summary>Runs frames until the controls take presses again (a window's animation is over), as a player waits.</summary>
        public static void WaitForControls()
        {
            for (int i = 0; i < 600 && Gameplay.ControlsTemporaryDisabled; i++) GameHost.RunFrames(1);
        }
    }
}
