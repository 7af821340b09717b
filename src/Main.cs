/*
 * Holds static references to scene objects, GUI parts, audio sources and player state, so other
 * game code can reach them without lookups. It also builds the main-menu list rows and runs the
 * per-frame update. Start hands initial loading to DelayedMethods. Each Generate method finds a
 * list container under MainMenuScene and instantiates one prefab per enum value. It names each row
 * by its index, reparents it and configures its sprites, colours, purchase ids and button zones,
 * so MainMenuScene and MainMenuListsForbiddenZone must be set before any Generate call. Update
 * calls the game systems in a fixed order, and input and screen checks wait until GameLoaded is
 * true.
 */
using System;
using UnityEngine;

namespace Assets.Scripts
{
	public class Main: MonoBehaviour
  {
    /// <summary>
    /// Start calls into this, so it has to be assigned before this component's Start runs.
    /// </summary>
    public static DelayedMethodsScript DelayedMethods;
    /// <summary>
    /// Gates the screen-ratio check and control detection in Update; until it is true, only the
    /// other per-frame steps run.
    /// </summary>
    public static bool GameLoaded;
    public static IapPurchaser IapPurchaser;
    public static Transform GameLoader;
    public static tk2dClippedSprite LoadProgressBar;
    public static GameObject MainObject;    
    public static GameObject MainMenuScene;
    public static GameObject MainMenuTabsLandscape;
    public static GameObject MainMenuTabsPortrait;
    public static TextMesh MainMenuGoldNumber;
    public static SpriteGameRenderer MainMenuGoldSubstrate;
    public static Transform MainMenuUpgradesList;
    public static Transform MainMenuBankList;
    public static Transform MainMenuChangePalettesList;
    public static Transform MainMenuChangeTopSkinsList;
    public static Transform MainMenuChangeBottomSkinsList;    
    public static GameObject MainMenuResources;
    /// <summary>
    /// Read by every Generate method when it registers the zone with each row's buttons, so it must
    /// be assigned before those methods run.
    /// </summary>
    public static SpriteGameRenderer MainMenuListsForbiddenZone;
    public static GameObject AnimatedGuiScene;
    public static GameObject LoadingOverlay;
    public static tk2dSprite FadeIn;
    public static tk2dSprite AnimatedResourcesFadeIn;
    public static TextMesh AnimatedGuiSceneGoldNumber;
    public static SpriteGameRenderer AnimatedGuiSceneGoldSubstrate;
    public static SpriteGameRenderer AnimatedGuiResources;

    public static SpriteGameRenderer StartLevelWindow;
    public static SpriteGameRenderer RateInStoreWindow;
    public static SpriteGameRenderer DefeatWindow;
    public static SpriteGameRenderer PauseWindow;
    public static SpriteGameRenderer VictoryWindow;
    public static TextMesh DefeatWindowCoinsBarNumberText;
    public static TextMesh DefeatWindowCoinsBarNumberMaxText;
    public static SpriteGameRenderer DefeatWindowCoinsBarNumbers;
    public static Transform RewardHintWindow;

    public static SpriteGameRenderer LoadingScreenTopPart;
    public static SpriteGameRenderer LoadingScreenBottomPart;
    public static tk2dSprite GameLoaderFadeIn;

    public static SpriteGameRenderer AnimatedCoinsIcon;
    public static tk2dSprite AnimatedCoinsIconSprite;
    public static TextMesh AnimatedCoinsNumberText;
    public static TextMesh AnimatedCoinsNumberMaxText;
    public static SpriteGameRenderer AnimatedCoinsNumber;
    public static SpriteGameRenderer AnimatedCoinsNumberMax;
    public static SpriteGameRenderer AnimatedCoinsNumbers;
    public static SpriteGameRenderer AnimatedHeartsIcon;
    public static tk2dSprite AnimatedHeartsIconSprite;
    public static tk2dSpriteAnimator AnimatedHeartsIconSpriteAnimator;
    public static TextMesh AnimatedHeartsNumberText;
    public static SpriteGameRenderer AnimatedHeartsNumber;
    
    public static GameObject AnimatedCoins;
    public static GameObject AnimatedHearts;

    public static GameObject LevelScene;
    public static GameObject LevelSceneCoins;
    public static GameObject LevelSceneHearts;
    public static TextMesh LevelSceneCoinsNumberText;
    public static TextMesh LevelSceneCoinsNumberMaxText;
    public static SpriteGameRenderer LevelSceneCoinsNumbers;
    public static TextMesh LevelSceneHeartsNumberText;
    public static Transform LevelTimer;
    public static TextMesh LevelTimerText;

