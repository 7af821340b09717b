/*
 * Runs the main menu screens. ShowMainMenu closes any open level, resets pause and gui layer, and
 * passes control to SelectTab. SelectTab refreshes the chosen tab's screen, applies side effects
 * of leaving the previous tab, syncs the landscape and portrait tab buttons, and activates only
 * the matching child of MenuScreens. Initialize creates the numbered world and scroller children
 * that UpdateLevelMap, UpdateLevelMapWorld and ChangeCurrentWorldInScroller later find by name.
 * Skin and palette choices live in static fields shared by the select methods and the
 * refresh-button methods.
 */
using System;
using System.Linq;

using UnityEngine;

namespace Assets.Scripts
{
  /// <summary>
  /// Every member is static, so the menu is driven through the class rather than through the
  /// attached component instance.
  /// </summary>
  class MainMenu : MonoBehaviour
  {
    /// <summary>
    /// SelectTab compares CurrentTab.ToString() with child names under MenuScreens and the tab
    /// button containers, so these names must match those scene objects exactly.
    /// </summary>
    public enum Tabs { Levels, Upgrades, Skins, Bank, Settings }

    /// <summary>
    /// Horizontal distance between worlds on the level map. World i is placed at x = 1.5 * i, and
    /// the scroller snaps to -1.5 * i to show it.
    /// </summary>
    public const float LevelMapWorldsInterval = 1.5f;
    /// <summary>
    /// Subtracted from the world interval in ChangeWorldsVisibility, so a world stays active only
    /// while it is closer than 1.45 to the view. At position -1.5 only world 1 qualifies, because
    /// its neighbours are exactly 1.5 away.
    /// </summary>
    public const float LevelMapWorldsIntervalCutError = 0.05f;
    /// <summary>
    /// Spacing of the world indicator dots. Dot i sits at 0.025 * (i - 5.5); for example, dot 0
    /// sits at -0.1375 and dot 6 at 0.0125.
    /// </summary>
    public const float LevelMapScrollerInterval = 0.025f;
    /// <summary>
    /// Used as the maximum scroll x, which lets the map be dragged 0.2 past the first world's snap
    /// point at 0.
    /// </summary>
    public const float LevelMapScrollerBumpLimit = 0.2f;
    /// <summary>
    /// Marks the current world's dot, collected gems, and the single gem on a locked bonus level.
    /// </summary>
    public const ColorPalettes.ColorTypes LevelMapScrollerActive = ColorPalettes.ColorTypes.BrightText;
    public const ColorPalettes.ColorTypes LevelMapScrollerEmpty = ColorPalettes.ColorTypes.Button;

    /// <summary>
    /// Holds the choices made in the change skins window; SelectTopSkin and SelectBottomSkin update
    /// them and redraw the preview from all three.
    /// </summary>
    public static MonsterColors.Colors SelectedMonsterColorForSkins = MonsterColors.Colors.Pink;
    public static MonsterSkins.TopSkinType SelectedTopSkin = MonsterSkins.TopSkinType.None;
    public static MonsterSkins.BottomSkinType SelectedBottomSkin = MonsterSkins.BottomSkinType.None;

    /// <summary>
    /// X scroll position of the worlds map; it is negative for later worlds, with world n at -1.5 *
    /// n. ChangeWorldsVisibility reads it, so it must be set before that call.
    /// </summary>
    public static float LevelMapScrollerPosition;

    /// <summary>
    /// Starts as Levels, the enum's zero value. SelectTab reads it as the previous tab before
    /// overwriting it.
    /// </summary>
    public static Tabs CurrentTab;



    /// <summary>
    /// Closes any running level first, then sets menu state and selects a tab. The tab screen is
    /// fully prepared before the gui animation starts and the scene is activated.
    /// </summary>
    public static void ShowMainMenu(Gameplay.GuiAnimationType guiAnimation, Tabs activeTab = Tabs.Levels, bool startGame = false)
    {
      GameTime.RefreshTime();

      Level.CloseLevel();

      Gameplay.GamePaused = false;
      // A very high layer while a game is starting keeps buttons on every lower gui layer from
      // taking input, while 0 lets every layer take it.
      GameGui.CurrentGuiLayer = startGame ? GameGui.LoadingScreenGuiLayer : 0; // equal to number of gui layers
      // Set before SelectTab so that code reacting to the tab change already sees the menu state.
      Gameplay.CurrentGameState = Gameplay.GameState.MainMenu;

      GameGui.UpdateGoldGui();

      // Runs before the scene is activated; Transform.Find still locates children of inactive
      // objects, so the tab setup works either way.
      SelectTab(activeTab);

      Gameplay.StartGuiAnimation(guiAnimation);

      Main.MainMenuScene.SetActive(true);
    }

    public static void HideMainMenu()
    {
      Main.MainMenuScene.SetActive(false);
    }

