/*
 * Runs a level's lifecycle through static state that other classes read. StartNewLevel stores the
 * world, level, features and objective states, then InitializeLevel calls CloseLevel to tear down
 * the previous level. InitializeLevel then sets up objective icons and the timer, takes snake
 * length and hearts from the tutorial or from upgrades, resets resources, generates the level and
 * resets the snake. CompleteLevel adds up treasures and objective rewards into gold, saves, and
 * shows the victory window. The tutorial is the pair (world -1, level 0).
 */
using System.Diagnostics;
using JetBrains.Annotations;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Scripts
{
    public class Level : MonoBehaviour
    {
        public const int SpecialLevelsHiddenWorldNumber = -1;
        public const int TutorialLevelNumber = 0;

        /// <summary>
        /// Set only through ShowTimer and HideTimer.
        /// </summary>
        public static bool TimerShown = false;
        public static bool TimerMaximized;

        public static int CurrentWorldNumber;
        public static int CurrentLevelNumber;
        public static LevelFeatures Features;
        /// <summary>
        /// Indexed in parallel with Features.Objectives; up to three entries get an in-game icon.
        /// </summary>
        public static ObjectivesProgress.ObjectiveState[] ObjectiveStates;

        public static int SnakeLength;
        public static int StartHearts;

        public static SpecialOffers.SpecialOfferDropStateInLevel SpecialOfferDropState;

        /// <summary>
        /// Gold paid for the last completed level: treasures collected plus each objective's final
        /// reward.
        /// </summary>
        public static long LastVictoryReward;

        public enum LevelAnalyticsEventType
        {
            OpenLevelsTab,
            OpenStartLevelWindow,
            StartFirstLevel
        }

        /// <summary>
        /// Custom features or objective states replace the defaults for this world and level. In
        /// the tutorial, entry 0 is overwritten in place from PlayerState.TutorialCompleted, which
        /// also changes a caller-supplied array.
        /// </summary>
        public static void StartNewLevel(int worldNumber, int levelNumber, Gameplay.GuiAnimationType guiAnimation,
            [CanBeNull] LevelFeatures customLevelFeatures = null, [CanBeNull] ObjectivesProgress.ObjectiveState[] customObjectiveStates = null)
        {
            Gameplay.SetPlayerSatisfactionForRatingGame(false);
            CurrentWorldNumber = worldNumber;
            CurrentLevelNumber = levelNumber;
            Features = customLevelFeatures ?? new LevelFeatures(CurrentWorldNumber, CurrentLevelNumber);
            ObjectiveStates = customObjectiveStates ?? ObjectivesProgress.GetObjectivesOfLevel(worldNumber, levelNumber);
            if (CurrentLevelIsTutorial())
            {
                ObjectiveStates[0] = Main.PlayerState.TutorialCompleted
                    ? ObjectivesProgress.ObjectiveState.Completed
                    : ObjectivesProgress.ObjectiveState.Uncompleted;
            }

            ObjectivesProgress.ResetProgress();

            InitializeLevel();

            // The GUI layer is reset only for this animation type.
            if (guiAnimation == Gameplay.GuiAnimationType.StartLevelWindowStart)
                GameGui.CurrentGuiLayer = 0;

            Gameplay.StartGuiAnimation(guiAnimation);
        }

        public static void StartTutorialLevel(Gameplay.GuiAnimationType guiAnimation)
        {
            StartNewLevel(SpecialLevelsHiddenWorldNumber, TutorialLevelNumber, guiAnimation);
        }

        public static void RestartLevel(Gameplay.GuiAnimationType guiAnimation)
        {
            StartNewLevel(CurrentWorldNumber, CurrentLevelNumber, guiAnimation);
        }

        /// <summary>
        /// Static counters are cleared first, then CloseLevel removes the previous level's snake,
        /// items and characters before the scene is reactivated.
        /// </summary>
        private static void InitializeLevel()
        {
            Gameplay.CurrentGameState = Gameplay.GameState.Game;
            SpecialOfferDropState = SpecialOffers.SpecialOfferDropStateInLevel.NotSpawned;
            Character.NumberOfAliveCharacters = 0;
            Character.NumberOfAliveTreasuries = 0;
            Character.TemporarilyForbiddenSkinColor = MonsterColors.Colors.Universal;

            CloseLevel();

            HintWindow.HideHintWindow(Main.LevelScene.transform.Find("HintWindow"));

            // There are always three icon slots; with two objectives, slots 0 and 1 are shown and
            // slot 2 is hidden.
            for (int i = 0; i < 3; i++)
            {
                if (i < ObjectiveStates.Length)
                {
                    ObjectivesProgress.UpdateObjectiveInGameIcon(i, ObjectiveStates[i], 0f);
                    ObjectivesProgress.SetObjectiveInGameVisibility(i, true);
                }
                else
                {
                    ObjectivesProgress.SetObjectiveInGameVisibility(i, false);
                }
            }

            bool showTimer = false;
            // The timer appears only while some TimeAttack objective is still Uncompleted.
            // Features.Objectives is indexed by the ObjectiveStates index, so it must be at least
            // as long.
            for (var i = 0; i < ObjectiveStates.Length; i++)
            {
                if (Features.Objectives[i] == LevelFeatures.Objective.TimeAttack &&
                    ObjectiveStates[i] == ObjectivesProgress.ObjectiveState.Uncompleted)
                {
                    showTimer = true;
                    break;
                }
            }

            if (showTimer)
            {
                ShowTimer();
            }
            else
            {
                HideTimer();
            }

            Main.LevelScene.SetActive(true);
            Main.Characters.SetActive(true);

            if (CurrentLevelIsTutorial())
            {
                SnakeLength = Tutorial.SnakeLength;
                StartHearts = Tutorial.StartHearts;
            }
            else
            {
                // Upgrade values are truncated to int.
                SnakeLength = (int) Upgrades.UpgradedNumber(Upgrades.UpgradeType.SnakeLength, 0);
                StartHearts = (int) Upgrades.UpgradedNumber(Upgrades.UpgradeType.StartHearts, 0);
            }

            GameTime.SetLevelTimeSpeed(Features.GameSpeed * GameTime.GameDefaultSpeedStart, GameTime.StandardGameSpeedChangingSpeed);

            // Must follow the branch above, because it sets Hearts from StartHearts.
            ResetVariables();
            // Zeroed before generation, since Item.SetNewItem increments it for each treasure.
            FoodSnakeScript.NumberOfTreasures = 0;

            LevelGeneration.GenerateNewLevel();
            LevelGeneration.GenerationUpdate();

            if (CurrentLevelIsTutorial())
            {
                Tutorial.StartTutorial();
            }
            else
            {
                Gameplay.SetButtonTapHintState(false);
                Tutorial.HideTutorialHints();
            }

            Main.FoodSnake.SetActive(true);
            FoodSnakeScript.ResetSnake();
            
            Gameplay.ResetResourcesSize();
            GameControls.GameplayTapStopped();

            MainMenu.HideMainMenu();
        }

        /// <summary>
        /// On the first tutorial completion the Restart button is locked and its Locked overlay
        /// shown; otherwise both are cleared.
        /// </summary>
        public static void CompleteLevel()
        {
            bool firstTutorialCompletion = CurrentLevelIsTutorial() && !Main.PlayerState.TutorialCompleted;
            Main.VictoryWindow.transform.Find("Buttons/ButtonLevels").GetComponent<GameButton>().ActionOnButtonRelease =
                firstTutorialCompletion
                    ? GameButton.ButtonActions.VictoryWindowLevels
                    : GameButton.ButtonActions.VictoryWindowLevels;
            Main.VictoryWindow.transform.Find("Buttons/ButtonRestart").GetComponent<GameButton>().Locked = firstTutorialCompletion;
            Main.VictoryWindow.transform.Find("Buttons/ButtonRestart/Locked").gameObject.SetActive(firstTutorialCompletion);

            if (CurrentLevelIsTutorial())
            {
                Tutorial.SetTutorialStep(Tutorial.TutorialSteps.CompleteTutorial);
            }

            // The reward starts from the treasures collected and then gains each objective's final
            // reward.
            LastVictoryReward = GameResources.Treasures;
            Achievements.AddProgress(
                GameResources.Treasures, false, true, 
                new[] { Achievements.AchievementType.CollectTreasuresCompletely1 }
            );

            bool isFirstObjectiveComplete = false;
            // Every objective is finalized. The analytics completion call fires only when
            // objective 0 yields a reward above zero this time.
            for (var i = 0; i < ObjectiveStates.Length; i++)
            {
                var upcomingReward = ObjectivesProgress.CompleteObjectiveFinally(i);
                LastVictoryReward += upcomingReward;
                if (i == 0 && upcomingReward > 0)
                    isFirstObjectiveComplete = true;
            }

            if (isFirstObjectiveComplete)
            {
                GameAnalytics.CompleteLevel(CurrentWorldNumber, CurrentLevelNumber);
            }

            // The special offer is activated only when its drop was collected during this level.
            if (SpecialOfferDropState == SpecialOffers.SpecialOfferDropStateInLevel.Collected)
                SpecialOffers.ActivateRelevantSpecialOffer();

            // Gold is added before the save, so the save includes the reward.
            GameResources.ChangeGold(LastVictoryReward, false, true);
            PlayerState.Save("level completed", true);

            Gameplay.StartGuiAnimation(Gameplay.GuiAnimationType.VictoryWindowAppear);
        }

        /// <summary>
        /// Deactivates the scene and characters and removes snake, items, characters and floating
        /// texts. InitializeLevel calls it before reactivating the scene.
        /// </summary>
        public static void CloseLevel()
        {
            Main.LevelScene.SetActive(false);
            Main.Characters.SetActive(false);
            FoodSnakeScript.Destroy();
            Item.RemoveAllItems();

            foreach (var character in Character.AllCharacters)
                character.GetComponent<Character>().RemoveCharacter();
            
            FloatingText.ResetAllFloatingTexts();
        }

        /// <summary>
        /// The timer always opens maximized.
        /// </summary>
        public static void ShowTimer()
        {
            TimerShown = true;
            ToggleTimerMinimization(TimerShown);
            Main.LevelTimer.gameObject.SetActive(TimerShown);
        }

        public static void HideTimer()
        {
            TimerShown = false;
            Main.LevelTimer.gameObject.SetActive(TimerShown);
        }

        /// <summary>
        /// Text is refreshed only when maximized. The two buttons are mutually exclusive: exactly
        /// one of Button and MinimizedButton is active.
        /// </summary>
        public static void ToggleTimerMinimization(bool maximized)
        {
            TimerMaximized = maximized;
            if (TimerMaximized)
                ChangeTimerText();

            Main.LevelTimer.Find("Button").gameObject.SetActive(TimerMaximized);
            Main.LevelTimer.Find("MinimizedButton").gameObject.SetActive(!TimerMaximized);
        }

        public static void ChangeTimerText()
        {
            Main.LevelTimerText.text = LevelFeatures.SecondsToTimerFormat(ObjectivesProgress.TimeLeft);
        }

        /// <summary>
        /// Coins, hearts and treasures start fresh for each level; hearts come from StartHearts.
        /// </summary>
        private static void ResetVariables()
        {
            GameResources.Coins = 0;
            Gameplay.RefreshCoins();
            Gameplay.LastDefeatAnimationCoins = 0;

            GameResources.Hearts = StartHearts;
            Gameplay.RefreshHearts();

            GameResources.Treasures = 0;
        }

        public static bool CurrentLevelIsTutorial()
        {
            return CurrentWorldNumber == SpecialLevelsHiddenWorldNumber && CurrentLevelNumber == TutorialLevelNumber;
        }
    }
}
