/*
 * Implements a tappable GUI button for a Unity scene: every instance registers in a shared static
 * list, and CheckForButtonCollisions walks that list to find the first button whose
 * screen-proportional hit box contains a tap world position. Press and release calls from the
 * input code set the pressed state, sound, press offset and sprite, then hand a ButtonActions
 * value to DoButtonAction, one large switch that calls into menus, gameplay, purchases, ads,
 * settings and saving. Each frame Update recomputes the look of ad and purchase buttons from
 * global ad, store and connection state, runs the highlight blink, and repeats the hold action
 * while pressed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts;
using Scripts;

namespace Assets.Scripts
{
/// <summary>
/// Expects a SpriteGameRenderer on the same GameObject, fetched in Awake; the collision test, the
/// press colors and the bar-progress math all read its offsets, sizes and color types.
/// </summary>
public class GameButton : MonoBehaviour
{
	#region Button action list
	/// <summary>
	/// Unity serializes enum fields by their numeric value, so changing a number here changes which
	/// action existing scenes and prefabs point to. The values are grouped by screen in blocks of
	/// hundreds, with debug actions in the 88000 block.
	/// </summary>
	public enum ButtonActions
	{
		/// <summary>
		/// Value 0, the default for any action field left unset; DoButtonAction returns at once for
		/// it.
		/// </summary>
		DoNothing,
		
		MainMenuTabLevels = 101,
		MainMenuTabUpgrades = 102,
		MainMenuTabSkins = 103,
		MainMenuTabBank = 104,
		MainMenuTabSettings = 105,

		MainMenuResourceTreasures = 110,
		
		OpenStartLevelWindow = 201,
		StartLevelWindowYes = 202,
		StartLevelWindowNo = 203,

		ShowObjectiveHintWindow = 301,
		HideObjectiveHintWindow = 302,
		GameGuiShowObjectiveHintWindow = 303,
		GameGuiHideObjectiveHintWindow = 304,
		ShowObjectiveHintWindowInPause = 305,
		HideObjectiveHintWindowInPause = 306,
		ShowObjectiveHintWindowInVictory = 307,
		HideObjectiveHintWindowInVictory = 308,
			
		PauseWindowContinue = 401,
		PauseWindowQuit = 402,
		PauseWindowRestart = 403,
		PauseWindowSettings = 404,
		PauseWindowConfirmYesQuit = 405,
		PauseWindowConfirmYesRestart = 406,
		PauseWindowConfirmNo = 407,
		
		SettingsPauseOk = 501,
		SettingsCheckboxHints = 502,
		SettingsCheckboxNotifications = 503,
		SettingsAbout = 504,
		SettingsRate = 505,
		SettingsTutorial = 506,
		SettingsMusicMute = 508,
		SettingsSoundMute = 509,
		SettingsMusicStartChangingVolume = 510,
		SettingsSoundStartChangingVolume = 511,
		SettingsMusicStopChangingVolume = 512,
		SettingsSoundStopChangingVolume = 513,
		SettingsMusicChangingVolume = 514,
		SettingsSoundChangingVolume = 515,
		SettingsChangeLocale = 516,
		SettingsChangeLocaleTab = 517,
		SettingsChangeLocaleOk = 518,
		SettingsAboutBack = 519,
		SettingsAboutVisitSite = 520,
		SettingsAboutOtherGames = 521,
		SettingsAboutResetSoft = 522,
		SettingsAboutResetHard = 523,
		SettingsAboutResetBack = 524,
		SettingsAboutResetConfirmYesSoft = 525,
		SettingsAboutResetConfirmYesHard = 526,
		SettingsAboutResetConfirmNo = 527,
		SettingsAboutResetWindowOpen = 528,
		SettingsAboutPrivacyPolicyLink = 529,
		/// <summary>
		/// StartPress tints the sibling Icon with this button's second color type, while
		/// ForceRelease and the link action itself put its first color type back.
		/// </summary>
		SettingsAboutPrivacyPolicyLinkStartPress = 530,
		SettingsAboutPrivacyPolicyLinkForceRelease = 531,

		UpgradesIncrease = 601,
		UpgradesDecrease = 602,
		UpgradesShowHint = 603,
		UpgradesHideHint = 604,
		UpgradesShowLockHint = 605,
		UpgradesHideLockHint = 606,

		SkinsSelectPalettes = 701,
		SkinsChangePalettesWindowYes = 702,
		SkinsChangePalettesWindowNo = 703,
		SkinsOpenChangePalettesWindow = 704,
		SkinsOpenChangeSkinsWindow = 705,
		SkinsSelectTopSkin = 706,
		SkinsSelectBottomSkin = 707,
		SkinsShowLockHint = 708,
		SkinsHideLockHint = 709,
		SkinsChangeSkinsWindowYes = 710,
		SkinsChangeSkinsWindowNo = 711,
		SkinsBuySkinForGold = 712,
		SkinsBuySkinForIap = 713,
		SkinsBuyPaletteForGold = 714,
		SkinsBuyPaletteForIap = 715,

		BankIapPurchase = 801,
		BankIapRestorePurchases = 802,
		BankHintSpecialOfferUpgradesPack = 803,
		BankHintSpecialOfferRevivePack = 804,

		GameGuiPause = 1001,
		GameGuiToggleTimer = 1002,

		DefeatWindowQuit = 1101,
		DefeatWindowRestart = 1102,
		DefeatWindowWatchAd = 1103,
		DefeatWindowBuyIap = 1104,
		DefeatWindowShowRewardHint = 1105,
		DefeatWindowHideRewardHint = 1106,
			
		VictoryWindowRestart = 1201,
		VictoryWindowLevels = 1202,
		VictoryWindowUpgrades = 1203,
		VictoryWindowSkins = 1204,
		VictoryWindowBank = 1205,
		VictoryWindowWatchAd = 1210,
		VictoryWindowShowRewardHint = 1221,
		VictoryWindowHideRewardHint = 1222,

		StartGame = 1301,

		RateInStoreWindowRate = 1401,
		RateInStoreWindowAskMeLater = 1402,
		RateInStoreWindowDontAskAgain = 1403,

		/// <summary>
		/// The four objective debug actions below do nothing outside the editor, because each case
		/// breaks first when Platform.InEditor() is false.
		/// </summary>
		DebugCompleteObjectiveInLevelStartWindow = 88001,
		DebugUncompleteObjectiveInLevelStartWindow = 88002,
		DebugCompleteObjectiveInPause = 88003,
		DebugUncompleteObjectiveInPause = 88004,
		DebugOpenConsole = 88005,
		DebugCloseConsole = 88006,
		DebugRemoveConsole = 88007,
		DebugSwitchModeToLog = 88008,
		DebugSwitchModeToButtons = 88009,
		DebugClearLog = 88010,

		/// <summary>
		/// One value shared by every debug console button; DoButtonAction parses the button's
		/// object name into a DebugGame.ConsoleButtonType to tell them apart.
		/// </summary>
		DebugConsoleButton = 99999,
	}

	/// <summary>
	/// NoSound has no case in the press and release switches, so it plays nothing.
	/// </summary>
	public enum ButtonSounds
	{
		NoSound,
		PressHardDefault,
		PressSoftDefault
	}
	
	/// <summary>
	/// Selects which branch of UpdateSpecialButtonState runs; None skips all state updating.
	/// </summary>
	public enum SpecialButtonTypes
	{
		None = 0,
		
		WatchAdRevive = 1001,
		WatchAdDoubleGold = 1002,

		IapRevive = 2001,
		IapCommon = 2002,
		IapRestorePurchases = 2003
	}

	/// <summary>
	/// NotInitialized is the starting value of SpecialState, so the first computed state always
	/// differs from it and the matching visuals are applied on the first update.
	/// </summary>
	public enum SpecialStateTypes
	{
		NotInitialized = -1,

		Default,
		
		WatchAdNoInternet = 1001,
		WatchAdNoFill = 1002,
		WatchAdLoading = 1003,
		WatchAdLocked = 1004,

		IapNoInternet = 2001,
		IapFreeRevive = 2002,
		IapLoading = 2003,
		IapLocked = 2004,
		IapLockedWithFreeRevives = 2005
	}
	#endregion
	
	/// <summary>
	/// Number of taps on the hidden reset trigger in the About window needed to open the
	/// reset-progress window.
	/// </summary>
	public const int ResetWindowButtonPressesMax = 30;
	/// <summary>
	/// Shared by every button; SettingsAbout refills it to the maximum each time the About window
	/// opens, and SettingsAboutResetWindowOpen counts it down.
	/// </summary>
	public static int ResetWindowButtonPressesLeft = ResetWindowButtonPressesMax;
	
	/// <summary>
	/// Depth offset used to pull hint-related buttons or their group toward the camera in front of
	/// a hint window and push them back afterwards.
	/// </summary>
	private const float HintWindowInGameZShift = 4000f;
	
	/// <summary>
	/// Set by PressThisButton and cleared by ReleaseThisButton; while true, Update runs
	/// ActionOnButtonHold every frame and the highlight blink leaves CurrentPressShift alone.
	/// </summary>
	[HideInInspector] public bool IsPressed;
	/// <summary>
	/// Enables the periodic blink in Update; change it through SetHighlightedState so the animation
	/// timer and hint objects are reset with it.
	/// </summary>
	public bool IsHighlighted;
	
	/// <summary>
	/// Press sound is skipped when PressThisButton is called with onlyDoButtonAction set; the
	/// release sound plays on every real release, forced or not.
	/// </summary>
	public ButtonSounds SoundOnButtonPress = ButtonSounds.PressHardDefault;
	public ButtonSounds SoundOnButtonRelease;
	/// <summary>
	/// Run from PressThisButton on the first press only, because the press is ignored while
	/// IsPressed is already true.
	/// </summary>
	public ButtonActions ActionOnButtonPress;
	/// <summary>
	/// Run on a normal release only when the pointer is still over this button, unless
	/// IgnoreSizeOnRelease or the ignoreSize argument lifts that check.
	/// </summary>
	public ButtonActions ActionOnButtonRelease;
	/// <summary>
	/// Run instead of ActionOnButtonRelease when ReleaseThisButton is called with forceRelease set.
	/// </summary>
	public ButtonActions ActionOnButtonReleaseForced;
	/// <summary>
	/// Run once per frame from Update for as long as IsPressed stays true, which the volume sliders
	/// use to follow the finger.
	/// </summary>
	public ButtonActions ActionOnButtonHold;

	/// <summary>
	/// A button can be hit only when this is at least GameGui.CurrentGuiLayer, so raising the
	/// global layer (for example to 3 for the About window) blocks buttons on lower layers.
	/// </summary>
	public int GuiLayer;
	[HideInInspector] public SpriteGameRenderer ScriptSpriteGameRenderer;
	
	public SpecialButtonTypes SpecialButton = SpecialButtonTypes.None;
	public SpecialStateTypes SpecialState = SpecialStateTypes.NotInitialized;
	/// <summary>
	/// Must hold a value for IapCommon buttons and for any action that calls BuyIapPurchase;
	/// UpdateSpecialButtonState casts it to int to index the lock and loading flag arrays.
	/// </summary>
	public IapPurchaser.IapPurchaseType? IapType = null;

	/// <summary>
	/// Makes CheckForCollision return false; for ad and purchase buttons UpdateSpecialButtonState
	/// sets and clears it with each state change.
	/// </summary>
	public bool Locked;

	public bool DontStopScrollOnPress;

	/// <summary>
	/// When set, press and release swap the tk2dSprite to the sprite whose name has Idle replaced
	/// by Pressed and back, so a sprite named TabIdle needs a TabPressed partner in the same
	/// collection.
	/// </summary>
	[SerializeField] private bool ChangeTextureOnPress;
	/// <summary>
	/// When set, the hit box and bar position add the sprite renderer's own offsets and its
	/// parents' offsets to this button's offsets.
	/// </summary>
	[SerializeField] private bool UseSpritePosition = true;
	/// <summary>
	/// When set, the hit box size includes the sprite's size, taken from its texture bounds or from
	/// its size fields depending on RealSizedTexture.
	/// </summary>
	[SerializeField] private bool UseSpriteSize = true;

	/// <summary>
	/// Written on press, release and during the highlight blink; PressShift while pressed,
	/// HighlightingShift or zero while blinking.
	/// </summary>
	[HideInInspector] public Vector2 CurrentPressShift = Vector2.zero;
	/// <summary>
	/// Blink timer in seconds; it runs from a negative start delay up to HightlightingMaxAnimation
	/// and then wraps, with the shift on during the second half of each cycle.
	/// </summary>
	private float HightlightingCurrentAnimation;
	
	/// <summary>
	/// Filled in Awake; destroyed buttons are pruned lazily by CheckForButtonCollisions, and list
	/// order decides which of two overlapping buttons wins a tap.
	/// </summary>
	public static List<GameButton> AllGameButtons = new List<GameButton>();
	/// <summary>
	/// Set only on a real press and cleared when that same button is released.
	/// </summary>
	public static GameButton CurrentPressedButton = null;

	public bool IgnoreSizeOnRelease;  // if true button works regardless of finger release position
	/// <summary>
	/// A normal release leaves a tab pressed; only a forced release (forceRelease true) unpresses
	/// it and runs ActionOnButtonReleaseForced.
	/// </summary>
	public bool IsTab;
	/// <summary>
	/// When this or the sprite renderer's flag is set, the game field center is added to the screen
	/// shift before the hit box is placed.
	/// </summary>
	public bool GameFieldShift;

	/// <summary>
	/// Hit box offsets and sizes; each screen coordinate is fieldValue*GameFieldSize +
	/// widthValue*screen width + heightValue*screen height, summed across the three sources.
	/// </summary>
	public float XByGameField;
	public float YByGameField;
	public float XSizeByGameField;
	public float YSizeByGameField;

	public float XByWidth;
	public float XByHeight;
	public float YByWidth;
	public float YByHeight;
	public float XSizeByWidth;
	public float XSizeByHeight;
	public float YSizeByWidth;
	public float YSizeByHeight;
	
	/// <summary>
	/// The allowed zone is a rectangle a tap must fall inside before this button can be hit at all.
	/// </summary>
	public bool AllowedZoneGameFieldShift;
	public bool AllowedZoneIgnoreXGameFieldShift;
	public bool AllowedZoneIgnoreYGameFieldShift;
	public float AllowedZoneXByGameField;
	public float AllowedZoneYByGameField;
	public float AllowedZoneXSizeByGameField;
	public float AllowedZoneYSizeByGameField;
	/// <summary>
	/// These defaults center the zone at half the width and half the height and size it 100 times
	/// the width and height, so by default it covers the whole screen and restricts nothing.
	/// </summary>
	public float AllowedZoneXByWidth = 0.5f;
	public float AllowedZoneXByHeight;
	public float AllowedZoneYByWidth;
	public float AllowedZoneYByHeight = 0.5f;
	public float AllowedZoneXSizeByWidth = 100f;
	public float AllowedZoneXSizeByHeight;
	public float AllowedZoneYSizeByWidth;
	public float AllowedZoneYSizeByHeight = 100f;

    /// <summary>
    /// Rectangles inside the allowed zone where taps are refused; inactive zones are skipped.
    /// </summary>
    public List<SpriteGameRenderer> ForbiddenZones = new List<SpriteGameRenderer>();
	
	/// <summary>
	/// Editor display flags; the Update*ZoneAppearance methods do nothing unless the matching flag
	/// is set.
	/// </summary>
	[HideInInspector] public bool ColliderZoneDisplayed;
	[HideInInspector] public bool AllowedZoneDisplayed;
	
	private SpriteGameRenderer _colliderZoneSpriteScript;
	private SpriteGameRenderer _allowedZoneSpriteScript;

	/// <summary>
	/// Offset applied to CurrentPressShift while pressed.
	/// </summary>
	[SerializeField] private Vector2 PressShift = new Vector2(0, -0.01f);
	
	/// <summary>
	/// Length of one blink cycle in seconds; the shift toggles at its half, 0.275 seconds with the
	/// default.
	/// </summary>
	public float HightlightingMaxAnimation = 0.55f;
	/// <summary>
	/// Seconds the blink waits after a release before starting again, via SetDelayForHighlighting.
	/// </summary>
	public float HightlightingDelayAfterPress = 2f;
	public Vector2 HighlightingShift = new Vector2(0f, -0.005f);
	
	public bool IsEscButton;

	/// <summary>
	/// Cached in Awake so the frequent Find calls in UpdateSpecialButtonState do not go through the
	/// component accessors each time.
	/// </summary>
	private Transform _transform;
	private GameObject _gameObject;
	
	#region Game control methods
	private void Awake()
	{
		_transform = transform;
		_gameObject = gameObject;
		ScriptSpriteGameRenderer = gameObject.GetComponent<SpriteGameRenderer>();

		// Registration has no matching removal here; the null check in CheckForButtonCollisions
		// drops entries once their object is destroyed.
		AllGameButtons.Add(this);
	}

	private void OnEnable()
	{
		// Reapplies the highlight when the object is re-enabled, which restarts the blink timer at
		// zero.
		if(IsHighlighted)
			SetHighlightedState(IsHighlighted);
	}

	private void Update()
	{
		UpdateSpecialButtonState();
		
		if(IsHighlighted)
		{
			// The previous timer value is kept so a crossing of the half-cycle point in either
			// direction can be detected this frame.
			float animationBeforeUpdate = HightlightingCurrentAnimation;
			HightlightingCurrentAnimation += Time.deltaTime;
			// Subtracting rather than zeroing keeps the overshoot: with max 0.55 and a timer of
			// 0.56 the next value is 0.01, and the drop from above half to below half turns the
			// shift off.
			if(HightlightingCurrentAnimation > HightlightingMaxAnimation)
				HightlightingCurrentAnimation -= HightlightingMaxAnimation;
			
			// The shift is updated only on crossings, not every frame. Starting from the -2 second
			// delay, the timer reaches 0.275 after 2.275 seconds and the shift turns on, then
			// turns off again when it wraps past 0.55.
			if((animationBeforeUpdate < HightlightingMaxAnimation/2f && HightlightingCurrentAnimation >= HightlightingMaxAnimation/2f) || (animationBeforeUpdate >= HightlightingMaxAnimation/2f && HightlightingCurrentAnimation < HightlightingMaxAnimation/2f))
				SetHighlightedAnimation();
		}
		
		// Runs after the highlight code so a hold action sees this frame's state; for the volume
		// sliders it keeps reading the pointer position while the finger stays down.
		if(IsPressed)
			DoButtonAction(ActionOnButtonHold);
	}
	
	/// <summary>
	/// Derives SpecialState from global ad, store, connection and offer flags, then rebuilds the
	/// child objects and Locked only when the state differs from before; called every frame from
	/// Update.
	/// </summary>
	public void UpdateSpecialButtonState()
	{
		SpecialStateTypes currentStateBeforeUpdate = SpecialState;
			
		if(SpecialButton != SpecialButtonTypes.None)
		{
			// Checks run in priority order and the first match wins: a locked revive appearance or
			// an ad already playing gives WatchAdLocked, a previous no-internet ad failure gives
			// WatchAdNoInternet, a ready ad or the web demo build gives Default, then no
			// connection, no fill, and otherwise Loading. So a ready ad still yields Default while
			// offline, because VideoAdReady is tested before the connection.
			if(SpecialButton == SpecialButtonTypes.WatchAdDoubleGold || SpecialButton == SpecialButtonTypes.WatchAdRevive)
			{
				if(SpecialButton == SpecialButtonTypes.WatchAdRevive && GameGui.LockAdReviveButtonAppearance)
				{
					SpecialState = SpecialStateTypes.WatchAdLocked;
				}
				else if(Ads.AdIsBeingShown)
				{
					SpecialState = SpecialStateTypes.WatchAdLocked;
				}
				else if(Ads.LastAdFailedWithNoInternet)
				{
					SpecialState = SpecialStateTypes.WatchAdNoInternet;
				}
				else if(Ads.VideoAdReady())
				{
					SpecialState = SpecialStateTypes.Default;
				}
				else if(Platform.WebDemoBuild())
				{
					SpecialState = SpecialStateTypes.Default;
				}
				else if(!Platform.InternetConnectionExists())
				{
					SpecialState = SpecialStateTypes.WatchAdNoInternet;
				}
				else if(Ads.AdsNoFill())
				{
					SpecialState = SpecialStateTypes.WatchAdNoFill;
				}
				else
				{
					SpecialState = SpecialStateTypes.WatchAdLoading;
				}
			}
			else if(SpecialButton == SpecialButtonTypes.IapRevive)
			{
				// Clearing the before-state forces the visual rebuild below even if the new state
				// matches the old one; the global flag is reset here, so only the first revive
				// button to update in a frame consumes it.
				if(GameGui.ForceRefreshGuiForFreeRevives)
				{
					currentStateBeforeUpdate = SpecialStateTypes.NotInitialized;
					GameGui.ForceRefreshGuiForFreeRevives = false;
				}
				
				// While the revive-pack offer hint is shown, the count comes from the hint's
				// custom number instead of the player's real free revives.
				float curFreeRevives = !Gameplay.SpecialOfferRevivePackHintIsBeingShown ? Main.PlayerState.FreeRevives : Gameplay.SpecialOfferRevivePackHintCustomFreeRevives;
				if(Gameplay.SpecialOfferRevivePackHintIsBeingShown)
				{
					// During the offer hint only the count matters: above zero gives
					// IapFreeRevive, otherwise Default, skipping the lock, loading and connection
					// checks.
					SpecialState = curFreeRevives > 0 ? SpecialStateTypes.IapFreeRevive : SpecialStateTypes.Default;
				}
				else if(GameGui.LockIapButtonAppearance[(int)IapPurchaser.IapPurchaseType.revive1a])
				{
					// A locked revive button still shows free revives when the count is above
					// zero, using the separate IapLockedWithFreeRevives visuals.
					SpecialState = curFreeRevives > 0 ? SpecialStateTypes.IapLockedWithFreeRevives : SpecialStateTypes.IapLocked;
				}
				else if(GameGui.LoadingIapButtonAppearance[(int)IapPurchaser.IapPurchaseType.revive1a])
				{
					SpecialState = SpecialStateTypes.IapLoading;
				}
				else if(curFreeRevives > 0)
				{
					SpecialState = SpecialStateTypes.IapFreeRevive;
				}
				else if(Platform.WebDemoBuild())
				{
					SpecialState = SpecialStateTypes.Default;
				}
				else if(Platform.InternetConnectionExists() && !IapPurchaser.IsInitialized())
				{
					SpecialState = SpecialStateTypes.IapLoading;
				}
				else if(!Platform.InternetConnectionExists() || !IapPurchaser.IsInitialized())
				{
					SpecialState = SpecialStateTypes.IapNoInternet;
				}
				else
				{
					SpecialState = SpecialStateTypes.Default;
				}
			}
			else if(SpecialButton == SpecialButtonTypes.IapCommon)
			{
				// Indexes the shared per-product flag arrays by the product enum value, so IapType
				// must be set here; a lock flag takes precedence over a loading flag.
				if(GameGui.LockIapButtonAppearance[(int)IapType])
				{
					SpecialState = SpecialStateTypes.IapLocked;
				}
				else if(GameGui.LoadingIapButtonAppearance[(int)IapType])
				{
					SpecialState = SpecialStateTypes.IapLoading;
				}
				else if(Platform.WebDemoBuild())
				{
					SpecialState = SpecialStateTypes.Default;
				}
				else if(Platform.InternetConnectionExists() && !IapPurchaser.IsInitialized())
				{
					SpecialState = SpecialStateTypes.IapLoading;
				}
				else if(!Platform.InternetConnectionExists() || !IapPurchaser.IsInitialized())
				{
					SpecialState = SpecialStateTypes.IapNoInternet;
				}
				else
				{
					SpecialState = SpecialStateTypes.Default;
				}
			}
			else if(SpecialButton == SpecialButtonTypes.IapRestorePurchases)
			{
				// Restore buttons skip the lock and loading flags and depend only on connection
				// and store initialization.
				if(Platform.InternetConnectionExists() && !IapPurchaser.IsInitialized())
				{
					SpecialState = SpecialStateTypes.IapLoading;
				}
				else if(!Platform.InternetConnectionExists() || !IapPurchaser.IsInitialized())
				{
					SpecialState = SpecialStateTypes.IapNoInternet;
				}
				else
				{
					SpecialState = SpecialStateTypes.Default;
				}
			}
		}
		
		// The children below are found by name under the button, so each variant needs objects
		// named Locked, IconLoading, IconNoInternet and the others its branch touches, otherwise
		// the Find result has no gameObject to switch.
		if(currentStateBeforeUpdate != SpecialState)
		{
			switch(SpecialState)
			{
				case SpecialStateTypes.Default:
					switch(SpecialButton)
					{
						case SpecialButtonTypes.WatchAdDoubleGold:
							Locked = false;
							
							// Default state for the double-gold ad button restores the gold color
							// types and blinking effects that every non-default state switches
							// off.
							_transform.Find("Blinking").gameObject.SetActive(true);
							_transform.Find("GoldShadow").gameObject.SetActive(true);
							_transform.Find("Icon").gameObject.SetActive(true);
							_transform.Find("Icon").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.GuiGoldText;
							_transform.Find("Icon/IconShadow").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.GuiGoldShadow;
							_transform.Find("Gold/Icon").gameObject.SetActive(true);
							_transform.Find("Gold/IconLocked").gameObject.SetActive(false);
							_transform.Find("Gold/DoubleSign").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.GuiGoldText;
							_transform.Find("Gold/DoubleSign/Shadow").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.GuiGoldShadow;
							_transform.Find("Locked").gameObject.SetActive(false);
							_transform.Find("IconLoading").gameObject.SetActive(false);
							_transform.Find("IconNoInternet").gameObject.SetActive(false);
							_transform.Find("IconNoFill").gameObject.SetActive(false);
							
							GameGui.HighlightBestButton();
						break;
						case SpecialButtonTypes.WatchAdRevive:
							Locked = false;
							
							_transform.Find("Icon").gameObject.SetActive(true);
							_transform.Find("Locked").gameObject.SetActive(false);
							_transform.Find("IconLoading").gameObject.SetActive(false);
							_transform.Find("IconNoInternet").gameObject.SetActive(false);
							_transform.Find("IconNoFill").gameObject.SetActive(false);
							
							GameGui.HighlightBestButton();
						break;
						case SpecialButtonTypes.IapRevive:
							Locked = false;
							
							_transform.Find("Locked").gameObject.SetActive(false);
							_transform.Find("IconLoading").gameObject.SetActive(false);
							_transform.Find("IconNoInternet").gameObject.SetActive(false);
							_transform.Find("IapPrice").gameObject.SetActive(true);
							_transform.Find("Free").gameObject.SetActive(false);
							
							GameGui.HighlightBestButton();
						break;
						// Common purchase and restore buttons change Locked and their children
						// without calling GameGui.HighlightBestButton, unlike the revive and ad
						// buttons.
						case SpecialButtonTypes.IapCommon:
							Locked = false;
							
							_transform.Find("Locked").gameObject.SetActive(false);
							_transform.Find("IconLoading").gameObject.SetActive(false);
							_transform.Find("IconNoInternet").gameObject.SetActive(false);
							_transform.Find("IapPrice").gameObject.SetActive(true);
						break;
						case SpecialButtonTypes.IapRestorePurchases:
							Locked = false;
							
							_transform.Find("Locked").gameObject.SetActive(false);
							_transform.Find("IconLoading").gameObject.SetActive(false);
							_transform.Find("IconNoInternet").gameObject.SetActive(false);
						break;
					}
				break;
				case SpecialStateTypes.IapNoInternet:
					switch(SpecialButton)
					{
						case SpecialButtonTypes.IapRevive:
							Locked = true;
							
							_transform.Find("Locked").gameObject.SetActive(true);
							_transform.Find("IconLoading").gameObject.SetActive(false);
							_transform.Find("IconNoInternet").gameObject.SetActive(true);
							_transform.Find("IapPrice").gameObject.SetActive(true);
							_transform.Find("Free").gameObject.SetActive(false);
							
							GameGui.HighlightBestButton();
							
						break;
						case SpecialButtonTypes.IapCommon:
							Locked = true;
							
							_transform.Find("Locked").gameObject.SetActive(true);
							_transform.Find("IconLoading").gameObject.SetActive(false);
							_transform.Find("IconNoInternet").gameObject.SetActive(true);
							_transform.Find("IapPrice").gameObject.SetActive(true);
						break;
						case SpecialButtonTypes.IapRestorePurchases:
							Locked = true;
							
							_transform.Find("Locked").gameObject.SetActive(true);
							_transform.Find("IconLoading").gameObject.SetActive(false);
							_transform.Find("IconNoInternet").gameObject.SetActive(true);
						break;
					}
				break;
				case SpecialStateTypes.IapLocked:
					switch(SpecialButton)
					{
						case SpecialButtonTypes.IapRevive:
							Locked = true;
							
							_transform.Find("Locked").gameObject.SetActive(true);
							_transform.Find("IconLoading").gameObject.SetActive(false);
							_transform.Find("IconNoInternet").gameObject.SetActive(false);
							_transform.Find("IapPrice").gameObject.SetActive(true);
							_transform.Find("Free").gameObject.SetActive(false);
							
							GameGui.HighlightBestButton();
						break;
						case SpecialButtonTypes.IapCommon:
							Locked = true;
							
							_transform.Find("Locked").gameObject.SetActive(true);
							_transform.Find("IconLoading").gameObject.SetActive(false);
							_transform.Find("IconNoInternet").gameObject.SetActive(false);
							_transform.Find("IapPrice").gameObject.SetActive(true);
						break;
						case SpecialButtonTypes.IapRestorePurchases:
							Locked = true;
							
							_transform.Find("Locked").gameObject.SetActive(true);
							_transform.Find("IconLoading").gameObject.SetActive(false);
							_transform.Find("IconNoInternet").gameObject.SetActive(false);
						break;
					}
				break;
				case SpecialStateTypes.IapLoading:
					switch(SpecialButton)
					{
						case SpecialButtonTypes.IapRevive:
							Locked = true;
							
							_transform.Find("Locked").gameObject.SetActive(true);
							_transform.Find("IconLoading").gameObject.SetActive(true);
							_transform.Find("IconNoInternet").gameObject.SetActive(false);
							_transform.Find("IapPrice").gameObject.SetActive(true);
							_transform.Find("Free").gameObject.SetActive(false);
							
							GameGui.HighlightBestButton();
						break;
						case SpecialButtonTypes.IapCommon:
							Locked = true;
							
							_transform.Find("Locked").gameObject.SetActive(true);
							_transform.Find("IconLoading").gameObject.SetActive(true);
							_transform.Find("IconNoInternet").gameObject.SetActive(false);
							_transform.Find("IapPrice").gameObject.SetActive(true);
						break;
						case SpecialButtonTypes.IapRestorePurchases:
							Locked = true;
							
							_transform.Find("Locked").gameObject.SetActive(true);
							_transform.Find("IconLoading").gameObject.SetActive(true);
							_transform.Find("IconNoInternet").gameObject.SetActive(false);
						break;
					}
				break;
				// Free revive state hides the price and shows the count instead.
				case SpecialStateTypes.IapFreeRevive:
					switch(SpecialButton)
					{
						case SpecialButtonTypes.IapRevive:
							float curFreeRevives = !Gameplay.SpecialOfferRevivePackHintIsBeingShown ? Main.PlayerState.FreeRevives : Gameplay.SpecialOfferRevivePackHintCustomFreeRevives;
							
							Locked = false;
							
							_transform.Find("Locked").gameObject.SetActive(false);
							_transform.Find("IconLoading").gameObject.SetActive(false);
							_transform.Find("IconNoInternet").gameObject.SetActive(false);
							_transform.Find("IapPrice").gameObject.SetActive(false);
							_transform.Find("Free/Number").GetComponent<TextMesh>().text = curFreeRevives.ToString();
							// Two-digit counts push the icon further out: 12 free revives sets the
							// offset to 0.045, while 9 sets 0.03.
							_transform.Find("Free/Icon").GetComponent<SpriteGameRenderer>().XByGameField = (curFreeRevives >= 10) ? 0.045f : 0.03f;
							_transform.Find("Free").gameObject.SetActive(true);
							
							GameGui.HighlightBestButton();
						break;
					}
				break;
				case SpecialStateTypes.IapLockedWithFreeRevives:
					switch(SpecialButton)
					{
						case SpecialButtonTypes.IapRevive:
							// The locked variant refreshes the count text but leaves the icon
							// offset as it was last set.
							float curFreeRevives = !Gameplay.SpecialOfferRevivePackHintIsBeingShown ? Main.PlayerState.FreeRevives : Gameplay.SpecialOfferRevivePackHintCustomFreeRevives;
							
							Locked = true;
							
							_transform.Find("Locked").gameObject.SetActive(true);
							_transform.Find("IconLoading").gameObject.SetActive(false);
							_transform.Find("IconNoInternet").gameObject.SetActive(false);
							_transform.Find("IapPrice").gameObject.SetActive(false);
							_transform.Find("Free/Number").GetComponent<TextMesh>().text = curFreeRevives.ToString();
							_transform.Find("Free").gameObject.SetActive(true);
							
							GameGui.HighlightBestButton();
						break;
					}
				break;
				case SpecialStateTypes.WatchAdNoInternet:
					switch(SpecialButton)
					{
						case SpecialButtonTypes.WatchAdDoubleGold:
							Locked = true;
							
							_transform.Find("Blinking").gameObject.SetActive(false);
							_transform.Find("GoldShadow").gameObject.SetActive(false);
							_transform.Find("Icon").gameObject.SetActive(true);
							_transform.Find("Icon").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.ButtonIcon;
							_transform.Find("Icon/IconShadow").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.ButtonIconShadow;
							_transform.Find("Gold/Icon").gameObject.SetActive(false);
							_transform.Find("Gold/IconLocked").gameObject.SetActive(true);
							_transform.Find("Gold/DoubleSign").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.ButtonIcon;
							_transform.Find("Gold/DoubleSign/Shadow").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.ButtonIconShadow;
							_transform.Find("Locked").gameObject.SetActive(true);
							_transform.Find("IconLoading").gameObject.SetActive(false);
							_transform.Find("IconNoInternet").gameObject.SetActive(true);
							_transform.Find("IconNoFill").gameObject.SetActive(false);
							
							GameGui.HighlightBestButton();
						break;
						case SpecialButtonTypes.WatchAdRevive:
							Locked = true;
							
							_transform.Find("Icon").gameObject.SetActive(true);
							_transform.Find("Locked").gameObject.SetActive(true);
							_transform.Find("IconLoading").gameObject.SetActive(false);
							_transform.Find("IconNoInternet").gameObject.SetActive(true);
							_transform.Find("IconNoFill").gameObject.SetActive(false);
							
							GameGui.HighlightBestButton();
						break;
					}
				break;
				case SpecialStateTypes.WatchAdNoFill:
					switch(SpecialButton)
					{
						case SpecialButtonTypes.WatchAdDoubleGold:
							Locked = true;
							
							_transform.Find("Blinking").gameObject.SetActive(false);
							_transform.Find("GoldShadow").gameObject.SetActive(false);
							// No fill is the only double-gold state that hides the main icon; the
							// other non-default states keep it visible in the gray button colors.
							_transform.Find("Icon").gameObject.SetActive(false);
							_transform.Find("Icon").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.ButtonIcon;
							_transform.Find("Icon/IconShadow").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.ButtonIconShadow;
							_transform.Find("Gold/Icon").gameObject.SetActive(false);
							_transform.Find("Gold/IconLocked").gameObject.SetActive(true);
							_transform.Find("Gold/DoubleSign").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.ButtonIcon;
							_transform.Find("Gold/DoubleSign/Shadow").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.ButtonIconShadow;
							_transform.Find("Locked").gameObject.SetActive(true);
							_transform.Find("IconLoading").gameObject.SetActive(false);
							_transform.Find("IconNoInternet").gameObject.SetActive(false);
							_transform.Find("IconNoFill").gameObject.SetActive(true);
							
							GameGui.HighlightBestButton();
						break;
						case SpecialButtonTypes.WatchAdRevive:
							Locked = true;
							
							// For the revive ad button, no fill likewise hides the icon, while
							// every other state shows it.
							_transform.Find("Icon").gameObject.SetActive(false);
							_transform.Find("Locked").gameObject.SetActive(true);
							_transform.Find("IconLoading").gameObject.SetActive(false);
							_transform.Find("IconNoInternet").gameObject.SetActive(false);
							_transform.Find("IconNoFill").gameObject.SetActive(true);
							
							GameGui.HighlightBestButton();
						break;
					}
				break;
				case SpecialStateTypes.WatchAdLoading:
					switch(SpecialButton)
					{
						case SpecialButtonTypes.WatchAdDoubleGold:
							Locked = true;
							
							_transform.Find("Blinking").gameObject.SetActive(false);
							_transform.Find("GoldShadow").gameObject.SetActive(false);
							_transform.Find("Icon").gameObject.SetActive(true);
							_transform.Find("Icon").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.ButtonIcon;
							_transform.Find("Icon/IconShadow").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.ButtonIconShadow;
							_transform.Find("Gold/Icon").gameObject.SetActive(false);
							_transform.Find("Gold/IconLocked").gameObject.SetActive(true);
							_transform.Find("Gold/DoubleSign").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.ButtonIcon;
							_transform.Find("Gold/DoubleSign/Shadow").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.ButtonIconShadow;
							_transform.Find("Locked").gameObject.SetActive(true);
							_transform.Find("IconLoading").gameObject.SetActive(true);
							_transform.Find("IconNoInternet").gameObject.SetActive(false);
							_transform.Find("IconNoFill").gameObject.SetActive(false);
							
							GameGui.HighlightBestButton();
						break;
						case SpecialButtonTypes.WatchAdRevive:
							Locked = true;
							
							_transform.Find("Icon").gameObject.SetActive(true);
							_transform.Find("Locked").gameObject.SetActive(true);
							_transform.Find("IconLoading").gameObject.SetActive(true);
							_transform.Find("IconNoInternet").gameObject.SetActive(false);
							_transform.Find("IconNoFill").gameObject.SetActive(false);
							
							GameGui.HighlightBestButton();
						break;
					}
				break;
				case SpecialStateTypes.WatchAdLocked:
					switch(SpecialButton)
					{
						case SpecialButtonTypes.WatchAdDoubleGold:
							Locked = true;
							
							_transform.Find("Blinking").gameObject.SetActive(false);
							_transform.Find("GoldShadow").gameObject.SetActive(false);
							_transform.Find("Icon").gameObject.SetActive(true);
							_transform.Find("Icon").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.ButtonIcon;
							_transform.Find("Icon/IconShadow").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.ButtonIconShadow;
							_transform.Find("Gold/Icon").gameObject.SetActive(false);
							_transform.Find("Gold/IconLocked").gameObject.SetActive(true);
							_transform.Find("Gold/DoubleSign").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.ButtonIcon;
							_transform.Find("Gold/DoubleSign/Shadow").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ColorPalettes.ColorTypes.ButtonIconShadow;
							_transform.Find("Locked").gameObject.SetActive(true);
							_transform.Find("IconLoading").gameObject.SetActive(false);
							_transform.Find("IconNoInternet").gameObject.SetActive(false);
							_transform.Find("IconNoFill").gameObject.SetActive(false);
							
							GameGui.HighlightBestButton();
						break;
						case SpecialButtonTypes.WatchAdRevive:
							Locked = true;
							
							_transform.Find("Icon").gameObject.SetActive(true);
							_transform.Find("Locked").gameObject.SetActive(true);
							_transform.Find("IconLoading").gameObject.SetActive(false);
							_transform.Find("IconNoInternet").gameObject.SetActive(false);
							_transform.Find("IconNoFill").gameObject.SetActive(false);
							
							GameGui.HighlightBestButton();
						break;
					}
				break;
			}
		}
	}
	
	/// <summary>
	/// Called on every release, so the blink pauses for HightlightingDelayAfterPress seconds; with
	/// the default of 2 the timer starts at -2 and the shift stays off until it passes half a
	/// cycle.
	/// </summary>
	public void SetDelayForHighlighting()
	{
		HightlightingCurrentAnimation = -HightlightingDelayAfterPress;
		SetHighlightedAnimation();
	}
	
	/// <summary>
	/// Restarts the blink at the start of its off half with no delay.
	/// </summary>
	public void SetNoDelayForHighlightedAnimation()
	{
		HightlightingCurrentAnimation = 0;
		SetHighlightedAnimation();
	}
	
	private void SetHighlightedAnimation()
	{
		// Does nothing while pressed, so the blink never overrides the press offset.
		if(IsHighlighted && !IsPressed)
			CurrentPressShift = (HightlightingCurrentAnimation < HightlightingMaxAnimation/2f) ? Vector2.zero : HighlightingShift;
	}
	
	/// <summary>
	/// onlyDoButtonAction skips the sound and leaves CurrentPressedButton untouched, for presses
	/// triggered from code rather than by a finger. Repeated calls while already pressed are
	/// ignored.
	/// </summary>
	public void PressThisButton(bool onlyDoButtonAction = false)
	{
		if(!IsPressed)
		{
			if(!onlyDoButtonAction)
			{
				switch(SoundOnButtonPress)
				{
					case ButtonSounds.PressHardDefault:
						Sounds.PlaySound(Sounds.Library.ButtonPressHard, Sounds.SoundPriority.Important);
					break;
					case ButtonSounds.PressSoftDefault:
						Sounds.PlaySound(Sounds.Library.ButtonPressSoft, Sounds.SoundPriority.Important);
					break;
				}
				
				CurrentPressedButton = this;
			}

			IsPressed = true;
			CurrentPressShift = PressShift;
			
			if(ChangeTextureOnPress)
			{
				tk2dSprite tk2dSprite = transform.GetComponent<tk2dSprite>();
				// The sprite swap is a plain text replace on the current sprite name, so it
				// depends on Idle appearing in that name.
				tk2dSprite.SetSprite(tk2dSprite.CurrentSprite.name.Replace("Idle", "Pressed"));
			}

			// A second color type is treated as the pressed color; ReleaseThisButton restores the
			// first one.
			if(ScriptSpriteGameRenderer.ColorTypes.Length > 1)
				ScriptSpriteGameRenderer.UpdateSpritePaletteColor(ScriptSpriteGameRenderer.ColorTypes[1]);
			
			DoButtonAction(ActionOnButtonPress);
		}
	}

	/// <summary>
	/// Clears CurrentPressedButton if it points here, then unpresses unless this is a tab released
	/// normally; the blink delay is restarted in every case, tabs included.
	/// </summary>
	public void ReleaseThisButton(bool forceRelease, bool ignoreSize = false)
	{
		if(CurrentPressedButton == this)
			CurrentPressedButton = null;

		// Equivalent to forceRelease || !IsTab: a normal release leaves tabs pressed.
		if(forceRelease || (!forceRelease && !IsTab))
		{
			IsPressed = false;
			
			switch(SoundOnButtonRelease)
			{
				case ButtonSounds.PressHardDefault:
					Sounds.PlaySound(Sounds.Library.ButtonPressHard, Sounds.SoundPriority.Important);
				break;
				case ButtonSounds.PressSoftDefault:
					Sounds.PlaySound(Sounds.Library.ButtonPressSoft, Sounds.SoundPriority.Important);
				break;
			}

			CurrentPressShift = Vector2.zero;
			
			if(ChangeTextureOnPress)
			{
				tk2dSprite tk2dSprite = transform.GetComponent<tk2dSprite>();
				tk2dSprite.SetSprite(tk2dSprite.CurrentSprite.name.Replace("Pressed", "Idle"));
			}
			
			// actions for specific buttons
			if(ScriptSpriteGameRenderer != null && ScriptSpriteGameRenderer.ColorTypes.Length > 1)
				ScriptSpriteGameRenderer.UpdateSpritePaletteColor(ScriptSpriteGameRenderer.ColorTypes[0]);

			// A normal release hit-tests the current pointer position against all buttons, so the
			// action runs only if the topmost hit is this button, or if either size-ignoring flag
			// is set.
			if(!forceRelease)
			{
				GameButton releasedButton = CheckForButtonCollisions(Camera.main.ScreenToWorldPoint(Input.mousePosition));
				if(IgnoreSizeOnRelease || ignoreSize || releasedButton == this)
					DoButtonAction(ActionOnButtonRelease);
			}
			else
				DoButtonAction(ActionOnButtonReleaseForced);
		}
		
		SetDelayForHighlighting();
	}

	public bool CheckForCollision(Vector2 tapWorldPosition)
	{
		// The whole test is skipped for locked buttons, buttons below the current GUI layer and
		// inactive objects, all of which return false.
		if(!Locked && GuiLayer >= GameGui.CurrentGuiLayer && _gameObject.activeInHierarchy)
		{
			// allowed zone collision checking
			bool tapCollidedAllowedZone = false;
			// A tap must be inside the allowed zone, outside every active forbidden zone and
			// inside the button's own box; each stage runs only if the previous one passed.
			bool tapCollidedForbiddenZone = false;
			
			float xByGameField = AllowedZoneXByGameField;
			float yByGameField = AllowedZoneYByGameField;
			float xByWidth = AllowedZoneXByWidth;
			float xByHeight = AllowedZoneXByHeight;
			float yByWidth = AllowedZoneYByWidth;
			float yByHeight = AllowedZoneYByHeight;
			
			float gameFieldSize = GameScreen.GameFieldSize();

			Vector2 screenShift;

			screenShift = GameScreen.ScreenShift();

			if(AllowedZoneGameFieldShift)
				screenShift += GameScreen.GameFieldCenter(AllowedZoneIgnoreXGameFieldShift, AllowedZoneIgnoreYGameFieldShift);

			// The center is built in screen pixels and then converted to world space. With a 1080
			// by 1920 screen and the default allowed zone, the center is (540, 960) plus the
			// screen shift.
			Vector2 center = Camera.main.ScreenToWorldPoint(new Vector3(xByGameField*gameFieldSize + xByWidth*GameScreen.Width() + xByHeight*GameScreen.Height() + screenShift.x,
            																	 yByGameField*gameFieldSize + yByWidth*GameScreen.Width() + yByHeight*GameScreen.Height() + screenShift.y));
			var position =(Vector2)new Vector3(center.x, center.y);
			
			var scale = Vector3.zero;
			// Screen sizes are converted to world sizes by subtracting the world point of the
			// screen origin. The scale vector is zero here, so the allowed zone's size comes only
			// from its AllowedZone size fields.
			Vector2 size = Camera.main.ScreenToWorldPoint(new Vector2(scale.x*gameFieldSize, scale.y*gameFieldSize) +
															new Vector2(AllowedZoneXSizeByGameField*gameFieldSize + AllowedZoneXSizeByWidth*GameScreen.Width() + AllowedZoneXSizeByHeight*GameScreen.Height(),
                                                                        AllowedZoneYSizeByGameField*gameFieldSize + AllowedZoneYSizeByWidth*GameScreen.Width() + AllowedZoneYSizeByHeight*GameScreen.Height())) - Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
			var size2 = new Vector2(size.x, size.y);
			
			// The box is centered on the position, so half the size goes to each side; edges count
			// as inside.
			float left = position.x - size2.x * 0.5f;
			float right = position.x + size2.x * 0.5f;
			float down = position.y - size2.y * 0.5f;
			float up = position.y + size2.y * 0.5f;
			
			if(tapWorldPosition.x >= left &&
			   tapWorldPosition.x <= right &&
			   tapWorldPosition.y >= down &&
			   tapWorldPosition.y <= up)
				tapCollidedAllowedZone = true;
			
			// forbidden zones collision checking
			if(tapCollidedAllowedZone)
			{
				// The first forbidden zone containing the tap ends the loop; each zone is placed
				// with its own offsets and optional game field shift, the same formula used for
				// the allowed zone.
				foreach(SpriteGameRenderer forbiddenZone in ForbiddenZones)
				{
					if (!forbiddenZone.gameObject.activeInHierarchy) continue;

                        xByGameField = forbiddenZone.XByGameField;
						yByGameField = forbiddenZone.YByGameField;
						xByWidth = forbiddenZone.XByWidth;
						xByHeight = forbiddenZone.XByHeight;
						yByWidth = forbiddenZone.YByWidth;
						yByHeight = forbiddenZone.YByHeight;
						
						gameFieldSize = GameScreen.GameFieldSize();
						
						screenShift = GameScreen.ScreenShift();

						if(forbiddenZone.GameFieldShift)
							screenShift += GameScreen.GameFieldCenter(forbiddenZone.IgnoreXGameFieldShift, forbiddenZone.IgnoreYGameFieldShift);
						
						center = Camera.main.ScreenToWorldPoint(new Vector3(xByGameField*gameFieldSize + xByWidth*GameScreen.Width() + xByHeight*GameScreen.Height() + screenShift.x,
                                                                                     yByGameField*gameFieldSize + yByWidth*GameScreen.Width() + yByHeight*GameScreen.Height() + screenShift.y));
						position = new Vector3(center.x, center.y);
						
						scale = Vector3.zero;
						size = Camera.main.ScreenToWorldPoint(new Vector2(scale.x*gameFieldSize, scale.y*gameFieldSize) +
																new Vector2(forbiddenZone.XSizeByGameField*gameFieldSize + forbiddenZone.XSizeByWidth*GameScreen.Width() + forbiddenZone.XSizeByHeight*GameScreen.Height(),
                                                                            forbiddenZone.YSizeByGameField*gameFieldSize + forbiddenZone.YSizeByWidth*GameScreen.Width() + forbiddenZone.YSizeByHeight*GameScreen.Height())) - Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
						size2 = new Vector2(size.x, size.y);
						
						left = position.x - size2.x * 0.5f;
						right = position.x + size2.x * 0.5f;
						down = position.y - size2.y * 0.5f;
						up = position.y + size2.y * 0.5f;
						
						if(tapWorldPosition.x >= left && tapWorldPosition.x <= right && tapWorldPosition.y >= down && tapWorldPosition.y <= up)
						{
							tapCollidedForbiddenZone = true;
							break;
						}
				}
			}
			// final button collision checking
			if(tapCollidedAllowedZone && !tapCollidedForbiddenZone)
			{
				// Each offset sums the button's own value with, when UseSpritePosition is set, the
				// sprite renderer's value and its parents' values, so the box follows the sprite
				// through the hierarchy.
				xByGameField = XByGameField + (UseSpritePosition ? (ScriptSpriteGameRenderer.XByGameField + ScriptSpriteGameRenderer.ParentsXByGameField()) : 0);
				yByGameField = YByGameField + (UseSpritePosition ? (ScriptSpriteGameRenderer.YByGameField + ScriptSpriteGameRenderer.ParentsYByGameField()) : 0);
				xByWidth = XByWidth + (UseSpritePosition ? (ScriptSpriteGameRenderer.XByWidth + ScriptSpriteGameRenderer.ParentsXByWidth()) : 0);
				xByHeight = XByHeight + (UseSpritePosition ? (ScriptSpriteGameRenderer.XByHeight + ScriptSpriteGameRenderer.ParentsXByHeight()) : 0);
				yByWidth = YByWidth + (UseSpritePosition ? (ScriptSpriteGameRenderer.YByWidth + ScriptSpriteGameRenderer.ParentsYByWidth()) : 0);
				yByHeight = YByHeight + (UseSpritePosition ? (ScriptSpriteGameRenderer.YByHeight + ScriptSpriteGameRenderer.ParentsYByHeight()) : 0);

				gameFieldSize = GameScreen.GameFieldSize();
				
				screenShift = GameScreen.ScreenShift();

				// The ignore-X and ignore-Y flags always come from the sprite renderer, even when
				// only the button's own GameFieldShift turned the shift on.
				if(GameFieldShift || ScriptSpriteGameRenderer.GameFieldShift)
					screenShift += GameScreen.GameFieldCenter(ScriptSpriteGameRenderer.IgnoreXGameFieldShift, ScriptSpriteGameRenderer.IgnoreYGameFieldShift);
				
				center = Camera.main.ScreenToWorldPoint(new Vector3(xByGameField*gameFieldSize + xByWidth*GameScreen.Width() + xByHeight*GameScreen.Height() + screenShift.x,
                                                                             yByGameField*gameFieldSize + yByWidth*GameScreen.Width() + yByHeight*GameScreen.Height() + screenShift.y));
				position = new Vector3(center.x, center.y);

				// Real-sized sprites take their size from the tk2d sprite bounds scaled by
				// GameFieldSize and SizeMultiplier; other sprites instead add their size fields
				// times SizeMultiplier to the button's own size fields.
				scale = UseSpriteSize && ScriptSpriteGameRenderer.RealSizedTexture && ScriptSpriteGameRenderer._sprite != null ? ScriptSpriteGameRenderer._sprite.CurrentSprite.GetBounds().size : Vector3.zero;
				size = Camera.main.ScreenToWorldPoint(new Vector2(scale.x*gameFieldSize*ScriptSpriteGameRenderer.SizeMultiplier, scale.y*gameFieldSize*ScriptSpriteGameRenderer.SizeMultiplier) +
														new Vector2((XSizeByGameField + (UseSpriteSize && !ScriptSpriteGameRenderer.RealSizedTexture ? ScriptSpriteGameRenderer.XSizeByGameField*ScriptSpriteGameRenderer.SizeMultiplier : 0))*gameFieldSize + (XSizeByWidth + (UseSpriteSize && !ScriptSpriteGameRenderer.RealSizedTexture ? ScriptSpriteGameRenderer.XSizeByWidth*ScriptSpriteGameRenderer.SizeMultiplier : 0))*GameScreen.Width() + (XSizeByHeight + (UseSpriteSize && !ScriptSpriteGameRenderer.RealSizedTexture ? ScriptSpriteGameRenderer.XSizeByHeight*ScriptSpriteGameRenderer.SizeMultiplier : 0))*GameScreen.Height(),
                                                                    (YSizeByGameField + (UseSpriteSize && !ScriptSpriteGameRenderer.RealSizedTexture ? ScriptSpriteGameRenderer.YSizeByGameField*ScriptSpriteGameRenderer.SizeMultiplier : 0))*gameFieldSize + (YSizeByWidth + (UseSpriteSize && !ScriptSpriteGameRenderer.RealSizedTexture ? ScriptSpriteGameRenderer.YSizeByWidth*ScriptSpriteGameRenderer.SizeMultiplier : 0))*GameScreen.Width() + (YSizeByHeight + (UseSpriteSize && !ScriptSpriteGameRenderer.RealSizedTexture ? ScriptSpriteGameRenderer.YSizeByHeight*ScriptSpriteGameRenderer.SizeMultiplier : 0))*GameScreen.Height())) - Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
				size2 = new Vector2(size.x, size.y);
				
				left = position.x - size2.x * 0.5f;
				right = position.x + size2.x * 0.5f;
				down = position.y - size2.y * 0.5f;
				up = position.y + size2.y * 0.5f;
				
				if(tapWorldPosition.x >= left &&
				   tapWorldPosition.x <= right &&
				   tapWorldPosition.y >= down &&
				   tapWorldPosition.y <= up)
					return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// One switch maps each action to its effect; the button's own transform path and object name
	/// often carry the data, such as a world, level, objective, upgrade or skin number.
	/// </summary>
	public void DoButtonAction(ButtonActions action)
	{
		if(action != ButtonActions.DoNothing)
		{
			#region Main menu and start level window buttons
			switch(action)
			{
				// ----------
				// Main Menu buttons
				// ----------
				#region Main Menu tabs
				case ButtonActions.MainMenuTabLevels:
				{
					MainMenu.SelectTab(MainMenu.Tabs.Levels);
					break;
				}
				case ButtonActions.MainMenuTabUpgrades:
				{
					MainMenu.SelectTab(MainMenu.Tabs.Upgrades);
					break;
				}
				case ButtonActions.MainMenuTabSkins:
				{
					MainMenu.SelectTab(MainMenu.Tabs.Skins);
					break;
				}
				case ButtonActions.MainMenuTabBank:
				{
					MainMenu.SelectTab(MainMenu.Tabs.Bank);
					break;
				}
				case ButtonActions.MainMenuTabSettings:
				{
					MainMenu.SelectTab(MainMenu.Tabs.Settings);
					break;
				}
				#endregion
				#region Resource buttons
				case ButtonActions.MainMenuResourceTreasures:
				{
					// Does nothing when the bank tab is already selected.
					if(MainMenu.CurrentTab != MainMenu.Tabs.Bank)
					{
						MainMenu.SelectTab(MainMenu.Tabs.Bank);
					}
					break;
				}
				#endregion
				#region Level buttons and start level window
				case ButtonActions.OpenStartLevelWindow:
				{
					GameGui.SetHighlightedStatesForStartLevelWindow();

					// World and level numbers come from object names: a button named Bonus2 under
					// a parent named 3 gives world index 2 and level index 10, since Bonus2
					// becomes 11 before one is subtracted.
					Level.CurrentWorldNumber = Convert.ToInt32(transform.parent.name) - 1;
					string name = transform.name;
					name = name.Replace("Bonus1", "10");
					name = name.Replace("Bonus2", "11");
					name = name.Replace("Bonus3", "12");
					Level.CurrentLevelNumber = Convert.ToInt32(name) - 1;

					MainMenu.OpenStartLevelWindow();
					
					break;
				}
				// The first-level analytics event is sent at most once per player, guarded by a
				// saved flag that is set before sending.
				case ButtonActions.StartLevelWindowYes:
				{
					// analytics Level Started
					if(!Main.PlayerState.AnalyticsEventStartFirstLevel)
					{
						Main.PlayerState.AnalyticsEventStartFirstLevel = true;
						GameAnalytics.FirstLevelEvent(Level.LevelAnalyticsEventType.StartFirstLevel);
					}
					
					// Saved before the level starts so the chosen world and the started flag are
					// stored even if the level is left early.
					PlayerState.Save("remember current world and at least one normal level started", true);
					
					Gameplay.StartGuiAnimation(Gameplay.GuiAnimationType.StartLevelWindowStart);
					
					Level.StartNewLevel(Level.CurrentWorldNumber, Level.CurrentLevelNumber, Gameplay.GuiAnimationType.StartLevelWindowStart);
					
					break;
				}
				case ButtonActions.StartLevelWindowNo:
				{
					MainMenu.CloseStartLevelWindow();
					
					break;
				}
				#endregion
				#region Objective hint window
				case ButtonActions.ShowObjectiveHintWindow:
				{
					// The objective index comes from the name: Objective2 gives index 1. The hint
					// window is looked up two levels above the button.
					HintWindow.ShowObjectiveHintWindow(transform.parent.parent.Find("HintWindow"), Convert.ToInt32(transform.name.Replace("Objective", string.Empty))-1);
					
					break;
				}
				// Hints must be viewed in order once a normal level has been completed: closing
				// the Objective2 hint marks it seen, then Objective3 can be marked only after
				// Objective2; each mark is saved and the start window's highlights are refreshed.
				case ButtonActions.HideObjectiveHintWindow:
				{	
					// first time objective seen
					if(Main.PlayerState.AtLeastOneNormalLevelCompleted && Main.PlayerState.HintWatchedForObjective2 && Main.PlayerState.HintWatchedForObjective3)
					{	
						// skip;
					}
					else
					{
						// obj2
						if(Main.PlayerState.AtLeastOneNormalLevelCompleted && !Main.PlayerState.HintWatchedForObjective2 && name == "Objective2")
						{
							Main.PlayerState.HintWatchedForObjective2 = true;
							PlayerState.Save("objective 2 now seen", false);
							
							GameGui.SetHighlightedStatesForStartLevelWindow();
						}
						// obj3
						else if(Main.PlayerState.AtLeastOneNormalLevelCompleted && Main.PlayerState.HintWatchedForObjective2 && !Main.PlayerState.HintWatchedForObjective3 && name == "Objective3")
						{
							Main.PlayerState.HintWatchedForObjective3 = true;
							PlayerState.Save("objective 3 now seen", false);
							
							GameGui.SetHighlightedStatesForStartLevelWindow();
						}
					}
	
					HintWindow.HideHintWindow(transform.parent.parent.Find("HintWindow"));
					
					break;
				}
				#endregion
				
				// ----------
				// InGame buttons
				// ----------
				#region InGame Hint Objective Window
				case ButtonActions.GameGuiShowObjectiveHintWindow:
				{
					// Other objective buttons are force released and every objective button is
					// moved to layer 1, which then becomes the current layer so only they stay
					// tappable while the game is paused.
					foreach(Transform child in Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints"))
					{
						if(child.name != name)
							child.GetComponent<GameButton>().ReleaseThisButton(true);
						child.GetComponent<GameButton>().GuiLayer = 1;
					}
					
					// Pulls the objective button group toward the camera so it stays above the
					// hint window; the hide action resets that group's position to zero.
					transform.parent.localPosition = new Vector3(0, 0, -HintWindowInGameZShift);
					GameGui.CurrentGuiLayer = 1;
					
					Gameplay.GamePaused = true;
	
					// In the game GUI the hint window sits three levels above the button, one more
					// than in the menu and pause variants.
					HintWindow.ShowObjectiveHintWindow(transform.parent.parent.parent.Find("HintWindow"), Convert.ToInt32(transform.name.Replace("Objective", string.Empty))-1);
					
					break;
				}
				case ButtonActions.GameGuiHideObjectiveHintWindow:
				{
					foreach(Transform child in Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints"))
					{
						// Hiding force releases every objective button and returns them all to
						// layer 0 before unpausing.
						child.GetComponent<GameButton>().ReleaseThisButton(true);
						child.GetComponent<GameButton>().GuiLayer = 0;
					}
					Main.LevelScene.transform.Find("GuiButtons/ObjectiveHints").localPosition = new Vector3(0, 0, 0);
					GameGui.CurrentGuiLayer = 0;
					Gameplay.GamePaused = false;
	
					HintWindow.HideHintWindow(transform.parent.parent.parent.Find("HintWindow"));
					
					break;
				}
				case ButtonActions.ShowObjectiveHintWindowInPause:
				{
					HintWindow.ShowObjectiveHintWindow(transform.parent.parent.Find("HintWindow"), Convert.ToInt32(transform.name.Replace("Objective", string.Empty))-1);
					
					break;
				}
				case ButtonActions.HideObjectiveHintWindowInPause:
				{
					HintWindow.HideHintWindow(transform.parent.parent.Find("HintWindow"));
					
					break;
				}
				case ButtonActions.ShowObjectiveHintWindowInVictory:
				{
					HintWindow.ShowObjectiveHintWindow(transform.parent.parent.Find("HintWindow"), Convert.ToInt32(transform.name.Replace("Objective", string.Empty))-1);
					
					break;
				}
				case ButtonActions.HideObjectiveHintWindowInVictory:
				{
					HintWindow.HideHintWindow(transform.parent.parent.Find("HintWindow"));
					
					break;
				}
				#endregion
				
				#region In Game Pause Button
				case ButtonActions.PauseWindowContinue:
				{
					Gameplay.StartGuiAnimation(Gameplay.GuiAnimationType.PauseWindowContinue);
					
					break;
				}
				case ButtonActions.PauseWindowRestart:
				{
					// The confirm window is told which action its yes button should run, so
					// restart and quit share one window.
					GameGui.SetPauseConfirmWindowVisibility(true, ButtonActions.PauseWindowConfirmYesRestart);
						
					break;
				}
				case ButtonActions.PauseWindowQuit:
				{
					GameGui.SetPauseConfirmWindowVisibility(true, ButtonActions.PauseWindowConfirmYesQuit);
						
					break;
				}
				case ButtonActions.PauseWindowSettings:
				{
					// The seven flags choose which settings controls are refreshed; here all of
					// them are.
					GameGui.UpdateSettingsControls(Main.PauseWindow.transform.Find("SettingsWindow/SettingsControls"), true, true, true, true, true, true, true);
					Gameplay.SetPauseSettingsWindowVisibility(true);
					
					break;
				}
				case ButtonActions.PauseWindowConfirmYesRestart:
				{
					Level.RestartLevel(Gameplay.GuiAnimationType.PauseWindowRestart);
					
					break;
				}
				case ButtonActions.PauseWindowConfirmYesQuit:
				{
					MainMenu.ShowMainMenu(Gameplay.GuiAnimationType.PauseWindowQuit, MainMenu.Tabs.Levels);
					
					break;
				}
				case ButtonActions.PauseWindowConfirmNo:
				{
					// Closing passes the quit action only because the call takes one; the window
					// is being hidden.
					GameGui.SetPauseConfirmWindowVisibility(false, ButtonActions.PauseWindowConfirmYesQuit);
				
					break;
				}
				#endregion
				#region In Game GUI Buttons
				case ButtonActions.GameGuiPause:
				{
					Gameplay.PauseTheGame();
					
					break;
				}
				case ButtonActions.GameGuiToggleTimer:
				{
					Level.ToggleTimerMinimization(!Level.TimerMaximized);
					
					break;
				}
				#endregion
				
				// ----------
				// Settings
				// ----------
				case ButtonActions.SettingsPauseOk:
				{
					Gameplay.SetPauseSettingsWindowVisibility(false);
					
					break;
				}
				case ButtonActions.SettingsTutorial:
				{
					Level.StartNewLevel(-1, 0, Gameplay.GuiAnimationType.None);
					
					break;
				}
				case ButtonActions.SettingsRate:
				{
					OutsideApp.GoToGamePageInStore();
				
					break;
				}
				case ButtonActions.SettingsAbout:
				{
					// Layer 3 blocks buttons below it while the About window is open, and the tap
					// counter for the reset window starts over.
					GameGui.CurrentGuiLayer = 3;
					 GameGui.SetAboutWindowVisibility(transform.parent.parent.parent.Find("AboutWindow"), true);
					
					ResetWindowButtonPressesLeft = ResetWindowButtonPressesMax;
				
					break;
				}
				case ButtonActions.SettingsAboutBack:
				{
					// Returns to layer 0 in the main menu and to layer 2 elsewhere.
					GameGui.CurrentGuiLayer = Gameplay.CurrentGameState == Gameplay.GameState.MainMenu ? 0 : 2;
					GameGui.SetAboutWindowVisibility(transform.parent, false);
					
					break;
				}
				case ButtonActions.SettingsAboutOtherGames:
				{
					OutsideApp.GoToDeveloperPageInStore();
					
					break;
				}
				case ButtonActions.SettingsAboutResetSoft:
				{
					GameGui.SetAboutResetConfirmWindowVisibility(transform.parent.parent.Find("ConfirmWindow"), true, ButtonActions.SettingsAboutResetConfirmYesSoft);
					
					break;
				}
				case ButtonActions.SettingsAboutResetHard:
				{
					GameGui.SetAboutResetConfirmWindowVisibility(transform.parent.parent.Find("ConfirmWindow"), true, ButtonActions.SettingsAboutResetConfirmYesHard);
					
					break;
				}
				case ButtonActions.SettingsAboutResetBack:
				{
					GameGui.SetAboutResetWindowVisibility(transform.parent.parent.parent, false);
					
					break;
				}
				case ButtonActions.SettingsAboutResetConfirmYesSoft:
				{
					// The reset windows are reached through fixed ancestor depths, so the
					// hierarchy above these buttons must keep this shape.
					GameGui.SetAboutWindowBackgroundVisibility(transform.parent.parent.parent.parent.parent.parent, true);
					GameGui.SetAboutResetConfirmWindowVisibility(transform.parent.parent.parent, false, ButtonActions.SettingsAboutResetConfirmYesSoft);
					GameGui.SetAboutResetWindowVisibility(transform.parent.parent.parent.parent.parent, false);
					
					PlayerState.ResetProgressSoft();
					
					break;
				}
				case ButtonActions.SettingsAboutResetConfirmYesHard:
				{
					GameGui.SetAboutWindowBackgroundVisibility(transform.parent.parent.parent.parent.parent.parent, true);
					GameGui.SetAboutResetConfirmWindowVisibility(transform.parent.parent.parent, false, ButtonActions.SettingsAboutResetConfirmYesSoft);
					GameGui.SetAboutResetWindowVisibility(transform.parent.parent.parent.parent.parent, false);
					
					PlayerState.ResetProgressHard();
					
					break;
				}
				case ButtonActions.SettingsAboutResetConfirmNo:
				{
					GameGui.SetAboutResetConfirmWindowVisibility(transform.parent.parent.parent, false, ButtonActions.SettingsAboutResetConfirmYesSoft);
					
					break;
				}
				case ButtonActions.SettingsAboutResetWindowOpen:
				{
					// Only counted in the main menu. Starting from 30, the 30th tap brings the
					// counter to 0, opens the reset window and refills the counter.
					if(Gameplay.CurrentGameState == Gameplay.GameState.MainMenu)
					{
						if(ResetWindowButtonPressesLeft > 0)
							ResetWindowButtonPressesLeft--;

						if(ResetWindowButtonPressesLeft <= 0)
						{
							ResetWindowButtonPressesLeft = ResetWindowButtonPressesMax;
							GameGui.SetAboutResetWindowVisibility(transform.parent.parent.Find("ResetProgressWindow"), true);
						}
					}
				
					break;
				}
				case ButtonActions.SettingsAboutPrivacyPolicyLink:
				{
					// Needs a PrivacyPolicyLink component on this same object.
					GetComponent<PrivacyPolicyLink>().OpenDataPrivacyUrl();
					transform.parent.Find("Icon").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ScriptSpriteGameRenderer.ColorTypes[0];
				
					break;
				}
				case ButtonActions.SettingsAboutPrivacyPolicyLinkStartPress:
				{
					transform.parent.Find("Icon").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ScriptSpriteGameRenderer.ColorTypes[1];
				
					break;
				}
				case ButtonActions.SettingsAboutPrivacyPolicyLinkForceRelease:
				{
					transform.parent.Find("Icon").GetComponent<SpriteGameRenderer>().ColorTypes[0] = ScriptSpriteGameRenderer.ColorTypes[0];
				
					break;
				}
				case ButtonActions.SettingsAboutVisitSite:
				{
					OutsideApp.GoToGameWebsite();
				
					break;
				}
				case ButtonActions.SettingsChangeLocale:
				{
					GameGui.CurrentGuiLayer = 3;
					GameGui.SetChangeLocaleWindowVisibility(transform.parent.parent.parent.Find("ChangeLocaleWindow"), true);

					break;
				}
				case ButtonActions.SettingsChangeLocaleTab:
				{
					// The locale tab's object name must parse into a Localization.Locales value;
					// the choice is saved only when OK is pressed.
					Main.PlayerState.Locale = EnumMethods.StringToEnum<Localization.Locales>(name);
					GameGui.SelectLocaleTab(transform.parent, Main.PlayerState.Locale);

					break;
				}
				case ButtonActions.SettingsChangeLocaleOk:
				{
					GameGui.CurrentGuiLayer = Gameplay.CurrentGameState == Gameplay.GameState.MainMenu ? 0 : 2;
					PlayerState.Save("locale changed", true);
					GameGui.SetChangeLocaleWindowVisibility(transform.parent, false);
					
					break;
				}
				case ButtonActions.SettingsCheckboxHints:
				{
					// Each checkbox flips its stored flag, refreshes only its own control through
					// the flag position in UpdateSettingsControls, and saves.
					Main.PlayerState.SushiHintsEnabled = !Main.PlayerState.SushiHintsEnabled;
					Gameplay.ChangeSushiHintsVisibility();
					GameGui.UpdateSettingsControls(transform.parent, false, true, false, false, false, false, false);
					PlayerState.Save("hints changed to " + Main.PlayerState.SushiHintsEnabled, true);

					break;
				}
				case ButtonActions.SettingsCheckboxNotifications:
				{
					Main.PlayerState.NotificationsEnabled = !Main.PlayerState.NotificationsEnabled;
					if(Main.PlayerState.NotificationsEnabled)
						Notifications.AskForLocalNotificationPermission();

					GameGui.UpdateSettingsControls(transform.parent, false, false, true, false, false, false, false);
					PlayerState.Save("notifications changed to " + Main.PlayerState.NotificationsEnabled, true);

					break;
				}
				
				// ----------
				// Upgrades
				// ----------
				case ButtonActions.UpgradesIncrease:
				{
					// The upgrade type is the parent object's name parsed as a number and used as
					// an index into the progress arrays.
					int upgradeNumber = Convert.ToInt32(transform.parent.name);

					if(Upgrades.MaxedOut((Upgrades.UpgradeType)upgradeNumber, true))
						break;

					// Levels already paid for are restored free: with current progress 2 and max
					// progress 3 the level rises to 3 at no cost, and only at 3 of 3 is level 4
					// bought for its cost.
					if(Main.PlayerState.UpgradesCurrentProgress[upgradeNumber] < Main.PlayerState.UpgradesMaxProgress[upgradeNumber])
						Upgrades.ChangeUpgradeProgress((Upgrades.UpgradeType)upgradeNumber, 1, false);
					else
					{
						long upgradeCost = Upgrades.Cost((Upgrades.UpgradeType)upgradeNumber, Main.PlayerState.UpgradesCurrentProgress[upgradeNumber]+1);
						if(Upgrades.Buyable((Upgrades.UpgradeType)upgradeNumber))
						{
							GameResources.ChangeGold(-upgradeCost, false, true);
							Upgrades.ChangeUpgradeProgress((Upgrades.UpgradeType)upgradeNumber, 1, true);
						}
						else
						{
							// Reports the shortfall, cost minus current gold, and stops without
							// refreshing or saving.
							Bank.NotEnoughGold(upgradeCost - Main.PlayerState.Gold);
							break;
						}
					}

					// Reached after any successful increase, paid or free.
					Upgrades.RemoveUpgradeFromNewAvailable((Upgrades.UpgradeType)upgradeNumber, true);
					GameGui.RefreshUpgradeBar(transform.parent);
					PlayerState.Save("upgrade increased: "+(Upgrades.UpgradeType)upgradeNumber, true);

                    break;
				}
				case ButtonActions.UpgradesDecrease:
				{
					int upgradeNumber = Convert.ToInt32(transform.parent.name);

					// Decreasing below zero is ignored.
					if(Main.PlayerState.UpgradesCurrentProgress[upgradeNumber] > 0)
					{
						Upgrades.ChangeUpgradeProgress((Upgrades.UpgradeType)upgradeNumber, -1, false);
						Upgrades.RemoveUpgradeFromNewAvailable((Upgrades.UpgradeType)upgradeNumber, true);
						GameGui.RefreshUpgradeBar(transform.parent);
						PlayerState.Save("upgrade decreased: "+(Upgrades.UpgradeType)upgradeNumber, true);
						break;
					}
				
					break;
				}
				case ButtonActions.UpgradesShowHint:
				{
					// Moves the button in front of the hint window. The hide action moves it back
					// by the same HintWindowInGameZShift.
					transform.position = transform.position + new Vector3(0, 0, -HintWindowInGameZShift);
					// The Question child is hidden while the hint is shown and restored by the
					// hide action.
					transform.Find("Question").gameObject.SetActive(false);
					HintWindow.ShowUpgradeHintWindow(transform.parent.parent.parent.Find("HintWindow"), (Upgrades.UpgradeType)Convert.ToInt32(transform.parent.name));
					Upgrades.RemoveUpgradeFromNewAvailable((Upgrades.UpgradeType)Convert.ToInt32(transform.parent.name), true);
					
					break;
				}
				case ButtonActions.UpgradesHideHint:
				{
					transform.position = transform.position + new Vector3(0, 0, HintWindowInGameZShift);
					transform.Find("Question").gameObject.SetActive(true);
					HintWindow.HideHintWindow(transform.parent.parent.parent.Find("HintWindow"));
					
					break;
				}
				case ButtonActions.UpgradesShowLockHint:
				{
					// Lock hint buttons sit one level deeper, so the upgrade number comes from the
					// grandparent's name.
					transform.position = transform.position + new Vector3(0, 0, -HintWindowInGameZShift);
					transform.Find("Question").gameObject.SetActive(false);
					HintWindow.ShowAchievementHintWindow(transform.parent.parent.parent.parent.Find("AchievementHintWindow"), Upgrades.LockAchievement((Upgrades.UpgradeType)Convert.ToInt32(transform.parent.parent.name)));
					
					break;
				}
				case ButtonActions.UpgradesHideLockHint:
				{
					transform.position = transform.position + new Vector3(0, 0, HintWindowInGameZShift);
					transform.Find("Question").gameObject.SetActive(true);
					HintWindow.HideHintWindow(transform.parent.parent.parent.parent.Find("AchievementHintWindow"));
					
					break;
				}
				
				// ----------
				// Skins
				// ----------
				case ButtonActions.SkinsOpenChangePalettesWindow:
				{
					GameGui.SetChangePalettesWindowVisibility(Main.MainMenuScene.transform.Find("MenuScreens/Skins/ChangePalettesWindow"), true);

					break;
				}
				case ButtonActions.SkinsOpenChangeSkinsWindow:
				{
					// The parent's name selects the monster color whose skins are being changed.
					MainMenu.SelectedMonsterColorForSkins = EnumMethods.StringToEnum<MonsterColors.Colors>(transform.parent.name);
					GameGui.SetChangeSkinsWindowVisibility(Main.MainMenuScene.transform.Find("MenuScreens/Skins/ChangeSkinsWindow"), true);

					break;
				}
				case ButtonActions.SkinsSelectPalettes:
				{
					// A button named Unlocked takes its number from its parent instead: an
					// Unlocked button under a parent named 4 selects palette 4.
					MainMenu.SelectPalette((ColorPalettes.PaletteTypes)Convert.ToInt32(name != "Unlocked" ? name : transform.parent.name));

					break;
				}
				
				case ButtonActions.SkinsSelectTopSkin:
				{
					MainMenu.SelectTopSkin((MonsterSkins.TopSkinType)Convert.ToInt32(name != "Unlocked" ? name : transform.parent.name));

					break;
				}
				case ButtonActions.SkinsSelectBottomSkin:
				{
					MainMenu.SelectBottomSkin((MonsterSkins.BottomSkinType)Convert.ToInt32(name != "Unlocked" ? name : transform.parent.name));

					break;
				}
				// One hint action serves both skin lists and palettes: the grandparent's name
				// picks the top list, the bottom list, or else palettes, and the parent's name
				// gives the item number.
				case ButtonActions.SkinsShowLockHint:
				{
					// skins + palettes names are common here
					var achievementType = transform.parent.parent.name == "TopSkinsList" ? MonsterSkins.TopLockAchievement((MonsterSkins.TopSkinType)Convert.ToInt32(transform.parent.name)) :
										  transform.parent.parent.name == "BottomSkinsList" ? MonsterSkins.BottomLockAchievement((MonsterSkins.BottomSkinType)Convert.ToInt32(transform.parent.name)) : 
										  										ColorPalettes.LockAchievement((ColorPalettes.PaletteTypes)Convert.ToInt32(transform.parent.name));

					HintWindow.ShowAchievementHintWindow(transform.parent.parent.parent.parent.Find("AchievementHintWindow"), achievementType);
					
					break;
				}
				case ButtonActions.SkinsHideLockHint:
				{
					HintWindow.HideHintWindow(transform.parent.parent.parent.parent.Find("AchievementHintWindow"));
					
					break;
				}
				
				case ButtonActions.SkinsChangeSkinsWindowYes:
				{
					// Both yes and no clear the new-item markers and save; only yes stores the
					// selection.
					GameGui.RemoveAllSkinsFromNewAvailable();
					GameGui.RefreshAllNewSkinsAvailableIcons();

					// remember skins
					Main.PlayerState.CurrentTopSkins[(int)MainMenu.SelectedMonsterColorForSkins] = MainMenu.SelectedTopSkin;
					// Stored per monster color, indexed by the color enum value.
					Main.PlayerState.CurrentBottomSkins[(int)MainMenu.SelectedMonsterColorForSkins] = MainMenu.SelectedBottomSkin;
					GameGui.RefreshMonsterSkinPreview(Main.MainMenuScene.transform.Find("MenuScreens/Skins/Block1/" + MainMenu.SelectedMonsterColorForSkins + "/MonsterPreview"), MainMenu.SelectedMonsterColorForSkins, MainMenu.SelectedTopSkin, MainMenu.SelectedBottomSkin);
					GameGui.SetChangeSkinsWindowVisibility(Main.MainMenuScene.transform.Find("MenuScreens/Skins/ChangeSkinsWindow"), false);

					PlayerState.Save("remember selected skins and reset New Available Items", false);

					break;
				}
				case ButtonActions.SkinsChangeSkinsWindowNo:
				{
					GameGui.RemoveAllSkinsFromNewAvailable();
					GameGui.RefreshAllNewSkinsAvailableIcons();

					GameGui.SetChangeSkinsWindowVisibility(Main.MainMenuScene.transform.Find("MenuScreens/Skins/ChangeSkinsWindow"), false);

					PlayerState.Save("reset New Available Items", false);

					break;
				}
				case ButtonActions.SkinsChangePalettesWindowYes:
				{
					GameGui.RemoveAllPalettesFromNewAvailable();
					GameGui.RefreshNewPalettesAvailableIcon();

					GameGui.SetChangePalettesWindowVisibility(Main.MainMenuScene.transform.Find("MenuScreens/Skins/ChangePalettesWindow"), false);
					
					// The palette being previewed in the GUI becomes the saved one.
					Main.PlayerState.CurrentPalette = GameGui.CurrentPalette;
					
					PlayerState.Save("remember selected palette and reset New Available Items", false);
					
					break;
				}
				case ButtonActions.SkinsChangePalettesWindowNo:
				{
					GameGui.RemoveAllPalettesFromNewAvailable();
					GameGui.RefreshNewPalettesAvailableIcon();

					GameGui.SetChangePalettesWindowVisibility(Main.MainMenuScene.transform.Find("MenuScreens/Skins/ChangePalettesWindow"), false);

					// Closing without confirming puts the saved palette's appearance back in place
					// of the preview.
					ColorPalettes.ChangePaletteAppearance(Main.PlayerState.CurrentPalette);
					
					PlayerState.Save("reset New Available Items", false);
					
					break;
				}
				case ButtonActions.SkinsBuySkinForGold:
				{
					Sounds.PlaySound(Sounds.Library.ButtonPressHard, Sounds.SoundPriority.Standard);
					
					// The list named by the grandparent decides the type; for the other list the
					// value is cast from -1, and the choice between top and bottom then rests on
					// comparing topSkinType with TopSkinType.None.
					var topSkinType = (MonsterSkins.TopSkinType)(transform.parent.parent.name == "TopSkinsList" ? (Convert.ToInt32(transform.parent.name)) : -1);
					var bottomSkinType = (MonsterSkins.BottomSkinType)(transform.parent.parent.name == "BottomSkinsList" ? (Convert.ToInt32(transform.parent.name)) : -1);

					// Affordability and cost are read before unlocking, and gold is deducted after
					// the unlock.
					bool buyable = topSkinType != MonsterSkins.TopSkinType.None ? MonsterSkins.TopBuyable(topSkinType) : MonsterSkins.BottomBuyable(bottomSkinType);
					long cost = topSkinType != MonsterSkins.TopSkinType.None ? MonsterSkins.TopUnlockGoldCost(topSkinType) : MonsterSkins.BottomUnlockGoldCost(bottomSkinType);

					if(buyable)
					{
						if(topSkinType != MonsterSkins.TopSkinType.None)
							MonsterSkins.UnlockTopSkin(topSkinType, false, true);
						else
							MonsterSkins.UnlockBottomSkin(bottomSkinType, false, true);
						
						GameResources.ChangeGold(-cost, true, true);
					}
					else
					{
						// On a shortfall the skins window closes and the missing amount, cost
						// minus gold, is reported; the save below runs either way.
						GameGui.SetChangeSkinsWindowVisibility(Main.MainMenuScene.transform.Find("MenuScreens/Skins/ChangeSkinsWindow"), false);
						Bank.NotEnoughGold(cost - Main.PlayerState.Gold);
					}

					PlayerState.Save("remember selected skins and reset New Available Items", true);
					
					break;
				}
				case ButtonActions.SkinsBuySkinForIap:
				{
					Sounds.PlaySound(Sounds.Library.ButtonPressHard, Sounds.SoundPriority.Standard);

					BuyIapPurchase();
				
					break;
				}
				case ButtonActions.SkinsBuyPaletteForGold:
				{
					Sounds.PlaySound(Sounds.Library.ButtonPressHard, Sounds.SoundPriority.Standard);

					// The parent's name gives the palette number.
					var paletteNumber = (ColorPalettes.PaletteTypes)Convert.ToInt32(transform.parent.name);
				   	bool buyable = ColorPalettes.Buyable(paletteNumber);
					long cost = ColorPalettes.UnlockGoldCost(paletteNumber);

					if(buyable)
					{
						ColorPalettes.UnlockPalette(paletteNumber, false, true);
						GameResources.ChangeGold(-cost, true, true);
						GameGui.RefreshChangePalettesWindow(false);
					}
					else
					{
						// On a shortfall the window closes and the saved palette's appearance
						// replaces the preview before the missing gold is reported.
						GameGui.RefreshNewPalettesAvailableIcon();
						GameGui.SetChangePalettesWindowVisibility(Main.MainMenuScene.transform.Find("MenuScreens/Skins/ChangePalettesWindow"), false);
						ColorPalettes.ChangePaletteAppearance(Main.PlayerState.CurrentPalette);
						Bank.NotEnoughGold(cost - Main.PlayerState.Gold);
					}
					
					PlayerState.Save("remember selected palette and reset New Available Items", true);
					
					break;
				}
				case ButtonActions.SkinsBuyPaletteForIap:
				{
					Sounds.PlaySound(Sounds.Library.ButtonPressHard, Sounds.SoundPriority.Standard);
					
					BuyIapPurchase();
						
					break;
				}
				
				// ----------
				// Settings
				// ----------
				#region Sound and music controls
				case ButtonActions.SettingsSoundMute:
				{
					// The sound toggle plays a sample sound after changing the volume, so muting
					// is silent and unmuting is heard at once.
					Main.PlayerState.SoundsEnabled = !Main.PlayerState.SoundsEnabled;
					GameGui.UpdateSettingsControls(transform.parent.parent.parent, false, false, false, true, false, false, false);
					Sounds.ChangeVolume();
					Sounds.PlaySound(Sounds.Library.MonsterHappyCloseMouth, Sounds.SoundPriority.Critical);
					PlayerState.Save("change sound mute to " + Main.PlayerState.SoundsEnabled, false);
					
					break;
				}
				case ButtonActions.SettingsSoundStartChangingVolume:
				{
					// Horizontal slider: the volume is the tap's fraction along the bar, clamped
					// to 0 through 1 by GetBarProgressFromTapPosition; the same code runs again
					// each frame as the hold action.
					Main.PlayerState.SoundsVolume = GetBarProgressFromTapPosition(Camera.main.ScreenToWorldPoint(Input.mousePosition), false);
					GameGui.UpdateSettingsControls(transform.parent.parent.parent, false, false, false, false, true, false, false);
					Sounds.ChangeVolume();
					
					break;
				}
				case ButtonActions.SettingsSoundStopChangingVolume:
				{
					// Volume is saved only when the drag ends, not on every change, and sample
					// sounds play at the new level.
					Sounds.PlaySound(Sounds.Library.MonsterHappyCloseMouth, Sounds.SoundPriority.Critical);
					Sounds.PlaySound(Sounds.Library.MonsterHappyLeaving, Sounds.SoundPriority.Critical);
					PlayerState.Save("sound volume changed", false);
					
					break;
				}
				case ButtonActions.SettingsMusicMute:
				{
					Main.PlayerState.MusicEnabled = !Main.PlayerState.MusicEnabled;
					GameGui.UpdateSettingsControls(transform.parent.parent.parent, false, false, false, false, false, true, false);
					Music.ChangeVolume();
					PlayerState.Save("change music mute to " + Main.PlayerState.MusicEnabled, false);
					
					break;
				}
				case ButtonActions.SettingsMusicStartChangingVolume:
				{
					Main.PlayerState.MusicVolume = GetBarProgressFromTapPosition(Camera.main.ScreenToWorldPoint(Input.mousePosition), false);
					GameGui.UpdateSettingsControls(transform.parent.parent.parent, false, false, false, false, false, false, true);
					Music.ChangeVolume();
					
					break;
				}
				case ButtonActions.SettingsMusicStopChangingVolume:	
				{
					PlayerState.Save("music volume changed", false);
					
					break;
				}
				case ButtonActions.SettingsMusicChangingVolume:
				{
					Main.PlayerState.MusicVolume = GetBarProgressFromTapPosition(Camera.main.ScreenToWorldPoint(Input.mousePosition), false);
					GameGui.UpdateSettingsControls(transform.parent.parent.parent, false, false, false, false, false, false, true);
					Music.ChangeVolume();
					
					break;
				}
				case ButtonActions.SettingsSoundChangingVolume:
				{
					Main.PlayerState.SoundsVolume = GetBarProgressFromTapPosition(Camera.main.ScreenToWorldPoint(Input.mousePosition), false);
					GameGui.UpdateSettingsControls(transform.parent.parent.parent, false, false, false, false, true, false, false);
					Sounds.ChangeVolume();
					
					break;
				}
				#endregion
				
				// ----------
				// Bank
				// ----------
				#region Bank
				case ButtonActions.BankIapPurchase:
				{
					// The analytics event for starting to buy a special offer is sent at most once
					// per player, guarded by a saved flag.
					if(IapType.HasValue && (IapType.Value == IapPurchaser.IapPurchaseType.specialoffer_upgradespack2 ||
											IapType.Value == IapPurchaser.IapPurchaseType.specialoffer_revivepack1a))
					{
						if(!Main.PlayerState.AnalyticsEventSpecialOfferStartPurchasing)
						{
							Main.PlayerState.AnalyticsEventSpecialOfferStartPurchasing = true;
							GameAnalytics.SpecialOfferEvent(SpecialOffers.SpecialOfferAnalyticsEventType.StartPurchasing);
						}
					}
					
					BuyIapPurchase();
				
					break;
				}
				case ButtonActions.BankIapRestorePurchases:
				{
					Main.IapPurchaser.RestorePurchases();
					
					break;
				}
				case ButtonActions.BankHintSpecialOfferUpgradesPack:
				{
					// Runs through the delayed-method helper rather than opening the hint
					// directly.
					Main.DelayedMethods.ExecuteMethod(DelayedMethodsScript.MethodTypes.ShowSpecialOfferHintUpgradesPack);
					
					break;
				}
				case ButtonActions.BankHintSpecialOfferRevivePack:
				{
					Main.DelayedMethods.ExecuteMethod(DelayedMethodsScript.MethodTypes.ShowSpecialOfferHintRevivePack);
					
					break;
				}
				#endregion
				
				// ----------
				// Defeat window
				// ----------
				#region Defeat window buttons
				case ButtonActions.DefeatWindowWatchAd:
				{
					// Locking the revive ad appearance first makes UpdateSpecialButtonState show
					// the button as locked while the ad runs.
					if(!Platform.WebDemoBuild())
					{
						GameGui.LockAdReviveButtonAppearance = true;
						Ads.ShowVideoAd(Ads.AdRewardTypes.Revive, 0);
					}
					else
						DebugGame.ShowDemoMessage("#not_available_in_web_version");

					break;
				}
				case ButtonActions.DefeatWindowBuyIap:
				{
					// With no free revives the revive product is bought and the button shows
					// loading; otherwise one free revive is spent at once, the button is locked,
					// and the revive grants the number of hearts given by the hearts upgrade.
					if(Main.PlayerState.FreeRevives <= 0)
					{
						GameGui.LoadingIapButtonAppearance[(int)IapPurchaser.IapPurchaseType.revive1a] = true;
						Main.IapPurchaser.BuyProductId(IapPurchaser.IapPurchaseType.revive1a);
					}
					else
					{
						GameGui.LoadingIapButtonAppearance[(int)IapPurchaser.IapPurchaseType.revive1a] = false;
						GameGui.LockIapButtonAppearance[(int)IapPurchaser.IapPurchaseType.revive1a] = true;
						
						Achievements.AddProgress(1, true, true, Achievements.AchievementType.ReviveByIap1);
						Gameplay.Revive((int)Upgrades.UpgradedNumber(Upgrades.UpgradeType.AddHeartsForBuyingIap, 0));
						
						GameResources.ChangeFreeRevives(-1, true, true);
					}

					break;
				}
				case ButtonActions.DefeatWindowQuit:
				{
					MainMenu.ShowMainMenu(Gameplay.GuiAnimationType.DefeatWindowQuit, MainMenu.Tabs.Levels);
					
					break;
				}
				case ButtonActions.DefeatWindowRestart:
				{
					Level.RestartLevel(Gameplay.GuiAnimationType.DefeatWindowRestart);

					break;
				}
				case ButtonActions.DefeatWindowShowRewardHint:
				{
					HintWindow.ShowRewardHintWindow();
					
					break;
				}
				case ButtonActions.DefeatWindowHideRewardHint:
				{
					HintWindow.HideHintWindow(Main.RewardHintWindow);
					
					break;
				}
				#endregion
				
				// ----------
				// Victory window
				// ----------
				#region Victory window buttons
				case ButtonActions.VictoryWindowRestart:
				{
					Level.RestartLevel(Gameplay.GuiAnimationType.VictoryWindowRestart);

					break;
				}
				case ButtonActions.VictoryWindowLevels:
				{
					// Leaving a won non-tutorial level marks the player as satisfied for the
					// rating prompt.
					if(!Level.CurrentLevelIsTutorial())
						Gameplay.SetPlayerSatisfactionForRatingGame(true);
					MainMenu.ShowMainMenu(Gameplay.GuiAnimationType.VictoryWindowQuit, MainMenu.Tabs.Levels);
					
					break;
				}
				case ButtonActions.VictoryWindowUpgrades:
				{
					if(!Level.CurrentLevelIsTutorial())
						Gameplay.SetPlayerSatisfactionForRatingGame(true);
					MainMenu.ShowMainMenu(Gameplay.GuiAnimationType.VictoryWindowQuit, MainMenu.Tabs.Upgrades);
					
					break;
				}
				case ButtonActions.VictoryWindowSkins:
				{
					if(!Level.CurrentLevelIsTutorial())
						Gameplay.SetPlayerSatisfactionForRatingGame(true);
					MainMenu.ShowMainMenu(Gameplay.GuiAnimationType.VictoryWindowQuit, MainMenu.Tabs.Skins);
					
					break;
				}
				case ButtonActions.VictoryWindowBank:
				{
					if(!Level.CurrentLevelIsTutorial())
						Gameplay.SetPlayerSatisfactionForRatingGame(true);
					MainMenu.ShowMainMenu(Gameplay.GuiAnimationType.VictoryWindowQuit, MainMenu.Tabs.Bank);
					
					break;
				}
				case ButtonActions.VictoryWindowWatchAd:
				{
					// The doubled reward is based on the last victory reward.
					Ads.ShowVideoAd(Ads.AdRewardTypes.DoubleGold, Level.LastVictoryReward);

					break;
				}
				case ButtonActions.VictoryWindowShowRewardHint:
				{
					HintWindow.ShowRewardHintWindow();
					
					break;
				}
				case ButtonActions.VictoryWindowHideRewardHint:
				{
					HintWindow.HideHintWindow(Main.RewardHintWindow);
					
					break;
				}
				#endregion
				
				// ----------
				// Rate in store window
				// ----------
				#region Rate in store window buttons
				case ButtonActions.RateInStoreWindowRate:
				{
					// Rating sets the flag and saves before leaving the app for the store page.
					Main.PlayerState.RatedInStore = true;
					PlayerState.Save("rated in store", false);
					OutsideApp.GoToGamePageInStore();
					MainMenu.CloseRateInStoreWindow();
					break;
				}
				case ButtonActions.RateInStoreWindowAskMeLater:
				{
					MainMenu.CloseRateInStoreWindow();
					break;
				}
				case ButtonActions.RateInStoreWindowDontAskAgain:
				{
					Main.PlayerState.DontAskToRateInStore = true;
					PlayerState.Save("don't ask to rate again", false);
					MainMenu.CloseRateInStoreWindow();
					break;
				}
				#endregion
				// ----------
				// Start game
				// ----------
				#region Start game button
				case ButtonActions.StartGame:
				{
					// The player state is reloaded and the save timestamps compared; a different
					// timestamp means the state changed during play, through a cloud sync or a
					// reset.
					Main.StartGameButtonPressed = true;

					bool resyncedPlayerState = false;
					var saveDateBeforeSync = Main.PlayerState.SaveDateUtc;
					PlayerState.Load("check for cloud sync after pressing Start Game button");

					// A changed state is saved again and the main menu is rebuilt instead of only
					// playing the start animation.
					if(saveDateBeforeSync != Main.PlayerState.SaveDateUtc)
					{
						PlayerState.Save("player state changed during playing in [cloud synced or progress reseted]", false);
						resyncedPlayerState = true;
					}

					Notifications.CheckForFreeNotificationGifts();
					
					// Players who have not finished the tutorial go straight into the tutorial
					// level.
					if(Main.PlayerState.TutorialCompleted)
					{
						if(resyncedPlayerState)
							MainMenu.ShowMainMenu(Gameplay.GuiAnimationType.StartGame, MainMenu.Tabs.Levels, false);
						else
						{
							Gameplay.CurrentGameState = Gameplay.GameState.MainMenu;
							Gameplay.StartGuiAnimation(Gameplay.GuiAnimationType.StartGame);
						}
					}
					else
						Level.StartTutorialLevel(Gameplay.GuiAnimationType.StartGame);
					
					break;
				}
				#endregion

				// ----------
				// Debug console buttons
				// ----------
				case ButtonActions.DebugCompleteObjectiveInLevelStartWindow:
				{
					if(!Platform.InEditor())
						break;
					Achievements.AddGemsProgress(1);
					// The complete button sits one level deeper than the uncomplete button, so its
					// objective name and objectives root are one parent further up.
					int objNumber = Convert.ToInt32(transform.parent.parent.parent.name.Replace("Objective", string.Empty))-1;
					GameResources.ChangeGold(Level.Features.ObjectiveRewards[objNumber], false, true);
					Main.PlayerState.Worlds[Level.CurrentWorldNumber].Levels[Level.CurrentLevelNumber].Gems[objNumber] = 1;
					MainMenu.UpdateLevelMap();
					ObjectivesProgress.RefreshObjectivesInfo(transform.parent.parent.parent.parent.parent, false, false);
					PlayerState.Save("debug complete objective", false);
					break;
				}
				case ButtonActions.DebugUncompleteObjectiveInLevelStartWindow:
				{
					if(!Platform.InEditor())
						break;
					Achievements.AddGemsProgress(-1);
					int objNumber = Convert.ToInt32(transform.parent.parent.name.Replace("Objective", string.Empty))-1;
					GameResources.ChangeGold(-Level.Features.ObjectiveRewards[objNumber], false, true);
					Main.PlayerState.Worlds[Level.CurrentWorldNumber].Levels[Level.CurrentLevelNumber].Gems[objNumber] = 0;
					MainMenu.UpdateLevelMap();
					ObjectivesProgress.RefreshObjectivesInfo(transform.parent.parent.parent.parent, false, false);
					PlayerState.Save("debug uncomplete objective", false);
					break;
				}
				case ButtonActions.DebugCompleteObjectiveInPause:
				{
					if(!Platform.InEditor())
						break;
					Achievements.AddGemsProgress(1);
					// Levels with a single objective always use index 0 instead of parsing the
					// object name.
					int objNumber = ObjectivesProgress.GetObjectivesOfLevel(Level.CurrentWorldNumber, Level.CurrentLevelNumber).Length == 1 ? 0 : Convert.ToInt32(transform.parent.parent.parent.name.Replace("Objective", string.Empty))-1;
					GameResources.ChangeGold(Level.Features.ObjectiveRewards[objNumber], false, true);
					ObjectivesProgress.ForceCompleteObjective(objNumber);
					Level.ObjectiveStates[objNumber] = ObjectivesProgress.ObjectiveState.Completed;
					ObjectivesProgress.RefreshObjectivesInfo(transform.parent.parent.parent.parent.parent, true, false);
					PlayerState.Save("debug complete objective", false);
					break;
				}
				case ButtonActions.DebugUncompleteObjectiveInPause:
				{
					if(!Platform.InEditor())
						break;
					Achievements.AddGemsProgress(-1);
					int objNumber = ObjectivesProgress.GetObjectivesOfLevel(Level.CurrentWorldNumber, Level.CurrentLevelNumber).Length == 1 ? 0 : Convert.ToInt32(transform.parent.parent.name.Replace("Objective", string.Empty))-1;
					GameResources.ChangeGold(-Level.Features.ObjectiveRewards[objNumber], false, true);
					ObjectivesProgress.ForceUncompleteObjective(objNumber);
					Level.ObjectiveStates[objNumber] = ObjectivesProgress.ObjectiveState.Uncompleted;
					ObjectivesProgress.RefreshObjectivesInfo(transform.parent.parent.parent.parent, true, false);
					PlayerState.Save("debug uncomplete objective", false);
					break;
				}
				case ButtonActions.DebugOpenConsole:
				{
					DebugGame.ChangeDebugConsoleState(true);
					break;
				}
				case ButtonActions.DebugCloseConsole:
				{
					DebugGame.ChangeDebugConsoleState(false);
					break;
				}
				case ButtonActions.DebugRemoveConsole:
				{
					DebugGame.ChangeDebugConsoleState(false);
					Main.DebugConsole.SetActive(false);
					break;
				}
				case ButtonActions.DebugConsoleButton:
				{
					// The button's object name must match a DebugGame.ConsoleButtonType value.
					DebugGame.ConsoleButtonDoAction(EnumMethods.StringToEnum<DebugGame.ConsoleButtonType>(transform.name));
					break;
				}
				case ButtonActions.DebugSwitchModeToLog:
				{
					DebugGame.SwitchDebugConsoleMode(this, true);
					break;
				}
				case ButtonActions.DebugSwitchModeToButtons:
				{
					DebugGame.SwitchDebugConsoleMode(this, false);
					break;
				}
				case ButtonActions.DebugClearLog:
				{
					// Clearing is skipped when no log text object is set.
					if(Main.DebugConsoleLogText != null)
						Main.DebugConsoleLogText.text = string.Empty;

					break;
				}
			}
			#endregion
		}
	}
	#endregion
	
	#region GameButton static methods for working with all buttons
	/// <summary>
	/// Returns first button which collision area is collied
	/// </summary>
	/// <returns> Collision result.</returns>
	/// <param name="tapWorldPosition"> Tap world position.</param>
	public static GameButton CheckForButtonCollisions(Vector2 tapWorldPosition)
	{
		// Buttons are tested in registration order and the first hit is returned, so with
		// overlapping boxes the earlier-registered button wins.
		for(int i = 0; i < AllGameButtons.Count; i++)
		{
			GameButton button = AllGameButtons[i];
			if (button != null)
			{
				if (button.CheckForCollision(tapWorldPosition))
					return button;
			}
			else
			{
				// Unity reports destroyed objects as null, so such entries are removed and the
				// index stepped back to keep the next entry from being skipped.
				AllGameButtons.Remove(AllGameButtons[i]);
				i--;
			}
		}

		return null;
	}
	#endregion
	
	#region Misc methods
	/// <summary>
	/// Marks the product as loading so the button shows loading on the next update, then starts the
	/// purchase; a button without IapType only logs an error.
	/// </summary>
	private void BuyIapPurchase()
	{
		if(IapType.HasValue)
		{
			GameGui.LoadingIapButtonAppearance[(int)IapType] = true;
			Main.IapPurchaser.BuyProductId(IapType.HasValue ? IapType.Value : IapPurchaser.IapPurchaseType.gold2);
		}
		else
			DebugGame.LogError("Button " + name + " doesn't have Iap Type!", false);
	}
	
	/// <summary>
	/// Calculates progress based on tap position.
	/// </summary>
	/// <returns>
	/// The progress between 0.0f and 1.0f.
	/// </returns>
	/// <param name='tapWorldPosition'>
	/// Tap world position.
	/// </param>
	/// <param name='verticalProgressBar'> 
	/// Vertical progress bar or horizontal.
	/// </param>
	public float GetBarProgressFromTapPosition(Vector2 tapWorldPosition, bool verticalProgressBar)
	{
		float progress = 0;
			
		// The bar is placed with exactly the same offsets and size rules as the button's hit box
		// in CheckForCollision, so the whole hit area maps onto the range 0 to 1.
		float xByGameField = XByGameField + (UseSpritePosition ? (ScriptSpriteGameRenderer.XByGameField + ScriptSpriteGameRenderer.ParentsXByGameField()) : 0);
		float yByGameField = YByGameField + (UseSpritePosition ? (ScriptSpriteGameRenderer.YByGameField + ScriptSpriteGameRenderer.ParentsYByGameField()) : 0);
		float xByWidth = XByWidth + (UseSpritePosition ? (ScriptSpriteGameRenderer.XByWidth + ScriptSpriteGameRenderer.ParentsXByWidth()) : 0);
		float xByHeight = XByHeight + (UseSpritePosition ? (ScriptSpriteGameRenderer.XByHeight + ScriptSpriteGameRenderer.ParentsXByHeight()) : 0);
		float yByWidth = YByWidth + (UseSpritePosition ? (ScriptSpriteGameRenderer.YByWidth + ScriptSpriteGameRenderer.ParentsYByWidth()) : 0);
		float yByHeight = YByHeight + (UseSpritePosition ? (ScriptSpriteGameRenderer.YByHeight + ScriptSpriteGameRenderer.ParentsYByHeight()) : 0);
		
		float gameFieldSize = GameScreen.GameFieldSize();
		
		Vector2 screenShift = GameScreen.ScreenShift();
		
		if(GameFieldShift || ScriptSpriteGameRenderer.GameFieldShift)
			screenShift += GameScreen.GameFieldCenter(ScriptSpriteGameRenderer.IgnoreXGameFieldShift, ScriptSpriteGameRenderer.IgnoreYGameFieldShift);
		
		Vector2 progressCenter = Camera.main.ScreenToWorldPoint(new Vector3(xByGameField*gameFieldSize + xByWidth*GameScreen.Width() + xByHeight*GameScreen.Height() + screenShift.x,
																					 yByGameField*gameFieldSize + yByWidth*GameScreen.Width() + yByHeight*GameScreen.Height() + screenShift.y));
		var progressPosition = (Vector2)new Vector3(progressCenter.x, progressCenter.y);
		
		var progressScale = UseSpriteSize && ScriptSpriteGameRenderer.RealSizedTexture && ScriptSpriteGameRenderer._sprite != null ? ScriptSpriteGameRenderer._sprite.CurrentSprite.GetBounds().size : Vector3.zero;
		Vector2 progressSize = Camera.main.ScreenToWorldPoint(new Vector2(progressScale.x*gameFieldSize*ScriptSpriteGameRenderer.SizeMultiplier, progressScale.y*gameFieldSize*ScriptSpriteGameRenderer.SizeMultiplier) +
																	   new Vector2((XSizeByGameField + (UseSpriteSize && !ScriptSpriteGameRenderer.RealSizedTexture ? ScriptSpriteGameRenderer.XSizeByGameField*ScriptSpriteGameRenderer.SizeMultiplier : 0))*gameFieldSize + (XSizeByWidth + (UseSpriteSize && !ScriptSpriteGameRenderer.RealSizedTexture ? ScriptSpriteGameRenderer.XSizeByWidth*ScriptSpriteGameRenderer.SizeMultiplier : 0))*GameScreen.Width() + (XSizeByHeight + (UseSpriteSize && !ScriptSpriteGameRenderer.RealSizedTexture ? ScriptSpriteGameRenderer.XSizeByHeight*ScriptSpriteGameRenderer.SizeMultiplier : 0))*GameScreen.Height(),
                                                                           	   (YSizeByGameField + (UseSpriteSize && !ScriptSpriteGameRenderer.RealSizedTexture ? ScriptSpriteGameRenderer.YSizeByGameField*ScriptSpriteGameRenderer.SizeMultiplier : 0))*gameFieldSize + (YSizeByWidth + (UseSpriteSize && !ScriptSpriteGameRenderer.RealSizedTexture ? ScriptSpriteGameRenderer.YSizeByWidth*ScriptSpriteGameRenderer.SizeMultiplier : 0))*GameScreen.Width() + (YSizeByHeight + (UseSpriteSize && !ScriptSpriteGameRenderer.RealSizedTexture ? ScriptSpriteGameRenderer.YSizeByHeight*ScriptSpriteGameRenderer.SizeMultiplier : 0))*GameScreen.Height())) - Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
		var progressSize2 = new Vector2(progressSize.x, progressSize.y);
		
		float left = progressPosition.x - progressSize2.x * 0.5f;
		float right = progressPosition.x + progressSize2.x * 0.5f;
		float down = progressPosition.y - progressSize2.y * 0.5f;
		float up = progressPosition.y + progressSize2.y * 0.5f;
		
		// For a horizontal bar from x -1 to x 1, a tap at x 0.5 gives 1.5 / 2 = 0.75; a tap at x
		// 1.4 gives 1.2 and is clamped to 1.
		progress = verticalProgressBar ? (tapWorldPosition.y - down)/(up - down) : (tapWorldPosition.x - left)/(right - left);
		
		if(progress < 0)
			progress = 0;
		else if(progress > 1)
			progress = 1;
		
		return progress;
	}
	
	/// <summary>
	/// Sets the highlight flag, restarts the blink and clears the shift when turning off an
	/// unpressed button; hintExists also switches the HintStatic and HintDynamic children.
	/// </summary>
	public void SetHighlightedState(bool state, bool hintExists = false, bool hintOnlyWhenNoUpgrades = false)
	{
		bool wasHighlighted = IsHighlighted;
		IsHighlighted = state;
		
		HightlightingCurrentAnimation = 0;
		
		if(!state && !IsPressed)
			CurrentPressShift = Vector2.zero;
		
		if(hintExists)
		{
			// The hint children are switched only when the highlight actually changes, or always
			// when hintOnlyWhenNoUpgrades is set, which keeps them hidden once any upgrade has
			// been bought.
			if(wasHighlighted != state || hintOnlyWhenNoUpgrades)
			{
				bool hintState = state;
				if(hintOnlyWhenNoUpgrades)
					hintState = state && !Main.PlayerState.AtLeastOneUpgradeBought;
				
				// This may run before Awake has cached the transform, so it is fetched here if
				// needed.
				if(_transform == null)
					_transform = transform;
				
				_transform.Find("HintStatic").gameObject.SetActive(hintState);
				_transform.Find("HintDynamic").gameObject.SetActive(hintState);
			}
		}
	}
	
	/// <summary>
	/// Editor debug aid: shows the button's hit box as a child object built from the
	/// ButtonColliderZone resource.
	/// </summary>
	public void ToggleDisplayColliderZone(bool turnOn)
	{	
		ColliderZoneDisplayed = turnOn;
		
		if(ColliderZoneDisplayed)
		{
			if(ScriptSpriteGameRenderer == null)
				ScriptSpriteGameRenderer = GetComponent<SpriteGameRenderer>();
			
            // The created object is named after the button so the off branch can find and destroy
            // it by name.
            var go = Instantiate(Resources.Load("Debug/ButtonColliderZone")) as GameObject;
			_colliderZoneSpriteScript = go.GetComponent<SpriteGameRenderer>();
			_colliderZoneSpriteScript.ChangeParent(transform);

			// Pushes the marker toward the camera so it draws in front of the button.
			go.transform.localPosition = new Vector3(go.transform.position.x, go.transform.position.y, -1000f);
				
			go.name = transform.name + "ColliderZone";

			UpdateColliderZoneAppearance();
		}
		else
		{
			// Only the marker with this button's name is destroyed; nothing happens if none
			// exists.
			if(transform.Find(transform.name + "ColliderZone") != null)
				DestroyImmediate(transform.Find(transform.name + "ColliderZone").gameObject);
		}
	}
	
	public void ToggleDisplayAllowedZone(bool turnOn)
	{
		AllowedZoneDisplayed = turnOn;
		
		if(AllowedZoneDisplayed)
		{
			if(ScriptSpriteGameRenderer == null)
				ScriptSpriteGameRenderer = GetComponent<SpriteGameRenderer>();

            // The allowed-zone marker is a prefab whose Rectangle child receives the zone values.
            var go = Instantiate(Resources.Load("Debug/ButtonAllowedZone")) as GameObject;
			_allowedZoneSpriteScript = go.transform.Find("Rectangle").GetComponent<SpriteGameRenderer>();
			go.transform.parent = transform;
            go.transform.localPosition = new Vector3(go.transform.position.x, go.transform.position.y, -1000);
				
			go.name = transform.name + "AllowedZone";

			UpdateAllowedZoneAppearance();
		}
		else
		{
			if(transform.Find(transform.name + "AllowedZone") != null)
				DestroyImmediate(transform.Find(transform.name + "AllowedZone").gameObject);
		}
	}
	
	/// <summary>
	/// Copies the hit box values onto the marker so it matches CheckForCollision; sizes add the
	/// sprite's size fields when UseSpriteSize is set, and offsets subtract the sprite's own
	/// offsets when UseSpritePosition is off.
	/// </summary>
	public void UpdateColliderZoneAppearance()
	{
		if(ColliderZoneDisplayed && _colliderZoneSpriteScript != null)
		{
			_colliderZoneSpriteScript.GameFieldShift = GameFieldShift || ScriptSpriteGameRenderer.GameFieldShift;
			_colliderZoneSpriteScript.IgnoreXGameFieldShift = ScriptSpriteGameRenderer.IgnoreXGameFieldShift;
			_colliderZoneSpriteScript.IgnoreYGameFieldShift = ScriptSpriteGameRenderer.IgnoreYGameFieldShift;
			_colliderZoneSpriteScript.XByGameField = XByGameField - (UseSpritePosition ? 0 : ScriptSpriteGameRenderer.XByGameField);
			_colliderZoneSpriteScript.YByGameField = YByGameField - (UseSpritePosition ? 0 : ScriptSpriteGameRenderer.YByGameField);
			_colliderZoneSpriteScript.XSizeByGameField = XSizeByGameField + (UseSpriteSize ? ScriptSpriteGameRenderer.XSizeByGameField : 0);
			_colliderZoneSpriteScript.YSizeByGameField = YSizeByGameField + (UseSpriteSize ? ScriptSpriteGameRenderer.YSizeByGameField : 0);
			_colliderZoneSpriteScript.XByWidth = XByWidth - (UseSpritePosition ? 0 : ScriptSpriteGameRenderer.XByWidth);
			_colliderZoneSpriteScript.XByHeight = XByHeight - (UseSpritePosition ? 0 : ScriptSpriteGameRenderer.XByHeight);
			_colliderZoneSpriteScript.YByWidth = YByWidth - (UseSpritePosition ? 0 : ScriptSpriteGameRenderer.YByWidth);
			_colliderZoneSpriteScript.YByHeight = YByHeight - (UseSpritePosition ? 0 : ScriptSpriteGameRenderer.YByHeight);
			_colliderZoneSpriteScript.XSizeByWidth = XSizeByWidth + (UseSpriteSize ? ScriptSpriteGameRenderer.XSizeByWidth : 0);
			_colliderZoneSpriteScript.XSizeByHeight = XSizeByHeight + (UseSpriteSize ? ScriptSpriteGameRenderer.XSizeByHeight : 0);
			_colliderZoneSpriteScript.YSizeByWidth = YSizeByWidth + (UseSpriteSize ? ScriptSpriteGameRenderer.YSizeByWidth : 0);
			_colliderZoneSpriteScript.YSizeByHeight = YSizeByHeight + (UseSpriteSize ? ScriptSpriteGameRenderer.YSizeByHeight : 0);
		}
	}
	
	/// <summary>
	/// Copies the allowed zone values straight onto the marker rectangle with no sprite terms.
	/// </summary>
	public void UpdateAllowedZoneAppearance()
	{
		if(AllowedZoneDisplayed && _allowedZoneSpriteScript != null)
		{
			_allowedZoneSpriteScript.GameFieldShift = AllowedZoneGameFieldShift;
			_allowedZoneSpriteScript.IgnoreXGameFieldShift = AllowedZoneIgnoreXGameFieldShift;
			_allowedZoneSpriteScript.IgnoreYGameFieldShift = AllowedZoneIgnoreYGameFieldShift;
			_allowedZoneSpriteScript.XByGameField = AllowedZoneXByGameField;
			_allowedZoneSpriteScript.YByGameField = AllowedZoneYByGameField;
			_allowedZoneSpriteScript.XSizeByGameField = AllowedZoneXSizeByGameField;
			_allowedZoneSpriteScript.YSizeByGameField = AllowedZoneYSizeByGameField;
			_allowedZoneSpriteScript.XByWidth = AllowedZoneXByWidth;
			_allowedZoneSpriteScript.XByHeight = AllowedZoneXByHeight;
			_allowedZoneSpriteScript.YByWidth = AllowedZoneYByWidth;
			_allowedZoneSpriteScript.YByHeight = AllowedZoneYByHeight;
			_allowedZoneSpriteScript.XSizeByWidth = AllowedZoneXSizeByWidth;
			_allowedZoneSpriteScript.XSizeByHeight = AllowedZoneXSizeByHeight;
			_allowedZoneSpriteScript.YSizeByWidth = AllowedZoneYSizeByWidth;
			_allowedZoneSpriteScript.YSizeByHeight = AllowedZoneYSizeByHeight;
		}
	}
	#endregion

	#region Editor methods
	/// <summary>
	/// Runs when values change in the inspector, so displayed markers follow edits; outside the
	/// editor it does nothing.
	/// </summary>
	public void OnValidate()
	{
		if(Platform.InEditor())
		{
			UpdateColliderZoneAppearance();
			UpdateAllowedZoneAppearance();
		}
	}
	#endregion
}
}
