using Assets.Scripts;
using Host;
using UnityEngine.Purchasing;
using Xunit;
using static Assets.Scripts.GameButton;
using Iap = Assets.Scripts.IapPurchaser.IapPurchaseType;

namespace Game.Tests
{
    /// <summary>
    /// Bank tests. Each one boots the game anew through Play.Boot and opens the bank from the menu
    /// tabs.
    /// </summary>
    public class BankTests
    {
        public const string Tabs = "MainMenuScene(Clone)/Overlay/Tabs/Portrait/Tabs/";
        public const string BankList = "MainMenuScene(Clone)/MenuScreens/Bank/BankList/";

        /// <summary>A player past the tutorial presses Play and opens the bank.</summary>
        public static void BootToBank()
        {
            // The flag is saved before Play is pressed, so the game that Play starts reads a
            // finished tutorial.
            Play.Boot();
            Main.PlayerState.TutorialCompleted = true;
            PlayerState.Save("test", false);
            GameHost.Do(ButtonActions.StartGame, "GameLoader/LoadingScreen/BottomPart/Part/PlayButton");
            GameHost.Wait(1);
            GameHost.Do(ButtonActions.MainMenuTabBank, Tabs + "Bank");
        }

        [Fact]
        public void AGoldPackShowsItsPriceAndAnUnpaidPurchaseGrantsNothing()
        {
            BootToBank();
            Assert.Equal("$1.99", GameHost.Find(BankList + "1/ButtonBuyIap/IapPrice").GetComponent<UnityEngine.TextMesh>().text);

            // No PayNextPurchase comes before this press, so the purchase stays unpaid. The
            // restore that follows must not grant anything either.
            GameHost.Do(ButtonActions.BankIapPurchase, BankList + "1/ButtonBuyIap");
            GameHost.Do(ButtonActions.BankIapRestorePurchases, BankList + "0/Button");

            Assert.Equal(0, Main.PlayerState.Gold);
            Assert.Empty(Main.PlayerState.PurchasedIaps);
            // The button's loading look ends and the button stays unlocked, so an unpaid purchase
            // can be tried again.
            Assert.False(GameGui.LoadingIapButtonAppearance[(int)Iap.gold2]);
            Assert.False(GameHost.Find(BankList + "1/ButtonBuyIap").GetComponent<GameButton>().Locked);
            Assert.Empty(UnityEngine.Debug.Errors);
        }

        [Fact]
        public void APaidPurchaseGrantsItsProductOnceAndIsRecorded()
        {
            BootToBank();
            // This is read before buying, so the upgrades pack is checked as exactly one level
            // above the current maximum.
            var upgradeLevels = Main.PlayerState.UpgradesMaxProgress[(int)Upgrades.UpgradeType.SnakeLength];
            foreach (var iap in new[] { Iap.gold10, Iap.specialoffer_upgradespack2, Iap.specialoffer_revivepack1a, Iap.topskin_cyborgplate2 })
            {
                // Each purchase needs its own PayNextPurchase call, because it pays the next
                // purchase only.
                StandInStore.PayNextPurchase();
                Main.IapPurchaser.BuyProductId(iap);
            }

            Assert.Equal(1300, Main.PlayerState.Gold);
            Assert.Equal(upgradeLevels + 1, Main.PlayerState.UpgradesMaxProgress[(int)Upgrades.UpgradeType.SnakeLength]);
            Assert.Equal(Balance.RevivePackNumberOfRevives, Main.PlayerState.FreeRevives);
            Assert.Equal(1, Main.PlayerState.TopSkinsUnlocked[(int)MonsterSkins.TopSkinType.CyborgPlate]);
            // The purchases are recorded in the order they were bought.
            Assert.Equal(new[] { Iap.gold10, Iap.specialoffer_upgradespack2, Iap.specialoffer_revivepack1a, Iap.topskin_cyborgplate2 }, Main.PlayerState.PurchasedIaps);
            Assert.Equal(4, Main.PlayerState.IapPurchasesDates.Count);
        }

        [Fact]
        public void ASkinThePlayerCannotAffordOpensTheBankOnThePackThatCoversIt()
        {
            BootToBank();
            GameHost.Do(ButtonActions.MainMenuTabSkins, Tabs + "Skins");
            GameHost.Do(ButtonActions.SkinsOpenChangeSkinsWindow, "MainMenuScene(Clone)/MenuScreens/Skins/Block1/Pink/Button");

            GameHost.Do(ButtonActions.SkinsBuySkinForGold, "MainMenuScene(Clone)/MenuScreens/Skins/ChangeSkinsWindow/TopSkinsList/"
                + (int)MonsterSkins.TopSkinType.CyclopsVisor + "/LockedOnGold");

            Assert.Equal(MainMenu.Tabs.Bank, MainMenu.CurrentTab);
            // Only the pack that covers the skin's price lights up. The smaller Gold10 is checked
            // as unlit, so a highlight on every pack fails the test.
            Assert.True(GameHost.Find(BankList + (int)Bank.BankItems.Gold25 + "/ButtonBuyIap").GetComponent<GameButton>().IsHighlighted);
            Assert.False(GameHost.Find(BankList + (int)Bank.BankItems.Gold10 + "/ButtonBuyIap").GetComponent<GameButton>().IsHighlighted);
        }

        [Fact]
        public void TheDefeatWindowsIapReviveRevivesOnlyWhenPaid()
        {
            BootToBank();
            GameHost.Do(ButtonActions.MainMenuTabLevels, Tabs + "Levels");
            GameHost.Do(ButtonActions.OpenStartLevelWindow, "MainMenuScene(Clone)/MenuScreens/Levels/Worlds/1/1");
            Play.WaitForControls();
            GameHost.Do(ButtonActions.StartLevelWindowYes, "AnimatedGuiScene(Clone)/StartLevelWindow/Buttons/Yes");
            GameHost.Wait(1);
            DebugGame.LoseAllHearts();
            GameHost.Wait(2);
            const string buyIap = "AnimatedGuiScene(Clone)/DefeatWindow/Buttons/ButtonBuyIap";
            Assert.Equal("$8.99", GameHost.Find(buyIap + "/IapPrice").GetComponent<UnityEngine.TextMesh>().text);

            // This first press is unpaid: hearts stay at 0 and the loading look ends.
            GameHost.Do(ButtonActions.DefeatWindowBuyIap, buyIap);
            GameHost.Wait(1);
            Assert.Equal(0, GameResources.Hearts);
            Assert.False(GameGui.LoadingIapButtonAppearance[(int)Iap.revive1a]);

            StandInStore.PayNextPurchase();
            GameHost.Do(ButtonActions.DefeatWindowBuyIap, buyIap);
            GameHost.Wait(1);
            // The hearts a paid revive gives are the AddHeartsForBuyingIap value at upgrade level
            // 0.
            Assert.Equal((int)Upgrades.UpgradedNumber(Upgrades.UpgradeType.AddHeartsForBuyingIap, 0), GameResources.Hearts);
            Assert.True(GameHost.Find(buyIap).GetComponent<GameButton>().Locked);
            Assert.Equal(new[] { Iap.revive1a }, Main.PlayerState.PurchasedIaps);
            Assert.Empty(UnityEngine.Debug.Errors);
        }
    }
}
