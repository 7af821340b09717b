/*
 * Tracks per-achievement progress counters kept in Main.PlayerState.AchievementsProgress, which is
 * indexed by the enum value. A counter becomes the completed marker -1 once it reaches the target
 * from MaxProgress. AddProgress is the one place that changes counters, and CompleteAchievement
 * and AddGemsProgress both go through it. When an achievement completes with notHint set, it
 * unlocks the skins, palettes and upgrades tied to it, plays the completion animation and forces a
 * save. Completed and ProgressText read the same array and rely on -1 meaning done and any other
 * value being the running count.
 */
using UnityEngine;
using System.Text.RegularExpressions;

namespace Assets.Scripts
{
    public class Achievements
    {
        /// <summary>
        /// Enum values double as indices into AchievementsProgress, so inserting a member mid-list
        /// would shift the stored progress of every later member. AchievementSpriteName strips
        /// trailing digits, so tiers such as CollectGroupFood20 and CollectGroupFood400 share one
        /// sprite name.
        /// </summary>
        public enum AchievementType
        {
            None = 0,
            CollectGroupFood20,
            CollectGroupFood30,
            CollectGroupFood50,
            CollectGroupFood100,
            CollectGroupFood200,
            CollectGroupFood300,
            CollectGroupFood400,
            CollectTreasures10,
            CollectTreasures200,
            CollectTreasures500,
            CollectTreasures2000,
            CollectRainbowSushi10,
            CollectRainbowSushi25,
            CollectRainbowSushi50,
            CollectGoldGroupSushi5,
            CollectGoldGroupSushi50,
            CollectGoldHearts5,
            CollectGoldHearts50,
            CollectGoldCoins5,
            CollectGoldCoins50,
            CollectCoins1000,
            CollectCoins1500,
            CollectProgressGems5,
            CollectProgressGems10,
            CollectProgressGems15,
            CollectProgressGems30,
            CollectProgressGems50,
            CollectProgressGems75,
            CollectProgressGems150,
            CollectProgressGems130,
            CollectProgressGems350,
            WatchAd10,
            ReviveByIap1,
            CollectTreasures1,
            CollectTreasuresCompletely1
        }

        /// <summary>
        /// Sentinel stored in the progress array for a finished achievement. AddProgress clamps
        /// negative running totals to 0, so no in-progress count can equal it.
        /// </summary>
        public const long AchievementCompletedProgressConst = -1L;


        /// <summary>
        /// Target count for each achievement. Any type not listed, including None, returns 0, which
        /// Completed treats as already done, so such a type never receives progress.
        /// </summary>
        public static long MaxProgress(AchievementType achievement)
        {
            switch (achievement)
            {
                case AchievementType.CollectCoins1000: return 1000;
                case AchievementType.CollectCoins1500: return 1500;
                case AchievementType.CollectProgressGems5: return 5;
                case AchievementType.CollectProgressGems10: return 10;
                case AchievementType.CollectProgressGems15: return 15;
                case AchievementType.CollectProgressGems30: return 30;
                case AchievementType.CollectProgressGems50: return 50;
                case AchievementType.CollectProgressGems75: return 75;
                case AchievementType.CollectProgressGems130: return 130;
                case AchievementType.CollectProgressGems150: return 150;
                case AchievementType.CollectProgressGems350: return 350;
                case AchievementType.CollectGroupFood20: return 20;
                case AchievementType.CollectGroupFood30: return 30;
                case AchievementType.CollectGroupFood50: return 50;
                case AchievementType.CollectGroupFood100: return 100;
                case AchievementType.CollectGroupFood200: return 200;
                case AchievementType.CollectGroupFood300: return 300;
                case AchievementType.CollectGroupFood400: return 400;
                case AchievementType.CollectTreasures1: return 1;
                case AchievementType.CollectTreasures10: return 10;
                case AchievementType.CollectTreasures200: return 200;
                case AchievementType.CollectTreasures500: return 500;
                case AchievementType.CollectTreasures2000: return 2000;
                case AchievementType.CollectRainbowSushi10: return 10;
                case AchievementType.CollectRainbowSushi25: return 25;
                case AchievementType.CollectRainbowSushi50: return 50;
                case AchievementType.CollectGoldGroupSushi5: return 5;
                case AchievementType.CollectGoldGroupSushi50: return 50;
                case AchievementType.CollectGoldHearts5: return 5;
                case AchievementType.CollectGoldHearts50: return 50;
                case AchievementType.CollectGoldCoins5: return 5;
                case AchievementType.CollectGoldCoins50: return 50;
                case AchievementType.WatchAd10: return 10;
                case AchievementType.ReviveByIap1: return 1;
                case AchievementType.CollectTreasuresCompletely1: return 1;
                default: return 0;
            }
        }


