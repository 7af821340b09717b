/*
 * Checks how player progress is saved, loaded and reset. Each test boots a fresh game with
 * Play.Boot, changes Main.PlayerState or the prefs file, then saves, loads or reboots and reads
 * the state back. A boot with keepData reuses the data folder, so it sees what the previous boot
 * wrote.
 */
using System.IO;
using Assets.Scripts;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PlayerStateTests
    {
        [Fact]
        public void ProgressSurvivesARestartAndIsNotStoredAsPlainJson()
        {
            Play.Boot();
            GameResources.ChangeGold(321, true);
            Main.PlayerState.Worlds[0].Levels[0].Gems[1] = 1;
            PlayerState.Save("test", false);

            // keepData keeps the folder written above, and Boot resets the game's statics, so the
            // 321 gold can only come back from disk.
            Play.Boot(keepData: true);

            Assert.Equal(321, Main.PlayerState.Gold);
            Assert.Equal(1, Main.PlayerState.Worlds[0].Levels[0].GemsSummary());
            // The gold was saved, yet the prefs file never contains the word Gold, so the state is
            // not readable text there.
            Assert.DoesNotContain("Gold", File.ReadAllText(Path.Combine(Play.DataFolder, "PlayerPrefs.json")));
        }

        [Fact]
        public void TheDebugFlagSavesPlainJsonThatLoadsBack()
        {
            Play.Boot();
            DebugGame.DontEncryptPlayerProgress = true;
            Main.PlayerState.Gold = 55;
            PlayerState.Save("test", false);
            DebugGame.DontEncryptPlayerProgress = false;

            Assert.Contains("\\u0022Gold\\u0022:55", File.ReadAllText(Path.Combine(Play.DataFolder, "PlayerPrefs.json")));
            PlayerState.Load("test");
            Assert.Equal(55, Main.PlayerState.Gold);
        }

        [Fact]
        public void ADamagedSaveStartsANewGame()
        {
            Play.Boot();
            PlayerPrefs.SetString("PlayerState", "not a save");
            PlayerPrefs.Save();

            PlayerState.Load("test");

            Assert.Equal(0, Main.PlayerState.Gold);
            // A new game has no gold, 11 worlds and the first palette unlocked.
            Assert.Equal(11, Main.PlayerState.Worlds.Count);
            Assert.Equal(1, Main.PlayerState.PalettesUnlocked[0]);
        }

        [Fact]
        public void APrefsFileThatIsNotJsonBootsANewGame()
        {
            // Boot only makes a new folder when keepData is false or DataFolder is null, so
            // setting it here makes the boot read this broken file.
            Play.DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Play.DataFolder);
            File.WriteAllText(Path.Combine(Play.DataFolder, "PlayerPrefs.json"), "{\"PlayerState\": oops");

            Play.Boot(keepData: true);

            Assert.True(Main.GameLoaded);
            Assert.False(Main.PlayerState.TutorialCompleted);
            Assert.Empty(UnityEngine.Debug.Errors);
        }

        [Fact]
        public void SoftResetKeepsPurchasesAndHardResetClearsThem()
        {
            Play.Boot();
            Main.PlayerState.Gold = 500;
            Main.PlayerState.TutorialCompleted = true;
            Main.PlayerState.PurchasedIaps.Add(IapPurchaser.IapPurchaseType.topskin_cyborgplate2);

            PlayerState.ResetProgressSoft();

            Assert.Equal(0, Main.PlayerState.Gold);
            Assert.False(Main.PlayerState.TutorialCompleted);
            // Gold and the tutorial are cleared, but the purchase still unlocks the CyborgPlate
            // top skin.
            Assert.Equal(1, Main.PlayerState.TopSkinsUnlocked[(int)MonsterSkins.TopSkinType.CyborgPlate]);

            PlayerState.ResetProgressHard();
            PlayerState.Load("test");

            // After the hard reset, a load finds no purchases and the skin locked again.
            Assert.Empty(Main.PlayerState.PurchasedIaps);
            Assert.Equal(0, Main.PlayerState.TopSkinsUnlocked[(int)MonsterSkins.TopSkinType.CyborgPlate]);
        }
    }
}
