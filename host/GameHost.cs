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

        public static void Boot(bool editor = false, RuntimePlatform platform = RuntimePlatform.Android, int width = 1080, int height = 1920, string dataFolder = "data", string language = "en-US")
        {
            Application.isEditor = editor;
            Application.platform = platform;
            // The device's language (e.g. ru, pt-BR): the Android locale's language and country, and the system
            // language as Unity names it (Unknown where it names none).
            var locale = language.Split('-');
            AndroidDevice.Settings["language"] = locale[0];
            AndroidDevice.Settings["country"] = locale.Length > 1 ? locale[1] : "";
            Application.systemLanguage = Enum.TryParse<SystemLanguage>(new System.Globalization.CultureInfo(locale[0]).EnglishName, out var named) ? named : SystemLanguage.Unknown;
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
        /// A button's GUI layer: that of the deepest window it stands in, as GameGui and Gameplay set the current layer
        /// when the window shows (the loading screen's, a level's windows, the pause window's confirm and settings
        /// windows, the skins' windows and the settings' own windows); the debug console's buttons lie over all that it can open over.
        /// </summary>
        static readonly (string Window, int Layer)[] GuiLayers =
        {
            ("LoadingScreen", GameGui.LoadingScreenGuiLayer), ("StartLevelWindow", 1), ("RateInStoreWindow", 1), ("DefeatWindow", 1),
            ("VictoryWindow", 1), ("PauseWindow", 1), ("ChangeSkinsWindow", 1), ("ChangePalettesWindow", 1), ("PauseWindow/ConfirmWindow", 2), ("PauseWindow/SettingsWindow", 2),
            ("ChangeLocaleWindow", 3), ("AboutWindow", 3), ("ResetProgressWindow", 4), ("ResetProgressWindow/Window/ConfirmWindow", 5),
            ("DebugConsole", GameGui.AddGuiLayerForDebugConsole + GameGui.LoadingScreenGuiLayer)
        };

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
            // A renderer's idle and pressed colours; a price text's text; a scroller's first and last scroll stops.
            Placeholder.Setup = c =>
            {
                if (c is SpriteGameRenderer renderer)
                    renderer.ColorTypes = new[] { ColorPalettes.ColorTypes.White, ColorPalettes.ColorTypes.White };
                if (c is IapTextRefresh && c.gameObject.GetComponents<TextMesh>().Length == 0)
                    c.gameObject.AddComponent<TextMesh>();
                if (c is Scroller scroller)
                {
                    scroller.ScrollStepsX = new float[2];
                    scroller.ScrollStepsY = new float[2];
                }
                // The animations the prefabs give: the loading overlay shown while an ad plays, and its spinner,
                // fade in; the victory reward's doubling sign springs up.
                if (c is SpriteGameRenderer overlay && (overlay.name == "LoadingOverlay" || overlay.name == "Spinner"))
                {
                    overlay.AnimationType = SpriteGameRenderer.AnimationTypes.FadeIn;
                    overlay.AnimationSteps = new[] { 0.25f };
                    overlay.AnimationTransparency = new[] { 0f, 1f };
                }
                if (c is GameButton button)
                {
                    var path = "/";
                    for (var t = button.transform; t != null; t = t.parent) path = "/" + t.name.Replace("(Clone)", "") + path;
                    button.GuiLayer = GuiLayers.Where(w => path.Contains("/" + w.Window + "/")).Select(w => w.Layer).DefaultIfEmpty(0).Max();
                }
                if (c is SpriteGameRenderer sign && sign.name == "DoubleSign")
                {
                    sign.AnimationType = SpriteGameRenderer.AnimationTypes.SpikeResizeFromNothing;
                    sign.AnimationSteps = new[] { 0.15f, 0.3f };
                    sign.AnimationSize = new[] { 0f, 1.3f, 1f };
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
            // Bank rows: a gold pack's row holds no hint button or timer and the restore row only its button;
            // their buy buttons show the store's state.
            Resources.RegisterPrefab("MainMenu/Bank/BankItem", p =>
                BankRow(p, "ButtonBuyIap", GameButton.SpecialButtonTypes.IapCommon, "Icon", "DescriptionBar", "Background"));
            Resources.RegisterPrefab("MainMenu/Bank/BankRestorePurchases", p =>
                BankRow(p, "Button", GameButton.SpecialButtonTypes.IapRestorePurchases));
            foreach (var offer in new[] { "SpecialOfferUpgradesPack", "SpecialOfferRevivePack" })
                Resources.RegisterPrefab("MainMenu/Bank/" + offer, p =>
                    p.transform.Find("ButtonBuyIap").gameObject.AddComponent<GameButton>().SpecialButton = GameButton.SpecialButtonTypes.IapCommon);
            // The level's objects wait hidden until a level starts; the phone's back button pauses.
            Resources.RegisterPrefab("MainObjects/LevelScene", p =>
            {
                p.SetActive(false);
                Buttons(p.transform, ("GuiButtons/Pause", GameButton.ButtonActions.GameGuiPause, true));
            });
            Resources.RegisterPrefab("MainObjects/FoodSnake", p =>
            {
                p.AddComponent<FoodSnakeScript>();
                p.SetActive(false);
            });
            // The menu lists' buttons: an upgrade's increase, a palette, a top or bottom skin (in the skins' windows). They act
            // on release wherever the finger lifts (a drag that scrolls the list releases them by force).
            void ListButton(GameObject button, GameButton.ButtonActions action, int guiLayer = 0)
            {
                button.AddComponent<SpriteGameRenderer>();
                var gameButton = button.AddComponent<GameButton>();
                gameButton.ActionOnButtonRelease = action;
                gameButton.GuiLayer = guiLayer;
                gameButton.IgnoreSizeOnRelease = true;
            }
            Resources.RegisterPrefab("MainMenu/Upgrades/UpgradeBar", p => ListButton(p.transform.Find("Increase").gameObject, GameButton.ButtonActions.UpgradesIncrease));
            for (int colors = 1; colors <= 10; colors++)
                Resources.RegisterPrefab("MainMenu/Skins/PaletteBar" + colors, p => ListButton(p, GameButton.ButtonActions.SkinsSelectPalettes, 1));
            Resources.RegisterPrefab("MainMenu/Skins/TopSkinBar", p => ListButton(p.transform.Find("Unlocked").gameObject, GameButton.ButtonActions.SkinsSelectTopSkin, 1));
            Resources.RegisterPrefab("MainMenu/Skins/BottomSkinBar", p => ListButton(p.transform.Find("Unlocked").gameObject, GameButton.ButtonActions.SkinsSelectBottomSkin, 1));
            // The debug console starts closed (its open button shown) in buttons mode.
            Resources.RegisterPrefab("Debug/DebugConsole", p =>
            {
                p.transform.Find("Window").gameObject.SetActive(false);
                p.transform.Find("Window/Log").gameObject.SetActive(false);
            });
            // The level windows' special buttons show the ad's and the store's state; the IAP revive shows its price.
            // Their cancel buttons are Escape buttons, and the pause window's settings are the menu's.
            Resources.RegisterPrefab("MainObjects/AnimatedGuiScene", p =>
            {
                p.transform.Find("DefeatWindow/Buttons/ButtonWatchAd").gameObject.AddComponent<GameButton>().SpecialButton = GameButton.SpecialButtonTypes.WatchAdRevive;
                p.transform.Find("DefeatWindow/Buttons/ButtonBuyIap").gameObject.AddComponent<GameButton>().SpecialButton = GameButton.SpecialButtonTypes.IapRevive;
                p.transform.Find("DefeatWindow/Buttons/ButtonBuyIap/IapPrice").gameObject.AddComponent<IapTextRefresh>().Iap = IapPurchaser.IapPurchaseType.revive1a;
                var doubleGold = p.transform.Find("VictoryWindow/Buttons/ButtonWatchAd");
                doubleGold.gameObject.AddComponent<GameButton>().SpecialButton = GameButton.SpecialButtonTypes.WatchAdDoubleGold;
                foreach (var shadow in new[] { "GoldShadow", "Icon/IconShadow", "Gold/DoubleSign/Shadow" }) doubleGold.Find(shadow);
                Buttons(p.transform, ("StartLevelWindow/Buttons/ButtonNo", GameButton.ButtonActions.StartLevelWindowNo, true),
                    ("PauseWindow/Buttons/ButtonContinue", GameButton.ButtonActions.PauseWindowContinue, true),
                    ("PauseWindow/ConfirmWindow/Background/Buttons/ButtonNo", GameButton.ButtonActions.PauseWindowConfirmNo, true),
                    ("PauseWindow/SettingsWindow/ButtonOk", GameButton.ButtonActions.SettingsPauseOk, true),
                    ("RateInStoreWindow/Window/Buttons/ButtonAskMeLater", GameButton.ButtonActions.RateInStoreWindowAskMeLater, true));
                RegisterSettings(p.transform.Find("PauseWindow/SettingsWindow"));
            });
            Resources.RegisterPrefab("MainObjects/Cursor", p =>
            {
                p.AddComponent<tk2dSprite>();
                p.AddComponent<tk2dSpriteAnimator>();
                p.AddComponent<CursorScript>();
            });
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
            RegisterMenu();
        }

        /// <summary>
        /// The main menu's prefab data: a screen and a tab button per MainMenu.Tabs, the world map snapping
        /// from world to world, a world's levels with their numbers and earned gems, the skins buttons with
        /// their actions, and the settings window.
        /// </summary>
        static void RegisterMenu()
        {
            const string skins = "MenuScreens/Skins/";
            var buttons = new List<(string, GameButton.ButtonActions, bool)>
            {
                (skins + "Block2/ButtonPalettes", GameButton.ButtonActions.SkinsOpenChangePalettesWindow, false),
                (skins + "ChangeSkinsWindow/Buttons/ButtonYes", GameButton.ButtonActions.SkinsChangeSkinsWindowYes, false),
                (skins + "ChangeSkinsWindow/Buttons/ButtonNo", GameButton.ButtonActions.SkinsChangeSkinsWindowNo, true),
                (skins + "ChangePalettesWindow/Buttons/ButtonYes", GameButton.ButtonActions.SkinsChangePalettesWindowYes, false),
                (skins + "ChangePalettesWindow/Buttons/ButtonNo", GameButton.ButtonActions.SkinsChangePalettesWindowNo, true),
            };
            for (var color = MonsterColors.Colors.Pink; color <= MonsterColors.Colors.Yellow; color++)
                buttons.Add((skins + "Block1/" + color + "/Button", GameButton.ButtonActions.SkinsOpenChangeSkinsWindow, false));
            Resources.RegisterPrefab("MainMenu/MainMenuScene", p =>
            {
                GameObject At(string path) => p.transform.Find(path).gameObject;
                // A screen per tab, and its tab button in both screen layouts (the one not in use is hidden).
                foreach (var tab in Enum.GetNames(typeof(MainMenu.Tabs)))
                {
                    At("MenuScreens/" + tab);
                    foreach (var layout in new[] { "Landscape", "Portrait" })
                    {
                        At("Overlay/Tabs/" + layout + "/Tabs/" + tab).AddComponent<SpriteGameRenderer>();
                        At("Overlay/Tabs/" + layout + "/Tabs/" + tab).AddComponent<GameButton>();
                    }
                }
                var worlds = At("MenuScreens/Levels/Worlds").AddComponent<Scroller>();
                worlds.ScrollerType = Scroller.TypeOfScroller.LevelWorlds;
                worlds.FreeScroll = false;
                Buttons(p.transform, buttons.ToArray());
                RegisterSettings(p.transform.Find("MenuScreens/Settings/SettingsWindow"));
            });
            Resources.RegisterPrefab("MainMenu/Levels/World", p =>
            {
                foreach (var level in new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "Bonus1", "Bonus2", "Bonus3" })
                {
                    p.transform.Find(level).gameObject.AddComponent<GameButton>().ActionOnButtonRelease = GameButton.ButtonActions.OpenStartLevelWindow;
                    p.transform.Find(level + "/LevelNumber").gameObject.AddComponent<TextMesh>().text = level.Length == 1 ? level : "";
                    for (int gem = 1; gem <= 3; gem++)
                        p.transform.Find(level + "/Substrate/Gems/Gem" + gem + "/GemShining" + gem).gameObject.AddComponent<tk2dSprite>().SetSprite("GemShining");
                }
            });
        }

        /// <summary>
        /// A settings window's prefab data, the menu's and the pause window's alike: its buttons with their actions,
        /// the about window's texts (named by their keys), a tab per language, the ticks and mute marks, and the
        /// volume bars a finger drags (music 0.3 and sound 0.4 of the height up, centred, half a game field wide).
        /// </summary>
        static void RegisterSettings(Transform window)
        {
            const string about = "AboutWindow/", reset = about + "ResetProgressWindow/Window/";
            var buttons = new List<(string, GameButton.ButtonActions, bool)>
            {
                ("SettingsControls/HintsCheckbox", GameButton.ButtonActions.SettingsCheckboxHints, false),
                ("SettingsControls/NotificationsCheckbox", GameButton.ButtonActions.SettingsCheckboxNotifications, false),
                ("SettingsControls/SoundAndMusic/Sound/Button", GameButton.ButtonActions.SettingsSoundMute, false),
                ("SettingsControls/SoundAndMusic/Music/Button", GameButton.ButtonActions.SettingsMusicMute, false),
                ("SettingsControls/Buttons/ButtonLanguage", GameButton.ButtonActions.SettingsChangeLocale, false),
                ("SettingsControls/Buttons/ButtonAbout", GameButton.ButtonActions.SettingsAbout, false),
                ("SettingsControls/Buttons/ButtonRate", GameButton.ButtonActions.SettingsRate, false),
                ("ChangeLocaleWindow/ButtonOk", GameButton.ButtonActions.SettingsChangeLocaleOk, true),
                (about + "ButtonBack", GameButton.ButtonActions.SettingsAboutBack, true),
                (about + "CreditsList/GameLogo", GameButton.ButtonActions.SettingsAboutResetWindowOpen, false),
                (about + "CreditsList/ButtonSite", GameButton.ButtonActions.SettingsAboutVisitSite, false),
                (about + "CreditsList/ButtonOtherGames", GameButton.ButtonActions.SettingsAboutOtherGames, false),
                (about + "CreditsList/PrivacyPolicy/Link", GameButton.ButtonActions.SettingsAboutPrivacyPolicyLink, false),
                (reset + "Buttons/ButtonResetSoft", GameButton.ButtonActions.SettingsAboutResetSoft, false),
                (reset + "Buttons/ButtonResetHard", GameButton.ButtonActions.SettingsAboutResetHard, false),
                (reset + "Buttons/ButtonBack", GameButton.ButtonActions.SettingsAboutResetBack, true),
                (reset + "ConfirmWindow/Background/Buttons/ButtonYes", GameButton.ButtonActions.DoNothing, false),
                (reset + "ConfirmWindow/Background/Buttons/ButtonNo", GameButton.ButtonActions.SettingsAboutResetConfirmNo, true),
            };
            foreach (var locale in Enum.GetNames(typeof(Localization.Locales)))
                buttons.Add(("ChangeLocaleWindow/Tabs/" + locale, GameButton.ButtonActions.SettingsChangeLocaleTab, false));
            Buttons(window, buttons.ToArray());
            GameObject At(string path) => window.Find(path).gameObject;
            At(reset + "ConfirmWindow").SetActive(false);
            At(about + "ResetProgressWindow").SetActive(false);
            foreach (var key in new[] { "about_version", "about_title_special_thanks", "about_credits_special_thanks" })
                At(about + "CreditsList/LocalizationKeys/" + key).AddComponent<TextMesh>();
            foreach (var mark in new[] { "HintsCheckbox/Checkbox/Enabled", "NotificationsCheckbox/Checkbox/Enabled", "SoundAndMusic/Sound/Button/Disabled", "SoundAndMusic/Music/Button/Disabled" })
                At("SettingsControls/" + mark).AddComponent<tk2dSprite>().SetSprite(mark.EndsWith("Enabled") ? "CheckboxTick" : "MuteCross");
            foreach (var (channel, y) in new[] { ("Sound", 0.4f), ("Music", 0.3f) })
            {
                var bar = At("SettingsControls/SoundAndMusic/" + channel + "/Volume");
                var renderer = bar.AddComponent<SpriteGameRenderer>();
                renderer.RealSizedTexture = false;
                renderer.GameFieldShift = false;
                renderer.XByWidth = 0.5f;
                renderer.YByHeight = y;
                renderer.XSizeByGameField = 0.5f;
                renderer.YSizeByGameField = 0.05f;
                var button = bar.AddComponent<GameButton>();
                button.ActionOnButtonPress = Enum.Parse<GameButton.ButtonActions>("Settings" + channel + "StartChangingVolume");
                button.ActionOnButtonHold = Enum.Parse<GameButton.ButtonActions>("Settings" + channel + "ChangingVolume");
                button.ActionOnButtonRelease = Enum.Parse<GameButton.ButtonActions>("Settings" + channel + "StopChangingVolume");
                At("SettingsControls/SoundAndMusic/" + channel + "/Volume/Fill").AddComponent<tk2dClippedSprite>().SetSprite("VolumeFill");
            }
        }

        /// <summary>Buttons under root with their release actions, at the GUI layers of their windows; a window's cancel button is its Escape button.</summary>
        static void Buttons(Transform root, params (string Path, GameButton.ButtonActions Action, bool Esc)[] buttons)
        {
            foreach (var (path, action, esc) in buttons)
            {
                var button = root.Find(path).gameObject.AddComponent<GameButton>();
                button.ActionOnButtonRelease = action;
                button.IsEscButton = esc;
            }
        }

        /// <summary>A row that holds only the children named (a placeholder would make any child asked for).</summary>
        static void BankRow(GameObject row, string button, GameButton.SpecialButtonTypes buttonType, params string[] children)
        {
            row.AddComponent<SpriteGameRenderer>();
            row.transform.Find(button).gameObject.AddComponent<GameButton>().SpecialButton = buttonType;
            foreach (var child in children) row.transform.Find(child);
            row.IsPlaceholder = false;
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

        /// <summary>The app goes to the background (focus off) or comes back (focus on), as the player sends it.</summary>
        public static void Focus(bool on)
        {
            if (on) EngineLoop.SendToAll("OnApplicationPause", false);
            EngineLoop.SendToAll("OnApplicationFocus", on);
            if (!on) EngineLoop.SendToAll("OnApplicationPause", true);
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

        /// <summary>Presses and releases the button at path through GameButton itself, with the action given where it has none.</summary>
        public static void Do(GameButton.ButtonActions action, string path)
        {
            var target = Find(path) ?? throw new ArgumentException("No object at " + path);
            var button = target.GetComponent<GameButton>();
            // As for a finger (GameControls, GameButton.CheckForCollision): no press is read before the game has
            // loaded or while controls are disabled; a locked or hidden button, or one below the GUI layer on top, takes none.
            var refused = !Main.GameLoaded ? "not taking presses: the game is loading"
                : Gameplay.ControlsTemporaryDisabled ? "not taking presses: controls are disabled"
                : button.Locked ? "locked"
                : !target.gameObject.activeInHierarchy ? "not on the screen"
                : button.GuiLayer < GameGui.CurrentGuiLayer ? "under a window (GUI layer " + button.GuiLayer + " below " + GameGui.CurrentGuiLayer + ")" : null;
            if (refused != null)
            {
                Console.WriteLine("The button at " + path + " is " + refused + ".");
                return;
            }
            // The action is lent for this press only to a button that has none (its prefab datum is missing); one it has is kept.
            var lent = button.ActionOnButtonRelease == GameButton.ButtonActions.DoNothing;
            if (lent) button.ActionOnButtonRelease = action;
            else if (button.ActionOnButtonRelease != action)
                Console.WriteLine("The button at " + path + " does " + button.ActionOnButtonRelease + ", not " + action + "; pressed with its own.");
            button.PressThisButton();
            RunFrames(1);
            button.ReleaseThisButton(false, true);
            if (lent && button.ActionOnButtonRelease == action) button.ActionOnButtonRelease = GameButton.ButtonActions.DoNothing;
            RunFrames(1);
        }

        /// <summary>The renderer's stand-in: each active object that would draw a text or a sprite, by path, with its
        /// button, the cursor's place, the music it plays and the sound it played last, with their volumes.</summary>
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
            string Part(float part) => part.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
            if (sprite != null && sprite.CurrentSprite.name != "")
            {
                var clip = sprite is tk2dClippedSprite clipped ? clipped.ClipRect : new Rect(0, 0, 1, 1);
                shown.Add("[" + sprite.CurrentSprite.name + (clip.width < 1 ? " clipped to " + Part(clip.width) : "") + (clip.height < 1 ? " clipped in height to " + Part(clip.height) : "") + "]");
            }
            // The cursor is seen where it stands, in screen pixels.
            if (t.gameObject.GetComponents<CursorScript>().Length > 0)
            {
                var origin = Camera.main.ScreenToWorldPoint(Vector3.zero);
                var pixel = (Vector2)(Camera.main.ScreenToWorldPoint(new Vector3(1, 1, 0)) - origin);
                shown.Add("at " + Math.Round((t.position.x - origin.x) / pixel.x) + "," + Math.Round((t.position.y - origin.y) / pixel.y));
            }
            if (button != null) shown.Add("(button" + (button.Locked ? ", locked" : "") + (button.IsHighlighted ? ", highlighted" : "") + ")");
            if (audio != null && audio.isPlaying) shown.Add("playing " + audio.clip.name + " at volume " + audio.volume);
            if (audio != null && audio.LastOneShot != null) shown.Add("played " + audio.LastOneShot.name + " at volume " + audio.LastOneShotVolume);
            if (shown.Count > 0) yield return path + ": " + string.Join(" ", shown);
            foreach (Transform child in t)
                foreach (var line in Describe(child, path + "/" + child.name))
                    yield return line;
        }
    }
}