    public static GameObject FoodSnake;
    public static GameObject Items;
    public static Transform ItemsPool;
    public const int ItemsPoolSize = 23;
    public static GameObject FloatingTexts;
    public static Transform FloatingTextsPool;
    public const int FloatingTextsPoolSize = 10;
    public static GameObject Characters;
    public static GameObject Trash;

    public static GameObject MusicObject;
    public static GameObject SoundsObject;
    public static GameObject DebugText;
    public static Transform DemoMessage;
    public static TextMesh DemoMessageText;
    public static GameObject MouseCursor;
    public static GameObject DebugConsole;
    public static TextMesh DebugConsoleLogText;
    public static AudioSource SoundSourceCritical;
    public static AudioSource SoundSourceImportant;
    public static AudioSource SoundSourceStandard;
    public static AudioSource SoundSourceMinor;

    public const int MaxFpsMobile = 60;
    public const int MaxFpsOther = -1;

    //Tutorial Hints
    public static tk2dSprite TutorialHintsSprite;

    public static PlayerState PlayerState;

    public static GameObject TapButtonsPortrait;
    public static GameObject TapButtonsLandscape;
    public static SpriteGameRenderer TapButtonMiddleRenderer;
    public static SpriteGameRenderer TapButtonLeftRenderer;
    public static SpriteGameRenderer TapButtonRightRenderer;

    /// <summary>
    /// Despite its name, this stores the last width/height ratio seen by
    /// CheckScreenResoluationForChanges, not a pixel size. A value of 1.0 or more counts as
    /// landscape.
    /// </summary>
    public static float LastScreenResolution;
    /// <summary>
    /// False until the first check, which forces both the resolution and orientation GUI updates
    /// once, whatever the stored ratio is.
    /// </summary>
    public static bool ScreenResolutionDependedGuiChangedFirstTime;

    /// <summary>
    /// Until this is set, regaining focus only hides the cursor and skips the notification gift
    /// check.
    /// </summary>
    public static bool StartGameButtonPressed;
    public static Color DebugCustomPaletteColorStatic = Color.clear;

    private void Start()
    {
      // Loading begins at the Start stage and continues inside DelayedMethods; this component does
      // no other setup here.
      DelayedMethods.AsyncLoadGameElement(DelayedMethodsScript.LoadingGameElements.Start);
    }

