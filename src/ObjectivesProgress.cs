/*
 * Tracks and displays the objectives of the level being played. Saved gem flags from
 * Main.PlayerState become ObjectiveState arrays, while in-level progress lives in the shared
 * static counters below and in Level.ObjectiveStates. During play, events come in through
 * FailObjectivesOfType and IncreaseProgressObjectivesOfType. These move objectives from
 * Uncompleted to Failed or ReadyToComplete and redraw the HUD icon. At level end
 * CompleteObjectiveFinally settles each objective, writes its gem flag and returns its reward, and
 * RefreshObjectivesInfo fills an objectives window from Level.Features. ResetProgress reads
 * Level.ObjectiveStates and Level.Features, so those must already describe the new level when it
 * runs.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Scripts {
    /// <summary>
    /// All state here is static, so one set of counters serves whichever level is running.
    /// ResetProgress returns every field below to its starting value, and only
    /// ThrowInTrashCansRemaining, FeedWrongFoodRemaining, OverfeedRemaining and TimeLeft are set
    /// anywhere else in this class.
    /// </summary>
    public class ObjectivesProgress : MonoBehaviour {
        // progress variables:
        public static int GoodFoodInARow = 0;
        public static bool OneWrongFoodPerMonsterFed = false;
        /// <summary>
        /// This counter and the next two with "Remaining" in their names count upward from 0 by
        /// addProgress in IncreaseProgressObjectivesOfType. An objective becomes ReadyToComplete
        /// once its counter reaches the requirement.
        /// </summary>
        public static int ThrowInTrashCansRemaining = 0;
        public static bool OneFoodPerTrashCanEnabled = false;
        public static bool CurrentTrashCanFed = false;
        public static int FeedWrongFoodRemaining = 0;
        public static int OverfeedRemaining = 0;
        /// <summary>
        /// Holds the requirement of the first Uncompleted TimeAttack objective, copied in
        /// ResetProgress. It stays 0 when the level has no such objective.
        /// </summary>
        public static float TimeLeft = 0;

        /// <summary>
        /// Within this class Level.ObjectiveStates is only ever set to ReadyToComplete or Failed.
        /// Completed only comes from a saved gem that is not 0, through GetObjectivesOfLevel.
        /// </summary>
        public enum ObjectiveState { Uncompleted, Completed, ReadyToComplete, Failed }

        /// <summary>
        /// Builds the starting states from saved gems. A normal level yields three entries, one per
        /// gem, where a gem of 0 means Uncompleted and any other value means Completed. World -1
        /// level 0 yields one Uncompleted entry, and any other world or level logs an error and
        /// returns null.
        /// </summary>
        public static ObjectiveState[] GetObjectivesOfLevel(int worldNumber, int levelNumber) {
            if (worldNumber >= 0) {
                return new ObjectiveState[] { Main.PlayerState.Worlds[worldNumber].Levels[levelNumber].Gems[0] == 0 ? ObjectiveState.Uncompleted : ObjectiveState.Completed,
                    Main.PlayerState.Worlds[worldNumber].Levels[levelNumber].Gems[1] == 0 ? ObjectiveState.Uncompleted : ObjectiveState.Completed,
                    Main.PlayerState.Worlds[worldNumber].Levels[levelNumber].Gems[2] == 0 ? ObjectiveState.Uncompleted : ObjectiveState.Completed};
            }
            else if (worldNumber == -1) {
                if (levelNumber == 0) {
                    return new ObjectiveState[] { ObjectiveState.Uncompleted }; // tutorial
                }
                else {
                    DebugGame.LogError($"There's no such level ({levelNumber}) in this world ({worldNumber})", false);
                    return null;
                }
            }
            else {
                DebugGame.LogError($"There's no such world ({worldNumber})", false);
                return null;
            }
        }

        /// <summary>
        /// Clears the counters and flags, then loads the time limit. Level.ObjectiveStates and
        /// Level.Features.Objectives must already be filled for the new level, as the loop reads
        /// them index by index.
        /// </summary>
        public static void ResetProgress() {
            OneFoodPerTrashCanEnabled = false;
            CurrentTrashCanFed = false;
            OneWrongFoodPerMonsterFed = false;
            GoodFoodInARow = 0;
            ThrowInTrashCansRemaining = 0;
            FeedWrongFoodRemaining = 0;
            OverfeedRemaining = 0;
            TimeLeft = 0;

            // Only the first Uncompleted TimeAttack objective sets TimeLeft. For example,
            // objectives TimeAttack 90 and TimeAttack 60, both Uncompleted, give 90; if the first
            // is Completed, they give 60.
            for (int i = 0; i < Level.ObjectiveStates.Length; i++) {
                if (Level.ObjectiveStates[i] == ObjectiveState.Uncompleted && Level.Features.Objectives[i] == LevelFeatures.Objective.TimeAttack) {
                    TimeLeft = Level.Features.ObjectiveRequirements[i];
                    break;
                }
            }
        }

        /// <summary>
        /// objectiveNumber is zero-based while the HUD nodes are numbered from 1, so objective 0
        /// toggles Objective1.
        /// </summary>
        public static void SetObjectiveInGameVisibility(int objectiveNumber, bool visible) {
            Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints/Objective" + (objectiveNumber + 1)).gameObject.SetActive(visible);
        }

        /// <summary>
        /// Shows exactly one of the HUD slot's state children and hides the rest. newProgressDone
        /// is a fraction from 0 to 1 and is read only for Uncompleted.
        /// </summary>
        public static void UpdateObjectiveInGameIcon(int objectiveNumber, ObjectiveState newState, float newProgressDone = 0) {
            switch (newState) {
                case ObjectiveState.Uncompleted:

                    // With no progress yet, the percentage is hidden and the plain Uncompleted
                    // icon shows.
                    if (newProgressDone <= 0) {
                        Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints/Objective" + (objectiveNumber + 1) + "/ProgressText").gameObject.SetActive(false);
                        Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints/Objective" + (objectiveNumber + 1) + "/Uncompleted").gameObject.SetActive(true);
                    }
                    else {
                        // The percentage is clamped to 1..99, so an objective that is not yet
                        // ReadyToComplete never reads 0% or 100%. For example, 0.996 rounds to 100
                        // and shows 99%, and 0.004 rounds to 0 and shows 1%.
                        int percentage = Mathf.RoundToInt(newProgressDone * 100);
                        if (percentage >= 100) percentage = 99;
                        else if (percentage <= 0) percentage = 1;
                        Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints/Objective" + (objectiveNumber + 1) + "/ProgressText").GetComponent<TextMesh>().text = percentage + "%";
                        Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints/Objective" + (objectiveNumber + 1) + "/ProgressText").gameObject.SetActive(true);
                        Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints/Objective" + (objectiveNumber + 1) + "/Uncompleted").gameObject.SetActive(false);
                    }

                    // These three state children are hidden whichever Uncompleted variant was
                    // shown above.
                    Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints/Objective" + (objectiveNumber + 1) + "/Completed").gameObject.SetActive(false);
                    Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints/Objective" + (objectiveNumber + 1) + "/ReadyToComplete").gameObject.SetActive(false);
                    Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints/Objective" + (objectiveNumber + 1) + "/Failed").gameObject.SetActive(false);
                    break;

                // Completed, ReadyToComplete and Failed each also hide the percentage text, which
                // only the Uncompleted case can show.
                case ObjectiveState.Completed:
                    Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints/Objective" + (objectiveNumber + 1) + "/Completed").gameObject.SetActive(true);
                    Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints/Objective" + (objectiveNumber + 1) + "/Uncompleted").gameObject.SetActive(false);
                    Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints/Objective" + (objectiveNumber + 1) + "/ReadyToComplete").gameObject.SetActive(false);
                    Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints/Objective" + (objectiveNumber + 1) + "/Failed").gameObject.SetActive(false);
                    Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints/Objective" + (objectiveNumber + 1) + "/ProgressText").gameObject.SetActive(false);
                    break;

                case ObjectiveState.ReadyToComplete:
                    Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints/Objective" + (objectiveNumber + 1) + "/ReadyToComplete").gameObject.SetActive(true);
                    Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints/Objective" + (objectiveNumber + 1) + "/Completed").gameObject.SetActive(false);
                    Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints/Objective" + (objectiveNumber + 1) + "/Uncompleted").gameObject.SetActive(false);
                    Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints/Objective" + (objectiveNumber + 1) + "/Failed").gameObject.SetActive(false);
                    Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints/Objective" + (objectiveNumber + 1) + "/ProgressText").gameObject.SetActive(false);
                    break;

                case ObjectiveState.Failed:
                    Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints/Objective" + (objectiveNumber + 1) + "/Failed").gameObject.SetActive(true);
                    Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints/Objective" + (objectiveNumber + 1) + "/Completed").gameObject.SetActive(false);
                    Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints/Objective" + (objectiveNumber + 1) + "/ReadyToComplete").gameObject.SetActive(false);
                    Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints/Objective" + (objectiveNumber + 1) + "/Uncompleted").gameObject.SetActive(false);
                    Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints/Objective" + (objectiveNumber + 1) + "/ProgressText").gameObject.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// Only Uncompleted objectives can fail. Ones already ReadyToComplete, Completed or Failed
        /// keep their state, so a later event cannot take back a goal that was already met.
        /// </summary>
        public static void FailObjectivesOfType(LevelFeatures.Objective objectiveType) {
            for (int i = 0; i < Level.ObjectiveStates.Length; i++) {
                if (Level.ObjectiveStates[i] == ObjectiveState.Uncompleted && Level.Features.Objectives[i] == objectiveType) {
                    Level.ObjectiveStates[i] = ObjectiveState.Failed;
                    UpdateObjectiveInGameIcon(i, ObjectiveState.Failed);
                }
            }
        }

        /// <summary>
        /// Advances every Uncompleted objective of the given type. Each one is marked
        /// ReadyToComplete once its counter reaches the requirement, and otherwise its percentage
        /// is redrawn.
        /// </summary>
        public static void IncreaseProgressObjectivesOfType(LevelFeatures.Objective objectiveType, int addProgress = 1) {
            for (int i = 0; i < Level.ObjectiveStates.Length; i++) {
                if (Level.ObjectiveStates[i] == ObjectiveState.Uncompleted && Level.Features.Objectives[i] == objectiveType) {

                    int progressValue = 0;
                    // Only these three types own a counter. Any other type leaves progressValue at
                    // 0, so it turns ReadyToComplete only if its requirement is 0 or less, and
                    // otherwise it shows no percentage.
                    if (objectiveType == LevelFeatures.Objective.ThrowInTrashCans) {
                        ThrowInTrashCansRemaining += addProgress;
                        progressValue = ThrowInTrashCansRemaining;
                    }
                    else if (objectiveType == LevelFeatures.Objective.FeedWrongFood) {
                        FeedWrongFoodRemaining += addProgress;
                        progressValue = FeedWrongFoodRemaining;
                    }
                    else if (objectiveType == LevelFeatures.Objective.Overfeed) {
                        OverfeedRemaining += addProgress;
                        progressValue = OverfeedRemaining;
                    }

                    // For example, with a requirement of 4 and addProgress 1, the fourth call
                    // brings the counter to 4 and makes the objective ReadyToComplete. After that
                    // it is no longer Uncompleted, so later calls skip it.
                    if (progressValue >= Level.Features.ObjectiveRequirements[i]) {
                        Level.ObjectiveStates[i] = ObjectiveState.ReadyToComplete;
                        UpdateObjectiveInGameIcon(i, ObjectiveState.ReadyToComplete);
                    }
                    else {
                        // The float cast avoids integer division. For example, 3 of 4 gives 0.75
                        // and shows as 75%.
                        UpdateObjectiveInGameIcon(i, ObjectiveState.Uncompleted, (float)progressValue / Level.Features.ObjectiveRequirements[i]);
                    }
                }
            }
        }

        // Make sure you also save the state after this function
        public static long CompleteObjectiveFinally(int objectiveNumber) {
            // Called at level end. Objectives of the "avoid something" kinds that are still
            // Uncompleted were never failed, so they pass here. Any other objective still
            // Uncompleted fails. Counting objectives and CompleteLevel pass only if they already
            // reached ReadyToComplete.
            bool completed = false;

            // A passing avoid-type objective only sets the flag here, while its state stays
            // Uncompleted until further down. So the ReadyToComplete check that follows does not
            // see it, and a failed one skips that check too.
            if (Level.ObjectiveStates[objectiveNumber] == ObjectiveState.Uncompleted) {
                if (Level.Features.Objectives[objectiveNumber] == LevelFeatures.Objective.NoLosingHearts ||
                    Level.Features.Objectives[objectiveNumber] == LevelFeatures.Objective.NoTrashCans ||
                    Level.Features.Objectives[objectiveNumber] == LevelFeatures.Objective.NoWrongFood ||
                    Level.Features.Objectives[objectiveNumber] == LevelFeatures.Objective.FeedOneByOne ||
                    Level.Features.Objectives[objectiveNumber] == LevelFeatures.Objective.TimeAttack ||
                    Level.Features.Objectives[objectiveNumber] == LevelFeatures.Objective.OneWrongFoodPerMonster ||
                    Level.Features.Objectives[objectiveNumber] == LevelFeatures.Objective.OneFoodPerTrashCan ||
                    Level.Features.Objectives[objectiveNumber] == LevelFeatures.Objective.NoSingleFood) {

                    completed = true;
                }
                else {
                    // Fail the objective
                    UpdateObjectiveInGameIcon(objectiveNumber, ObjectiveState.Failed);
                    Level.ObjectiveStates[objectiveNumber] = ObjectiveState.Failed;
                }
            }
            // ReadyToComplete pays only for the four counting types listed; any other type in this
            // state returns 0. So a second call on an already settled objective returns 0 for
            // avoid types, but pays and adds a gem again for these four.
            if (Level.ObjectiveStates[objectiveNumber] == ObjectiveState.ReadyToComplete) {
                if (Level.Features.Objectives[objectiveNumber] == LevelFeatures.Objective.CompleteLevel ||
                    Level.Features.Objectives[objectiveNumber] == LevelFeatures.Objective.ThrowInTrashCans ||
                    Level.Features.Objectives[objectiveNumber] == LevelFeatures.Objective.FeedWrongFood ||
                    Level.Features.Objectives[objectiveNumber] == LevelFeatures.Objective.Overfeed) {

                    completed = true;
                }
            }

            // Each completed objective adds one gem to the achievement progress. In
            // Level.ObjectiveStates it is left ReadyToComplete, not Completed.
            if (completed) {
                UpdateObjectiveInGameIcon(objectiveNumber, ObjectiveState.ReadyToComplete);
                Achievements.AddGemsProgress(1);
                Level.ObjectiveStates[objectiveNumber] = ObjectiveState.ReadyToComplete;
                // The gem flag and AtLeastOneNormalLevelCompleted are written only for worlds 0
                // and up. In world -1 the reward is still returned, but nothing is stored in the
                // player state here.
                if (Level.CurrentWorldNumber >= 0) {
                    if (Main.PlayerState.AtLeastOneNormalLevelCompleted == false)
                        Main.PlayerState.AtLeastOneNormalLevelCompleted = true;
                    Main.PlayerState.Worlds[Level.CurrentWorldNumber].Levels[Level.CurrentLevelNumber].Gems[objectiveNumber] = 1;
                }
                // The reward is read at the same index as the objective; every path that does not
                // complete returns 0.
                return Level.Features.ObjectiveRewards[objectiveNumber];
            }
            return 0;
        }

        /// <summary>
        /// Writes the gem flag for a normal world, or the tutorial flag in world -1 when the
        /// current level is the tutorial, and then shows the Completed icon. Level.ObjectiveStates
        /// is left unchanged.
        /// </summary>
        public static void ForceCompleteObjective(int objectiveNumber) {
            if (Level.CurrentWorldNumber != -1) {
                Main.PlayerState.Worlds[Level.CurrentWorldNumber].Levels[Level.CurrentLevelNumber].Gems[objectiveNumber] = 1;
            }
            else if (Level.CurrentLevelIsTutorial()) {
                Main.PlayerState.TutorialCompleted = true;
            }
            UpdateObjectiveInGameIcon(objectiveNumber, ObjectiveState.Completed);
        }

        /// <summary>
        /// Clears the same flag that ForceCompleteObjective sets and shows the plain Uncompleted
        /// icon, again without touching Level.ObjectiveStates.
        /// </summary>
        public static void ForceUncompleteObjective(int objectiveNumber) {
            if (Level.CurrentWorldNumber != -1) {
                Main.PlayerState.Worlds[Level.CurrentWorldNumber].Levels[Level.CurrentLevelNumber].Gems[objectiveNumber] = 0;
            }
            else if (Level.CurrentLevelIsTutorial()) {
                Main.PlayerState.TutorialCompleted = false;
            }
            UpdateObjectiveInGameIcon(objectiveNumber, ObjectiveState.Uncompleted);
        }

        /// <summary>
        /// Fills an objectives window for the current level: the title, then one slot per objective
        /// with its icon, requirement, reward and state. considerObjectiveStates picks in-level
        /// Level.ObjectiveStates over saved gems. isRewardHint skips the title and always uses the
        /// in-level states.
        /// </summary>
        public static void RefreshObjectivesInfo(Transform windowTransform, bool considerObjectiveStates, bool isRewardHint) {
            if (isRewardHint) considerObjectiveStates = true;

            if (!isRewardHint) {
                string levelWorldText = (Level.CurrentWorldNumber + 1).ToString();
                // The shown level number is one-based, and the two-digit results are replaced.
                // Index 9 gives "10", which becomes "I"; index 10 gives "11", which becomes "I";
                // index 11 gives "12", which becomes "II". Indexes 0 to 8 show 1 to 9.
                string levelNumberText = (Level.CurrentLevelNumber + 1).ToString().Replace("10", "I").Replace("11", "I").Replace("12", "II");
                windowTransform.Find("Title/LevelNumber").GetComponent<TextMesh>().text = levelWorldText + "-" + levelNumberText;
                if (Level.CurrentLevelNumber == 10 || Level.CurrentLevelNumber == 11) {
                    if (Level.CurrentLevelNumber == 10) windowTransform.Find("Title/I").GetComponent<TextMesh>().text = new string(' ', levelWorldText.Length + 2) + "I";
                    else if (Level.CurrentLevelNumber == 11) windowTransform.Find("Title/I").GetComponent<TextMesh>().text = new string(' ', levelWorldText.Length + 1) + "I";
                    windowTransform.Find("Title/I").gameObject.SetActive(true);
                }
                else {
                    windowTransform.Find("Title/I").gameObject.SetActive(false);
                }
                // Only index 10 shifts the title by -0.01. Every other level sets the shift back
                // to 0, so it does not stay on the window for another level.
                windowTransform.Find("Title").GetComponent<SpriteGameRenderer>().XByGameField = (Level.CurrentLevelNumber == 10 ? -0.01f : 0);
            }

            // The count comes from GetObjectivesOfLevel: 1 for world -1 level 0, and 3 for a
            // normal world.
            int pickableObjectivesCount = GetObjectivesOfLevel(Level.CurrentWorldNumber, Level.CurrentLevelNumber).Length;
            // With a single objective only the middle slot is used, so slots 1 and 3 are hidden;
            // with more, both are shown.
            if (pickableObjectivesCount == 1) {
                windowTransform.Find("Objectives/Objective1").gameObject.SetActive(false);
                windowTransform.Find("Objectives/Objective3").gameObject.SetActive(false);
            }
            else {
                windowTransform.Find("Objectives/Objective1").gameObject.SetActive(true);
                windowTransform.Find("Objectives/Objective3").gameObject.SetActive(true);
            }

            for (int i = 0; i < pickableObjectivesCount; i++) {
                // Slot i uses Objective(i+1), except that a lone objective goes into Objective2.
                Transform objective = (pickableObjectivesCount == 1 ? windowTransform.Find("Objectives/Objective2") : windowTransform.Find("Objectives/Objective" + (i + 1).ToString()));
                // The sprite name is "ObjectiveIcon" followed by the enum member name, for example
                // ObjectiveIconTimeAttack.
                objective.Find("Icon").GetComponent<tk2dSprite>().SetSprite("ObjectiveIcon" + Level.Features.Objectives[i]);
                Transform objectiveRequirement = objective.Find("Number");

                SpriteGameRenderer objectiveIconSprite = objective.Find("Icon").GetComponent<SpriteGameRenderer>();
                SpriteGameRenderer objectiveRequirementSprite = objectiveRequirement.GetComponent<SpriteGameRenderer>();
                SpriteGameRenderer objectiveRequirementShadowSprite = objectiveRequirement.Find("NumberShadow").GetComponent<SpriteGameRenderer>();
                TextMesh objectiveRequirementTextMesh = objectiveRequirement.GetComponent<TextMesh>();

                // Each type sets its own icon color and offset, and whether IconNo shows. It also
                // decides whether the requirement number appears and where; types without a number
                // hide the Number node.
                if (Level.Features.Objectives[i] == LevelFeatures.Objective.CompleteLevel) {
                    objectiveIconSprite.ColorTypes[0] = ColorPalettes.ColorTypes.White;
                    objectiveIconSprite.XByGameField = (Level.Features.ObjectiveRequirements[i] < 10 ? -0.02f : 0.00f);
                    objective.Find("IconNo").gameObject.SetActive(false);
                    objectiveRequirementTextMesh.text = Level.Features.ObjectiveRequirements[i].ToString();
                    objectiveRequirementTextMesh.characterSize = 0.007f;
                    objectiveRequirementSprite.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceCoinsNumber;
                    objectiveRequirementShadowSprite.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceCoinsNumberShadow;
                    objectiveRequirementSprite.XByGameField = -0.035f;
                    objectiveRequirementSprite.YByGameField = 0.01f;
                    objectiveRequirement.gameObject.SetActive(true);
                }
                else if (Level.Features.Objectives[i] == LevelFeatures.Objective.NoLosingHearts) {
                    objectiveIconSprite.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
                    objectiveIconSprite.XByGameField = 0f;
                    objective.Find("IconNo").gameObject.SetActive(true);
                    objectiveRequirementTextMesh.text = "-1";
                    objectiveRequirementTextMesh.characterSize = 0.007f;
                    objectiveRequirementSprite.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
                    objectiveRequirementShadowSprite.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
                    objectiveRequirementSprite.XByGameField = -0.041f;
                    objectiveRequirementSprite.YByGameField = 0.01f;
                    objectiveRequirement.gameObject.SetActive(true);
                }
                else if (Level.Features.Objectives[i] == LevelFeatures.Objective.NoWrongFood) {
                    objectiveIconSprite.ColorTypes[0] = ColorPalettes.ColorTypes.White;
                    objectiveIconSprite.XByGameField = 0;
                    objective.Find("IconNo").gameObject.SetActive(true);
                    objectiveRequirement.gameObject.SetActive(false);
                }
                else if (Level.Features.Objectives[i] == LevelFeatures.Objective.NoTrashCans) {
                    objectiveIconSprite.ColorTypes[0] = ColorPalettes.ColorTypes.White;
                    objectiveIconSprite.XByGameField = 0;
                    objective.Find("IconNo").gameObject.SetActive(true);
                    objectiveRequirement.gameObject.SetActive(false);
                }
                else if (Level.Features.Objectives[i] == LevelFeatures.Objective.TimeAttack) {
                    objectiveIconSprite.ColorTypes[0] = ColorPalettes.ColorTypes.White;
                    objectiveIconSprite.XByGameField = 0f;
                    objective.Find("IconNo").gameObject.SetActive(false);
                    // TimeAttack formats its requirement with LevelFeatures.SecondsToTimerFormat
                    // instead of showing a plain number.
                    objectiveRequirementTextMesh.text = LevelFeatures.SecondsToTimerFormat(Level.Features.ObjectiveRequirements[i]);
                    objectiveRequirementTextMesh.characterSize = 0.0055f;
                    objectiveRequirementSprite.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceCoinsNumber;
                    objectiveRequirementShadowSprite.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceCoinsNumberShadow;
                    objectiveRequirementSprite.XByGameField = -0.0275f;
                    objectiveRequirementSprite.YByGameField = 0.005f;
                    objectiveRequirement.gameObject.SetActive(true);
                }
                else if (Level.Features.Objectives[i] == LevelFeatures.Objective.FeedOneByOne) {
                    objectiveIconSprite.ColorTypes[0] = ColorPalettes.ColorTypes.White;
                    objectiveIconSprite.XByGameField = 0;
                    objective.Find("IconNo").gameObject.SetActive(true);
                    objectiveRequirement.gameObject.SetActive(false);
                }
                else if (Level.Features.Objectives[i] == LevelFeatures.Objective.OneWrongFoodPerMonster) {
                    objectiveIconSprite.ColorTypes[0] = ColorPalettes.ColorTypes.White;
                    objectiveIconSprite.XByGameField = 0;
                    objective.Find("IconNo").gameObject.SetActive(false);
                    objectiveRequirement.gameObject.SetActive(false);
                }
                else if (Level.Features.Objectives[i] == LevelFeatures.Objective.ThrowInTrashCans) {
                    objectiveIconSprite.ColorTypes[0] = ColorPalettes.ColorTypes.White;
                    objectiveIconSprite.XByGameField = 0;
                    objective.Find("IconNo").gameObject.SetActive(false);
                    objectiveRequirementTextMesh.text = Level.Features.ObjectiveRequirements[i].ToString();
                    objectiveRequirementTextMesh.characterSize = 0.0045f;
                    objectiveRequirementSprite.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
                    objectiveRequirementShadowSprite.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
                    objectiveRequirementSprite.XByGameField = 0.0f;
                    objectiveRequirementSprite.YByGameField = -0.075f;
                    objectiveRequirement.gameObject.SetActive(true);
                }
                else if (Level.Features.Objectives[i] == LevelFeatures.Objective.OneFoodPerTrashCan) {
                    objectiveIconSprite.ColorTypes[0] = ColorPalettes.ColorTypes.White;
                    objectiveIconSprite.XByGameField = 0;
                    objective.Find("IconNo").gameObject.SetActive(false);
                    objectiveRequirement.gameObject.SetActive(false);
                }
                else if (Level.Features.Objectives[i] == LevelFeatures.Objective.FeedWrongFood) {
                    objectiveIconSprite.ColorTypes[0] = ColorPalettes.ColorTypes.White;
                    objectiveIconSprite.XByGameField = 0;
                    objective.Find("IconNo").gameObject.SetActive(false);
                    objectiveRequirementTextMesh.text = Level.Features.ObjectiveRequirements[i].ToString();
                    objectiveRequirementTextMesh.characterSize = 0.004f;
                    objectiveRequirementSprite.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
                    objectiveRequirementShadowSprite.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
                    objectiveRequirementSprite.XByGameField = +0.063f;
                    objectiveRequirementSprite.YByGameField = -0.085f;
                    objectiveRequirement.gameObject.SetActive(true);
                }
                else if (Level.Features.Objectives[i] == LevelFeatures.Objective.Overfeed) {
                    objectiveIconSprite.ColorTypes[0] = ColorPalettes.ColorTypes.White;
                    objectiveIconSprite.XByGameField = 0;
                    objective.Find("IconNo").gameObject.SetActive(false);
                    objectiveRequirementTextMesh.text = Level.Features.ObjectiveRequirements[i].ToString();
                    objectiveRequirementTextMesh.characterSize = 0.00275f;
                    objectiveRequirementSprite.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
                    objectiveRequirementShadowSprite.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
                    objectiveRequirementSprite.XByGameField = -0.07f;
                    objectiveRequirementSprite.YByGameField = 0.1f;
                    objectiveRequirement.gameObject.SetActive(true);
                }
                else if (Level.Features.Objectives[i] == LevelFeatures.Objective.NoSingleFood) {
                    objectiveIconSprite.ColorTypes[0] = ColorPalettes.ColorTypes.White;
                    objectiveIconSprite.XByGameField = 0;
                    objective.Find("IconNo").gameObject.SetActive(false);
                    objectiveRequirement.gameObject.SetActive(false);
                }

                // Decides whether the slot shows the gold reward still to earn or a final state.
                bool showNotCompleted;
                if (isRewardHint) {
                    // In a reward hint, ReadyToComplete still counts as not yet earned, so it
                    // shows the reward without the lock.
                    showNotCompleted = (Level.ObjectiveStates[i] == ObjectiveState.Uncompleted || Level.ObjectiveStates[i] == ObjectiveState.ReadyToComplete);
                }
                else {
                    // Without considerObjectiveStates the saved gem decides; with it, only
                    // Uncompleted counts. The && short-circuits, so saved gems are read only when
                    // considerObjectiveStates is false.
                    showNotCompleted = ((!considerObjectiveStates && Main.PlayerState.Worlds[Level.CurrentWorldNumber].Levels[Level.CurrentLevelNumber].Gems[i] == 0) ||
                    (considerObjectiveStates && Level.ObjectiveStates[i] == ObjectiveState.Uncompleted));
                }

                if (showNotCompleted) {
                    string rewardNumberText = Level.Features.ObjectiveRewards[i].ToString();
                    if (isRewardHint) {
                        // The lock icon marks an objective that the player still has to earn. A
                        // CompleteLevel objective is never shown as locked.
                        if (Level.ObjectiveStates[i] == ObjectiveState.Uncompleted && Level.Features.Objectives[i] != LevelFeatures.Objective.CompleteLevel) {
                            objective.Find("Reward/Uncompleted/Locked").gameObject.SetActive(true);
                        }
                        else {
                            objective.Find("Reward/Uncompleted/Locked").gameObject.SetActive(false);
                        }
                    }
                    objective.Find("Reward/Completed").gameObject.SetActive(false);
                    objective.Find("Reward/Uncompleted/GoldNumber").GetComponent<TextMesh>().text = rewardNumberText;
                    // The gold icon is offset by 0.005 plus half the measured length of the reward
                    // text, so a longer number moves it by half the extra length.
                    objective.Find("Reward/Uncompleted/GoldIcon").GetComponent<SpriteGameRenderer>().XByGameField = 0.005f + 0.5f * GameGui.GetTextLength(objective.Find("Reward/Uncompleted/GoldNumber").GetComponent<TextMesh>(), "#default");
                    objective.Find("Reward/Uncompleted").gameObject.SetActive(true);
                    // The ReadyToComplete child is touched only outside reward hints, here and in
                    // the switch below.
                    if (considerObjectiveStates) {
                        if (!isRewardHint) {
                            objective.Find("Reward/ReadyToComplete").gameObject.SetActive(false);
                        }
                        objective.Find("Reward/Failed").gameObject.SetActive(false);
                    }
                }
                else {
                    // When saved gems decide, any gem other than 0 simply shows Completed.
                    if (!considerObjectiveStates) {
                        objective.Find("Reward/Completed").gameObject.SetActive(true);
                        objective.Find("Reward/Uncompleted").gameObject.SetActive(false);
                    }
                    else {
                        // Uncompleted never reaches this switch, because it takes the branch
                        // above. In a reward hint ReadyToComplete does not reach it either, so
                        // there only the Completed and Failed cases run.
                        switch (Level.ObjectiveStates[i]) {
                            case ObjectiveState.Completed:
                                objective.Find("Reward/Completed").gameObject.SetActive(true);
                                objective.Find("Reward/Uncompleted").gameObject.SetActive(false);
                                objective.Find("Reward/Failed").gameObject.SetActive(false);
                                if (!isRewardHint) {
                                    objective.Find("Reward/ReadyToComplete").gameObject.SetActive(false);
                                }
                                break;
                            case ObjectiveState.ReadyToComplete:
                                objective.Find("Reward/Completed").gameObject.SetActive(false);
                                objective.Find("Reward/Failed").gameObject.SetActive(false);
                                objective.Find("Reward/ReadyToComplete").gameObject.SetActive(true);
                                objective.Find("Reward/Uncompleted").gameObject.SetActive(false);
                                break;
                            case ObjectiveState.Failed:
                                objective.Find("Reward/Completed").gameObject.SetActive(false);
                                objective.Find("Reward/Uncompleted").gameObject.SetActive(false);
                                objective.Find("Reward/Failed").gameObject.SetActive(true);
                                if (!isRewardHint) {
                                    objective.Find("Reward/ReadyToComplete").gameObject.SetActive(false);
                                }
                                break;
                        }
                    }
                }
            }
        }
    }
}
