/*
 * Keeps the level's coins, hearts and treasures as static counters, and the player's gold and free
 * revives on Main.PlayerState, applying each change with clamping and side effects. Coin changes
 * play a sound, add achievement progress and cap at the first objective requirement. They then
 * refresh the coin GUI and can mark CompleteLevel objectives ready, finish the level and advance
 * the tutorial. Heart losses fail no-losing-hearts objectives and at zero either refill the
 * tutorial or open the defeat window. Gold saturates on overflow, and gold and free revives floor
 * at zero, optionally refreshing GUI and saving.
 */
using Assets.Scripts;
using System;

namespace Assets.Scripts
{
    /// <summary>
    /// Класс для ресурсов и связанных с ними функций
    /// </summary>
    class GameResources
    {
        /// <summary>
        /// Максимальное количество сердец
        /// </summary>
        const int MaxHearts = 99999;

        /// <summary>
        /// Максимальное количество сокровищ
        /// </summary>
        const int MaxTreasures = 999999999;

        /// <summary>
        /// Количество монет
        /// </summary>
        public static int Coins;

        /// <summary>
        /// Количество сердец
        /// </summary>
        public static int Hearts;

        /// <summary>
        /// Количество сокровищ
        /// </summary>
        public static int Treasures;


        /// <summary>
        /// Изменить количество монет
        /// </summary>
        /// <param name="change">Изменение количества монет</param>
        public static void ChangeCoins(int change)
        {
            // A zero change returns at once, so it plays no sound and adds no achievement
            // progress.
            if (change != 0)
            {
                Sounds.PlaySound(Sounds.Library.EffectAddCoins, Sounds.SoundPriority.Important);//sound
                // The sound and achievement progress use the full requested change, before the cap
                // below can trim it.
                Achievements.AddProgress(change, false, true, Achievements.AchievementType.CollectCoins1000, Achievements.AchievementType.CollectCoins1500);

                Coins += change;
                if (Gameplay.CurrentGuiAnimationType != Gameplay.GuiAnimationType.DefeatWindowAppear)
                {
                    // Coins are capped at the first objective requirement; with a requirement of
                    // 50, 45 coins plus 10 gives 55, stored as 50.
                    if (Coins > Level.Features.ObjectiveRequirements[0]) Coins = Level.Features.ObjectiveRequirements[0];
                }
                else
                {
                    // While the defeat window appears, the cap is one below the requirement, so
                    // the completion check below cannot pass for entry 0; with 50, 48 plus 5
                    // becomes 49.
                    if (Coins > Level.Features.ObjectiveRequirements[0] - 1) Coins = Level.Features.ObjectiveRequirements[0] - 1;
                }

                // The GUI is refreshed after clamping, so the display shows the capped value.
                Gameplay.RefreshCoins();
                Gameplay.StartCoinsTextAnimation();

                // While the victory window appears, the objective check is skipped, so completion
                // is not triggered a second time.
                if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.VictoryWindowAppear) { }
                else
                {
                    // The flag gathers matches across the whole loop, so the level is completed
                    // once after it.
                    var completeLevelAfterChanging = false;
                    // The same index is used for ObjectiveStates, Features.Objectives and
                    // ObjectiveRequirements, so the latter two must be at least as long as
                    // ObjectiveStates.
                    for (var i = 0; i < Level.ObjectiveStates.Length; i++)
                    {
                        if (Level.Features.Objectives[i] == LevelFeatures.Objective.CompleteLevel && Coins >= Level.Features.ObjectiveRequirements[i])
                        {
                            // Only an Uncompleted objective moves to ReadyToComplete; any other
                            // state is left unchanged, but the level still completes.
                            if (Level.ObjectiveStates[i] == ObjectivesProgress.ObjectiveState.Uncompleted) Level.ObjectiveStates[i] = ObjectivesProgress.ObjectiveState.ReadyToComplete;
                            completeLevelAfterChanging = true;

                            if (Level.CurrentLevelIsTutorial())
                            {
                                if (Tutorial.CurrentTutorialStep == Tutorial.TutorialSteps.FeedDifferentColors)
                                {
                                    // Setting GetCoins first makes the tutorial pass through that
                                    // step before CompleteTutorial.
                                    Tutorial.SetTutorialStep(Tutorial.TutorialSteps.GetCoins);
                                    Tutorial.SetTutorialStep(Tutorial.TutorialSteps.CompleteTutorial);
                                }
                                else if (Tutorial.CurrentTutorialStep == Tutorial.TutorialSteps.GetCoins)
                                {
                                    Tutorial.SetTutorialStep(Tutorial.TutorialSteps.CompleteTutorial);
                                }
                            }
                        }
                    }
                    // This runs once even if several CompleteLevel objectives matched.
                    if (completeLevelAfterChanging) Level.CompleteLevel();
                }
            }
        }
        /// <summary>
        /// Изменить количество сердец
        /// </summary>
        /// <param name="change">Изменение количества сердец</param>
        public static void ChangeHearts(int change)
        {
            if (change != 0)
            {
                // Gains are always applied; losses are ignored while the defeat or victory window
                // appears.
                if (change >= 0 || (change < 0 && Gameplay.CurrentGuiAnimationType != Gameplay.GuiAnimationType.DefeatWindowAppear && Gameplay.CurrentGuiAnimationType != Gameplay.GuiAnimationType.VictoryWindowAppear))
                {
                    // Any loss fails NoLosingHearts objectives before the subtraction.
                    if (change < 0) ObjectivesProgress.FailObjectivesOfType(LevelFeatures.Objective.NoLosingHearts);

                    Hearts += change;
                    Gameplay.StartHeartsTextAnimation();

                    if (Hearts > MaxHearts)
                    {
                        // Hearts are capped at MaxHearts.
                        Hearts = MaxHearts;
                    }
                    else if (Hearts <= 0)
                    {
                        // In the tutorial, hearts at or below zero stay as they are, and
                        // Tutorial.RefreshHearts is called instead of ending the level.
                        if(Level.CurrentLevelIsTutorial())
                        {
                            Tutorial.RefreshHearts();
                        }
                        else
                        {
                            // Outside the tutorial the count floors at zero and defeat starts; 2
                            // hearts with a change of -5 gives -3, stored as 0.
                            Hearts = 0;
                            Gameplay.StartGuiAnimation(Gameplay.GuiAnimationType.DefeatWindowAppear);
                        }
                    }

                    // The hearts GUI is refreshed after all clamping and the defeat check.
                    Gameplay.RefreshHearts();
                }
            }
        }
        /// <summary>
        /// Изменить количество сокровищ
        /// </summary>
        /// <param name="change">Изменение количества сокровищ</param>
        public static void ChangeTreasures(int change)
        {
            if (change != 0)
            {
                // The sound plays only on gains; losses subtract silently.
                if(change > 0)
                    Sounds.PlaySound(Sounds.Library.EffectAddTreasures, Sounds.SoundPriority.Important);//sound

                Treasures += change;

                // Treasures are capped at MaxTreasures; there is no lower floor here.
                if (Treasures > MaxTreasures)
                    Treasures = MaxTreasures;
            }
        }
        /// <summary>
        /// Изменить количество золота
        /// </summary>
        /// <param name="change">Изменение количества золота</param>
        /// <param name="saveProgress">Нужно ли сохранять прогресс</param>
        /// <param name="updateGui">Обновлять GUI (экран)</param>
        public static void ChangeGold(Int64 change, bool saveProgress, bool updateGui = true)
        {
            try
            {
                // The checked addition throws OverflowException instead of wrapping past the Int64
                // range.
                Main.PlayerState.Gold = checked(Main.PlayerState.Gold + change);
            }
            catch (OverflowException)
            {
                // On overflow, gold is pinned at Int64.MaxValue.
                Main.PlayerState.Gold = Int64.MaxValue;
                DebugGame.LogWarning("Max gold is achieved! " + Int64.MaxValue);
            }
            // Spending more than is owned floors gold at zero; 100 gold with a change of -150
            // gives -50, stored as 0.
            if (Main.PlayerState.Gold < 0)
            {
                Main.PlayerState.Gold = 0;
                DebugGame.LogError("Player gold is less then 0. Maybe overflow caused by debug Gold adding");
            }

            // GUI refresh comes before the optional save, so the screen reflects the new gold even
            // when saving is skipped.
            if (updateGui)
            {
                GameGui.UpdateGoldGui(); //обновляем золото
                GameGui.UpdateAllNotEnoughGoldGui(); //обновляем гуи везде (обновляем кнопочки, напримнер, если потратили деньги на текщий уровень, а они должны быть недоступны)
                GameGui.RefreshVictoryUpgradesAdditionalIcon();
            }

            if (saveProgress)
                PlayerState.Save("gold changed");
        }

        /// <summary>
        /// Изменить количество свободных возрождений
        /// </summary>
        /// <param name="change">Изменение количества свободных возрождений</param>
        /// <param name="saveProgress">Нужно ли сохранять прогресс</param>
        /// <param name="updateGui">Обновлять GUI (экран)</param>
        public static void ChangeFreeRevives(int change, bool saveProgress, bool updateGui=true)
        {
            // The refresh flag is set before the change and whatever its value.
            if (updateGui)
                GameGui.ForceRefreshGuiForFreeRevives = true; //обновляем gui полностью даже если кнопки в поражении видны, но массив напоминаний - нет

            Main.PlayerState.FreeRevives = Main.PlayerState.FreeRevives + change;
            // A negative result is floored at zero; 1 revive with a change of -3 gives 0.
            if (Main.PlayerState.FreeRevives < 0)
            {
                Main.PlayerState.FreeRevives = 0;
            }

            // The save runs only after the floor, so a negative count is never stored.
            if (saveProgress)
                PlayerState.Save("free revives changed", true);
        }
    }
}
