/*
 * Static lookup tables give each top and bottom monster skin a menu sort key and a way to unlock
 * it: an achievement, a gold price or an in-app purchase. Each table is a switch with a fallback
 * for values it does not list. The buyable checks compare a gold price with the player's gold. The
 * two unlock methods set the skin's flag in Main.PlayerState, queue it as newly found, refresh the
 * skin icons and the skin window, and save only when asked. Skin enum values double as indexes
 * into the player's unlocked arrays, so None at -1 has no slot there and the real skins start at
 * index 0.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class MonsterSkins
    {
        public enum SkinPosition
        {
            Top,
            Bottom
        }

        /// <summary>
        /// Member values index PlayerState.TopSkinsUnlocked and the Notifications loops, so
        /// inserting or reordering members changes which stored flag belongs to which skin.
        /// </summary>
        public enum TopSkinType
        {
            /// <summary>
            /// None is -1 so that the first real skin gets value 0; it stands for no skin and has
            /// no slot in the unlocked arrays.
            /// </summary>
            None = -1,
            BowBlack,
            BowBlue,
            BowGreen,
            BowPink,
            BowPurple,
            BowRed,
            CyborgPlate,
            CyclopsVisor,
            DragonbornHelmet,
            EarringGold,
            EarringSilver,
            ExplorerHatBlack,
            ExplorerHatBrown,
            ExplorerHatGreen,
            ExplorerHatPink,
            ExplorerHatRed,
            ForeheadBandageBlack,
            ForeheadBandageBlue,
            ForeheadBandageGreen,
            ForeheadBandagePurple,
            ForeheadBandageRed,
            ForeheadBandageYellow,
            Halo,
            LeprekonHatGreen,
            LeprekonHatOrange,
            LeprekonHatPink,
            LeprekonHatYellow,
            RussianArmyHatBlack,
            RussianArmyHatGray,
            ShinobiCosplay,
            WizardHatBrown,
            WizardHatGray,
            WizardHatGreen,
            WizardHatPurple,
        }

        /// <summary>
        /// The same index rule applies to BottomSkinsUnlocked. BowRed is second here but not in the
        /// top list, so a top and a bottom skin with the same name have different values.
        /// </summary>
        public enum BottomSkinType
        {
            None = -1,
            Beard,
            BowRed,
            BowBlack,
            BowBlue,
            BowGreen,
            BowPink,
            BowPurple,
            Goatee,
            Stubble
        }

        /// <summary>
        /// Defines the order in which items appear in the list. 999999999 is last in the list.
        /// </summary>
        public static int TopListOrder(TopSkinType topSkinType)
        {
            // Keys fall into bands by unlock route: 1xxxxx for gold-priced hats, 2xxxxx for the
            // in-app purchase skins and 3xxxxx for achievement skins. The hundreds digit orders
            // colours inside a family, e.g. ExplorerHatBrown 130100 comes before ExplorerHatBlack
            // 130200. None returns 0 so it sorts first.
            switch (topSkinType)
            {
                case TopSkinType.None:
                    return 0;

                case TopSkinType.CyclopsVisor:
                    return 100100;

                // The four LeprekonHat colours share 110100, so their order among themselves is
                // left to whatever sort consumes these keys.
                case TopSkinType.LeprekonHatGreen:
                    return 110100;

                case TopSkinType.LeprekonHatPink:
                    return 110100;

                case TopSkinType.LeprekonHatOrange:
                    return 110100;

                case TopSkinType.LeprekonHatYellow:
                    return 110100;

                case TopSkinType.RussianArmyHatGray:
                    return 120100;

                case TopSkinType.RussianArmyHatBlack:
                    return 120200;

                case TopSkinType.ExplorerHatBrown:
                    return 130100;

                case TopSkinType.ExplorerHatBlack:
                    return 130200;

                case TopSkinType.ExplorerHatGreen:
                    return 130300;

                case TopSkinType.ExplorerHatRed:
                    return 130400;

                case TopSkinType.ExplorerHatPink:
                    return 130500;

                case TopSkinType.WizardHatBrown:
                    return 140100;

                case TopSkinType.WizardHatGray:
                    return 140200;

                case TopSkinType.WizardHatGreen:
                    return 140300;

                case TopSkinType.WizardHatPurple:
                    return 140400;

                case TopSkinType.ShinobiCosplay:
                    return 200100;

                case TopSkinType.DragonbornHelmet:
                    return 200200;

                case TopSkinType.CyborgPlate:
                    return 200300;

                case TopSkinType.Halo:
                    return 300100;

                case TopSkinType.EarringSilver:
                    return 310100;

                case TopSkinType.EarringGold:
                    return 310200;

                case TopSkinType.ForeheadBandagePurple:
                    return 320100;

                case TopSkinType.ForeheadBandageYellow:
                    return 320200;

                case TopSkinType.ForeheadBandageGreen:
                    return 320300;

                case TopSkinType.ForeheadBandageBlue:
                    return 320400;

                case TopSkinType.ForeheadBandageBlack:
                    return 320500;

                case TopSkinType.ForeheadBandageRed:
                    return 320600;

                case TopSkinType.BowRed:
                    return 330100;

                case TopSkinType.BowBlue:
                    return 330200;

                case TopSkinType.BowGreen:
                    return 330300;

                case TopSkinType.BowBlack:
                    return 330400;

                case TopSkinType.BowPink:
                    return 330500;

                case TopSkinType.BowPurple:
                    return 330600;

                    // if you forget to define order use biggest number for guaranteed last in list
                default:
                    // Every current TopSkinType member has a case, so this is reached only by a
                    // member added without one or by an integer cast outside the enum.
                    return 999999999;
            }
        }

        /// <summary>
        /// Defines the required achievement to unlock this skin. Returns AchievementType.None for no locking achievement.
        /// </summary>
        public static Achievements.AchievementType TopLockAchievement(TopSkinType topSkinType)
        {
            // Only Halo, the two earrings, the six forehead bandages and the six top bows need an
            // achievement. Every other value, None included, leaves the switch and gets
            // AchievementType.None. The bow thresholds climb from 30 group foods for BowRed to 400
            // for BowPurple.
            switch (topSkinType)
            {
                case TopSkinType.None:
                    break;

                case TopSkinType.Halo:
                    return Achievements.AchievementType.CollectProgressGems350;

                case TopSkinType.EarringGold:
                    return Achievements.AchievementType.CollectTreasures2000;

                case TopSkinType.EarringSilver:
                    return Achievements.AchievementType.CollectTreasures500;

                case TopSkinType.ForeheadBandagePurple:
                    return Achievements.AchievementType.CollectRainbowSushi25;

                case TopSkinType.ForeheadBandageYellow:
                    return Achievements.AchievementType.CollectGoldCoins50;

                case TopSkinType.ForeheadBandageGreen:
                    return Achievements.AchievementType.CollectGoldHearts50;

                case TopSkinType.ForeheadBandageBlue:
                    return Achievements.AchievementType.CollectGoldGroupSushi50;

                case TopSkinType.ForeheadBandageBlack:
                    return Achievements.AchievementType.CollectCoins1500;

                case TopSkinType.ForeheadBandageRed:
                    return Achievements.AchievementType.CollectProgressGems150;

                case TopSkinType.BowPurple:
                    return Achievements.AchievementType.CollectGroupFood400;

                case TopSkinType.BowPink:
                    return Achievements.AchievementType.CollectGroupFood300;

                case TopSkinType.BowBlack:
                    return Achievements.AchievementType.CollectGroupFood200;

                case TopSkinType.BowGreen:
                    return Achievements.AchievementType.CollectGroupFood100;

                case TopSkinType.BowBlue:
                    return Achievements.AchievementType.CollectGroupFood50;

                case TopSkinType.BowRed:
                    return Achievements.AchievementType.CollectGroupFood30;
            }
            return Achievements.AchievementType.None;
        }

        /// <summary>
        /// Defines the cost to unlock the skin in gold. Returns 0 for no gold unlocking.
        /// </summary>
        public static long TopUnlockGoldCost(TopSkinType topSkinType)
        {
            // Only CyclopsVisor and the leprekon, army, explorer and wizard hats have prices, from
            // 1500 down to 50. Achievement and purchase skins return 0, which Notifications treats
            // as not giftable and TopBuyable passes whenever gold is at least 0.
            switch (topSkinType)
            {
                case TopSkinType.None:
                    return 0;

                case TopSkinType.CyclopsVisor:
                    return 1500;

                case TopSkinType.LeprekonHatGreen:
                    return 250;

                case TopSkinType.LeprekonHatPink:
                    return 250;

                case TopSkinType.LeprekonHatOrange:
                    return 250;

                case TopSkinType.LeprekonHatYellow:
                    return 250;

                case TopSkinType.RussianArmyHatGray:
                    return 200;

                case TopSkinType.RussianArmyHatBlack:
                    return 200;

                case TopSkinType.ExplorerHatBrown:
                    return 100;

                case TopSkinType.ExplorerHatBlack:
                    return 100;

                case TopSkinType.ExplorerHatGreen:
                    return 100;

                case TopSkinType.ExplorerHatRed:
                    return 100;

                case TopSkinType.ExplorerHatPink:
                    return 100;

                case TopSkinType.WizardHatBrown:
                    return 50;

                case TopSkinType.WizardHatGray:
                    return 50;

                case TopSkinType.WizardHatGreen:
                    return 50;

                case TopSkinType.WizardHatPurple:
                    return 50;
            }
            return 0;
        }

        /// <summary>
        /// Defines the required In-App Purchase (IAP), if any, to unlock the skin. Returns null for no IAP unlocking.
        /// </summary>
        public static IapPurchaser.IapPurchaseType? TopUnlockingIap(TopSkinType topSkinType)
        {
            // With the two methods above, every real top skin has exactly one unlock route: 16 by
            // gold, 15 by achievement and these 3 by in-app purchase. Anything else gets null.
            switch (topSkinType)
            {
                case TopSkinType.None:
                    break;

                case TopSkinType.ShinobiCosplay:
                    return IapPurchaser.IapPurchaseType.topskin_shinobicosplay2;

                case TopSkinType.CyborgPlate:
                    return IapPurchaser.IapPurchaseType.topskin_cyborgplate2;

                case TopSkinType.DragonbornHelmet:
                    return IapPurchaser.IapPurchaseType.topskin_dragonbornhelmet2;
            }
            return null;
        }

        // BottomSkin Dictionaries
        #region BottomSkinDictionaries

        /// <summary>
        /// Defines the order in which items appear in the list. 999999999 is last in the list.
        /// </summary>
        public static int BottomListOrder(BottomSkinType bottomSkinType)
        {
            // Gold-priced facial hair takes the 1xxxxx band and the achievement bows take the
            // 2xxxxx band. Every member has a case, so the default serves only unlisted or cast
            // values.
            switch (bottomSkinType)
            {
                case BottomSkinType.None:
                    return 0;

                case BottomSkinType.Goatee:
                    return 100100;

                case BottomSkinType.Beard:
                    return 100200;

                case BottomSkinType.Stubble:
                    return 100300;

                case BottomSkinType.BowPink:
                    return 200100;

                case BottomSkinType.BowBlack:
                    return 200200;

                case BottomSkinType.BowGreen:
                    return 200300;

                case BottomSkinType.BowBlue:
                    return 200400;

                case BottomSkinType.BowRed:
                    return 200500;

                case BottomSkinType.BowPurple:
                    return 200600;

                    // if you forget to define order use biggest number for guaranteed last in list
                default:
                    return 999999999;
            }
        }

        /// <summary>
        /// Defines the required achievement to unlock this skin. Returns AchievementType.None for no locking achievement.
        /// </summary>
        public static Achievements.AchievementType BottomLockAchievement(BottomSkinType bottomSkinType)
        {
            // The six bottom bows unlock at progress-gem counts from 5 (BowPink) to 75
            // (BowPurple). Beard, Goatee, Stubble and None get AchievementType.None.
            switch (bottomSkinType)
            {
                case BottomSkinType.None:
                    break;

                case BottomSkinType.BowPurple:
                    return Achievements.AchievementType.CollectProgressGems75;

                case BottomSkinType.BowRed:
                    return Achievements.AchievementType.CollectProgressGems50;

                case BottomSkinType.BowBlue:
                    return Achievements.AchievementType.CollectProgressGems30;

                case BottomSkinType.BowGreen:
                    return Achievements.AchievementType.CollectProgressGems15;

                case BottomSkinType.BowBlack:
                    return Achievements.AchievementType.CollectProgressGems10;

                case BottomSkinType.BowPink:
                    return Achievements.AchievementType.CollectProgressGems5;
            }
            return Achievements.AchievementType.None;
        }

        /// <summary>
        /// Defines the cost to unlock the skin in gold. Returns 0 for no gold unlocking.
        /// </summary>
        public static long BottomUnlockGoldCost(BottomSkinType bottomSkinType)
        {
            // None has no case and also returns 0. Only the three facial-hair skins cost gold, and
            // Goatee at 250 is the highest.
            switch (bottomSkinType)
            {
                case BottomSkinType.Goatee:
                    return 250;

                case BottomSkinType.Beard:
                    return 200;

                case BottomSkinType.Stubble:
                    return 50;
            }
            return 0;
        }

        /// <summary>
        /// Defines the required In-App Purchase (IAP), if any, to unlock the skin. Returns null for no IAP unlocking.
        /// </summary>
        public static IapPurchaser.IapPurchaseType? BottomUnlockingIap(BottomSkinType bottomSkinType)
        {
            // No bottom skin is sold as a purchase, so every input, None included, returns null.
            switch (bottomSkinType)
            {
                case BottomSkinType.None:
                    break;
            }

            return null;
        }
        #endregion

        /// <summary>
        /// Checks whether the Top Skin item can be bought.
        /// </summary>
        public static bool TopBuyable(TopSkinType topSkinType)
        {
            // Only the price is compared, not whether the skin is already unlocked. With 120 gold,
            // ExplorerHatRed (100) is buyable and RussianArmyHatGray (200) is not.
            return TopUnlockGoldCost(topSkinType) <= Main.PlayerState.Gold;
        }

        /// <summary>
        /// Checks whether the Bottom Skin item can be bought.
        /// </summary>
        public static bool BottomBuyable(BottomSkinType bottomSkinType)
        {
            // Same price-only check for bottom skins: Goatee needs 250 gold and Stubble 50.
            return BottomUnlockGoldCost(bottomSkinType) <= Main.PlayerState.Gold;
        }

        /// <summary>
        /// skinType is used directly as an array index, so it must be a real skin and not None
        /// (-1). Flag value 1 means unlocked; any other value counts as locked and is overwritten
        /// with 1. A repeated call only logs.
        /// </summary>
        public static void UnlockTopSkin(TopSkinType skinType, bool saveProgress, bool updateNotificationsSchedule)
        {
            if (Main.PlayerState.TopSkinsUnlocked[(int)skinType] != 1)
            {
                DebugGame.Log("Unlocked: TopSkin" + skinType, false);
                Main.PlayerState.TopSkinsUnlocked[(int)skinType] = 1;

                // Add to list of new acquired skins (chest finds) for displaying "new skin found" icon
                if (MainMenu.SelectedTopSkin != skinType)
                {
                    // A skin that is already selected in the main menu is not flagged as new.
                    Main.PlayerState.AvailableNewTopSkins.Add(skinType);
                }

                // Update "new skin found" icons
                GameGui.RefreshAllNewSkinsAvailableIcons();

                // Refresh "change skins" window if open because we might have unlocked a skin
                if (GameGui.ChangeSkinsWindowVisible)
                {
                    GameGui.RefreshChangeSkinsWindow(false);
                }

                // Callers that unlock in a batch, such as the notification gift, pass false and
                // save once themselves. updateNotificationsSchedule is only forwarded to
                // PlayerState.Save.
                if (saveProgress)
                {
                    PlayerState.Save("top skin unlocked: " + skinType, updateNotificationsSchedule);
                }
            }
            else
            {
                DebugGame.Log("TopSkin" + skinType + " is already unlocked", false);
            }
        }

        /// <summary>
        /// Mirrors UnlockTopSkin using BottomSkinsUnlocked, AvailableNewBottomSkins and
        /// MainMenu.SelectedBottomSkin. The same index rule rules out None.
        /// </summary>
        public static void UnlockBottomSkin(BottomSkinType skinType, bool saveProgress, bool updateNotificationsSchedule)
        {
            if (Main.PlayerState.BottomSkinsUnlocked[(int)skinType] != 1)
            {
                DebugGame.Log("Unlocked: BottomSkin" + skinType, false);
                Main.PlayerState.BottomSkinsUnlocked[(int)skinType] = 1;

                // Add to list of new acquired skins (chest finds) for displaying "new skin found" icon
                if (MainMenu.SelectedBottomSkin != skinType)
                {
                    Main.PlayerState.AvailableNewBottomSkins.Add(skinType);
                }

                // Update "new skin found" icons
                GameGui.RefreshAllNewSkinsAvailableIcons();

                // Refresh "change skins" window if open because we might have unlocked a skin
                if (GameGui.ChangeSkinsWindowVisible)
                {
                    GameGui.RefreshChangeSkinsWindow(false);
                }

                if (saveProgress)
                {
                    PlayerState.Save("bottom skin unlocked: " + skinType, updateNotificationsSchedule);
                }
            }
            else
            {
                DebugGame.Log("BottomSkin" + skinType + " is already unlocked", false);
            }
        }
    }
}