    public static void GenerateUpgradesTab()
    {
      MainMenuUpgradesList = MainMenuScene.transform.Find("MenuScreens/Upgrades/UpgradesList");
      // Casting the loop index to the enum assumes UpgradeType values run from 0 up to the count
      // with no gaps.
      for (int i = 0; i < EnumMethods.CountEnum<Upgrades.UpgradeType>(); i++)
      {
        var upgradeType = (Upgrades.UpgradeType)i;

        GameObject UpgradeBar = Instantiate(Resources.Load("MainMenu/Upgrades/UpgradeBar")) as GameObject;
        Transform UpgradeBarTransform = UpgradeBar.transform;
        // Each row is named by its enum index, as in the other list builders.
        UpgradeBar.name = i.ToString();

        UpgradeBarTransform.GetComponent<SpriteGameRenderer>().ChangeParent(MainMenuUpgradesList);

        //Modify upgrade properties
        Transform progressTransform = UpgradeBarTransform.Find("ProgressBar/Progress");
        // The 0.37 width matches the total bar width used in the divider layout below, so both
        // must change together.
        progressTransform.GetComponent<SpriteGameRenderer>().XSizeByGameField = 0.37f;

        // The sprite name comes from the enum value's name, so a sprite "UpgradeIcon" plus that
        // name must exist for every upgrade type.
        UpgradeBarTransform.Find("Icon/Picture").GetComponent<tk2dSprite>().SetSprite("UpgradeIcon" + upgradeType);
        // Only the three heart-related upgrades get the hearts colour. Every other icon is tinted
        // white through the first colour slot.
        if (upgradeType == Upgrades.UpgradeType.StartHearts || upgradeType == Upgrades.UpgradeType.AddHeartsForWatchingAd || upgradeType == Upgrades.UpgradeType.AddHeartsForBuyingIap)
        {
          UpgradeBarTransform.Find("Icon/Picture").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
        }
        else
        {
          UpgradeBarTransform.Find("Icon/Picture").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.White;
        }

        int maxProgress = Upgrades.MaxProgress(upgradeType);

        // Every child of the progress bar is treated as a divider whose name is an integer, and
        // Convert.ToInt32 throws on any other name.
        foreach (Transform divider in progressTransform)
        {
          var dividerNumber = Convert.ToInt32(divider.name);
          if (dividerNumber <= maxProgress)
          {
            var div = divider.GetComponent<SpriteGameRenderer>();
            // The 0.37 bar is split into maxProgress segments with maxProgress + 1 gaps of 0.01.
            // For maxProgress 5 that gives (0.37 - 0.06) / 5 = 0.062 per segment.
            float dividerDistance = (0.37f - 0.01f * (maxProgress + 1)) / maxProgress;
            // Segment n is centred at the left edge -0.185, plus n gaps, plus n - 0.5 segment
            // widths. With maxProgress 5, segment 1 sits at -0.185 + 0.01 + 0.031 = -0.144.
            div.XByGameField = -0.185f + dividerNumber * 0.01f + (dividerNumber - 0.5f) * dividerDistance;
            div.XSizeByGameField = dividerDistance;
          }
          else
          {
            // Dividers numbered above this upgrade's maximum are hidden, so the prefab needs at
            // least as many dividers as the largest maximum.
            divider.gameObject.SetActive(false);
          }
        }

        // The same shared zone is registered with all three buttons of the row.
        UpgradeBarTransform.Find("Icon").GetComponent<GameButton>().ForbiddenZones.Add(MainMenuListsForbiddenZone);
        UpgradeBarTransform.Find("Decrease").GetComponent<GameButton>().ForbiddenZones.Add(MainMenuListsForbiddenZone);
        UpgradeBarTransform.Find("Increase").GetComponent<GameButton>().ForbiddenZones.Add(MainMenuListsForbiddenZone);
      }
    }

    public static void GenerateChangeSkinsWindow()
    {
      MainMenuChangeTopSkinsList = MainMenuScene.transform.Find("MenuScreens/Skins/ChangeSkinsWindow/TopSkinsList");
      // The loop runs from -1 to count - 2, which is still count rows. With 4 values the rows are
      // -1, 0, 1 and 2, so the enum is assumed to start at -1 with no gaps.
      for (int i = -1; i < EnumMethods.CountEnum<MonsterSkins.TopSkinType>() - 1; i++)
      {
        var topSkinType = (MonsterSkins.TopSkinType)i;

        GameObject TopSkinBar = Instantiate(Resources.Load("MainMenu/Skins/TopSkinBar")) as GameObject;
        Transform TopSkinBarTransform = TopSkinBar.transform;
        TopSkinBar.name = i.ToString();
        TopSkinBarTransform.GetComponent<SpriteGameRenderer>().ChangeParent(MainMenuChangeTopSkinsList);
        // The sprite name is "TopSkin" plus the enum name, so a matching sprite must exist for
        // each top skin.
        TopSkinBarTransform.Find("Dummy/Skin").GetComponent<tk2dSprite>().SetSprite("TopSkin" + topSkinType);
      }

      MainMenuChangeBottomSkinsList = MainMenuScene.transform.Find("MenuScreens/Skins/ChangeSkinsWindow/BottomSkinsList");
      // This loop has the same -1 start and count - 1 bound as the top-skin loop, with the same
      // assumption about the bottom-skin enum.
      for (int i = -1; i < EnumMethods.CountEnum<MonsterSkins.BottomSkinType>() - 1; i++)
      {
        var bottomSkinType = (MonsterSkins.BottomSkinType) i;

        GameObject BottomSkinBar = Instantiate(Resources.Load("MainMenu/Skins/BottomSkinBar")) as GameObject;
        Transform BottomSkinBarTransform = BottomSkinBar.transform;
        BottomSkinBar.name = i.ToString();
        BottomSkinBarTransform.GetComponent<SpriteGameRenderer>().ChangeParent(MainMenuChangeBottomSkinsList);
        BottomSkinBarTransform.Find("Dummy/Skin").GetComponent<tk2dSprite>().SetSprite("BottomSkin" + bottomSkinType);
      }
    }
      