    /// <summary>
    /// The worlds map scroller gets its bounds and one snap step per world. Then one scroller dot
    /// and one world object are instantiated per world, each named by its 1-based number.
    /// </summary>
    public static void Initialize()
    {
      Transform scroller = Main.MainMenuScene.transform.Find("MenuScreens/Levels/Scroller");

      Transform worldsMap = Main.MainMenuScene.transform.Find("MenuScreens/Levels/Worlds");

      Scroller worldsMapScroller = worldsMap.GetComponent<Scroller>();
      // Only the x bounds matter; y stays 0 because the map scrolls horizontally.
      worldsMapScroller.MinScrollPosition = new Vector2(-15.2f, 0);
      worldsMapScroller.MaxScrollPosition = new Vector2(LevelMapScrollerBumpLimit, 0);
      // ScrollStepsX is indexed by world number, which lets UpdateLevelMap set CurrentBestStep to
      // the current world directly.
      worldsMapScroller.ScrollStepsX = new float[Balance.NumberOfWorlds];

      for (int i = 0; i < Balance.NumberOfWorlds; i++)
      {
        // Snap point for world i: world 0 at 0, world 3 at -4.5.
        worldsMapScroller.ScrollStepsX[i] = -LevelMapWorldsInterval * i;



        // create sliders of the Scroller

        GameObject newSlider = Instantiate(Resources.Load("MainMenu/Levels/ScrollerPart")) as GameObject;

        // The 1-based name is how ChangeCurrentWorldInScroller finds dot i, as scroller.Find((i +
        // 1).ToString()).
        newSlider.name = (i + 1).ToString();

        newSlider.GetComponent<SpriteGameRenderer>().ChangeParent(scroller);

        // Dots are laid out left to right at the scroller interval, offset by -5.5 steps.
        newSlider.GetComponent<SpriteGameRenderer>().XByGameField =
          LevelMapScrollerInterval * (-5.5f + i);



        // create the levels for every world

        GameObject newWorld = Instantiate(Resources.Load("MainMenu/Levels/World")) as GameObject;

        // UpdateLevelMapWorld and ChangeWorldsVisibility look worlds up by this name, "Worlds/" +
        // (i + 1).
        newWorld.name = (i + 1).ToString();

        newWorld.GetComponent<SpriteGameRenderer>().ChangeParent(worldsMap);
      }
    }

