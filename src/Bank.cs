/*
 * Describes the entries of the in-game bank tab: which entries exist, how they are ranked, whether
 * each is currently offered, which purchase type each maps to, and how the tab is scrolled and
 * highlighted. NotEnoughGold and HighlightSpecialOffer choose an entry, then call ScrollToBankItem
 * and a highlight method. Every UI lookup finds a child of Main.MainMenuBankList named by the
 * entry's integer enum value, so the enum's numbering must match those child names. Special offer
 * expiry is read from Main.PlayerState.SpecialOffersUntilDate, with index 0 for upgrades and 1 for
 * revives.
 */
using System;
using UnityEngine;


namespace Assets.Scripts
{
    public class Bank
    {
        public enum BankItems
        {
            RestorePurchases,
            Gold2,
            Gold5,
            Gold10,
            Gold25,
            Gold100,
            SpecialOfferUpgradesPack2,
            SpecialOfferRevivePack1A
        }

        /// <summary>
        /// Counts the enum's names, which is 8 for the members listed above.
        /// </summary>
        public static int AvailableBankItemsNumber = Enum.GetNames(typeof (BankItems)).Length;

        /// <summary>
        /// Gives each entry a rank: special offers get the smallest values, then gold packs from
        /// largest to smallest, and restore purchases the largest. Any value not listed returns -1.
        /// </summary>
        public static int ListOrder(BankItems bankItem)
        {
            switch (bankItem)
            {
                case BankItems.SpecialOfferUpgradesPack2:    return 10100;
                case BankItems.SpecialOfferRevivePack1A:     return 10200;
                case BankItems.Gold100:                      return 20100;
                case BankItems.Gold25:                       return 20200;
                case BankItems.Gold10:                       return 20300;
                case BankItems.Gold5:                        return 20400;
                case BankItems.Gold2:                        return 20500;
                case BankItems.RestorePurchases:             return 100000;
                default:                                     return -1;
            }
        }

        /// <summary>
        /// Returns null for any offer type that has no bank entry.
        /// </summary>
        public static BankItems? FromSpecialOfferToBankItem(SpecialOffers.SpecialOfferType specialOffer)
        {
            switch (specialOffer)
            {
                case SpecialOffers.SpecialOfferType.UpgradesPack:   return BankItems.SpecialOfferUpgradesPack2;
                case SpecialOffers.SpecialOfferType.RevivesPack:    return BankItems.SpecialOfferRevivePack1A;
                default:                                            return null;
            }
        }

        /// <summary>
        /// Special offers stay available up to and including their stored expiry tick. Because that
        /// tick is compared with DateTime.UtcNow.Ticks, the stored values must be UTC ticks.
        /// Entries not checked here return true.
        /// </summary>
        public static bool BankItemAvailable(BankItems bankItem)
        {
            if (bankItem == BankItems.RestorePurchases)
            {
                return Platform.SupportsRestorePurchasesButton();
            }
            if (bankItem == BankItems.SpecialOfferUpgradesPack2)
            {
                return DateTime.UtcNow.Ticks <= Main.PlayerState.SpecialOffersUntilDate[0];
            }
            if (bankItem == BankItems.SpecialOfferRevivePack1A)
            {
                return DateTime.UtcNow.Ticks <= Main.PlayerState.SpecialOffersUntilDate[1];
            }
            return true;
        }


        public static IapPurchaser.IapPurchaseType IapAttached(BankItems bankItem)
        {
            // Builds the purchase type name from the entry name. For example,
            // SpecialOfferUpgradesPack2 becomes "specialofferupgradespack2" and then
            // "specialoffer_upgradespack2", and Gold5 becomes "gold5". Each IapPurchaseType member
            // must follow this lowercase form.
            return EnumMethods.StringToEnum<IapPurchaser.IapPurchaseType>(bankItem.ToString().ToLower().Replace("specialoffer", "specialoffer_"));
        }

        /// <summary>
        /// Picks the smallest gold pack whose amount covers the shortfall. For example, if gold2
        /// gives less than the shortfall but gold5 gives at least as much, Gold5 is chosen. A
        /// shortfall above the gold25 amount selects Gold100 even if that pack also falls short.
        /// The chain assumes pack amounts grow with pack size.
        /// </summary>
        public static void NotEnoughGold(long howMuchMoreNeeded)
        {
            MainMenu.SelectTab(MainMenu.Tabs.Bank);
            BankItems bankItemToSelect;
            if (howMuchMoreNeeded <= Balance.GoldAmountFromIap(IapPurchaser.IapPurchaseType.gold2))
            {
                bankItemToSelect = BankItems.Gold2;
            }
            else if (howMuchMoreNeeded <= Balance.GoldAmountFromIap(IapPurchaser.IapPurchaseType.gold5))
            {
                bankItemToSelect = BankItems.Gold5;
            }
            else if (howMuchMoreNeeded <= Balance.GoldAmountFromIap(IapPurchaser.IapPurchaseType.gold10))
            {
                bankItemToSelect = BankItems.Gold10;
            }
            else if (howMuchMoreNeeded <= Balance.GoldAmountFromIap(IapPurchaser.IapPurchaseType.gold25))
            {
                bankItemToSelect = BankItems.Gold25;
            }
            else
            {
                bankItemToSelect = BankItems.Gold100;
            }
            Main.DelayedMethods.ExecuteMethod(DelayedMethodsScript.MethodTypes.BuyGoldInBankControlsLock);
            ScrollToBankItem(bankItemToSelect);
            SetHighlightedStateForBankItem(bankItemToSelect, true);
            DebugGame.Log("Not enough gold. You need " + howMuchMoreNeeded + " more", false);
        }

