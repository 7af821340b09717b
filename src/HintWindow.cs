/*
 * Fills a shared hint window with an icon and up to two number labels for an objective, upgrade or
 * achievement, then shows it; a separate method fills the reward hint window. Each of the three
 * typed Show methods looks up the same children under the given transform: Window/Icon,
 * Window/Number with NumberShadow, and Window/Number2 with Number2Shadow. It then picks a branch
 * by type and writes text, character size, color types and game-field position into those
 * children. The window's own game object is activated only as the last step, after its children
 * are set.
 */
using UnityEngine;


namespace Assets.Scripts
{
	internal class HintWindow
	{
		/// <summary>
		/// Shown instead of the next-level value once an upgrade is maxed out. The two AddHearts
		/// branches prefix it with "+" and shrink its character size to 0.005.
		/// </summary>
		private const string MaxedUpgradeNumber = "MAX";
	
		/// <summary>
		/// Deactivates only the window's root object. Icon and label settings stay as they were
		/// until the next Show call overwrites them.
		/// </summary>
		public static void HideHintWindow( Transform hintWindowTransform )
		{
			hintWindowTransform.gameObject.SetActive( false );
		}

		/// <summary>
		/// objectiveNumber indexes Level.Features.Objectives and
		/// Level.Features.ObjectiveRequirements in parallel, so it must lie within both arrays. The
		/// icon sprite name is "ObjectiveHint" followed by the objective's enum name, for example
		/// "ObjectiveHintTimeAttack".
		/// </summary>
		public static void ShowObjectiveHintWindow( Transform hintWindowTransform, int objectiveNumber )
		{
			// The objective count comes from ObjectivesProgress for the current world and level,
			// but the index that is reset is then applied to Level.Features.
			if( ObjectivesProgress.GetObjectivesOfLevel( Level.CurrentWorldNumber, Level.CurrentLevelNumber ).Length == 1 )
				objectiveNumber = 0; // if there is only one objective, show it at nr. 1 always

			hintWindowTransform.Find( "Window/Icon" ).GetComponent<tk2dSprite>(). SetSprite( "ObjectiveHint" + Level.Features.Objectives[objectiveNumber] );

			// Each child path must exist in the window. Transform.Find returns null for a missing
			// child, and the GetComponent call that follows would then throw.
			var firstNumber = hintWindowTransform.Find( "Window/Number" );

			var firstNumberRenderer = firstNumber.GetComponent<SpriteGameRenderer>();
			var firstNumberShadowRenderer = firstNumber.Find( "NumberShadow" ).GetComponent<SpriteGameRenderer>();
			var firstNumberText = firstNumber.GetComponent<TextMesh>();

			var secondNumber = hintWindowTransform.Find( "Window/Number2" );

			var secondNumberRenderer = secondNumber.GetComponent<SpriteGameRenderer>();
			var secondNumberShadowRenderer = secondNumber.Find( "Number2Shadow" ).GetComponent<SpriteGameRenderer>();
			var secondNumberText = secondNumber.GetComponent<TextMesh>();

			// Shows the required count in coin colors. The x offset moves from 0.33 to 0.32 once
			// the requirement reaches two digits, so a requirement of 9 sits at 0.33 and one of 12
			// at 0.32.
			if( Level.Features.Objectives[objectiveNumber] == LevelFeatures.Objective.CompleteLevel )
			{
				firstNumberText.text = Level.Features.ObjectiveRequirements[objectiveNumber].ToString();
				firstNumberText.characterSize = 0.007f;
				firstNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceCoinsNumber;
				firstNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceCoinsNumberShadow;
				firstNumberRenderer.XByGameField = Level.Features.ObjectiveRequirements[objectiveNumber] < 10 ? 0.33f : 0.32f;
				firstNumberRenderer.YByGameField = 0.035f;
				firstNumber.gameObject.SetActive( true );
				secondNumber.gameObject.SetActive( false );
			}
			else if( Level.Features.Objectives[objectiveNumber] == LevelFeatures.Objective.NoLosingHearts )
			{
				// The text is a fixed "-1" in heart colors and does not read
				// ObjectiveRequirements.
				firstNumberText.text = "-1";
				firstNumberText.characterSize = 0.007f;
				firstNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
				firstNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
				firstNumberRenderer.XByGameField = 0.335f;
				firstNumberRenderer.YByGameField = 0.063f;
				firstNumber.gameObject.SetActive( true );
				secondNumber.gameObject.SetActive( false );
			}
			else if( Level.Features.Objectives[objectiveNumber] == LevelFeatures.Objective.NoWrongFood )
			{
				// Objectives without a number hide both labels, leaving only the icon among the
				// three children set here.
				firstNumber.gameObject.SetActive( false );
				secondNumber.gameObject.SetActive( false );
			}
			else if( Level.Features.Objectives[objectiveNumber] == LevelFeatures.Objective.NoTrashCans )
			{
				firstNumber.gameObject.SetActive( false );
				secondNumber.gameObject.SetActive( false );
			}
			else if( Level.Features.Objectives[objectiveNumber] == LevelFeatures.Objective.TimeAttack )
			{
				// This is the only objective branch that uses both labels. The first shows the
				// required seconds in timer format at x -0.235; the second shows
				// SecondsToTimerFormat(-1f) at x 0.16. Both sit at the same y.
				firstNumberText.text = LevelFeatures.SecondsToTimerFormat( Level.Features.ObjectiveRequirements[objectiveNumber] );
				firstNumberText.characterSize = 0.006f;
				firstNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceCoinsNumber;
				firstNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceCoinsNumberShadow;
				firstNumberRenderer.XByGameField = -0.235f;
				firstNumberRenderer.YByGameField = 0.07f;
				firstNumber.gameObject.SetActive( true );

				secondNumberText.text = LevelFeatures.SecondsToTimerFormat( -1f );
				secondNumberText.characterSize = 0.006f;
				secondNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceCoinsNumber;
				secondNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceCoinsNumberShadow;
				secondNumberRenderer.XByGameField = 0.16f;
				secondNumberRenderer.YByGameField = 0.07f;
				secondNumber.gameObject.SetActive( true );
			}
			else if( Level.Features.Objectives[objectiveNumber] == LevelFeatures.Objective.FeedOneByOne )
			{
				firstNumber.gameObject.SetActive( false );
				secondNumber.gameObject.SetActive( false );
			}
			else if( Level.Features.Objectives[objectiveNumber] == LevelFeatures.Objective.OneWrongFoodPerMonster )
			{
				firstNumber.gameObject.SetActive( false );
				secondNumber.gameObject.SetActive( false );
			}
			else if( Level.Features.Objectives[objectiveNumber] == LevelFeatures.Objective.ThrowInTrashCans )
			{
				// This branch, FeedWrongFood and Overfeed all show the requirement in heart colors
				// at character size 0.005. They differ only in position.
				firstNumberText.text = Level.Features.ObjectiveRequirements[objectiveNumber].ToString();
				firstNumberText.characterSize = 0.005f;
				firstNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
				firstNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
				firstNumberRenderer.XByGameField = 0.0f;
				firstNumberRenderer.YByGameField = 0.195f;
				firstNumber.gameObject.SetActive( true );
				secondNumber.gameObject.SetActive( false );
			}
			else if( Level.Features.Objectives[objectiveNumber] == LevelFeatures.Objective.OneFoodPerTrashCan )
			{
				firstNumber.gameObject.SetActive( false );
				secondNumber.gameObject.SetActive( false );
			}
			else if( Level.Features.Objectives[objectiveNumber] == LevelFeatures.Objective.FeedWrongFood )
			{
				firstNumberText.text = Level.Features.ObjectiveRequirements[objectiveNumber].ToString();
				firstNumberText.characterSize = 0.005f;
				firstNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
				firstNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
				firstNumberRenderer.XByGameField = 0.135f;
				firstNumberRenderer.YByGameField = 0.115f;
				firstNumber.gameObject.SetActive( true );
				secondNumber.gameObject.SetActive( false );
			}
			else if( Level.Features.Objectives[objectiveNumber] == LevelFeatures.Objective.Overfeed )
			{
				firstNumberText.text = Level.Features.ObjectiveRequirements[objectiveNumber].ToString();
				firstNumberText.characterSize = 0.005f;
				firstNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
				firstNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
				firstNumberRenderer.XByGameField = 0.32f;
				firstNumberRenderer.YByGameField = 0.13f;
				firstNumber.gameObject.SetActive( true );
				secondNumber.gameObject.SetActive( false );
			}
			else if( Level.Features.Objectives[objectiveNumber] == LevelFeatures.Objective.NoSingleFood )
			{
				firstNumber.gameObject.SetActive( false );
				secondNumber.gameObject.SetActive( false );
			}

			// If the objective matches none of the branches above, neither label's active state is
			// touched, and each keeps whatever state the previous showing left.
			hintWindowTransform.gameObject.SetActive( true );
		}

