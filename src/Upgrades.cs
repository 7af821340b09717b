using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts
{
    public struct Upgrades
    {
        public enum UpgradeType
        {
            SnakeLength,
            StartHearts,
            TreasureChance,
            GroupTreasureChance,
            GoldHeartChance,
            GoldCoinChance,
            GroupFoodChance,
            RainbowSushiChance,
            RainbowSushiSatisfaction,
            TreasuryLosingStunSpeed,
            MonsterPatience,
            MonsterLosingSatisfactionSpeed,
            AddHeartsForWatchingAd,
            AddHeartsForBuyingIap,
        }

        public static int ListOrder(UpgradeType upgradeType)
        {
            switch (upgradeType)
            {
                case UpgradeType.SnakeLength:
                    return 100;
                case UpgradeType.StartHearts:
                    return 200;
                case UpgradeType.GroupFoodChance:
                    return 300;
                case UpgradeType.TreasureChance:
                    return 400;
                case UpgradeType.GroupTreasureChance:
                    return 500;
                case UpgradeType.GoldHeartChance:
                    return 600;
                case UpgradeType.GoldCoinChance:
                    return 700;
                case UpgradeType.TreasuryLosingStunSpeed:
                    return 800;
                case UpgradeType.RainbowSushiChance:
                    return 900;
                case UpgradeType.RainbowSushiSatisfaction:
                    return 1000;
                case UpgradeType.MonsterPatience:
                    return 1100;
                case UpgradeType.MonsterLosingSatisfactionSpeed:
                    return 1200;
                case UpgradeType.AddHeartsForWatchingAd:
                    return 1300;
                case UpgradeType.AddHeartsForBuyingIap:
                    return 1400;
            }

            #if (UNITY_INCLUDE_TESTS)
            Debug.LogError("Unknown upgrade");
            #endif

            return -1;
        }

        public static Achievements.AchievementType LockAchievement(UpgradeType upgradeType)
        {
            switch (upgradeType)
            {
                case UpgradeType.TreasureChance:
                    return Achievements.AchievementType.CollectTreasures10;
                case UpgradeType.GroupTreasureChance:
                    return Achievements.AchievementType.CollectGoldGroupSushi5;
                case UpgradeType.GoldHeartChance:
                    return Achievements.AchievementType.CollectGoldHearts5;
                case UpgradeType.GoldCoinChance:
                    return Achievements.AchievementType.CollectGoldCoins5;
                case UpgradeType.GroupFoodChance:
                    return Achievements.AchievementType.CollectGroupFood20;
                case UpgradeType.RainbowSushiChance:
                    return Achievements.AchievementType.CollectRainbowSushi10;
                case UpgradeType.RainbowSushiSatisfaction:
                    return Achievements.AchievementType.CollectRainbowSushi50;
                case UpgradeType.TreasuryLosingStunSpeed:
                    return Achievements.AchievementType.CollectTreasures200;
                case UpgradeType.MonsterPatience:
                    return Achievements.AchievementType.CollectCoins1000;
                case UpgradeType.MonsterLosingSatisfactionSpeed:
                    return Achievements.AchievementType.CollectProgressGems130;
                case UpgradeType.AddHeartsForWatchingAd:
                    return Achievements.AchievementType.WatchAd10;
                case UpgradeType.AddHeartsForBuyingIap:
                    return Achievements.AchievementType.ReviveByIap1;
            }

            #if (UNITY_INCLUDE_TESTS)
            Debug.LogError("Unknown upgrade");
            #endif

            return Achievements.AchievementType.None;
        }

        public static int MaxProgress(UpgradeType upgradeType)
        {
            switch (upgradeType)
            {
                case UpgradeType.SnakeLength:
                    return 11;
                case UpgradeType.StartHearts:
                    return 10;
                case UpgradeType.TreasureChance:
                    return 8;
                case UpgradeType.GroupTreasureChance:
                    return 7;
                case UpgradeType.GoldHeartChance:
                    return 9;
                case UpgradeType.GoldCoinChance:
                    return 9;
                case UpgradeType.GroupFoodChance:
                    return 8;
                case UpgradeType.RainbowSushiChance:
                    return 9;
                case UpgradeType.RainbowSushiSatisfaction:
                    return 4;
                case UpgradeType.TreasuryLosingStunSpeed:
                    return 10;
                case UpgradeType.MonsterPatience:
                    return 10;
                case UpgradeType.MonsterLosingSatisfactionSpeed:
                    return 7;
                case UpgradeType.AddHeartsForWatchingAd:
                    return 11;
                case UpgradeType.AddHeartsForBuyingIap:
                    return 15;
            }

            #if (UNITY_INCLUDE_TESTS)
            Debug.LogError("Unknown upgrade");
            #endif

            return 1;
        }

        public static long Cost(UpgradeType upgradeType, int progress)
        {
            var maxProgress = MaxProgress(upgradeType);

            switch (upgradeType)
            {
                case UpgradeType.SnakeLength:
                    return Balance.UpgradeCostFormula(progress, maxProgress, 2, 500);
                case UpgradeType.StartHearts:
                    return Balance.UpgradeCostFormula(progress, maxProgress, 10, 2000);
                case UpgradeType.TreasureChance:
                    return Balance.UpgradeCostFormula(progress, maxProgress, 5, 2000);
                case UpgradeType.GroupTreasureChance:
                    return Balance.UpgradeCostFormula(progress, maxProgress, 5, 2000);
                case UpgradeType.GoldHeartChance:
                    return Balance.UpgradeCostFormula(progress, maxProgress, 10, 2000);
                case UpgradeType.GoldCoinChance:
                    return Balance.UpgradeCostFormula(progress, maxProgress, 20, 2500);
                case UpgradeType.GroupFoodChance:
                    return Balance.UpgradeCostFormula(progress, maxProgress, 5, 2000);
                case UpgradeType.RainbowSushiChance:
                    return Balance.UpgradeCostFormula(progress, maxProgress, 20, 2500);
                case UpgradeType.RainbowSushiSatisfaction:
                    return Balance.UpgradeCostFormula(progress, maxProgress, 50, 2000);
                case UpgradeType.TreasuryLosingStunSpeed:
                    return Balance.UpgradeCostFormula(progress, maxProgress, 5, 2000);
                case UpgradeType.MonsterPatience:
                    return Balance.UpgradeCostFormula(progress, maxProgress, 50, 3000);
                case UpgradeType.MonsterLosingSatisfactionSpeed:
                    return Balance.UpgradeCostFormula(progress, maxProgress, 50, 3000);
                case UpgradeType.AddHeartsForWatchingAd:
                    return Balance.UpgradeCostFormula(progress, maxProgress, 5, 2500);
                case UpgradeType.AddHeartsForBuyingIap:
                    return Balance.UpgradeCostFormula(progress, maxProgress, 5, 3000);
            }

            #if (UNITY_INCLUDE_TESTS)
            Debug.LogError("Unknown upgrade");
            #endif

            return -1;
        }

        public static double UpgradedNumber(UpgradeType upgradeType, int additionalProgress = 0)
        {
            var currentProgress = Main.PlayerState.UpgradesCurrentProgress[(int)upgradeType] + additionalProgress;

            var maxProgress = MaxProgress(upgradeType);
            if (currentProgress > maxProgress)
            {
                currentProgress = maxProgress;
            }
            else if (currentProgress < 0)
            {
                currentProgress = 0;
            }

            if (Gameplay.CurrentGameState == Gameplay.GameState.Game && Level.CurrentLevelIsTutorial())
            {
                currentProgress = 0;
            }

            switch (upgradeType)
            {
                case UpgradeType.SnakeLength:
                    return 4 + currentProgress;
                case UpgradeType.StartHearts:
                    return 2 + currentProgress;
                case UpgradeType.TreasureChance:
                    return 0.04 + currentProgress * 0.02;
                case UpgradeType.GroupTreasureChance:
                    return 0.05 + currentProgress * 0.05;
                case UpgradeType.GoldHeartChance:
                    return 0.02 + currentProgress * 0.02;
                case UpgradeType.GoldCoinChance:
                    return 0.01 + currentProgress * 0.01;
                case UpgradeType.GroupFoodChance:
                    return 0.02 + currentProgress * 0.01;
                case UpgradeType.RainbowSushiChance:
                    return 0.001 + currentProgress * 0.001;
                case UpgradeType.RainbowSushiSatisfaction:
                    return 3 + currentProgress;
                case UpgradeType.TreasuryLosingStunSpeed:
                    return 1 + currentProgress * 0.2;
                case UpgradeType.MonsterPatience:
                    return 1 + currentProgress * 0.2;
                case UpgradeType.MonsterLosingSatisfactionSpeed:
                    return 1 - currentProgress * 0.1;
                case UpgradeType.AddHeartsForWatchingAd:
                    return 1 + currentProgress;
                case UpgradeType.AddHeartsForBuyingIap:
                    return 7 + currentProgress;
            }

            #if (UNITY_INCLUDE_TESTS)
            Debug.LogError("Unknown upgrade");
            #endif

            return 0;
        }

        public static void ChangeUpgradeProgress(UpgradeType upgradeType, int changeProgress, bool upgradeMax)
        {
            Main.PlayerState.UpgradesCurrentProgress[(int)upgradeType] = Main.PlayerState.UpgradesCurrentProgress[(int)upgradeType] + changeProgress;
            if (Main.PlayerState.UpgradesCurrentProgress[(int)upgradeType] > MaxProgress(upgradeType))
            {
                Main.PlayerState.UpgradesCurrentProgress[(int)upgradeType] = MaxProgress(upgradeType);
            }

            if (upgradeMax)
            {
                if (Main.PlayerState.AtLeastOneUpgradeBought == false)
                {
                    Main.PlayerState.AtLeastOneUpgradeBought = true;
                    GameGui.RefreshAllUpgradeBars();
                    MainMenu.ShowHighlightingTabsHints();
                }

                Main.PlayerState.UpgradesMaxProgress[(int)upgradeType] = Main.PlayerState.UpgradesCurrentProgress[(int)upgradeType];
                GameAnalytics.BuyUpgrade(upgradeType, Main.PlayerState.UpgradesMaxProgress[(int)upgradeType]);
            }
        }

        public static bool Buyable(UpgradeType upgradeType)
        {
            return (Main.PlayerState.Gold >= Cost(upgradeType, 1 + Main.PlayerState.UpgradesCurrentProgress[(int)upgradeType]));
        }

        public static bool MaxedOut(UpgradeType upgradeType, bool currently)
        {
            return currently ? (MaxProgress(upgradeType) != -1 && !(Main.PlayerState.UpgradesCurrentProgress[(int)upgradeType] < MaxProgress(upgradeType))) : (MaxProgress(upgradeType) != -1 && !(Main.PlayerState.UpgradesMaxProgress[(int)upgradeType] < MaxProgress(upgradeType)));
        }

        public static void UnlockUpgrade(UpgradeType upgradeType, bool saveProgress)
        {
            DebugGame.Log("New upgrade available: " + upgradeType);
            Main.PlayerState.AvailableNewUpgrades.Add(upgradeType);
            GameGui.RefreshAvailableNewUpgradesIcons();

            if (saveProgress)
            {
                PlayerState.Save("upgrade unlocked: " + upgradeType);
            }
        }

        public static bool AtLeastOneUpgradeAvailableForBuying()
        {
            bool oneReadyUpgradeExist = false;

            for (int i = 0; i < EnumMethods.CountEnum<UpgradeType>(); i++)
            {
                if (!MaxedOut((UpgradeType) i, false) && Buyable((UpgradeType) i) && Unlocked((UpgradeType) i))
                {
                    oneReadyUpgradeExist = true;
                    break;
                }
            }

            return oneReadyUpgradeExist;
        }

        public static int AvailableForBuyingUpgradesCount()
        {
            int count = 0;

            for (int i = 0; i < EnumMethods.CountEnum<UpgradeType>(); i++)
            {
                if (!MaxedOut((UpgradeType)i, false) && Buyable((UpgradeType)i) && Unlocked((UpgradeType)i))
                {
                    count++;
                }
            }

            return count;
        }

        public static void RemoveUpgradeFromNewAvailable(UpgradeType upgradeType, bool updateGui)
        {
            for (int i = 0; i < Main.PlayerState.AvailableNewUpgrades.Count; i++)
            {
                if (Main.PlayerState.AvailableNewUpgrades[i] == upgradeType)
                {
                    Main.PlayerState.AvailableNewUpgrades.Remove(Main.PlayerState.AvailableNewUpgrades[i]);
                    if (updateGui)
                    {
                        GameGui.RefreshAvailableNewUpgradesIcons();
                    }

                    PlayerState.Save("remove upgrade from new available");

                    return;
                }
            }
        }

        public static void RemoveAllUpgradesFromNewAvailable(bool updateGui)
        {
            var saveProgress = false;

            if (Main.PlayerState.AvailableNewUpgrades.Count > 0)
            {
                Main.PlayerState.AvailableNewUpgrades.Clear();
                saveProgress = true;
            }

            if (updateGui)
            {
                GameGui.RefreshAvailableNewUpgradesIcons();
            }

            if (saveProgress)
            {
                PlayerState.Save("remove all upgrades from new available");
            }
        }

        public static bool Unlocked(UpgradeType upgradeType)
        {
            var achievementType = LockAchievement(upgradeType);

            if (achievementType == Achievements.AchievementType.None)
            {
                return true;
            }

            return achievementType != Achievements.AchievementType.None && Achievements.Completed(achievementType);
        }

        public static void SpecialOfferAllUpgradesPlusOneToCertainUpgrade(UpgradeType upgradeType, bool refreshUpgradeBarAndRestoreOldValues)
        {
            if (!MaxedOut(upgradeType, false))
            {
                int currentProgress = Main.PlayerState.UpgradesCurrentProgress[(int)upgradeType];
                int maxProgress = Main.PlayerState.UpgradesMaxProgress[(int)upgradeType];
                long achievementProgress = Main.PlayerState.AchievementsProgress[(int) LockAchievement(upgradeType)];

                if (!Unlocked(upgradeType))
                {
                    Achievements.CompleteAchievement(LockAchievement(upgradeType), !refreshUpgradeBarAndRestoreOldValues);
                }
                else if (!refreshUpgradeBarAndRestoreOldValues && !Main.PlayerState.AvailableNewUpgrades.Exists((upg) => upg == upgradeType))
                {
                    Main.PlayerState.AvailableNewUpgrades.Add(upgradeType);
                }

                if (Main.PlayerState.UpgradesCurrentProgress[(int)upgradeType] == Main.PlayerState.UpgradesMaxProgress[(int)upgradeType])
                {
                    Main.PlayerState.UpgradesCurrentProgress[(int)upgradeType]++;
                    Main.PlayerState.UpgradesMaxProgress[(int)upgradeType]++;
                }
                else
                {
                    Main.PlayerState.UpgradesMaxProgress[(int)upgradeType]++;
                }

                if (refreshUpgradeBarAndRestoreOldValues)
                {
                    GameGui.RefreshUpgradeBar(Main.MainMenuUpgradesList.Find(((int) upgradeType).ToString()));

                    Main.PlayerState.UpgradesCurrentProgress[(int)upgradeType] = currentProgress;
                    Main.PlayerState.UpgradesMaxProgress[(int)upgradeType] = maxProgress;
                    Main.PlayerState.AchievementsProgress[(int) LockAchievement(upgradeType)] = achievementProgress;
                }
            }
        }
    }
}
