/*
 * Tests the gold star drop that leads to a special offer, and the offer's life in the bank. It
 * reuses BankTests' boot and paths. By the paths used, bank row 6 is the upgrades pack and row 7
 * the revives pack. WinLevelWithStar enters level 1-1 from the levels tab, forces the star state,
 * completes the level and leaves the victory window through a chosen button. Offer availability is
 * checked through Main.PlayerState.AvailableSpecialOffers, the offer end dates and the spawn
 * cooldown.
 */
using System;
using Assets.Scripts;
using Host;
using Xunit;
using static Assets.Scripts.GameButton;
using static Assets.Scripts.SpecialOffers;

namespace Game.Tests
{
    public class SpecialOffersTests
    {
        /// <summary>
        /// Bank row 6, read as the upgrades pack row throughout these tests.
        /// </summary>
        const string UpgradesPackRow = BankTests.BankList + "6";

        /// <summary>
        /// The caller must already be on the levels tab, since the first press uses the world 1,
        /// level 1 button.
        /// </summary>
        static void WinLevelWithStar(SpecialOfferDropStateInLevel star, ButtonActions leaveBy, string button)
        {
            GameHost.Do(ButtonActions.OpenStartLevelWindow, "MainMenuScene(Clone)/MenuScreens/Levels/Worlds/1/1");
            // The start window's animation locks the controls, so the Yes press waits for it.
            Play.WaitForControls();
            GameHost.Do(ButtonActions.StartLevelWindowYes, "AnimatedGuiScene(Clone)/StartLevelWindow/Buttons/Yes");
            GameHost.Wait(1);
            // Set after the level starts and before it completes, so CompleteLevel sees the forced
            // star state.
            Level.SpecialOfferDropState = star;
            Level.CompleteLevel();
            GameHost.Wait(2);
            GameHost.Do(leaveBy, "AnimatedGuiScene(Clone)/VictoryWindow/Buttons/" + button);
            GameHost.Wait(1);
        }

        [Fact]
        public void AWonLevelWithTheGoldStarCollectedPutsAnOfferWithItsTimerInTheBank()
        {
            BankTests.BootToBank();
            GameHost.Do(ButtonActions.MainMenuTabLevels, BankTests.Tabs + "Levels");
            WinLevelWithStar(SpecialOfferDropStateInLevel.Spawned, ButtonActions.VictoryWindowLevels, "ButtonLevels");
            // A star that was spawned but not collected gives no offer.
            Assert.Empty(Main.PlayerState.AvailableSpecialOffers);

            // A collected star gives an offer, and leaving through the bank button opens the Bank
            // tab.
            WinLevelWithStar(SpecialOfferDropStateInLevel.Collected, ButtonActions.VictoryWindowBank, "ButtonBank");

            Assert.Equal(MainMenu.Tabs.Bank, MainMenu.CurrentTab);
            Assert.True(GameHost.Find(UpgradesPackRow).gameObject.activeSelf);
            Assert.True(GameHost.Find(UpgradesPackRow + "/ButtonHint").GetComponent<GameButton>().IsHighlighted);
            // A fresh offer shows just under 24 hours on its timer. Row 7 stays hidden because
            // only the upgrades pack was given.
            Assert.StartsWith("23:59:", GameHost.Find(UpgradesPackRow + "/Timer/Text").GetComponent<UnityEngine.TextMesh>().text);
            Assert.False(GameHost.Find(BankTests.BankList + "7").gameObject.activeSelf);
        }

        [Fact]
        public void AGoldStarFromTheStripFedToTheTreasuryGivesAnOfferWhenTheLevelIsWon()
        {
            Play.Boot();
            // A seed that puts the star among the strip's first items.
            UnityEngine.Random.InitState(1);
            Level.StartNewLevel(0, 0, Gameplay.GuiAnimationType.StartLevelWindowStart);

            // PlayToVictory plays the level for up to 120. The seeded strip should leave the star
            // collected and the upgrades pack as the only offer.
            LevelPlayTests.PlayToVictory(120);

            Assert.True(Main.VictoryWindow.gameObject.activeSelf);
            Assert.Equal(SpecialOfferDropStateInLevel.Collected, Level.SpecialOfferDropState);
            Assert.Equal(new[] { SpecialOfferType.UpgradesPack }, Main.PlayerState.AvailableSpecialOffers);
            Assert.Empty(UnityEngine.Debug.Errors);
        }

