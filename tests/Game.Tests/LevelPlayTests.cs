using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Plays levels the way a player does: a tap on the play field throws the front item of the strip at the
    /// character the strip's head is passing, so the player taps when that character wants the item.</summary>
    public class LevelPlayTests
    {
        internal static bool WorthThrowing()
        {
            var aimed = FoodSnakeScript.AimedReadyCharacter()?.GetComponent<Character>();
            if (aimed == null || FoodSnakeScript.Items.Count == 0) return false;
            var item = FoodSnakeScript.Items.Peek().GetComponent<Item>();
            bool Wants(Character c) => c.CharacterClass == Character.CharacterClasses.Monster && c.Appeared()
                && (item.SkinColor == c.SkinColor || item.SkinColor == MonsterColors.Colors.Universal);
            if (item.ItemClass == Item.ItemClasses.Treasure) return aimed.CharacterClass == Character.CharacterClasses.Treasury;
            if (aimed.CharacterClass == Character.CharacterClasses.Trash) return !Character.AllCharacters.Any(c => Wants(c.GetComponent<Character>()));
            return Wants(aimed) && aimed.Satisfaction + aimed.NotUsedItemsAttachedNumber < aimed.MaxSatisfaction;
        }

        /// <summary>Each change of a character's animation seen since the last call, by the character's class.</summary>
        static void RecordAnimationChanges(Dictionary<Character, Character.Animation> last, HashSet<(Character.CharacterClasses, Character.Animation, Character.Animation)> changes)
        {
            foreach (var character in Character.AllCharacters.Select(c => c.GetComponent<Character>()))
            {
                if (last.TryGetValue(character, out var was) && was != character.LastAnimation)
                    changes.Add((character.CharacterClass, was, character.LastAnimation));
                last[character] = character.LastAnimation;
            }
        }

        /// <summary>Plays until the victory window is up or the time runs out; returns each tutorial step seen.</summary>
        internal static List<Tutorial.TutorialSteps> PlayToVictory(float seconds, HashSet<(Character.CharacterClasses, Character.Animation, Character.Animation)> animationChanges = null)
        {
            var steps = new List<Tutorial.TutorialSteps>();
            var lastAnimations = new Dictionary<Character, Character.Animation>();
            for (int frame = 0; frame < seconds * 60 && !Main.VictoryWindow.gameObject.activeSelf; frame++)
            {
                if (steps.LastOrDefault() != Tutorial.CurrentTutorialStep) steps.Add(Tutorial.CurrentTutorialStep);
                if (animationChanges != null) RecordAnimationChanges(lastAnimations, animationChanges);
                if (WorthThrowing()) GameHost.Tap(540, 960);
                else GameHost.RunFrames(1);
            }
            return steps;
        }

        static string Text(string path) => GameHost.Find(path).GetComponent<TextMesh>().text;

        [Fact]
        public void TappingTheRightFoodWinsTheLevelForGemsAndGold()
        {
            Play.Boot();
            // Three hearts bought on top of the two a new save starts with, so a monster that leaves hungry loses no run.
            Main.PlayerState.UpgradesCurrentProgress[(int)Upgrades.UpgradeType.StartHearts] = 3;
            UnityEngine.Random.InitState(1);
            Level.StartNewLevel(0, 0, Gameplay.GuiAnimationType.StartLevelWindowStart);
            GameHost.Wait(1);
            Assert.Equal(2, Character.AllCharacters.Count(c => c.GetComponent<Character>().CharacterClass == Character.CharacterClasses.Trash && c.GetComponent<Character>().Exists()));
            // A monster's food bar is clipped in height to what it has eaten.
            Assert.Contains(GameHost.ScreenContents(), line => line.Contains("/StatusBars/FoodBar/Fill: [MonsterFoodBarFillIdle clipped in height to "));

            var animationChanges = new HashSet<(Character.CharacterClasses, Character.Animation, Character.Animation)>();
            PlayToVictory(120, animationChanges);

            Assert.True(Main.VictoryWindow.gameObject.activeSelf);
            // Each clip comes to its end: a fed monster opens, closes, chews and idles again, and a full one leaves with joy.
            const Character.CharacterClasses monster = Character.CharacterClasses.Monster;
            Assert.Contains((monster, Character.Animation.Opening, Character.Animation.Open), animationChanges);
            Assert.Contains((monster, Character.Animation.Closing, Character.Animation.Chewing), animationChanges);
            Assert.Contains((monster, Character.Animation.Chewing, Character.Animation.Idle), animationChanges);
            Assert.Contains((monster, Character.Animation.JoyClosing, Character.Animation.JoyLeave), animationChanges);
            Assert.Equal(1, Main.PlayerState.Worlds[0].Levels[0].Gems[0]);
            Assert.Equal(Level.LastVictoryReward, Main.PlayerState.Gold);
            Assert.Equal("+" + Level.LastVictoryReward, Text("AnimatedGuiScene(Clone)/VictoryWindow/VictoryReward/Gold/Number"));
            PlayerState.Load("test");
            Assert.Equal(Level.LastVictoryReward, Main.PlayerState.Gold);
            Assert.Empty(UnityEngine.Debug.Errors);
        }

        [Fact]
        public void DerivedLevelsTakeTheirSpeedBonusesFromTheirOwnFoodAndColours()
        {
            // World 2, level 1: 4 food of two colours, so only the two-colour bonus is added.
            Assert.Equal(1.05f, new LevelFeatures(1, 0).GameSpeed, 3);
            // World 3, level 3: 2 food of three colours, so only the two-food bonus is added.
            Assert.Equal(1.1f, new LevelFeatures(2, 2).GameSpeed, 3);
        }

        [Fact]
        public void MonstersFedTheWrongColourCostHeartsUntilDefeatAndAFreeReviveGoesOn()
        {
            Play.Boot();
            Main.PlayerState.FreeRevives = 1;
            // A seed whose strip brings wrong food to a monster before the hearts run out.
            UnityEngine.Random.InitState(1);
            Level.StartNewLevel(0, 0, Gameplay.GuiAnimationType.StartLevelWindowStart);
            var lastAnimations = new Dictionary<Character, Character.Animation>();
            var animationChanges = new HashSet<(Character.CharacterClasses, Character.Animation, Character.Animation)>();
            // Every item the strip brings is thrown at a monster of another colour.
            for (int i = 0; i < 120 * 60 && !Gameplay.GamePaused; i++)
            {
                var aimed = FoodSnakeScript.AimedReadyCharacter()?.GetComponent<Character>();
                if (aimed != null && aimed.CharacterClass == Character.CharacterClasses.Monster && aimed.Appeared() && FoodSnakeScript.Items.Count > 0
                    && FoodSnakeScript.Items.Peek().GetComponent<Item>().SkinColor is var color && color != aimed.SkinColor && color != MonsterColors.Colors.Universal)
                    GameHost.Tap(540, 960);
                else GameHost.RunFrames(1);
                RecordAnimationChanges(lastAnimations, animationChanges);
            }

            Assert.True(Main.DefeatWindow.gameObject.activeSelf);
            // A monster opens for the wrong food and closes on it; out of patience, a sad one leaves sadly.
            Assert.Contains((Character.CharacterClasses.Monster, Character.Animation.Opening, Character.Animation.Open), animationChanges);
            Assert.Contains((Character.CharacterClasses.Monster, Character.Animation.Open, Character.Animation.Closing), animationChanges);
            Assert.Contains((Character.CharacterClasses.Monster, Character.Animation.Sad, Character.Animation.SadLeave), animationChanges);
            Assert.Equal("0", Text("AnimatedGuiScene(Clone)/AnimatedResources/Hearts/Number"));
            Assert.Equal(ObjectivesProgress.ObjectiveState.Failed, Level.ObjectiveStates[1]);

            GameHost.Do(GameButton.ButtonActions.DefeatWindowBuyIap, "AnimatedGuiScene(Clone)/DefeatWindow/Buttons/ButtonBuyIap");
            GameHost.Wait(2);

            Assert.Equal(0, Main.PlayerState.FreeRevives);
            Assert.False(Gameplay.GamePaused);
            Assert.False(Main.DefeatWindow.gameObject.activeSelf);
            Assert.Equal(Upgrades.UpgradedNumber(Upgrades.UpgradeType.AddHeartsForBuyingIap, 0).ToString(), Text("LevelScene(Clone)/Resources/Hearts/Number"));
            Assert.Empty(UnityEngine.Debug.Errors);
        }

        [Fact]
        public void TheTimeAttackTimerRunsUntilTheAppLosesFocusAndARestartIsConfirmed()
        {
            Play.Boot();
            UnityEngine.Random.InitState(1);
            Level.StartNewLevel(0, 9, Gameplay.GuiAnimationType.StartLevelWindowStart);
            GameHost.Wait(5);
            var timer = Text("LevelScene(Clone)/GuiButtons/Timer/Button/Text");
            Assert.NotEqual("1:30", timer);

            GameHost.Focus(false);
            GameHost.Wait(3);
            Assert.True(Main.PauseWindow.gameObject.activeSelf);
            Assert.Equal(timer, Text("LevelScene(Clone)/GuiButtons/Timer/Button/Text"));

            GameHost.Do(GameButton.ButtonActions.PauseWindowRestart, "AnimatedGuiScene(Clone)/PauseWindow/Buttons/ButtonRestart");
            Assert.True(GameHost.Find("AnimatedGuiScene(Clone)/PauseWindow/ConfirmWindow").gameObject.activeSelf);
            GameHost.Do(GameButton.ButtonActions.PauseWindowConfirmYesRestart, "AnimatedGuiScene(Clone)/PauseWindow/ConfirmWindow/Background/Buttons/ButtonYes");
            GameHost.Wait(1);
            Assert.False(Main.PauseWindow.gameObject.activeSelf);
            Assert.False(Gameplay.GamePaused);
            Assert.Equal("1:30", Text("LevelScene(Clone)/GuiButtons/Timer/Button/Text"));
            Assert.Empty(UnityEngine.Debug.Errors);
        }

        [Fact]
        public void TheFirstPlayWalksTheTutorialToTheMenu()
        {
            Play.Boot();
            UnityEngine.Random.InitState(1);
            GameHost.Do(GameButton.ButtonActions.StartGame, "GameLoader/LoadingScreen/BottomPart/Part/PlayButton");

            var steps = PlayToVictory(120);

            // GetCoins may pass within the frame that pays the eighth coin.
            Assert.Equal(Enumerable.Range(1, 8).Select(s => (Tutorial.TutorialSteps)s), steps.Take(8));
            Assert.Equal(Tutorial.TutorialSteps.CompleteTutorial, Tutorial.CurrentTutorialStep);
            Assert.True(Main.PlayerState.TutorialCompleted);
            Play.WaitForControls();
            GameHost.Do(GameButton.ButtonActions.VictoryWindowLevels, "AnimatedGuiScene(Clone)/VictoryWindow/Buttons/ButtonLevels");
            GameHost.Wait(2);
            Assert.Equal(Gameplay.GameState.MainMenu, Gameplay.CurrentGameState);
            Assert.Empty(UnityEngine.Debug.Errors);
        }
    }
}
