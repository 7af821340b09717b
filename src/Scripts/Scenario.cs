/*
 * Plays a fixed, timed run of the game for a trailer recording. It is a single static coroutine
 * that writes player state directly, starts levels with hand-built features, loads preset item
 * queues, simulates taps and presses menu buttons found by transform path. The run repeats three
 * times, once for each screen size, and each pass plays four levels with upgrade, palette and skin
 * menu segments between them. Everything goes through shared statics on Main, GameGui, DebugGame
 * and Gameplay, and most segments reset the fields they rely on before they start. All pacing
 * comes from WaitForSeconds yields, so it follows Unity's scaled game time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;

using static Assets.Scripts.Localization.Locales;
using static Assets.Scripts.ColorPalettes;
using static Assets.Scripts.MonsterSkins;
using Assets.Scripts;
using UnityEngine.Purchasing;

namespace Scripts
{
    /// <summary>
    /// The class derives from MonoBehaviour but only holds a static coroutine. Any MonoBehaviour
    /// can therefore run it with StartCoroutine(Scenario.StartScenarioForTrailer()), and no
    /// Scenario component has to be in the scene.
    /// </summary>
    public  class Scenario : MonoBehaviour
    {
        /// <summary>
        /// A coroutine that advances one step per yield and changes global game state at every
        /// step. If a Transform.Find below returns null, the GetComponent call that follows it
        /// throws. An exception inside a coroutine ends that coroutine, so the rest of the scenario
        /// would stop at that point. After the last pass nothing set here is put back: cursor,
        /// sound, music, locale and player state keep the scenario's values.
        /// </summary>
        public  static IEnumerator StartScenarioForTrailer()
        {
            // The debug console and the custom cursor are hidden so neither shows in the
            // recording. The system cursor is used instead.
            // DebugConsole may be absent, so it is only closed and deactivated when present.
            // MouseCursor below has no such check and must exist.
            if (Main.DebugConsole != null)
            {
                DebugGame.ChangeDebugConsoleState(false);
                Main.DebugConsole.SetActive(false);
            }
            // Treasuries are spawned by hand later in this method (slot 5 in the second level,
            // slot 3 in the third). Automatic treasury spawning is turned off so that only these
            // scripted spawns happen.
            DebugGame.DisableAutoSpawningTreasuries = true;
            // Three cursor settings are made together. The debug flags are set first, then the
            // in-game cursor object is deactivated, and GameGui is asked to show the system
            // cursor.
            DebugGame.ShowSystemCursor = true;
            DebugGame.HideCursor = true;
            Main.MouseCursor.SetActive(false);
            GameGui.ShowSystemCursor();
            // The locale is set to English so that every on-screen text in the recording uses the
            // same language, whatever the player state held before.
            Main.PlayerState.Locale = Localization.Locales.en;
            // Each ChangeVolume call takes no arguments. It can only apply values already stored
            // in PlayerState, so the enabled flag and the volume must be assigned before the call.
            // Swapping the order would apply the old settings.
            Main.PlayerState.SoundsEnabled = true;
            Main.PlayerState.SoundsVolume = 1f;
            Sounds.ChangeVolume();
            // Music is switched off and its volume is set to zero. Only sound effects remain, such
            // as the button sound played next to the skin previews further down.
            Main.PlayerState.MusicEnabled = false;
            Main.PlayerState.MusicVolume = 0f;
            Music.ChangeVolume();
            // Sushi hints are turned off for the whole run. The tutorial flag, by contrast, is
            // reset on every pass inside the loop.
            Main.PlayerState.SushiHintsEnabled = false;

            // Each pass replays the same scenario at a different window size. Pass 0 is 1920x1080
            // and pass 1 is 1600x1200, both with the real safe area. Pass 2 is 1920x886 with a
            // custom safe area. Every pass re-applies its own screen settings, because pass 2
            // turns the custom safe area on and passes 0 and 1 must turn it off again.
            for (int resolutionNumber = 0; resolutionNumber < 3; resolutionNumber++)
            {
                if (resolutionNumber == 0)
                {
                    DebugGame.UseCustomScreenSafeArea = false;
                    // Screen.SetResolution does not change the size at once; the change takes
                    // effect once the current frame has finished. The 1.5 second wait after the
                    // first level starts is the first point where a frame is rendered at the new
                    // size.
                    Screen.SetResolution(1920, 1080, FullScreenMode.MaximizedWindow);
                }
                else if (resolutionNumber == 1)
                {
                    DebugGame.UseCustomScreenSafeArea = false;
                    Screen.SetResolution(1600, 1200, FullScreenMode.MaximizedWindow);
                }
                else if (resolutionNumber == 2)
                {
                    // The custom safe area is computed from a 1920x1080 frame: 104 pixels in from
                    // the left and 50 up from the bottom, width 1920 - 208 = 1712 and height 1080
                    // - 244 = 836. The rectangle is assigned before UseCustomScreenSafeArea is
                    // switched on, so the flag never points at an older rectangle.
                    Screen.SetResolution(1920, 886, FullScreenMode.MaximizedWindow);
                    DebugGame.CustomScreenSafeArea = new Rect(104, 50, 1920 - 208, 1080 - 244);
                    DebugGame.UseCustomScreenSafeArea = true;
                }

                // The foil palette colour animation index is reset to 0 at the start of every
                // level and menu segment, so each segment begins from the same animation state.
                GameGui.CurrentFoilPaletteColorAnimation = 0;
                // Gems for world 0, level 0 are reset to all zeros. The third level sets them to {
                // 1, 0, 0 } and the fourth sets them back to zeros. Every pass therefore starts
                // from the same values whatever the previous pass left.
                Main.PlayerState.Worlds[0].Levels[0].Gems = new int[] { 0, 0, 0 };
                Main.PlayerState.CurrentPalette = PaletteTypes.StandardPurple;
                GameGui.CurrentPalette = Main.PlayerState.CurrentPalette;
                // The palette is written to PlayerState, copied into GameGui, and then
                // ChangePaletteAppearance redraws with it. This three-step pattern repeats before
                // each segment. Leaving out the last call would keep the colours of the previous
                // segment on screen.
                ChangePaletteAppearance(GameGui.CurrentPalette);
                // Slots 0 to 3 each get a top skin and a bottom skin of None, so no monster wears
                // cosmetics in the first level. Later segments write these same four slots with
                // their own values.
                Main.PlayerState.CurrentTopSkins[0] = MonsterSkins.TopSkinType.None;
                Main.PlayerState.CurrentBottomSkins[0] = MonsterSkins.BottomSkinType.None;
                Main.PlayerState.CurrentTopSkins[2] = MonsterSkins.TopSkinType.None;
                Main.PlayerState.CurrentBottomSkins[2] = MonsterSkins.BottomSkinType.None;
                Main.PlayerState.CurrentTopSkins[1] = MonsterSkins.TopSkinType.None;
                Main.PlayerState.CurrentBottomSkins[1] = MonsterSkins.BottomSkinType.None;
                Main.PlayerState.CurrentTopSkins[3] = MonsterSkins.TopSkinType.None;
                Main.PlayerState.CurrentBottomSkins[3] = MonsterSkins.BottomSkinType.None;
                // All fourteen upgrade indices, 0 through 13, are written. Index 0 is set to 6,
                // index 1 to 2 and the rest to 0. Writing every index removes whatever the upgrade
                // menu segment of an earlier pass bought.
                Main.PlayerState.UpgradesCurrentProgress[0] = 6;
                Main.PlayerState.UpgradesCurrentProgress[1] = 2;
                Main.PlayerState.UpgradesCurrentProgress[6] = 0;
                Main.PlayerState.UpgradesCurrentProgress[2] = 0;
                Main.PlayerState.UpgradesCurrentProgress[3] = 0;
                Main.PlayerState.UpgradesCurrentProgress[4] = 0;
                Main.PlayerState.UpgradesCurrentProgress[5] = 0;
                Main.PlayerState.UpgradesCurrentProgress[9] = 0;
                Main.PlayerState.UpgradesCurrentProgress[7] = 0;
                Main.PlayerState.UpgradesCurrentProgress[8] = 0;
                Main.PlayerState.UpgradesCurrentProgress[10] = 0;
                Main.PlayerState.UpgradesCurrentProgress[11] = 0;
                Main.PlayerState.UpgradesCurrentProgress[12] = 0;
                Main.PlayerState.UpgradesCurrentProgress[13] = 0;
                // First level: three CompleteLevel goals with a single goal value of 8. Only Pink
                // and Orange monsters are listed. The goal-value
                // array has one entry while the objective array has three. The later levels pass
                // three.
                LevelFeatures customFeatures = new LevelFeatures(
                                                                    new long[] { 10, 10, 10 },
                                                                    new LevelFeatures.Objective[] { LevelFeatures.Objective.CompleteLevel, LevelFeatures.Objective.CompleteLevel, LevelFeatures.Objective.CompleteLevel },
                                                                    new int[] { 8 },
                                                                    new MonsterColors.Colors[2] { MonsterColors.Colors.Pink, MonsterColors.Colors.Orange },
                                                                    0, 0, 4, 0.8f, 1f, 1f, 1f
                                                                );
                // The tutorial flag is cleared right before the level below is started, which is
                // the tutorial level. A pass that follows a completed run therefore starts the
                // tutorial with the same flag as the first pass.
                Main.PlayerState.TutorialCompleted = false;
                
                // Before each level start or menu open, the game is unpaused and the GUI animation
                // is set to None. A previous segment's victory or defeat window, or its menu, then
                // leaves no paused state or running animation behind.
                Gameplay.GamePaused = false;
                Gameplay.StartGuiAnimation(Gameplay.GuiAnimationType.None);
                // The first level is started as the tutorial (hidden world -1, level 0), while every
                // later level uses world 0. Each level is started with the StartGame GUI animation
                // and the custom features built above.
                Level.StartNewLevel(Level.SpecialLevelsHiddenWorldNumber, Level.TutorialLevelNumber, Gameplay.GuiAnimationType.StartGame, customLevelFeatures: customFeatures);

                // Timeline of the first level, summed from the waits below: 1.5 s of lead-in, four
                // taps at about 1.5, 3.5, 5.3 and 6.9 s after the start, and a 4 s hold, about
                // 11.35 s in all. WaitForSeconds resumes on the first frame after its time has
                // passed, so the real time runs slightly longer and depends on frame rate.
                yield return new WaitForSeconds(1.5f);
            
                // Each tap is a call with true, a wait and a call with false. The wait between the
                // two is how long the tap is held. A true call without its matching false would
                // leave the press active into the following steps.
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.55f);
                GameControls.SimulateGameplayTap(false);
                yield return new WaitForSeconds(1.46f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.6f);
                GameControls.SimulateGameplayTap(false);
                yield return new WaitForSeconds(1.2f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.42f);
                GameControls.SimulateGameplayTap(false);
                yield return new WaitForSeconds(1.2f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.42f);
                GameControls.SimulateGameplayTap(false);
                // This 4 s wait ends the first level. No window is hidden here, unlike the second
                // and fourth levels, and the next StartNewLevel call replaces the level directly.
                yield return new WaitForSeconds(4f);
                // Second level setup. Gems, palette, skins and upgrades get the same values as
                // before the first level, so this level begins from the same player state whatever
                // happened in the tutorial.
                GameGui.CurrentFoilPaletteColorAnimation = 0;
                Main.PlayerState.Worlds[0].Levels[0].Gems = new int[] { 0, 0, 0 };
                // Three different objectives with goal values 7, 0 and 0. The colour array has one
                // element that is not set, so it holds the enum's default value. The actual
                // monsters are spawned by hand below.
                customFeatures = new LevelFeatures(
                                                                    new long[] { 10, 10, 10 },
                                                                    new LevelFeatures.Objective[] { LevelFeatures.Objective.CompleteLevel, LevelFeatures.Objective.NoLosingHearts, LevelFeatures.Objective.NoWrongFood },
                                                                    new int[] { 7, 0, 0 },
                                                                    new MonsterColors.Colors[1],
                                                                    0, 0, 4, 1f, 1f, 1f, 1f
                                                                );
                Main.PlayerState.CurrentPalette = PaletteTypes.StandardPurple;
                GameGui.CurrentPalette = Main.PlayerState.CurrentPalette;
                ChangePaletteAppearance(GameGui.CurrentPalette);
                Main.PlayerState.CurrentTopSkins[0] = MonsterSkins.TopSkinType.None;
                Main.PlayerState.CurrentBottomSkins[0] = MonsterSkins.BottomSkinType.None;
                Main.PlayerState.CurrentTopSkins[2] = MonsterSkins.TopSkinType.None;
                Main.PlayerState.CurrentBottomSkins[2] = MonsterSkins.BottomSkinType.None;
                Main.PlayerState.CurrentTopSkins[1] = MonsterSkins.TopSkinType.None;
                Main.PlayerState.CurrentBottomSkins[1] = MonsterSkins.BottomSkinType.None;
                Main.PlayerState.CurrentTopSkins[3] = MonsterSkins.TopSkinType.None;
                Main.PlayerState.CurrentBottomSkins[3] = MonsterSkins.BottomSkinType.None;
                Main.PlayerState.UpgradesCurrentProgress[0] = 6;
                Main.PlayerState.UpgradesCurrentProgress[1] = 2;
                Main.PlayerState.UpgradesCurrentProgress[6] = 0;
                Main.PlayerState.UpgradesCurrentProgress[2] = 0;
                Main.PlayerState.UpgradesCurrentProgress[3] = 0;
                Main.PlayerState.UpgradesCurrentProgress[4] = 0;
                Main.PlayerState.UpgradesCurrentProgress[5] = 0;
                Main.PlayerState.UpgradesCurrentProgress[9] = 0;
                Main.PlayerState.UpgradesCurrentProgress[7] = 0;
                Main.PlayerState.UpgradesCurrentProgress[8] = 0;
                Main.PlayerState.UpgradesCurrentProgress[10] = 0;
                Main.PlayerState.UpgradesCurrentProgress[11] = 0;
                Main.PlayerState.UpgradesCurrentProgress[12] = 0;
                Main.PlayerState.UpgradesCurrentProgress[13] = 0;
                Gameplay.GamePaused = false;
                Gameplay.StartGuiAnimation(Gameplay.GuiAnimationType.None);
                // From here on, every level is started as world 0, level 0 and differs only in the
                // customLevelFeatures passed in. The Worlds[0].Levels[0].Gems value set before
                // each start belongs to this same level.
                Level.StartNewLevel(0, 0, Gameplay.GuiAnimationType.StartGame, customLevelFeatures: customFeatures);

                // After StartNewLevel, every slot below CommonCharactersLimit is set to
                // Disappeared, whatever the level spawned. The SpawnCharacter calls that follow
                // then choose exactly which slots are filled and with what. Moving this loop after
                // the spawns would clear them again.
                for (int i = 0; i < Character.CommonCharactersLimit; i++)
                {
                    Character.AllCharacters[i].GetComponent<Character>().SetState(Character.State.Disappeared);
                }
                // Slots 1 and 3 get Pink monsters and slot 2 an Orange one. Slot 0 is left empty
                // here and filled partway through the tap sequence below.
                Character.AllCharacters[1].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Pink);
                Character.AllCharacters[2].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Orange);
                Character.AllCharacters[3].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Pink);
                // Slot 5 gets a Treasury of the Universal colour. This is one of the hand-placed
                // treasuries that the earlier DisableAutoSpawningTreasuries setting leaves as the
                // only ones.
                Character.AllCharacters[5].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Treasury, MonsterColors.Colors.Universal);
                // Coins are changed by 4 at the start of this level. The third level uses 18 and
                // the fourth 39, together with one heart less.
                GameResources.ChangeCoins(4);
                // Builds the second level's item sequence: 30 entries, made of 14 Pink and 12
                // Orange single foods and 4 treasures (three GoldSingleSushi and one
                // GoldGroupSushi). Only Pink and Orange appear among the foods, matching the
                // monster colours spawned above.
                List<PregeneratedItem> preparedItems = new List<PregeneratedItem>();
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Treasure, Item.ItemSubclasses.GoldSingleSushi, MonsterColors.Colors.Universal));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Treasure, Item.ItemSubclasses.GoldGroupSushi, MonsterColors.Colors.Universal));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Treasure, Item.ItemSubclasses.GoldSingleSushi, MonsterColors.Colors.Universal));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Treasure, Item.ItemSubclasses.GoldSingleSushi, MonsterColors.Colors.Universal));
                // The list is wrapped in a Queue, which keeps insertion order, so the entries are
                // dequeued first in, first out. Reordering the Add calls changes the order in
                // which the scripted items arrive, and with it which tap meets which item.
                FoodSnakeScript.SetSpecialItemsForScenario(new Queue<PregeneratedItem>(preparedItems));
            
                // Timeline of the second level, summed from the waits: a 2 s lead-in, six taps,
                // then the window is hidden at about 9.44 s and a 4 s hold follows, about 13.44 s
                // in all. Hold times alternate between 0.42 s and 0.25 s.
                yield return new WaitForSeconds(2f);
            
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.42f);
                GameControls.SimulateGameplayTap(false);
                yield return new WaitForSeconds(0.625f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.25f);
                GameControls.SimulateGameplayTap(false);
                yield return new WaitForSeconds(1.175f);
                // Slot 0, left empty at the start, is filled with a Pink monster at about 4.47 s,
                // at the same moment the third tap is pressed.
                Character.AllCharacters[0].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Pink);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.42f);
                GameControls.SimulateGameplayTap(false);
                yield return new WaitForSeconds(1.125f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.25f);
                GameControls.SimulateGameplayTap(false);
                yield return new WaitForSeconds(0.667f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.42f);
                GameControls.SimulateGameplayTap(false);
                yield return new WaitForSeconds(0.667f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.42f);
                GameControls.SimulateGameplayTap(false);
                yield return new WaitForSeconds(1f);
                // The victory window and the Resources node under the animated GUI scene are
                // deactivated together. For the next 4 s wait only the game field remains on
                // screen. The fourth level does the same with the defeat window.
                Main.VictoryWindow.gameObject.SetActive(false);
                Main.AnimatedGuiScene.transform.Find("Resources").gameObject.SetActive(false);
                yield return new WaitForSeconds(4f);
                // Upgrades menu segment. Both the current and the maximum progress of all fourteen
                // upgrades are set to 0, so the presses below start from level zero on every pass.
                GameGui.CurrentFoilPaletteColorAnimation = 0;
                Main.PlayerState.CurrentPalette = PaletteTypes.StandardPurple;
                GameGui.CurrentPalette = Main.PlayerState.CurrentPalette;
                ChangePaletteAppearance(GameGui.CurrentPalette);
                Main.PlayerState.UpgradesCurrentProgress[0] = 0;
                Main.PlayerState.UpgradesCurrentProgress[1] = 0;
                Main.PlayerState.UpgradesCurrentProgress[6] = 0;
                Main.PlayerState.UpgradesCurrentProgress[2] = 0;
                Main.PlayerState.UpgradesCurrentProgress[3] = 0;
                Main.PlayerState.UpgradesCurrentProgress[4] = 0;
                Main.PlayerState.UpgradesCurrentProgress[5] = 0;
                Main.PlayerState.UpgradesCurrentProgress[9] = 0;
                Main.PlayerState.UpgradesCurrentProgress[7] = 0;
                Main.PlayerState.UpgradesCurrentProgress[8] = 0;
                Main.PlayerState.UpgradesCurrentProgress[10] = 0;
                Main.PlayerState.UpgradesCurrentProgress[11] = 0;
                Main.PlayerState.UpgradesCurrentProgress[12] = 0;
                Main.PlayerState.UpgradesCurrentProgress[13] = 0;
                Main.PlayerState.UpgradesMaxProgress[0] = 0;
                Main.PlayerState.UpgradesMaxProgress[1] = 0;
                Main.PlayerState.UpgradesMaxProgress[6] = 0;
                Main.PlayerState.UpgradesMaxProgress[2] = 0;
                Main.PlayerState.UpgradesMaxProgress[3] = 0;
                Main.PlayerState.UpgradesMaxProgress[4] = 0;
                Main.PlayerState.UpgradesMaxProgress[5] = 0;
                Main.PlayerState.UpgradesMaxProgress[9] = 0;
                Main.PlayerState.UpgradesMaxProgress[7] = 0;
                Main.PlayerState.UpgradesMaxProgress[8] = 0;
                Main.PlayerState.UpgradesMaxProgress[10] = 0;
                Main.PlayerState.UpgradesMaxProgress[11] = 0;
                Main.PlayerState.UpgradesMaxProgress[12] = 0;
                Main.PlayerState.UpgradesMaxProgress[13] = 0;
                // Twelve achievement progress entries are given fixed values: five are set to -1,
                // two to 7, and the others to 95, 240, 125, 0 and 0. The indices are written one
                // by one, so each pass shows the same state here.
                Main.PlayerState.AchievementsProgress[8] = -1;
                Main.PlayerState.AchievementsProgress[15] = -1;
                Main.PlayerState.AchievementsProgress[17] = -1;
                Main.PlayerState.AchievementsProgress[19] = -1;
                Main.PlayerState.AchievementsProgress[1] = -1;
                Main.PlayerState.AchievementsProgress[12] = 7;
                Main.PlayerState.AchievementsProgress[14] = 7;
                Main.PlayerState.AchievementsProgress[9] = 95;
                Main.PlayerState.AchievementsProgress[21] = 240;
                Main.PlayerState.AchievementsProgress[30] = 125;
                Main.PlayerState.AchievementsProgress[32] = 0;
                Main.PlayerState.AchievementsProgress[33] = 0;
                // Both flags are set to true and the four "available new" lists are replaced with
                // empty lists. This block is repeated before each menu segment.
                Main.PlayerState.AtLeastOneUpgradeBought = true;
                Main.PlayerState.AtLeastOneNormalLevelCompleted = true;
                Main.PlayerState.AvailableNewUpgrades = new List<Upgrades.UpgradeType>();
                Main.PlayerState.AvailableNewBottomSkins = new List<MonsterSkins.BottomSkinType>();
                Main.PlayerState.AvailableNewTopSkins = new List<MonsterSkins.TopSkinType>();
                Main.PlayerState.AvailableNewPalettes = new List<PaletteTypes>();
                // Gold is set to 0 before ChangeGold, so this amount does not build on gold left
                // over from an earlier pass or segment. The palette segment uses 215 and the skins
                // segment 525 in the same way.
                Main.PlayerState.Gold = 0;
                GameResources.ChangeGold(23_000, false, true);
                Gameplay.GamePaused = false;
                Gameplay.StartGuiAnimation(Gameplay.GuiAnimationType.None);
            
                // The main menu is opened directly on its Upgrades tab with the StartGame
                // animation. Nothing is pressed until 1.5 s later.
                MainMenu.ShowMainMenu(Gameplay.GuiAnimationType.StartGame, MainMenu.Tabs.Upgrades);
            
                yield return new WaitForSeconds(1.5f);
                // The upgrades list's Scroller is set moving with a vertical speed of 0.2 and a
                // slowing speed of 0. The presses below are made by button reference, not by
                // position, so they still reach their targets while the list moves.
                Main.MainMenuUpgradesList.GetComponent<Scroller>().Moving = true;
                Main.MainMenuUpgradesList.GetComponent<Scroller>().CurrentFreeScrollingSpeed = new Vector2(0, .2f);
                Main.MainMenuUpgradesList.GetComponent<Scroller>().FreeScrollSlowingSpeed = 0f;

            
            
                //upgrading
                Main.MainMenuUpgradesList.Find(0+ "/" +"Increase").GetComponent<GameButton>().PressThisButton();
                // Buttons are found by the path "index/Increase". For example, 0 + "/" +
                // "Increase" gives "0/Increase", the Increase child of the child named 0. Each
                // press is held for 0.02 s. Counted over this whole block, including the loop and
                // the final press, there are 55 presses: index 0 gets 11, index 1 gets 9, 4 gets
                // 8, 6, 2 and 5 get 7 each, and 3 gets 6. That is about 1.1 s of holds.
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuUpgradesList.Find(0+ "/" +"Increase").GetComponent<GameButton>().ReleaseThisButton(false);
                Main.MainMenuUpgradesList.Find(0+ "/" +"Increase").GetComponent<GameButton>().PressThisButton();
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuUpgradesList.Find(0+ "/" +"Increase").GetComponent<GameButton>().ReleaseThisButton(false);
                Main.MainMenuUpgradesList.Find(1+ "/" +"Increase").GetComponent<GameButton>().PressThisButton();
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuUpgradesList.Find(1+ "/" +"Increase").GetComponent<GameButton>().ReleaseThisButton(false);
                Main.MainMenuUpgradesList.Find(0+ "/" +"Increase").GetComponent<GameButton>().PressThisButton();
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuUpgradesList.Find(0+ "/" +"Increase").GetComponent<GameButton>().ReleaseThisButton(false);
                Main.MainMenuUpgradesList.Find(1+ "/" +"Increase").GetComponent<GameButton>().PressThisButton();
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuUpgradesList.Find(1+ "/" +"Increase").GetComponent<GameButton>().ReleaseThisButton(false);
                Main.MainMenuUpgradesList.Find(4+ "/" +"Increase").GetComponent<GameButton>().PressThisButton();
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuUpgradesList.Find(4+ "/" +"Increase").GetComponent<GameButton>().ReleaseThisButton(false);
                // Seven rounds, each pressing Increase on indices 0, 1, 6, 2, 3, 4 and 5 in that
                // order. Whether a press changes a level depends on GameButton and the gold set
                // above.
                for (int i = 0; i < 7; i++)
                {
                    Main.MainMenuUpgradesList.Find(0+ "/" +"Increase").GetComponent<GameButton>().PressThisButton();
                    yield return new WaitForSeconds(0.02f);
                    Main.MainMenuUpgradesList.Find(0+ "/" +"Increase").GetComponent<GameButton>().ReleaseThisButton(false);
                    Main.MainMenuUpgradesList.Find(1+ "/" +"Increase").GetComponent<GameButton>().PressThisButton();
                    yield return new WaitForSeconds(0.02f);
                    Main.MainMenuUpgradesList.Find(1+ "/" +"Increase").GetComponent<GameButton>().ReleaseThisButton(false);
                    Main.MainMenuUpgradesList.Find(6+ "/" +"Increase").GetComponent<GameButton>().PressThisButton();
                    yield return new WaitForSeconds(0.02f);
                    Main.MainMenuUpgradesList.Find(6+ "/" +"Increase").GetComponent<GameButton>().ReleaseThisButton(false);
                    Main.MainMenuUpgradesList.Find(2+ "/" +"Increase").GetComponent<GameButton>().PressThisButton();
                    yield return new WaitForSeconds(0.02f);
                    Main.MainMenuUpgradesList.Find(2+ "/" +"Increase").GetComponent<GameButton>().ReleaseThisButton(false);

                    // Index 3 is skipped in the first round only, so over the seven rounds it gets
                    // 6 presses while the other indices in the loop get 7.
                    if (i!= 0)
                    {
                        Main.MainMenuUpgradesList.Find(3+ "/" +"Increase").GetComponent<GameButton>().PressThisButton();
                        yield return new WaitForSeconds(0.02f);
                        Main.MainMenuUpgradesList.Find(3+ "/" +"Increase").GetComponent<GameButton>().ReleaseThisButton(false);
                    }
                    Main.MainMenuUpgradesList.Find(4+ "/" +"Increase").GetComponent<GameButton>().PressThisButton();
                    yield return new WaitForSeconds(0.02f);
                    Main.MainMenuUpgradesList.Find(4+ "/" +"Increase").GetComponent<GameButton>().ReleaseThisButton(false);
                    Main.MainMenuUpgradesList.Find(5+ "/" +"Increase").GetComponent<GameButton>().PressThisButton();
                    yield return new WaitForSeconds(0.02f);
                    Main.MainMenuUpgradesList.Find(5+ "/" +"Increase").GetComponent<GameButton>().ReleaseThisButton(false);
                
                }
                // One more press on index 0 after the loop, followed by a 4 s hold. The upgrades
                // segment runs about 1.5 + 1.1 + 4 = 6.6 s.
                Main.MainMenuUpgradesList.Find(0+ "/" +"Increase").GetComponent<GameButton>().PressThisButton();
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuUpgradesList.Find(0+ "/" +"Increase").GetComponent<GameButton>().ReleaseThisButton(false);
                // Palette segment. DebugGame.ResetSkins runs first, then eight palettes are
                // unlocked with UnlockPalette from the using static imports. Both boolean
                // arguments are false.
                yield return new WaitForSeconds(4f);
                GameGui.CurrentFoilPaletteColorAnimation = 0;
                DebugGame.ResetSkins();
                UnlockPalette(PaletteTypes.SingleDeepPink, false, false);
                UnlockPalette(PaletteTypes.SingleDarkRed, false, false);
                UnlockPalette(PaletteTypes.SingleOrange, false, false);
                UnlockPalette(PaletteTypes.SingleGreen, false, false);
                UnlockPalette(PaletteTypes.SingleMarine, false, false);
                UnlockPalette(PaletteTypes.SingleSkyBlue, false, false);
                UnlockPalette(PaletteTypes.SingleDeepBlue, false, false);
                UnlockPalette(PaletteTypes.SingleDeepPurple, false, false);
                
                // The menu segment starts on StandardPurple. The palette chosen through the
                // buttons below is overwritten again when the skins segment sets SingleDeepPurple.
                Main.PlayerState.CurrentPalette = PaletteTypes.StandardPurple;
                GameGui.CurrentPalette = Main.PlayerState.CurrentPalette;
                ChangePaletteAppearance(GameGui.CurrentPalette);
                Main.PlayerState.AtLeastOneUpgradeBought = true;
                Main.PlayerState.AtLeastOneNormalLevelCompleted = true;
                Main.PlayerState.AvailableNewUpgrades = new List<Upgrades.UpgradeType>();
                Main.PlayerState.AvailableNewBottomSkins = new List<MonsterSkins.BottomSkinType>();
                Main.PlayerState.AvailableNewTopSkins = new List<MonsterSkins.TopSkinType>();
                Main.PlayerState.AvailableNewPalettes = new List<PaletteTypes>();
                Main.PlayerState.Gold = 0;
                // 215 gold is set for this segment through the same zero-then-change pattern as
                // the upgrades segment.
                GameResources.ChangeGold(215, false, true);
                Gameplay.GamePaused = false;
                Gameplay.StartGuiAnimation(Gameplay.GuiAnimationType.None);
            
                // The Skins tab is opened, then the change-palettes window is made visible at the
                // scene path "MenuScreens/Skins/ChangePalettesWindow". The window is opened after
                // ShowMainMenu, so the window setting comes after the menu call.
                MainMenu.ShowMainMenu(Gameplay.GuiAnimationType.StartGame, MainMenu.Tabs.Skins);
                GameGui.SetChangePalettesWindowVisibility(Main.MainMenuScene.transform.Find("MenuScreens/Skins/ChangePalettesWindow"), true);
            
            
                yield return new WaitForSeconds(1.5f);
                // The palettes list drifts horizontally at -0.4 with a slowing speed of 0. Its
                // children are pressed by name while it moves.
                Main.MainMenuChangePalettesList.GetComponent<Scroller>().Moving = true;
                Main.MainMenuChangePalettesList.GetComponent<Scroller>().CurrentFreeScrollingSpeed = new Vector2(-.4f, 0);
                Main.MainMenuChangePalettesList.GetComponent<Scroller>().FreeScrollSlowingSpeed = 0f;
            
                yield return new WaitForSeconds(0.25f);
            
                // Children named "1" through "8" are pressed, the text coming from 1.ToString()
                // and so on. That is eight presses, the same count as the palettes unlocked above.
                // Each press is held 0.02 s with 0.25 s between presses. The segment lasts 1.5 +
                // 0.25 + 0.16 + 1.75 + 4 = 7.66 s.
                Main.MainMenuChangePalettesList.Find(1.ToString()).GetComponent<GameButton>().PressThisButton();
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuChangePalettesList.Find(1.ToString()).GetComponent<GameButton>().ReleaseThisButton(false);
            
                yield return new WaitForSeconds(0.25f);
            
                Main.MainMenuChangePalettesList.Find(2.ToString()).GetComponent<GameButton>().PressThisButton();
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuChangePalettesList.Find(2.ToString()).GetComponent<GameButton>().ReleaseThisButton(false);
            
                yield return new WaitForSeconds(0.25f);
            
                Main.MainMenuChangePalettesList.Find(3.ToString()).GetComponent<GameButton>().PressThisButton();
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuChangePalettesList.Find(3.ToString()).GetComponent<GameButton>().ReleaseThisButton(false);
            
                yield return new WaitForSeconds(0.25f);
            
                Main.MainMenuChangePalettesList.Find(4.ToString()).GetComponent<GameButton>().PressThisButton();
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuChangePalettesList.Find(4.ToString()).GetComponent<GameButton>().ReleaseThisButton(false);
            
                yield return new WaitForSeconds(0.25f);
            
                Main.MainMenuChangePalettesList.Find(5.ToString()).GetComponent<GameButton>().PressThisButton();
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuChangePalettesList.Find(5.ToString()).GetComponent<GameButton>().ReleaseThisButton(false);
            
                yield return new WaitForSeconds(0.25f);
            
                Main.MainMenuChangePalettesList.Find(6.ToString()).GetComponent<GameButton>().PressThisButton();
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuChangePalettesList.Find(6.ToString()).GetComponent<GameButton>().ReleaseThisButton(false);
            
                yield return new WaitForSeconds(0.25f);
            
                Main.MainMenuChangePalettesList.Find(7.ToString()).GetComponent<GameButton>().PressThisButton();
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuChangePalettesList.Find(7.ToString()).GetComponent<GameButton>().ReleaseThisButton(false);
            
                yield return new WaitForSeconds(0.25f);
            
                Main.MainMenuChangePalettesList.Find(8.ToString()).GetComponent<GameButton>().PressThisButton();
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuChangePalettesList.Find(8.ToString()).GetComponent<GameButton>().ReleaseThisButton(false);
            
                yield return new WaitForSeconds(4f);
                // The palettes window is hidden through the same path it was opened with.
                // Otherwise it would still be open when the skins segment shows the Skins tab
                // again.
                GameGui.SetChangePalettesWindowVisibility(Main.MainMenuScene.transform.Find("MenuScreens/Skins/ChangePalettesWindow"), false);
            
                GameGui.CurrentFoilPaletteColorAnimation = 0;
                // Top skins segment. Skins are reset, then ten top skins are unlocked with both
                // boolean arguments false. The palette is set to SingleDeepPurple for this
                // segment.
                DebugGame.ResetSkins();
                UnlockTopSkin(MonsterSkins.TopSkinType.CyclopsVisor, false, false);
                UnlockTopSkin(MonsterSkins.TopSkinType.LeprekonHatPink, false, false);
                UnlockTopSkin(MonsterSkins.TopSkinType.RussianArmyHatGray, false, false);
                UnlockTopSkin(MonsterSkins.TopSkinType.ExplorerHatBrown, false, false);
                UnlockTopSkin(MonsterSkins.TopSkinType.WizardHatPurple, false, false);
                UnlockTopSkin(MonsterSkins.TopSkinType.ShinobiCosplay, false, false);
                UnlockTopSkin(MonsterSkins.TopSkinType.DragonbornHelmet, false, false);
                UnlockTopSkin(MonsterSkins.TopSkinType.CyborgPlate, false, false);
                UnlockTopSkin(MonsterSkins.TopSkinType.Halo, false, false);
                UnlockTopSkin(MonsterSkins.TopSkinType.ForeheadBandageRed, false, false);
                Main.PlayerState.CurrentPalette = PaletteTypes.SingleDeepPurple;
                GameGui.CurrentPalette = Main.PlayerState.CurrentPalette;
                ChangePaletteAppearance(GameGui.CurrentPalette);
                Main.PlayerState.AtLeastOneUpgradeBought = true;
                Main.PlayerState.AtLeastOneNormalLevelCompleted = true;
                Main.PlayerState.AvailableNewUpgrades = new List<Upgrades.UpgradeType>();
                Main.PlayerState.AvailableNewBottomSkins = new List<MonsterSkins.BottomSkinType>();
                Main.PlayerState.AvailableNewTopSkins = new List<MonsterSkins.TopSkinType>();
                Main.PlayerState.AvailableNewPalettes = new List<PaletteTypes>();
                Main.PlayerState.Gold = 0;
                // 525 gold is set for this segment, again starting from zero.
                GameResources.ChangeGold(525, false, true);
                Gameplay.GamePaused = false;
                Gameplay.StartGuiAnimation(Gameplay.GuiAnimationType.None);
            
                MainMenu.ShowMainMenu(Gameplay.GuiAnimationType.StartGame, MainMenu.Tabs.Skins);
                // The Skins tab is opened again, this time with the change-skins window made
                // visible at "MenuScreens/Skins/ChangeSkinsWindow".
                GameGui.SetChangeSkinsWindowVisibility(Main.MainMenuScene.transform.Find("MenuScreens/Skins/ChangeSkinsWindow"), true);
                

                yield return new WaitForSeconds(1.5f);
                // The top skins list drifts horizontally at -0.675, faster than the palettes list,
                // with a slowing speed of 0.
                Main.MainMenuChangeTopSkinsList.GetComponent<Scroller>().Moving = true;
                Main.MainMenuChangeTopSkinsList.GetComponent<Scroller>().CurrentFreeScrollingSpeed = new Vector2(-.675f, 0);
                Main.MainMenuChangeTopSkinsList.GetComponent<Scroller>().FreeScrollSlowingSpeed = 0f;
                
                yield return new WaitForSeconds(0.3f);

                // Ten presses on "N/Unlocked" children, in the fixed order 7, 25, 28, 12, 33, 29,
                // 8, 6, 22, 20. The count matches the ten top skins unlocked above. Each press is
                // held 0.02 s with 0.183 s between presses, about 1.85 s in all before the 2 s
                // hold.
                Main.MainMenuChangeTopSkinsList.Find(7 + "/"+ "Unlocked").GetComponent<GameButton>().PressThisButton();
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuChangeTopSkinsList.Find(7 + "/" + "Unlocked").GetComponent<GameButton>().ReleaseThisButton(false);
                yield return new WaitForSeconds(0.183f);
                Main.MainMenuChangeTopSkinsList.Find(25 + "/" + "Unlocked").GetComponent<GameButton>().PressThisButton();
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuChangeTopSkinsList.Find(25 + "/" + "Unlocked").GetComponent<GameButton>().ReleaseThisButton(false);
                yield return new WaitForSeconds(0.183f);
                Main.MainMenuChangeTopSkinsList.Find(28 + "/" + "Unlocked").GetComponent<GameButton>().PressThisButton();
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuChangeTopSkinsList.Find(28 + "/" + "Unlocked").GetComponent<GameButton>().ReleaseThisButton(false);
                yield return new WaitForSeconds(0.183f);
                Main.MainMenuChangeTopSkinsList.Find(12 + "/" + "Unlocked").GetComponent<GameButton>().PressThisButton();
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuChangeTopSkinsList.Find(12 + "/" + "Unlocked").GetComponent<GameButton>().ReleaseThisButton(false);
                yield return new WaitForSeconds(0.183f);
                Main.MainMenuChangeTopSkinsList.Find(33 + "/" + "Unlocked").GetComponent<GameButton>().PressThisButton();
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuChangeTopSkinsList.Find(33 + "/" + "Unlocked").GetComponent<GameButton>().ReleaseThisButton(false);
                yield return new WaitForSeconds(0.183f);
                Main.MainMenuChangeTopSkinsList.Find(29 + "/" + "Unlocked").GetComponent<GameButton>().PressThisButton();
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuChangeTopSkinsList.Find(29 + "/" + "Unlocked").GetComponent<GameButton>().ReleaseThisButton(false);
                yield return new WaitForSeconds(0.183f);
                Main.MainMenuChangeTopSkinsList.Find(8 + "/" + "Unlocked").GetComponent<GameButton>().PressThisButton();
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuChangeTopSkinsList.Find(8 + "/" + "Unlocked").GetComponent<GameButton>().ReleaseThisButton(false);
                yield return new WaitForSeconds(0.183f);
                Main.MainMenuChangeTopSkinsList.Find(6 + "/" + "Unlocked").GetComponent<GameButton>().PressThisButton();
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuChangeTopSkinsList.Find(6 + "/" + "Unlocked").GetComponent<GameButton>().ReleaseThisButton(false);
                yield return new WaitForSeconds(0.183f);
                Main.MainMenuChangeTopSkinsList.Find(22 + "/" + "Unlocked").GetComponent<GameButton>().PressThisButton();
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuChangeTopSkinsList.Find(22 + "/" + "Unlocked").GetComponent<GameButton>().ReleaseThisButton(false);
                yield return new WaitForSeconds(0.183f);
                Main.MainMenuChangeTopSkinsList.Find(20 + "/" + "Unlocked").GetComponent<GameButton>().PressThisButton();
                yield return new WaitForSeconds(0.02f);
                Main.MainMenuChangeTopSkinsList.Find(20 + "/" + "Unlocked").GetComponent<GameButton>().ReleaseThisButton(false);
                yield return new WaitForSeconds(2f);

                // The skins window is closed and the skins are reset. The palette is set to
                // SingleDeepPurple again, so the previews below show on that palette.
                GameGui.SetChangeSkinsWindowVisibility(Main.MainMenuScene.transform.Find("MenuScreens/Skins/ChangeSkinsWindow"), false);
                DebugGame.ResetSkins();
                Main.PlayerState.CurrentPalette = PaletteTypes.SingleDeepPurple;
                GameGui.CurrentPalette = Main.PlayerState.CurrentPalette;
                ChangePaletteAppearance(GameGui.CurrentPalette);
                yield return new WaitForSeconds(2f);
                // Each preview is refreshed directly, without pressing a button, so the hard
                // button sound is played by hand right before each refresh at Critical priority.
                // The waits between refreshes are 0.231, 0.261 and 0.115 s.
                Sounds.PlaySound(Sounds.Library.ButtonPressHard[0], Sounds.SoundPriority.Critical);
                // The preview path contains the enum name. For example, MonsterColors.Colors.Pink
                // turns the path into "MenuScreens/Skins/Block1/Pink/MonsterPreview". Renaming a
                // colour member changes the path that is looked up.
                GameGui.RefreshMonsterSkinPreview(Main.MainMenuScene.transform.Find("MenuScreens/Skins/Block1/" + MonsterColors.Colors.Pink + "/MonsterPreview"), MonsterColors.Colors.Pink, MonsterSkins.TopSkinType.None, MonsterSkins.BottomSkinType.BowPink);
                yield return new WaitForSeconds(0.231f);
                Sounds.PlaySound(Sounds.Library.ButtonPressHard[0], Sounds.SoundPriority.Critical);
                GameGui.RefreshMonsterSkinPreview(Main.MainMenuScene.transform.Find("MenuScreens/Skins/Block1/" + MonsterColors.Colors.Orange + "/MonsterPreview"), MonsterColors.Colors.Orange, MonsterSkins.TopSkinType.EarringGold, MonsterSkins.BottomSkinType.Goatee);
                yield return new WaitForSeconds(0.261f);
                Sounds.PlaySound(Sounds.Library.ButtonPressHard[0], Sounds.SoundPriority.Critical);
                GameGui.RefreshMonsterSkinPreview(Main.MainMenuScene.transform.Find("MenuScreens/Skins/Block1/" + MonsterColors.Colors.Green + "/MonsterPreview"), MonsterColors.Colors.Green, MonsterSkins.TopSkinType.LeprekonHatGreen, MonsterSkins.BottomSkinType.None);
                yield return new WaitForSeconds(0.115f);
                Sounds.PlaySound(Sounds.Library.ButtonPressHard[0], Sounds.SoundPriority.Critical);
                GameGui.RefreshMonsterSkinPreview(Main.MainMenuScene.transform.Find("MenuScreens/Skins/Block1/" + MonsterColors.Colors.Yellow + "/MonsterPreview"), MonsterColors.Colors.Yellow, MonsterSkins.TopSkinType.ExplorerHatBrown, MonsterSkins.BottomSkinType.None);

                yield return new WaitForSeconds(2f);
            
                GameGui.CurrentFoilPaletteColorAnimation = 0;
                // Third level. Gems are set to { 1, 0, 0 } here, unlike the zeros used for the
                // other levels. The objectives are CompleteLevel, NoLosingHearts and Overfeed,
                // with goals 25, 0 and 100.
                Main.PlayerState.Worlds[0].Levels[0].Gems = new int[] { 1, 0, 0 };
                // Third level, with an Overfeed goal of 100. The first goal's value is 25.
                customFeatures = new LevelFeatures(
                                                                    new long[] { 10, 10, 10 },
                                                                    new LevelFeatures.Objective[] { LevelFeatures.Objective.CompleteLevel, LevelFeatures.Objective.NoLosingHearts, LevelFeatures.Objective.Overfeed },
                                                                    new int[] { 25, 0, 100 },
                                                                    new MonsterColors.Colors[1],
                                                                    0, 0, 4, 1f, 1f, 1f, 1f
                                                                );
                // Skin slots for the third level: slot 0 gets BowPink as its bottom skin and slot
                // 2 gets LeprekonHatGreen as its top skin. These are the same skins the Pink and
                // Green previews showed just before. Slots 1 and 3 stay bare.
                Main.PlayerState.CurrentPalette = PaletteTypes.SingleDeepBlue;
                GameGui.CurrentPalette = Main.PlayerState.CurrentPalette;
                ChangePaletteAppearance(GameGui.CurrentPalette);
                Main.PlayerState.CurrentTopSkins[0] = MonsterSkins.TopSkinType.None;
                Main.PlayerState.CurrentBottomSkins[0] = MonsterSkins.BottomSkinType.BowPink;
                Main.PlayerState.CurrentTopSkins[2] = MonsterSkins.TopSkinType.LeprekonHatGreen;
                Main.PlayerState.CurrentBottomSkins[2] = MonsterSkins.BottomSkinType.None;
                Main.PlayerState.CurrentTopSkins[1] = MonsterSkins.TopSkinType.None;
                Main.PlayerState.CurrentBottomSkins[1] = MonsterSkins.BottomSkinType.None;
                Main.PlayerState.CurrentTopSkins[3] = MonsterSkins.TopSkinType.None;
                Main.PlayerState.CurrentBottomSkins[3] = MonsterSkins.BottomSkinType.None;
                // Upgrade 0 is set to 9 and upgrade 1 to 7. All other indices are 0, so the
                // upgrades bought in the menu segment are not kept here.
                Main.PlayerState.UpgradesCurrentProgress[0] = 9;
                Main.PlayerState.UpgradesCurrentProgress[1] = 7;
                Main.PlayerState.UpgradesCurrentProgress[6] = 0;
                Main.PlayerState.UpgradesCurrentProgress[2] = 0;
                Main.PlayerState.UpgradesCurrentProgress[3] = 0;
                Main.PlayerState.UpgradesCurrentProgress[4] = 0;
                Main.PlayerState.UpgradesCurrentProgress[5] = 0;
                Main.PlayerState.UpgradesCurrentProgress[9] = 0;
                Main.PlayerState.UpgradesCurrentProgress[7] = 0;
                Main.PlayerState.UpgradesCurrentProgress[8] = 0;
                Main.PlayerState.UpgradesCurrentProgress[10] = 0;
                Main.PlayerState.UpgradesCurrentProgress[11] = 0;
                Main.PlayerState.UpgradesCurrentProgress[12] = 0;
                Main.PlayerState.UpgradesCurrentProgress[13] = 0;
                Gameplay.GamePaused = false;
                Gameplay.StartGuiAnimation(Gameplay.GuiAnimationType.None);
                Level.StartNewLevel(0, 0, Gameplay.GuiAnimationType.StartGame, customLevelFeatures: customFeatures);
                for (int i = 0; i < Character.CommonCharactersLimit; i++)
                {
                    Character.AllCharacters[i].GetComponent<Character>().SetState(Character.State.Disappeared);
                }
                // After the clear-out, slots 0 and 1 get Green monsters and slots 2 and 4 get Pink
                // ones. Slots 3 and 5 stay empty until the taps below.
                Character.AllCharacters[0].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Green);
                Character.AllCharacters[1].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Green);
                Character.AllCharacters[2].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Pink);
                Character.AllCharacters[4].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Pink);
                // Coins are changed by 18 at the start of this level.
                GameResources.ChangeCoins(18);
                // The third level's sequence has 51 entries: 43 Pink or Green foods (singles and
                // groups), one RainbowSushi of the Universal colour, and 7 treasures
                // (GoldSingleSushi, GoldHeart, GoldCoin and GoldGroupSushi). The queue is handed
                // over the same way as in the second level.
                preparedItems = new List<PregeneratedItem>();
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.RainbowSushi, MonsterColors.Colors.Universal));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Treasure, Item.ItemSubclasses.GoldSingleSushi, MonsterColors.Colors.Universal));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Treasure, Item.ItemSubclasses.GoldHeart, MonsterColors.Colors.Universal));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Treasure, Item.ItemSubclasses.GoldCoin, MonsterColors.Colors.Universal));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Treasure, Item.ItemSubclasses.GoldGroupSushi, MonsterColors.Colors.Universal));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Treasure, Item.ItemSubclasses.GoldSingleSushi, MonsterColors.Colors.Universal));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Treasure, Item.ItemSubclasses.GoldHeart, MonsterColors.Colors.Universal));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Treasure, Item.ItemSubclasses.GoldSingleSushi, MonsterColors.Colors.Universal));
                FoodSnakeScript.SetSpecialItemsForScenario(new Queue<PregeneratedItem>(preparedItems));
                // The level waits 8 s before its first tap, longer than the others. It then runs
                // twelve taps and ends with a 4 s hold, about 25.88 s in all.
                yield return new WaitForSeconds(8f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.42f);
                GameControls.SimulateGameplayTap(false);
            
                yield return new WaitForSeconds(2.22f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.42f);
                GameControls.SimulateGameplayTap(false);
            
                yield return new WaitForSeconds(0.6f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.42f);
                GameControls.SimulateGameplayTap(false);
            
                yield return new WaitForSeconds(0.6f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.42f);
                GameControls.SimulateGameplayTap(false);
                // A Treasury is placed in slot 3 right after the fourth tap is released, about
                // 12.1 s into the level.
                Character.AllCharacters[3].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Treasury, MonsterColors.Colors.Universal);
                yield return new WaitForSeconds(1.2f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.12f);
                GameControls.SimulateGameplayTap(false);
            
                yield return new WaitForSeconds(1.25f);
                // Slot 0 is filled again with Green, 1.25 s after the fifth tap. The call happens
                // after the start of the level, while slot 0 was already given a Green monster at
                // the start.
                Character.AllCharacters[0].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Green);
                yield return new WaitForSeconds(0.6f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.25f);
                GameControls.SimulateGameplayTap(false);
            
                yield return new WaitForSeconds(0.5f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.25f);
                GameControls.SimulateGameplayTap(false);
            
                yield return new WaitForSeconds(0.5f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.25f);
                GameControls.SimulateGameplayTap(false);
                // Slot 5 gets a Green monster right after the eighth tap, and slot 4 a Pink one
                // right after the ninth. This fills the slots in step with the item queue.
                Character.AllCharacters[5].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Green);
            
                yield return new WaitForSeconds(0.65f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.55f);
                GameControls.SimulateGameplayTap(false);
                Character.AllCharacters[4].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Pink);
            
                yield return new WaitForSeconds(0.65f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.42f);
                GameControls.SimulateGameplayTap(false);
            
                yield return new WaitForSeconds(0.5f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.12f);
                GameControls.SimulateGameplayTap(false);
            
                yield return new WaitForSeconds(0.55f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.42f);
                GameControls.SimulateGameplayTap(false);
                // The 4 s hold ends the third level. No window is hidden here, and the next
                // StartNewLevel call replaces the level.
                yield return new WaitForSeconds(4f);
                GameGui.CurrentFoilPaletteColorAnimation = 0;
                Main.PlayerState.Worlds[0].Levels[0].Gems = new int[] { 0, 0, 0 };
                // Fourth level, with goals CompleteLevel at 50, NoLosingHearts and NoWrongFood.
                customFeatures = new LevelFeatures(
                                                                    new long[] { 10, 10, 10 },
                                                                    new LevelFeatures.Objective[] { LevelFeatures.Objective.CompleteLevel, LevelFeatures.Objective.NoLosingHearts, LevelFeatures.Objective.NoWrongFood },
                                                                    new int[] { 50, 0, 0 },
                                                                    new MonsterColors.Colors[1],
                                                                    0, 0, 4, 1f, 1f, 1f, 1f
                                                                );
                // Fourth level. The palette is SingleSkyBlue and all four slots get fixed skins:
                // slot 0 ShinobiCosplay, slot 1 LeprekonHatOrange, slot 2 ExplorerHatGreen with
                // BowGreen, and slot 3 DragonbornHelmet. The objectives are CompleteLevel at 50,
                // NoLosingHearts and NoWrongFood.
                Main.PlayerState.CurrentPalette = PaletteTypes.SingleSkyBlue;
                GameGui.CurrentPalette = Main.PlayerState.CurrentPalette;
                ChangePaletteAppearance(GameGui.CurrentPalette);
                Main.PlayerState.CurrentTopSkins[0] = MonsterSkins.TopSkinType.ShinobiCosplay;
                Main.PlayerState.CurrentBottomSkins[0] = MonsterSkins.BottomSkinType.None;
                Main.PlayerState.CurrentTopSkins[2] = MonsterSkins.TopSkinType.ExplorerHatGreen;
                Main.PlayerState.CurrentBottomSkins[2] = MonsterSkins.BottomSkinType.BowGreen;
                Main.PlayerState.CurrentTopSkins[1] = MonsterSkins.TopSkinType.LeprekonHatOrange;
                Main.PlayerState.CurrentBottomSkins[1] = MonsterSkins.BottomSkinType.None;
                Main.PlayerState.CurrentTopSkins[3] = MonsterSkins.TopSkinType.DragonbornHelmet;
                Main.PlayerState.CurrentBottomSkins[3] = MonsterSkins.BottomSkinType.None;
                // Only upgrade 0 is non-zero here, set to 10. Upgrade 1 goes back to 0.
                Main.PlayerState.UpgradesCurrentProgress[0] = 10;
                Main.PlayerState.UpgradesCurrentProgress[1] = 0;
                Main.PlayerState.UpgradesCurrentProgress[6] = 0;
                Main.PlayerState.UpgradesCurrentProgress[2] = 0;
                Main.PlayerState.UpgradesCurrentProgress[3] = 0;
                Main.PlayerState.UpgradesCurrentProgress[4] = 0;
                Main.PlayerState.UpgradesCurrentProgress[5] = 0;
                Main.PlayerState.UpgradesCurrentProgress[9] = 0;
                Main.PlayerState.UpgradesCurrentProgress[7] = 0;
                Main.PlayerState.UpgradesCurrentProgress[8] = 0;
                Main.PlayerState.UpgradesCurrentProgress[10] = 0;
                Main.PlayerState.UpgradesCurrentProgress[11] = 0;
                Main.PlayerState.UpgradesCurrentProgress[12] = 0;
                Main.PlayerState.UpgradesCurrentProgress[13] = 0;
                Gameplay.GamePaused = false;
                Gameplay.StartGuiAnimation(Gameplay.GuiAnimationType.None);
                Level.StartNewLevel(0, 0, Gameplay.GuiAnimationType.StartGame, customLevelFeatures: customFeatures);
                for (int i = 0; i < Character.CommonCharactersLimit; i++)
                {
                    Character.AllCharacters[i].GetComponent<Character>().SetState(Character.State.Disappeared);
                }
                // Slots 1 to 4 get Pink, Orange, Green and Yellow monsters, four different
                // colours, while slots 0 and 5 stay empty.
                Character.AllCharacters[1].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Pink);
                Character.AllCharacters[2].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Orange);
                Character.AllCharacters[3].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Green);
                Character.AllCharacters[4].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Yellow);
                // Coins are changed by 39 and hearts by -1 before the first tap, so the level
                // starts with one heart less than StartNewLevel set up.
                GameResources.ChangeCoins(39);
                GameResources.ChangeHearts(-1);
                // The fourth level's sequence has 46 entries. There is one RainbowSushi near the
                // middle, one GoldSingleSushi at the very end, and only a single Green food, fifth
                // from the end, while the other foods are Pink, Orange or Yellow.
                preparedItems = new List<PregeneratedItem>();
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Yellow));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Yellow));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Yellow));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Yellow));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.RainbowSushi, MonsterColors.Colors.Universal));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Yellow));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Yellow));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Yellow));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Yellow));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Yellow));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Yellow));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Green));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Pink));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Orange));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Yellow));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Group, MonsterColors.Colors.Yellow));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Food, Item.ItemSubclasses.Single, MonsterColors.Colors.Yellow));
                preparedItems.Add(new PregeneratedItem(Item.ItemClasses.Treasure, Item.ItemSubclasses.GoldSingleSushi, MonsterColors.Colors.Universal));
                FoodSnakeScript.SetSpecialItemsForScenario(new Queue<PregeneratedItem>(preparedItems));
                // Timeline of the fourth level: eight taps over about 13.15 s, the defeat window
                // hidden at about 13.45 s, then a 4 s hold, about 17.45 s in all.
                yield return new WaitForSeconds(2f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.25f);
                GameControls.SimulateGameplayTap(false);
            
                yield return new WaitForSeconds(0.6f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.12f);
                GameControls.SimulateGameplayTap(false);
            
                yield return new WaitForSeconds(1.8f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.12f);
                GameControls.SimulateGameplayTap(false);
            
                yield return new WaitForSeconds(2f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.42f);
                GameControls.SimulateGameplayTap(false);
            
                yield return new WaitForSeconds(0.6f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.6f);
                GameControls.SimulateGameplayTap(false);
                // Slot 0 gets a Pink monster after the fifth tap. Slot 1 is respawned as Green
                // after the sixth tap, replacing the Pink monster placed there at the start.
                Character.AllCharacters[0].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Pink);
                yield return new WaitForSeconds(1.8f);
            
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.42f);
                GameControls.SimulateGameplayTap(false);
                Character.AllCharacters[1].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Monster, MonsterColors.Colors.Green);
                yield return new WaitForSeconds(1.6f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.25f);
                GameControls.SimulateGameplayTap(false);
            
                yield return new WaitForSeconds(0.45f);
                GameControls.SimulateGameplayTap(true);
                yield return new WaitForSeconds(0.12f);
                GameControls.SimulateGameplayTap(false);
                yield return new WaitForSeconds(0.3f);
                // The defeat window and the Resources node are hidden 0.3 s after the last tap.
                // The following 4 s hold ends the pass, and the loop then continues with the next
                // screen size, or the coroutine finishes after the third pass.
                Main.DefeatWindow.gameObject.SetActive(false);
                Main.AnimatedGuiScene.transform.Find("Resources").gameObject.SetActive(false);
                yield return new WaitForSeconds(4f);
            }
        }
    }

}