        /// <summary>
        /// Adds addProgress to each listed achievement that is not yet complete; a negative delta
        /// lowers the count but never below 0. Example: CollectGroupFood20 at 18 plus 5 gives 23
        /// &gt;= 20, so it is stored as -1. With notHint false the completion is stored silently:
        /// no unlocks, no animation, and a save only if saveProgress is set.
        /// </summary>
        public static void AddProgress(long addProgress, bool saveProgress, bool notHint, params AchievementType[] achievements)
        {
            // During play on a tutorial level nothing is counted and nothing is saved.
            if (Gameplay.CurrentGameState == Gameplay.GameState.Game && Level.CurrentLevelIsTutorial()) return;

            bool achievementCompleted = false;

            for (int i = 0; i < achievements.Length; i++)
            {
                AchievementType achievement = achievements[i];

                // Skipping completed entries keeps the -1 sentinel from being turned back into an
                // ordinary count by the addition below.
                if (!Completed(achievement))
                {
                    Main.PlayerState.AchievementsProgress[(int)achievement] += addProgress;
                    if (Main.PlayerState.AchievementsProgress[(int)achievement] < 0)
                    {
                        Main.PlayerState.AchievementsProgress[(int)achievement] = 0;
                    }
                    // Completed has already filtered out zero-target types, so the target here is
                    // at least 1.
                    if (Main.PlayerState.AchievementsProgress[(int)achievement] >= MaxProgress(achievement))
                    {
                        // The flags are persisted in PlayerState and keep each special-offer
                        // analytics event from being sent more than once.
                        if (achievement == AchievementType.CollectTreasures1)
                        {
                            if (!Main.PlayerState.AnalyticsEventSpecialOfferAchievedCollectTreasures)
                            {
                                Main.PlayerState.AnalyticsEventSpecialOfferAchievedCollectTreasures = true;
                                GameAnalytics.SpecialOfferEvent(SpecialOffers.SpecialOfferAnalyticsEventType.AchievedCollectTreasures);
                            }
                        }
                        else if (achievement == AchievementType.CollectTreasuresCompletely1)
                        {
                            if (!Main.PlayerState.AnalyticsEventSpecialOfferAchievedCollectTreasuresCompletely)
                            {
                                Main.PlayerState.AnalyticsEventSpecialOfferAchievedCollectTreasuresCompletely = true;
                                GameAnalytics.SpecialOfferEvent(SpecialOffers.SpecialOfferAnalyticsEventType.AchievedCollectTreasuresCompletely);
                            }
                        }
                        
                        Main.PlayerState.AchievementsProgress[(int)achievement] = AchievementCompletedProgressConst;

                        // When notHint is false, achievementCompleted stays false, so this
                        // completion alone does not force a save.
                        if (notHint)
                        {
                            CheckItemsForUnlocked(achievement);
                            GameGui.PlayAchievementCompletedAnimation(achievement);
                            achievementCompleted = true;
                        }
                    }
                }
            }

            // The save runs once after the loop rather than once per achievement, so a batch such
            // as AddGemsProgress writes at most once.
            if (saveProgress || achievementCompleted)
            {
                PlayerState.Save("achievements progress changed", false);
            }
        }


