using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// Does the Unity player's part: sets up the device, says what the absent prefabs carry, makes the
    /// scene object that holds GameLoader and the main camera, runs frames and feeds input.
    /// </summary>
    public static class GameHost
    {
        public const float FrameTime = 1f / 60f;

        public static void Boot(bool editor = false, RuntimePlatform platform = RuntimePlatform.Android, int width = 1080, int height = 1920, string dataFolder = "data")
        {
            Application.isEditor = editor;
            Application.platform = platform;
            Application.persistentDataPath = Path.GetFullPath(dataFolder);
            UnityEngine.Screen.SetResolution(width, height, FullScreenMode.FullScreenWindow);
            RegisterPrefabs();

            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            var loader = new GameObject("GameLoader") { IsPlaceholder = true };
            loader.AddComponent<DelayedMethodsScript>();
            loader.AddComponent<GameLoader>();
        }

        /// <summary>
        /// The prefab data this project does not have: which of the game's components each prefab carries.
        /// Every other object is a placeholder that gains what the code asks of it. A sprite renderer only
        /// probes its own object for sprites, texts, buttons, scrollers and text shadows.
        /// </summary>
        static void RegisterPrefabs()
        {
            Placeholder.OptionalComponents.UnionWith(new[]
            {
                typeof(tk2dSprite), typeof(tk2dClippedSprite), typeof(tk2dTiledSprite), typeof(tk2dSlicedSprite),
                typeof(TextMesh), typeof(GameButton), typeof(Scroller)
            });
            Placeholder.IsOptionalChild = name => name.EndsWith("Shadow");
            // A renderer's idle and pressed colours; a scroller's two stops on each axis.
            Placeholder.Setup = c =>
            {
                if (c is SpriteGameRenderer renderer)
                    renderer.ColorTypes = new[] { ColorPalettes.ColorTypes.White, ColorPalettes.ColorTypes.White };
                if (c is Scroller scroller)
                {
                    scroller.ScrollStepsX = new float[2];
                    scroller.ScrollStepsY = new float[2];
                }
            };
            Resources.RegisterAudioFolder("Music");
            Resources.RegisterPrefab("MainObjects/Main", p => p.AddComponent<Main>());
            Resources.RegisterPrefab("MainObjects/Music", p => p.AddComponent<Music>());
            Resources.RegisterPrefab("MainObjects/Sounds", p =>
            {
                var sounds = p.AddComponent<Sounds>();
                foreach (var field in typeof(Sounds).GetFields().Where(f => f.FieldType == typeof(AudioClip[])))
                    field.SetValue(sounds, new[] { new AudioClip { name = field.Name } });
            });
            // The level's objects wait hidden until a level starts.
            Resources.RegisterPrefab("MainObjects/LevelScene", p => p.SetActive(false));
            Resources.RegisterPrefab("MainObjects/FoodSnake", p =>
            {
                p.AddComponent<FoodSnakeScript>();
                p.SetActive(false);
            });
            // The menu's tab buttons, one per MainMenu.Tabs in both layouts (the one for the other
            // orientation waits hidden).
            Resources.RegisterPrefab("MainMenu/MainMenuScene", p =>
            {
                foreach (var layout in new[] { "Landscape", "Portrait" })
                    foreach (var tab in new[] { "Levels", "Upgrades", "Skins", "Bank", "Settings" })
                    {
                        var button = p.transform.Find("Overlay/Tabs/" + layout + "/Tabs/" + tab).gameObject;
                        button.AddComponent<SpriteGameRenderer>();
                        button.AddComponent<GameButton>().IsTab = true;
                    }
            });
            // The menu lists' buttons: an upgrade's increase, a palette, a top or bottom skin. They act
            // on release wherever the finger lifts (a drag that scrolls the list releases them by force).
            void ListButton(GameObject button, GameButton.ButtonActions action)
            {
                button.AddComponent<SpriteGameRenderer>();
                var gameButton = button.AddComponent<GameButton>();
                gameButton.ActionOnButtonRelease = action;
                gameButton.IgnoreSizeOnRelease = true;
            }
            Resources.RegisterPrefab("MainMenu/Upgrades/UpgradeBar", p => ListButton(p.transform.Find("Increase").gameObject, GameButton.ButtonActions.UpgradesIncrease));
            for (int colors = 1; colors <= 10; colors++)
                Resources.RegisterPrefab("MainMenu/Skins/PaletteBar" + colors, p => ListButton(p, GameButton.ButtonActions.SkinsSelectPalettes));
            Resources.RegisterPrefab("MainMenu/Skins/TopSkinBar", p => ListButton(p.transform.Find("Unlocked").gameObject, GameButton.ButtonActions.SkinsSelectTopSkin));
            Resources.RegisterPrefab("MainMenu/Skins/BottomSkinBar", p => ListButton(p.transform.Find("Unlocked").gameObject, GameButton.ButtonActions.SkinsSelectBottomSkin));
            // The debug console starts closed (its open button shown) in buttons mode.
            Resources.RegisterPrefab("Debug/DebugConsole", p =>
            {
                p.transform.Find("Window").gameObject.SetActive(false);
                p.transform.Find("Window/Log").gameObject.SetActive(false);
            });
            // The loading overlay (shown while an ad plays) and its spinner fade in.
            Resources.RegisterPrefab("MainObjects/AnimatedGuiScene", p =>
            {
                foreach (var path in new[] { "LoadingOverlay", "LoadingOverlay/Spinner" })
                {
                    var overlay = p.transform.Find(path).gameObject.AddComponent<SpriteGameRenderer>();
                    overlay.AnimationType = SpriteGameRenderer.AnimationTypes.FadeIn;
                    overlay.AnimationSteps = new[] { 0.25f };
                    overlay.AnimationTransparency = new[] { 0f, 1f };
                }
            });
            Resources.RegisterPrefab("MainObjects/Cursor", p => p.AddComponent<CursorScript>());
            Resources.RegisterPrefab("MainObjects/Trash", p => p.AddComponent<TrashClean>());
            Resources.RegisterPrefab("Items/Item", p =>
            {
                p.AddComponent<tk2dSprite>();
                p.AddComponent<tk2dSpriteAnimator>();
                p.AddComponent<SpriteGameRenderer>();
                p.AddComponent<Item>();
            });
            Resources.RegisterPrefab("Texts/FloatingText", p =>
            {
                p.AddComponent<TextMesh>();
                p.AddComponent<SpriteGameRenderer>();
                p.AddComponent<FloatingText>();
            });
            Resources.RegisterPrefab("Characters/Character", p =>
            {
                p.AddComponent<SpriteGameRenderer>();
                p.AddComponent<Character>();
            });
            Resources.RegisterPrefab("Characters/Trash", p =>
            {
                p.AddComponent<SpriteGameRenderer>();
                p.AddComponent<Character>().CharacterClass = Character.CharacterClasses.Trash;
            });
        }

        static bool _loadedReported;

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                EngineLoop.RunFrame(FrameTime);
                if (!_loadedReported && Main.GameLoaded)
                {
                    _loadedReported = true;
                    Console.WriteLine("Game loaded: all loading steps done, the play button is unlocked.");
                }
            }
        }

        public static void Wait(float seconds) => RunFrames((int)Math.Ceiling(seconds / FrameTime));

        /// <summary>A finger (and, as Unity does on a phone, the mouse) down at a screen pixel for the frames given, then up.</summary>
        public static void Tap(float x, float y, int frames = 1)
        {
            var position = new Vector3(x, y, 0);
            Input.PressMouse(0, position);
            Input.SetTouch(position, TouchPhase.Began);
            RunFrames(frames);
            Input.ReleaseMouse(0);
            Input.SetTouch(position, TouchPhase.Ended);
            RunFrames(1);
        }

        /// <summary>The keys held down together for one frame (e.g. LeftControl and C), then released.</summary>
        public static void Key(params KeyCode[] keys)
        {
            foreach (var key in keys) Input.PressKey(key);
            RunFrames(1);
            foreach (var key in keys) Input.ReleaseKey(key);
        }

        public static Transform Find(string path)
        {
            var parts = path.Split('/', 2);
            var root = SceneManager.GetActiveScene().GetRootGameObjects().LastOrDefault(go => go.name == parts[0]);
            if (root == null || parts.Length == 1) return root?.transform;
            return root.transform.Find(parts[1]);
        }

        /// <summary>Gives the button at path the action, then presses and releases it through GameButton itself.</summary>
        public static void Do(GameButton.ButtonActions action, string path)
        {
            var target = Find(path) ?? throw new ArgumentException("No object at " + path);
            var button = target.GetComponent<GameButton>();
            button.ActionOnButtonRelease = action;
            button.PressThisButton();
            RunFrames(1);
            button.ReleaseThisButton(false, true);
            RunFrames(1);
        }

        /// <summary>The renderer's stand-in: each active object that would draw a text or a sprite, by path, with its
        /// button and the music or sound it plays.</summary>
        public static IEnumerable<string> ScreenContents()
        {
            foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects())
                foreach (var line in Describe(root.transform, root.name))
                    yield return line;
        }

        static IEnumerable<string> Describe(Transform t, string path)
        {
            if (!t.gameObject.activeSelf) yield break;
            var shown = new List<string>();
            var text = t.gameObject.GetComponents<TextMesh>().FirstOrDefault();
            var sprite = t.gameObject.GetComponents<tk2dBaseSprite>().FirstOrDefault();
            var button = t.gameObject.GetComponents<GameButton>().FirstOrDefault();
            var audio = t.gameObject.GetComponents<AudioSource>().FirstOrDefault();
            if (text != null && text.text != "") shown.Add("\"" + text.text.Replace("\n", "\\n") + "\"");
            if (sprite != null && sprite.CurrentSprite.name != "") shown.Add("[" + sprite.CurrentSprite.name + "]");
            if (button != null) shown.Add("(button" + (button.Locked ? ", locked" : "") + (button.IsHighlighted ? ", highlighted" : "") + ")");
            if (audio != null && audio.isPlaying) shown.Add("playing " + audio.clip.name);
            if (shown.Count > 0) yield return path + ": " + string.Join(" ", shown);
            foreach (Transform child in t)
                foreach (var line in Describe(child, path + "/" + child.name))
                    yield return line;
        }
    }
}