    public static void GenerateBankTab()
    {
      MainMenuBankList = MainMenuScene.transform.Find("MenuScreens/Bank/BankList");
      for (int i = 0; i < EnumMethods.CountEnum<Bank.BankItems>(); i++)
      {
        var bankItem = (Bank.BankItems)i;
        // Three items use their own prefabs, and every remaining item shares the generic BankItem
        // prefab.
        if(bankItem== Bank.BankItems.RestorePurchases)
        {
          GameObject BankRestorePurchases = Instantiate(Resources.Load("MainMenu/Bank/BankRestorePurchases")) as GameObject;
          Transform BankRestorePurchasesTransform = BankRestorePurchases.transform;
          BankRestorePurchases.name = i.ToString();
          BankRestorePurchasesTransform.GetComponent<SpriteGameRenderer>().ChangeParent(MainMenuBankList);

          //Modify bank item properties
          BankRestorePurchasesTransform.Find("Button").GetComponent<GameButton>().ForbiddenZones.Add(MainMenuListsForbiddenZone);          
        }
        else if (bankItem == Bank.BankItems.SpecialOfferUpgradesPack2)
        {
          GameObject SpecialOfferUpgradesPack = Instantiate(Resources.Load("MainMenu/Bank/SpecialOfferUpgradesPack")) as GameObject;
          Transform SpecialOfferUpgradesPackTransform = SpecialOfferUpgradesPack.transform;
          SpecialOfferUpgradesPack.name = i.ToString();
          SpecialOfferUpgradesPackTransform.GetComponent<SpriteGameRenderer>().ChangeParent(MainMenuBankList);

          // The price label and the buy button get the same purchase id, so the shown price
          // belongs to the purchase the button makes.
          SpecialOfferUpgradesPackTransform.Find("ButtonBuyIap/IapPrice").GetComponent<IapTextRefresh>().Iap = IapPurchaser.IapPurchaseType.specialoffer_upgradespack2;
          SpecialOfferUpgradesPackTransform.Find("ButtonBuyIap").GetComponent<GameButton>().IapType = IapPurchaser.IapPurchaseType.specialoffer_upgradespack2;
          SpecialOfferUpgradesPackTransform.Find("ButtonBuyIap").GetComponent<GameButton>().ForbiddenZones.Add(MainMenuListsForbiddenZone);

          SpecialOfferUpgradesPackTransform.Find("ButtonHint").GetComponent<GameButton>().ForbiddenZones.Add(MainMenuListsForbiddenZone);          
        }
        else if(bankItem== Bank.BankItems.SpecialOfferRevivePack1A)
        {
          GameObject SpecialOfferRevivePack = Instantiate(Resources.Load("MainMenu/Bank/SpecialOfferRevivePack")) as GameObject;
          Transform SpecialOfferRevivePackTransform = SpecialOfferRevivePack.transform;
          SpecialOfferRevivePack.name = i.ToString();
          SpecialOfferRevivePackTransform.GetComponent<SpriteGameRenderer>().ChangeParent(MainMenuBankList);
          
          // The description number 4 and the "-75%" discount text are set in code here, not read
          // from the purchase data.
          SpecialOfferRevivePackTransform.Find("DescriptionBar/DescriptionNumber").GetComponent<TextMesh>().text = 4.ToString();

          SpecialOfferRevivePackTransform.Find("ButtonBuyIap/IapPrice").GetComponent<IapTextRefresh>().Iap = IapPurchaser.IapPurchaseType.specialoffer_revivepack1a;
          SpecialOfferRevivePackTransform.Find("ButtonBuyIap").GetComponent<GameButton>().IapType = IapPurchaser.IapPurchaseType.specialoffer_revivepack1a;
          SpecialOfferRevivePackTransform.Find("ButtonBuyIap/Discount").GetComponent<TextMesh>().text = "-" + 75 + "%";

          SpecialOfferRevivePackTransform.Find("ButtonBuyIap").GetComponent<GameButton>().ForbiddenZones.Add(MainMenuListsForbiddenZone);
          SpecialOfferRevivePackTransform.Find("ButtonHint").GetComponent<GameButton>().ForbiddenZones.Add(MainMenuListsForbiddenZone);          
        }        
        else
        {
          GameObject BankItem = Instantiate(Resources.Load("MainMenu/Bank/BankItem")) as GameObject;
          Transform BankItemTransform = BankItem.transform;
          BankItem.name = i.ToString();
          BankItemTransform.GetComponent<SpriteGameRenderer>().ChangeParent(MainMenuBankList);

          //Configure bank item icon
          if (bankItem == Bank.BankItems.Gold100)
          {
            // Gold100 and Gold25 icons are scaled down to 0.9 and 0.95. All other bank icons keep
            // the prefab's multiplier.
            BankItemTransform.Find("Icon/Picture").GetComponent<SpriteGameRenderer>().SizeMultiplier = 0.9f;
          }
          else if (bankItem == Bank.BankItems.Gold25)
          {
            BankItemTransform.Find("Icon/Picture").GetComponent<SpriteGameRenderer>().SizeMultiplier = 0.95f;
          }
          BankItemTransform.Find("Icon/Picture").GetComponent<tk2dSprite>().SetSprite("BankIcon" + bankItem);

          //Configure bank item description and price
          var iap = Bank.IapAttached(bankItem);
          long gold = Balance.GoldAmountFromIap(iap);
          // An item that yields no gold hides its number rather than showing 0.
          if (gold != 0)
          {
            // The amount is formatted with digit-group separators by Localization.
            BankItemTransform.Find("DescriptionBar/GoldDescription/GoldNumber").GetComponent<TextMesh>().text= Localization.GetSeparatedNumberLong(gold);
          }
          else
          {
            BankItemTransform.Find("DescriptionBar/GoldDescription/GoldNumber").gameObject.SetActive(false);
          }
          
          BankItemTransform.Find("ButtonBuyIap/IapPrice").GetComponent<IapTextRefresh>().Iap = iap;
          BankItemTransform.Find("ButtonBuyIap").GetComponent<GameButton>().IapType = iap;
          BankItemTransform.Find("ButtonBuyIap").GetComponent<GameButton>().ForbiddenZones.Add(MainMenuListsForbiddenZone);
        }
      }
    }

