// Stand-in for the Unity engine's assets and their components: Resources (prefabs are blank placeholders
// carrying the components the host registered for their path; a TextAsset is read from the Resources folder
// beside the program; audio is a blank clip), TextAsset, AudioClip, AudioSource (plays nothing) and TextMesh
// (keeps its text; nothing is drawn).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>();
        static readonly Dictionary<string, Object> Loaded = new Dictionary<string, Object>();
        static readonly List<string> AudioFolders = new List<string>();
        /// <summary>Where the text assets are read from: the Resources folder copied beside the program.</summary>
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>What the absent prefab at path carries: setup adds its components to the blank placeholder.</summary>
        public static void RegisterPrefab(string path, Action<GameObject> setup) => Prefabs[path] = setup;

        /// <summary>Paths under this folder load as blank audio clips.</summary>
        public static void RegisterAudioFolder(string folder) => AudioFolders.Add(folder.TrimEnd('/') + "/");

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            if (Loaded.TryGetValue(path, out var cached)) return cached;
            Object asset;
            var file = Directory.Exists(Path.GetDirectoryName(Path.Combine(Folder, path)))
                ? Directory.GetFiles(Path.GetDirectoryName(Path.Combine(Folder, path)), Path.GetFileName(path) + ".*").FirstOrDefault()
                : null;
            if (file != null) asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            else if (type == typeof(AudioClip) || AudioFolders.Any(path.StartsWith)) asset = new AudioClip { name = Path.GetFileName(path) };
            else
            {
                var prefab = new GameObject(Path.GetFileName(path)) { IsPlaceholder = true, IsAsset = true };
                if (Prefabs.TryGetValue(path, out var setup)) setup(prefab);
                asset = prefab;
            }
            Loaded[path] = asset;
            return type.IsInstanceOfType(asset) ? asset : null;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>Stand-in record of the clip last played one-shot, and the volume it played at.</summary>
        public AudioClip LastOneShot;
        public float LastOneShotVolume;

        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
            LastOneShot = oneShot;
            LastOneShotVolume = volume * volumeScale;
        }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public class Font : Object { }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public float characterSize = 1f;
        public int fontSize;
        public FontStyle fontStyle;
        public Font font;
        public float offsetZ;
        public float lineSpacing = 1f;
        public float tabSize = 4f;
        public bool richText = true;
        public TextAnchor anchor;
        public TextAlignment alignment;
    }
}
