/*
 * Holds fixed z depths for placing sprites and text, ordered so that more negative values sit
 * nearer the front; the file's own "ALWAYS ON TOP" comment marks the most negative group. Related
 * elements take adjacent values so that each part stacks in a set order.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class Layers
	{
		// ALWAYS ON TOP
		public const float ZDebugText = -9800f;
		public const float ZCursor = -9500f;

		public const float ZDebugConsoleButtons = -9005f;
		public const float ZDebugConsoleBackground = -9000f;

		public const float ZMainMenuStartLevelHints = -3000f;
		/// <summary>
		/// Resources at -2001 sit one unit in front of their shadows, and the start-level window
		/// shares the shadows' -2000, so z alone does not order those two.
		/// </summary>
		public const float ZMainMenuResources = -2001f;
		public const float ZMainMenuResourcesShadows = -2000f;
		public const float ZMainMenuStartLevelWindow = -2000f;

		public const float ZLevelFeaturesWindow = -1000f;

		public const float ZChangingStageScreenElements = -701f;
		public const float ZChangingStageScreenBackground = -700f;

		/// <summary>
		/// Game GUI buttons share -650 with the main menu tabs. Tab parts stack from icons at -652,
		/// through icon shadows, tabs and tab shadows, to the background at -648.
		/// </summary>
		public const float ZGameGuiButtons = -650f;
		public const float ZMainMenuTabsIcons = -652f;
		public const float ZMainMenuTabsIconShadows = -651f;
		public const float ZMainMenuTabs = -650f;
		public const float ZMainMenuTabsShadows = -649f;
		public const float ZMainMenuTabsBackground = -648f;

		public const float ZScreenHighlight = -600f;

		public const float ZTutorialTextHighlighted = -556f;
		public const float ZTutorialTextCommon = -555f;
		public const float ZTutorialTextBackground = -554f;

		public const float ZResourcesOnGameField = -550f;

		public const float ZGameFieldBordersDown = -503f;
		public const float ZGameFieldBordersRight = -502f;
		public const float ZGameFieldBordersTop = -501f;
		public const float ZGameFieldBordersLeft = -500f;

		public const float ZFloatingTexts = -420f;

		public const float ZFoodSnakeCharacterIndicator = -401f;
		public const float ZFoodSnakeHeadIndicator = -400f;
		public const float ZFoodSnakeFirstItemIndicator = -399f;

		public const float ZCharacterTopSkin = -325f;
		public const float ZCharacterBottomSkin = -324f;
		public const float ZCharacterStatusBarScale = -323f;
		public const float ZCharacterStatusBarFill = -322f;
		public const float ZCharacterStatusBarBorder = -321f;
		public const float ZCharacterStatusBar = -320f;
		public const float ZCharacterStatusBarBackground = -319f;
		public const float ZCharacterTreasuryShining = -303f;
		public const float ZCharacterTreasuryNumber = -301f;

		public const float ZCharacterFace = -300f;

		public const float ZCharacterTreasureGlow = -296f;
		public const float ZCharacterItemBackground = -295f;

		public const float ZCharacterDownTrashCan = -270f;

		/// <summary>
		/// Items in flight take depths between these bounds. Start is -235 and end is -265, so an
		/// item drawn with the end value lies in front of one drawn with the start value.
		/// </summary>
		public const float ZFoodSnakeItemsInFlightEnd = -265f;
		public const float ZFoodSnakeItemsInFlightStart = -235f;

		/// <summary>
		/// The treasure shine sits 0.25 in front of the head at -229.75's neighbour, -230.25, and
		/// the glow sits 0.25 behind the tail at -199.75, bracketing the snake's -230 to -200 span.
		/// </summary>
		public const float ZFoodSnakeItemsTreasureShining = -230f - 0.25f;
		public const float ZFoodSnakeItemsHead = -230f;
		public const float ZFoodSnakeItemsTail = -200f;
		public const float ZFoodSnakeItemsTreasureGlow = -200f + 0.25f;

		public const float ZCharacterMouth = -180f;

		public const float ZCharacterSushiHint = -178f;

		/// <summary>
		/// This -155 to -175 span lies behind the mouth at -180, so the mouth covers these items.
		/// </summary>
		public const float ZItemsBehindCharacterMouthEnd = -175f;
		public const float ZItemsBehindCharacterMouthStart = -155f;

		public const float ZBackgroundFloatingTexts = -150f;

		public const float ZCharacterFoodLink = -140f;

		public const float ZTutorialHints = -115f;

		public const float ZCharacterWarningSign = -110f;
		public const float ZLevelSceneSigns = -110f;

		public const float ZLevelSceneGameField = -105f;

		public const float ZLevelSceneBackground = -100f;
		public const float ZMainMenuSceneBackground = -100f;
	}
}