        /// <summary>
        /// Adding exactly the target completes any incomplete achievement in one call, because any
        /// count of 0 or more plus max is at least max.
        /// </summary>
        public static void CompleteAchievement(AchievementType achievement, bool notHint) => AddProgress(MaxProgress(achievement), false, notHint, achievement);


        /// <summary>
        /// Scans every top skin, bottom skin, palette and upgrade, and unlocks each one whose lock
        /// achievement equals the one just completed.
        /// </summary>
        static void CheckItemsForUnlocked(AchievementType achievement)
        {
            for (int i = 0; i <= EnumMethods.CountEnum<MonsterSkins.TopSkinType>(); i++)
            {
                if (MonsterSkins.TopLockAchievement((MonsterSkins.TopSkinType)i) == achievement)
                {
                    MonsterSkins.UnlockTopSkin((MonsterSkins.TopSkinType)i, false, false);
                }
            }

            for (int i = 0; i <= EnumMethods.CountEnum<MonsterSkins.BottomSkinType>(); i++)
            {
                if (MonsterSkins.BottomLockAchievement((MonsterSkins.BottomSkinType)i) == achievement)
                {
                    MonsterSkins.UnlockBottomSkin((MonsterSkins.BottomSkinType)i, false, false);
                }
            }

            for (int i = 0; i <= EnumMethods.CountEnum<ColorPalettes.PaletteTypes>(); i++)
            {
                if (ColorPalettes.LockAchievement((ColorPalettes.PaletteTypes)i) == achievement)
                {
                    ColorPalettes.UnlockPalette((ColorPalettes.PaletteTypes)i, false, false);
                }
            }

            for (int i = 0; i < EnumMethods.CountEnum<Upgrades.UpgradeType>(); i++)
            {
                if (Upgrades.LockAchievement((Upgrades.UpgradeType)i) == achievement)
                {
                    Upgrades.UnlockUpgrade((Upgrades.UpgradeType)i, false);
                }
            }
        }


        /// <summary>
        /// Types with no positive target count as complete; for all other types, completion means
        /// the stored value equals the sentinel.
        /// </summary>
        public static bool Completed(AchievementType achievement)
        {
            if (MaxProgress(achievement) <= 0)
            {
                return true;
            }
            else
            {
                return Main.PlayerState.AchievementsProgress[(int)achievement] == AchievementCompletedProgressConst;
            }
        }
        

        /// <summary>
        /// Removes trailing digits so all tiers share one sprite, for example
        /// "CollectTreasures2000" becomes "CollectTreasures". None maps to "Default".
        /// </summary>
        public static string AchievementSpriteName(AchievementType achievement)
        {
            if (achievement == AchievementType.None)
            {
                return "Default";
            }
            else
            {
                return Regex.Replace(achievement.ToString(), @"\d+$", string.Empty);
            }
        }


        /// <summary>
        /// A completed achievement shows max/max instead of exposing the -1 sentinel; a zero-target
        /// type therefore shows "0/0".
        /// </summary>
        public static string ProgressText(AchievementType achievement)
        {
            long maxProgress = MaxProgress(achievement);

            if (Completed(achievement))
            {
                return maxProgress + "/" + maxProgress;
            }
            else
            {
                return Main.PlayerState.AchievementsProgress[(int)achievement] + "/" + maxProgress;
            }
        }


        /// <summary>
        /// All gem tiers advance together by the same amount. From a fresh state, adding 10
        /// completes Gems5 and Gems10 and leaves Gems15 at 10. A save happens only if some tier
        /// completes.
        /// </summary>
        public static void AddGemsProgress(long addProgress)
        {
            AddProgress(addProgress, false, true,
                AchievementType.CollectProgressGems5,
                AchievementType.CollectProgressGems10,
                AchievementType.CollectProgressGems15,
                AchievementType.CollectProgressGems30,
                AchievementType.CollectProgressGems50,
                AchievementType.CollectProgressGems75,
                AchievementType.CollectProgressGems150,
                AchievementType.CollectProgressGems130,
                AchievementType.CollectProgressGems350
                );
        }
    }
}
