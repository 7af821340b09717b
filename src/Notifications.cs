/*
 * Schedules one local iOS notification that announces a free gift, and hands out the gift once its
 * time has passed: a single locked top skin, bottom skin or colour palette. The gift time is
 * stored as ticks in Main.PlayerState.NotificationGiftDateTime, where -1 means no gift is pending.
 * SetAllNotificationsSchedule sets that time about three days ahead within daytime hours.
 * CheckForFreeNotificationGifts compares it with the clock and calls UnlockNotificationGift, which
 * tries a fixed priority list, then picks at random among cheap locked items, clears the time and
 * saves. The availability check and the random pick share one rule: the item is locked and its
 * gold cost is above 0 and no greater than Balance.MaxNotificationsGiftGoldCost.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.iOS;

using static Assets.Scripts.MonsterSkins;

namespace Assets.Scripts
{
    public static class Notifications
    {
        /// <summary>
        /// Gates only the platform scheduling calls; the gift time is stored even while this is
        /// false.
        /// </summary>
        public static bool NotificationsSchedulingIsAllowed = false;

        public const int AskAboutNotificationsWhenLevelsUnlocked = 3;

        private const int SuitableDayTimeMinHours = 10; // day start time
        private const int SuitableDayTimeMaxHours = 23; // day end time

        public const int NumberOfScheduledNotifications = 12; // max 64
        public const int NumberOfNotificationTypes = 11;

        public static void SetAllNotificationsSchedule()
        {
            // Outside test mode at 00:30, now plus three days minus one hour gives 23:30, which is
            // past the day end, so the stored time becomes 10:00 on the day after that.
            Main.PlayerState.NotificationGiftDateTime = DebugGame.ShowTestNotifications ? DateTime.Now.AddSeconds(20d).Ticks : GetSuitableGiftDateTime().Ticks;

            //NOTE The phone tells of the gift at its time, in the player's language, while notifications are on and a gift is left.
            if (NotificationsSchedulingIsAllowed)
            {
                // Cancelling everything first means repeated calls replace the gift notification
                // rather than stack copies of it.
                NotificationServices.CancelAllLocalNotifications();
                if (Main.PlayerState.NotificationsEnabled && AtLeastOneRetentionGiftIsAvailable())
                    CreateLocalNotification(Localization.GetLocalizedText("#game_name"), Localization.GetLocalizedText("#notification_gift"), new DateTime(Main.PlayerState.NotificationGiftDateTime));
            }
        }

        public static void CreateLocalNotification(string titleText, string messageText, DateTime setFireDate)
        {
            // The badge is set to 1 when the notification fires; ClearIconBadgeNumber presents an
            // immediate notification with badge -1.
            NotificationServices.ScheduleLocalNotification(new LocalNotification { alertTitle = titleText, alertBody = messageText, fireDate = setFireDate, applicationIconBadgeNumber = 1 });
        }

        public static void ClearIconBadgeNumber()
        {
            NotificationServices.PresentLocalNotificationNow(new LocalNotification { applicationIconBadgeNumber = -1 });
        }

        public static void AskForLocalNotificationPermission()
        {
            NotificationServices.RegisterForNotifications(NotificationType.Alert | NotificationType.Badge | NotificationType.Sound);
        }

        /// <summary>
        /// Returns a suitable day for notifications. Any given date before 10am is changed to 10am the same day.
        /// Any dates the same day after 11pm are changed to the day after at 10am.
        /// Dates between 10am and 11pm are accepted as is. Does not factor the current time into calculations.
        /// </summary>
        /// <param name="date">Date to start calculations from.</param>
        /// <returns>The suitable time adjusted from the given date.</returns>
        public static DateTime GetSuitableDayTime(DateTime date)
        {
            // 07:45 becomes 10:00 the same day, 23:05 becomes 10:00 the next day, and 14:20 stays
            // 14:20. Adjusted times lose their minutes and seconds, and AddDays carries over month
            // and year ends.
            DateTime newTime = date;

            if (date.Hour < SuitableDayTimeMinHours) // day start time
            {
                newTime = new DateTime(newTime.Year, newTime.Month, newTime.Day, SuitableDayTimeMinHours, 0, 0); // day start time
            }
            else if (date.Hour >= SuitableDayTimeMaxHours) // day end time
            {
                newTime = newTime.AddDays(1d); // for next day at day start time
                newTime = new DateTime(newTime.Year, newTime.Month, newTime.Day, SuitableDayTimeMinHours, 0, 0); // day start time
            }

            return newTime;
        }

        public static DateTime GetSuitableGiftDateTime()
        {
            // Aims three days ahead, steps back one hour, then moves the result into the 10:00 to
            // 22:59 window.
            return GetSuitableDayTime(DateTime.Now.AddDays(3d).AddHours(-1d));
        }

        public static bool AtLeastOneRetentionGiftIsAvailable()
        {
            // Top skins
            for (var i = 0; i < EnumMethods.CountEnum<TopSkinType>() - 1; i++)
            {
                long goldCost = TopUnlockGoldCost((TopSkinType) i);
                if (Main.PlayerState.TopSkinsUnlocked[i] == 0 && goldCost <= Balance.MaxNotificationsGiftGoldCost && goldCost > 0L)
                {
                    return true;
                }
            }

            // Bottom skins
            for (var i = 0; i < EnumMethods.CountEnum<BottomSkinType>() - 1; i++)
            {
                long goldCost = BottomUnlockGoldCost((BottomSkinType) i);
                if (Main.PlayerState.BottomSkinsUnlocked[i] == 0 && goldCost <= Balance.MaxNotificationsGiftGoldCost && goldCost > 0)
                {
                    return true;
                }
            }

            // Color palettes
            for (var i = 1; i < EnumMethods.CountEnum<ColorPalettes.PaletteTypes>(); i++) // 0 = originals is ignored
            {
                // Returns true at the first match. These three filters must stay identical to the
                // lists built in UnlockNotificationGift, or a gift could be announced that the
                // pick then cannot find.
                long goldCost = ColorPalettes.UnlockGoldCost((ColorPalettes.PaletteTypes) i);
                if (Main.PlayerState.PalettesUnlocked[i] == 0 && goldCost <= Balance.MaxNotificationsGiftGoldCost && goldCost > 0L)
                {
                    return true;
                }
            }

            return false;
        }

        public static void CheckForFreeNotificationGifts()
        {
            // check if a gift exists (prevents gift abuse through clock advance)
            if (Main.PlayerState.NotificationGiftDateTime != -1L)
            {
                // check if gift needs unlocking
                if (DateTime.Now.Ticks >= Main.PlayerState.NotificationGiftDateTime)
                {
                    // Tick values compare local times. The gift is consumed in full by
                    // UnlockNotificationGift, which resets the field to -1, so a later check does
                    // nothing.
                    UnlockNotificationGift();
                }
            }
        }

        public static void UnlockNotificationGift()
        {
            // Prioritize certain gifts
            bool giftUnlocked = false;
            // The first locked item in this chain wins and a true result skips the rest. These
            // four are checked only for being locked, not against the gift cost cap.
            if (!giftUnlocked) giftUnlocked = UnlockPrioritizedNotificationGift(TopSkinType.LeprekonHatGreen);
            if (!giftUnlocked) giftUnlocked = UnlockPrioritizedNotificationGift(TopSkinType.ExplorerHatBrown);
            if (!giftUnlocked) giftUnlocked = UnlockPrioritizedNotificationGift(TopSkinType.RussianArmyHatGray);
            if (!giftUnlocked) giftUnlocked = UnlockPrioritizedNotificationGift(BottomSkinType.Goatee);

            // Unlock any of the available retention gifts
            if (!giftUnlocked)
            {
                // Building item list
                var availableTopGiftIndices = new List<int>();
                for (var i = 0; i < EnumMethods.CountEnum<TopSkinType>() - 1; i++)
                {
                    long goldCost = TopUnlockGoldCost((TopSkinType) i);
                    if (Main.PlayerState.TopSkinsUnlocked[i] == 0 && goldCost <= Balance.MaxNotificationsGiftGoldCost && goldCost > 0L)
                    {
                        availableTopGiftIndices.Add(i);
                    }
                }

                var availableBottomGiftIndices = new List<int>();
                // Starts at None + 1, which is 0, the same start as the other loops.
                for (var i = (int) BottomSkinType.None + 1; i < EnumMethods.CountEnum<BottomSkinType>() - 1; i++)
                {
                    long goldCost = BottomUnlockGoldCost((BottomSkinType) i);
                    if (Main.PlayerState.BottomSkinsUnlocked[i] == 0 && goldCost <= Balance.MaxNotificationsGiftGoldCost && goldCost > 0L)
                    {
                        availableBottomGiftIndices.Add(i);
                    }
                }

                var availableColorPalettesToGiftIndices = new List<int>();
                for (var i = 1; i < EnumMethods.CountEnum<ColorPalettes.PaletteTypes>(); i++) // 0 = originals is ignored
                {
                    long goldCost = ColorPalettes.UnlockGoldCost((ColorPalettes.PaletteTypes) i);
                    if (Main.PlayerState.PalettesUnlocked[i] == 0 && goldCost <= Balance.MaxNotificationsGiftGoldCost && goldCost > 0L)
                    {
                        availableColorPalettesToGiftIndices.Add(i);
                    }
                }

                int availableItemCount = availableTopGiftIndices.Count + availableBottomGiftIndices.Count + availableColorPalettesToGiftIndices.Count;

                if (availableItemCount >= 1)
                {
                    int randomValue = UnityEngine.Random.Range(0, availableItemCount); // random range is inclusive min, exclusive max
                    // Thresholds are the last indexes of consecutive bands covering 0 to count−1.
                    // With 2 top, 3 bottom and 1 palette, count is 6 and the thresholds are 1, 4
                    // and 5. A roll of 3 lands in the bottom band at index 3 − 2 = 1, and a roll
                    // of 5 picks palette index 5 − 5 = 0.
                    int progressValue = availableTopGiftIndices.Count - 1;
                    int topThreshold = progressValue;
                    progressValue += availableBottomGiftIndices.Count;
                    int bottomThreshold = progressValue;
                    progressValue += availableColorPalettesToGiftIndices.Count;
                    int paletteThreshold = progressValue;
                    if (randomValue <= topThreshold)
                    {
                        // The unlock passes saveProgress false because one save follows at the
                        // end.
                        UnlockTopSkin((TopSkinType) availableTopGiftIndices[randomValue], false, false);
                        giftUnlocked = true;
                    }
                    else if (randomValue <= bottomThreshold)
                    {
                        UnlockBottomSkin((BottomSkinType) availableBottomGiftIndices[randomValue - (topThreshold + 1)], false, false);
                        giftUnlocked = true;
                    }
                    else if (randomValue <= paletteThreshold)
                    {
                        ColorPalettes.UnlockPalette((ColorPalettes.PaletteTypes) availableColorPalettesToGiftIndices[randomValue - (bottomThreshold + 1)], false, false);
                        giftUnlocked = true;
                    }
                    else
                    {
                        DebugGame.LogError("Something went wrong in generating notification gift list", false);
                    }
                }
                else
                {
                    DebugGame.Log("There are no more available locked skins for gifting!", false);
                }
            }

            // This runs even when nothing was left to give, so the pending gift is always
            // consumed, and the -1 stops CheckForFreeNotificationGifts from trying again.
            Main.PlayerState.NotificationGiftDateTime = -1L; // gift unlocked, mark gift as collected
            PlayerState.Save("unlocked random notification gift and mark gift as collected", false);
        }

        /// <summary>
        /// Returns true only when the item was locked and has now been unlocked, which stops the
        /// caller's chain.
        /// </summary>
        private static bool UnlockPrioritizedNotificationGift(TopSkinType item)
        {
            if (Main.PlayerState.TopSkinsUnlocked[(int) item] == 0)
            {
                UnlockTopSkin(item, false, false);
                return true; // resolved gifting
            }
            return false;
        }

        private static bool UnlockPrioritizedNotificationGift(BottomSkinType item)
        {
            if (Main.PlayerState.BottomSkinsUnlocked[(int) item] == 0)
            {
                UnlockBottomSkin(item, false, false);
                return true; // resolved gifting
            }
            return false;
        }

        /// <summary>
        /// Palette counterpart using PalettesUnlocked and ColorPalettes.UnlockPalette, with the
        /// same deferred save.
        /// </summary>
        private static bool UnlockPrioritizedNotificationGift(ColorPalettes.PaletteTypes item)
        {
            if (Main.PlayerState.PalettesUnlocked[(int) item] == 0)
            {
                ColorPalettes.UnlockPalette(item, false, false);
                return true; // resolved gifting
            }
            return false;
        }
    }
}