		/// <summary>
		/// Puts the upgrade's current value in the first label and its next-level value, or MAX, in
		/// the second. Upgrade types not listed in any branch hide both labels. The icon sprite is
		/// "UpgradeHint" followed by the enum name.
		/// </summary>
		public static void ShowUpgradeHintWindow( Transform hintWindowTransform, Upgrades.UpgradeType upgradeType )
		{
			hintWindowTransform.Find( "Window/Icon" ).GetComponent<tk2dSprite>(). SetSprite( "UpgradeHint" + upgradeType );

			var firstNumber = hintWindowTransform.Find( "Window/Number" );

			var firstNumberRenderer = firstNumber.GetComponent<SpriteGameRenderer>();
			var firstNumberShadowRenderer = firstNumber.Find( "NumberShadow" ).GetComponent<SpriteGameRenderer>();
			var firstNumberText = firstNumber.GetComponent<TextMesh>();

			var secondNumber = hintWindowTransform.Find( "Window/Number2" );

			var secondNumberRenderer = secondNumber.GetComponent<SpriteGameRenderer>();
			var secondNumberShadowRenderer = secondNumber.Find( "Number2Shadow" ).GetComponent<SpriteGameRenderer>();
			var secondNumberText = secondNumber.GetComponent<TextMesh>();

			// Offsets 0 and 1 give the current and next level's values. nextNumber is computed
			// even when the upgrade is maxed out; the isMaxedOut checks below substitute MAX for
			// it.
			var currentNumber = Upgrades.UpgradedNumber( upgradeType, 0 );
			var nextNumber = Upgrades.UpgradedNumber( upgradeType, 1 );
			var isMaxedOut = Upgrades.MaxedOut( upgradeType, true );

			if( upgradeType == Upgrades.UpgradeType.StartHearts )
			{
				// The int cast truncates toward zero, so a value of 3.0 shows as "3".
				firstNumberText.text = ( (int)currentNumber ).ToString();
				firstNumberText.characterSize = 0.006f;
				firstNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
				firstNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
				firstNumberRenderer.XByGameField = -0.14f;
				firstNumberRenderer.YByGameField = -0.035f;
				firstNumber.gameObject.SetActive( true );

				secondNumberText.text = isMaxedOut ? MaxedUpgradeNumber : ( (int)nextNumber ).ToString();
				secondNumberText.characterSize = 0.006f;
				secondNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
				secondNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
				secondNumberRenderer.XByGameField = 0.14f;
				secondNumberRenderer.YByGameField = -0.035f;
				secondNumber.gameObject.SetActive( true );
			}
			else if( upgradeType == Upgrades.UpgradeType.TreasureChance || upgradeType == Upgrades.UpgradeType.GroupTreasureChance || upgradeType == Upgrades.UpgradeType.GoldHeartChance ||
				upgradeType == Upgrades.UpgradeType.GoldCoinChance || upgradeType == Upgrades.UpgradeType.GroupFoodChance || upgradeType == Upgrades.UpgradeType.RainbowSushiChance )
			{
				// Chance upgrades hold fractions, scaled here to percent; a value of 0.25 shows as
				// "25%". All six chance types share one layout.
				firstNumberText.text = currentNumber * 100 + "%";
				firstNumberText.characterSize = 0.006f;
				firstNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
				firstNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
				firstNumberRenderer.XByGameField = -0.18f;
				firstNumberRenderer.YByGameField = -0.153f;
				firstNumber.gameObject.SetActive( true );

				secondNumberText.text = isMaxedOut ? MaxedUpgradeNumber : nextNumber * 100 + "%";
				secondNumberText.characterSize = 0.006f;
				secondNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
				secondNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
				secondNumberRenderer.XByGameField = 0.2f;
				secondNumberRenderer.YByGameField = -0.153f;
				secondNumber.gameObject.SetActive( true );
			}
			else if( upgradeType == Upgrades.UpgradeType.SnakeLength )
			{
				// Uses the same positions as the chance branch, but shows truncated integers with
				// no percent sign.
				firstNumberText.text = ((int)currentNumber).ToString();
				firstNumberText.characterSize = 0.006f;
				firstNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
				firstNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
				firstNumberRenderer.XByGameField = -0.18f;
				firstNumberRenderer.YByGameField = -0.153f;
				firstNumber.gameObject.SetActive( true );

				secondNumberText.text = isMaxedOut ? MaxedUpgradeNumber : ((int)nextNumber).ToString();
				secondNumberText.characterSize = 0.006f;
				secondNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
				secondNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
				secondNumberRenderer.XByGameField = 0.2f;
				secondNumberRenderer.YByGameField = -0.153f;
				secondNumber.gameObject.SetActive( true );
			}
			else if( upgradeType == Upgrades.UpgradeType.RainbowSushiSatisfaction )
			{
				// Shows a "+" prefix before the truncated integer; a value of 2.0 shows as "+2".
				firstNumberText.text = "+" + (int)currentNumber;
				firstNumberText.characterSize = 0.006f;
				firstNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
				firstNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
				firstNumberRenderer.XByGameField = -0.21f;
				firstNumberRenderer.YByGameField = -0.13f;
				firstNumber.gameObject.SetActive( true );

				secondNumberText.text = isMaxedOut ? MaxedUpgradeNumber : "+" + (int)nextNumber;
				secondNumberText.characterSize = 0.006f;
				secondNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
				secondNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
				secondNumberRenderer.XByGameField = 0.205f;
				secondNumberRenderer.YByGameField = -0.13f;
				secondNumber.gameObject.SetActive( true );
			}
			else if( upgradeType == Upgrades.UpgradeType.TreasuryLosingStunSpeed || upgradeType == Upgrades.UpgradeType.MonsterPatience )
			{
				// These upgrades hold multipliers, shown as the percent above 1; a value of 1.25
				// shows as "+25%".
				firstNumberText.text = "+" + ( currentNumber - 1.0f ) * 100 + "%";
				firstNumberText.characterSize = 0.006f;
				firstNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
				firstNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
				firstNumberRenderer.XByGameField = -0.2f;
				firstNumberRenderer.YByGameField = -0.1f;
				firstNumber.gameObject.SetActive( true );

				secondNumberText.text = isMaxedOut ? MaxedUpgradeNumber : "+" + ( nextNumber - 1.0f ) * 100 + "%";
				secondNumberText.characterSize = 0.006f;
				secondNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
				secondNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
				secondNumberRenderer.XByGameField = 0.205f;
				secondNumberRenderer.YByGameField = -0.1f;
				secondNumber.gameObject.SetActive( true );
			}
			else if( upgradeType == Upgrades.UpgradeType.MonsterLosingSatisfactionSpeed )
			{
				// The fraction is shown directly as a percent without a "+". The second label sits
				// slightly further right, at 0.22, than in the multiplier branch.
				firstNumberText.text = currentNumber * 100 + "%";
				firstNumberText.characterSize = 0.006f;
				firstNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
				firstNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
				firstNumberRenderer.XByGameField = -0.2f;
				firstNumberRenderer.YByGameField = -0.1f;
				firstNumber.gameObject.SetActive( true );

				secondNumberText.text = isMaxedOut ? MaxedUpgradeNumber : nextNumber * 100 + "%";
				secondNumberText.characterSize = 0.006f;
				secondNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
				secondNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
				secondNumberRenderer.XByGameField = 0.22f;
				secondNumberRenderer.YByGameField = -0.1f;
				secondNumber.gameObject.SetActive( true );
			}
			else if( upgradeType == Upgrades.UpgradeType.AddHeartsForWatchingAd )
			{
				// The "+" is added outside the maxed-out choice, so a maxed upgrade reads "+MAX".
				// Only in that case does the second label drop to character size 0.005.
				firstNumberText.text = "+" + ( (int)currentNumber ).ToString();
				firstNumberText.characterSize = 0.006f;
				firstNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
				firstNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
				firstNumberRenderer.XByGameField = -0.245f;
				firstNumberRenderer.YByGameField = 0.0625f;
				firstNumber.gameObject.SetActive( true );

				secondNumberText.text = "+" + ( isMaxedOut ? MaxedUpgradeNumber : ( (int)nextNumber ).ToString() );
				secondNumberText.characterSize = isMaxedOut ? 0.005f : 0.006f;
				secondNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
				secondNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
				secondNumberRenderer.XByGameField = 0.16f;
				secondNumberRenderer.YByGameField = 0.0625f;
				secondNumber.gameObject.SetActive( true );
			}
			else if( upgradeType == Upgrades.UpgradeType.AddHeartsForBuyingIap )
			{
				// Same text rules and layout as the ad-hearts branch above.
				firstNumberText.text = "+" + ( (int)currentNumber ).ToString();
				firstNumberText.characterSize = 0.006f;
				firstNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
				firstNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
				firstNumberRenderer.XByGameField = -0.245f;
				firstNumberRenderer.YByGameField = 0.0625f;
				firstNumber.gameObject.SetActive( true );

				secondNumberText.text = "+" + ( isMaxedOut ? MaxedUpgradeNumber : ( (int)nextNumber ).ToString() );
				secondNumberText.characterSize = isMaxedOut ? 0.005f : 0.006f;
				secondNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
				secondNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
				secondNumberRenderer.XByGameField = 0.16f;
				secondNumberRenderer.YByGameField = 0.0625f;
				secondNumber.gameObject.SetActive( true );
			}
			else
			{
				// Any other upgrade type hides both number labels, while the icon is still set.
				firstNumber.gameObject.SetActive( false );
				secondNumber.gameObject.SetActive( false );
			}

			hintWindowTransform.gameObject.SetActive( true );
		}

