/*
 * Runs a tutorial as a fixed sequence of steps stored in one static field. Each SetTutorialStep
 * call records the new step, reports the step before it to analytics until the tutorial is marked
 * completed, and then sets up that step: it spawns characters in fixed slots, swaps the hint
 * sprite, and changes game speed or spawn settings. SkipTutorialStep moves to the next enum value,
 * so the declaration order of TutorialSteps is the order in which steps run. The final step grants
 * two upgrades once and sets the player's completed flag.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Tutorial
    {
        /// <summary>
        /// Order matters here. SkipTutorialStep advances with +1, and SetTutorialStep reports step
        /// - 1 as the finished step, so inserting or reordering values changes both.
        /// </summary>
        public enum TutorialSteps
        {
            None,
            StartTutorial,
            SendOneFood,
            FeedOnePink,
            FeedThreePink,
            RefreshPatience,
            ThrowAway,
            FeedOneOrange,
            FeedDifferentColors,
            GetCoins,
            CompleteTutorial
        }

        /// <summary>
        /// None means no tutorial is running, and SkipTutorialStep ignores it.
        /// </summary>
        public static TutorialSteps CurrentTutorialStep = TutorialSteps.None;

        public const int SnakeLength = 5;
        public const int CoinsNeeded = 8;
        public const int StartHearts = 30;
        public const float GameSpeed = 0.8f;

        public static void StartTutorial()
        {
            SetTutorialStep(TutorialSteps.StartTutorial);
        }

        public static void HideTutorialHints()
        {
            Main.TutorialHintsSprite.gameObject.SetActive(false);
        }

        public static void SetTutorialStep(TutorialSteps step)
        {
            CurrentTutorialStep = step;

            // StartTutorial has no earlier step to report. For any other step, the enum value just
            // before it is reported as finished: setting FeedThreePink reports FeedOnePink.
            if (step != TutorialSteps.StartTutorial && Main.PlayerState.TutorialCompleted == false)
            {
                GameAnalytics.FinishTutorialStep(step - 1);
            }

            switch (step)
            {
                case TutorialSteps.StartTutorial:
                    Gameplay.SetButtonTapHintState(true);
                    Main.TutorialHintsSprite.gameObject.SetActive(true);
                    Main.TutorialHintsSprite.color = new Color(1, 1, 1, 1);
                    Main.TutorialHintsSprite.SetSprite("TutorialHintFeedForHappiness");

                    // The AllCharacters indices select fixed slots. This method uses slots 0
                    // through 7, so the list must hold at least eight entries.
                    Character.AllCharacters[1].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Pink);
                    break;
                case TutorialSteps.SendOneFood:
                    GameTime.SetTimeSpeed(0, GameTime.LevelGameSpeed, 80);
                    break;
                case TutorialSteps.FeedOnePink:
                    break;
                case TutorialSteps.FeedThreePink:
                    // Adds to whatever hint time remains instead of resetting it.
                    Gameplay.ShowButtonTapHintRemainingTime += 6;
                    Main.TutorialHintsSprite.SetSprite("TutorialHintFeedForCoins");
                    GameTime.SetTimeSpeed(GameTime.LevelGameSpeed, GameTime.CurrentGameSpeed, 20);

                    Character.AllCharacters[3].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Pink);
                    Character.AllCharacters[5].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Pink);
                    break;
                case TutorialSteps.RefreshPatience:
                    Main.TutorialHintsSprite.SetSprite("TutorialHintLosePatience");
                    GameTime.SetTimeSpeed(GameTime.LevelGameSpeed, GameTime.CurrentGameSpeed, 20);

                    Character character = Character.AllCharacters[1].GetComponent<Character>();

                    character.SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Pink);
                    // The two monsters in this step differ only in patience, 80 against 10.
                    character.Satisfaction = 2.5f;
                    character.Patience = 80;

                    character = Character.AllCharacters[4].GetComponent<Character>();

                    character.SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Pink);
                    character.Satisfaction = 2.5f;
                    character.Patience = 10;
                    break;
                case TutorialSteps.ThrowAway:
                    Main.TutorialHintsSprite.SetSprite("TutorialHintThrowTrash");
                    Character.AllCharacters[6].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Trash, MonsterColors.Colors.Universal);
                    Character.AllCharacters[7].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Trash, MonsterColors.Colors.Universal);
                    break;
                case TutorialSteps.FeedOneOrange:
                    Gameplay.ShowButtonTapHintRemainingTime += 12;
                    // Alpha 0 hides the hint while its object stays active. FeedDifferentColors
                    // sets alpha back to 1.
                    Main.TutorialHintsSprite.color = new Color(1, 1, 1, 0);

                    Character.AllCharacters[3].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Orange);
                    break;
                case TutorialSteps.FeedDifferentColors:
                    Main.TutorialHintsSprite.color = new Color(1, 1, 1, 1);
                    Main.TutorialHintsSprite.SetSprite("TutorialHintFeedTwoColors");

                    Character.AllCharacters[0].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Pink);
                    Character.AllCharacters[5].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Orange);
                    break;
                case TutorialSteps.GetCoins:
                    LevelGeneration.SetSpawnCooldown(25);
                    Main.TutorialHintsSprite.color = new Color(1, 1, 1, 0);
                    Level.Features.MinMonstersNumber = 3;
                    Level.Features.MaxMonstersNumber = 4;
                    break;
                case TutorialSteps.CompleteTutorial:
                    Main.TutorialHintsSprite.color = new Color(1, 1, 1, 0);
                    // Stops a replayed tutorial from adding the same two upgrades to the list a
                    // second time.
                    if (Main.PlayerState.TutorialCompleted == false)
                    {
                        Main.PlayerState.AvailableNewUpgrades.Add(Upgrades.UpgradeType.SnakeLength);
                        Main.PlayerState.AvailableNewUpgrades.Add(Upgrades.UpgradeType.StartHearts);
                    }
                    // Once this flag is true, later SetTutorialStep calls no longer send analytics
                    // step reports.
                    Main.PlayerState.TutorialCompleted = true;
                    break;
            }
        }

        public static void SkipTutorialStep()
        {
            if (CurrentTutorialStep != TutorialSteps.None)
            {
                // There is no upper bound check. Advancing past CompleteTutorial stores a value
                // that matches no switch case, so only CurrentTutorialStep changes.
                SetTutorialStep(CurrentTutorialStep + 1);
            }
        }

        public static void RefreshHearts()
        {
            // Assigns the hearts value instead of adding to it, so earlier gains or losses are
            // discarded.
            GameResources.Hearts = StartHearts;
        }
    }
}
