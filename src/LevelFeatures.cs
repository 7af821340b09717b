/*
 * Builds every setting one level needs: three objectives with their targets and rewards, the
 * monster colors and count range, the food count per monster, and the speed, patience,
 * satisfaction decay and spawn cooldown. The (world, level) constructor uses a hand-written entry
 * for the tutorial in the hidden special world and for levels 0 to 11 of world 0. It derives every
 * other pair from formulas and cyclic tables keyed by world and level. The derived path first
 * picks the objectives. It then uses a per-level index to choose colors, food count, patience and
 * monster counts, and computes the speed, the main target and the secondary targets from those
 * choices. Both paths end by setting the spawn cooldown from the final food and color counts; a
 * second constructor takes all values directly, and a static helper formats seconds as a timer
 * string.
 */
using System;
using UnityEngine;

namespace Assets.Scripts
{
  /// <summary>
  /// Holds the level's values as public mutable fields. Each constructor assigns every field, so a
  /// new instance has no field left at its default.
  /// </summary>
  public class LevelFeatures
  {
    /// <summary>
    /// Kinds of objective placed in the three slots of Objectives. In every entry the first slot is
    /// CompleteLevel. In the derived path, only TimeAttack, ThrowInTrashCans, FeedWrongFood and
    /// Overfeed get a nonzero target in the second or third slot.
    /// </summary>
    public enum Objective
    {
      CompleteLevel,
      NoLosingHearts,
      NoWrongFood,
      NoTrashCans,
      NoSingleFood,
      FeedOneByOne,
      OneWrongFoodPerMonster,
      OneFoodPerTrashCan,
      TimeAttack,
      ThrowInTrashCans,
      FeedWrongFood,
      Overfeed,
    }

    /// <summary>
    /// Both paths of the (world, level) constructor store three objectives here, and slot 0 is
    /// CompleteLevel in each of them.
    /// </summary>
    public Objective[] Objectives;
    /// <summary>
    /// Targets by slot. In the derived path the first entry is capped at 99, and the second and
    /// third entries are 0 or a multiple of 10.
    /// </summary>
    public int[] ObjectiveRequirements;
    /// <summary>
    /// The (world, level) constructor puts the same Balance.ObjectiveReward value in every slot;
    /// only the tutorial entry replaces it.
    /// </summary>
    public long[] ObjectiveRewards;
    /// <summary>
    /// Every hand-set entry and every table entry lists two to four colors. The count also feeds
    /// GameSpeed and SpawnCooldown in the derived path.
    /// </summary>
    public MonsterColors.Colors[] AvailableMonsterColors;
    /// <summary>
    /// Outside the tutorial, hand-set levels use 2 to 4 here and derived levels use 3 or 4.
    /// </summary>
    public int MinMonstersNumber;
    /// <summary>
    /// Outside the tutorial, hand-set levels use 4 or 5 here and derived levels use 4 or 5 as well.
    /// </summary>
    public int MaxMonstersNumber;
    /// <summary>
    /// Hand-set levels use 2 to 7 here. Derived levels take it from a seven-step table, and it then
    /// picks the food factor for the main target and drives SpawnCooldown.
    /// </summary>
    public int FoodNumberForSatisfaction;
    /// <summary>
    /// Hand-set levels use 0.8 to 0.95. Derived levels start at 0.95 plus 0.05 per world, add small
    /// bonuses, and are capped at 1.5.
    /// </summary>
    public float GameSpeed;
    /// <summary>
    /// Hand-set levels use 1. Derived levels shrink it per world past 2, and the result is floored
    /// at 0.25.
    /// </summary>
    public float MaxPatience;
    /// <summary>
    /// Stays at 1 up to world 2, then grows by 0.25 per world and is capped at 6.
    /// </summary>
    public float SatisfactionDecreaseSpeed;
    /// <summary>
    /// Written last in the (world, level) constructor, after either path has fixed the food and
    /// color counts.
    /// </summary>
    public float SpawnCooldown;