		/// <summary>
		/// The first label always gets the achievement's progress text from
		/// Achievements.ProgressText. The icon sprite name is built from
		/// Achievements.AchievementSpriteName rather than the enum name.
		/// </summary>
		public static void ShowAchievementHintWindow( Transform hintWindowTransform, Achievements.AchievementType achievementType )
		{
			hintWindowTransform.Find( "Window/Icon" ).GetComponent<tk2dSprite>(). SetSprite( "AchievementHint" + Achievements.AchievementSpriteName( achievementType ) );

			var firstNumber = hintWindowTransform.Find( "Window/Number" );

			var firstNumberRenderer = firstNumber.GetComponent<SpriteGameRenderer>();
			var firstNumberShadowRenderer = firstNumber.Find( "NumberShadow" ).GetComponent<SpriteGameRenderer>();
			var firstNumberText = firstNumber.GetComponent<TextMesh>();

			var secondNumber = hintWindowTransform.Find( "Window/Number2" );

			var secondNumberRenderer = secondNumber.GetComponent<SpriteGameRenderer>();
			var secondNumberShadowRenderer = secondNumber.Find( "Number2Shadow" ).GetComponent<SpriteGameRenderer>();
			var secondNumberText = secondNumber.GetComponent<TextMesh>();

			var progressText = Achievements.ProgressText( achievementType );

			// Coin and progress-gem collection achievements place the progress text at x -0.05
			// instead of 0.0. Their other settings match the default branch.
			if( achievementType == Achievements.AchievementType.CollectCoins1000 || achievementType == Achievements.AchievementType.CollectCoins1500 ||
				achievementType == Achievements.AchievementType.CollectProgressGems5 || achievementType == Achievements.AchievementType.CollectProgressGems10 ||
				achievementType == Achievements.AchievementType.CollectProgressGems15 || achievementType == Achievements.AchievementType.CollectProgressGems30 ||
				achievementType == Achievements.AchievementType.CollectProgressGems50 || achievementType == Achievements.AchievementType.CollectProgressGems75 ||
				achievementType == Achievements.AchievementType.CollectProgressGems150 || achievementType == Achievements.AchievementType.CollectProgressGems130 ||
				achievementType == Achievements.AchievementType.CollectProgressGems350 )
			{
				firstNumberText.text = progressText;
				firstNumberText.characterSize = 0.006f;
				firstNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
				firstNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
				firstNumberRenderer.XByGameField = -0.05f;
				firstNumberRenderer.YByGameField = -0.14f;
				firstNumber.gameObject.SetActive( true );
				secondNumber.gameObject.SetActive( false );
			}
			else if( achievementType == Achievements.AchievementType.ReviveByIap1 )
			{
				firstNumberText.text = progressText;
				firstNumberText.characterSize = 0.006f;
				firstNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
				firstNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
				firstNumberRenderer.XByGameField = 0.0f;
				firstNumberRenderer.YByGameField = -0.14f;
				firstNumber.gameObject.SetActive( true );

				// The second label shows the current level's AddHeartsForBuyingIap upgrade value
				// with a "+" prefix, so this hint changes as that upgrade is bought.
				secondNumberText.text = "+" + Upgrades.UpgradedNumber( Upgrades.UpgradeType.AddHeartsForBuyingIap, 0 );
				secondNumberText.characterSize = 0.006f;
				secondNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
				secondNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
				secondNumberRenderer.XByGameField = -0.055f;
				secondNumberRenderer.YByGameField = 0.103f;
				secondNumber.gameObject.SetActive( true );
			}
			else
			{
				firstNumberText.text = progressText;
				firstNumberText.characterSize = 0.006f;
				firstNumberRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHearts;
				firstNumberShadowRenderer.ColorTypes[0] = ColorPalettes.ColorTypes.GameResourceHeartsShadow;
				firstNumberRenderer.XByGameField = 0.0f;
				firstNumberRenderer.YByGameField = -0.14f;
				firstNumber.gameObject.SetActive( true );
				secondNumber.gameObject.SetActive( false );
			}

			hintWindowTransform.gameObject.SetActive( true );
		}