    /// <summary>
    /// Brings a tab up to date and makes it the only visible screen. The work runs in this order:
    /// refresh the entered tab, clean up the left tab, maybe ask for a rating, update hints, then
    /// sync the buttons and screens.
    /// </summary>
    public static void SelectTab(Tabs selectedTab)
    {
      // The previous tab decides the clean-up steps below and whether the rating prompt may appear
      // on entering Levels.
      Tabs lastTab = CurrentTab;

      CurrentTab = selectedTab;

      if (CurrentTab == Tabs.Levels)
      {
        // Fires at most once per player: the flag is stored in PlayerState and set before the
        // event is sent.
        if (Main.PlayerState.TutorialCompleted &&
          !Main.PlayerState.AnalyticsEventOpenLevelsTab)
        {
          Main.PlayerState.AnalyticsEventOpenLevelsTab = true;

          GameAnalytics.FirstLevelEvent(Level.LevelAnalyticsEventType.OpenLevelsTab);
        }



        // Recomputes the whole map each time the tab is selected, including the scroll position
        // snapped to the current world.
        UpdateLevelMap();

        // Asks for notification permission only once the third level of the first world has at
        // least one gem.
        if (Notifications.NotificationsSchedulingIsAllowed &&
            Main.PlayerState.Worlds[0].Levels[2].GemsSummary() > 0)
        {
          Notifications.AskForLocalNotificationPermission();
        }
      }
      else if (CurrentTab == Tabs.Upgrades)
      {
        HintWindow.HideHintWindow(Main.MainMenuScene.transform.Find("MenuScreens/Upgrades/HintWindow"));

        HintWindow.HideHintWindow(Main.MainMenuScene.transform.Find("MenuScreens/Upgrades/AchievementHintWindow"));

        // Upgrade bars are redrawn before the scroll limits are recalculated.
        GameGui.RefreshAllUpgradeBars();

        GameGui.MainMenuUpgradesChangeScrollLimits();
      }
      else if (CurrentTab == Tabs.Skins)
      {
        GameGui.RefreshAllNewSkinsAvailableIcons();

        GameGui.RefreshNewPalettesAvailableIcon();

        RefreshAllSkinsPreview();

        HintWindow.HideHintWindow(Main.MainMenuScene.transform.Find("MenuScreens/Skins/AchievementHintWindow"));

        GameGui.ChangeSkinsWindowChangeScrollLimits();

        // Both change windows are hidden whenever the Skins tab is entered, so it always opens on
        // its overview.
        GameGui.SetChangeSkinsWindowVisibility(Main.MainMenuScene.transform.Find("MenuScreens/Skins/ChangeSkinsWindow"), false);

        GameGui.ChangePalettesWindowChangeScrollLimits();

        GameGui.SetChangePalettesWindowVisibility(Main.MainMenuScene.transform.Find("MenuScreens/Skins/ChangePalettesWindow"), false);
      }
      else if (CurrentTab == Tabs.Bank)
      {
        GameGui.RefreshBank();

        GameGui.MainMenuBankChangeScrollLimits();

        // The special offer highlight appears only while some offers are still marked new; leaving
        // Bank clears that list below.
        if (Main.PlayerState.AvailableNewSpecialOffers.Count > 0)
        {
          Bank.HighlightSpecialOffer();
        }
      }
      else if (CurrentTab == Tabs.Settings)
      {
        GameGui.SetChangeLocaleWindowVisibility(Main.MainMenuScene.transform.Find("MenuScreens/Settings/SettingsWindow/ChangeLocaleWindow"), false);

        GameGui.SetAboutWindowVisibility(Main.MainMenuScene.transform.Find("MenuScreens/Settings/SettingsWindow/AboutWindow"), false);

        // All seven flags are passed as true, so every settings control is refreshed.
        GameGui.UpdateSettingsControls(Main.MainMenuScene.transform.Find("MenuScreens/Settings/SettingsWindow/SettingsControls"), true, true, true, true, true, true, true);
      }



      // remove all upgrades from new available if got out of upgrades tab

      if (lastTab == Tabs.Upgrades && CurrentTab != Tabs.Upgrades)
      {
        // Applies only on a real exit from Upgrades; reselecting Upgrades keeps the new marks.
        Upgrades.RemoveAllUpgradesFromNewAvailable(false);
      }

      // remove all special offers from new available if got out of special offers tab
      if (lastTab == Tabs.Bank && CurrentTab != Tabs.Bank &&
          Main.PlayerState.AvailableNewSpecialOffers.Count > 0)
      {
        // Cleared and saved only when the list has entries, which avoids a save on every exit from
        // Bank.
        Main.PlayerState.AvailableNewSpecialOffers.Clear();

        PlayerState.Save("removed all special offers from new available");
      }



      // ask player to rate in store if player satisfaction level is high enough
      if (CurrentTab == Tabs.Levels && lastTab != Tabs.Levels && Platform.SupportsRateInStoreWindow() && !Main.PlayerState.RatedInStore &&
        !Main.PlayerState.DontAskToRateInStore && Gameplay.DateOfPlayerLastSatisfactionForRatingGame != null)
      {
        // && binds tighter than ||, so each line is one tier: the ask count must be below the tier
        // and that tier's level must have gems. For example, with zero asks and gems on world 1
        // level 5 the player is asked; after that ask the count is 1, so world 3 level 9 is needed
        // next.
        if (Main.PlayerState.AskedPlayerToRateGameTimes < 1 && Main.PlayerState.Worlds[0].Levels[4].GemsSummary() > 0
          || Main.PlayerState.AskedPlayerToRateGameTimes < 2 && Main.PlayerState.Worlds[2].Levels[8].GemsSummary() > 0
          || Main.PlayerState.AskedPlayerToRateGameTimes < 3 && Main.PlayerState.Worlds[8].Levels[8].GemsSummary() > 0)
        {
          // Reached only when Levels is newly entered, not when it is reselected, so repeated taps
          // cannot trigger the prompt.
          MainMenu.AskPlayerToRateGame();
        }
      }



      ShowHighlightingTabsHints();



      // The landscape background is shown only on Levels, while the portrait one is shown on
      // Upgrades or Bank.
      Main.MainMenuScene.transform.Find("Overlay/Tabs/Landscape/Background").gameObject.SetActive(
        CurrentTab == Tabs.Levels);

      // The button whose name equals the current tab is pressed and all others are released. Every
      // child is visited, so a stale pressed state cannot remain.
      foreach (Transform tab in Main.MainMenuScene.transform.Find("Overlay/Tabs/Landscape/Tabs"))
      {
        if (tab.name != CurrentTab.ToString())
        {
          tab.GetComponent<GameButton>().ReleaseThisButton(true);
        }
        else
        {
          tab.GetComponent<GameButton>().PressThisButton(true);
        }
      }



      Main.MainMenuScene.transform.Find("Overlay/Tabs/Portrait/Background").gameObject.SetActive(
        CurrentTab == Tabs.Upgrades || CurrentTab == Tabs.Bank);

      foreach (Transform tab in Main.MainMenuScene.transform.Find("Overlay/Tabs/Portrait/Tabs"))
      {
        if (tab.name != CurrentTab.ToString())
        {
          tab.GetComponent<GameButton>().ReleaseThisButton(true);
        }
        else
        {
          tab.GetComponent<GameButton>().PressThisButton(true);
        }
      }



      // Exactly the screen named after CurrentTab is activated; a tab with no matching screen
      // would leave all of them hidden.
      foreach (Transform menuScreen in Main.MainMenuScene.transform.Find("MenuScreens"))
      {
        if (menuScreen.name != CurrentTab.ToString())
        {
          menuScreen.gameObject.SetActive(false);
        }
        else
        {
          menuScreen.gameObject.SetActive(true);
        }
      }



      GameGui.RefreshAvailableNewUpgradesIcons();
    }

