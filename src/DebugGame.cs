/*
 * Provides developer tooling for the game. It holds compile-time and runtime debug switches, an
 * in-game debug console built from a prefab with one button per ConsoleButtonType value, and
 * helpers that rewrite Main.PlayerState (levels, upgrades, skins, achievements, gold, purchases)
 * and usually save it. CreateDebugConsole builds the console and replays any messages logged
 * before it existed. A button press reaches ConsoleButtonDoAction, which mostly delegates to the
 * helpers below it. Log, LogWarning and LogError write to Unity's log and prepend to the console
 * text, buffering while no console exists. DebugUpdate optionally captures a screenshot and then
 * calls OnUpdate, which rewrites the RealTimeText overlay from whichever stat displays are
 * switched on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using UnityEngine.Purchasing;



namespace Assets.Scripts {
	public class DebugGame:MonoBehaviour {

		// 1-Debug settings –––
		public const bool HideStatusBars                          = false;
		public const bool EndlessCharacters                       = false;
		public const bool HighTreasureChance                      = false;
		public const bool EndlessHearts                           = false;
		public const bool ObjectivesCompleteButtons               = false;
		public const bool RecordGameLoadingTime                   = false;
		public const bool ConsiderPlatformAsEditor                = false;

		public const bool IsDemoVersion                           = false;

		public const bool UseCustomColorPalette                   = false;
		public const bool ShowSentAnalytics                       = false;
		public const bool UseDebugConsole                         = false;

		public const bool InternetAlwaysNotExists                 = false;
		public const bool InternetAlwaysExists                    = false;

		public const bool AdsAlwaysEnabled                        = false; // Ads can be not ready
		public const bool AdsAlwaysDisabled                       = false;
		public const bool AdsAlwaysNoFill                         = false;
		public const bool AdsDebugModeEnabled                     = false;

		public const bool DontInitializeIapPurchases              = false; // No IAPs
		public const bool SendTestAnalyticsDataForIntegration     = false;
		public const bool DontSupportNotifications                = false;

		// 2-Debug screen texts –––
		public const string MessageKeyNotAvailableInDemo          = "#not_available_in_demo";
		public const string MessageKeyNotAvailableInWebVersion    = "#not_available_in_web_version";

		// 3-Other debug settings –––
		public const string ScreenshotsDirectory                  = @"D://_Cytemexs/Cytemex_5_Developing/Unity3D/SUSHI_RIDE/Screenshots";
		/// <summary>
		/// Starts as null and is not assigned anywhere in this class.
		/// </summary>
		public static DateTime[] LoadingTimestamps                = null;

		// 4-Weak debug settings –––
		public static bool HideIndicators                         = false;
		public static bool ShowSystemCursor                       = false;
		public static bool HideCursor                             = false;
		public static bool DisableAutoSpawningTreasuries          = false;
		public static bool UseCustomScreenSafeArea                = false;
		public static bool VeryShortSpecialOffers                 = false;
		public static bool RecordSaveAndLoadingTime               = false;

		// 5-Always disable in release –––
		public static bool ShowLevelStats                         = false;
		public static bool AdsShowStatusEnabled                   = false;
		public static bool ShowAvailableIaps                      = false;
		public static bool DontEncryptPlayerProgress              = false;
		public static bool ShowTestNotifications                  = false;

		public static bool ContinuousScreenshoting                = false;
		/// <summary>
		/// Counts captured frames for the screenshot file names. DebugUpdate increments it once per
		/// call while ContinuousScreenshoting is on, and StartVideoScreenshoting resets it to 0.
		/// </summary>
		public static long ContinuousScreenshotingFrameNumber     = 0;
		/// <summary>
		/// Random five-letter tag set by StartVideoScreenshoting, so that file names from separate
		/// capture runs differ.
		/// </summary>
		public static string ContinuousScreenshotingKeyword       = string.Empty;

		public const int DemoMaxCommonUpgradeLevel                = 1;
		public const int DemoMaxEarlyUpgradeLevel                 = 2;
		public const int DemoMaxWorldNumber                       = 1;
		public const Upgrades.UpgradeType DemoFullAvailableUpgrade       = Upgrades.UpgradeType.SnakeLength;
		public const Upgrades.UpgradeType DemoFullAvailableEarlyUpgrade  = Upgrades.UpgradeType.StartHearts;
		private const float DemoMessageMinScale                   = 0.05f;
		private const float DemoMessageMaxScale                   = 1f;
		private const float DemoMessageAnimationSpeed             = 0.5f;

		/// <summary>
		/// Holds messages logged while Main.DebugConsole is null. CreateDebugConsole writes them
		/// into the console log and then swaps in a fresh empty list.
		/// </summary>
		public static List<string> BufferedConsoleMessages        = new List<string>();

		/// <summary>
		/// Overlay text used by ShowText. While it is null, every ShowText call does nothing.
		/// </summary>
		public static TextMesh RealTimeText;
		public static Color ClipboardColor                        = new Color(1f, 1f, 1f);

		private static float DemoMessageCurrentAnimation          = 0f;
		/// <summary>
		/// Three scale keyframes: the minimum of 0.05, then 0.9, then the maximum of 1.
		/// </summary>
		private static float[] DemoMessageAnimationSteps          = new float[] { DemoMessageMinScale, 0.9f, DemoMessageMaxScale };

		/// <summary>
		/// Evaluated once, when the class is initialised, from the screen size at that moment. With
		/// y = 114 and height = Screen.height - 228, the same 114-unit band is cut from the top and
		/// the bottom. On a 2000-high screen this gives a rect from 114 to 1886.
		/// </summary>
		public static Rect CustomScreenSafeArea = new Rect(0f, 114f, Screen.width, Screen.height - 228);



	//  METHODS  ///////////////////////////////////////////////////////////////////////////////////////
		public static void OnUpdate() {

			// Update showing video ad status
			if (AdsShowStatusEnabled) ShowText("Video ad status: " +
				(Advertisement.IsReady("rewardedVideo") ? "Ready [" : "Not ready [") +
				Advertisement.GetPlacementState("rewardedVideo") + "]" +
				string.Empty);
			
			// Each display below calls ShowText, which replaces the whole overlay text. When
			// several are enabled, the later one wins: the IAP list overrides level stats, and
			// level stats override ad status.
			if (ShowLevelStats) {
				if (Gameplay.CurrentGameState==Gameplay.GameState.Game) {
					// Lists at most the first four monster colours; any further colours are
					// counted in the length but not named.
					ShowText(Level.Features.AvailableMonsterColors.Length + " colors: " +
						(Level.Features.AvailableMonsterColors.Length > 0 ? Level.Features.AvailableMonsterColors[0].ToString() : "-") +
						(Level.Features.AvailableMonsterColors.Length > 1 ? ", " + Level.Features.AvailableMonsterColors[1] : string.Empty) +
						(Level.Features.AvailableMonsterColors.Length > 2 ? ", " + Level.Features.AvailableMonsterColors[2] : string.Empty) +
						(Level.Features.AvailableMonsterColors.Length > 3 ? ", " + Level.Features.AvailableMonsterColors[3] : string.Empty) +
						"\nNumber of monsters: " + Level.Features.MinMonstersNumber + "-" + Level.Features.MaxMonstersNumber +
						"\nFood for satisfaction: " + Level.Features.FoodNumberForSatisfaction +
						"\nGame speed: " + Level.Features.GameSpeed +
						"\nMax patience: " + Level.Features.MaxPatience +
						"\nSatisfaction decrease speed: " + Level.Features.SatisfactionDecreaseSpeed +
						"\nSpawn cooldown: " + (int)LevelGeneration.SpawnCooldown + " (mod. " + Level.Features.SpawnCooldown + ")"
					);
				}else {
					// Outside gameplay the level-stats overlay is blanked rather than left showing
					// stale values.
					ShowText(string.Empty);
				}
			}

			if (ShowAvailableIaps) {
				// Nothing is shown until the store controller exists, so the overlay stays empty
				// before IAP initialisation finishes.
				if (IapPurchaser.StoreController != null) {
					string message = "Iaps available:\n";
					foreach (Product product in IapPurchaser.StoreController.products.all) {
						message += "- " + product.definition.id + ", " + product.metadata.localizedPriceString +
							(product.hasReceipt ? " (owned)" : string.Empty) + "\n";
					}
					
					ShowText(message);
				}
			}
		}

		public static void ConsoleButtonDoAction(ConsoleButtonType buttonType) {
			// Each button created in CreateDebugConsole is named after one enum value, and its
			// press arrives here. A new ConsoleButtonType value therefore needs a case in this
			// switch, or its button does nothing.
			switch (buttonType) {
				case ConsoleButtonType.StartTutorial:
					// The console is closed before the tutorial starts, so the pause and the GUI
					// layer it added are undone first.
					ChangeDebugConsoleState(false);
					Gameplay.StartGuiAnimation(Gameplay.GuiAnimationType.None);
					StartTutorial();
					break;
				case ConsoleButtonType.SaveProgress:
					PlayerState.Save("save from console", true);
					break;
				case ConsoleButtonType.LoadProgress:
					PlayerState.Load("load from console");
					break;
				case ConsoleButtonType.ResetSoft:
					ChangeDebugConsoleState(false);
					PlayerState.ResetProgressSoft();
					break;
				case ConsoleButtonType.ResetHard:
					ChangeDebugConsoleState(false);
					PlayerState.ResetProgressHard();
					break;
				case ConsoleButtonType.ResetHardQuite:
					ResetProgressQuite();
					break;
				case ConsoleButtonType.ResetAskToRateGameTimes:
					ResetAskToRateGameTimes();
					break;
				case ConsoleButtonType.ResetSpecialOfferCooldown:
					Main.PlayerState.SpecialOfferSpawnCooldownEndDate = 0;
					PlayerState.Save("reset special offer cooldown", false);
					break;
				case ConsoleButtonType.ResetUpgradesPackCooldown:
					// Only the first entry of the cooldown list is cleared; the other special
					// offers keep their cooldowns.
					Main.PlayerState.SpecialOffersCooldownEndDate[0] = 0;
					PlayerState.Save("reset upgrades pack cooldown", false);
					break;
				case ConsoleButtonType.ActivateAllSpecialOffers:
					// Activates every special offer type by its enum index. The bank is refreshed
					// afterwards, and the highlight is shown only if at least one offer ended up
					// in the new list.
					for (int i = 0; i<EnumMethods.CountEnum<SpecialOffers.SpecialOfferType>(); i++) {
						SpecialOffers.ActivateSpecialOffer((SpecialOffers.SpecialOfferType)i, true);
					}
					GameGui.RefreshBank();
					if (Main.PlayerState.AvailableNewSpecialOffers.Count>0)
						Bank.HighlightSpecialOffer();
					PlayerState.Save("activate all special offers", false);
					break;
				case ConsoleButtonType.SpawnSpecialOffer:
					// The queue is emptied first so the gold special offer is the very next
					// pregenerated item, not one queued behind others.
					FoodSnakeScript.PregeneratedItems.Clear();
					FoodSnakeScript.PregeneratedItems.Enqueue(new PregeneratedItem(Item.ItemClasses.Treasure,
						Item.ItemSubclasses.GoldSpecialOffer, MonsterColors.Colors.Universal));
					break;
				case ConsoleButtonType.TestLevelProgress:
					SetTestProgress();
					break;
				case ConsoleButtonType.RandomLevelProgress:
					SetRandomProgress();
					break;
				case ConsoleButtonType.UnlockAllLevels:
					// Only the first nine levels of each world get gems {1, 1, 0}. Levels beyond
					// index 8 keep their current state.
					for (int w = 0; w<Balance.NumberOfWorlds; w++) {
						for (int l = 0; l<9; l++) {
							Main.PlayerState.Worlds[w].Levels[l].Gems =
								new int[] { 1, 1, 0 };
						}
					}
					MainMenu.UpdateLevelMap();
					PlayerState.Save("set random progress", true);
					break;
				case ConsoleButtonType.UnlockAllUpgrades:
					// Both lists are rebuilt in UpgradeType enum order, so list index i is the
					// upgrade with value i, and both current and max progress equal the maximum.
					Main.PlayerState.UpgradesMaxProgress = new List<int>();
					Main.PlayerState.UpgradesCurrentProgress = new List<int>();
					for (int i = 0; i<EnumMethods.CountEnum<Upgrades.UpgradeType>(); i++) {
						Main.PlayerState.UpgradesMaxProgress.Add(Upgrades.MaxProgress((Upgrades.UpgradeType)i));
						Main.PlayerState.UpgradesCurrentProgress.Add(Upgrades.MaxProgress((Upgrades.UpgradeType)i));
					}
					GameGui.RefreshAllUpgradeBars();
					PlayerState.Save("reset upgrades", true);
					break;
				case ConsoleButtonType.ResetLevels:
					ResetLevels();
					break;
				case ConsoleButtonType.ResetUpgrades:
					ResetUpgrades();
					break;
				case ConsoleButtonType.ResetSkins:
					ResetSkins();
					break;
				case ConsoleButtonType.ResetBank:
					ResetBank();
					break;
				case ConsoleButtonType.LevelDefeat:
					ChangeDebugConsoleState(false);
					Gameplay.StartGuiAnimation(Gameplay.GuiAnimationType.None);
					LoseAllHearts();
					break;
				case ConsoleButtonType.LevelVictory:
					ChangeDebugConsoleState(false);
					Gameplay.StartGuiAnimation(Gameplay.GuiAnimationType.None);
					AddLotsOfCoins();
					break;
				case ConsoleButtonType.UnlockNextLevel:
					UnlockNextLevel();
					break;
				case ConsoleButtonType.AddGold:
					AddGold();
					break;
				case ConsoleButtonType.DecreaseGold:
					DecreaseGold();
					break;
				case ConsoleButtonType.AddGoldSushi1:
					GameResources.ChangeTreasures(1);
					break;
				case ConsoleButtonType.AddGoldSushi10:
					GameResources.ChangeTreasures(10);
					break;
				case ConsoleButtonType.AddGoldSushi100:
					GameResources.ChangeTreasures(100);
					break;
				case ConsoleButtonType.AddGoldSushi10000:
					GameResources.ChangeTreasures(10000);
					break;
				case ConsoleButtonType.ResetAchievements:
					ResetAchievements();
					break;
				case ConsoleButtonType.CompleteAchievements:
					CompleteAchievements();
					break;
				case ConsoleButtonType.RandomAchievementProgress:
					RandomAchievementsProgress();
					break;
				case ConsoleButtonType.AddAchievementProgress1:
					AddAchievementsProgress(1);
					break;
				case ConsoleButtonType.AddAchievementProgress10:
					AddAchievementsProgress(10);
					break;
				case ConsoleButtonType.AddAchievementProgress100:
					AddAchievementsProgress(100);
					break;
				case ConsoleButtonType.ShowAd:
					Ads.ShowVideoAd(Ads.AdRewardTypes.None, 0);
					break;
				case ConsoleButtonType.AddFreeRevive:
					GameResources.ChangeFreeRevives(1, true, true);
					break;
				case ConsoleButtonType.ToggleShowLevelStats:
					ShowLevelStats = !ShowLevelStats;
					ShowText(string.Empty);
					break;
				case ConsoleButtonType.AskToRateGame:
					ChangeDebugConsoleState(false);
					MainMenu.AskPlayerToRateGame();
					break;
				case ConsoleButtonType.AskToRateGameNextLocale:
					// Steps to the next locale and wraps around. With 5 locales, index 4 plus 1 is
					// 5, which exceeds 4, so it returns to 0.
					int localeCode = (int)Main.PlayerState.Locale+1;
					if (localeCode>EnumMethods.CountEnum<Localization.Locales>()-1)
						localeCode = 0;
					Main.PlayerState.Locale = (Localization.Locales)localeCode;
					ChangeDebugConsoleState(false);
					MainMenu.AskPlayerToRateGame();
					break;
				case ConsoleButtonType.ShowAllNotifications:
					break;
				case ConsoleButtonType.ToggleTestNotifications:
					ShowTestNotifications = !ShowTestNotifications;
					// Permission is requested only when switching on. Switching off just saves
					// with a different message.
					if (ShowTestNotifications) {
						Notifications.AskForLocalNotificationPermission();
					}
					PlayerState.Save("Test notifications "+
						(ShowTestNotifications?"enabled (will appear in ~5 sec)":"disabled"), true);
					break;
				case ConsoleButtonType.ToggleAdStatus:
					AdsShowStatusEnabled = !AdsShowStatusEnabled;
					if (!AdsShowStatusEnabled)
						ShowText(string.Empty);
					break;
				case ConsoleButtonType.ToggleAvailableIaps:
					ShowAvailableIaps = !ShowAvailableIaps;
					if (!ShowAvailableIaps)
						ShowText(string.Empty);
					break;
				case ConsoleButtonType.ToggleSaveEncryption:
					DontEncryptPlayerProgress = !DontEncryptPlayerProgress;
					Log("PlayerPrefs encryption "+(DontEncryptPlayerProgress?"disabled":"enabled"));
					break;
				case ConsoleButtonType.ToggleSaveLoadTime:
					RecordSaveAndLoadingTime = !RecordSaveAndLoadingTime;
					Log("Save and load time recording "+(RecordSaveAndLoadingTime?"enabled":"disabled"));
					break;
				case ConsoleButtonType.ToggleCustomSafeArea:
					ToggleCustomSafeArea();
					break;
				case ConsoleButtonType.UnlockNotificationGift:
					Notifications.UnlockNotificationGift();
					break;
				case ConsoleButtonType.RestartLevel:
					ChangeDebugConsoleState(false);
					RestartLevel();
					break;
				case ConsoleButtonType.ResetCurrentPartOfProgress:
					ChangeDebugConsoleState(false);
					ResetCurrentPartOfProgress();
					break;
				case ConsoleButtonType.TestLogMessage:
					Log("Lorem Ipsum is simply dummy text of the printing and typesetting industry. " +
						"Lorem Ipsum has been the industry's standard dummy text ever since the 1500s," +
						" when an unknown printer took a galley of type and scrambled it to make a type" +
						" specimen book.");
					break;
				case ConsoleButtonType.TestLogWarning:
					LogWarning("Lorem Ipsum is simply dummy text of the printing and typesetting industry. " +
						"Lorem Ipsum has been the industry's standard dummy text ever since the 1500s," +
						" when an unknown printer took a galley of type and scrambled it to make a type" +
						" specimen book.");
					break;
				case ConsoleButtonType.TestLogError:
					LogError("Lorem Ipsum is simply dummy text of the printing and typesetting industry. " +
						"Lorem Ipsum has been the industry's standard dummy text ever since the 1500s," +
						" when an unknown printer took a galley of type and scrambled it to make a type" +
						" specimen book.");
					break;
				case ConsoleButtonType.ShowPlayerState:
					// Turns the JSON dump into readable lines. Brackets and quotes are stripped,
					// commas become line breaks, each three-value Gems array is collapsed into a
					// filled/empty diamond pattern, and "Worlds" and "Levels" keys become shorter
					// labels. The Gems replacements depend on the exact layout the earlier
					// replacements produce, so changing their order changes the result.
					string json = JsonUtility.ToJson(Main.PlayerState);
					string parsedPlayerState = "SAVED PROGRESS:\n\n" + json
						.Replace(":[",":\n")
						.Replace(":",": ")
						.Replace(',','\n')
						.Replace("{",string.Empty)
						.Replace("}","\n")
						.Replace("\"",string.Empty)
						.Replace("]",string.Empty)
						.Replace("\nGems: \n0\n0\n0\n"," ○○○ ")
						.Replace("\nGems: \n1\n0\n0\n"," ♦○○ ")
						.Replace("\nGems: \n1\n1\n0\n"," ♦♦○ ")
						.Replace("\nGems: \n1\n1\n1\n"," ♦♦♦ ")
						.Replace("\nGems: \n0\n1\n0\n"," ○♦○ ")
						.Replace("\nGems: \n0\n1\n1\n"," ○♦♦ ")
						.Replace("\nGems: \n0\n0\n1\n"," ○○♦ ")
						.Replace("\nGems: \n1\n0\n1\n"," ♦○♦ ")
						.Replace("\nLevels: ","-")
						.Replace("Worlds: ","Levels: \n")
						+ "\n\n";
					// Joins each line that is only a number onto the line before it. For example
					// "Gold: \n5\nX" becomes "Gold: 5, X", and a list "A: \n1\n2\n" becomes "A: 1,
					// 2, ".
					parsedPlayerState = Regex.Replace(parsedPlayerState, "\\n(-?[\\d,.]+)", "$1, ");
					Log(parsedPlayerState);
					
					// Switches the console to its log view so the dump just written is visible
					// straight away.
					SwitchDebugConsoleMode(Main.DebugConsole.transform.
						Find("Window/SwitchModeButton").GetComponent<GameButton>(), true);
					break;
				case ConsoleButtonType.StartScenarioForTrailer:
					StartScenarioForTrailer();
					break;
				case ConsoleButtonType.ShowApplicationInfo:
					Log("—————————————————————————————————————\n" +
						$"\"{Application.productName}\" application info:\n\n" +
						$"Build version — v{Application.version}\n" +
						$"Unity version — {Application.unityVersion}\n" +
						$"System language — {Application.systemLanguage}\n" +
						"—————————————————————————————————————");
					break;
			}
		}

		public static void CreateDebugConsole() {
			// Main.DebugConsole is assigned first. Because of that, the replay below goes into the
			// log rather than back into BufferedConsoleMessages, which would modify the list
			// during the foreach and throw.
			Main.DebugConsole = (Instantiate(Resources.Load("Debug/DebugConsole")) as GameObject);
			Main.DebugConsoleLogText = Main.DebugConsole.transform.Find("Window/Log/Text").GetComponent<TextMesh>();
			Transform buttonsList = Main.DebugConsole.transform.Find("Window/ButtonsList");

			// One button per enum value, cast from 0 upwards. This relies on ConsoleButtonType
			// having contiguous values from 0, which the declaration gives by default.
			for (int i = 0; i<EnumMethods.CountEnum<ConsoleButtonType>(); i++) {
				string name = ((ConsoleButtonType)i).ToString();
				GameObject button = Instantiate(Resources.Load("Debug/DebugConsoleButton")) as GameObject;
				SpriteGameRenderer spriteGameRenderer = button.GetComponent<SpriteGameRenderer>();
				spriteGameRenderer.ChangeParent(buttonsList);
				// Buttons stack downward in enum order. Button i sits at -i times the interval, so
				// with an interval of 0.5 the fourth button is at -1.5.
				spriteGameRenderer.YByGameField = -GameGui.DebugConsoleButtonsHeightInterval*i;
				button.transform.Find("Text").GetComponent<TextMesh>().text = ToLowercaseNamingConvention(name);
				button.name = name;
			}

			// Scroll limits are computed only after the whole list exists, because they depend on
			// how many buttons were added.
			GameGui.DebugConsoleButtonsListChangeScrollLimits();

			// The buffered lines are passed with onlyConsole set, so they reach the console text
			// without being written to Unity's log a second time.
			foreach(string line in BufferedConsoleMessages) {
				Log(line, true);
			}
			BufferedConsoleMessages = new List<string>();
		}

		// Convert "DebugCoins" to "debug coins"
		public static string ToLowercaseNamingConvention(string name) {
			// Inserts a space at three kinds of boundary: inside an uppercase run before a capital
			// followed by a lowercase letter, before any capital not preceded by one, and between
			// a letter and a non-letter. For example, "AddGoldSushi10" becomes "Add Gold Sushi
			// 10", which is lowercased to "add gold sushi 10".
			const string pattern = @"
                (?<=[A-Z])(?=[A-Z][a-z]) |
                 (?<=[^A-Z])(?=[A-Z]) |
                 (?<=[A-Za-z])(?=[^A-Za-z])";
			var regex = new Regex(pattern, RegexOptions.IgnorePatternWhitespace);
			return regex.Replace(name, " ").ToLower();
		}

		/// <summary>
		/// Calls must alternate between true and false. Each call shifts CurrentGuiLayer by the
		/// same amount up or down, so two opens in a row leave the layer raised.
		/// </summary>
		public static void ChangeDebugConsoleState(bool showConsole) {
			// The game is paused or unpaused only during gameplay; in menus, opening the console
			// leaves GamePaused untouched.
			if (Gameplay.CurrentGameState == Gameplay.GameState.Game) {
				Gameplay.GamePaused = showConsole;
			}
			GameGui.CurrentGuiLayer += showConsole ? GameGui.AddGuiLayerForDebugConsole : (-GameGui.AddGuiLayerForDebugConsole);
			Main.DebugConsole.transform.Find("Window").gameObject.SetActive(showConsole);
			Main.DebugConsole.transform.Find("OpenButton").gameObject.SetActive(!showConsole);
		}

		public static void SwitchDebugConsoleMode(GameButton button, bool logMode) {
			// The button is set to do the opposite of the mode being entered, so the next press
			// switches back.
			button.ActionOnButtonRelease = logMode ? GameButton.ButtonActions.DebugSwitchModeToButtons : GameButton.ButtonActions.DebugSwitchModeToLog;
			Main.DebugConsole.transform.Find("Window/ButtonsList").gameObject.SetActive(!logMode);
			Main.DebugConsole.transform.Find("Window/Log").gameObject.SetActive(logMode);
			Main.DebugConsole.transform.Find("Window/SwitchModeButton/Text").GetComponent<TextMesh>().text = logMode ? "Buttons" : "Log";
			Main.DebugConsole.transform.Find("Window/SwitchModeButton/Text").GetComponent<TextMesh>().characterSize = logMode ? 0.0022f : 0.004f;
			if (logMode) {
				// Entering log mode scrolls to the top and stops inertial scrolling. Newest
				// messages are prepended, so they are shown first.
				Main.DebugConsole.transform.Find("Window/Log").GetComponent<Scroller>().CurrentScrollPosition = new Vector2(0, 0);
				Main.DebugConsole.transform.Find("Window/Log").GetComponent<Scroller>().CurrentFreeScrollingSpeed = new Vector2(0, 0);
			}
		}

		/// <summary>
		/// Has an effect only during gameplay. It first sets coins to a random value still below
		/// the level's completion requirement, then removes all hearts.
		/// </summary>
		public static void LoseAllHearts() {
			if (Gameplay.CurrentGameState == Gameplay.GameState.Game) {
				// Unity's integer Random.Range excludes the upper bound. With a requirement of 50
				// and 20 coins held, between 0 and 29 coins are added, leaving 20 to 49.
				GameResources.ChangeCoins(UnityEngine.Random.Range(0, Level.Features.ObjectiveRequirements[(int)LevelFeatures.Objective.CompleteLevel]-GameResources.Coins));
				GameResources.ChangeHearts(-GameResources.Hearts);
			}
		}

		public static void ToggleCustomSafeArea() {
			UseCustomScreenSafeArea = !UseCustomScreenSafeArea;
		}

		public static void AddLotsOfCoins() {
			if (Gameplay.CurrentGameState == Gameplay.GameState.Game) {
				// Adds exactly the missing amount. With a requirement of 50 and 20 coins held, 30
				// are added, so coins land on the requirement.
				GameResources.ChangeCoins(Level.Features.ObjectiveRequirements[(int)LevelFeatures.Objective.CompleteLevel]-GameResources.Coins);
			}
		}

		public static void ResetAskToRateGameTimes() {
			Main.PlayerState.AskedPlayerToRateGameTimes = 0;
			Main.PlayerState.DontAskToRateInStore = false;
			Main.PlayerState.RatedInStore = false;
			PlayerState.Save("reset ask to rate game times", false);
		}

		public static void UnlockNextLevel() {
			int currentWorld = 0;
			// Picks the first world whose ninth level (index 8) has no gems. If the last world
			// still has gems there, the result is set to -1, meaning every world is finished. A
			// last world with an empty ninth level breaks out first and keeps its index.
			for (int i = 0; i<Main.PlayerState.Worlds.Count; i++) {
				currentWorld = i;
				if (Main.PlayerState.Worlds[i].Levels[8].GemsSummary()==0) {
					break;
				}
				if (i==Main.PlayerState.Worlds.Count-1) {
					currentWorld = -1;
				}
			}
			if (currentWorld!=-1) {
				Main.PlayerState.CurrentWorld = currentWorld;
				int currentLevel = 0;
				// Picks the first level with no gems. If every level has gems, the loop ends on
				// the last index and that level is overwritten.
				for (int i = 0; i<Main.PlayerState.Worlds[currentWorld].Levels.Length; i++) {
					currentLevel = i;
					if (Main.PlayerState.Worlds[currentWorld].Levels[i].GemsSummary()==0) {
						break;
					}
				}

				// Two gems are granted below, so achievement gem progress is raised by the same
				// count.
				Achievements.AddGemsProgress(2);
				Main.PlayerState.Worlds[currentWorld].Levels[currentLevel].Gems[0] = 1;
				Main.PlayerState.Worlds[currentWorld].Levels[currentLevel].Gems[1] = 1;
				MainMenu.UpdateLevelMap();
				PlayerState.Save("unlocked next level", true);
			} else {
				LogWarning("All levels unlocked!");
			}
		}

		/// <summary>
		/// Resets whatever the current main-menu tab is about. Outside the main menu, and on the
		/// Settings tab, the whole progress is reset quietly.
		/// </summary>
		public static void ResetCurrentPartOfProgress() {
			if (Gameplay.CurrentGameState == Gameplay.GameState.MainMenu) {
				if (MainMenu.CurrentTab == MainMenu.Tabs.Upgrades) {
					ResetAchievements();
					ResetUpgrades();
				} else if (MainMenu.CurrentTab == MainMenu.Tabs.Levels) {
					// Repeated presses on the Levels tab alternate: if the first level has gems
					// the levels are wiped, otherwise random progress is generated.
					if (Main.PlayerState.Worlds[0].Levels[0].GemsSummary()>0)
						ResetLevels();
					else
						SetRandomProgress();
					ResetAskToRateGameTimes();
				} else if (MainMenu.CurrentTab == MainMenu.Tabs.Skins) {
					ResetAchievements();
					ResetSkins();
				} else if (MainMenu.CurrentTab == MainMenu.Tabs.Bank) {
					ResetBank();
				} else if (MainMenu.CurrentTab == MainMenu.Tabs.Settings) {
					ResetProgressQuite();
				}
			} else {
				ResetProgressQuite();
			}
		}

		/// <summary>
		/// Resets the player state, then mutes music and sets both volumes to 0.25 before applying
		/// them to the audio. The volumes are applied before saving so the saved and live values
		/// match.
		/// </summary>
		public static void ResetProgressQuite() {
			PlayerState.Reset();
			Main.PlayerState.MusicEnabled = false;
			Main.PlayerState.MusicVolume = 0.25f;
			Main.PlayerState.SoundsVolume = 0.25f;
			Sounds.ChangeVolume();
			Music.ChangeVolume();
			PlayerState.Save("reset progress quite", true);
			if (Gameplay.CurrentGameState == Gameplay.GameState.MainMenu) {
				MainMenu.ShowMainMenu(Gameplay.GuiAnimationType.None, MainMenu.CurrentTab, false);
			}
		}

		public static void ResetBank() {
			ClearPurchasesHistoryAndDates();
			ResetGold();
		}

		public static void ResetUpgrades() {
			Main.PlayerState.UpgradesMaxProgress = new List<int>();
			for (int i = 0; i<EnumMethods.CountEnum<Upgrades.UpgradeType>(); i++) {
				Main.PlayerState.UpgradesMaxProgress.Add(0);
			}
			Main.PlayerState.UpgradesCurrentProgress = new List<int>();
			for (int i = 0; i<EnumMethods.CountEnum<Upgrades.UpgradeType>(); i++) {
				Main.PlayerState.UpgradesCurrentProgress.Add(0);
			}
			GameGui.RefreshAllUpgradeBars();
			PlayerState.Save("reset upgrades", true);
		}

		/// <summary>
		/// Rebuilds the world list with fresh WorldOfLevels instances, one per world in
		/// Balance.NumberOfWorlds. Saving happens before the level map is refreshed.
		/// </summary>
		public static void ResetLevels() {
			Main.PlayerState.CurrentWorld = 0;
			Main.PlayerState.Worlds = new List<WorldOfLevels>();
			for (int i = 0; i<Balance.NumberOfWorlds; i++) {
				Main.PlayerState.Worlds.Add(new WorldOfLevels());
			}
			PlayerState.Save("reset levels", true);
			MainMenu.UpdateLevelMap();
		}

		public static void ResetSkins() {
			Main.PlayerState.CurrentPalette = ColorPalettes.PaletteTypes.StandardPurple;
			GameGui.CurrentPalette = Main.PlayerState.CurrentPalette;
			Main.PlayerState.PalettesUnlocked = new List<int>();
			for (int i = 0; i<EnumMethods.CountEnum<ColorPalettes.PaletteTypes>(); i++) {
				// Only the first palette, index 0, stays unlocked.
				Main.PlayerState.PalettesUnlocked.Add(i==0 ? 1 : 0);
			}
			Main.PlayerState.TopSkinsUnlocked = new List<int>();
			// These lists hold one entry fewer than their enum's value count. The current-skin
			// lists likewise hold one entry per monster colour minus one.
			for (int i = 0; i<EnumMethods.CountEnum<MonsterSkins.TopSkinType>()-1; i++) {
				Main.PlayerState.TopSkinsUnlocked.Add(0);
			}
			Main.PlayerState.BottomSkinsUnlocked = new List<int>();
			for (int i = 0; i<EnumMethods.CountEnum<MonsterSkins.BottomSkinType>()-1; i++) {
				Main.PlayerState.BottomSkinsUnlocked.Add(0);
			}
			Main.PlayerState.CurrentTopSkins = new List<MonsterSkins.TopSkinType>();
			for (int i = 0; i<EnumMethods.CountEnum<MonsterColors.Colors>()-1; i++) {
				Main.PlayerState.CurrentTopSkins.Add(MonsterSkins.TopSkinType.None);
			}
			Main.PlayerState.CurrentBottomSkins = new List<MonsterSkins.BottomSkinType>();
			for (int i = 0; i<EnumMethods.CountEnum<MonsterColors.Colors>()-1; i++) {
				Main.PlayerState.CurrentBottomSkins.Add(MonsterSkins.BottomSkinType.None);
			}
			Main.PlayerState.AvailableNewPalettes = new List<ColorPalettes.PaletteTypes>();
			Main.PlayerState.AvailableNewTopSkins = new List<MonsterSkins.TopSkinType>();
			Main.PlayerState.AvailableNewBottomSkins = new List<MonsterSkins.BottomSkinType>();
			PlayerState.Save("reset skins", true);
			if (Gameplay.CurrentGameState == Gameplay.GameState.MainMenu) {
				MainMenu.ShowMainMenu(Gameplay.GuiAnimationType.None, MainMenu.CurrentTab, false);
			}
		}

		/// <summary>
		/// Empties both the purchase list and the list of purchase dates, then saves.
		/// </summary>
		public static void ClearPurchasesHistoryAndDates() {
			Main.PlayerState.PurchasedIaps = new List<IapPurchaser.IapPurchaseType>();
			Main.PlayerState.IapPurchasesDates = new List<long>();
			PlayerState.Save("clear purchases history and dates", true);
		}

		public static void ResetGold() {
			// Passes minus the current gold, so the balance goes to zero.
			GameResources.ChangeGold(-Main.PlayerState.Gold, true, true);
		}

		public static void StartTutorial() {
			Level.StartNewLevel(Level.SpecialLevelsHiddenWorldNumber, Level.TutorialLevelNumber, Gameplay.GuiAnimationType.None, null, null);
		}

		public static void SkipTutorialStep() {
			Tutorial.SkipTutorialStep();
		}

		/// <summary>
		/// Writes a fixed gem pattern. Worlds 0 and 1 get their first nine levels, world 2 all
		/// twelve, world 3 a hand-picked mix, and every later world zeros. It expects at least four
		/// worlds, with twelve levels from world 2 onward.
		/// </summary>
		public static void SetTestProgress() {
			for (int i = 0; i<9; i++) {
				Main.PlayerState.Worlds[0].Levels[i].Gems =
					new int[] { 1, 0, 0 };
			}
			for (int i = 0; i<9; i++) {
				Main.PlayerState.Worlds[1].Levels[i].Gems =
					new int[] { 1, 1, 0 };
			}
			// From world 2 onward, twelve levels are written instead of nine.
			for (int i = 0; i<12; i++) {
				Main.PlayerState.Worlds[2].Levels[i].Gems =
					new int[] { 1, 1, 1 };
			}
			Main.PlayerState.Worlds[3].Levels[0].Gems =
					new int[] { 1, 1, 0 };
			Main.PlayerState.Worlds[3].Levels[1].Gems =
					new int[] { 1, 0, 0 };
			Main.PlayerState.Worlds[3].Levels[2].Gems =
					new int[] { 1, 1, 1 };
			Main.PlayerState.Worlds[3].Levels[3].Gems =
					new int[] { 1, 1, 0 };
			Main.PlayerState.Worlds[3].Levels[4].Gems =
					new int[] { 0, 0, 0 };
			Main.PlayerState.Worlds[3].Levels[5].Gems =
					new int[] { 0, 0, 0 };
			Main.PlayerState.Worlds[3].Levels[6].Gems =
					new int[] { 0, 0, 0 };
			Main.PlayerState.Worlds[3].Levels[7].Gems =
					new int[] { 0, 0, 0 };
			Main.PlayerState.Worlds[3].Levels[8].Gems =
					new int[] { 0, 0, 0 };
			Main.PlayerState.Worlds[3].Levels[9].Gems =
					new int[] { 1, 0, 0 };
			Main.PlayerState.Worlds[3].Levels[10].Gems =
					new int[] { 0, 0, 0 };
			Main.PlayerState.Worlds[3].Levels[11].Gems =
					new int[] { 0, 0, 0 };
			// All worlds after world 3 are cleared to no gems.
			for (int w = 4; w<Balance.NumberOfWorlds; w++) {
				for (int i = 0; i<12; i++) {
					Main.PlayerState.Worlds[w].Levels[i].Gems =
						new int[] { 0, 0, 0 };
				}
			}
			MainMenu.UpdateLevelMap();
			PlayerState.Save("set test progress", true);
		}

		public static void SetRandomProgress() {
			// Unity's integer Random.Range excludes the maximum. The chosen world is 0 to
			// NumberOfWorlds-1, and its passed-level count below is 0 to 8.
			int minimumPassedWorld = UnityEngine.Random.Range(0, Balance.NumberOfWorlds);
			for (int w = 0; w<Balance.NumberOfWorlds; w++) {
				int minimumPassedLevel;
				if (w<minimumPassedWorld) {
					minimumPassedLevel = 9;
				} else if (w>minimumPassedWorld) {
					minimumPassedLevel = 0;
				} else {
					// Earlier worlds get their first nine levels passed and later worlds none.
					// Levels 9 to 11 are never passed because the bound is at most 9. Example:
					// with world 2 chosen and a count of 4, worlds 0 and 1 have levels 0 to 8
					// passed and world 2 has levels 0 to 3.
					minimumPassedLevel = UnityEngine.Random.Range(0, 9);
				}
				for (int i = 0; i<12; i++) {
					if (i<minimumPassedLevel) {
						// A passed level always has the first gem. The value 0 to 3 then picks
						// whether the second and third gems are added.
						switch (UnityEngine.Random.Range(0, 4)) {
							case 0:
								Main.PlayerState.Worlds[w].Levels[i].Gems =
									new int[] { 1, 0, 0 };
								break;
							case 1:
								Main.PlayerState.Worlds[w].Levels[i].Gems =
									new int[] { 1, 1, 0 };
								break;
							case 2:
								Main.PlayerState.Worlds[w].Levels[i].Gems =
									new int[] { 1, 0, 1 };
								break;
							case 3:
								Main.PlayerState.Worlds[w].Levels[i].Gems =
									new int[] { 1, 1, 1 };
								break;
						}
					} else {
						Main.PlayerState.Worlds[w].Levels[i].Gems =
							new int[] { 0, 0, 0 };
					}
				}
			}
			MainMenu.UpdateLevelMap();
			PlayerState.Save("set random progress", true);
		}

		public static void AddGold() {
			// This cap is long.MaxValue divided by ten.
			long changeGold = 922337203685477580;
			if (Main.PlayerState.Gold<=922337203685477580)
				changeGold = Main.PlayerState.Gold*4+127;
			
			GameResources.ChangeGold(changeGold, true, true);
		}

		public static void StartScenarioForTrailer() {
			Main.DelayedMethods.ExecuteMethod(DelayedMethodsScript.MethodTypes.StartScenarioForTrailer);
		}

		public static void DecreaseGold() {
			// Removes half the gold, truncated, plus one. With 10 gold the change is -(5) - 1 =
			// -6; with 1 gold it is -(0) - 1 = -1, so a balance of 1 reaches zero.
			if (Main.PlayerState.Gold>0)
				GameResources.ChangeGold(-(long)(Main.PlayerState.Gold/2f)-1, true, true);
		}

		public static void ResetAchievements() {
			Main.PlayerState.AchievementsProgress = new List<long>();
			for (int i = 0; i<EnumMethods.CountEnum<Achievements.AchievementType>(); i++) {
				Main.PlayerState.AchievementsProgress.Add(0);
			}
			// Upgrade bars are refreshed only when the Upgrades tab is showing; the same check
			// follows the other achievement helpers.
			if (Gameplay.CurrentGameState == Gameplay.GameState.MainMenu && MainMenu.CurrentTab == MainMenu.Tabs.Upgrades) {
				GameGui.RefreshAllUpgradeBars();
			}
			PlayerState.Save("reset achievements", true);
		}

		public static void CompleteAchievements() {
			for (int i = 0; i<EnumMethods.CountEnum<Achievements.AchievementType>(); i++) {
				// Adds each achievement's full maximum as progress, in enum order.
				Achievements.AddProgress(Achievements.MaxProgress((Achievements.AchievementType)i), false, true, (Achievements.AchievementType)i);
			}
			if (Gameplay.CurrentGameState == Gameplay.GameState.MainMenu && MainMenu.CurrentTab == MainMenu.Tabs.Upgrades) {
				GameGui.RefreshAllUpgradeBars();
			}
			PlayerState.Save("complete achievements", true);
		}

		public static void AddAchievementsProgress(int addProgress) {
			for (int i = 0; i<EnumMethods.CountEnum<Achievements.AchievementType>(); i++) {
				Achievements.AddProgress(addProgress, false, true, (Achievements.AchievementType)i);
			}
			if (Gameplay.CurrentGameState == Gameplay.GameState.MainMenu && MainMenu.CurrentTab == MainMenu.Tabs.Upgrades) {
				GameGui.RefreshAllUpgradeBars();
			}
			PlayerState.Save("add achievements progress", true);
		}

		public static void RandomAchievementsProgress() {
			Main.PlayerState.AchievementsProgress = new List<long>();
			for (int i = 0; i<EnumMethods.CountEnum<Achievements.AchievementType>(); i++) {
				Main.PlayerState.AchievementsProgress.Add(0);
			}
			for (int i = 0; i<EnumMethods.CountEnum<Achievements.AchievementType>(); i++) {
				// The float Random.Range includes both ends, so each achievement gets 0 up to its
				// maximum, truncated to a whole number. Progress was zeroed just above, so this
				// sets rather than adds to earlier values.
				Achievements.AddProgress((long)UnityEngine.Random.Range(0f, Achievements.MaxProgress((Achievements.AchievementType)i)), false, true, (Achievements.AchievementType)i);
			}
			if (Gameplay.CurrentGameState == Gameplay.GameState.MainMenu && MainMenu.CurrentTab == MainMenu.Tabs.Upgrades) {
				GameGui.RefreshAllUpgradeBars();
			}
			PlayerState.Save("random achievement progress", true);
		}

		/// <summary>
		/// Clears the pause, re-enables controls and resets the GUI layer to 0 directly rather than
		/// stepping it down, then restarts the level.
		/// </summary>
		public static void RestartLevel() {
			Gameplay.GamePaused = false;
			Gameplay.ControlsTemporaryDisabled = false;
			// Setting the layer to 0 also drops any layer offset left by the debug console.
			GameGui.CurrentGuiLayer = 0;
			Level.RestartLevel(Gameplay.GuiAnimationType.None);
		}

		public static void PauseEditor() {
			UnityEngine.Debug.Break();
		}

		public static void DebugUpdate() {
			if (ContinuousScreenshoting) {
				// Saves one frame per call into a Screenshots folder one level above the working
				// directory. Colons, slashes and spaces in the invariant-culture timestamp are
				// replaced with '-', '_' and '_' so the name is a valid file name.
				ScreenCapture.CaptureScreenshot(@"..\Screenshots\VideoScreenshot_" +ContinuousScreenshotingKeyword+"_"+ContinuousScreenshotingFrameNumber+"__"+
					DateTime.Now.ToString(CultureInfo.InvariantCulture).Replace(':','-').Replace('/','_').Replace(' ','_')+".png");
				ContinuousScreenshotingFrameNumber++;
			}

			OnUpdate();
		}

		/// <summary>
		/// Only resets the frame counter and picks a new keyword; capturing itself starts when
		/// ContinuousScreenshoting is set.
		/// </summary>
		public static void StartVideoScreenshoting() {
			ContinuousScreenshotingFrameNumber = 0;
			ContinuousScreenshotingKeyword = RandomString(5);
		}

		public static string RandomString(int length) {
			// Each character is drawn independently from the 26 uppercase Latin letters.
			const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
			return new string(Enumerable.Repeat(chars, length)
				.Select(s => s[UnityEngine.Random.Range(0, s.Length)]).ToArray());
		}

		public static void DebugSkipTutorial() {
			// Has no effect outside the tutorial level. Inside it, the tutorial is marked complete
			// before the level is completed.
			if (Level.CurrentLevelIsTutorial()) {
				Sounds.PlaySound(Sounds.Library.TreasuryDisable, Sounds.SoundPriority.Critical);
				Tutorial.SetTutorialStep(Tutorial.TutorialSteps.CompleteTutorial);
				Level.CompleteLevel();
			}
		}

	//  FUNCTIONS  ­/////////////////////////////////////////////////////////////////////////////////////
		public static void ShowDemoMessage(string messageKey) {
		}

		public static void AnimateDemoMessage() {
		}

		/// <summary>
		/// Joins every argument onto its own line in the overlay text. With no arguments, or a
		/// single empty string, the overlay is blanked.
		/// </summary>
		public static void ShowText(params object[] text) {
			if (RealTimeText != null) {
				// The text is cleared first so each call replaces the overlay instead of adding to
				// it.
				RealTimeText.text = string.Empty;
				for (int i = 0; i<text.Length; i++) {
					if (i>0)
						RealTimeText.text += "\n";
					RealTimeText.text += text[i];
				}
			}
		}

		/// <summary>
		/// New messages go on top of the existing log, separated by a blank line. If the console
		/// exists but its log text does not, the message is dropped rather than buffered.
		/// </summary>
		private static void AddMessageToConsoleLog(string message) {
			if (Main.DebugConsole != null && Main.DebugConsoleLogText != null) {
				// The message is wrapped by Localization.AddLineBreaks with a width of 39 before
				// being prepended.
				string debugLog = Localization.AddLineBreaks(message, 39) + "\n\n" + Main.DebugConsoleLogText.text;
				string[] lines = debugLog.Split('\n');
				// Once the combined log passes 300 lines, only its first 100 lines, the newest,
				// are kept, followed by a "log is too long" marker.
				if (lines.Length>300)
					debugLog = lines[0]+'\n'+lines[1]+'\n'+lines[2]+'\n'+lines[3]+'\n'+lines[4]+'\n'+lines[5]+'\n'+
						lines[6]+'\n'+lines[7]+'\n'+lines[8]+'\n'+lines[9]+'\n'+lines[10]+'\n'+lines[11]+'\n'+lines[12]+'\n'+
						lines[13]+'\n'+lines[14]+'\n'+lines[15]+'\n'+lines[16]+'\n'+lines[17]+'\n'+lines[18]+'\n'+lines[19]+'\n'+
						lines[20]+'\n'+lines[21]+'\n'+lines[22]+'\n'+lines[23]+'\n'+lines[24]+'\n'+lines[25]+'\n'+lines[26]+'\n'+
						lines[27]+'\n'+lines[28]+'\n'+lines[29]+'\n'+lines[30]+'\n'+lines[31]+'\n'+lines[32]+'\n'+lines[33]+'\n'+
						lines[34]+'\n'+lines[35]+'\n'+lines[36]+'\n'+lines[37]+'\n'+lines[38]+'\n'+lines[39]+'\n'+lines[40]+'\n'+
						lines[41]+'\n'+lines[42]+'\n'+lines[43]+'\n'+lines[44]+'\n'+lines[45]+'\n'+lines[46]+'\n'+lines[47]+'\n'+
						lines[48]+'\n'+lines[49]+'\n'+lines[50]+'\n'+lines[51]+'\n'+lines[52]+'\n'+lines[53]+'\n'+lines[54]+'\n'+
						lines[55]+'\n'+lines[56]+'\n'+lines[57]+'\n'+lines[58]+'\n'+lines[59]+'\n'+lines[60]+'\n'+lines[61]+'\n'+
						lines[62]+'\n'+lines[63]+'\n'+lines[64]+'\n'+lines[65]+'\n'+lines[66]+'\n'+lines[67]+'\n'+lines[68]+'\n'+
						lines[69]+'\n'+lines[70]+'\n'+lines[71]+'\n'+lines[72]+'\n'+lines[73]+'\n'+lines[74]+'\n'+lines[75]+'\n'+
						lines[76]+'\n'+lines[77]+'\n'+lines[78]+'\n'+lines[79]+'\n'+lines[80]+'\n'+lines[81]+'\n'+lines[82]+'\n'+
						lines[83]+'\n'+lines[84]+'\n'+lines[85]+'\n'+lines[86]+'\n'+lines[87]+'\n'+lines[88]+'\n'+lines[89]+'\n'+
						lines[90]+'\n'+lines[91]+'\n'+lines[92]+'\n'+lines[93]+'\n'+lines[94]+'\n'+lines[95]+'\n'+lines[96]+'\n'+
						lines[97]+'\n'+lines[98]+'\n'+lines[99]+'\n'+
						"\n\n<...log is too long...>";
				Main.DebugConsoleLogText.text = debugLog;
			} else if (Main.DebugConsole == null) {
				// Messages logged before the console is created wait here for CreateDebugConsole
				// to write them out.
				BufferedConsoleMessages.Add(message);
			}
		}

		public static void Log(params object[] text) {
			foreach (object line in text)
				Log(line, false);
		}
		/// <summary>
		/// With onlyConsole set, the Unity log is skipped and only the console text is written. A
		/// null argument would fail at ToString.
		/// </summary>
		public static void Log(object text, bool onlyConsole = false) {
			if (!onlyConsole)
				UnityEngine.Debug.Log(text);
			AddMessageToConsoleLog(text.ToString());
		}
		public static void LogError(object text, bool onlyConsole = false) {
			if (!onlyConsole)
				UnityEngine.Debug.LogError(text);
			// The console copy gets a "--ERROR--" header line above the message; the Unity log
			// gets the message alone.
			AddMessageToConsoleLog("--ERROR--\n"+text);
		}
		public static void LogWarning(object text, bool onlyConsole = false) {
			if (!onlyConsole)
				UnityEngine.Debug.LogWarning(text);
			AddMessageToConsoleLog("--WARNING--\n"+text);
		}

		/// <summary>
		/// The order here sets the order of the console buttons, top to bottom. Values must stay
		/// implicit and contiguous from 0, because CreateDebugConsole creates a button for each
		/// index by casting it to this enum.
		/// </summary>
		public enum ConsoleButtonType {
			ShowPlayerState, LevelVictory, LevelDefeat, UnlockNextLevel, AddGold, DecreaseGold,
			UnlockAllLevels, UnlockAllUpgrades, ResetSpecialOfferCooldown,
			ResetUpgradesPackCooldown, ActivateAllSpecialOffers,
			SpawnSpecialOffer, ToggleShowLevelStats, ToggleAvailableIaps,
			ToggleAdStatus, ShowAd, AddFreeRevive, ResetCurrentPartOfProgress,
			ToggleTestNotifications, UnlockNotificationGift, AddAchievementProgress1,
			AddAchievementProgress10, AddAchievementProgress100, RandomAchievementProgress,
			AskToRateGameNextLocale, AskToRateGame, ShowAllNotifications, StartTutorial,
			ResetLevels, ResetUpgrades, ResetSkins, ResetBank, ResetAchievements,
			ResetSoft, ResetHard, ResetHardQuite, ResetAskToRateGameTimes, CompleteAchievements,
			AddGoldSushi1, AddGoldSushi10, AddGoldSushi100, AddGoldSushi10000,
			TestLevelProgress, RandomLevelProgress, SaveProgress, LoadProgress,
			RestartLevel, TestLogMessage, TestLogWarning, TestLogError,
			ToggleSaveLoadTime, ToggleSaveEncryption, ToggleCustomSafeArea,
			StartScenarioForTrailer, ShowApplicationInfo
		}
	}
}