		/// <summary>
		/// Takes no parameter; it always fills Main.RewardHintWindow. It first lets
		/// ObjectivesProgress.RefreshObjectivesInfo fill that window's objective info, then lays
		/// out the treasures row.
		/// </summary>
		public static void ShowRewardHintWindow()
		{
			ObjectivesProgress.RefreshObjectivesInfo( Main.RewardHintWindow, true, true );

			// The same separated treasure count is used for both halves, so the row reads "N    =
			// N", with icons placed into the gaps.
			var treasuresText = Localization.GetSeparatedNumberLong( GameResources.Treasures, 1000000 );
			var goldCoinsText = treasuresText;

			Main.RewardHintWindow.Find( "TreasuresReward/Text" ).GetComponent<TextMesh>().text =  treasuresText + "    = " + goldCoinsText;

			// Measures only the first number, so the treasures icon lands just after it, inside
			// the run of spaces before "=".
			var treasuresTextLength = GameGui.GetTextLength( Main.RewardHintWindow.Find( "TreasuresReward/Text" ).GetComponent<TextMesh>(), treasuresText );
			// "#default" measures the mesh's own text, the full string set above, so the gold icon
			// sits after the second number.
			var goldCoinsTextLength = GameGui.GetTextLength( Main.RewardHintWindow.Find( "TreasuresReward/Text" ).GetComponent<TextMesh>(), "#default" );

			// Both icons sit 0.085 past the end of the text they follow. With a first-number
			// length of 0.1, the treasures icon's x is 0.185.
			Main.RewardHintWindow.Find( "TreasuresReward/TreasuresIcon" ).GetComponent<SpriteGameRenderer>().XByGameField = 0.085f + treasuresTextLength;
			Main.RewardHintWindow.Find( "TreasuresReward/GoldIcon" ).GetComponent<SpriteGameRenderer>().XByGameField = 0.085f + goldCoinsTextLength;

			// The background width is the full text length plus 0.16, and its x is set to minus
			// half that width. For example, a text length of 0.4 gives a width of 0.56 and an x of
			// -0.28.
			var fullLength = 0.16f + goldCoinsTextLength;

			Main.RewardHintWindow.Find( "TreasuresReward" ).GetComponent<SpriteGameRenderer>().XSizeByGameField = fullLength;
			Main.RewardHintWindow.Find( "TreasuresReward" ).GetComponent<SpriteGameRenderer>().XByGameField = -fullLength / 2.0f;

			Main.RewardHintWindow.gameObject.SetActive( true );
		}
	}
}
