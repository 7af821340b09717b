/*
 * Holds the whole saved game in one serializable object and moves it between Main.PlayerState and
 * PlayerPrefs. Save stamps the time, can reschedule notifications, serializes with JsonUtility and
 * stores either plain JSON or its XOR-and-Base64 form under one key. Load reverses this, telling
 * the two forms apart by a leading brace, and falls back to a fresh state on any failure. The
 * reset methods build a fresh state and copy back what must survive. ApplyReset then saves it and
 * brings the palette, the volumes and the main menu in line with it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Scripts
{
    /// <summary>
    /// The player's saved progress. Main.PlayerState holds the current one; it is kept in
    /// PlayerPrefs as JsonUtility JSON, encrypted unless DebugGame.DontEncryptPlayerProgress.
    /// </summary>
    [Serializable]
    public class PlayerState
    {
        private const string PlayerPrefsKey = "PlayerState";
        /// <summary>
        /// Encrypt and Decrypt XOR with this text's bytes; changing it turns existing encrypted
        /// saves into unreadable data, so Load would start a new game.
        /// </summary>
        private const string EncryptionKey = "PlayerProgress";

        public long SaveDateUtc;
        public long Gold;
        public int FreeRevives;
        public int CurrentWorld;
        public List<WorldOfLevels> Worlds = new List<WorldOfLevels>();
        /// <summary>
        /// Each per-enum list is indexed by the enum value cast to int, so its length has to follow
        /// the enum's count.
        /// </summary>
        public List<int> UpgradesCurrentProgress = NewList(EnumMethods.CountEnum<Upgrades.UpgradeType>(), 0);
        public List<int> UpgradesMaxProgress = NewList(EnumMethods.CountEnum<Upgrades.UpgradeType>(), 0);
        public List<long> AchievementsProgress = NewList(EnumMethods.CountEnum<Achievements.AchievementType>(), 0L);
        public ColorPalettes.PaletteTypes CurrentPalette = ColorPalettes.PaletteTypes.StandardPurple;
        // Unlock lists hold 0 or 1 by enum index; the skin enums' None = -1 has no entry.
        public List<int> PalettesUnlocked = NewList(EnumMethods.CountEnum<ColorPalettes.PaletteTypes>(), 0);
        /// <summary>
        /// With a skin enum of None plus four skins, CountEnum gives 5 and the list holds 4 flags,
        /// indexes 0 to 3.
        /// </summary>
        public List<int> TopSkinsUnlocked = NewList(EnumMethods.CountEnum<MonsterSkins.TopSkinType>() - 1, 0);
        public List<int> BottomSkinsUnlocked = NewList(EnumMethods.CountEnum<MonsterSkins.BottomSkinType>() - 1, 0);
        // One skin per monster colour; Universal = -1 has no entry.
        public List<MonsterSkins.TopSkinType> CurrentTopSkins = NewList(EnumMethods.CountEnum<MonsterColors.Colors>() - 1, MonsterSkins.TopSkinType.None);
        public List<MonsterSkins.BottomSkinType> CurrentBottomSkins = NewList(EnumMethods.CountEnum<MonsterColors.Colors>() - 1, MonsterSkins.BottomSkinType.None);
        public List<ColorPalettes.PaletteTypes> AvailableNewPalettes = new List<ColorPalettes.PaletteTypes>();
        public List<MonsterSkins.TopSkinType> AvailableNewTopSkins = new List<MonsterSkins.TopSkinType>();
        public List<MonsterSkins.BottomSkinType> AvailableNewBottomSkins = new List<MonsterSkins.BottomSkinType>();
        public List<Upgrades.UpgradeType> AvailableNewUpgrades = new List<Upgrades.UpgradeType>();
        public List<SpecialOffers.SpecialOfferType> AvailableSpecialOffers = new List<SpecialOffers.SpecialOfferType>();
        public List<SpecialOffers.SpecialOfferType> AvailableNewSpecialOffers = new List<SpecialOffers.SpecialOfferType>();
        // UTC ticks, by SpecialOfferType.
        public List<long> SpecialOffersUntilDate = NewList(EnumMethods.CountEnum<SpecialOffers.SpecialOfferType>(), 0L);
        public List<long> SpecialOffersCooldownEndDate = NewList(EnumMethods.CountEnum<SpecialOffers.SpecialOfferType>(), 0L);
        public long SpecialOfferSpawnCooldownEndDate;
        public List<IapPurchaser.IapPurchaseType> PurchasedIaps = new List<IapPurchaser.IapPurchaseType>();
        /// <summary>
        /// UTC ticks appended together with PurchasedIaps in IapPurchaser.ProcessPurchase, one per
        /// purchase.
        /// </summary>
        public List<long> IapPurchasesDates = new List<long>();
        public double CachedGoldPrice;
        public Localization.Locales Locale = Localization.GetCurrentLocale();
        public bool MusicEnabled = true;
        public float MusicVolume = 1f;
        public bool SoundsEnabled = true;
        public float SoundsVolume = 1f;
        public bool SushiHintsEnabled = true;
        public bool NotificationsEnabled = true;
        // Local time ticks of the timed gift; -1 when none is scheduled.
        public long NotificationGiftDateTime = -1L;
        public bool TutorialCompleted;
        public bool AtLeastOneUpgradeBought;
        public bool AtLeastOneNormalLevelCompleted;
        public bool HintWatchedForObjective2;
        public bool HintWatchedForObjective3;
        public bool RatedInStore;
        public bool DontAskToRateInStore;
        public int AskedPlayerToRateGameTimes;
        public bool AnalyticsEventOpenLevelsTab;
        public bool AnalyticsEventOpenStartLevelWindow;
        public bool AnalyticsEventStartFirstLevel;
        public bool AnalyticsEventSpecialOfferSpawnGoldStar;
        public bool AnalyticsEventSpecialOfferCollectGoldStar;
        public bool AnalyticsEventSpecialOfferStartPurchasing;
        public bool AnalyticsEventSpecialOfferAchievedCollectTreasures;
        public bool AnalyticsEventSpecialOfferAchievedCollectTreasuresCompletely;

        public PlayerState()
        {
            // Eleven worlds, each built with its twelve levels, so Worlds[w].Levels[l] exists for
            // w from 0 to 10 and l from 0 to 11 in a new game.
            for (int i = 0; i < 11; i++)
            {
                Worlds.Add(new WorldOfLevels());
            }
            // Only the standard palette is unlocked from the start.
            PalettesUnlocked[0] = 1;
        }

        /// <summary>
        /// Every entry gets the same value; it is used here only with numbers and enums.
        /// </summary>
        private static List<T> NewList<T>(int count, T value)
        {
            return Enumerable.Repeat(value, count).ToList();
        }

        /// <summary>
        /// Loads the saved progress at start, or begins a new game when there is none.
        /// </summary>
        public static void LoadTheGame()
        {
            Load("loading the game");
        }

        /// <summary>
        /// Replaces Main.PlayerState with the saved one; a missing or unreadable save gives a new
        /// game.
        /// </summary>
        public static void Load(string reason)
        {
            var stopwatch = Stopwatch.StartNew();
            PlayerState loaded = null;
            // Without the key, loaded stays null and a new PlayerState is made below.
            if (PlayerPrefs.HasKey(PlayerPrefsKey))
            {
                try
                {
                    var data = PlayerPrefs.GetString(PlayerPrefsKey);
                    // Text starting with a brace is taken as plain JSON, as Save writes it when
                    // encryption is off; anything else is decrypted first. Either kind of save
                    // therefore loads whatever the current setting is.
                    loaded = JsonUtility.FromJson<PlayerState>(data.StartsWith("{") ? data : Decrypt(data));
                }
                catch (Exception e)
                {
                    // Any failure, from Base64 decoding or JSON parsing, lands here. The
                    // unreadable save stays in PlayerPrefs until the next Save overwrites it.
                    Debug.LogWarning("Saved progress is unreadable, a new game starts: " + e.Message);
                }
            }

            // Replaces the reference; anything holding the old object keeps seeing the old state.
            Main.PlayerState = loaded ?? new PlayerState();

            if (DebugGame.RecordSaveAndLoadingTime)
            {
                DebugGame.Log("Progress loaded (" + reason + ") in " + stopwatch.ElapsedMilliseconds + " ms");
            }
        }

        public static void Save(string reason, bool updateNotificationsSchedule = false)
        {
            var stopwatch = Stopwatch.StartNew();
            // Stamped before serializing so the stored JSON carries this save's time.
            Main.PlayerState.SaveDateUtc = DateTime.UtcNow.Ticks;
            if (updateNotificationsSchedule)
            {
                Notifications.SetAllNotificationsSchedule();
            }

            var json = JsonUtility.ToJson(Main.PlayerState);
            PlayerPrefs.SetString(PlayerPrefsKey, DebugGame.DontEncryptPlayerProgress ? json : Encrypt(json));
            // Writes the changed PlayerPrefs to storage now instead of when the application quits.
            PlayerPrefs.Save();

            if (DebugGame.RecordSaveAndLoadingTime)
            {
                DebugGame.Log("Progress saved (" + reason + ") in " + stopwatch.ElapsedMilliseconds + " ms");
            }
        }

        /// <summary>
        /// A new game in place of the current one, not saved: the caller saves and refreshes.
        /// </summary>
        public static void Reset()
        {
            Main.PlayerState = new PlayerState();
        }

        /// <summary>
        /// Starts over but keeps what was paid for: the purchases, the skins they unlocked and the
        /// settings.
        /// </summary>
        public static void ResetProgressSoft()
        {
            // The old state is kept only to copy its purchases, settings and skin flags into the
            // fresh state that Reset puts in Main.PlayerState.
            var old = Main.PlayerState;
            Reset();
            var state = Main.PlayerState;
            // The new state takes over the old list objects, not copies of them.
            state.PurchasedIaps = old.PurchasedIaps;
            state.IapPurchasesDates = old.IapPurchasesDates;
            state.Locale = old.Locale;
            state.MusicEnabled = old.MusicEnabled;
            state.MusicVolume = old.MusicVolume;
            state.SoundsEnabled = old.SoundsEnabled;
            state.SoundsVolume = old.SoundsVolume;
            state.SushiHintsEnabled = old.SushiHintsEnabled;
            state.NotificationsEnabled = old.NotificationsEnabled;
            // For skin index i, the flag is set to 1 when the skin's unlocking product is among
            // the kept purchases. For example, a skin unlocked by topskin_cyborgplate2 comes back
            // if that product was bought. Skins with no unlocking product stay locked, and
            // palettes, bottom skins and current skins start over.
            for (int i = 0; i < state.TopSkinsUnlocked.Count; i++)
            {
                var iap = MonsterSkins.TopUnlockingIap((MonsterSkins.TopSkinType)i);
                if (iap != null && old.PurchasedIaps.Contains(iap.Value))
                {
                    state.TopSkinsUnlocked[i] = 1;
                }
            }
            ApplyReset("soft reset of progress");
        }

        /// <summary>
        /// Clears everything, purchases included.
        /// </summary>
        public static void ResetProgressHard()
        {
            Reset();
            ApplyReset("hard reset of progress");
        }

        private static void ApplyReset(string reason)
        {
            // Saved first, with notifications rescheduled; then the palette, sound and music
            // volumes and, in the main menu, the menu itself follow the new state.
            Save(reason, true);
            ColorPalettes.ChangePaletteAppearance(Main.PlayerState.CurrentPalette);
            Sounds.ChangeVolume();
            Music.ChangeVolume();
            if (Gameplay.CurrentGameState == Gameplay.GameState.MainMenu)
            {
                MainMenu.ShowMainMenu(Gameplay.GuiAnimationType.None, MainMenu.CurrentTab, false);
            }
        }

        // The save format's own cipher: the UTF-8 bytes XOR a repeating key, in Base64.
        private static string Encrypt(string text)
        {
            return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(text)));
        }

        private static string Decrypt(string data)
        {
            // Undoes Encrypt, since XOR with the same key byte at the same index restores each
            // byte. Input that isn't Base64 makes Convert throw FormatException, which Load
            // catches.
            return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(data)));
        }

        /// <summary>
        /// Changes the given array in place and returns it. Byte i uses key byte i modulo the key
        /// length, so with a key of k bytes the key starts over at index k.
        /// </summary>
        private static byte[] Xor(byte[] bytes)
        {
            var key = Encoding.UTF8.GetBytes(EncryptionKey);
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] ^= key[i % key.Length];
            }
            return bytes;
        }
    }

    /// <summary>
    /// Gems earned in one world: 9 levels, then the bonus levels at 9 to 11.
    /// </summary>
    [Serializable]
    public class WorldOfLevels
    {
        /// <summary>
        /// Twelve slots per world; the constructor fills each one, so no level is null in a new
        /// state.
        /// </summary>
        public LevelOfWorld[] Levels = new LevelOfWorld[12];

        public WorldOfLevels()
        {
            for (int i = 0; i < Levels.Length; i++)
            {
                Levels[i] = new LevelOfWorld();
            }
        }
    }

    [Serializable]
    public class LevelOfWorld
    {
        // One entry per objective: 1 when its gem is earned.
        public int[] Gems = new int[3];

        /// <summary>
        /// Sums the 0 or 1 entries, giving 0 to 3 per level; for example {1,0,1} gives 2.
        /// </summary>
        public int GemsSummary()
        {
            return Gems.Sum();
        }
    }
}