    /// <summary>
    /// Guides a new player in two stages. Until an upgrade is bought, the Upgrades tab is
    /// highlighted unless it is open. After that, until a normal level is completed, the Levels tab
    /// is highlighted, or the first level button is highlighted when Levels is open. The two stages
    /// never overlap because the second requires AtLeastOneUpgradeBought.
    /// </summary>
    public static void ShowHighlightingTabsHints()
    {
      // upgrades hint (highlight it if the player hasn't bought any upgrades yet)
      bool hightlightUpgradesVisibleLandscapeTab = false;
      bool hightlightUpgradesVisiblePortraitTab = false;
      if (!Main.PlayerState.AtLeastOneUpgradeBought)
      {
        if (CurrentTab != Tabs.Upgrades)
        {
          hightlightUpgradesVisibleLandscapeTab = true;
          hightlightUpgradesVisiblePortraitTab = true;
        }
      }



      // levels hint (highlight it if the player hasn't completed any normal levels yet)
      bool hightlightLevelsVisibleLandscapeTab = false;
      bool hightlightLevelsVisiblePortraitTab = false;
      bool hightlightFirstLevelInLevelsMap = false;
      if (Main.PlayerState.AtLeastOneUpgradeBought && !Main.PlayerState.AtLeastOneNormalLevelCompleted)
      {
        if (CurrentTab == Tabs.Levels)
        {
          hightlightFirstLevelInLevelsMap = true;
        }
        else
        {
          hightlightLevelsVisibleLandscapeTab = true;
          hightlightLevelsVisiblePortraitTab = true;
        }
      }



      // All five targets are always written, so highlights from an earlier stage are switched off.
      Main.MainMenuScene.transform.Find("Overlay/Tabs/Landscape/Tabs/Upgrades").GetComponent<GameButton>().SetHighlightedState(
        hightlightUpgradesVisibleLandscapeTab);

      Main.MainMenuScene.transform.Find("Overlay/Tabs/Landscape/Tabs/Levels").GetComponent<GameButton>().SetHighlightedState(
        hightlightLevelsVisibleLandscapeTab);

      Main.MainMenuScene.transform.Find("Overlay/Tabs/Portrait/Tabs/Upgrades").GetComponent<GameButton>().SetHighlightedState(
        hightlightUpgradesVisiblePortraitTab);

      Main.MainMenuScene.transform.Find("Overlay/Tabs/Portrait/Tabs/Levels").GetComponent<GameButton>().SetHighlightedState(
        hightlightLevelsVisiblePortraitTab);

      // Level button "1" in world "1", the first level of the first world.
      Main.MainMenuScene.transform.Find("MenuScreens/Levels/Worlds/1/1").GetComponent<GameButton>().SetHighlightedState(
        hightlightFirstLevelInLevelsMap);
    }

    /// <summary>
    /// Recolours the world dots. The current world's dot gets the active colour and the others the
    /// empty colour. Unreached worlds are drawn translucent, with a distinct transparency for the
    /// selected one.
    /// </summary>
    public static void ChangeCurrentWorldInScroller()
    {
      Transform scroller = Main.MainMenuScene.transform.Find("MenuScreens/Levels/Scroller");

      for (int i = 0; i < Balance.NumberOfWorlds; i++)
      {
        // A world is reached when it is the first one or when level 9 (index 8) of the previous
        // world has a gem. The same rule unlocks level 1 in UpdateLevelMapWorld.
        bool worldIsReached =
          i == 0 ||
          i > 0 && Main.PlayerState.Worlds[i - 1].Levels[8].GemsSummary() > 0;

        Transform slider = scroller.Find((i + 1).ToString());

        slider.GetComponent<SpriteGameRenderer>().ColorTypes[0] = (i == Main.PlayerState.CurrentWorld) ? LevelMapScrollerActive : LevelMapScrollerEmpty;

        // Alpha is 1 for reached worlds; otherwise it uses the selected or unselected locked
        // transparency, depending on whether the dot is the current world.
        slider.GetComponent<tk2dSprite>().color = RgbColor.AddTransparencyToColor(
          slider.GetComponent<tk2dSprite>().color,
          (worldIsReached) ? 1 : i == Main.PlayerState.CurrentWorld ? GameGui.MainMenuLevelScrollerSelectedLockedTransparency : GameGui.MainMenuLevelScrollerUnselectedLockedTransparency);
      }
    }