    /// <summary>
    /// Chooses a hand-set entry when one matches the pair and otherwise derives every value. The
    /// worldNumber and levelNumber pair is the only input besides Balance, Level and Tutorial
    /// constants.
    /// </summary>
    public LevelFeatures(int worldNumber, int levelNumber)
    {
      // Each hand-set case must set this to true. Otherwise the derived block below overwrites
      // every value that case assigned.
      bool handSetLevel = false;
      // Computed before the switch so that both paths start with rewards; the derived block never
      // touches ObjectiveRewards.
      long reward = Balance.ObjectiveReward(levelNumber, worldNumber);
      ObjectiveRewards = new long[] { reward, reward, reward };
      switch (worldNumber)
      {
        // Only Level.TutorialLevelNumber is hand-set in this world. Any other level number here
        // leaves handSetLevel false and is derived from formulas.
        case Level.SpecialLevelsHiddenWorldNumber:
          switch (levelNumber)
          {
            case Level.TutorialLevelNumber:
              // Replaces the three Balance rewards set above with the tutorial's own reward array.
              ObjectiveRewards = new long[] { 2 };
              
              Objectives = new Objective[] { Objective.CompleteLevel, Objective.CompleteLevel, Objective.CompleteLevel };
              // The only target comes from Tutorial.CoinsNeeded rather than a literal.
              ObjectiveRequirements = new int[] { Tutorial.CoinsNeeded };

              AvailableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Orange };
              // Both bounds are 0 here, unlike every other entry.
              MinMonstersNumber = 0;
              MaxMonstersNumber = 0;
              FoodNumberForSatisfaction = 4;
              // Speed comes from Tutorial.GameSpeed instead of the derived formula.
              GameSpeed = Tutorial.GameSpeed;
              MaxPatience = 1f;
              SatisfactionDecreaseSpeed = 1f;
              handSetLevel = true;
              break;
          }
          break;
        // World 0 levels 0 to 11 are hand-set. A higher level in world 0 reaches the derived path,
        // where world 0 gives a negative index step for levels 0 to 8.
        case 0:
          switch (levelNumber)
          {
            #region Level0
            case 0:
              
              // Only the first slot carries a target in this entry; the second and third are pass
              // or fail.
              Objectives = new Objective[] { Objective.CompleteLevel, Objective.NoLosingHearts, Objective.NoWrongFood };
              ObjectiveRequirements = new int[] { 5, 0, 0 };

              AvailableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Orange };
              MinMonstersNumber = 2;
              MaxMonstersNumber = 4;
              FoodNumberForSatisfaction = 4;
              GameSpeed = 0.8f;
              MaxPatience = 1f;
              SatisfactionDecreaseSpeed = 1f;
              handSetLevel = true;
              break;
            #endregion
            #region Level1
            case 1:

              Objectives = new Objective[] { Objective.CompleteLevel, Objective.NoLosingHearts, Objective.NoTrashCans };
              ObjectiveRequirements = new int[] { 10, 0, 0 };

              AvailableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Orange, MonsterColors.Colors.Green };
              MinMonstersNumber = 3;
              MaxMonstersNumber = 5;
              FoodNumberForSatisfaction = 3;
              GameSpeed = 0.8f;
              MaxPatience = 1f;
              SatisfactionDecreaseSpeed = 1f;
              handSetLevel = true;
              break;
            #endregion
            #region Level2
            case 2:

              Objectives = new Objective[] { Objective.CompleteLevel, Objective.NoLosingHearts, Objective.NoWrongFood };
              ObjectiveRequirements = new int[] { 8, 0, 0 };

              AvailableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Orange, MonsterColors.Colors.Green };
              MinMonstersNumber = 3;
              MaxMonstersNumber = 5;
              FoodNumberForSatisfaction = 5;
              GameSpeed = 0.8f;
              MaxPatience = 1f;
              SatisfactionDecreaseSpeed = 1f;
              handSetLevel = true;
              break;
            #endregion
            #region Level3
            case 3:

              Objectives = new Objective[] { Objective.CompleteLevel, Objective.NoLosingHearts, Objective.NoTrashCans };
              ObjectiveRequirements = new int[] { 25, 0, 0 };

              AvailableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green };
              MinMonstersNumber = 4;
              MaxMonstersNumber = 5;
              FoodNumberForSatisfaction = 2;
              GameSpeed = 0.95f;
              MaxPatience = 1f;
              SatisfactionDecreaseSpeed = 1f;
              handSetLevel = true;
              break;
            #endregion
            #region Level4
            case 4:

              // FeedOneByOne first appears among the hand-set levels here, still with a target of
              // 0.
              Objectives = new Objective[] { Objective.CompleteLevel, Objective.NoLosingHearts, Objective.FeedOneByOne };
              ObjectiveRequirements = new int[] { 13, 0, 0 };

              AvailableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Orange };
              MinMonstersNumber = 2;
              MaxMonstersNumber = 4;
              FoodNumberForSatisfaction = 4;
              GameSpeed = 0.85f;
              MaxPatience = 1f;
              SatisfactionDecreaseSpeed = 1f;
              handSetLevel = true;
              break;
            #endregion
            #region Level5
            case 5:

              Objectives = new Objective[] { Objective.CompleteLevel, Objective.NoLosingHearts, Objective.NoWrongFood };
              ObjectiveRequirements = new int[] { 18, 0, 0 };

              AvailableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Orange, MonsterColors.Colors.Green };
              MinMonstersNumber = 3;
              MaxMonstersNumber = 5;
              FoodNumberForSatisfaction = 3;
              GameSpeed = 0.85f;
              MaxPatience = 1f;
              SatisfactionDecreaseSpeed = 1f;
              handSetLevel = true;
              break;
            #endregion
            #region Level6
            case 6:

              Objectives = new Objective[] { Objective.CompleteLevel, Objective.NoLosingHearts, Objective.NoTrashCans };
              ObjectiveRequirements = new int[] { 11, 0, 0 };

              AvailableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Green, MonsterColors.Colors.Yellow };
              MinMonstersNumber = 2;
              MaxMonstersNumber = 4;
              FoodNumberForSatisfaction = 6;
              GameSpeed = 0.9f;
              MaxPatience = 1f;
              SatisfactionDecreaseSpeed = 1f;
              handSetLevel = true;
              break;
            #endregion
            #region Level7
            case 7:

              Objectives = new Objective[] { Objective.CompleteLevel, Objective.NoLosingHearts, Objective.NoWrongFood };
              ObjectiveRequirements = new int[] { 22, 0, 0 };

              AvailableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Orange, MonsterColors.Colors.Green, MonsterColors.Colors.Yellow };
              MinMonstersNumber = 3;
              MaxMonstersNumber = 5;
              FoodNumberForSatisfaction = 3;
              GameSpeed = 0.9f;
              MaxPatience = 1f;
              SatisfactionDecreaseSpeed = 1f;
              handSetLevel = true;
              break;
            #endregion
            #region Level8
            case 8:

              Objectives = new Objective[] { Objective.CompleteLevel, Objective.NoLosingHearts, Objective.FeedWrongFood };
              // The third slot carries a count of 50 here, unlike the earlier hand-set levels.
              ObjectiveRequirements = new int[] { 20, 0, 50 };

              AvailableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Orange, MonsterColors.Colors.Green, MonsterColors.Colors.Yellow };
              MinMonstersNumber = 4;
              MaxMonstersNumber = 5;
              FoodNumberForSatisfaction = 4;
              GameSpeed = 0.9f;
              MaxPatience = 1f;
              SatisfactionDecreaseSpeed = 1f;
              handSetLevel = true;
              break;
            #endregion
            #region Level9
            case 9:

              Objectives = new Objective[] { Objective.CompleteLevel, Objective.TimeAttack, Objective.NoTrashCans };
              // TimeAttack takes the second slot with a target of 90, while the third slot stays
              // at 0.
              ObjectiveRequirements = new int[] { 30, 90, 0 };

              AvailableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green };
              MinMonstersNumber = 3;
              MaxMonstersNumber = 5;
              FoodNumberForSatisfaction = 3;
              GameSpeed = 0.9f;
              MaxPatience = 1f;
              SatisfactionDecreaseSpeed = 1f;
              handSetLevel = true;
              break;
            #endregion
            #region Level10
            case 10:

              Objectives = new Objective[] { Objective.CompleteLevel, Objective.Overfeed, Objective.NoSingleFood };
              // Overfeed is the second objective with a target of 40, and NoSingleFood has none.
              ObjectiveRequirements = new int[] { 12, 40, 0 };

              AvailableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow };
              MinMonstersNumber = 2;
              MaxMonstersNumber = 4;
              FoodNumberForSatisfaction = 7;
              GameSpeed = 0.95f;
              MaxPatience = 1f;
              SatisfactionDecreaseSpeed = 1f;
              handSetLevel = true;
              break;
            #endregion
            #region Level11
            case 11:

              Objectives = new Objective[] { Objective.CompleteLevel, Objective.FeedWrongFood, Objective.OneFoodPerTrashCan };
              // Here the counted objective, FeedWrongFood with 80, sits in the second slot.
              ObjectiveRequirements = new int[] { 40, 80, 0 };

              AvailableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Orange, MonsterColors.Colors.Green, MonsterColors.Colors.Yellow };
              MinMonstersNumber = 3;
              MaxMonstersNumber = 5;
              FoodNumberForSatisfaction = 4;
              GameSpeed = 0.9f;
              MaxPatience = 1f;
              SatisfactionDecreaseSpeed = 1f;
              handSetLevel = true;
              break;
              #endregion
          }
          break;
      }
      // Any world and level pair without a hand-set entry, including worlds above 0, is derived
      // here. A level number above 11 matches no level switch, so it keeps the default objectives
      // and a levelFactor of 1.
      if (handSetLevel == false)
      {
        // These defaults stay in place for levels the level switch below doesn't match.
        // NoLosingHearts also stays as the second objective for levels 0 to 8.
        Objective mainObjective = Objective.CompleteLevel;
        Objective secondObjective = Objective.NoLosingHearts;
        Objective thirdObjective = Objective.NoWrongFood;

        int firstObjReq = 0;
        int secondObjReq = 0;
        int thirdObjReq = 0;

        // A one-element array holding the enum's default value. It survives only if no color case
        // matches, which happens when the index is negative because C# % keeps the dividend's
        // sign.
        MonsterColors.Colors[] availableMonsterColors = new MonsterColors.Colors[1];

        int minMonsterNum = 1;
        int maxMonsterNum = 1;
        int foodNumberForSatisfaction = 1;
        float gameSpeed = 1f;
        float maxPatience = 1f;
        float satisfactionDecreaseSpeed = 1f;

        // firstObjReq is always recomputed further down. Food count 11 maps to foodFactor 0, and
        // the 4 to 5 monster range survives only if no table case matches.
        firstObjReq = 99;
        foodNumberForSatisfaction = 11;
        minMonsterNum = 4;
        maxMonsterNum = 5;
        //Config levels
        Objective plainObjective1;
        Objective plainObjective2;
        Objective rotatingObjective1;
        Objective rotatingObjective2;
        Objective rotatingObjective3;
        Objective rotatingObjective4;
        Objective rotatingObjective5;
        Objective lateSecondObjective1;
        Objective lateSecondObjective2;
        Objective lateSecondObjective3;
        Objective lateThirdObjective1;
        Objective lateThirdObjective2;
        Objective lateThirdObjective3;
        // Odd and even worlds swap the two plain objectives. Levels 0 and 3 take plainObjective1,
        // and levels 1 and 6 take plainObjective2.
        if (worldNumber % 2 == 0)
        {
          plainObjective1 = Objective.NoWrongFood;
          plainObjective2 = Objective.NoTrashCans;
        }
        else
        {
          plainObjective1 = Objective.NoTrashCans;
          plainObjective2 = Objective.NoWrongFood;
        }
        // Each case orders the same five objectives, chosen by world % 5. Levels 2, 4, 5, 7 and 8
        // take rotatingObjective1 to 5 in that order; a remainder of 4, or a negative one, lands
        // in default.
        switch (worldNumber % 5)
        {
          case 0:
            rotatingObjective1 = Objective.FeedOneByOne;
            rotatingObjective2 = Objective.TimeAttack;
            rotatingObjective3 = Objective.OneWrongFoodPerMonster;
            rotatingObjective4 = Objective.OneFoodPerTrashCan;
            rotatingObjective5 = Objective.NoSingleFood;
            break;
          case 1:
            rotatingObjective1 = Objective.NoSingleFood;
            rotatingObjective2 = Objective.FeedOneByOne;
            rotatingObjective3 = Objective.OneWrongFoodPerMonster;
            rotatingObjective4 = Objective.OneFoodPerTrashCan;
            rotatingObjective5 = Objective.TimeAttack;
            break;
          case 2:
            rotatingObjective1 = Objective.NoSingleFood;
            rotatingObjective2 = Objective.OneFoodPerTrashCan;
            rotatingObjective3 = Objective.TimeAttack;
            rotatingObjective4 = Objective.FeedOneByOne;
            rotatingObjective5 = Objective.OneWrongFoodPerMonster;
            break;
          case 3:
            rotatingObjective1 = Objective.OneFoodPerTrashCan;
            rotatingObjective2 = Objective.FeedOneByOne;
            rotatingObjective3 = Objective.NoSingleFood;
            rotatingObjective4 = Objective.OneWrongFoodPerMonster;
            rotatingObjective5 = Objective.TimeAttack;
            break;
          default:
            rotatingObjective1 = Objective.TimeAttack;
            rotatingObjective2 = Objective.NoSingleFood;
            rotatingObjective3 = Objective.OneWrongFoodPerMonster;
            rotatingObjective4 = Objective.FeedOneByOne;
            rotatingObjective5 = Objective.OneFoodPerTrashCan;
            break;
        }
        // Chosen by world % 10 for levels 9, 10 and 11. These levels also replace the second
        // objective. Every case sets lateSecondObjective3 to TimeAttack, so level 11 is a
        // TimeAttack level in every derived world.
        switch (worldNumber % 10)
        {
          case 0:
            lateSecondObjective1 = Objective.Overfeed;
            lateSecondObjective2 = Objective.FeedWrongFood;
            lateSecondObjective3 = Objective.TimeAttack;
            lateThirdObjective1 = Objective.OneFoodPerTrashCan;
            lateThirdObjective2 = Objective.OneWrongFoodPerMonster;
            lateThirdObjective3 = Objective.NoSingleFood;
            break;
          case 1:
            lateSecondObjective1 = Objective.FeedWrongFood;
            lateSecondObjective2 = Objective.ThrowInTrashCans;
            lateSecondObjective3 = Objective.TimeAttack;
            lateThirdObjective1 = Objective.NoSingleFood;
            lateThirdObjective2 = Objective.FeedOneByOne;
            lateThirdObjective3 = Objective.OneWrongFoodPerMonster;
            break;
          case 2:
            lateSecondObjective1 = Objective.FeedWrongFood;
            lateSecondObjective2 = Objective.ThrowInTrashCans;
            lateSecondObjective3 = Objective.TimeAttack;
            lateThirdObjective1 = Objective.NoTrashCans;
            lateThirdObjective2 = Objective.NoWrongFood;
            lateThirdObjective3 = Objective.OneFoodPerTrashCan;
            break;
          case 3:
            lateSecondObjective1 = Objective.FeedWrongFood;
            lateSecondObjective2 = Objective.Overfeed;
            lateSecondObjective3 = Objective.TimeAttack;
            lateThirdObjective1 = Objective.OneWrongFoodPerMonster;
            lateThirdObjective2 = Objective.NoSingleFood;
            lateThirdObjective3 = Objective.FeedOneByOne;
            break;
          case 4:
            lateSecondObjective1 = Objective.ThrowInTrashCans;
            lateSecondObjective2 = Objective.FeedWrongFood;
            lateSecondObjective3 = Objective.TimeAttack;
            lateThirdObjective1 = Objective.FeedOneByOne;
            lateThirdObjective2 = Objective.NoSingleFood;
            lateThirdObjective3 = Objective.NoTrashCans;
            break;
          case 5:
            lateSecondObjective1 = Objective.Overfeed;
            lateSecondObjective2 = Objective.FeedWrongFood;
            lateSecondObjective3 = Objective.TimeAttack;
            lateThirdObjective1 = Objective.OneWrongFoodPerMonster;
            lateThirdObjective2 = Objective.OneFoodPerTrashCan;
            lateThirdObjective3 = Objective.NoWrongFood;
            break;
          case 6:
            lateSecondObjective1 = Objective.FeedWrongFood;
            lateSecondObjective2 = Objective.ThrowInTrashCans;
            lateSecondObjective3 = Objective.TimeAttack;
            lateThirdObjective1 = Objective.NoTrashCans;
            lateThirdObjective2 = Objective.NoWrongFood;
            lateThirdObjective3 = Objective.NoSingleFood;
            break;
          case 7:
            lateSecondObjective1 = Objective.FeedWrongFood;
            lateSecondObjective2 = Objective.ThrowInTrashCans;
            lateSecondObjective3 = Objective.TimeAttack;
            lateThirdObjective1 = Objective.FeedOneByOne;
            lateThirdObjective2 = Objective.OneFoodPerTrashCan;
            lateThirdObjective3 = Objective.OneWrongFoodPerMonster;
            break;
          case 8:
            lateSecondObjective1 = Objective.FeedWrongFood;
            lateSecondObjective2 = Objective.Overfeed;
            lateSecondObjective3 = Objective.TimeAttack;
            lateThirdObjective1 = Objective.NoSingleFood;
            lateThirdObjective2 = Objective.OneFoodPerTrashCan;
            lateThirdObjective3 = Objective.FeedOneByOne;
            break;
          default:
            lateSecondObjective1 = Objective.ThrowInTrashCans;
            lateSecondObjective2 = Objective.FeedWrongFood;
            lateSecondObjective3 = Objective.TimeAttack;
            lateThirdObjective1 = Objective.FeedOneByOne;
            lateThirdObjective2 = Objective.NoTrashCans;
            lateThirdObjective3 = Objective.NoWrongFood;
            break;
        }
        // Levels 0 to 8 only swap the third objective, and levels 9 to 11 swap both. Any other
        // level number keeps NoLosingHearts and NoWrongFood.
        switch(levelNumber)
        {
          case 0:
            thirdObjective = plainObjective1;
            break;
          case 1:
            thirdObjective = plainObjective2;
            break;
          case 2:
            thirdObjective = rotatingObjective1;
            break;
          case 3:
            thirdObjective = plainObjective1;
            break;
          case 4:
            thirdObjective = rotatingObjective2;
            break;
          case 5:
            thirdObjective = rotatingObjective3;
            break;
          case 6:
            thirdObjective = plainObjective2;
            break;
          case 7:
            thirdObjective = rotatingObjective4;
            break;
          case 8:
            thirdObjective = rotatingObjective5;
            break;
          case 9:
            secondObjective = lateSecondObjective1;
            thirdObjective = lateThirdObjective1;
            break;
          case 10:
            secondObjective = lateSecondObjective2;
            thirdObjective = lateThirdObjective2;
            break;
          case 11:
            secondObjective = lateSecondObjective3;
            thirdObjective = lateThirdObjective3;
            break;
        }

        // Levels 0 to 8 advance the index nine steps per world, so consecutive worlds continue the
        // 24-entry cycle and world 1 level 0 is index 0. Example: world 2, level 3 gives 9 + 3 =
        // 12, which selects Pink and Yellow.
        if (levelNumber < 9)
          switch (((worldNumber - 1) * 9 + levelNumber) % 24)
          {
            #region monstercolors
            case 0:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green }; //1
              break;
            case 1:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //2
              break;
            case 2:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green, MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //3
              break;
            case 3:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green, MonsterColors.Colors.Yellow }; //4
              break;
            case 4:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Green, MonsterColors.Colors.Orange }; //5
              break;
            case 5:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green, MonsterColors.Colors.Yellow }; //6
              break;
            case 6:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green, MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //7
              break;
            case 7:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Green, MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //8
              break;
            case 8:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Orange }; //9
              break;
            case 9:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //10
              break;
            case 10:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green, MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //11
              break;
            case 11:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green, MonsterColors.Colors.Orange }; //12
              break;
            case 12:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Yellow }; //13
              break;
            case 13:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green, MonsterColors.Colors.Yellow }; //14
              break;
            case 14:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green, MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //15
              break;
            case 15:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Green, MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //16
              break;
            case 16:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //17
              break;
            case 17:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //18
              break;
            case 18:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green, MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //19
              break;
            case 19:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green, MonsterColors.Colors.Orange }; //20
              break;
            case 20:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Green, MonsterColors.Colors.Yellow }; //21
              break;
            case 21:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green, MonsterColors.Colors.Yellow }; //22
              break;
            case 22:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green, MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //23
              break;
            case 23:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Green, MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //24
              break;
            #endregion
          }
        else
          switch (((worldNumber - 1) * 3 + (levelNumber - 9)) % 24)
          {
            #region monstercolors
            case 0:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green }; //1
              break;
            case 1:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //2
              break;
            case 2:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green, MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //3
              break;
            case 3:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green, MonsterColors.Colors.Yellow }; //4
              break;
            case 4:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Green, MonsterColors.Colors.Orange }; //5
              break;
            case 5:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green, MonsterColors.Colors.Yellow }; //6
              break;
            case 6:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green, MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //7
              break;
            case 7:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Green, MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //8
              break;
            case 8:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Orange }; //9
              break;
            case 9:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //10
              break;
            case 10:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green, MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //11
              break;
            case 11:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green, MonsterColors.Colors.Orange }; //12
              break;
            case 12:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Yellow }; //13
              break;
            case 13:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green, MonsterColors.Colors.Yellow }; //14
              break;
            case 14:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green, MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //15
              break;
            case 15:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Green, MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //16
              break;
            case 16:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //17
              break;
            case 17:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //18
              break;
            case 18:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green, MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //19
              break;
            case 19:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green, MonsterColors.Colors.Orange }; //20
              break;
            case 20:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Green, MonsterColors.Colors.Yellow }; //21
              break;
            case 21:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green, MonsterColors.Colors.Yellow }; //22
              break;
            case 22:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Pink, MonsterColors.Colors.Green, MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //23
              break;
            case 23:
              availableMonsterColors = new MonsterColors.Colors[] { MonsterColors.Colors.Green, MonsterColors.Colors.Orange, MonsterColors.Colors.Yellow }; //24
              break;
              #endregion
          }
        // levelFactor scales the main target per level and ends at 1 on level 11. Level 3 drops
        // back to 0.30 after level 2's 0.45.
        float levelFactor = 1f;
        // Only the main target uses levelFactor. The secondary targets follow from it through
        // firstObjReq.
        switch (levelNumber)
        {
          case 0:
            levelFactor = 0.2f;
            break;
          case 1:
            levelFactor = 0.3f;
            break;
          case 2:
            levelFactor = 0.45f;
            break;
          case 3:
            levelFactor = 0.30f;
            break;
          case 4:
            levelFactor = 0.45f;
            break;
          case 5:
            levelFactor = 0.50f;
            break;
          case 6:
            levelFactor = 0.7f;
            break;
          case 7:
            levelFactor = 0.5f;
            break;
          case 8:
            levelFactor = 0.8f;
            break;
          case 9:
            levelFactor = 0.5f;
            break;
          case 10:
            levelFactor = 0.8f;
            break;
          case 11:
            levelFactor = 1f;
            break;
        }
        // A seven-step cycle over the same index. Levels 0 to 8 draw from 2 to 6. Example: world
        // 3, level 8 gives 18 + 8 = 26, and 26 % 7 = 5 selects 3.
        if (levelNumber < 9)
          switch (((worldNumber - 1) * 9 + levelNumber) % 7)
          {
            case 0:
              foodNumberForSatisfaction = 4;
              break;
            case 1:
              foodNumberForSatisfaction = 3;
              break;
            case 2:
              foodNumberForSatisfaction = 5;
              break;
            case 3:
              foodNumberForSatisfaction = 4;
              break;
            case 4:
              foodNumberForSatisfaction = 2;
              break;
            case 5:
              foodNumberForSatisfaction = 3;
              break;
            case 6:
              foodNumberForSatisfaction = 6;
              break;
          }
        else
          switch (((worldNumber - 1) * 3 + (levelNumber - 9)) % 7)
          {
            case 0:
              foodNumberForSatisfaction = 3;
              break;
            case 1:
              foodNumberForSatisfaction = 4;
              break;
            case 2:
              foodNumberForSatisfaction = 7;
              break;
            case 3:
              foodNumberForSatisfaction = 6;
              break;
            case 4:
              foodNumberForSatisfaction = 5;
              break;
            case 5:
              foodNumberForSatisfaction = 4;
              break;
            case 6:
              foodNumberForSatisfaction = 2;
              break;
          }

        // Example: world 1, level 0 starts at 0.95 + 0.05 = 1.0. Its 4 food add nothing, and its
        // two colors add 0.05, for 1.05.
        gameSpeed = 0.95f + worldNumber * 0.05f;
        if (foodNumberForSatisfaction <= 2)
        {
          gameSpeed += 0.05f;
        }
        // The two bonuses stack: 2 food and 2 colors add 0.1 in total. The one-color branch also
        // matches the one-element fallback array.
        if (availableMonsterColors.Length == 2)
        {
          gameSpeed += 0.05f;
        }
        else if (availableMonsterColors.Length <= 1)
        {
          gameSpeed += 0.1f;
        }
        // The base formula alone reaches 1.55 at world 12, so from there on every derived level is
        // held at 1.5.
        if (gameSpeed > 1.5f)
          gameSpeed = 1.5f;

        // Both ends of the main-target range rise with the world. World 1 spans 10 to 60, and
        // world 3 spans 14 to 74.
        int firstObjReqBegin = 10 + (worldNumber - 1) * 2;
        int firstObjReqEnd = 60 + (worldNumber - 1) * 7;
        float foodFactor = 0f;
        // More food per monster takes a smaller share of the range. Fallback 11, and any count
        // outside 2 to 10, give 0, which leaves the target at firstObjReqBegin.
        switch (foodNumberForSatisfaction)
        {
          case 2:
            foodFactor = 1f;
            break;
          case 3:
            foodFactor = 0.7f;
            break;
          case 4:
            foodFactor = 0.4f;
            break;
          case 5:
            foodFactor = 0.3f;
            break;
          case 6:
            foodFactor = 0.25f;
            break;
          case 7:
            foodFactor = 0.2f;
            break;
          case 8:
            foodFactor = 0.15f;
            break;
          case 9:
            foodFactor = 0.1f;
            break;
          case 10:
            foodFactor = 0.05f;
            break;
          default:
            foodFactor = 0f;
            break;
        }
        // The main target goes from the world's start value toward its end value, scaled by the
        // food factor and the level factor. Example: world 1, level 0 has index 0, so it needs 4
        // food (foodFactor 0.4) and levelFactor is 0.2. That gives
        // 10 + RoundToInt(50 * 0.4 * 0.2) = 14.
        firstObjReq = firstObjReqBegin + Mathf.RoundToInt((firstObjReqEnd - firstObjReqBegin) * foodFactor * levelFactor);
        // From world 46 firstObjReqBegin alone is 100, so the cap then decides the target for
        // every level.
        if (firstObjReq > 99) firstObjReq = 99;
        float worldPatienceFactor = 1f;
        // Each world past 2 takes off 0.075, so world 3 gives 0.925. From world 16 the factor
        // turns negative, and only the floor below keeps maxPatience positive.
        if (worldNumber > 2) worldPatienceFactor = 1f - 0.075f * (worldNumber - 2);
        float levelPatienceFactor = 1f;
        // A six-step cycle over the same index. One step in six gives 1.2, another gives 1.1, and
        // the rest give 1.
        if (levelNumber < 9)
          switch (((worldNumber - 1) * 9 + levelNumber) % 6)
          {
            case 0:
              levelPatienceFactor = 1f;
              break;
            case 1:
              levelPatienceFactor = 1.2f;
              break;
            case 2:
              levelPatienceFactor = 1f;
              break;
            case 3:
              levelPatienceFactor = 1f;
              break;
            case 4:
              levelPatienceFactor = 1.1f;
              break;
            case 5:
              levelPatienceFactor = 1f;
              break;
          }
        else
          switch (((worldNumber - 1) * 3 + (levelNumber - 9)) % 6)
          {
            case 0:
              levelPatienceFactor = 1f;
              break;
            case 1:
              levelPatienceFactor = 1.2f;
              break;
            case 2:
              levelPatienceFactor = 1f;
              break;
            case 3:
              levelPatienceFactor = 1f;
              break;
            case 4:
              levelPatienceFactor = 1.1f;
              break;
            case 5:
              levelPatienceFactor = 1f;
              break;
          }
        // levelPatienceFactor lifts some levels by 10% or 20%. Example: world 5 with
        // levelPatienceFactor 1.2 gives 0.93.
        maxPatience = levelPatienceFactor * worldPatienceFactor;
        // The 0.25 floor is reached when worldPatienceFactor hits 0.25, at world 12 for a
        // levelPatienceFactor of 1.
        if (maxPatience < 0.25f) maxPatience = 0.25f;
        // Example: world 6 gives 1 + 0.25 * 4 = 2. The cap of 6 is reached at world 22.
        satisfactionDecreaseSpeed = worldNumber > 2 ? 1f + 0.25f * (worldNumber - 2) : 1f;
        if (satisfactionDecreaseSpeed > 6f)
          satisfactionDecreaseSpeed = 6f;

        // An eight-step cycle for levels 0 to 8 and a four-step cycle for later levels. Every case
        // keeps the minimum below the maximum.
        if (levelNumber < 9)
          switch (((worldNumber - 1) * 9 + levelNumber) % 8)
          {
            case 0:
              minMonsterNum = 3;
              maxMonsterNum = 4;
              break;
            case 1:
              minMonsterNum = 3;
              maxMonsterNum = 5;
              break;
            case 2:
              minMonsterNum = 3;
              maxMonsterNum = 4;
              break;
            case 3:
              minMonsterNum = 4;
              maxMonsterNum = 5;
              break;
            case 4:
              minMonsterNum = 3;
              maxMonsterNum = 5;
              break;
            case 5:
              minMonsterNum = 3;
              maxMonsterNum = 5;
              break;
            case 6:
              minMonsterNum = 3;
              maxMonsterNum = 4;
              break;
            case 7:
              minMonsterNum = 3;
              maxMonsterNum = 5;
              break;
          }
        else
          switch (((worldNumber - 1) * 3 + (levelNumber - 9)) % 4)
          {
            case 0:
              minMonsterNum = 3;
              maxMonsterNum = 4;
              break;
            case 1:
              minMonsterNum = 4;
              maxMonsterNum = 5;
              break;
            case 2:
              minMonsterNum = 3;
              maxMonsterNum = 4;
              break;
            case 3:
              minMonsterNum = 3;
              maxMonsterNum = 5;
              break;
          }

        // k = 1 fills the second slot and k = 2 the third, by the same rules. Any objective not
        // tested below, such as NoLosingHearts, gets a target of 0.
        for (int k = 1; k < 3; k++)
        {
          Objective current = (k == 1) ? secondObjective : thirdObjective;
          int requirement = 0;
          if (current == Objective.TimeAttack)
          {
            // Scales the main target by the feeds beyond the first, truncates, then multiplies by
            // 10, so the target is a multiple of 10. Example: world 2, level 11 has firstObjReq 34
            // and 4 food, so (int)(0.125 * 34 * 3) = 12, and the target is 120.
            requirement = (int)(0.125f * firstObjReq * (foodNumberForSatisfaction - 1));
            requirement = requirement * 10;
          }
          else if (current == Objective.ThrowInTrashCans)
          {
            // The other three counted objectives use 0.2 instead of 0.125, so their targets run
            // higher for the same inputs. With one food per monster the target would be 0.
            requirement = (int)(0.2f * firstObjReq * (foodNumberForSatisfaction - 1));
            requirement = requirement * 10;
          }
          else if (current == Objective.FeedWrongFood)
          {
            requirement = (int)(0.2f * firstObjReq * (foodNumberForSatisfaction - 1));
            requirement = requirement * 10;
          }
          else if (current == Objective.Overfeed)
          {
            requirement = (int)(0.2f * firstObjReq * (foodNumberForSatisfaction - 1));
            requirement = requirement * 10;
          }
          if (k == 1)
            secondObjReq = requirement;
          else
            thirdObjReq = requirement;
        }

        // Each slot of ObjectiveRequirements lines up with the same slot here: the main target
        // first, then the two secondary targets.
        Objectives = new Objective[] { mainObjective, secondObjective, thirdObjective };
        ObjectiveRequirements = new int[] { firstObjReq, secondObjReq, thirdObjReq };

        AvailableMonsterColors = availableMonsterColors;
        MinMonstersNumber = minMonsterNum;
        MaxMonstersNumber = maxMonsterNum;
        FoodNumberForSatisfaction = foodNumberForSatisfaction;
        GameSpeed = gameSpeed;
        MaxPatience = maxPatience;
        SatisfactionDecreaseSpeed = satisfactionDecreaseSpeed;
      }
      // This runs after both paths, so hand-set levels and the tutorial get their cooldown from
      // the same rule.
      SpawnCooldown = 1f;

      // Only counts above 3 food lengthen the cooldown. The 4f divisor keeps the color share
      // fractional, where integer division would give 0 for two or three colors. Example: 4 food
      // and 2 colors give 1 + 0.4 * 1 * 0.5 = 1.2.
      if (FoodNumberForSatisfaction > 3) SpawnCooldown = 1f + 0.4f * (FoodNumberForSatisfaction - 3) * (AvailableMonsterColors.Length / 4f);
    }

    /// <summary>
    /// Takes every value as given, with no derivation and no checks. The arrays are stored by
    /// reference, so later changes to the caller's arrays show through in this instance.
    /// </summary>
    public LevelFeatures(long[] objectiveReward, Objective[] objective, int[] requirements, MonsterColors.Colors[] availableMonsterColors, int minMonsterNumber, int maxMonsterNumber, int foodNumberForSatisfaction, float gameSpeed, float maxPatience, float satisfactionDecreaseSpeed, float spawnCooldown)
    {
      ObjectiveRewards = objectiveReward;

      Objectives = objective;
      ObjectiveRequirements = requirements;

      AvailableMonsterColors = availableMonsterColors;
      MinMonstersNumber = minMonsterNumber;
      MaxMonstersNumber = maxMonsterNumber;
      FoodNumberForSatisfaction = foodNumberForSatisfaction;
      GameSpeed = gameSpeed;
      MaxPatience = maxPatience;
      SatisfactionDecreaseSpeed = satisfactionDecreaseSpeed;
      SpawnCooldown = spawnCooldown;
    }

    /// <summary>
    /// Formats signed seconds as minutes and two-digit seconds, rounding up to whole seconds.
    /// Example: 75.2 rounds up to 76 and gives 1:16, while -75.2 rounds up to -75 and gives -1:15.
    /// </summary>
    public static string SecondsToTimerFormat(float seconds)
    {
      // The clamp keeps a negative time from showing more than -9:59. Positive values have no
      // limit.
      if (seconds < -599) seconds = -599;

      // Rounding happens before the absolute value, and the sign is taken from the original input.
      // A value between -1 and 0 therefore rounds to 0 but still prints as -0:00.
      int wholeSeconds = Mathf.Abs(Mathf.CeilToInt(seconds));
      // Minutes are neither padded nor capped, so 605 seconds print as 10:05.
      int minutes = wholeSeconds / 60;
      wholeSeconds = wholeSeconds % 60;
      string minStr = minutes.ToString();
      // Seconds below 10 get a leading zero, so 65 prints as 1:05.
      string secStr = wholeSeconds >= 10 ? wholeSeconds.ToString() : "0" + wholeSeconds;
      return (seconds < 0 ? "-" : String.Empty) + minStr + ":" + secStr;
    }
  }
}