    public static void GenerateChangePalettesWindow()
    {
      MainMenuChangePalettesList = MainMenuScene.transform.Find("MenuScreens/Skins/ChangePalettesWindow/PalettesList");
      // The enum index also indexes AllPaletteColors, so both must list palettes in the same
      // order.
      for (int i = 0; i < EnumMethods.CountEnum<ColorPalettes.PaletteTypes>(); i++)
      {
        var paletteType = (ColorPalettes.PaletteTypes)i;
        int shownColorsCount = ColorPalettes.AllPaletteColors[i].Length;
        // A palette whose colours mirror around the middle is shown with only the distinct half
        // plus the centre, so 4 colours become 3, 6 become 4 and 8 become 5. The count picks the
        // prefab "PaletteBar" + shownColorsCount, so a prefab must exist for every resulting count.
        if (shownColorsCount == 4 && ColorPalettes.AllPaletteColors[i][1] == ColorPalettes.AllPaletteColors[i][3])
        {
          shownColorsCount = 3;
        }
        else if (shownColorsCount == 6 && ColorPalettes.AllPaletteColors[i][1] == ColorPalettes.AllPaletteColors[i][5] &&
          ColorPalettes.AllPaletteColors[i][2] == ColorPalettes.AllPaletteColors[i][4])
        {
          shownColorsCount = 4;
        }
        else if (shownColorsCount == 8 && ColorPalettes.AllPaletteColors[i][1] == ColorPalettes.AllPaletteColors[i][7] &&
          ColorPalettes.AllPaletteColors[i][2] == ColorPalettes.AllPaletteColors[i][6] &&
          ColorPalettes.AllPaletteColors[i][3] == ColorPalettes.AllPaletteColors[i][5])
        {
          shownColorsCount = 5;
        }

        // The prefab is chosen by the shown colour count, so "PaletteBar3" serves a 4-colour
        // mirrored palette.
        GameObject PaletteBar = Instantiate(Resources.Load("MainMenu/Skins/PaletteBar"+shownColorsCount)) as GameObject;
        Transform PaletteBarTransform = PaletteBar.transform;
        PaletteBar.name = i.ToString();
        SpriteGameRenderer paletteBarSpriteGameRenderer = PaletteBarTransform.GetComponent<SpriteGameRenderer>();
        paletteBarSpriteGameRenderer.ChangeParent(MainMenuChangePalettesList);
        // The bar, its brush and the brush shadow all get this palette, so they are drawn in its
        // colours.
        paletteBarSpriteGameRenderer.SpecialPalette = paletteType;
        //Set brushes
        PaletteBarTransform.Find("Brush").GetComponent<SpriteGameRenderer>().SpecialPalette = paletteType;
        PaletteBarTransform.Find("Brush/BurshShadow").GetComponent<SpriteGameRenderer>().SpecialPalette = paletteType;
        //Set colors
        for (int k = 0; k < shownColorsCount; k++)
        {
          var color = ColorPalettes.AllPaletteColors[i][k];

          // Swatch children are named by their index under "Colors".
          PaletteBarTransform.Find("Colors/" + k).GetComponent<tk2dSprite>().color = color;
          // The shadow and shining tints are derived from this swatch colour through GetColor, not
          // taken from the palette directly.
          PaletteBarTransform.Find("Colors/" + k + "/Shadow").GetComponent<tk2dSprite>().color = ColorPalettes.GetColor(ColorPalettes.ColorTypes.ButtonIconShadow, paletteType,1,color);
          PaletteBarTransform.Find("Colors/" + k + "/Shining").GetComponent<tk2dSprite>().color = ColorPalettes.GetColor(ColorPalettes.ColorTypes.ButtonIcon, paletteType, 1, color);
        }        
      }      
    }