    /// <summary>
    /// Activates only worlds near the scroll position. At position -0.75, halfway between worlds 0
    /// and 1, both are 0.75 away and stay active; at -1.5 only world 1 is active.
    /// </summary>
    public static void ChangeWorldsVisibility()
    {
      for (int i = 0; i < Balance.NumberOfWorlds; i++)
      {
        Main.MainMenuScene.transform.Find("MenuScreens/Levels/Worlds/" + (i + 1)).gameObject.SetActive(
          Mathf.Abs(-LevelMapScrollerPosition - LevelMapWorldsInterval * i) < LevelMapWorldsInterval - LevelMapWorldsIntervalCutError);
      }
    }

    public static void UpdateLevelMap()
    {
      // Snaps to the current world; for example, CurrentWorld 2 gives -3.0.
      LevelMapScrollerPosition = -Main.PlayerState.CurrentWorld * LevelMapWorldsInterval;

      Scroller worldsMapScroller = Main.MainMenuScene.transform.Find("MenuScreens/Levels/Worlds").GetComponent<Scroller>();

      worldsMapScroller.CurrentScrollPosition = new Vector2(LevelMapScrollerPosition, 0);

      // CurrentBestStep is a ScrollStepsX index, which Initialize makes equal to the world number.
      worldsMapScroller.CurrentBestStep = Main.PlayerState.CurrentWorld;

      for (int i = 0; i < Balance.NumberOfWorlds; i++)
      {
        UpdateLevelMapWorld(i);
      }

      // Runs after LevelMapScrollerPosition is set, because it reads that position.
      ChangeWorldsVisibility();

      ChangeCurrentWorldInScroller();
    }