        /// <summary>
        /// UpgradesPack wins when both offers are listed, and nothing happens when neither is. This
        /// reads AvailableSpecialOffers, not the expiry ticks used by BankItemAvailable.
        /// </summary>
        public static void HighlightSpecialOffer()
        {
            BankItems specialOfferToHighlight;
            if (Main.PlayerState.AvailableSpecialOffers.Contains(SpecialOffers.SpecialOfferType.UpgradesPack))
            {
                specialOfferToHighlight = BankItems.SpecialOfferUpgradesPack2;
            }
            else if (Main.PlayerState.AvailableSpecialOffers.Contains(SpecialOffers.SpecialOfferType.RevivesPack))
            {
                specialOfferToHighlight = BankItems.SpecialOfferRevivePack1A;
            }
            else
            {
                return;
            }
            ScrollToBankItem(specialOfferToHighlight);
            // Highlights the background and hint button but leaves the buy button unhighlighted.
            SetHighlightedStateForBankSpecialOffer(specialOfferToHighlight, true, true, false);
        }

        public static void SetHighlightedStateForBankItem(BankItems highlightedBankItem, bool state)
        {
            // Child paths use the enum value, so Gold100 (value 5) resolves to "5/ButtonBuyIap". A
            // missing child makes Find return null, and the chained call then throws.
            Main.MainMenuBankList.Find(((int)highlightedBankItem) + "/ButtonBuyIap").GetComponent<GameButton>().SetHighlightedState(state, false, false);
            Main.MainMenuBankList.Find(((int) highlightedBankItem) + "/Background").GetComponent<SpriteGameRenderer>().ColorTypes[0] = state? ColorPalettes.ColorTypes.MainMenuHighlightedSubstrate : ColorPalettes.ColorTypes.MainMenuBarSubstrate;
            Main.MainMenuBankList.Find(((int) highlightedBankItem) + "/ButtonBuyIap/Locked").GetComponent<SpriteGameRenderer>().ColorTypes[0] = state ? ColorPalettes.ColorTypes.MainMenuHighlightedSubstrate : ColorPalettes.ColorTypes.MainMenuBarSubstrate;
        }
        /// <summary>
        /// Unlike SetHighlightedStateForBankItem, the hint and buy buttons each get their own flag,
        /// and backgroundState also recolours the timer and the lock sprite.
        /// </summary>
        public static void SetHighlightedStateForBankSpecialOffer(BankItems highlightedBankItem, bool backgroundState, bool hintButtonState, bool buyButtonState)
        {
            Main.MainMenuBankList.Find(((int)highlightedBankItem) + "/ButtonHint").GetComponent<GameButton>().SetHighlightedState(hintButtonState, false, false);
            Main.MainMenuBankList.Find(((int)highlightedBankItem) + "/ButtonBuyIap").GetComponent<GameButton>().SetHighlightedState(buyButtonState, false, false);
            Main.MainMenuBankList.Find(((int)highlightedBankItem) + "/Background").GetComponent<SpriteGameRenderer>().ColorTypes[0] = backgroundState ? ColorPalettes.ColorTypes.MainMenuHighlightedSubstrate : ColorPalettes.ColorTypes.MainMenuBarSubstrate;
            Main.MainMenuBankList.Find(((int)highlightedBankItem) + "/Timer").GetComponent<SpriteGameRenderer>().ColorTypes[0] = backgroundState ? ColorPalettes.ColorTypes.MainMenuHighlightedSubstrate : ColorPalettes.ColorTypes.MainMenuBarSubstrate;
            Main.MainMenuBankList.Find(((int)highlightedBankItem) + "/ButtonBuyIap/Locked").GetComponent<SpriteGameRenderer>().ColorTypes[0] = backgroundState ? ColorPalettes.ColorTypes.MainMenuHighlightedSubstrate : ColorPalettes.ColorTypes.MainMenuBarSubstrate;
        }

        public static void ScrollToBankItem(BankItems highlightedBankItem)
        {
            Scroller scroller = Main.MainMenuBankList.GetComponent<Scroller>();
            // The target y is the negated item position minus 0.72. On screens where height is at
            // least width, it also subtracts (height - width) / GameFieldSize and adds 0.195. For
            // example, a 1920x1080 screen with a field size of 1080 adds -840/1080 + 0.195, about
            // -0.583.
            scroller.CurrentScrollPosition = new Vector2(0, -Main.MainMenuBankList.Find(((int) highlightedBankItem).ToString()).GetComponent<SpriteGameRenderer>().YByGameField - 
                0.72f + ((GameScreen.Height() >= GameScreen.Width()) ? -(float)(GameScreen.Height() - GameScreen.Width())/GameScreen.GameFieldSize() + 0.195f : 0f));
            // Clamps the result so it stays between ScrollStepsY[0] and ScrollStepsY[1].
            if (scroller.CurrentScrollPosition.y < scroller.ScrollStepsY[0])
            {
                scroller.CurrentScrollPosition = new Vector2(0, scroller.ScrollStepsY[0]);
                return;
            }
            if (scroller.CurrentScrollPosition.y > scroller.ScrollStepsY[1])
            {
                scroller.CurrentScrollPosition = new Vector2(0, scroller.ScrollStepsY[1]);
            }
        }
    }
}
