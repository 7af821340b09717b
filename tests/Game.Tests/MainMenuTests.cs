/*
 * Presses the main menu's buttons through the host as its do command presses them, and checks the
 * screens, windows, saved state, texts and opened links that follow. OpenMenu builds each test's
 * starting save: it boots, lets the test edit the state, saves it, boots again on the kept data
 * and presses Play. Do waits for the controls before each press and half a second after, while
 * Saved reloads the save so checks read what reached storage. The last test scans the source
 * folder for text keys and looks each one up in every language.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Scripts;
using Host;
using UnityEngine;
using Xunit;
using A = Assets.Scripts.GameButton.ButtonActions;

namespace Game.Tests
{
    /// <summary>The main menu's jobs, pressed through GameButton as the host's `do` presses them.</summary>
    public class MainMenuTests
    {
        /// <summary>
        /// Path prefixes: M is the menu screens, Tab the portrait tab bar, Map the world list on
        /// the Levels screen.
        /// </summary>
        const string M = "MainMenuScene(Clone)/MenuScreens/", Tab = "MainMenuScene(Clone)/Overlay/Tabs/Portrait/Tabs/", Map = M + "Levels/Worlds/";
        /// <summary>
        /// Up, Sk and Set lie under the menu screens; Gui holds the animated windows used in both
        /// the menu and levels.
        /// </summary>
        const string Up = M + "Upgrades/", Sk = M + "Skins/", Set = M + "Settings/SettingsWindow/", Gui = "AnimatedGuiScene(Clone)/";

        // A saved game (tutorial done) loaded anew, then Play pressed: the menu on the Levels tab.
        static void OpenMenu(Action<PlayerState> save, bool editor = false)
        {
            // Boots a fresh game, lets the caller edit the state after the tutorial flag is set,
            // saves it, then boots again keeping the data so the menu reads that save.
            Play.Boot(editor);
            Main.PlayerState.TutorialCompleted = true;
            save(Main.PlayerState);
            PlayerState.Save("test");
            Play.Boot(editor, keepData: true);
            Do(A.StartGame, "GameLoader/LoadingScreen/BottomPart/Part/PlayButton");
            GameHost.Wait(2);
        }

        /// <summary>
        /// Waits until the controls are ready before the press and half a second after it, so each
        /// step starts from a settled screen.
        /// </summary>
        static void Do(A action, string path)
        {
            Play.WaitForControls();
            GameHost.Do(action, path);
            GameHost.Wait(0.5f);
        }

        /// <summary>
        /// Uses activeInHierarchy, so a path counts as hidden when any parent is inactive.
        /// </summary>
        static bool Shown(string path) => GameHost.Find(path).gameObject.activeInHierarchy;
        static bool Locked(string path) => GameHost.Find(path).GetComponent<GameButton>().Locked;
        static string Text(string path) => GameHost.Find(path).GetComponent<TextMesh>().text;
        /// <summary>
        /// Loads the save back into Main.PlayerState and returns it, so the state in play after a
        /// check is the one read from storage.
        /// </summary>
        static PlayerState Saved() { PlayerState.Load("test"); return Main.PlayerState; }

        [Fact]
        public void TabsShowTheirScreensAndEscapeClosesAWindowGoesBackToLevelsThenQuits()
        {
            OpenMenu(s => { });
            foreach (var tab in new[] { "Upgrades", "Skins", "Bank", "Settings", "Levels" })
            {
                // The action is found by name, e.g. MainMenuTabSkins for Skins, and exactly one
                // menu screen, the one named like the tab, must then be active.
                Do(Enum.Parse<A>("MainMenuTab" + tab), Tab + tab);
                Assert.Equal(new[] { tab }, GameHost.Find(M.TrimEnd('/')).Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
            }
            Do(A.MainMenuTabSkins, Tab + "Skins");
            Do(A.SkinsOpenChangeSkinsWindow, Sk + "Block1/Green/Button");
            // Escape first closes the open skins window, then returns to the Levels tab without
            // quitting, and only on Levels asks to quit.
            GameHost.Key(KeyCode.Escape);
            Assert.False(Shown(Sk + "ChangeSkinsWindow"));
            GameHost.Key(KeyCode.Escape);
            Assert.Equal((MainMenu.Tabs.Levels, false), (MainMenu.CurrentTab, Application.QuitRequested));
            GameHost.Key(KeyCode.Escape);
            Assert.True(Application.QuitRequested);
            // QuitRequested is static, so it is cleared for later tests.
            Application.QuitRequested = false;
        }

        [Fact]
        public void EscapeInALevelClosesTheStartWindowPausesClosesTheQuitConfirmAndResumes()
        {
            OpenMenu(s => { });
            Do(A.OpenStartLevelWindow, Map + "1/1");
            // Escape on the start window closes it without starting the level.
            GameHost.Key(KeyCode.Escape);
            GameHost.Wait(1);
            Assert.Equal((false, Gameplay.GameState.MainMenu), (Shown(Gui + "StartLevelWindow"), Gameplay.CurrentGameState));

            UnityEngine.Random.InitState(1);
            Do(A.OpenStartLevelWindow, Map + "1/1");
            Do(A.StartLevelWindowYes, Gui + "StartLevelWindow/Buttons/ButtonYes");
            Play.WaitForControls();
            // Escape pauses the level; Quit opens a confirm that Escape closes while the game
            // stays paused, and a further Escape closes the pause window and resumes.
            GameHost.Key(KeyCode.Escape);
            Do(A.PauseWindowQuit, Gui + "PauseWindow/Buttons/ButtonQuit");
            GameHost.Key(KeyCode.Escape);
            GameHost.Wait(1);
            Assert.Equal((false, true, Gameplay.GameState.Game), (Shown(Gui + "PauseWindow/ConfirmWindow"), Gameplay.GamePaused, Gameplay.CurrentGameState));
            GameHost.Key(KeyCode.Escape);
            GameHost.Wait(1);
            Assert.Equal((false, false), (Shown(Gui + "PauseWindow"), Gameplay.GamePaused));
        }

        [Fact]
        public void LevelMapUnlocksLevelsByGemsShowsThemAndScrollsToTheNextWorld()
        {
            OpenMenu(s =>
            {
                // Seven gems in all: three in level 1, two in level 2, and one each in level 3 and
                // the level at index 8.
                s.Worlds[0].Levels[0].Gems = new[] { 1, 1, 1 };
                s.Worlds[0].Levels[1].Gems = new[] { 1, 1, 0 };
                s.Worlds[0].Levels[2].Gems = new[] { 1, 0, 0 };
                s.Worlds[0].Levels[8].Gems = new[] { 1, 0, 0 };
            });
            // Levels 1 to 4 and Bonus1 are open; level 5 and Bonus2 stay locked.
            Assert.Equal(new[] { false, false, false, false, true, false, true }, new[] { "1", "2", "3", "4", "5", "Bonus1", "Bonus2" }.Select(l => Locked(Map + "1/" + l)));
            // Level 2 shows a shining gem for each of its two won gems.
            Assert.Equal(2, new[] { 1, 2, 3 }.Count(g => Shown(Map + "1/2/Substrate/Gems/Gem" + g + "/GemShining" + g)));
            Assert.Equal("0/6", Text(Map + "1/Bonus2/Substrate/GemsRequired"));
            Do(A.OpenStartLevelWindow, Map + "1/5");
            // A press on the locked level 5 does not start the start window's appear animation.
            Assert.NotEqual(Gameplay.GuiAnimationType.StartLevelWindowAppear, Gameplay.CurrentGuiAnimationType);

            var worlds = GameHost.Find(Map.TrimEnd('/')).GetComponent<Scroller>();
            // A drag of 400 pixels to the left over two frames, then a release, scrolls the map
            // onto the next world.
            Input.mousePosition = new Vector3(800, 900);
            worlds.PressThisScroller();
            GameHost.RunFrames(1);
            Input.mousePosition = new Vector3(400, 900);
            GameHost.RunFrames(1);
            worlds.ReleaseThisScroller();
            GameHost.Wait(2);
            // CurrentWorld counts from 0, so 1 is the second world; its first level is already
            // open.
            Assert.Equal((1, true, false, false), (Main.PlayerState.CurrentWorld, Shown(Map + "2"), Shown(Map + "1"), Locked(Map + "2/1")));
            // The ease onto the step ends once it lands there.
            GameHost.Wait(3);
            Assert.False(worlds.Moving);
        }

        [Fact]
        public void AnUpgradeIsBoughtLoweredRestoredHintedAndSetsHeartsWhileTooLittleGoldOrALockGiveTheCodesAnswer()
        {
            OpenMenu(s => s.Gold = 15);
            // The first upgrade's row; its next level costs 10 gold.
            const string bar = Up + "UpgradesList/1/";
            Do(A.MainMenuTabUpgrades, Tab + "Upgrades");
            Assert.Equal("10", Text(bar + "Increase/Gold/Text"));
            // Buying spends 10 of the 15 gold; lowering sets progress back to 0 but keeps the
            // bought maximum of 1 and refunds nothing, so gold stays 5.
            Do(A.UpgradesIncrease, bar + "Increase");
            Do(A.UpgradesDecrease, bar + "Decrease");
            Assert.Equal((0, 1, 5L), (Saved().UpgradesCurrentProgress[1], Main.PlayerState.UpgradesMaxProgress[1], Main.PlayerState.Gold));
            // Raising again up to the bought maximum is free: gold stays 5 while progress returns
            // to 1.
            Do(A.UpgradesIncrease, bar + "Increase");
            Do(A.UpgradesShowHint, bar + "Icon");
            Assert.Equal(("3", "4", 1, 5L), (Text(Up + "HintWindow/Window/Number"), Text(Up + "HintWindow/Window/Number2"), Saved().UpgradesCurrentProgress[1], Main.PlayerState.Gold));
            Do(A.UpgradesHideHint, bar + "Icon");
            // Hiding the hint leaves no hint window, and locked upgrade 2 shows no increase
            // button.
            Assert.False(Shown(Up + "HintWindow") || Shown(Up + "UpgradesList/2/Increase"));
            Do(A.UpgradesShowLockHint, Up + "UpgradesList/2/Locked/Achievement");
            Assert.Equal("0/10", Text(Up + "AchievementHintWindow/Window/Number"));
            // With progress at its maximum and only 5 gold, a further raise buys nothing and opens
            // the Bank with its first purchase highlighted instead.
            Do(A.UpgradesIncrease, bar + "Increase");
            Assert.Equal((MainMenu.Tabs.Bank, true, 1), (MainMenu.CurrentTab, GameHost.Find(M + "Bank/BankList/1/ButtonBuyIap").GetComponent<GameButton>().IsHighlighted, Saved().UpgradesMaxProgress[1]));

            Do(A.MainMenuTabLevels, Tab + "Levels");
            Do(A.OpenStartLevelWindow, Map + "1/1");
            // The tabs lie under the window's GUI layer.
            Do(A.MainMenuTabBank, Tab + "Bank");
            Assert.Equal(MainMenu.Tabs.Levels, MainMenu.CurrentTab);
            Do(A.StartLevelWindowYes, Gui + "StartLevelWindow/Buttons/ButtonYes");
            // The level starts with 3 hearts under this save's upgrades.
            Assert.Equal(3, GameResources.Hearts);
        }

        [Fact]
        public void SkinsAndPalettesArePreviewedBoughtAndKeptOnlyWhenConfirmed()
        {
            OpenMenu(s => s.Gold = 120);
            // The hat is entry 30 of the top skins list.
            const string top = Sk + "ChangeSkinsWindow/TopSkinsList/", hat = top + "30", palettes = Sk + "ChangePalettesWindow/PalettesList/";
            Do(A.MainMenuTabSkins, Tab + "Skins");
            Do(A.SkinsOpenChangeSkinsWindow, Sk + "Block1/Pink/Button");
            Do(A.SkinsSelectTopSkin, hat);
            Assert.Equal("TopSkinWizardHatBrown", GameHost.Find(Sk + "ChangeSkinsWindow/MonsterPreview/TopSkin").GetComponent<tk2dSprite>().CurrentSprite.name);
            // Yes stays locked while the previewed hat is not owned; buying it costs 50 gold, 120
            // down to 70, and Yes then keeps it on the first monster.
            Assert.True(Locked(Sk + "ChangeSkinsWindow/Buttons/ButtonYes"));
            Do(A.SkinsBuySkinForGold, hat + "/LockedOnGold");
            Do(A.SkinsChangeSkinsWindowYes, Sk + "ChangeSkinsWindow/Buttons/ButtonYes");
            Assert.Equal((MonsterSkins.TopSkinType.WizardHatBrown, 70L), (Saved().CurrentTopSkins[0], Main.PlayerState.Gold));

            Do(A.SkinsOpenChangeSkinsWindow, Sk + "Block1/Orange/Button");
            Do(A.SkinsShowLockHint, top + (int)MonsterSkins.TopSkinType.Halo + "/LockedOnAchievement");
            Assert.Equal("0/350", Text(Sk + "AchievementHintWindow/Window/Number"));
            Do(A.SkinsSelectTopSkin, hat);
            // No throws the preview away, so the second monster keeps no top skin.
            Do(A.SkinsChangeSkinsWindowNo, Sk + "ChangeSkinsWindow/Buttons/ButtonNo");
            Assert.Equal(MonsterSkins.TopSkinType.None, Saved().CurrentTopSkins[1]);

            Do(A.SkinsOpenChangePalettesWindow, Sk + "Block2/ButtonPalettes");
            // Palette 0 is owned from the start; palette 1 costs another 50 gold, 70 down to 20,
            // and Yes makes it current.
            Assert.True(Shown(palettes + "0/Unlocked"));
            Do(A.SkinsSelectPalettes, palettes + "1");
            Do(A.SkinsBuyPaletteForGold, palettes + "1/LockedOnGold");
            Do(A.SkinsChangePalettesWindowYes, Sk + "ChangePalettesWindow/Buttons/ButtonYes");
            Assert.Equal((ColorPalettes.PaletteTypes.SingleDeepPink, 20L), (Saved().CurrentPalette, Main.PlayerState.Gold));
        }

        [Fact]
        public void CoinsFromPlayCompleteAchievementsThatUnlockAnUpgradeAndASkinMarkedNew()
        {
            OpenMenu(s => { });
            UnityEngine.Random.InitState(1);
            Level.StartNewLevel(0, 0, Gameplay.GuiAnimationType.None);
            // 1500 coins paid into the level win it; the checks below find an upgrade and a skin
            // unlocked by that play.
            GameResources.ChangeCoins(1500);
            GameHost.Wait(2);
            Do(A.VictoryWindowLevels, Gui + "VictoryWindow/Buttons/ButtonLevels");
            Assert.Contains(Upgrades.UpgradeType.MonsterPatience, Saved().AvailableNewUpgrades);
            // The unlocked skin counts as one new item on the Skins tab and again on the pink
            // monster's button.
            Assert.Equal((1, "1"), (Main.PlayerState.TopSkinsUnlocked[(int)MonsterSkins.TopSkinType.ForeheadBandageBlack], Text(Tab + "Skins/NewItemAvailable/Number")));
            Do(A.MainMenuTabUpgrades, Tab + "Upgrades");
            Assert.True(Shown(Up + "UpgradesList/10/Increase/NewItemAvailable"));
            Do(A.MainMenuTabSkins, Tab + "Skins");
            Assert.Equal("1", Text(Sk + "Block1/Pink/Button/NewItemAvailable/Number"));
            Do(A.SkinsOpenChangeSkinsWindow, Sk + "Block1/Pink/Button");
            // Opening that monster's skins window, even when closed with No, empties the new top
            // skins list.
            Do(A.SkinsChangeSkinsWindowNo, Sk + "ChangeSkinsWindow/Buttons/ButtonNo");
            Assert.Empty(Saved().AvailableNewTopSkins);
        }

        [Fact]
        public void SettingsSwitchHintsNotificationsSoundMusicAndVolumeAndTheLanguageChangesTexts()
        {
            OpenMenu(s => { }, editor: true);
            Do(A.MainMenuTabSettings, Tab + "Settings");
            foreach (var (action, button) in new[] { (A.SettingsCheckboxHints, "HintsCheckbox"), (A.SettingsCheckboxNotifications, "NotificationsCheckbox"),
                (A.SettingsSoundMute, "SoundAndMusic/Sound/Button"), (A.SettingsMusicMute, "SoundAndMusic/Music/Button") })
                Do(action, Set + "SettingsControls/" + button);
            // A tap at 576 pixels, 30% of 1920, sets the music volume to 0.25.
            GameHost.Tap(405, 1920 * 0.3f);
            var saved = Saved();
            Assert.Equal((false, false, false, false, 0.25f), (saved.SushiHintsEnabled, saved.NotificationsEnabled, saved.SoundsEnabled, saved.MusicEnabled, saved.MusicVolume));
            // Marks follow the state: the hints Enabled mark is hidden, the music Disabled mark
            // shown, and the volume fill clipped to a width of 0.25.
            Assert.Equal((false, true), (Shown(Set + "SettingsControls/HintsCheckbox/Checkbox/Enabled"), Shown(Set + "SettingsControls/SoundAndMusic/Music/Button/Disabled")));
            Assert.Equal(0.25f, GameHost.Find(Set + "SettingsControls/SoundAndMusic/Music/Volume/Fill").GetComponent<tk2dClippedSprite>().ClipRect.width);

            // Choosing the ru tab and OK switches the locale, after which the About window's
            // thanks title reads in Russian.
            Do(A.SettingsChangeLocale, Set + "SettingsControls/Buttons/ButtonLanguage");
            Do(A.SettingsChangeLocaleTab, Set + "ChangeLocaleWindow/Tabs/ru");
            Do(A.SettingsChangeLocaleOk, Set + "ChangeLocaleWindow/ButtonOk");
            Do(A.SettingsAbout, Set + "SettingsControls/Buttons/ButtonAbout");
            Assert.Equal((Localization.Locales.ru, "Особая благодарность"), (Saved().Locale, Text(Set + "AboutWindow/CreditsList/LocalizationKeys/about_title_special_thanks")));
        }

        [Fact]
        public void ThePauseWindowsSettingsShowTheirMarksTakeAVolumeShowAboutAndEscapeBackToThePause()
        {
            const string set = Gui + "PauseWindow/SettingsWindow/";
            OpenMenu(s => { });
            UnityEngine.Random.InitState(1);
            Level.StartNewLevel(0, 0, Gameplay.GuiAnimationType.None);
            Do(A.GameGuiPause, "LevelScene(Clone)/GuiButtons/Pause");
            Do(A.PauseWindowSettings, Gui + "PauseWindow/Buttons/ButtonSettings");
            // In a level's pause window the settings marks show the fresh save: hints on, music
            // on.
            Assert.Equal((true, false), (Shown(set + "SettingsControls/HintsCheckbox/Checkbox/Enabled"), Shown(set + "SettingsControls/SoundAndMusic/Music/Button/Disabled")));
            GameHost.Tap(405, 1920 * 0.3f);
            // The audio source plays at half the saved volume: 0.5 * 0.25 = 0.125.
            Assert.Equal((0.25f, 0.5f * 0.25f), (Saved().MusicVolume, Main.MusicObject.transform.Find("0").GetComponent<AudioSource>().volume));
            Assert.Equal(0.25f, GameHost.Find(set + "SettingsControls/SoundAndMusic/Music/Volume/Fill").GetComponent<tk2dClippedSprite>().ClipRect.width);

            Do(A.SettingsAbout, set + "SettingsControls/Buttons/ButtonAbout");
            Assert.Equal("Special thanks", Text(set + "AboutWindow/CreditsList/LocalizationKeys/about_title_special_thanks"));
            // The first Escape closes About, the second the settings, leaving the pause buttons
            // shown and the game paused.
            GameHost.Key(KeyCode.Escape);
            GameHost.Key(KeyCode.Escape);
            Assert.Equal((false, true, true), (Shown(set.TrimEnd('/')), Shown(Gui + "PauseWindow/Buttons"), Gameplay.GamePaused));
        }

        [Fact]
        public void AboutOpensItsLinksAndThirtyTapsOnTheLogoOpenSoftAndHardReset()
        {
            OpenMenu(s => { s.Gold = 50; s.PurchasedIaps.Add(IapPurchaser.IapPurchaseType.topskin_cyborgplate2); });
            const string logo = Set + "AboutWindow/CreditsList/GameLogo", reset = Set + "AboutWindow/ResetProgressWindow/Window/", yes = reset + "ConfirmWindow/Background/Buttons/ButtonYes";
            Do(A.MainMenuTabSettings, Tab + "Settings");
            Do(A.SettingsRate, Set + "SettingsControls/Buttons/ButtonRate");
            // Rate and each of the three About links open their own address.
            Assert.Equal("https://example.com/game/googleplay", Application.LastOpenedUrl);
            Do(A.SettingsAbout, Set + "SettingsControls/Buttons/ButtonAbout");
            foreach (var (action, button, url) in new[] { (A.SettingsAboutVisitSite, "ButtonSite", "game"), (A.SettingsAboutOtherGames, "ButtonOtherGames", "developer/googleplay"), (A.SettingsAboutPrivacyPolicyLink, "PrivacyPolicy/Link", "privacy") })
            {
                Do(action, Set + "AboutWindow/CreditsList/" + button);
                Assert.Equal("https://example.com/" + url, Application.LastOpenedUrl);
            }

            // 29 presses, made without Do's waits, leave the reset window closed; the thirtieth
            // opens it.
            for (int i = 0; i < 29; i++) GameHost.Do(A.SettingsAboutResetWindowOpen, logo);
            Assert.False(Shown(Set + "AboutWindow/ResetProgressWindow"));
            Do(A.SettingsAboutResetWindowOpen, logo);
            Assert.Equal("Reset progress", Text(reset + "Buttons/ButtonResetSoft/Text"));
            Do(A.SettingsAboutResetSoft, reset + "Buttons/ButtonResetSoft");
            // The Yes that the game set up for a soft reset keeps its action whatever a command names.
            Do(A.SettingsAboutResetConfirmYesHard, yes);
            // A soft reset clears gold and the tutorial but keeps the purchased top skin unlocked,
            // and closes the About window.
            Assert.Equal((0L, false, 1), (Saved().Gold, Main.PlayerState.TutorialCompleted, Main.PlayerState.TopSkinsUnlocked[(int)MonsterSkins.TopSkinType.CyborgPlate]));
            Assert.False(Shown(Set + "AboutWindow"));

            Do(A.SettingsAbout, Set + "SettingsControls/Buttons/ButtonAbout");
            // The same thirty presses reopen the window; the hard reset then empties the purchased
            // list.
            for (int i = 0; i < 30; i++) GameHost.Do(A.SettingsAboutResetWindowOpen, logo);
            Do(A.SettingsAboutResetHard, reset + "Buttons/ButtonResetHard");
            Do(A.SettingsAboutResetConfirmYesHard, yes);
            Assert.Empty(Saved().PurchasedIaps);
        }

        [Fact]
        public void RatePromptComesAtItsMilestonesAfterAWonLevelAndAnswersLaterRateAndNever()
        {
            const string window = Gui + "RateInStoreWindow/Window/";
            // Wins a level by paying its first objective's coin requirement, goes back to the map,
            // and flips to Upgrades and back to Levels.
            void Win(int world, int level)
            {
                Level.StartNewLevel(world, level, Gameplay.GuiAnimationType.None);
                GameResources.ChangeCoins(Level.Features.ObjectiveRequirements[0]);
                GameHost.Wait(2);
                Do(A.VictoryWindowLevels, Gui + "VictoryWindow/Buttons/ButtonLevels");
                GameHost.Wait(2);
                Do(A.MainMenuTabUpgrades, Tab + "Upgrades");
                Do(A.MainMenuTabLevels, Tab + "Levels");
            }
            OpenMenu(s => { });
            // World 1, level 5 brings the first prompt, raising the ask count to 1.
            Win(0, 4);
            Assert.Equal(("Do you like the game?", 1), (Text(window + "Title"), Saved().AskedPlayerToRateGameTimes));
            // The phone's back button answers Later.
            Play.WaitForControls();
            GameHost.Key(KeyCode.Escape);
            GameHost.Wait(1);
            Assert.False(Shown(Gui + "RateInStoreWindow"));
            // World 3, level 9 brings the second prompt; Rate marks the game rated and opens the
            // store page.
            Win(2, 8);
            Assert.Equal(2, Saved().AskedPlayerToRateGameTimes);
            Do(A.RateInStoreWindowRate, window + "Buttons/ButtonRate");
            Assert.Equal((true, "https://example.com/game/googleplay"), (Saved().RatedInStore, Application.LastOpenedUrl));

            // On a new save, Don't ask again at the first prompt stops the second, so the ask
            // count stays 1.
            OpenMenu(s => { });
            Win(0, 4);
            Do(A.RateInStoreWindowDontAskAgain, window + "Buttons/ButtonDontAskAgain");
            Win(2, 8);
            Assert.Equal((true, 1), (Saved().DontAskToRateInStore, Main.PlayerState.AskedPlayerToRateGameTimes));
        }

        [Fact]
        public void TheTextsTableHasEveryKeyTheCodeUsesInEveryLanguageAndNumbersAreGrouped()
        {
            OpenMenu(s => { });
            var root = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(root.FullName, "src"))) root = root.Parent;
            // Walks up from the test output folder to the first folder holding src, then collects
            // every "#key" literal of lowercase letters and underscores from its .cs files; a key
            // ending in "_" stands for its two store-specific forms, and the names under the About
            // window's key list are added too.
            var keys = Directory.GetFiles(Path.Combine(root.FullName, "src"), "*.cs", SearchOption.AllDirectories)
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), "\"#([a-z_]+)\"").Select(m => m.Groups[1].Value))
                .SelectMany(k => k.EndsWith("_") ? new[] { k + "googleplay", k + "appstore" } : new[] { k })
                .Concat(GameHost.Find(Set + "AboutWindow/CreditsList/LocalizationKeys").Cast<Transform>().Select(t => t.name))
                .Where(k => k != "default").Distinct().ToList();
            foreach (Localization.Locales locale in Enum.GetValues(typeof(Localization.Locales)))
            {
                Main.PlayerState.Locale = locale;
                // In each locale every key must resolve to text that is neither empty nor the key
                // itself.
                Assert.All(keys, k => Assert.DoesNotContain(Localization.GetLocalizedText("#" + k), new[] { "#" + k, "" }));
            }
            // The text for a store name of none, and bank item 5's gold grouped with a thin space
            // (U+2009) as 17 000.
            Assert.Equal(("the store", "17\u2009000"), (Localization.GetLocalizedText("#store_name_none"), Text(M + "Bank/BankList/5/DescriptionBar/GoldDescription/GoldNumber")));
        }
    }
}