    /// <summary>
    /// Places one world and sets the lock state, gem display and button lock for each level button
    /// in it. Numbered children "1" to "9" map to level indices 0 to 8. Bonus1 to Bonus3 map to
    /// indices 9 to 11, and each unlocks once the gems on its group of three preceding levels reach
    /// Balance.GemsForBonusLevelUnlock.
    /// </summary>
    public static void UpdateLevelMapWorld(int worldNumber)
    {
      Transform world = Main.MainMenuScene.transform.Find("MenuScreens/Levels/Worlds/" + (worldNumber + 1));

      // The world's x offset is the negative of its scroll step, so scrolling to -1.5 * n brings
      // world n to the origin.
      world.GetComponent<SpriteGameRenderer>().XByGameField = LevelMapWorldsInterval * worldNumber;

      foreach (Transform levelButton in world)
      {
        #region levels unlocking

        string levelButtonName = levelButton.name;

        int levelButtonNumber = 0;

        bool levelIsUnlocked = false;

        bool specialLevel = false;

        int gemsOnTheseLevels = 0;

        if (levelButtonName == "Bonus1" || levelButtonName == "Bonus2" || levelButtonName == "Bonus3")
        {
          specialLevel = true;

          if (levelButtonName == "Bonus1")
          {
            levelButtonNumber = 9;

            // Bonus1 counts levels 1 to 3, Bonus2 levels 4 to 6 and Bonus3 levels 7 to 9 of the
            // same world.
            gemsOnTheseLevels = Main.PlayerState.Worlds[worldNumber].Levels[0].GemsSummary() +
              Main.PlayerState.Worlds[worldNumber].Levels[1].GemsSummary() +
              Main.PlayerState.Worlds[worldNumber].Levels[2].GemsSummary();

            if (gemsOnTheseLevels >= Balance.GemsForBonusLevelUnlock)
            {
              levelIsUnlocked = true;
            }
          }
          else if (levelButtonName == "Bonus2")
          {
            levelButtonNumber = 10;

            gemsOnTheseLevels = Main.PlayerState.Worlds[worldNumber].Levels[3].GemsSummary() +
              Main.PlayerState.Worlds[worldNumber].Levels[4].GemsSummary() +
              Main.PlayerState.Worlds[worldNumber].Levels[5].GemsSummary();

            if (gemsOnTheseLevels >= Balance.GemsForBonusLevelUnlock)
            {
              levelIsUnlocked = true;
            }
          }
          else if (levelButtonName == "Bonus3")
          {
            levelButtonNumber = 11;

            gemsOnTheseLevels = Main.PlayerState.Worlds[worldNumber].Levels[6].GemsSummary() +
              Main.PlayerState.Worlds[worldNumber].Levels[7].GemsSummary() +
              Main.PlayerState.Worlds[worldNumber].Levels[8].GemsSummary();

            if (gemsOnTheseLevels >= Balance.GemsForBonusLevelUnlock)
            {
              levelIsUnlocked = true;
            }
          }
        }
        else
        {
          // Any child that is not a bonus must have a numeric name; Convert.ToInt32 throws a
          // FormatException otherwise.
          levelButtonNumber = Convert.ToInt32(levelButton.name) - 1;

          if (levelButtonNumber == 0) // if this is level 1 in a world
          {
            if (worldNumber == 0)
            {
              levelIsUnlocked = true; // first world is available from the start
            }
            else if (Main.PlayerState.Worlds[worldNumber - 1].Levels[8].GemsSummary() > 0) // if this is a new world, check if the previous world is complete
            {
              levelIsUnlocked = true; // unlocking new worlds sequentially
            }
          }
          else if (Main.PlayerState.Worlds[worldNumber].Levels[levelButtonNumber - 1].GemsSummary() > 0) // all next levels in all worlds
          {
            levelIsUnlocked = true;
          }
        }

        if (levelIsUnlocked)
        {
          #region unlock button (if unlocked)

          levelButton.Find("LevelNumber").gameObject.SetActive(true);

          levelButton.Find("Lock").gameObject.SetActive(false);

          levelButton.Find("Substrate").gameObject.SetActive(true);

          levelButton.Find("Substrate/Gems/Gem1").gameObject.SetActive(true);

          levelButton.Find("Substrate/Gems/Gem2").gameObject.SetActive(true);

          levelButton.Find("Substrate/Gems/Gem3").gameObject.SetActive(true);

          int gemsCollected = Main.PlayerState.Worlds[worldNumber].Levels[levelButtonNumber].GemsSummary();

          // Lights the first gemsCollected of the three gems. For example, 2 gems make Gem1 and
          // Gem2 active-coloured and shining, while Gem3 is dark.
          for (int i = 0; i < 3; i++)
          {
            bool gemCollected = (i < gemsCollected);

            int gemNumber = i + 1;

            levelButton.Find("Substrate/Gems/Gem" + (gemNumber)).GetComponent<SpriteGameRenderer>().ColorTypes[0] = gemCollected ? LevelMapScrollerActive : ColorPalettes.ColorTypes.TabDarkPressed;

            levelButton.Find("Substrate/Gems/Gem" + (gemNumber) + "/GemShining" + (gemNumber)).gameObject.SetActive(gemCollected);
          }

          #endregion
        }
        else
        {
          #region lock button (if not yet unlocked)

          levelButton.Find("LevelNumber").gameObject.SetActive(false);

          levelButton.Find("Lock").gameObject.SetActive(true);

          // A locked bonus level keeps its substrate visible so the gem requirement can be shown
          // below.
          if (specialLevel)
          {
            levelButton.Find("Substrate").gameObject.SetActive(true);
          }
          else
          {
            levelButton.Find("Substrate").gameObject.SetActive(false);
          }

          #endregion
        }

        if (specialLevel)
        {
          if (levelIsUnlocked)
          {
            levelButton.Find("Substrate/GemsRequired").gameObject.SetActive(false);
          }
          else
          {
            // A locked bonus shows a single lit gem next to a text of the gems held over the
            // threshold, such as 4 followed by the required count. This overrides the three-gem
            // display set above.
            levelButton.Find("Substrate/Gems/Gem1").gameObject.SetActive(true);

            levelButton.Find("Substrate/Gems/Gem2").gameObject.SetActive(false);

            levelButton.Find("Substrate/Gems/Gem3").gameObject.SetActive(false);

            levelButton.Find("Substrate/Gems/Gem1").GetComponent<SpriteGameRenderer>().ColorTypes[0] = LevelMapScrollerActive;

            levelButton.Find("Substrate/Gems/Gem1/GemShining1").gameObject.SetActive(true);



            levelButton.Find("Substrate/GemsRequired").gameObject.SetActive(true);

            levelButton.Find("Substrate/GemsRequired").GetComponent<TextMesh>().text = gemsOnTheseLevels + "/" + Balance.GemsForBonusLevelUnlock;
          }
        }

        // Locking the GameButton keeps locked levels from being started, in step with the lock
        // icon.
        levelButton.GetComponent<GameButton>().Locked = !levelIsUnlocked;

        #endregion
      }
    }

    public static void OpenStartLevelWindow()
    {
      // Like the levels tab analytics event, this is sent once per player because the flag is
      // saved in PlayerState.
      if (!Main.PlayerState.AnalyticsEventOpenStartLevelWindow)
      {
        Main.PlayerState.AnalyticsEventOpenStartLevelWindow = true;

        GameAnalytics.FirstLevelEvent(Level.LevelAnalyticsEventType.OpenStartLevelWindow);
      }



      Gameplay.StartGuiAnimation(Gameplay.GuiAnimationType.StartLevelWindowAppear);
    }

    public static void CloseStartLevelWindow()
    {
      Gameplay.StartGuiAnimation(Gameplay.GuiAnimationType.StartLevelWindowQuit);
    }

