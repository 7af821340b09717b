/*
 * Static helpers that drive the game's Unity GUI. They advance a foil colour clock each frame and
 * move the three tap buttons between resting, hint and pressed heights. They switch portrait and
 * landscape layouts and recompute scroller limits for the menu lists from the ratio of screen size
 * to game-field size. The refresh methods rebuild upgrade, bank, skin and palette rows from
 * Main.PlayerState, finding children by path and by numeric names that hold enum values, then
 * reorder rows at fixed spacings. Window setters assign CurrentGuiLayer fixed depths, and
 * RefreshBank must run before the bank scroll limits because it stores the count they read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts
{
    internal class GameGui
    {
        /// <summary>
        /// Palette treated as the selected one when palette rows are refreshed; the row whose enum
        /// value equals it is drawn and locked as selected.
        /// </summary>
        public static ColorPalettes.PaletteTypes CurrentPalette;

        /// <summary>
        /// Foil colour clock, advanced by PlayColorPaletteAnimation and kept from 0 up to, but not
        /// including, MaxFoilPaletteColorAnimation.
        /// </summary>
        public static double CurrentFoilPaletteColorAnimation = 0; //changes automatically
        /// <summary>
        /// Seconds gathered since the last foil colour tick; set back to 0 each time a tick fires.
        /// </summary>
        private static float CurrentFoilColorTickProgress = 0;
		/// <summary>
		/// True only for the frame in which PlayColorPaletteAnimation fired a tick. It starts true,
		/// so code that reads it before the first call sees a tick.
		/// </summary>
		public static bool FoilColorTickIsNow = true;
        /// <summary>
        /// Wrap point of the foil clock. At a speed of 0.1 per second the clock wraps after 50400
        /// seconds.
        /// </summary>
        const double MaxFoilPaletteColorAnimation = 5040d;
        /// <summary>
        /// Clock units added per second of Time.deltaTime.
        /// </summary>
        const double FoilPaletteColorAnimationSpeed = 0.1f;
        public const double FoilFastAnimationSpeed = 5;
        /// <summary>
        /// Numerator of the tick period. The period is this value divided by the current foil
        /// colour difference plus 0.01, so a larger difference ticks more often.
        /// </summary>
        const float MaxFoilColorTickProgressCoef = 0.1f;

        /// <summary>
        /// Starting value of CurrentGuiLayer, far above the small fixed depths that the window
        /// setters assign.
        /// </summary>
        public const int LoadingScreenGuiLayer = 10000;
        public static int AddGuiLayerForDebugConsole = 100000;
        /// <summary>
        /// Shared GUI layer counter. The window setters overwrite it with fixed values from 0 to 5
        /// instead of stepping it, so showing or hiding a window sets an absolute level whatever
        /// the previous one was.
        /// </summary>
        public static int CurrentGuiLayer = LoadingScreenGuiLayer;

        /// <summary>
        /// Extra distance the upgrades list may be dragged past its first or last scroll step. It
        /// is added below the first step and above the last.
        /// </summary>
        private const float UpgradesScrollerOverlap = 0.25f;
        public const float UpgradesProgressBarLength = 0.37f;
        /// <summary>
        /// Vertical spacing between upgrade rows. RefreshAllUpgradeBars places rows with it and
        /// MainMenuUpgradesChangeScrollLimits sizes the scroll range with it, so the range matches
        /// the rows only while both read this one value.
        /// </summary>
        public const float UpgradesHeightInterval = 0.18f;
		public const float UpgradesStepsInterval = 0.01f;
        private const float BankScrollerOverlap = 0.25f;
        /// <summary>
        /// Vertical spacing between bank rows, used for row placement in RefreshBank and for the
        /// scroll range in MainMenuBankChangeScrollLimits.
        /// </summary>
        public const float BankHeightInterval = 0.18f;
		public const float BankStepsInterval = 0.01f;
        private const float SkinsAndPalettesScrollerOverlap = 0.25f;
        /// <summary>
        /// Horizontal spacing between skin and palette cells. Cells are placed at multiples of it,
        /// and the horizontal scroll range grows by it for each item.
        /// </summary>
        public const float SkinsAndPalettesWidthInterval = 0.22f;
		public const float SkinsAndPalettesCenteringShift = 0.1125f;
        /// <summary>
        /// Base term of the debug console scroll range, in the place that 0.32 or 0.11 takes for
        /// the upgrades and bank lists.
        /// </summary>
        public const float DebugConsoleButtonsShift = 0.06f;
        private const float DebugConsoleScrollerOverlap = 0.25f;
        public const float DebugConsoleButtonsHeightInterval = 0.12f;

        /// <summary>
        /// Vertical offsets of the tap buttons for each ButtonTapAnimation state: resting at 0,
        /// pressed a little lower, and the hint pose a little higher.
        /// </summary>
        public const float GameButtonTapUnpressedY = 0f;
        public const float GameButtonTapPressedY = -0.0025f;
        public const float GameButtonTapUnpressedHintY = 0.005f;
        //state
        public static bool ScreenResolutionChangedInLastUpdate = true;
        //states
        public static bool LockAdReviveButtonAppearance;
        /// <summary>
        /// Flags indexed by the integer value of an IapPurchaseType, with the array sized by
        /// counting that enum. The indexing works only while the enum values run from 0 to count
        /// minus 1.
        /// </summary>
        public static bool[] LockIapButtonAppearance = new bool[EnumMethods.CountEnum<IapPurchaser.IapPurchaseType>()];
        /// <summary>
        /// RefreshBank sets the entry to false for each bank row that has ButtonBuyIap and no
        /// ButtonHint.
        /// </summary>
        public static bool[] LoadingIapButtonAppearance = new bool[EnumMethods.CountEnum<IapPurchaser.IapPurchaseType>()];
        public static bool ForceRefreshGuiForFreeRevives;
        //special GUI
        public static bool ChangeSkinsWindowVisible;
        /// <summary>
        /// This flag and ChangeSkinsWindowVisible are set by the window visibility setters.
        /// UpdateAllNotEnoughGoldGui refreshes a window only when its flag is true.
        /// </summary>
        public static bool ChangePalettesWindowVisible;
		public const float MainMenuLevelScrollerSelectedLockedTransparency = 0.6f;
		public const float MainMenuLevelScrollerUnselectedLockedTransparency = 0.4f;
        /// <summary>
        /// Three tap button poses. SetButtonTapPressAnimation maps Pressed and UnpressedHint to
        /// their offsets and treats any other value as Unpressed.
        /// </summary>
        public enum ButtonTapAnimation
        {   Unpressed,
            Pressed,
            UnpressedHint
        }




        /// <summary>
        /// Raises the layer by one, with no upper bound.
        /// </summary>
        public static void IncreaseCurrentGuiLayer()
        {	CurrentGuiLayer++;
        }

        /// <summary>
        /// Lowers the layer by one and clamps it at 0, so repeated calls cannot make it negative.
        /// </summary>
        public static void DecreaseCurrentGuiLayer()
        {	CurrentGuiLayer--;
		    if (CurrentGuiLayer < 0) CurrentGuiLayer = 0;
        }

        /// <summary>
        /// Called once per frame to advance two separate timers: the foil colour clock and the tick
        /// timer behind FoilColorTickIsNow.
        /// </summary>
        public static void PlayColorPaletteAnimation()
        {
            // Adds speed times frame time. The subtraction below keeps any overshoot, so a clock
            // that passes 5040 by 0.01 continues from 0.01, not from 0.
            CurrentFoilPaletteColorAnimation += FoilPaletteColorAnimationSpeed * Time.deltaTime;
            if (CurrentFoilPaletteColorAnimation >= MaxFoilPaletteColorAnimation)
                CurrentFoilPaletteColorAnimation -= MaxFoilPaletteColorAnimation;

            // Tick timer. Example: if DifferenceBetweenFoilColors returns 0.09, the period is 0.1
            // / 0.1 = 1 second. If it returns 0, the added 0.01 gives a 10-second period.
            CurrentFoilColorTickProgress += Time.deltaTime;
            var tickPeriod = MaxFoilColorTickProgressCoef / (ColorPalettes.DifferenceBetweenFoilColors() + 0.01f);
            // On a tick the progress goes back to 0, dropping any time beyond the period, and
            // FoilColorTickIsNow is true for this frame only. Every other frame sets it to false.
            if (CurrentFoilColorTickProgress >= tickPeriod)
            {	CurrentFoilColorTickProgress = 0;
                FoilColorTickIsNow = true;
            }
			else FoilColorTickIsNow = false;
        }

		/// <summary>
		/// Sets the same vertical offset on all three tap button renderers so that they move
		/// together.
		/// </summary>
		public static void SetButtonTapPressAnimation(GameGui.ButtonTapAnimation pressAnimation)
		{	if (pressAnimation == ButtonTapAnimation.Pressed)
			{	Main.TapButtonMiddleRenderer.YByGameField = GameButtonTapPressedY;
				Main.TapButtonLeftRenderer.YByGameField = GameButtonTapPressedY;
				Main.TapButtonRightRenderer.YByGameField = GameButtonTapPressedY;
			}
			else if (pressAnimation == ButtonTapAnimation.UnpressedHint)
			{	Main.TapButtonMiddleRenderer.YByGameField = GameButtonTapUnpressedHintY;
				Main.TapButtonLeftRenderer.YByGameField = GameButtonTapUnpressedHintY;
				Main.TapButtonRightRenderer.YByGameField = GameButtonTapUnpressedHintY;
			}
			else
			{	Main.TapButtonMiddleRenderer.YByGameField = GameButtonTapUnpressedY;
				Main.TapButtonLeftRenderer.YByGameField = GameButtonTapUnpressedY;
				Main.TapButtonRightRenderer.YByGameField = GameButtonTapUnpressedY;
			}
		}

		/// <summary>
		/// Splits the hint animation value at 0.5. At or below 0.5 the buttons take the raised hint
		/// pose (0.005), and above it the pressed pose (-0.0025), so a value that moves across 0.5
		/// switches the pose.
		/// </summary>
		public static void ChangeButtonTapHintAnimation()
		{	if (Gameplay.ShowButtonTapHintCurrentAnimation <= 0.5f)
				SetButtonTapPressAnimation(ButtonTapAnimation.UnpressedHint);
			else SetButtonTapPressAnimation(ButtonTapAnimation.Pressed);
		}



        //scroll limits

        public static void ChangeGuiThatDependsOnScreenResolution()
        {
            // Recomputes the limits only for lists that can be on screen. These are the About list
            // in the main menu settings or while paused in game, and the upgrades, skins, palettes
            // and bank lists by main menu tab. The debug console list is recomputed whenever that
            // console exists.
            if (Gameplay.CurrentGameState == Gameplay.GameState.MainMenu && MainMenu.CurrentTab == MainMenu.Tabs.Settings)
                MainMenuAboutWindowChangeScrollLimits();
            if (Gameplay.CurrentGameState == Gameplay.GameState.Game && Gameplay.GamePaused)
                GamePauseAboutWindowChangeScrollLimits();

            if (Gameplay.CurrentGameState == Gameplay.GameState.MainMenu && MainMenu.CurrentTab == MainMenu.Tabs.Upgrades)
                MainMenuUpgradesChangeScrollLimits();

            // The Skins tab holds both the skin and the palette windows, so both are recomputed
            // together even when only one is open.
            if (Gameplay.CurrentGameState == Gameplay.GameState.MainMenu && MainMenu.CurrentTab == MainMenu.Tabs.Skins)
            {	ChangeSkinsWindowChangeScrollLimits();
				ChangePalettesWindowChangeScrollLimits();
			}

            if (Gameplay.CurrentGameState == Gameplay.GameState.MainMenu && MainMenu.CurrentTab == MainMenu.Tabs.Bank)
                MainMenuBankChangeScrollLimits();

            if (Main.DebugConsole != null)
                DebugConsoleButtonsListChangeScrollLimits();
        }

		/// <summary>
		/// Portrait means height strictly greater than width, so a square screen uses the landscape
		/// layouts. Exactly one layout of each pair, tap buttons and menu tabs, is left active.
		/// </summary>
		public static void ChangeGuiThatDependsOnScreenOrientation()
		{	//switch tap button layout
			if (GameScreen.Height() > GameScreen.Width())
			{	Main.TapButtonsPortrait.SetActive(true);
				Main.TapButtonsLandscape.SetActive(false);
			}
			else
			{	Main.TapButtonsPortrait.SetActive(false);
				Main.TapButtonsLandscape.SetActive(true);
			}
			//switch main menu tabs layout
			if (GameScreen.Height() > GameScreen.Width())
			{	Main.MainMenuTabsLandscape.SetActive(false);
				Main.MainMenuTabsPortrait.SetActive(true);
			}
			else
			{	Main.MainMenuTabsLandscape.SetActive(true);
				Main.MainMenuTabsPortrait.SetActive(false);
			}
		}

		/// <summary>
		/// Shared vertical limits for an About credits list. Step 0 is the top, and step 1 is 2.25
		/// minus the screen height in game-field units. Example: height 1920 with a field size of
		/// 1080 gives 2.25 - 1.778 = 0.472. A screen taller than 2.25 field sizes would give a
		/// negative end, so it is clamped to 0 and the list does not scroll.
		/// </summary>
		public static void AboutChangeScrollLimits(Scroller scroller)
		{
            scroller.ScrollStepsY[0] = 0;
            scroller.ScrollStepsY[1] = 2.25f - (float)GameScreen.Height() / GameScreen.GameFieldSize();
            if (scroller.ScrollStepsY[1] < scroller.ScrollStepsY[0]) scroller.ScrollStepsY[1] = scroller.ScrollStepsY[0];
            // Drag limits reach 0.25 past each end step. FitLimits is called last, once every step
            // and limit has been written.
            scroller.MinScrollPosition[1] = scroller.ScrollStepsY[0] - 0.25f;
            scroller.MaxScrollPosition[1] = scroller.ScrollStepsY[1] + 0.25f;
            scroller.FitLimits();
		}

		public static void MainMenuAboutWindowChangeScrollLimits()
		{	Scroller scroller = Main.MainMenuScene.transform.Find("MenuScreens/Settings/SettingsWindow/AboutWindow/CreditsList").GetComponent<Scroller>();
			AboutChangeScrollLimits(scroller);
		}

		public static void GamePauseAboutWindowChangeScrollLimits()
		{	Scroller scroller = Main.AnimatedGuiScene.transform.Find("PauseWindow/SettingsWindow/AboutWindow/CreditsList").GetComponent<Scroller>();
			AboutChangeScrollLimits(scroller);
		}

        public static void MainMenuUpgradesChangeScrollLimits()
        {
            // The scroll end is a base minus the screen height in field units, plus one row
            // interval per upgrade type. The base is 0.32 when the screen is taller than the game
            // field and 0.11 otherwise. Example with 10 types, height 1920 and field 1080: 0.32 -
            // 1.778 + 1.8 = 0.342.
            Scroller scroller = Main.MainMenuScene.transform.Find("MenuScreens/Upgrades/UpgradesList").GetComponent<Scroller>();
            scroller.ScrollStepsY[0] = 0;
            scroller.ScrollStepsY[1] = (GameScreen.Height() > GameScreen.GameFieldSize() ? 0.32f : 0.11f) - (float)GameScreen.Height() / GameScreen.GameFieldSize()
                + EnumMethods.CountEnum<Upgrades.UpgradeType>() * UpgradesHeightInterval;
            // The clamp gives a list that fits on screen a zero range instead of an inverted one.
            if (scroller.ScrollStepsY[1] < scroller.ScrollStepsY[0]) scroller.ScrollStepsY[1] = scroller.ScrollStepsY[0];
            scroller.MinScrollPosition[1] = scroller.ScrollStepsY[0] - UpgradesScrollerOverlap;
            scroller.MaxScrollPosition[1] = scroller.ScrollStepsY[1] + UpgradesScrollerOverlap;
            scroller.FitLimits();
        }

        /// <summary>
        /// Horizontal limits for the top (i = 0) and bottom (i = 1) skin lists. Unlike the vertical
        /// lists the range runs negative: step 1 is 0 and step 0 is the leftmost offset.
        /// </summary>
        public static void ChangeSkinsWindowChangeScrollLimits()
        {	for (int i = 0; i < 2; i++)
            {	bool isTopList = (i == 0);
				int numberOfSkins = isTopList ? EnumMethods.CountEnum<MonsterSkins.TopSkinType>() : EnumMethods.CountEnum<MonsterSkins.BottomSkinType>();
				Scroller scroller = Main.MainMenuScene.transform.Find("MenuScreens/Skins/ChangeSkinsWindow/" + (isTopList ? "Top" : "Bottom") + "SkinsList").GetComponent<Scroller>();
				// Example: 10 skins, width 1080 and field 1080 give -0.07 - 2.2 + 1 = -1.27. With
				// few skins the value turns positive and is clamped to 0 below, so the list does
				// not scroll.
				scroller.ScrollStepsX[0] = -0.07f - numberOfSkins * SkinsAndPalettesWidthInterval + (float)GameScreen.Width() / GameScreen.GameFieldSize();
				scroller.ScrollStepsX[1] = 0;
            	if (scroller.ScrollStepsX[0] > scroller.ScrollStepsX[1]) scroller.ScrollStepsX[0] = scroller.ScrollStepsX[1];
                // Min and max use index 0, the X axis, where the vertical lists use index 1.
                scroller.MinScrollPosition[0] = scroller.ScrollStepsX[0] - SkinsAndPalettesScrollerOverlap;
                scroller.MaxScrollPosition[0] = scroller.ScrollStepsX[1] + SkinsAndPalettesScrollerOverlap;
                scroller.FitLimits();
			}
        }

        /// <summary>
        /// Same shape as the upgrades limits, but the row count is Bank.AvailableBankItemsNumber,
        /// which RefreshBank writes. Call RefreshBank first, or the range reflects the previous
        /// count.
        /// </summary>
        public static void MainMenuBankChangeScrollLimits()
        {	Scroller scroller = Main.MainMenuScene.transform.Find("MenuScreens/Bank/BankList").GetComponent<Scroller>();
            scroller.ScrollStepsY[0] = 0;
            scroller.ScrollStepsY[1] = (GameScreen.Height() > GameScreen.GameFieldSize() ? 0.32f : 0.11f) - (float)GameScreen.Height() / GameScreen.GameFieldSize()
                + Bank.AvailableBankItemsNumber * BankHeightInterval;
            if (scroller.ScrollStepsY[1] < scroller.ScrollStepsY[0]) scroller.ScrollStepsY[1] = scroller.ScrollStepsY[0];
            scroller.MinScrollPosition[1] = scroller.ScrollStepsY[0] - BankScrollerOverlap;
            scroller.MaxScrollPosition[1] = scroller.ScrollStepsY[1] + BankScrollerOverlap;
            scroller.FitLimits();
		}

        /// <summary>
        /// Same horizontal formula as the skin lists, counting every PaletteTypes value whether it
        /// is locked or not.
        /// </summary>
        public static void ChangePalettesWindowChangeScrollLimits()
        {	
            int numberOfPalettes = EnumMethods.CountEnum<ColorPalettes.PaletteTypes>();
			Scroller scroller = Main.MainMenuScene.transform.Find("MenuScreens/Skins/ChangePalettesWindow/PalettesList").GetComponent<Scroller>();
			scroller.ScrollStepsX[0] = -0.07f - numberOfPalettes * SkinsAndPalettesWidthInterval + (float)GameScreen.Width() / GameScreen.GameFieldSize();
			scroller.ScrollStepsX[1] = 0;
            if (scroller.ScrollStepsX[0] > scroller.ScrollStepsX[1]) scroller.ScrollStepsX[0] = scroller.ScrollStepsX[1];
            scroller.MinScrollPosition[0] = scroller.ScrollStepsX[0] - SkinsAndPalettesScrollerOverlap;
            scroller.MaxScrollPosition[0] = scroller.ScrollStepsX[1] + SkinsAndPalettesScrollerOverlap;
            scroller.FitLimits();
		}

        /// <summary>
        /// Vertical limits for the debug console button list, with DebugConsoleButtonsShift as the
        /// base and one interval per console button type.
        /// </summary>
        public static void DebugConsoleButtonsListChangeScrollLimits()
        {	Scroller scroller = Main.DebugConsole.transform.Find("Window/ButtonsList").GetComponent<Scroller>();
            scroller.ScrollStepsY[0] = 0;
            scroller.ScrollStepsY[1] = DebugConsoleButtonsShift - (float)GameScreen.Height() / GameScreen.GameFieldSize()
                + EnumMethods.CountEnum<DebugGame.ConsoleButtonType>() * DebugConsoleButtonsHeightInterval;
            if (scroller.ScrollStepsY[1] < scroller.ScrollStepsY[0]) scroller.ScrollStepsY[1] = scroller.ScrollStepsY[0];
            scroller.MinScrollPosition[1] = scroller.ScrollStepsY[0] - DebugConsoleScrollerOverlap;
            scroller.MaxScrollPosition[1] = scroller.ScrollStepsY[1] + DebugConsoleScrollerOverlap;
            scroller.FitLimits();
        }

        //gui elements refresh

        public static void UpdateGoldGui()
        {	string textString = Localization.GetSeparatedNumberLong(Main.PlayerState.Gold, 1000000000L);
            // The same formatted text goes to both the main menu and the in-game gold counters.
            // Each substrate is resized to 0.12 plus the estimated text width and moved left by
            // half that width. Example: five full-width characters at size 0.0045 measure 0.132,
            // giving a width of 0.252 and an X of -0.126.
            Main.MainMenuGoldNumber.text = textString;
            float goldContainerLength = 0.12f + GetTextLength(Main.MainMenuGoldNumber);
            Main.MainMenuGoldSubstrate.XSizeByGameField = goldContainerLength;
            Main.MainMenuGoldSubstrate.XByGameField = - goldContainerLength / 2;

            Main.AnimatedGuiSceneGoldNumber.text = textString;
            float gameGoldContainerLength = 0.12f + GetTextLength(Main.AnimatedGuiSceneGoldNumber);
            Main.AnimatedGuiSceneGoldSubstrate.XSizeByGameField = gameGoldContainerLength;
            Main.AnimatedGuiSceneGoldSubstrate.XByGameField = - gameGoldContainerLength / 2;
        }

        /// <summary>
        /// Each flag selects one part to refresh, so a caller can update a single control without
        /// touching the rest.
        /// </summary>
        public static void UpdateSettingsControls(Transform settingsControlsTransform, bool updateLayout, bool updateHintsCheckbox, bool updateNotificationsCheckbox, bool updateSoundButton, bool updateSoundVolume, bool updateMusicButton, bool updateMusicVolume)
        {	if (updateHintsCheckbox)
				settingsControlsTransform.Find("HintsCheckbox/Checkbox/Enabled").gameObject.SetActive(Main.PlayerState.SushiHintsEnabled);
			// Where notifications are supported, the hints checkbox moves to -0.17 to make room
			// for the notifications checkbox. Elsewhere the hints checkbox sits at 0 and the
			// notifications checkbox is hidden. The notifications checkmark is updated only on
			// supporting platforms.
			if (Platform.SupportsNotifications())
			{	if (updateNotificationsCheckbox)
					settingsControlsTransform.Find("NotificationsCheckbox/Checkbox/Enabled").gameObject.SetActive(Main.PlayerState.NotificationsEnabled);
			    if (updateLayout)
			    {   settingsControlsTransform.Find("HintsCheckbox").GetComponent<SpriteGameRenderer>().XByGameField = -0.17f;
					settingsControlsTransform.Find("NotificationsCheckbox").gameObject.SetActive(true);
			    }
			}
            else
            {	if (updateLayout)
                {
                    settingsControlsTransform.Find("HintsCheckbox").GetComponent<SpriteGameRenderer>().XByGameField = 0;
                    settingsControlsTransform.Find("NotificationsCheckbox").gameObject.SetActive(false);
                }
            }
			// The Disabled overlays are the inverse of the enabled settings: each is shown when
			// its sound or music is off.
			if (updateSoundButton)
				settingsControlsTransform.Find("SoundAndMusic/Sound/Button/Disabled").gameObject.SetActive(!Main.PlayerState.SoundsEnabled);
			if (updateMusicButton)
				settingsControlsTransform.Find("SoundAndMusic/Music/Button/Disabled").gameObject.SetActive(!Main.PlayerState.MusicEnabled);
			// Volume is shown by clipping the fill sprite's width to the stored volume, so a
			// volume of 0.5 shows the left half. The value is expected to lie in 0 to 1.
			if (updateSoundVolume)
				settingsControlsTransform.Find("SoundAndMusic/Sound/Volume/Fill").GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0f, 0f, Main.PlayerState.SoundsVolume, 1f);
			if (updateMusicVolume)
				settingsControlsTransform.Find("SoundAndMusic/Music/Volume/Fill").GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0f, 0f, Main.PlayerState.MusicVolume, 1f);
		}

        /// <summary>
        /// Presses the tab of the player's current locale before the window becomes visible.
        /// </summary>
        public static void SetChangeLocaleWindowVisibility(Transform transformWindow, bool visible)
        {	if (visible)
            {	SelectLocaleTab(transformWindow.Find("Tabs"), Main.PlayerState.Locale);
                transformWindow.gameObject.SetActive(true);
            }
            else transformWindow.gameObject.SetActive(false);
        }

        /// <summary>
        /// Showing fills every child of CreditsList/LocalizationKeys with the text for the key '#'
        /// plus that child's name, so each line's key comes from its object name. Hiding skips all
        /// of that and only toggles the window and its background.
        /// </summary>
        public static void SetAboutWindowVisibility(Transform transformWindow, bool visible)
        {	if (visible)
            {	//substitute gui text
				foreach (Transform transformTextMesh in transformWindow.Find("CreditsList/LocalizationKeys"))
				{	if (transformTextMesh.name == "about_version")
                        transformTextMesh.GetComponent<TextMesh>().text = Localization.GetLocalizedText("#" + transformTextMesh.name, 0).Replace("[0]", Application.version);
					else transformTextMesh.GetComponent<TextMesh>().text = Localization.GetLocalizedText("#" + transformTextMesh.name, 0);
					// Two entries get a smaller character size, each in one specific locale.
					if (transformTextMesh.name == "about_credits_special_thanks")
						transformTextMesh.GetComponent<TextMesh>().characterSize = (Main.PlayerState.Locale == Localization.Locales.vi) ? 0.0033f : 0.0045f;
					else if (transformTextMesh.name == "about_title_special_thanks")
						transformTextMesh.GetComponent<TextMesh>().characterSize = (Main.PlayerState.Locale == Localization.Locales.id) ? 0.0045f : 0.0050f;
				}
				//and privacy policy link
                Transform transformLink = transformWindow.Find("CreditsList/PrivacyPolicy/Link");
                // The link width is estimated from character counts and scaled up for hieroglyph
                // locales. The icon sits 0.015 past half that width, and the button's hit width is
                // the text width plus 0.1.
                transformLink.GetComponent<TextMesh>().text = Localization.GetLocalizedText("#privacy_policy_link", 0);
                float widthOfLink = GetTextLength(transformLink.GetComponent<TextMesh>());
                if (Localization.CurrentLocaleUsesHieroglyphs())
                    widthOfLink *= Localization.HieroglyphSizeMultiplier;
                transformWindow.Find("CreditsList/PrivacyPolicy/Icon").GetComponent<SpriteGameRenderer>().XByGameField = 0.015f + 0.5f * widthOfLink;
                transformLink.GetComponent<GameButton>().XSizeByGameField = widthOfLink + 0.1f;
                //and start animations for game logo
                transformWindow.Find("CreditsList/GameLogo").GetComponent<AnimatedGameLogo>().StartAnimations(0.5f);
                //change limits depending on current screen resolution and device orientation
                MainMenuAboutWindowChangeScrollLimits();
                // Both About lists are recomputed, so both the main menu object and the pause
                // window object must be findable at this point.
                GamePauseAboutWindowChangeScrollLimits();
            }
            //set visibility of the window
            transformWindow.gameObject.SetActive(visible);
            // The surrounding controls are shown when the window is hidden and hidden when it is
            // shown.
            SetAboutWindowBackgroundVisibility(transformWindow, !visible);
		}

		/// <summary>
		/// Toggles the settings controls, background and fogging that sit beside the About window.
		/// In game it also toggles the pause window parts one level up and the level's items,
		/// characters, food snake and scene. In the main menu it toggles the overlay instead.
		/// </summary>
		public static void SetAboutWindowBackgroundVisibility(Transform transformWindow, bool visible)
		{	transformWindow.parent.Find("SettingsControls").gameObject.SetActive(visible);
			transformWindow.parent.Find("Background").gameObject.SetActive(visible);
			transformWindow.parent.Find("Fogging").gameObject.SetActive(visible);
        	if (Gameplay.CurrentGameState == Gameplay.GameState.Game)
        	{	transformWindow.parent.Find("ButtonOk").gameObject.SetActive(visible);
				transformWindow.parent.parent.transform.Find("Background").gameObject.SetActive(visible);
				transformWindow.parent.parent.transform.Find("Title").gameObject.SetActive(visible);
				transformWindow.parent.parent.transform.Find("Objectives").gameObject.SetActive(visible);
				transformWindow.parent.parent.transform.Find("Buttons").gameObject.SetActive(visible);
				Main.AnimatedGuiScene.transform.Find("Resources").gameObject.SetActive(visible);
				Main.Items.SetActive(visible);
				Main.FloatingTexts.SetActive(visible);
				Main.Characters.SetActive(visible);
				Main.FoodSnake.SetActive(visible);
				Main.LevelScene.SetActive(visible);
			}
			else Main.MainMenuScene.transform.Find("Overlay").gameObject.SetActive(visible);
		}

        /// <summary>
        /// Toggles the two blocks of the skins tab and the tab bar that lie behind the change
        /// windows.
        /// </summary>
        private static void SetSkinsTabBackgroundVisibility(bool visible)
        {   Main.MainMenuScene.transform.Find("MenuScreens/Skins/Block1").gameObject.SetActive(visible);
            Main.MainMenuScene.transform.Find("MenuScreens/Skins/Block2").gameObject.SetActive(visible);
            Main.MainMenuScene.transform.Find("Overlay/Tabs").gameObject.SetActive(visible);
        }

        /// <summary>
        /// Showing sets the layer to 1, copies the player's current top and bottom skins for the
        /// selected monster colour into the selection, then refreshes with reordering. The
        /// selection must be set first because RefreshSkinBar reads it. Hiding sets the layer to 0
        /// and resets the selection to None.
        /// </summary>
        public static void SetChangeSkinsWindowVisibility(Transform transformWindow, bool visible)
        {
            ChangeSkinsWindowVisible = visible;
            CurrentGuiLayer = visible ? 1 : 0;
            if (visible)
            {
                int monsterSkinsIndex = (int)MainMenu.SelectedMonsterColorForSkins;
                MainMenu.SelectedTopSkin = Main.PlayerState.CurrentTopSkins[monsterSkinsIndex];
                MainMenu.SelectedBottomSkin = Main.PlayerState.CurrentBottomSkins[monsterSkinsIndex];
                RefreshChangeSkinsWindow(true);
            }
            else
            {   MainMenu.SelectedTopSkin = MonsterSkins.TopSkinType.None;
                MainMenu.SelectedBottomSkin = MonsterSkins.BottomSkinType.None;
            }
            transformWindow.gameObject.SetActive(visible);
            SetSkinsTabBackgroundVisibility(!visible);
        }

        /// <summary>
        /// The palette selection comes from CurrentPalette, so nothing is copied or reset here. The
        /// window is refreshed with reordering only when it is shown.
        /// </summary>
        public static void SetChangePalettesWindowVisibility(Transform transformWindow, bool visible)
        {	ChangePalettesWindowVisible = visible;
			CurrentGuiLayer = visible ? 1 : 0;
            if (visible) RefreshChangePalettesWindow(true);
            SetSkinsTabBackgroundVisibility(!visible);
            transformWindow.gameObject.SetActive(visible);
        }

        /// <summary>
        /// The layer is 2 while the window is shown and 1 after. The quit triangle is shown only
        /// for PauseWindowConfirmYesQuit, and the restart triangle for every other action value.
        /// </summary>
        public static void SetPauseConfirmWindowVisibility(bool visible, GameButton.ButtonActions yesButtonAction = GameButton.ButtonActions.PauseWindowConfirmYesQuit)
        {	CurrentGuiLayer = visible ? 2 : 1;
            if (visible)
            {	bool quitOrRestart = yesButtonAction == GameButton.ButtonActions.PauseWindowConfirmYesQuit; //or restart
				Main.AnimatedGuiScene.transform.Find("PauseWindow/ConfirmWindow/Background/TriangleQuit").gameObject.SetActive(quitOrRestart);
                Main.AnimatedGuiScene.transform.Find("PauseWindow/ConfirmWindow/Background/TriangleRestart").gameObject.SetActive(!quitOrRestart);
                // Rebinds the shared Yes button, so one confirm window serves both quit and
                // restart.
                Main.AnimatedGuiScene.transform.Find("PauseWindow/ConfirmWindow/Background/Buttons/ButtonYes").GetComponent<GameButton>().ActionOnButtonRelease = yesButtonAction;
                Main.AnimatedGuiScene.transform.Find("PauseWindow/ConfirmWindow").gameObject.SetActive(true);
            }
            else Main.AnimatedGuiScene.transform.Find("PauseWindow/ConfirmWindow").gameObject.SetActive(false);
        }

        /// <summary>
        /// The layer is 4 while shown and 3 after. The button labels get a smaller size in
        /// hieroglyph locales before their text is filled in.
        /// </summary>
        public static void SetAboutResetWindowVisibility(Transform resetProgressWindow, bool visible)
        {	CurrentGuiLayer = visible ? 4 : 3;
            if (visible)
            {	resetProgressWindow.Find("Window/Buttons/ButtonResetSoft/Text").GetComponent<TextMesh>().characterSize = Localization.CurrentLocaleUsesHieroglyphs() ? 0.0033f : 0.0045f;
                resetProgressWindow.Find("Window/Buttons/ButtonResetHard/Text").GetComponent<TextMesh>().characterSize = Localization.CurrentLocaleUsesHieroglyphs() ? 0.0033f : 0.0045f;
                resetProgressWindow.Find("Window/Buttons/ButtonResetSoft/Text").GetComponent<TextMesh>().text = Localization.GetLocalizedText("#about_reset_soft", 28);
                resetProgressWindow.Find("Window/Buttons/ButtonResetHard/Text").GetComponent<TextMesh>().text = Localization.GetLocalizedText("#about_reset_hard", 28);
            }
            resetProgressWindow.gameObject.SetActive(visible);
        }

        /// <summary>
        /// The layer is 5 while shown and 4 after. The soft reset action places the window
        /// background at 0.38, and every other action places it at 0.15.
        /// </summary>
        public static void SetAboutResetConfirmWindowVisibility(Transform confirmWindow, bool visible, GameButton.ButtonActions yesButtonAction = GameButton.ButtonActions.SettingsAboutResetConfirmYesSoft)
        {	CurrentGuiLayer = visible ? 5 : 4;
            if (visible)
            {	var softOrHard = yesButtonAction == GameButton.ButtonActions.SettingsAboutResetConfirmYesSoft;
                confirmWindow.Find("Background/Buttons/ButtonYes").GetComponent<GameButton>().ActionOnButtonRelease = yesButtonAction;
                confirmWindow.Find("Background").GetComponent<SpriteGameRenderer>().YByGameField = softOrHard ? 0.38f : 0.15f;
                confirmWindow.gameObject.SetActive(true);
            }
            else confirmWindow.gameObject.SetActive(false);
        }

        /// <summary>
        /// Matches each child's name against the locale enum's name. That tab is pressed and every
        /// other tab released, so if no name matches, all tabs end up released.
        /// </summary>
        public static void SelectLocaleTab(Transform transformTabsParent, Localization.Locales selectedTab)
        {
            foreach (Transform transformTab in transformTabsParent)
            {
                if (transformTab.name != selectedTab.ToString())
                    transformTab.GetComponent<GameButton>().ReleaseThisButton(true, false);
                else
                    transformTab.GetComponent<GameButton>().PressThisButton(true);
            }
        }

        /// <summary>
        /// Refreshes every upgrade row, then lays the rows out from top to bottom. Child names hold
        /// the integer value of an upgrade type, and a name that is not a number makes
        /// Convert.ToInt32 throw.
        /// </summary>
        public static void RefreshAllUpgradeBars()
        {	foreach (Transform transformUpgradeBar in Main.MainMenuUpgradesList)
                RefreshUpgradeBar(transformUpgradeBar);
			//reorder them according to starts
			List<Upgrades.UpgradeType> listOrder = Main.MainMenuUpgradesList.Cast<Transform>().Select(stepTransform => (Upgrades.UpgradeType) Convert.ToInt32(stepTransform.name)).ToList();
			//first unlocked achievements - their order in list is important
			listOrder = listOrder.OrderByDescending(upgr => Achievements.Completed(Upgrades.LockAchievement(upgr))).ThenBy(Upgrades.ListOrder).ToList();
			// Rows whose lock achievement is completed come first, since descending order on a
			// bool puts true first. Upgrades.ListOrder then orders each group. Row i goes to Y =
			// -i * 0.18, so the third row sits at -0.36.
			for (int i = 0; i < listOrder.Count; i++)
				Main.MainMenuUpgradesList.Find(((int)listOrder[i]).ToString()).GetComponent<SpriteGameRenderer>().YByGameField = - i * UpgradesHeightInterval;
		}

        /// <summary>
        /// Draws one upgrade row from the player's current and max progress for the type held in
        /// the row's name.
        /// </summary>
        public static void RefreshUpgradeBar(Transform barTransform)
        {	int upgradeType = Convert.ToInt32(barTransform.name);
            int maxProgress = Main.PlayerState.UpgradesMaxProgress[upgradeType];
            int currentProgress = Main.PlayerState.UpgradesCurrentProgress[upgradeType];
            // Steps are named by number. Example with current 2 and max 4: steps 1 and 2 take the
            // Background colour, steps 3 and 4 take ButtonShadow, and higher steps take the
            // not-upgraded colour.
            foreach (Transform stepTransform in barTransform.Find("ProgressBar/Progress"))
            {   int stepNumber = Convert.ToInt32(stepTransform.name);
                if (stepNumber <= currentProgress) stepTransform.GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.Background;
                else if (stepNumber <= maxProgress) stepTransform.GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.ButtonShadow;
                else stepTransform.GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.MainMenuUpgradesNotUpgradedStep;
            }
            //+ button and cost
            bool upgradeLocked, upgradeBuyable;
            var transformIncreaseGold = barTransform.Find("Increase/Gold");
			// When current is below max, or the upgrade is maxed out, the + button shows no cost
			// and is locked only in the maxed-out case. Otherwise current equals or exceeds max
			// and the next level can be bought.
			if (currentProgress < maxProgress || Upgrades.MaxedOut((Upgrades.UpgradeType) upgradeType, true))
            {   upgradeLocked = Upgrades.MaxedOut((Upgrades.UpgradeType) upgradeType, true);
                upgradeBuyable = false;
			}
			else
            {	upgradeLocked = false;
                upgradeBuyable = true;
            }
            barTransform.Find("Increase").GetComponent<GameButton>().Locked = upgradeLocked;
            barTransform.Find("Increase/Locked").gameObject.SetActive(upgradeLocked);
            // A buyable + button raises its arrow icon by 0.03.
            barTransform.Find("Increase/ArrowIcon").GetComponent<SpriteGameRenderer>().YByGameField = upgradeBuyable ? 0.03f : 0f;
            bool upgradeNotEnoughGold = false;
            // The cost shown is for level current + 1. The not-enough-gold marker follows
            // Upgrades.Buyable, so a row that cannot be bought keeps the idle gold animation.
            if (upgradeBuyable)
            {   UpdateGoldButtonCost(transformIncreaseGold, Upgrades.Cost((Upgrades.UpgradeType) upgradeType, currentProgress + 1));
                upgradeNotEnoughGold = !Upgrades.Buyable((Upgrades.UpgradeType) upgradeType);
            }
            transformIncreaseGold.gameObject.SetActive(upgradeBuyable);
            barTransform.Find("Increase/NotEnoughGold").gameObject.SetActive(upgradeNotEnoughGold);
            barTransform.Find("Increase/Gold/GoldIcon").GetComponent<tk2dSpriteAnimator>().Play(upgradeNotEnoughGold ? "ResourceGoldNotEnough" : "ResourceGoldIdle");
            //- button
            bool upgradeDecreaseLocked = currentProgress <= 0;
            // The - button is locked when progress is 0 or below.
            barTransform.Find("Decrease").GetComponent<GameButton>().Locked = upgradeDecreaseLocked;
            barTransform.Find("Decrease/Locked").gameObject.SetActive(upgradeDecreaseLocked);
            //progress bar style
            Achievements.AchievementType achievementTypeRequired = Upgrades.LockAchievement((Upgrades.UpgradeType) upgradeType);
            // An uncompleted lock achievement hides both buttons and shows the achievement's icon
            // and progress text instead.
            if (Achievements.Completed(achievementTypeRequired))
            {   barTransform.Find("Locked").gameObject.SetActive(false);
                barTransform.Find("Increase").gameObject.SetActive(true);
                barTransform.Find("Decrease").gameObject.SetActive(true);
            }
            else
            {   barTransform.Find("Locked/Achievement/Icon").GetComponent<tk2dSprite>().SetSprite("AchievementIcon" + Achievements.AchievementSpriteName(achievementTypeRequired));
                barTransform.Find("Locked/Achievement/Text").GetComponent<TextMesh>().text = Achievements.ProgressText(achievementTypeRequired);
                barTransform.Find("Locked").gameObject.SetActive(true);
                barTransform.Find("Increase").gameObject.SetActive(false);
                barTransform.Find("Decrease").gameObject.SetActive(false);
			}
			//new available upgrade icon
			bool isSomethingNewAvailable = Main.PlayerState.AvailableNewUpgrades.Any(upg => upg == (Upgrades.UpgradeType) upgradeType);
			barTransform.Find("Background").GetComponent<SpriteGameRenderer>().ColorTypes[0] = isSomethingNewAvailable ? ColorPalettes.ColorTypes.MainMenuHighlightedSubstrate : ColorPalettes.ColorTypes.MainMenuBarSubstrate;
			barTransform.Find("Decrease/Locked").GetComponent<SpriteGameRenderer>().ColorTypes[0] = isSomethingNewAvailable ? ColorPalettes.ColorTypes.MainMenuHighlightedSubstrate : ColorPalettes.ColorTypes.MainMenuBarSubstrate;
			barTransform.Find("Increase/Locked").GetComponent<SpriteGameRenderer>().ColorTypes[0] = isSomethingNewAvailable ? ColorPalettes.ColorTypes.MainMenuHighlightedSubstrate : ColorPalettes.ColorTypes.MainMenuBarSubstrate;
			barTransform.Find("Increase/NewItemAvailable").gameObject.SetActive(isSomethingNewAvailable);
			// The + button is highlighted only while the player has bought no upgrade yet, this
			// upgrade is buyable, and its max progress is still 0.
			barTransform.Find("Increase").GetComponent<GameButton>().SetHighlightedState(!Main.PlayerState.AtLeastOneUpgradeBought && Upgrades.Buyable((Upgrades.UpgradeType) upgradeType) && !(maxProgress > 0), true, false);
        }

        /// <summary>
        /// Does nothing unless the game is loaded and the main menu's bank tab is open.
        /// </summary>
        public static void RefreshBank()
        {	if (Main.GameLoaded && Gameplay.CurrentGameState == Gameplay.GameState.MainMenu && MainMenu.CurrentTab == MainMenu.Tabs.Bank)
            {
				// Each row is shown only if its item is available. A row with a ButtonHint is a
				// special offer. Otherwise a row with ButtonBuyIap clears the loading flag for its
				// IAP type and resets its highlight. IapType must be set on that button, because
				// reading .Value from an empty nullable throws.
				foreach (Transform stepTransform in Main.MainMenuBankList)
				{	stepTransform.gameObject.SetActive(Bank.BankItemAvailable((Bank.BankItems) Convert.ToInt32(stepTransform.name)));
					Transform transformHint = stepTransform.Find("ButtonHint");
					if (transformHint != null)
						Bank.SetHighlightedStateForBankSpecialOffer((Bank.BankItems) Convert.ToInt32(stepTransform.name), false, false, false);
					else
					{	Transform transformIap = stepTransform.Find("ButtonBuyIap");
						if (transformIap != null)
						{	LoadingIapButtonAppearance[(int) stepTransform.Find("ButtonBuyIap").GetComponent<GameButton>().IapType.Value] = false;
							Bank.SetHighlightedStateForBankItem((Bank.BankItems) Convert.ToInt32(stepTransform.name), false);
						}
					}

				}
				//reorder them according to starts
				List<Bank.BankItems> listOrder = Main.MainMenuBankList.Cast<Transform>().Select(stepTransform => (Bank.BankItems) Convert.ToInt32(stepTransform.name)).ToList();
				//get appropriate BankItems to BankItemAvailable - if True
				listOrder.RemoveAll(itm => !Bank.BankItemAvailable(itm));
				// The visible count is stored for MainMenuBankChangeScrollLimits. Hidden rows keep
				// their old Y, since only available items are positioned below.
				Bank.AvailableBankItemsNumber = listOrder.Count;
				listOrder = listOrder.OrderBy(Bank.ListOrder).ToList();
				// Available rows are sorted by Bank.ListOrder and stacked at Y = -i * 0.18.
				for (int i = 0; i < listOrder.Count; i++)
					Main.MainMenuBankList.Find(((int)listOrder[i]).ToString()).GetComponent<SpriteGameRenderer>().YByGameField = - i * BankHeightInterval;
			}
		}

        /// <summary>
        /// Refreshes the yes button and every top and bottom skin cell. With changeOrder the cells
        /// are also repositioned. The preview is updated to the selected skins on every call.
        /// </summary>
        public static void RefreshChangeSkinsWindow(bool changeOrder)
        {	MainMenu.RefreshChangeSkinYesButton();
            foreach (Transform transformSkinBar in Main.MainMenuChangeTopSkinsList)
                RefreshSkinBar(transformSkinBar, MonsterSkins.SkinPosition.Top);
			//reorder them according to starts
            if (changeOrder)
            {	List<MonsterSkins.TopSkinType> orderWithoutNone = Main.MainMenuChangeTopSkinsList.Cast<Transform>().Select(child => (MonsterSkins.TopSkinType) Convert.ToInt32(child.name)).Where(skinType => skinType != MonsterSkins.TopSkinType.None).ToList();
				//first unlocked skins - their order in list is important
				orderWithoutNone = orderWithoutNone.OrderByDescending(skn => Main.PlayerState.TopSkinsUnlocked[(int) skn]).ThenBy(MonsterSkins.TopListOrder).ToList();
				//none first all not
				List<MonsterSkins.TopSkinType> listOrder = new List<MonsterSkins.TopSkinType>();
				// None goes in front, followed by unlocked skins (larger unlock values first) and
				// then by list order. Cell i goes to X = i * 0.22. Every entry, None included,
				// needs a child named by its integer value, or Find returns null.
				listOrder.Add(MonsterSkins.TopSkinType.None);
				listOrder.AddRange(orderWithoutNone);
            	for (int i = 0; i < listOrder.Count; i++)
                	Main.MainMenuChangeTopSkinsList.Find(((int)listOrder[i]).ToString()).GetComponent<SpriteGameRenderer>().XByGameField = i * SkinsAndPalettesWidthInterval;
			}
            // Bottom cells follow the same steps as the top cells.
            foreach (Transform transformSkinBar in Main.MainMenuChangeBottomSkinsList)
                RefreshSkinBar(transformSkinBar, MonsterSkins.SkinPosition.Bottom);
			//reorder them according to starts
            if (changeOrder)
            {	List<MonsterSkins.BottomSkinType> orderWithoutNone = Main.MainMenuChangeBottomSkinsList.Cast<Transform>().Select(child => (MonsterSkins.BottomSkinType) Convert.ToInt32(child.name)).Where(skinType => skinType != MonsterSkins.BottomSkinType.None).ToList();
				//first unlocked skins - their order in list is important
				orderWithoutNone = orderWithoutNone.OrderByDescending(skn => Main.PlayerState.BottomSkinsUnlocked[(int) skn]).ThenBy(MonsterSkins.BottomListOrder).ToList();
				//none skins always first
				List<MonsterSkins.BottomSkinType> listOrder = new List<MonsterSkins.BottomSkinType>();
				listOrder.Add(MonsterSkins.BottomSkinType.None);
				listOrder.AddRange(orderWithoutNone);
            	for (int i = 0; i < listOrder.Count; i++)
                	Main.MainMenuChangeBottomSkinsList.Find(((int)listOrder[i]).ToString()).GetComponent<SpriteGameRenderer>().XByGameField = i * SkinsAndPalettesWidthInterval;
			}
            //set monster skin preview
            RefreshMonsterSkinPreview(Main.MainMenuScene.transform.Find("MenuScreens/Skins/ChangeSkinsWindow/MonsterPreview"), MainMenu.SelectedMonsterColorForSkins, MainMenu.SelectedTopSkin, MainMenu.SelectedBottomSkin);
        }

        /// <summary>
        /// Same flow as the skins window without a None entry: unlocked palettes first, then
        /// ColorPalettes.ListOrder, at X = i * 0.22.
        /// </summary>
        public static void RefreshChangePalettesWindow(bool changeOrder)
        {	MainMenu.RefreshChangePaletteYesButton();
            foreach (Transform transformPaletteBar in Main.MainMenuChangePalettesList)
                RefreshPaletteBar(transformPaletteBar);
			//reorder them according to starts
            if (changeOrder)
            {	List<ColorPalettes.PaletteTypes> listOrder = Main.MainMenuChangePalettesList.Cast<Transform>().Select(child => (ColorPalettes.PaletteTypes) Convert.ToInt32(child.name)).ToList();
				//first unlocked palettes - their order in list is important
				listOrder = listOrder.OrderByDescending(plt => Main.PlayerState.PalettesUnlocked[(int) plt]).ThenBy(ColorPalettes.ListOrder).ToList();
            	for (int i = 0; i < listOrder.Count; i++)
                	Main.MainMenuChangePalettesList.Find(((int)listOrder[i]).ToString()).GetComponent<SpriteGameRenderer>().XByGameField = i * SkinsAndPalettesWidthInterval;
			}
        }

        /// <summary>
        /// Sprite names are built from enum names: 'Monster' plus the colour name plus 'FaceIdle',
        /// and 'TopSkin' or 'BottomSkin' plus the skin name. Each enum member therefore needs a
        /// sprite with exactly that name.
        /// </summary>
        public static void RefreshMonsterSkinPreview(Transform monsterTransform, MonsterColors.Colors monsterColor, MonsterSkins.TopSkinType topSkin, MonsterSkins.BottomSkinType bottomSkin)
        {
            monsterTransform.GetComponent<tk2dSprite>().SetSprite("Monster" + monsterColor + "FaceIdle");
            monsterTransform.Find("TopSkin").GetComponent<tk2dSprite>().SetSprite("TopSkin" + topSkin);
            monsterTransform.Find("BottomSkin").GetComponent<tk2dSprite>().SetSprite("BottomSkin" + bottomSkin);
        }

        /// <summary>
        /// Draws one skin cell for either list. The cell's name is the skin value, and the enum for
        /// the other position is set to None. Cost, lock achievement and IAP are read only for the
        /// active position.
        /// </summary>
        public static void RefreshSkinBar(Transform barTransform, MonsterSkins.SkinPosition skinPosition)
        {	int skinTypeInt = Convert.ToInt32(barTransform.name);
            MonsterSkins.TopSkinType topSkinType = skinPosition == MonsterSkins.SkinPosition.Top ? (MonsterSkins.TopSkinType) skinTypeInt : MonsterSkins.TopSkinType.None;
            MonsterSkins.BottomSkinType bottomSkinType = skinPosition == MonsterSkins.SkinPosition.Bottom ? (MonsterSkins.BottomSkinType) skinTypeInt : MonsterSkins.BottomSkinType.None;
            Achievements.AchievementType achievementTypeRequired = skinPosition == MonsterSkins.SkinPosition.Top ? MonsterSkins.TopLockAchievement(topSkinType) : MonsterSkins.BottomLockAchievement(bottomSkinType);
            long unlockCost = skinPosition == MonsterSkins.SkinPosition.Top ? MonsterSkins.TopUnlockGoldCost(topSkinType) : MonsterSkins.BottomUnlockGoldCost(bottomSkinType);
            bool unlockedOnIap = skinPosition == MonsterSkins.SkinPosition.Top ? MonsterSkins.TopUnlockingIap(topSkinType) != null : MonsterSkins.BottomUnlockingIap(bottomSkinType) != null;
            //refresh background
            bool skinSelected = (skinPosition == MonsterSkins.SkinPosition.Top ? MainMenu.SelectedTopSkin == topSkinType : MainMenu.SelectedBottomSkin == bottomSkinType);
            // The selected skin gets the highlighted substrate, and its buttons are locked.
            barTransform.GetComponent<SpriteGameRenderer>().ColorTypes[0] = skinSelected ? ColorPalettes.ColorTypes.MainMenuHighlightedSubstrate : ColorPalettes.ColorTypes.MainMenuBarSubstrate;
            //refresh button behavior
            barTransform.GetComponent<GameButton>().Locked = skinSelected;
            barTransform.Find("Unlocked").GetComponent<GameButton>().Locked = skinSelected;
			//refresh New item icon
			bool isSomethingNewAvailable = (skinPosition == MonsterSkins.SkinPosition.Top) ? Main.PlayerState.AvailableNewTopSkins.Any(item => item == topSkinType) : (skinPosition == MonsterSkins.SkinPosition.Bottom ? Main.PlayerState.AvailableNewBottomSkins.Any(item => item == bottomSkinType) : false);
			barTransform.Find("NewItemAvailable").gameObject.SetActive(isSomethingNewAvailable);
            //refresh unlocked or buttons
            if (skinTypeInt == -1 || (skinPosition == MonsterSkins.SkinPosition.Top && Main.PlayerState.TopSkinsUnlocked[skinTypeInt] != 0) || (skinPosition == MonsterSkins.SkinPosition.Bottom && Main.PlayerState.BottomSkinsUnlocked[skinTypeInt] != 0))
            {   barTransform.Find("LockedOnAchievement").gameObject.SetActive(false);
                barTransform.Find("LockedOnGold").gameObject.SetActive(false);
                barTransform.Find("ButtonBuyIap").gameObject.SetActive(false);
                barTransform.Find("Unlocked").gameObject.SetActive(true);
                barTransform.Find("Unlocked").GetComponent<SpriteGameRenderer>().ColorTypes[0] = skinSelected ? ColorPalettes.ColorTypes.TabPressed : ColorPalettes.ColorTypes.MainMenuHighlightedSubstrate;
            }
			else
            {   barTransform.Find("Unlocked").gameObject.SetActive(false);
                // A locked cell offers one way to unlock: an IAP if the skin has one, otherwise an
                // achievement if one is required, otherwise gold. The ?? turns the nullable IAP
                // into the type that the button and the price text take.
                if (unlockedOnIap)
                {	barTransform.Find("LockedOnAchievement").gameObject.SetActive(false);
                    barTransform.Find("LockedOnGold").gameObject.SetActive(false);
                    var iap = skinPosition == MonsterSkins.SkinPosition.Top ? MonsterSkins.TopUnlockingIap(topSkinType) : MonsterSkins.BottomUnlockingIap(bottomSkinType);
                    barTransform.Find("ButtonBuyIap").GetComponent<GameButton>().IapType = iap ?? IapPurchaser.IapPurchaseType.gold2;
                    barTransform.Find("ButtonBuyIap/IapPrice").GetComponent<IapTextRefresh>().Iap = iap ?? IapPurchaser.IapPurchaseType.gold2;
                    barTransform.Find("ButtonBuyIap").gameObject.SetActive(true);
				}
                else
                {	//priority is over achievement
                	if (achievementTypeRequired != Achievements.AchievementType.None)
                	{	barTransform.Find("LockedOnAchievement/Icon").GetComponent<tk2dSprite>().SetSprite("AchievementIcon" + Achievements.AchievementSpriteName(achievementTypeRequired));
                    	barTransform.Find("LockedOnAchievement/Text").GetComponent<TextMesh>().text = Achievements.ProgressText(achievementTypeRequired);
                    	barTransform.Find("LockedOnAchievement").gameObject.SetActive(true);
                    	barTransform.Find("LockedOnGold").gameObject.SetActive(false);
                    	barTransform.Find("ButtonBuyIap").gameObject.SetActive(false);
					}
					else
					{	UpdateGoldButtonCost(barTransform.Find("LockedOnGold/Gold"), unlockCost, 0.015f);
						barTransform.Find("LockedOnAchievement").gameObject.SetActive(false);
						barTransform.Find("LockedOnGold").gameObject.SetActive(true);
						barTransform.Find("ButtonBuyIap").gameObject.SetActive(false);
						bool notEnoughGold = skinPosition == MonsterSkins.SkinPosition.Top ? !MonsterSkins.TopBuyable(topSkinType) : !MonsterSkins.BottomBuyable(bottomSkinType);
						barTransform.Find("LockedOnGold/NotEnoughGold").gameObject.SetActive(notEnoughGold);
						barTransform.Find("LockedOnGold/Gold/GoldIcon").GetComponent<tk2dSpriteAnimator>().Play(notEnoughGold ? "ResourceGoldNotEnough" : "ResourceGoldIdle");
					}
				}
			}
		}

        /// <summary>
        /// Palette rows follow the skin cell logic with two differences. The selected row uses the
        /// bar substrate and shows a Selected label, and StandardPurple counts as unlocked whatever
        /// PalettesUnlocked holds.
        /// </summary>
        public static void RefreshPaletteBar(Transform barTransform)
        {	int paletteTypeInt = Convert.ToInt32(barTransform.name);
			ColorPalettes.PaletteTypes palette = (ColorPalettes.PaletteTypes) paletteTypeInt;
			Achievements.AchievementType achievementTypeRequired = ColorPalettes.LockAchievement(palette);
			long unlockCost = ColorPalettes.UnlockGoldCost(palette);
			bool unlockedOnIap = ColorPalettes.UnlockingIap(palette) != null;
            //refresh background
			bool paletteSelected = CurrentPalette == palette;
			barTransform.GetComponent<SpriteGameRenderer>().ColorTypes[0] = paletteSelected ? ColorPalettes.ColorTypes.MainMenuBarSubstrate : ColorPalettes.ColorTypes.Background;
            //selected text
			barTransform.GetComponent<GameButton>().Locked = paletteSelected;
			barTransform.Find("Unlocked").GetComponent<GameButton>().Locked = paletteSelected;
			barTransform.Find("Selected").gameObject.SetActive(paletteSelected);
			//refresh New item icon
			bool isSomethingNewAvailable = Main.PlayerState.AvailableNewPalettes.Any(item => item == palette);
			barTransform.Find("NewItemAvailable").gameObject.SetActive(isSomethingNewAvailable);
            //refresh unlocked or buttons
			if (palette == ColorPalettes.PaletteTypes.StandardPurple || Main.PlayerState.PalettesUnlocked[paletteTypeInt] != 0)
            {   barTransform.Find("LockedOnAchievement").gameObject.SetActive(false);
                barTransform.Find("LockedOnGold").gameObject.SetActive(false);
                barTransform.Find("ButtonBuyIap").gameObject.SetActive(false);
                barTransform.Find("Unlocked").gameObject.SetActive(true);
                barTransform.Find("Unlocked").GetComponent<SpriteGameRenderer>().ColorTypes[0] = paletteSelected ? ColorPalettes.ColorTypes.TabPressed : ColorPalettes.ColorTypes.MainMenuHighlightedSubstrate;
            }
			else
            {   barTransform.Find("Unlocked").gameObject.SetActive(false);
                if (unlockedOnIap)
                {	barTransform.Find("LockedOnAchievement").gameObject.SetActive(false);
                    barTransform.Find("LockedOnGold").gameObject.SetActive(false);
					var iap = ColorPalettes.UnlockingIap(palette);
                    barTransform.Find("ButtonBuyIap").GetComponent<GameButton>().IapType = iap ?? IapPurchaser.IapPurchaseType.gold2;
                    barTransform.Find("ButtonBuyIap/IapPrice").GetComponent<IapTextRefresh>().Iap = iap ?? IapPurchaser.IapPurchaseType.gold2;
                    barTransform.Find("ButtonBuyIap").gameObject.SetActive(true);
				}
                else
                {	//priority is over achievement
                	if (achievementTypeRequired != Achievements.AchievementType.None)
                	{	barTransform.Find("LockedOnAchievement/Icon").GetComponent<tk2dSprite>().SetSprite("AchievementIcon" + Achievements.AchievementSpriteName(achievementTypeRequired));
                    	barTransform.Find("LockedOnAchievement/Text").GetComponent<TextMesh>().text = Achievements.ProgressText(achievementTypeRequired);
                    	barTransform.Find("LockedOnAchievement").gameObject.SetActive(true);
                    	barTransform.Find("LockedOnGold").gameObject.SetActive(false);
                    	barTransform.Find("ButtonBuyIap").gameObject.SetActive(false);
					}
					else
					{	UpdateGoldButtonCost(barTransform.Find("LockedOnGold/Gold"), unlockCost, 0.015f);
						barTransform.Find("LockedOnAchievement").gameObject.SetActive(false);
						barTransform.Find("LockedOnGold").gameObject.SetActive(true);
						barTransform.Find("ButtonBuyIap").gameObject.SetActive(false);
						bool notEnoughGold = !ColorPalettes.Buyable(palette);
						barTransform.Find("LockedOnGold/NotEnoughGold").gameObject.SetActive(notEnoughGold);
						barTransform.Find("LockedOnGold/Gold/GoldIcon").GetComponent<tk2dSpriteAnimator>().Play(notEnoughGold ? "ResourceGoldNotEnough" : "ResourceGoldIdle");
					}
				}
			}
		}

        /// <summary>
        /// Shows the combined count of new top and bottom skins on every button under Block1 and
        /// hides the badge when the count is 0. It then updates the main menu tab badges.
        /// </summary>
        public static void RefreshAllNewSkinsAvailableIcons()
        {
            int numberOfunchecked = Main.PlayerState.AvailableNewTopSkins.Count + Main.PlayerState.AvailableNewBottomSkins.Count;
            foreach (Transform transformChangeSkinButton in Main.MainMenuScene.transform.Find("MenuScreens/Skins/Block1"))
            {	if (numberOfunchecked > 0)
                {	transformChangeSkinButton.Find("Button/NewItemAvailable/Number").GetComponent<TextMesh>().text = numberOfunchecked.ToString();
                    transformChangeSkinButton.Find("Button/NewItemAvailable").gameObject.SetActive(true);
                }
                else transformChangeSkinButton.Find("Button/NewItemAvailable").gameObject.SetActive(false);
            }
            RefreshMainMenuTabsAvailableNewItems();
        }

        /// <summary>
        /// Same badge logic for the palettes button, using the count of new palettes.
        /// </summary>
        public static void RefreshNewPalettesAvailableIcon()
        {
            int numberOfunchecked = Main.PlayerState.AvailableNewPalettes.Count;
            if (numberOfunchecked > 0)
            {	Main.MainMenuScene.transform.Find("MenuScreens/Skins/Block2/ButtonPalettes/NewItemAvailable/Number").GetComponent<TextMesh>().text = numberOfunchecked.ToString();
                Main.MainMenuScene.transform.Find("MenuScreens/Skins/Block2/ButtonPalettes/NewItemAvailable").gameObject.SetActive(true);
            }
            else Main.MainMenuScene.transform.Find("MenuScreens/Skins/Block2/ButtonPalettes/NewItemAvailable").gameObject.SetActive(false);
            RefreshMainMenuTabsAvailableNewItems();
        }

        /// <summary>
        /// A customRewardNumber of -1 means compute the reward. That is the treasures, plus the
        /// reward of every objective ready to complete, plus objective 0 whenever it is not
        /// completed. Example: treasures 50, rewards 100, 200 and 300, states in progress, ready
        /// and completed: 50 + 100 + 200 = 350. Any other value is shown as it is.
        /// </summary>
        public static void RefreshDefeatWindowReward(int customRewardNumber = -1)
        {	Transform transformReward = Main.DefeatWindow.transform.Find("VictoryReward");
            long reward = GameResources.Treasures;
            if (customRewardNumber == -1)
                for (int i = 0; i < Level.Features.Objectives.Length; i++)
                    if (Level.ObjectiveStates[i] == ObjectivesProgress.ObjectiveState.ReadyToComplete || (i == 0 && Level.ObjectiveStates[i] != ObjectivesProgress.ObjectiveState.Completed))
                        reward += Level.Features.ObjectiveRewards[i];
            string rewardString = "+" + Localization.GetSeparatedNumberLong(customRewardNumber == -1 ? reward : customRewardNumber, 1000000);
            transformReward.Find("Gold/Number").GetComponent<TextMesh>().text = rewardString;
            //set size of adjustable transformReward to match new text, depending on color of the text and coin icon
			float oldRewardWidth = -0.14f - GetTextLength(transformReward.Find("Gold/Number").GetComponent<TextMesh>());
            //add new value depending on offers state, set offers visibility too
            float offerIconWidth = 0;
            // The widths here are kept negative. For a four-character text with no spaces the text
            // measures 0.1056, giving -0.2456. A collected special offer adds a 0.13 icon placed
            // at -0.3356, unless the revive pack hint is showing.
            if (!Gameplay.SpecialOfferRevivePackHintIsBeingShown && Level.SpecialOfferDropState == SpecialOffers.SpecialOfferDropStateInLevel.Collected)
            {   offerIconWidth = 0.13f;
                transformReward.Find("SpecialOffer").GetComponent<SpriteGameRenderer>().XByGameField = -0.09f + oldRewardWidth;
                transformReward.Find("SpecialOffer").gameObject.SetActive(true);
            }
            else transformReward.Find("SpecialOffer").gameObject.SetActive(false);
            // Continuing the example with the offer: 0.04 + 0.2456 + 0.13 = 0.4156 wide, with the
            // button at -0.2078.
            float newRewardWidth = 0.04f - oldRewardWidth + offerIconWidth;
            transformReward.GetComponent<SpriteGameRenderer>().XSizeByGameField = newRewardWidth;
            transformReward.GetComponent<GameButton>().XByGameField = - newRewardWidth / 2;
        }

        /// <summary>
        /// Sizes the victory reward box from its text. When the watch-ad button is visible, that
        /// button gets the rest of a 0.7 width.
        /// </summary>
        public static void RefreshVictoryWindowReward(bool rewardDoubled, bool buttonVisible)
        {	Transform transformReward = Main.VictoryWindow.transform.Find("VictoryReward");
			Transform transformWatchVideoToDoubleButton = Main.VictoryWindow.transform.Find("Buttons/ButtonWatchAd");
			string rewardString = "+" + Localization.GetSeparatedNumberLong(Level.LastVictoryReward, 1000000);
            transformReward.Find("Gold/Number").GetComponent<TextMesh>().text = rewardString;
            //set size of adjustable transformReward to match new text, depending on color of the text and coin icon
			//old value
			float oldRewardWidth = 0.17f + GetTextLength(transformReward.Find("Gold/Number").GetComponent<TextMesh>());
			//new value
			if (buttonVisible)
			{	float buttonWidth = 0.7f - oldRewardWidth;
				// Example: a five-character reward measures 0.1319, so the box is 0.3019 wide and
				// the button 0.3981. Icons and markers are placed relative to the button's
				// half-width.
				transformWatchVideoToDoubleButton.GetComponent<SpriteGameRenderer>().XSizeByGameField = buttonWidth;
				transformWatchVideoToDoubleButton.Find("Shadow").GetComponent<SpriteGameRenderer>().XSizeByGameField = buttonWidth;
				transformWatchVideoToDoubleButton.Find("GoldShadow").GetComponent<SpriteGameRenderer>().XSizeByGameField = buttonWidth;
				transformWatchVideoToDoubleButton.Find("Blinking").GetComponent<SpriteGameRenderer>().XSizeByGameField = buttonWidth;
				transformWatchVideoToDoubleButton.GetComponent<GameButton>().XByGameField = - buttonWidth / 2;
				transformWatchVideoToDoubleButton.Find("Icon").GetComponent<SpriteGameRenderer>().XByGameField = - buttonWidth/2 - 0.095f;
				transformWatchVideoToDoubleButton.Find("Gold").GetComponent<SpriteGameRenderer>().XByGameField = - buttonWidth/2 + 0.045f;
				transformWatchVideoToDoubleButton.Find("IconLoading").GetComponent<SpriteGameRenderer>().XByGameField = - buttonWidth/2;
				transformWatchVideoToDoubleButton.Find("IconNoInternet").GetComponent<SpriteGameRenderer>().XByGameField = - buttonWidth/2;
				transformWatchVideoToDoubleButton.Find("IconNoFill").GetComponent<SpriteGameRenderer>().XByGameField = - buttonWidth/2 - 0.095f;
				transformWatchVideoToDoubleButton.Find("Locked").GetComponent<SpriteGameRenderer>().XSizeByGameField = buttonWidth + 0.02f;
				transformWatchVideoToDoubleButton.gameObject.SetActive(true);
			}
			else transformWatchVideoToDoubleButton.gameObject.SetActive(false);
			//add to the size of transformReward additional value depending on doubled reward or not
			Transform transformMultiplicationSign = transformReward.Find("Gold/DoubleSign");
            // The doubling sign sits 0.07 past the text width and plays its animation when shown.
            if (rewardDoubled)
			{	transformMultiplicationSign.GetComponent<SpriteGameRenderer>().XByGameField = 0.07f + GetTextLength(transformReward.Find("Gold/Number").GetComponent<TextMesh>());
                transformMultiplicationSign.GetComponent<SpriteGameRenderer>().PlayAnimation();
                transformMultiplicationSign.gameObject.SetActive(true);
			}
			else transformMultiplicationSign.gameObject.SetActive(false);
			//set transformReward size and position
			transformReward.GetComponent<SpriteGameRenderer>().XByGameField = ((buttonVisible ? -0.36f : -oldRewardWidth/2)) + (rewardDoubled ? -0.03f : 0);
            // The box X set just above is -0.36 with the button, or minus half the box width
            // without it, and 0.03 further left when the reward is doubled. The width, the button
            // offset, the coin icon and the question mark follow the text width.
            transformReward.GetComponent<SpriteGameRenderer>().XSizeByGameField = oldRewardWidth;
            transformReward.GetComponent<GameButton>().XByGameField = oldRewardWidth / 2;
			transformReward.Find("Gold/Icon").GetComponent<SpriteGameRenderer>().XByGameField = -0.08f + GetTextLength(transformReward.Find("Gold/Number").GetComponent<TextMesh>());
			transformReward.Find("Question").GetComponent<SpriteGameRenderer>().XByGameField = 0.14f + GetTextLength(transformReward.Find("Gold/Number").GetComponent<TextMesh>());
		}

        /// <summary>
        /// Writes the cost text and places the gold icon after it. The text width is multiplied by
        /// 111.111115 times the character size, which is 0.5 at size 0.0045. Four full-width
        /// characters (0.1056) put the icon at 0.005 + 0.0528 = 0.0578.
        /// </summary>
        public static void UpdateGoldButtonCost(Transform goldTransform, long cost, float iconX = 0.005f)
        {   TextMesh text = goldTransform.Find("Text").GetComponent<TextMesh>();
            text.text = Localization.GetSeparatedNumberLong(cost, 100000);
            goldTransform.Find("GoldIcon").GetComponent<SpriteGameRenderer>().XByGameField = iconX + GetTextLength(text) * 111.111115f * text.characterSize;
        }
        
        /// <summary>
        /// Estimates text width by counting characters, not by measuring glyphs. Each full-width
        /// character or space adds 0.026389 and each thin-space separator adds 0.011666, all scaled
        /// by the character size over 0.0045. Example: '12', a thin space and '345' at size 0.0045
        /// give 5 * 0.026389 + 0.011666 = 0.143611.
        /// </summary>
        public static float GetTextLength(TextMesh textMesh, string customText = "#default")
        {	float adjustCoef = textMesh.characterSize / 0.0045f;
			// The '#default' marker means measure the mesh's own text. Any other string, the empty
			// string included, is measured instead.
			string originalString = (customText == "#default") ? textMesh.text : customText; //#default is not transferred, empty text is transferred
			int fullWidthCharacters = originalString.Replace(Localization.NumberSeparationThinSpace.ToString(), string.Empty).Replace(" ", string.Empty).Length;
			// Splitting counts separators: a string with n thin spaces splits into n + 1 pieces.
			int thinSpaces = originalString.Split(Localization.NumberSeparationThinSpace).Length - 1;
			int spaces = originalString.Split(' ').Length - 1;
            return ((fullWidthCharacters + spaces) * 0.026389f + thinSpaces * 0.011666f) * adjustCoef;
        }

        /// <summary>
        /// Refreshes the open windows without reordering, so rows keep their positions while the
        /// gold amount changes.
        /// </summary>
        public static void UpdateAllNotEnoughGoldGui()
        {	if (ChangeSkinsWindowVisible) RefreshChangeSkinsWindow(false);
			if (ChangePalettesWindowVisible) RefreshChangePalettesWindow(false);
			if (Gameplay.CurrentGameState == Gameplay.GameState.MainMenu && MainMenu.CurrentTab == MainMenu.Tabs.Upgrades) RefreshAllUpgradeBars();
		}

        /// <summary>
        /// Only logs the completed achievement through DebugGame.Log.
        /// </summary>
        public static void PlayAchievementCompletedAnimation(Achievements.AchievementType achievementType)
        {	DebugGame.Log("Achievement completed: " + achievementType, false);
        }

		/// <summary>
		/// Upgrade bars and tab badges are refreshed only in the main menu. The victory window's
		/// upgrade badge is refreshed in any state and checks its own conditions.
		/// </summary>
		public static void RefreshAvailableNewUpgradesIcons()
		{	if (Gameplay.CurrentGameState == Gameplay.GameState.MainMenu)
			{	if (MainMenu.CurrentTab == MainMenu.Tabs.Upgrades)
					RefreshAllUpgradeBars();
				RefreshMainMenuTabsAvailableNewItems();
			}
			RefreshVictoryUpgradesAdditionalIcon();
		}

		/// <summary>
		/// Runs only while the victory window is appearing. New upgrades come first: their count is
		/// shown and the buyable badge hidden. Otherwise the buyable count is shown if any upgrade
		/// can be bought, else both badges are hidden. Badges are hidden by setting alpha to 0, not
		/// by deactivating them.
		/// </summary>
		public static void RefreshVictoryUpgradesAdditionalIcon()
		{	if (Gameplay.CurrentGameState == Gameplay.GameState.Game && Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.VictoryWindowAppear)
			{	if (Main.PlayerState.AvailableNewUpgrades.Count  > 0)
				{	Main.VictoryWindow.transform.Find("Buttons/ButtonUpgrades/NewItemAvailable/Number").GetComponent<TextMesh>().text = Main.PlayerState.AvailableNewUpgrades.Count.ToString();
					var tm = Main.VictoryWindow.transform.Find("Buttons/ButtonUpgrades/NewItemAvailable/Number").GetComponent<TextMesh>();
					tm.color = RgbColor.AddTransparencyToColor(tm.color, 1);
					tk2dSprite ts = Main.VictoryWindow.transform.Find("Buttons/ButtonUpgrades/NewItemAvailable").GetComponent<tk2dSprite>();
					ts.color = RgbColor.AddTransparencyToColor(ts.color, 1);
					var tm2 = Main.VictoryWindow.transform.Find("Buttons/ButtonUpgrades/UpgradesBuyable/Number").GetComponent<TextMesh>();
					tm2.color = RgbColor.AddTransparencyToColor(tm2.color, 0);
					tk2dSprite ts2 = Main.VictoryWindow.transform.Find("Buttons/ButtonUpgrades/UpgradesBuyable").GetComponent<tk2dSprite>();
					ts2.color = RgbColor.AddTransparencyToColor(ts2.color, 0);
				}
				else
				{	if (Upgrades.AtLeastOneUpgradeAvailableForBuying())
					{	var tm = Main.VictoryWindow.transform.Find("Buttons/ButtonUpgrades/NewItemAvailable/Number").GetComponent<TextMesh>();
						tm.color = RgbColor.AddTransparencyToColor(tm.color, 0);
						tk2dSprite ts = Main.VictoryWindow.transform.Find("Buttons/ButtonUpgrades/NewItemAvailable").GetComponent<tk2dSprite>();
						ts.color = RgbColor.AddTransparencyToColor(ts.color, 0);
						Main.VictoryWindow.transform.Find("Buttons/ButtonUpgrades/UpgradesBuyable/Number").GetComponent<TextMesh>().text = Upgrades.AvailableForBuyingUpgradesCount().ToString();
						var tm2 = Main.VictoryWindow.transform.Find("Buttons/ButtonUpgrades/UpgradesBuyable/Number").GetComponent<TextMesh>();
						tm2.color = RgbColor.AddTransparencyToColor(tm2.color, 1);
						tk2dSprite ts2 = Main.VictoryWindow.transform.Find("Buttons/ButtonUpgrades/UpgradesBuyable").GetComponent<tk2dSprite>();
						ts2.color = RgbColor.AddTransparencyToColor(ts2.color, 1);
					}
					else
					{	var tm = Main.VictoryWindow.transform.Find("Buttons/ButtonUpgrades/NewItemAvailable/Number").GetComponent<TextMesh>();
						tm.color = RgbColor.AddTransparencyToColor(tm.color, 0);
						tk2dSprite ts = Main.VictoryWindow.transform.Find("Buttons/ButtonUpgrades/NewItemAvailable").GetComponent<tk2dSprite>();
						ts.color = RgbColor.AddTransparencyToColor(ts.color, 0);
						var tm2 = Main.VictoryWindow.transform.Find("Buttons/ButtonUpgrades/UpgradesBuyable/Number").GetComponent<TextMesh>();
						tm2.color = RgbColor.AddTransparencyToColor(tm2.color, 0);
						tk2dSprite ts2 = Main.VictoryWindow.transform.Find("Buttons/ButtonUpgrades/UpgradesBuyable").GetComponent<tk2dSprite>();
						ts2.color = RgbColor.AddTransparencyToColor(ts2.color, 0);
					}
				}
			}
		}

		/// <summary>
		/// Writes the total of new top skins, bottom skins and palettes. It only sets the number
		/// text.
		/// </summary>
		public static void RefreshVictorySkinsAdditionalIcon()
		{	if (Gameplay.CurrentGameState == Gameplay.GameState.Game && Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.VictoryWindowAppear)
				Main.VictoryWindow.transform.Find("Buttons/ButtonSkins/NewItemAvailable/Number").GetComponent<TextMesh>().text = (Main.PlayerState.AvailableNewBottomSkins.Count + Main.PlayerState.AvailableNewTopSkins.Count + Main.PlayerState.AvailableNewPalettes.Count).ToString();
		}

		/// <summary>
		/// Badges are written on both the landscape and the portrait tab sets, so either layout is
		/// current after an orientation switch. A tab's badge is hidden while that tab is open.
		/// </summary>
		public static void RefreshMainMenuTabsAvailableNewItems()
		{	if (Gameplay.CurrentGameState == Gameplay.GameState.MainMenu)
			{	int availableUpgrades = Main.PlayerState.AvailableNewUpgrades.Count;
				if (availableUpgrades > 0 && MainMenu.CurrentTab != MainMenu.Tabs.Upgrades)
				{	Main.MainMenuTabsLandscape.transform.Find("Tabs/Upgrades/NewItemAvailable/Number").GetComponent<TextMesh>().text = availableUpgrades.ToString();
					var tmesh1 = Main.MainMenuTabsLandscape.transform.Find("Tabs/Upgrades/NewItemAvailable/Number").GetComponent<TextMesh>();
					tmesh1.color = RgbColor.AddTransparencyToColor(tmesh1.color, 1);
					tk2dSprite tsprite1 = Main.MainMenuTabsLandscape.transform.Find("Tabs/Upgrades/NewItemAvailable").GetComponent<tk2dSprite>();
					tsprite1.color = RgbColor.AddTransparencyToColor(tsprite1.color, 1);
					Main.MainMenuTabsPortrait.transform.Find("Tabs/Upgrades/NewItemAvailable/Number").GetComponent<TextMesh>().text = availableUpgrades.ToString();
					var tmesh2 = Main.MainMenuTabsPortrait.transform.Find("Tabs/Upgrades/NewItemAvailable/Number").GetComponent<TextMesh>();
					tmesh2.color = RgbColor.AddTransparencyToColor(tmesh2.color, 1);
					tk2dSprite tsprite2 = Main.MainMenuTabsPortrait.transform.Find("Tabs/Upgrades/NewItemAvailable").GetComponent<tk2dSprite>();
					tsprite2.color = RgbColor.AddTransparencyToColor(tsprite2.color, 1);
				}
				else
				{	var tmesh1 = Main.MainMenuTabsLandscape.transform.Find("Tabs/Upgrades/NewItemAvailable/Number").GetComponent<TextMesh>();
 					tmesh1.color = RgbColor.AddTransparencyToColor(tmesh1.color, 0);
					tk2dSprite tsprite1 = Main.MainMenuTabsLandscape.transform.Find("Tabs/Upgrades/NewItemAvailable").GetComponent<tk2dSprite>();
					tsprite1.color = RgbColor.AddTransparencyToColor(tsprite1.color, 0);
					var tmesh2 = Main.MainMenuTabsPortrait.transform.Find("Tabs/Upgrades/NewItemAvailable/Number").GetComponent<TextMesh>();
					tmesh2.color = RgbColor.AddTransparencyToColor(tmesh2.color, 0);
					tk2dSprite tsprite2 = Main.MainMenuTabsPortrait.transform.Find("Tabs/Upgrades/NewItemAvailable").GetComponent<tk2dSprite>();
					tsprite2.color = RgbColor.AddTransparencyToColor(tsprite2.color, 0);
				}
				int availableSkins = Main.PlayerState.AvailableNewTopSkins.Count + Main.PlayerState.AvailableNewBottomSkins.Count + Main.PlayerState.AvailableNewPalettes.Count;
				if (availableSkins > 0 && MainMenu.CurrentTab != MainMenu.Tabs.Skins)
				{	Main.MainMenuTabsLandscape.transform.Find("Tabs/Skins/NewItemAvailable/Number").GetComponent<TextMesh>().text = availableSkins.ToString();
					var tmesh1 = Main.MainMenuTabsLandscape.transform.Find("Tabs/Skins/NewItemAvailable/Number").GetComponent<TextMesh>();
					tmesh1.color = RgbColor.AddTransparencyToColor(tmesh1.color, 1);
					tk2dSprite tsprite1 = Main.MainMenuTabsLandscape.transform.Find("Tabs/Skins/NewItemAvailable").GetComponent<tk2dSprite>();
					tsprite1.color = RgbColor.AddTransparencyToColor(tsprite1.color, 1);
					Main.MainMenuTabsPortrait.transform.Find("Tabs/Skins/NewItemAvailable/Number").GetComponent<TextMesh>().text = availableSkins.ToString();
					var tmesh2 = Main.MainMenuTabsPortrait.transform.Find("Tabs/Skins/NewItemAvailable/Number").GetComponent<TextMesh>();
					tmesh2.color = RgbColor.AddTransparencyToColor(tmesh2.color, 1);
					tk2dSprite tsprite2 = Main.MainMenuTabsPortrait.transform.Find("Tabs/Skins/NewItemAvailable").GetComponent<tk2dSprite>();
					tsprite2.color = RgbColor.AddTransparencyToColor(tsprite2.color, 1);
				}
				else
				{	var tmesh1 = Main.MainMenuTabsLandscape.transform.Find("Tabs/Skins/NewItemAvailable/Number").GetComponent<TextMesh>();
					tmesh1.color = RgbColor.AddTransparencyToColor(tmesh1.color, 0);
					tk2dSprite tsprite1 = Main.MainMenuTabsLandscape.transform.Find("Tabs/Skins/NewItemAvailable").GetComponent<tk2dSprite>();
					tsprite1.color = RgbColor.AddTransparencyToColor(tsprite1.color, 0);
					var tmesh2 = Main.MainMenuTabsPortrait.transform.Find("Tabs/Skins/NewItemAvailable/Number").GetComponent<TextMesh>();
					tmesh2.color = RgbColor.AddTransparencyToColor(tmesh2.color, 0);
					tk2dSprite tsprite2 = Main.MainMenuTabsPortrait.transform.Find("Tabs/Skins/NewItemAvailable").GetComponent<tk2dSprite>();
					tsprite2.color = RgbColor.AddTransparencyToColor(tsprite2.color, 0);
				}
				// The bank tab shows at most one star. New special offers win, and the
				// older-offers star appears only when there are no new ones.
				bool availableNewSpecialOffers = (MainMenu.CurrentTab != MainMenu.Tabs.Bank && Main.PlayerState.AvailableNewSpecialOffers.Count > 0);
				bool availableOldSpecialOffers = (MainMenu.CurrentTab != MainMenu.Tabs.Bank && !availableNewSpecialOffers && Main.PlayerState.AvailableSpecialOffers.Count > 0);
				if (availableNewSpecialOffers)
				{	tk2dSprite tstar = Main.MainMenuTabsLandscape.transform.Find("Tabs/Bank/NewSpecialOfferAvailable/Star").GetComponent<tk2dSprite>();
					tstar.color = RgbColor.AddTransparencyToColor(tstar.color, 1);
					tk2dSprite tsprite1 = Main.MainMenuTabsLandscape.transform.Find("Tabs/Bank/NewSpecialOfferAvailable").GetComponent<tk2dSprite>();
					tsprite1.color = RgbColor.AddTransparencyToColor(tsprite1.color, 1);
					tstar = Main.MainMenuTabsPortrait.transform.Find("Tabs/Bank/NewSpecialOfferAvailable/Star").GetComponent<tk2dSprite>();
					tstar.color = RgbColor.AddTransparencyToColor(tstar.color, 1);
					tk2dSprite tsprite2 = Main.MainMenuTabsPortrait.transform.Find("Tabs/Bank/NewSpecialOfferAvailable").GetComponent<tk2dSprite>();
					tsprite2.color = RgbColor.AddTransparencyToColor(tsprite2.color, 1);
				}
				else
				{	tk2dSprite tstar = Main.MainMenuTabsLandscape.transform.Find("Tabs/Bank/NewSpecialOfferAvailable/Star").GetComponent<tk2dSprite>();
					tstar.color = RgbColor.AddTransparencyToColor(tstar.color, 0);
					tk2dSprite tsprite1 = Main.MainMenuTabsLandscape.transform.Find("Tabs/Bank/NewSpecialOfferAvailable").GetComponent<tk2dSprite>();
					tsprite1.color = RgbColor.AddTransparencyToColor(tsprite1.color, 0);
					tstar = Main.MainMenuTabsPortrait.transform.Find("Tabs/Bank/NewSpecialOfferAvailable/Star").GetComponent<tk2dSprite>();
					tstar.color = RgbColor.AddTransparencyToColor(tstar.color, 0);
					tk2dSprite tsprite2 = Main.MainMenuTabsPortrait.transform.Find("Tabs/Bank/NewSpecialOfferAvailable").GetComponent<tk2dSprite>();
					tsprite2.color = RgbColor.AddTransparencyToColor(tsprite2.color, 0);
				}
				if (availableOldSpecialOffers)
				{	tk2dSprite tstar = Main.MainMenuTabsLandscape.transform.Find("Tabs/Bank/SpecialOfferAvailable/Star").GetComponent<tk2dSprite>();
					tstar.color = RgbColor.AddTransparencyToColor(tstar.color, 1);
					tk2dSprite tsprite1 = Main.MainMenuTabsLandscape.transform.Find("Tabs/Bank/SpecialOfferAvailable").GetComponent<tk2dSprite>();
					tsprite1.color = RgbColor.AddTransparencyToColor(tsprite1.color, 1);
					tstar = Main.MainMenuTabsPortrait.transform.Find("Tabs/Bank/SpecialOfferAvailable/Star").GetComponent<tk2dSprite>();
					tstar.color = RgbColor.AddTransparencyToColor(tstar.color, 1);
					tk2dSprite tsprite2 = Main.MainMenuTabsPortrait.transform.Find("Tabs/Bank/SpecialOfferAvailable").GetComponent<tk2dSprite>();
					tsprite2.color = RgbColor.AddTransparencyToColor(tsprite2.color, 1);
				}
				else
				{	tk2dSprite tstar = Main.MainMenuTabsLandscape.transform.Find("Tabs/Bank/SpecialOfferAvailable/Star").GetComponent<tk2dSprite>();
					tstar.color = RgbColor.AddTransparencyToColor(tstar.color, 0);
					tk2dSprite tsprite1 = Main.MainMenuTabsLandscape.transform.Find("Tabs/Bank/SpecialOfferAvailable").GetComponent<tk2dSprite>();
					tsprite1.color = RgbColor.AddTransparencyToColor(tsprite1.color, 0);
					tstar = Main.MainMenuTabsPortrait.transform.Find("Tabs/Bank/SpecialOfferAvailable/Star").GetComponent<tk2dSprite>();
					tstar.color = RgbColor.AddTransparencyToColor(tstar.color, 0);
					tk2dSprite tsprite2 = Main.MainMenuTabsPortrait.transform.Find("Tabs/Bank/SpecialOfferAvailable").GetComponent<tk2dSprite>();
					tsprite2.color = RgbColor.AddTransparencyToColor(tsprite2.color, 0);
				}
			}
		}

		/// <summary>
		/// Highlights one button per window by priority. While the revive pack hint is shown, all
		/// three defeat buttons are unhighlighted.
		/// </summary>
		public static void HighlightBestButton()
		{	if (Gameplay.SpecialOfferRevivePackHintIsBeingShown)
			{	Main.DefeatWindow.transform.Find("Buttons/ButtonWatchAd").GetComponent<GameButton>().SetHighlightedState(false, false, false);
				Main.DefeatWindow.transform.Find("Buttons/ButtonBuyIap").GetComponent<GameButton>().SetHighlightedState(false, false, false);
				Main.DefeatWindow.transform.Find("Buttons/ButtonRestart").GetComponent<GameButton>().SetHighlightedState(false, false, false);
			}
			else if (Gameplay.CurrentGameState == Gameplay.GameState.Game)
			{	if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.DefeatWindowAppear)
				{	if (Gameplay.ControlsTemporaryDisabled && Gameplay.CurrentGuiAnimationProgress >= Gameplay.DefeatWindowAppearTimeThreshold)
					{	Main.DefeatWindow.transform.Find("Buttons/ButtonWatchAd").GetComponent<GameButton>().SetHighlightedState(false, false, false);
						Main.DefeatWindow.transform.Find("Buttons/ButtonBuyIap").GetComponent<GameButton>().SetHighlightedState(false, false, false);
						Main.DefeatWindow.transform.Find("Buttons/ButtonRestart").GetComponent<GameButton>().SetHighlightedState(false, false, false);
					}
					else if (!Main.DefeatWindow.transform.Find("Buttons/ButtonWatchAd").GetComponent<GameButton>().Locked)
					{	Main.DefeatWindow.transform.Find("Buttons/ButtonWatchAd").GetComponent<GameButton>().SetHighlightedState(true, false, false);
						Main.DefeatWindow.transform.Find("Buttons/ButtonBuyIap").GetComponent<GameButton>().SetHighlightedState(false, false, false);
						Main.DefeatWindow.transform.Find("Buttons/ButtonRestart").GetComponent<GameButton>().SetHighlightedState(false, false, false);
					}
					else if (!Main.DefeatWindow.transform.Find("Buttons/ButtonBuyIap").GetComponent<GameButton>().Locked)
					{	Main.DefeatWindow.transform.Find("Buttons/ButtonWatchAd").GetComponent<GameButton>().SetHighlightedState(false, false, false);
						Main.DefeatWindow.transform.Find("Buttons/ButtonBuyIap").GetComponent<GameButton>().SetHighlightedState(true, false, false);
						Main.DefeatWindow.transform.Find("Buttons/ButtonRestart").GetComponent<GameButton>().SetHighlightedState(false, false, false);
					}
					else
					{	Main.DefeatWindow.transform.Find("Buttons/ButtonWatchAd").GetComponent<GameButton>().SetHighlightedState(false, false, false);
						Main.DefeatWindow.transform.Find("Buttons/ButtonBuyIap").GetComponent<GameButton>().SetHighlightedState(false, false, false);
						Main.DefeatWindow.transform.Find("Buttons/ButtonRestart").GetComponent<GameButton>().SetHighlightedState(true, false, false);
					}
				}
				else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.VictoryWindowAppear)
				{	if (!Main.VictoryWindow.transform.Find("Buttons/ButtonWatchAd").GetComponent<GameButton>().Locked && Main.VictoryWindow.transform.Find("Buttons/ButtonWatchAd").gameObject.activeSelf)
					{	Main.VictoryWindow.transform.Find("Buttons/ButtonWatchAd").GetComponent<GameButton>().SetHighlightedState(true, false, false);
						Main.VictoryWindow.transform.Find("Buttons/ButtonUpgrades").GetComponent<GameButton>().SetHighlightedState(false, true, true);
						Main.VictoryWindow.transform.Find("Buttons/ButtonSkins").GetComponent<GameButton>().SetHighlightedState(false, false, false);
						Main.VictoryWindow.transform.Find("Buttons/ButtonLevels").GetComponent<GameButton>().SetHighlightedState(false, false, false);
						Main.VictoryWindow.transform.Find("Buttons/ButtonBank").GetComponent<GameButton>().SetHighlightedState(false, false, false);
					}
					else if (Level.SpecialOfferDropState == SpecialOffers.SpecialOfferDropStateInLevel.Collected && Main.PlayerState.AvailableNewSpecialOffers.Count > 0)
					{	Main.VictoryWindow.transform.Find("Buttons/ButtonWatchAd").GetComponent<GameButton>().SetHighlightedState(false, false, false);
						Main.VictoryWindow.transform.Find("Buttons/ButtonUpgrades").GetComponent<GameButton>().SetHighlightedState(false, true, true);
						Main.VictoryWindow.transform.Find("Buttons/ButtonSkins").GetComponent<GameButton>().SetHighlightedState(false, false, false);
						Main.VictoryWindow.transform.Find("Buttons/ButtonLevels").GetComponent<GameButton>().SetHighlightedState(false, false, false);
						Main.VictoryWindow.transform.Find("Buttons/ButtonBank").GetComponent<GameButton>().SetHighlightedState(true, false, false);
					}
					else if (Main.PlayerState.AvailableNewUpgrades.Count > 0)
					{	Main.VictoryWindow.transform.Find("Buttons/ButtonWatchAd").GetComponent<GameButton>().SetHighlightedState(false, false, false);
						Main.VictoryWindow.transform.Find("Buttons/ButtonUpgrades").GetComponent<GameButton>().SetHighlightedState(true, true, true);
						Main.VictoryWindow.transform.Find("Buttons/ButtonSkins").GetComponent<GameButton>().SetHighlightedState(false, false, false);
						Main.VictoryWindow.transform.Find("Buttons/ButtonLevels").GetComponent<GameButton>().SetHighlightedState(false, false, false);
						Main.VictoryWindow.transform.Find("Buttons/ButtonBank").GetComponent<GameButton>().SetHighlightedState(false, false, false);
					}
					else if (Main.PlayerState.AvailableNewBottomSkins.Count + Main.PlayerState.AvailableNewTopSkins.Count + Main.PlayerState.AvailableNewPalettes.Count > 0)
					{	Main.VictoryWindow.transform.Find("Buttons/ButtonWatchAd").GetComponent<GameButton>().SetHighlightedState(false, false, false);
						Main.VictoryWindow.transform.Find("Buttons/ButtonUpgrades").GetComponent<GameButton>().SetHighlightedState(false, true, true);
						Main.VictoryWindow.transform.Find("Buttons/ButtonSkins").GetComponent<GameButton>().SetHighlightedState(true, false, false);
						Main.VictoryWindow.transform.Find("Buttons/ButtonLevels").GetComponent<GameButton>().SetHighlightedState(false, false, false);
						Main.VictoryWindow.transform.Find("Buttons/ButtonBank").GetComponent<GameButton>().SetHighlightedState(false, false, false);
					}
					else if (Upgrades.AtLeastOneUpgradeAvailableForBuying())
					{	Main.VictoryWindow.transform.Find("Buttons/ButtonWatchAd").GetComponent<GameButton>().SetHighlightedState(false, false, false);
						Main.VictoryWindow.transform.Find("Buttons/ButtonUpgrades").GetComponent<GameButton>().SetHighlightedState(true, true, true);
						Main.VictoryWindow.transform.Find("Buttons/ButtonSkins").GetComponent<GameButton>().SetHighlightedState(false, false, false);
						Main.VictoryWindow.transform.Find("Buttons/ButtonLevels").GetComponent<GameButton>().SetHighlightedState(false, false, false);
						Main.VictoryWindow.transform.Find("Buttons/ButtonBank").GetComponent<GameButton>().SetHighlightedState(false, false, false);
					}
					else
					{	Main.VictoryWindow.transform.Find("Buttons/ButtonWatchAd").GetComponent<GameButton>().SetHighlightedState(false, false, false);
						Main.VictoryWindow.transform.Find("Buttons/ButtonUpgrades").GetComponent<GameButton>().SetHighlightedState(false, true, true);
						Main.VictoryWindow.transform.Find("Buttons/ButtonSkins").GetComponent<GameButton>().SetHighlightedState(false, false, false);
						Main.VictoryWindow.transform.Find("Buttons/ButtonLevels").GetComponent<GameButton>().SetHighlightedState(true, false, false);
						Main.VictoryWindow.transform.Find("Buttons/ButtonBank").GetComponent<GameButton>().SetHighlightedState(false, false, false);
					}
				}
			}
		}

		/// <summary>
		/// Shows one of three victory buttons. The bank appears when a collected special offer has
		/// new offers. Otherwise skins appear when there are no new upgrades but there are new
		/// skins or palettes, and upgrades appear in all other cases. These are the same tests as
		/// the matching branches of HighlightBestButton.
		/// </summary>
		public static void RefreshVictorySwapUpgradesSkinsBankButton()
		{	bool isSOfferAvailable = Level.SpecialOfferDropState == SpecialOffers.SpecialOfferDropStateInLevel.Collected && Main.PlayerState.AvailableNewSpecialOffers.Count > 0;
			if (isSOfferAvailable)
			{	Main.VictoryWindow.transform.Find("Buttons/ButtonUpgrades").gameObject.SetActive(false);
				Main.VictoryWindow.transform.Find("Buttons/ButtonSkins").gameObject.SetActive(false);
				Main.VictoryWindow.transform.Find("Buttons/ButtonBank").gameObject.SetActive(true);
			}
			else
			{	bool showSkinsButton = (Main.PlayerState.AvailableNewUpgrades.Count == 0 && Main.PlayerState.AvailableNewBottomSkins.Count + Main.PlayerState.AvailableNewTopSkins.Count + Main.PlayerState.AvailableNewPalettes.Count > 0);
				Main.VictoryWindow.transform.Find("Buttons/ButtonUpgrades").gameObject.SetActive(!showSkinsButton);
				Main.VictoryWindow.transform.Find("Buttons/ButtonSkins").gameObject.SetActive(showSkinsButton);
				Main.VictoryWindow.transform.Find("Buttons/ButtonBank").gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Guides a new player one step at a time. Yes is highlighted after the first upgrade
		/// purchase until a normal level is completed. After that, objective 2's hint is
		/// highlighted until it is watched, and then objective 3's.
		/// </summary>
		public static void SetHighlightedStatesForStartLevelWindow()
		{	Main.AnimatedGuiScene.transform.Find("StartLevelWindow/Buttons/ButtonYes").GetComponent<GameButton>().SetHighlightedState(Main.PlayerState.AtLeastOneUpgradeBought && !Main.PlayerState.AtLeastOneNormalLevelCompleted, true, false);
			//tip about sushi hints - focus on them if the first normal level completed
			Main.AnimatedGuiScene.transform.Find("StartLevelWindow/Objectives/Objective2").GetComponent<GameButton>().SetHighlightedState(Main.PlayerState.AtLeastOneNormalLevelCompleted && !Main.PlayerState.HintWatchedForObjective2, true, false);
			Main.AnimatedGuiScene.transform.Find("StartLevelWindow/Objectives/Objective3").GetComponent<GameButton>().SetHighlightedState(Main.PlayerState.AtLeastOneNormalLevelCompleted && Main.PlayerState.HintWatchedForObjective2 && !Main.PlayerState.HintWatchedForObjective3, true, false);
		}

		/// <summary>
		/// Empties the new-skin lists. Badges are not refreshed here.
		/// </summary>
		public static void RemoveAllSkinsFromNewAvailable()
		{	if (Main.PlayerState.AvailableNewTopSkins.Count > 0)
				Main.PlayerState.AvailableNewTopSkins.Clear();
			if (Main.PlayerState.AvailableNewBottomSkins.Count > 0)
				Main.PlayerState.AvailableNewBottomSkins.Clear();
		}

		public static void RemoveAllPalettesFromNewAvailable()
		{	if (Main.PlayerState.AvailableNewPalettes.Count > 0)
				Main.PlayerState.AvailableNewPalettes.Clear();
		}

        /// <summary>
        /// Starts the overlay and spinner animations, then activates the overlay.
        /// </summary>
        public static void ShowLoadingOverlay()
        {   Main.LoadingOverlay.GetComponent<SpriteGameRenderer>().PlayAnimation();
            Main.LoadingOverlay.transform.Find("Spinner").GetComponent<SpriteGameRenderer>().PlayAnimation();
            Main.LoadingOverlay.SetActive(true);
        }

        public static void HideLoadingOverlay()
        {   Main.LoadingOverlay.SetActive(false);
        }

		/// <summary>
		/// Leaves the cursor visible when the debug ShowSystemCursor flag is set.
		/// </summary>
		public static void HideSystemCursor()
		{	if (!DebugGame.ShowSystemCursor)
				Cursor.visible = false;
		}

		public static void ShowSystemCursor()
		{	Cursor.visible = true;
		}

	}
}