    /// <summary>
    /// Order matters: controls are detected before MainGameplay, so gameplay sees this frame's
    /// input, and game time advances after gameplay has run.
    /// </summary>
    private void Update()
      {
      //Updates special vars
      UpdateSpecialVariables();

      //Check screen resolution for changes
      if(Main.GameLoaded)
      {
        // This runs before the GUI animation step, so layout changes from a new aspect ratio apply
        // in the same frame.
        CheckScreenResoluationForChanges();        
      }

      //Update gui animation
      Gameplay.UpdateGuiAnimation();

      //Play Color Palette Animation
      GameGui.PlayColorPaletteAnimation();

      //Detect controls
      if (Main.GameLoaded)
      {
        GameControls.DetectControls();
      }

      //Main gameplay
      Gameplay.MainGameplay();

      //Update game time
      GameTime.TimeUpdate();

      //Debug
      DebugGame.DebugUpdate();
    }

    public static void CheckScreenResoluationForChanges()
    {
      // The float cast avoids integer division. For 1080 by 1920, integer division would give 0
      // instead of 0.5625.
      float newScreenAspectRatio = (float)GameScreen.Width() / GameScreen.Height();

      // The check is an exact float comparison, so any change in ratio, even without crossing 1.0,
      // rebuilds the resolution-dependent GUI.
      if (!ScreenResolutionDependedGuiChangedFirstTime || LastScreenResolution != newScreenAspectRatio)
      {        
        GameGui.ChangeGuiThatDependsOnScreenResolution();
        // Because && binds tighter than ||, this reads as first run, or landscape to portrait, or
        // portrait to landscape. Going from 1920x1080 (1.78) to 1080x1920 (0.5625) crosses 1.0,
        // but going from 1.78 to 1.6 does not.
        if (!ScreenResolutionDependedGuiChangedFirstTime || LastScreenResolution >= 1.0f && newScreenAspectRatio < 1.0f || LastScreenResolution < 1.0f && newScreenAspectRatio >= 1.0f)
        {
          GameGui.ChangeGuiThatDependsOnScreenOrientation();          
        }        
        ScreenResolutionDependedGuiChangedFirstTime = true;
        // This flag is true only for the frame in which a change was handled. The else branch
        // clears it on the next unchanged frame.
        GameGui.ScreenResolutionChangedInLastUpdate = true;
      }
      else
      {
        GameGui.ScreenResolutionChangedInLastUpdate = false;
      }

      // The ratio is stored on every call, changed or not, so the next frame compares against the
      // current ratio.
      LastScreenResolution = newScreenAspectRatio;

    }

    private void UpdateSpecialVariables()
    {
      // This runs every frame, and the ads failure flag is cleared as soon as a connection is
      // present. Nothing here sets the flag back to true.
      if (Platform.InternetConnectionExists())
      {
        Ads.LastAdFailedWithNoInternet = false;
      }
    }

    /// <summary>
    /// Unity calls this when the app gains or loses focus, and only gaining focus does any work.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {      
      if (hasFocus)
      {
        // The system cursor is hidden again on every focus regain, since focus changes can leave
        // it visible.
        GameGui.HideSystemCursor();
        if (StartGameButtonPressed)
        {
          // Gift notifications are checked only after the start-game button has been pressed, so
          // focus changes during loading or on the first menu skip it.
          Notifications.CheckForFreeNotificationGifts();
        }
      }
    }
  }
}