        [Fact]
        public void AnOfferLeavesTheBankWhenItsTimeRunsOut()
        {
            BankTests.BootToBank();
            DebugGame.ConsoleButtonDoAction(DebugGame.ConsoleButtonType.ActivateAllSpecialOffers);
            // A short wait lets the bank rows refresh after the console action.
            GameHost.Wait(0.1f);
            Assert.True(GameHost.Find(UpgradesPackRow + "/ButtonHint").GetComponent<GameButton>().IsHighlighted);

            // An end date one UTC tick in the past expires the offer. After the next refresh its
            // row hides, row 7 shows, and only the revives pack is left.
            Main.PlayerState.SpecialOffersUntilDate[(int)SpecialOfferType.UpgradesPack] = DateTime.UtcNow.Ticks - 1;
            GameHost.Wait(0.1f);

            Assert.False(GameHost.Find(UpgradesPackRow).gameObject.activeSelf);
            Assert.True(GameHost.Find(BankTests.BankList + "7").gameObject.activeSelf);
            Assert.Equal(new[] { SpecialOfferType.RevivesPack }, Main.PlayerState.AvailableSpecialOffers);
        }

        [Fact]
        public void TheGoldStarDropsOnlyWhileAnOfferCanComeAndItsCooldownIsOver()
        {
            BankTests.BootToBank();
            Assert.True(GoldSpecialOfferCanBeSpawned());

            // Activating an offer starts the spawn cooldown, so no star can drop.
            ActivateSpecialOffer(SpecialOfferType.UpgradesPack, false);
            Assert.False(GoldSpecialOfferCanBeSpawned());

            // Clearing the cooldown allows a drop again, and the next relevant offer is the
            // revives pack.
            Main.PlayerState.SpecialOfferSpawnCooldownEndDate = 0;
            Assert.True(GoldSpecialOfferCanBeSpawned());
            ActivateRelevantSpecialOffer();
            Assert.Contains(SpecialOfferType.RevivesPack, Main.PlayerState.AvailableSpecialOffers);

            // With both packs active, clearing the cooldown no longer allows a drop because no
            // offer is left to come.
            Main.PlayerState.SpecialOfferSpawnCooldownEndDate = 0;
            Assert.False(GoldSpecialOfferCanBeSpawned());
        }

        [Fact]
        public void TheBankHintButtonsPlayTheirDemonstrationsToTheEnd()
        {
            BankTests.BootToBank();
            ActivateSpecialOffer(SpecialOfferType.UpgradesPack, false);
            ActivateSpecialOffer(SpecialOfferType.RevivesPack, false);
            // Rebuilds the bank so both rows reflect the two activations before their hint buttons
            // are pressed.
            GameGui.RefreshBank();
            // A copy of the upgrades, since the demonstration must leave the real upgrades
            // unchanged.
            var upgrades = Main.PlayerState.UpgradesMaxProgress.ToArray();

            GameHost.Do(ButtonActions.BankHintSpecialOfferUpgradesPack, UpgradesPackRow + "/ButtonHint");
            // Five seconds cover the demonstration. The player must end on the Bank tab with the
            // buy button highlighted.
            GameHost.Wait(5);
            Assert.Equal(MainMenu.Tabs.Bank, MainMenu.CurrentTab);
            Assert.True(GameHost.Find(UpgradesPackRow + "/ButtonBuyIap").GetComponent<GameButton>().IsHighlighted);
            Assert.Equal(upgrades, Main.PlayerState.UpgradesMaxProgress);

            GameHost.Do(ButtonActions.BankHintSpecialOfferRevivePack, BankTests.BankList + "7/ButtonHint");
            GameHost.Wait(4);
            // After the revive demonstration, its flag is off, its defeat window is hidden and the
            // controls work again.
            Assert.False(Gameplay.SpecialOfferRevivePackHintIsBeingShown);
            Assert.False(Main.DefeatWindow.gameObject.activeSelf);
            Assert.True(GameHost.Find(BankTests.BankList + "7/ButtonBuyIap").GetComponent<GameButton>().IsHighlighted);
            Assert.False(Gameplay.ControlsTemporaryDisabled);
            Assert.Empty(UnityEngine.Debug.Errors);
        }
    }
}
