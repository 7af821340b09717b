using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Assets.Scripts;
using Host;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>Boots a fresh game on the stand-in engine the way the host does, with its own saved data.</summary>
    public static class Play
    {
        public static string DataFolder;

        /// <summary>The game's statics as a new process has them, taken before any test plays.</summary>
        static readonly (FieldInfo Field, object Value)[] InitialStatics = typeof(Main).Assembly.GetTypes()
            .Where(t => t.Namespace == "Assets.Scripts" && !t.ContainsGenericParameters)
            .SelectMany(t => { RuntimeHelpers.RunClassConstructor(t.TypeHandle); return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic); })
            .Where(f => !f.IsLiteral && !f.IsInitOnly)
            .Select(f => (f, Copy(f.GetValue(null)))).ToArray();

        static object Copy(object value) => value is Array array ? array.Clone()
            : value is IEnumerable && !(value is string) ? Activator.CreateInstance(value.GetType(), value) : value;

        public static void Boot(bool editor = false, bool keepData = false)
        {
            EngineLoop.Reset();
            foreach (var (field, value) in InitialStatics) field.SetValue(null, Copy(value));
            Debug.Errors.Clear();
            if (!keepData || DataFolder == null)
                DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            GameHost.Boot(editor, editor ? RuntimePlatform.LinuxEditor : RuntimePlatform.Android, dataFolder: DataFolder);
            for (int i = 0; i < 600 && !Main.GameLoaded; i++) GameHost.RunFrames(1);
        }
    }
}