    /// <summary>
    /// Counts and saves the request before showing anything, so the next check in SelectTab moves
    /// on to the next tier. The store window is the branch taken, because inGameReviews is fixed to
    /// false.
    /// </summary>
    public static void AskPlayerToRateGame()
    {
      Gameplay.SetPlayerSatisfactionForRatingGame(false);

      Main.PlayerState.AskedPlayerToRateGameTimes += 1;

      PlayerState.Save("asked player to rate game");

      bool inGameReviews = false;

      if (inGameReviews)
      {
        DebugGame.Log("Requested store review (in game)");
      }
      else
      {
        OpenRateInStoreWindow();
      }
    }

    // rate in store window
    public static void OpenRateInStoreWindow()
    {
      // The title's [0] placeholder is replaced by the localized game name, then the text is
      // wrapped at 28.
      string windowTitle = Localization.AddLineBreaks(Localization.GetLocalizedText("#rate_in_store_window_title").Replace("[0]", Localization.GetLocalizedText("#game_name")), 28);

      // Japanese and Korean titles use smaller characters than the 0.004 default.
      Main.RateInStoreWindow.transform.Find("Window/Title").GetComponent<TextMesh>().characterSize =
          (Main.PlayerState.Locale == Localization.Locales.ja) ? 0.0025f :
            (Main.PlayerState.Locale == Localization.Locales.ko) ? 0.0027f :
              0.004f;

      Main.RateInStoreWindow.transform.Find("Window/Title").GetComponent<TextMesh>().text = windowTitle;



      Main.RateInStoreWindow.transform.Find("Window/Description").GetComponent<TextMesh>().characterSize =
          (Main.PlayerState.Locale == Localization.Locales.ja) ? 0.0032f :
            0.0035f;

      // The description moves down to 0.19 when the title wrapped onto two lines, making room for
      // the extra line.
      Main.RateInStoreWindow.transform.Find("Window/Description").GetComponent<SpriteGameRenderer>().YByGameField =
          (windowTitle.Contains("\n")) ? 0.19f : 0.23f;

      Main.RateInStoreWindow.transform.Find("Window/Description").GetComponent<TextMesh>().text =
          Localization.AddLineBreaks(Localization.GetLocalizedText("#rate_in_store_window_description").Replace("[0]", OutsideApp.CurrentStoreLocalizedName()), 31);



      TextMesh rateButtonText = Main.RateInStoreWindow.transform.Find("Window/Buttons/ButtonRate/Text").GetComponent<TextMesh>();

      rateButtonText.text = Localization.GetLocalizedText("#rate_in_store_window_rate");

      // The measured width is scaled up for hieroglyph locales before it is used to place the
      // icon.
      float rateButtonTextLength = GameGui.GetTextLength(rateButtonText);

      if (Localization.CurrentLocaleUsesHieroglyphs())
      {
        rateButtonTextLength *= Localization.HieroglyphSizeMultiplier;
      }

      // Puts the icon 0.02 past the right edge of the centred text; a text 0.2 wide puts it at
      // 0.12.
      Main.RateInStoreWindow.transform.Find("Window/Buttons/ButtonRate/Icon").GetComponent<SpriteGameRenderer>().XByGameField =
        0.02f + rateButtonTextLength * 0.5f;



      Main.RateInStoreWindow.transform.Find("Window/Buttons/ButtonAskMeLater/Text").GetComponent<TextMesh>().text =
        Localization.GetLocalizedText("#rate_in_store_window_ask_me_later", 21);

      Main.RateInStoreWindow.transform.Find("Window/Buttons/ButtonDontAskAgain/Text").GetComponent<TextMesh>().text =
        Localization.GetLocalizedText("#rate_in_store_window_dont_ask_again", 21);



      Gameplay.StartGuiAnimation(Gameplay.GuiAnimationType.RateInStoreWindowAppear);
    }

    public static void CloseRateInStoreWindow()
    {
      Gameplay.StartGuiAnimation(Gameplay.GuiAnimationType.RateInStoreWindowQuit);
    }

    // palettes
    public static void SelectPalette(ColorPalettes.PaletteTypes palette)
    {
      // The previous palette is kept so that its bar can be redrawn as unselected. Bars are found
      // by children named after the palette's integer value.
      ColorPalettes.PaletteTypes lastPalette = GameGui.CurrentPalette;

      GameGui.CurrentPalette = palette;

      // Selecting a palette removes its "new" mark, including any duplicate entries.
      Main.PlayerState.AvailableNewPalettes.RemoveAll(item => item == palette);

      GameGui.RefreshPaletteBar(Main.MainMenuChangePalettesList.Find(((int)lastPalette).ToString()));

      GameGui.RefreshPaletteBar(Main.MainMenuChangePalettesList.Find(((int)palette).ToString()));

      // The palette is applied to the whole gui as soon as it is selected, whether or not it is
      // unlocked. Only the yes button's lock reflects ownership.
      ColorPalettes.ChangePaletteAppearance(GameGui.CurrentPalette);

      RefreshChangePaletteYesButton();
    }

