using System;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Time-limited bank packs. A gold star may drop into the food strip; feeding it to the
    /// treasury and winning the level makes an offer available in the bank for a while.
    /// </summary>
    public static class SpecialOffers
    {
        public enum SpecialOfferType { UpgradesPack, RevivesPack }

        public enum SpecialOfferAnalyticsEventType { StartPurchasing, SpawnGoldStar, CollectGoldStar, AchievedCollectTreasures, AchievedCollectTreasuresCompletely }

        public enum SpecialOfferDropStateInLevel { NotSpawned, Spawned, Collected }

        // How long an activated offer stays in the bank.
        public static readonly TimeSpan OfferDuration = TimeSpan.FromHours(24);
        // After an offer is activated, the same offer can't come again for this long.
        public static readonly TimeSpan OfferCooldown = TimeSpan.FromDays(3);
        // After an offer is activated, no gold star drops for this long.
        public static readonly TimeSpan SpawnCooldown = TimeSpan.FromHours(6);

        //NOTE DebugGame.VeryShortSpecialOffers makes each hour of these times a second.
        private static TimeSpan Lasting(TimeSpan time)
        {
            return DebugGame.VeryShortSpecialOffers ? TimeSpan.FromSeconds(time.TotalHours) : time;
        }

        /// <summary>
        /// The gold star may drop in a normal level once, when its cooldown is over and an offer
        /// can be activated.
        /// </summary>
        public static bool GoldSpecialOfferCanBeSpawned()
        {
            return !Level.CurrentLevelIsTutorial()
                && Level.SpecialOfferDropState == SpecialOfferDropStateInLevel.NotSpawned
                && DateTime.UtcNow.Ticks >= Main.PlayerState.SpecialOfferSpawnCooldownEndDate
                && RelevantSpecialOffer() != null;
        }

        /// <summary>
        /// The offer a collected star gives: the upgrades pack first, the revives pack when the
        /// upgrades pack is running or cooling down; null when neither can come.
        /// </summary>
        private static SpecialOfferType? RelevantSpecialOffer()
        {
            foreach (SpecialOfferType offer in Enum.GetValues(typeof(SpecialOfferType)))
            {
                if (!Main.PlayerState.AvailableSpecialOffers.Contains(offer) && DateTime.UtcNow.Ticks >= Main.PlayerState.SpecialOffersCooldownEndDate[(int)offer])
                {
                    return offer;
                }
            }
            return null;
        }

        public static void ActivateRelevantSpecialOffer()
        {
            var offer = RelevantSpecialOffer();
            if (offer != null)
            {
                ActivateSpecialOffer(offer.Value, false);
            }
        }

        public static void ActivateSpecialOffer(SpecialOfferType offer, bool saveProgress)
        {
            var now = DateTime.UtcNow;
            Main.PlayerState.SpecialOffersUntilDate[(int)offer] = (now + Lasting(OfferDuration)).Ticks;
            Main.PlayerState.SpecialOffersCooldownEndDate[(int)offer] = (now + Lasting(OfferCooldown)).Ticks;
            Main.PlayerState.SpecialOfferSpawnCooldownEndDate = (now + Lasting(SpawnCooldown)).Ticks;
            if (!Main.PlayerState.AvailableSpecialOffers.Contains(offer))
            {
                Main.PlayerState.AvailableSpecialOffers.Add(offer);
            }
            if (!Main.PlayerState.AvailableNewSpecialOffers.Contains(offer))
            {
                Main.PlayerState.AvailableNewSpecialOffers.Add(offer);
            }
            DebugGame.Log("Special offer activated: " + offer, false);
            if (saveProgress)
            {
                PlayerState.Save("special offer activated: " + offer, false);
            }
        }

        /// <summary>
        /// Ends the offer before its time, when it is bought.
        /// </summary>
        public static void DeactivateSpecialOffer(SpecialOfferType offer)
        {
            Main.PlayerState.SpecialOffersUntilDate[(int)offer] = 0;
            Main.PlayerState.AvailableSpecialOffers.Remove(offer);
            Main.PlayerState.AvailableNewSpecialOffers.Remove(offer);
        }

        /// <summary>
        /// Each frame: expires offers whose time is out, hiding their bank rows and tab stars, and
        /// keeps the timers of the bank's offer rows running.
        /// </summary>
        public static void TickingSpecialOfferTimers()
        {
            if (Main.PlayerState == null || !Main.GameLoaded)
            {
                return;
            }

            foreach (SpecialOfferType offer in Enum.GetValues(typeof(SpecialOfferType)))
            {
                if (Main.PlayerState.AvailableSpecialOffers.Contains(offer) && DateTime.UtcNow.Ticks > Main.PlayerState.SpecialOffersUntilDate[(int)offer])
                {
                    DeactivateSpecialOffer(offer);
                    DebugGame.Log("Special offer expired: " + offer, false);
                    PlayerState.Save("special offer expired: " + offer, false);
                    GameGui.RefreshBank();
                    GameGui.RefreshMainMenuTabsAvailableNewItems();
                }
            }

            foreach (SpecialOfferType offer in Main.PlayerState.AvailableSpecialOffers)
            {
                var bankItem = Bank.FromSpecialOfferToBankItem(offer);
                var timer = bankItem == null ? null : Main.MainMenuBankList.Find((int)bankItem + "/Timer/Text");
                if (timer != null)
                {
                    var left = new TimeSpan(Math.Max(0, Main.PlayerState.SpecialOffersUntilDate[(int)offer] - DateTime.UtcNow.Ticks));
                    timer.GetComponent<TextMesh>().text = ((int)left.TotalHours).ToString("00") + ":" + left.Minutes.ToString("00") + ":" + left.Seconds.ToString("00");
                }
            }
        }
    }
}
