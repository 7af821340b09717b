/*
 * Drives the booted game through GameHost as a player would. It presses buttons by action and
 * object path, waits simulated seconds, and then reads back texts, volumes, positions and the
 * printed screen log. StartLevel is the shared setup for the ad tests. It makes the next ad
 * finish, marks the tutorial done, sets the ad-hearts upgrade and opens level 1-1 from the menu.
 * Tests choose outcomes ahead of time by setting Advertisement.NextResult, the random seed or
 * AndroidDevice.Settings. Anything shared that a test changes, such as Console output or the
 * screen, is put back in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts;
using Host;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.iOS;
using Xunit;

namespace Game.Tests
{
    /// <summary>Rewarded ads, analytics, the timed gift, sound and music, the screen and the PC cursor.</summary>
    public class ServicesTests
    {
        /// <summary>
        /// Path of the loading screen's play button. Every StartGame press goes through it.
        /// </summary>
        const string Play1 = "GameLoader/LoadingScreen/BottomPart/Part/PlayButton";

        /// <summary>Boots a player past the tutorial and starts level 1-1 through the menu's buttons.</summary>
        static void StartLevel(bool editor = false)
        {
            Play.Boot(editor);
            Advertisement.NextResult = ShowResult.Finished;
            Main.PlayerState.TutorialCompleted = true;
            // Level 3 of this upgrade makes a revive give more than one heart, which the defeat
            // test checks.
            Main.PlayerState.UpgradesCurrentProgress[(int)Upgrades.UpgradeType.AddHeartsForWatchingAd] = 3;
            PlayerState.Save("test player");
            GameHost.Do(GameButton.ButtonActions.StartGame, Play1);
            GameHost.Wait(2);
            GameHost.Do(GameButton.ButtonActions.OpenStartLevelWindow, "MainMenuScene(Clone)/MenuScreens/Levels/Worlds/1/1");
            GameHost.Wait(1);
            GameHost.Do(GameButton.ButtonActions.StartLevelWindowYes, "AnimatedGuiScene(Clone)/StartLevelWindow/Buttons/ButtonYes");
            GameHost.Wait(2);
        }

        /// <summary>
        /// Reads the level's heart counter as displayed text, so tests compare it to strings such
        /// as "0".
        /// </summary>
        static string Hearts() => GameHost.Find("LevelScene(Clone)/Resources/Hearts/Number").GetComponent<TextMesh>().text;

        [Fact]
        public void TheDefeatWindowsAdRevivesWithTheUpgradedHearts()
        {
            StartLevel();
            // With no hearts left, two seconds give the defeat window time to open.
            DebugGame.LoseAllHearts();
            GameHost.Wait(2);

            GameHost.Do(GameButton.ButtonActions.DefeatWindowWatchAd, "AnimatedGuiScene(Clone)/DefeatWindow/Buttons/ButtonWatchAd");
            // A second press at once: the ad's button is locked and the controls are off until the revive is over.
            Assert.True(GameHost.Find("AnimatedGuiScene(Clone)/DefeatWindow/Buttons/ButtonWatchAd").GetComponent<GameButton>().Locked);
            GameHost.Do(GameButton.ButtonActions.DefeatWindowWatchAd, "AnimatedGuiScene(Clone)/DefeatWindow/Buttons/ButtonWatchAd");
            GameHost.Wait(3);

            // The revive must give the upgraded number cast to int, shown as text, and not the
            // base single heart.
            Assert.Equal(((int)Upgrades.UpgradedNumber(Upgrades.UpgradeType.AddHeartsForWatchingAd)).ToString(), Hearts());
            Assert.NotEqual("1", Hearts());
            Assert.False(Main.DefeatWindow.gameObject.activeSelf);
            Assert.False(Gameplay.ControlsTemporaryDisabled);
            Assert.Empty(UnityEngine.Debug.Errors);
        }

        [Fact]
        public void ASkippedAdUnlocksTheControlsAndRevivesNobody()
        {
            StartLevel();
            DebugGame.LoseAllHearts();
            GameHost.Wait(2);

            // Only this ad is skipped; StartLevel set the result to Finished.
            Advertisement.NextResult = ShowResult.Skipped;
            GameHost.Do(GameButton.ButtonActions.DefeatWindowWatchAd, "AnimatedGuiScene(Clone)/DefeatWindow/Buttons/ButtonWatchAd");
            GameHost.Wait(2);

            // A skipped ad leaves the hearts at zero and the defeat window open, but the controls
            // must come back on.
            Assert.Equal("0", Hearts());
            Assert.True(Main.DefeatWindow.gameObject.activeSelf);
            Assert.False(Gameplay.ControlsTemporaryDisabled);
        }

        [Fact]
        public void TheVictoryWindowsAdDoublesTheGold()
        {
            StartLevel();
            // The coins end the level in victory within the four seconds, so gold is read after
            // the reward has been paid.
            DebugGame.AddLotsOfCoins();
            GameHost.Wait(4);
            long goldAfterVictory = Main.PlayerState.Gold;

            GameHost.Do(GameButton.ButtonActions.VictoryWindowWatchAd, "AnimatedGuiScene(Clone)/VictoryWindow/Buttons/ButtonWatchAd");
            GameHost.Wait(1);

            // The ad pays Level.LastVictoryReward a second time. For example, a victory paying 40
            // makes gold rise by another 40.
            Assert.Equal(goldAfterVictory + Level.LastVictoryReward, Main.PlayerState.Gold);
            // The ad button hides after use, so the reward cannot be taken twice.
            Assert.False(GameHost.Find("AnimatedGuiScene(Clone)/VictoryWindow/Buttons/ButtonWatchAd").gameObject.activeSelf);
            Assert.False(Gameplay.ControlsTemporaryDisabled);
            Assert.Empty(UnityEngine.Debug.Errors);
        }

        [Fact]
        public void AnalyticsEventsArePrintedAsTheirJobsRun()
        {
            var printed = new StringWriter();
            var console = Console.Out;
            // Analytics events are read from console output. The original writer is restored in
            // finally so later tests print normally.
            Console.SetOut(printed);
            try
            {
                Play.Boot();
                // A seed whose first strip brings no gold star.
                UnityEngine.Random.InitState(0);
                GameHost.Do(GameButton.ButtonActions.StartGame, Play1);
                Tutorial.SkipTutorialStep();
                DebugGame.AddLotsOfCoins();
                GameHost.Wait(4);
                GameHost.Do(GameButton.ButtonActions.VictoryWindowLevels, "AnimatedGuiScene(Clone)/VictoryWindow/Buttons/ButtonLevels");
                GameHost.Wait(2);
                GameHost.Do(GameButton.ButtonActions.MainMenuTabUpgrades, "MainMenuScene(Clone)/Overlay/Tabs/Portrait/Tabs/Upgrades");
                GameHost.Do(GameButton.ButtonActions.UpgradesIncrease, "MainMenuScene(Clone)/MenuScreens/Upgrades/UpgradesList/0/Increase");
                GameHost.Do(GameButton.ButtonActions.MainMenuTabLevels, "MainMenuScene(Clone)/Overlay/Tabs/Portrait/Tabs/Levels");
                GameHost.Do(GameButton.ButtonActions.OpenStartLevelWindow, "MainMenuScene(Clone)/MenuScreens/Levels/Worlds/1/1");
                GameHost.Wait(1);
                GameHost.Do(GameButton.ButtonActions.StartLevelWindowYes, "AnimatedGuiScene(Clone)/StartLevelWindow/Buttons/ButtonYes");
                // Progress on this achievement is what produces the special offer event at the end
                // of the list.
                Achievements.AddProgress(1, false, true, Achievements.AchievementType.CollectTreasures1);
            }
            finally
            {
                Console.SetOut(console);
            }

            // Keeps only lines that start with the 17-character "Analytics event: " prefix, and
            // trims the rest of each line.
            var events = printed.ToString().Split('\n').Where(l => l.StartsWith("Analytics event: ")).Select(l => l.Substring(17).Trim()).ToArray();
            // Order matters: tutorial steps, the tutorial level, the first-level steps around the
            // upgrade purchase, and finally the offer event.
            Assert.Equal(new[]
            {
                "FinishTutorialStep step=StartTutorial", "FinishTutorialStep step=GetCoins", "CompleteLevel levelName=0-1 (Tutorial)", "FirstLevelEvent step=OpenLevelsTab",
                "BuyUpgrade upgrade_type=SnakeLength, upgrade_level=1", "FirstLevelEvent step=OpenStartLevelWindow",
                "FirstLevelEvent step=StartFirstLevel", "SpecialOfferEvent step=AchievedCollectTreasures"
            }, events);
        }

        [Fact]
        public void TheTimedGiftIsScheduledAndGivenWhenThePlayerComesBack()
        {
            Play.Boot(editor: true);
            // Saving with true schedules the gift notification. Exactly one must be pending,
            // firing at the saved NotificationGiftDateTime, more than two days ahead.
            PlayerState.Save("schedule the gift", true);
            var notification = Assert.Single(NotificationServices.scheduledLocalNotifications);
            Assert.Equal(Main.PlayerState.NotificationGiftDateTime, notification.fireDate.Ticks);
            Assert.True(notification.fireDate > DateTime.Now.AddDays(2));

            // A due date one minute in the past makes the gift due. Pressing StartGame then gives
            // the green hat skin and sets the date to -1.
            Main.PlayerState.NotificationGiftDateTime = DateTime.Now.AddMinutes(-1).Ticks;
            PlayerState.Save("the gift is due");
            GameHost.Do(GameButton.ButtonActions.StartGame, Play1);

            Assert.Equal(1, Main.PlayerState.TopSkinsUnlocked[(int)MonsterSkins.TopSkinType.LeprekonHatGreen]);
            Assert.Equal(-1L, Main.PlayerState.NotificationGiftDateTime);
        }

        [Fact]
        public void MusicAndSoundsFollowTheSettingsAndTheMusicKeepsPlaying()
        {
            Play.Boot();
            // Child "0" of the music object is the first track, which starts at half volume.
            var music = Main.MusicObject.transform.Find("0").GetComponent<AudioSource>();
            Assert.Equal(0.5f, music.volume);

            Main.PlayerState.TutorialCompleted = true;
            PlayerState.Save("test");
            GameHost.Do(GameButton.ButtonActions.StartGame, Play1);
            GameHost.Wait(2);
            GameHost.Do(GameButton.ButtonActions.MainMenuTabSettings, "MainMenuScene(Clone)/Overlay/Tabs/Portrait/Tabs/Settings");
            GameHost.Do(GameButton.ButtonActions.SettingsMusicMute, "MainMenuScene(Clone)/MenuScreens/Settings/SettingsWindow/SettingsControls/SoundAndMusic/Music/Button");
            GameHost.Do(GameButton.ButtonActions.SettingsSoundMute, "MainMenuScene(Clone)/MenuScreens/Settings/SettingsWindow/SettingsControls/SoundAndMusic/Sound/Button");

            Assert.Equal(0f, music.volume);
            Assert.True(music.isPlaying);
            Assert.Equal(0f, Main.SoundSourceCritical.volume);
            // Sounds still play while muted, at volume 0, as the screen log shows.
            Assert.Contains("Sounds(Clone)/Critical: played MonsterHappyCloseMouth at volume 0", GameHost.ScreenContents());
            Assert.False(Main.PlayerState.MusicEnabled);

            // When track "0" stops, one frame is enough for track "1" to start, so music never
            // goes silent.
            music.Stop();
            GameHost.RunFrames(1);
            Assert.True(Main.MusicObject.transform.Find("1").GetComponent<AudioSource>().isPlaying);
        }

        [Fact]
        public void TurningTheScreenRelaysTheGuiAndFollowsTheDevicesRotationSetting()
        {
            Play.Boot();
            Assert.True(Screen.autorotateToLandscapeLeft);

            // A landscape resolution swaps in the landscape tabs and tap buttons after one frame.
            Screen.SetResolution(1920, 1080, FullScreenMode.FullScreenWindow);
            GameHost.RunFrames(1);
            Assert.True(Main.MainMenuTabsLandscape.activeSelf);
            Assert.False(Main.MainMenuTabsPortrait.activeSelf);
            Assert.True(Main.TapButtonsLandscape.activeSelf);

            // With the device's rotation setting off, a focus event turns autorotation off. The
            // finally block restores the setting and portrait size for later tests.
            AndroidDevice.Settings["accelerometer_rotation"] = 0;
            try
            {
                EngineLoop.SendToAll("OnApplicationFocus", true);
                Assert.False(Screen.autorotateToLandscapeLeft);
            }
            finally
            {
                AndroidDevice.Settings["accelerometer_rotation"] = 1;
                Screen.SetResolution(1080, 1920, FullScreenMode.FullScreenWindow);
            }
        }

        [Fact]
        public void ThePcCursorFollowsTheMouse()
        {
            Play.Boot(editor: true);
            // In editor mode the cursor moves to the tapped point in world space, at depth -9500.
            GameHost.Tap(300, 400);

            var expected = Camera.main.ScreenToWorldPoint(new Vector3(300, 400, 0));
            Assert.Equal(new Vector3(expected.x, expected.y, -9500), Main.MouseCursor.transform.position);
            Assert.Contains("Cursor(Clone): [CursorDefault] at 300,400", GameHost.ScreenContents());
            Assert.Empty(UnityEngine.Debug.Errors);
        }
    }
}