    // skins
    public static void SelectTopSkin(MonsterSkins.TopSkinType skinType)
    {
      // Same flow as SelectPalette. The preview combines the new top skin with the current colour
      // and bottom skin.
      MonsterSkins.TopSkinType lastTopSkin = SelectedTopSkin;

      SelectedTopSkin = skinType;

      Main.PlayerState.AvailableNewTopSkins.RemoveAll(item => item == skinType);

      GameGui.RefreshSkinBar(Main.MainMenuChangeTopSkinsList.Find(((int)lastTopSkin).ToString()), MonsterSkins.SkinPosition.Top);

      GameGui.RefreshSkinBar(Main.MainMenuChangeTopSkinsList.Find(((int)skinType).ToString()), MonsterSkins.SkinPosition.Top);



      GameGui.RefreshMonsterSkinPreview(
          Main.MainMenuScene.transform.Find("MenuScreens/Skins/ChangeSkinsWindow/MonsterPreview"), SelectedMonsterColorForSkins, SelectedTopSkin, SelectedBottomSkin);



      RefreshChangeSkinYesButton();
    }

    public static void SelectBottomSkin(MonsterSkins.BottomSkinType skinType)
    {
      MonsterSkins.BottomSkinType lastBottomSkin = SelectedBottomSkin;

      SelectedBottomSkin = skinType;

      Main.PlayerState.AvailableNewBottomSkins.RemoveAll(item => item == skinType);

      GameGui.RefreshSkinBar(Main.MainMenuChangeBottomSkinsList.Find(((int)lastBottomSkin).ToString()), MonsterSkins.SkinPosition.Bottom);

      GameGui.RefreshSkinBar(Main.MainMenuChangeBottomSkinsList.Find(((int)skinType).ToString()), MonsterSkins.SkinPosition.Bottom);



      GameGui.RefreshMonsterSkinPreview(
          Main.MainMenuScene.transform.Find("MenuScreens/Skins/ChangeSkinsWindow/MonsterPreview"), SelectedMonsterColorForSkins, SelectedTopSkin, SelectedBottomSkin);



      RefreshChangeSkinYesButton();
    }

    /// <summary>
    /// The yes button is locked when a selected skin other than None has an unlocked value of 0.
    /// None never blocks confirmation.
    /// </summary>
    public static void RefreshChangeSkinYesButton()
    {
      bool yesButtonLocked = false;

      if (SelectedTopSkin != MonsterSkins.TopSkinType.None &&
          Main.PlayerState.TopSkinsUnlocked[(int)SelectedTopSkin] == 0)
      {
        yesButtonLocked = true;
      }

      // The bottom skin is checked only if the top skin did not already lock the button.
      if (!yesButtonLocked && SelectedBottomSkin != MonsterSkins.BottomSkinType.None &&
          Main.PlayerState.BottomSkinsUnlocked[(int)SelectedBottomSkin] == 0)
      {
        yesButtonLocked = true;
      }

      Main.MainMenuScene.transform.Find("MenuScreens/Skins/ChangeSkinsWindow/Buttons/ButtonYes").GetComponent<GameButton>().Locked = yesButtonLocked;

      Main.MainMenuScene.transform.Find("MenuScreens/Skins/ChangeSkinsWindow/Buttons/ButtonYes/Locked").gameObject.SetActive(yesButtonLocked);
    }

    public static void RefreshChangePaletteYesButton()
    {
      // The palette's entry in PalettesUnlocked decides the lock; 0 means not unlocked.
      bool yesButtonLocked = Main.PlayerState.PalettesUnlocked[(int)GameGui.CurrentPalette] == 0;

      Main.MainMenuScene.transform.Find("MenuScreens/Skins/ChangePalettesWindow/Buttons/ButtonYes").GetComponent<GameButton>().Locked = yesButtonLocked;

      Main.MainMenuScene.transform.Find("MenuScreens/Skins/ChangePalettesWindow/Buttons/ButtonYes/Locked").gameObject.SetActive(yesButtonLocked);
    }

    private static void RefreshAllSkinsPreview()
    {
      for (int i = 0; i < EnumMethods.CountEnum<MonsterColors.Colors>() - 1; i++) // - 1 because we don't need universal color
      {
        // Index i serves both as the colour, cast to Pink onward, and as the index into the
        // player's current top and bottom skin arrays.
        GameGui.RefreshMonsterSkinPreview(Main.MainMenuScene.transform.Find("MenuScreens/Skins/Block1/" + (MonsterColors.Colors)i + "/MonsterPreview"),
          (MonsterColors.Colors)i, Main.PlayerState.CurrentTopSkins[i], Main.PlayerState.CurrentBottomSkins[i]);
      }
    }
  }
}
