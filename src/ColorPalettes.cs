/*
 * Maps each palette to its unlock cost, list order and a row of one or more colors, and derives
 * every themed UI color from the palette's current main color. Palettes with several colors cycle
 * through them over time. FoilAnimatedColor reads the shared
 * GameGui.CurrentFoilPaletteColorAnimation counter, picks a pair of adjacent colors in the row and
 * hands them on with a fractional progress. GetColor then shifts that main color's hue, saturation
 * and brightness differently for each ColorTypes entry. UnlockPalette records an unlock in
 * Main.PlayerState, refreshes GameGui and can save.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class ColorPalettes
    {
        /// <summary>
        /// Values count up from 0 in order except NewItemAvailableWarning, which is fixed at 40, so
        /// 39 has no name and the last two entries are 41 and 42. Casting 39 to this type reaches
        /// GetColor's default branch and gives black. Reordering entries changes the numbers of
        /// every entry after the change.
        /// </summary>
        public enum ColorTypes { Background, GameCharacterWarningSign, GameFieldSign, Button, ButtonShadow, ButtonIcon, ButtonIconShadow, TabPressed, GameCharacterFoodBarBackground, GameCharacterFoodBarBorder, GameCharacterFoodBarScale, GameCharacterFoodBarFillStandard, GameCharacterFoodBarFillDecreasing, GameCharacterFoodBarFillFilled, GameCharacterStatusBarBackground, GameCharacterStatusBarBorder, GameCharacterStatusBarFill, GameResourceCoinsMaxNumber, GameResourceCoinsMaxNumberShadow, GameResourceCoinsNumber, GameResourceCoinsNumberShadow, GameResourceHearts, GameResourceHeartsShadow, White, Black, FloatingTextHearts, FloatingTextHeartsShadow, BrightText, BrightTextShadow, LockIcon, LockIconShadow, TabDarkPressed, MainMenuBarSubstrate, MainMenuUpgradesNotUpgradedStep, GuiGoldText, GuiGoldShadow, GameResourceCoinsBarNumber, MainMenuHighlightedSubstrate, MainMenuOpaqueSubstrate, NewItemAvailableWarning = 40, AboutCreditsText, AboutCreditsTextShadow}

        /// <summary>
        /// The 22 values, 0 to 21, index AllPaletteColors and PlayerState.PalettesUnlocked by their
        /// integer value. A new palette must therefore be added at the position matching its color
        /// row, or every row after it shifts to the wrong palette.
        /// </summary>
        public enum PaletteTypes { StandardPurple, SingleDeepPink, SingleDarkRed, SingleOrange, SingleGreen, SingleMarine, SingleSkyBlue, SingleDeepBlue, SingleDeepPurple, SingleFoilRuby, FoilBronze, FoilGold, FoilGreenAgate, FoilEmerald, FoilAquamarin, FoilAmethist, MultifoilBubblegum, MultifoilOcean, MultifoilChameleon, MultifoilRiver, MultifoilSunset, MultifoilRainbow }

        /// <summary>
        /// Has only the default branch, so every palette gives AchievementType.None.
        /// </summary>
        public static Achievements.AchievementType LockAchievement(PaletteTypes palette)
        {
            switch (palette)
            {
                default:
                    return Achievements.AchievementType.None;
            }
        }

        /// <summary>
        /// StandardPurple gets 0 and every other palette gets 999999999. Ordering by this value
        /// puts StandardPurple first and leaves the rest tied with each other.
        /// </summary>
        public static int ListOrder(PaletteTypes palette)
        {
            switch (palette)
            {
                case PaletteTypes.StandardPurple:
                    return 0;
                default:
                    return 999999999;
            }
        }

        /// <summary>
        /// Prices rise with the number of colors in the palette's row. The eight single-color
        /// palettes after StandardPurple cost 50, and SingleFoilRuby through FoilAmethist cost 200.
        /// Bubblegum through Sunset cost 500 and MultifoilRainbow costs 10000. StandardPurple falls
        /// to the default branch and costs 0. The return type is long so it compares directly with
        /// PlayerState.Gold.
        /// </summary>
        public static long UnlockGoldCost(PaletteTypes palette)
        {
            switch (palette)
            {
                case PaletteTypes.SingleDeepPink:
                    return 50;
                case PaletteTypes.SingleDarkRed:
                    return 50;
                case PaletteTypes.SingleOrange:
                    return 50;
                case PaletteTypes.SingleGreen:
                    return 50;
                case PaletteTypes.SingleMarine:
                    return 50;
                case PaletteTypes.SingleSkyBlue:
                    return 50;
                case PaletteTypes.SingleDeepBlue:
                    return 50;
                case PaletteTypes.SingleDeepPurple:
                    return 50;
                case PaletteTypes.SingleFoilRuby:
                    return 200;
                case PaletteTypes.FoilBronze:
                    return 200;
                case PaletteTypes.FoilGold:
                    return 200;
                case PaletteTypes.FoilGreenAgate:
                    return 200;
                case PaletteTypes.FoilEmerald:
                    return 200;
                case PaletteTypes.FoilAquamarin:
                    return 200;
                case PaletteTypes.FoilAmethist:
                    return 200;
                case PaletteTypes.MultifoilBubblegum:
                    return 500;
                case PaletteTypes.MultifoilOcean:
                    return 500;
                case PaletteTypes.MultifoilChameleon:
                    return 500;
                case PaletteTypes.MultifoilRiver:
                    return 500;
                case PaletteTypes.MultifoilSunset:
                    return 500;
                case PaletteTypes.MultifoilRainbow:
                    return 10000;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Has only the default branch, so every palette gives null, which means no in-app purchase
        /// unlocks it.
        /// </summary>
        public static IapPurchaser.IapPurchaseType? UnlockingIap(PaletteTypes palette)
        {
            switch (palette)
            {
                default:
                    return null;
            }
        }

        /// <summary>
        /// Checks only the gold balance, not whether the palette is already unlocked. With 120
        /// gold, every 50-cost palette is buyable and the 200-cost ones are not. StandardPurple, at
        /// cost 0, is buyable whenever gold is at least 0.
        /// </summary>
        public static bool Buyable(PaletteTypes palette)
        {
            return UnlockGoldCost(palette) <= Main.PlayerState.Gold;
        }

        /// <summary>
        /// For palettes with more than one color, the result changes as the shared animation
        /// counter advances, so callers get a different color from frame to frame.
        /// </summary>
        public static Color MainColor(PaletteTypes palette, double foilAnimationSpeedMultiplier)
        {
            return FoilAnimatedColor(palette, foilAnimationSpeedMultiplier);
        }

        /// <summary>
        /// True from SingleFoilRuby onward, the first row in AllPaletteColors with two colors.
        /// </summary>
        public static bool PaletteFoilAnimated(PaletteTypes palette)
        {
            return AllPaletteColors[(int)palette].Length > 1;
        }

        /// <summary>
        /// Let t be the animation counter times the multiplier. The integer part of t modulo the
        /// color count picks the current color, and the fraction of t is the progress toward the
        /// next color. The last color wraps back to colors[0], so the cycle loops. For example,
        /// with four colors and t = 6.25, t mod 4 = 2.25. That selects colors[2] as the current
        /// color and colors[3] as the next, with progress 0.25.
        /// </summary>
        private static Color FoilAnimatedColor(PaletteTypes palette, double foilAnimationSpeedMultiplier)
        {
            Color[] paletteColors = AllPaletteColors[(int)palette];
            int colorsCount = paletteColors.Length;

            // Single-color palettes skip the animation entirely, so the multiplier has no effect
            // on them.
            if (colorsCount == 1)
            {
                return paletteColors[0];
            }
            // The branch chain below handles segment indices 0 to 9, so it covers rows of up to
            // ten colors.
            if (colorsCount <= 10)
            {
                Color currentColor = paletteColors[0];
                Color nextColor = paletteColors[1];
                // For a non-negative t this lies in [0, colorsCount), and its integer part is the
                // index of the current color.
                double currentAnimation = ((GameGui.CurrentFoilPaletteColorAnimation * foilAnimationSpeedMultiplier) % colorsCount);
                // Only the fraction of t is kept, so within each segment progress runs from 0 up
                // to just below 1.
                float progress = (float)((GameGui.CurrentFoilPaletteColorAnimation * foilAnimationSpeedMultiplier) % 1);
                // Segment 0 keeps the initial pair, colors[0] and colors[1].
                if (currentAnimation < 1)
                {

                }
                else if (currentAnimation < 2)
                {
                    currentColor = paletteColors[1];
                    // Each ternary closes the loop when the current color is the last in the row.
                    // For a two-color palette at t = 1.5, this pairs colors[1] with colors[0] at
                    // progress 0.5.
                    nextColor = (colorsCount >= 3) ? paletteColors[2] : paletteColors[0];
                }
                else if (currentAnimation < 3)
                {
                    currentColor = paletteColors[2];
                    nextColor = (colorsCount >= 4) ? paletteColors[3] : paletteColors[0];
                }
                else if (currentAnimation < 4)
                {
                    currentColor = paletteColors[3];
                    nextColor = (colorsCount >= 5) ? paletteColors[4] : paletteColors[0];
                }
                else if (currentAnimation < 5)
                {
                    currentColor = paletteColors[4];
                    nextColor = (colorsCount >= 6) ? paletteColors[5] : paletteColors[0];
                }
                else if (currentAnimation < 6)
                {
                    currentColor = paletteColors[5];
                    nextColor = (colorsCount >= 7) ? paletteColors[6] : paletteColors[0];
                }
                else if (currentAnimation < 7)
                {
                    currentColor = paletteColors[6];
                    nextColor = (colorsCount >= 8) ? paletteColors[7] : paletteColors[0];
                }
                else if (currentAnimation < 8)
                {
                    currentColor = paletteColors[7];
                    nextColor = (colorsCount >= 9) ? paletteColors[8] : paletteColors[0];
                }
                else if (currentAnimation < 9)
                {
                    currentColor = paletteColors[8];
                    nextColor = (colorsCount >= 10) ? paletteColors[9] : paletteColors[0];
                }
                else
                {
                    // Reached only when currentAnimation is at least 9, which needs a ten-color
                    // row.
                    currentColor = paletteColors[9];
                    nextColor = paletteColors[0];
                }
                // Hands the segment's two colors and the fractional progress to
                // RgbColor.ColorProgressToColor, and that call's result is the main color.
                return RgbColor.ColorProgressToColor(currentColor, nextColor, progress);
            }

            // Reached only when a row has more than ten colors. The error is logged and Color.red
            // is returned instead of an animated color.
            DebugGame.LogError("Number of colors (" + colorsCount + ") in pallete must be between 1 and 10 (for smooth foil animation)");
            return Color.red;
        }

        /// <summary>
        /// Uses the same segment selection as FoilAnimatedColor, but reads GameGui.CurrentPalette
        /// and applies no speed multiplier. With a multiplier other than 1, the pair measured here
        /// can therefore differ from the pair MainColor is drawing. Single-color palettes give 0.
        /// </summary>
        public static float DifferenceBetweenFoilColors()
        {
            Color[] paletteColors = AllPaletteColors[(int)GameGui.CurrentPalette];
            int colorsCount = paletteColors.Length;

            if (colorsCount == 1)
            {
                return 0f;
            }
            if (colorsCount <= 10)
            {
                Color currentColor = paletteColors[0];
                Color nextColor = paletteColors[1];
                // Unscaled counter; compare FoilAnimatedColor, which multiplies first.
                double currentAnimation = (GameGui.CurrentFoilPaletteColorAnimation % colorsCount);
                if (currentAnimation < 1)
                {

                }
                else if (currentAnimation < 2)
                {
                    currentColor = paletteColors[1];
                    nextColor = (colorsCount >= 3) ? paletteColors[2] : paletteColors[0];
                }
                else if (currentAnimation < 3)
                {
                    currentColor = paletteColors[2];
                    nextColor = (colorsCount >= 4) ? paletteColors[3] : paletteColors[0];
                }
                else if (currentAnimation < 4)
                {
                    currentColor = paletteColors[3];
                    nextColor = (colorsCount >= 5) ? paletteColors[4] : paletteColors[0];
                }
                else if (currentAnimation < 5)
                {
                    currentColor = paletteColors[4];
                    nextColor = (colorsCount >= 6) ? paletteColors[5] : paletteColors[0];
                }
                else if (currentAnimation < 6)
                {
                    currentColor = paletteColors[5];
                    nextColor = (colorsCount >= 7) ? paletteColors[6] : paletteColors[0];
                }
                else if (currentAnimation < 7)
                {
                    currentColor = paletteColors[6];
                    nextColor = (colorsCount >= 8) ? paletteColors[7] : paletteColors[0];
                }
                else if (currentAnimation < 8)
                {
                    currentColor = paletteColors[7];
                    nextColor = (colorsCount >= 9) ? paletteColors[8] : paletteColors[0];
                }
                else if (currentAnimation < 9)
                {
                    currentColor = paletteColors[8];
                    nextColor = (colorsCount >= 10) ? paletteColors[9] : paletteColors[0];
                }
                else
                {
                    currentColor = paletteColors[9];
                    nextColor = paletteColors[0];
                }
                // Returns RgbColor.Difference of the current segment's two colors rather than a
                // blended color.
                return RgbColor.Difference(currentColor, nextColor);
            }

            DebugGame.LogError("Number of colors (" + colorsCount + ") in pallete must be between 1 and 10 (for smooth foil animation)");
            return 0f;
        }

        /// <summary>
        /// Holds one row per PaletteTypes value in enum order, built from HSV components. Rows have
        /// 1, 2, 4, 6 or 9 colors. The 4- and 6-color rows repeat their middle entries in reverse,
        /// for example A, B, C, B. The cycle therefore steps back toward the first color instead of
        /// jumping to it. The field is public, static and writable, and anything that edits it
        /// changes every palette lookup that follows.
        /// </summary>
        public static Color[][] AllPaletteColors = new Color[][]
                {
                    new Color[] { HsvColor.FromHsv(0.772f, 1, 1) },
                    new Color[] { HsvColor.FromHsv(0.9f, 0.863f, 0.875f) },
                    new Color[] { HsvColor.FromHsv(0, 0.824f, 0.733f) },
                    new Color[] { HsvColor.FromHsv(0.075f, 1, 0.922f ) },
                    new Color[] { HsvColor.FromHsv(0.334f, 1, 0.71f) },
                    new Color[] { HsvColor.FromHsv(0.432f, 1, 0.745f) },
                    new Color[] { HsvColor.FromHsv(0.577f, 1, 1) },
                    new Color[] { HsvColor.FromHsv(0.627f, 0.702f, 0.82f) },
                    new Color[] { HsvColor.FromHsv(0.738f, 0.808f, 0.886f) },
                    new Color[] { HsvColor.FromHsv(0, 1, 0.784f), HsvColor.FromHsv(0.947f, 0.863f, 0.863f) },
                    new Color[] { HsvColor.FromHsv(0.064f, 1, 0.839f), HsvColor.FromHsv(0.075f, 1, 1) },
                    new Color[] { HsvColor.FromHsv(0.106f, 1, 1), HsvColor.FromHsv(0.125f, 1, 1) },
                    new Color[] { HsvColor.FromHsv(0.334f, 1, 0.573f), HsvColor.FromHsv(0.251f, 1, 0.714f) },
                    new Color[] { HsvColor.FromHsv(0.348f, 0.553f, 0.639f), HsvColor.FromHsv(0.46f, 0.757f, 0.773f) },
                    new Color[] { HsvColor.FromHsv(0.593f, 1, 1), HsvColor.FromHsv(0.565f, 0.824f, 0.980f) },
                    new Color[] { HsvColor.FromHsv(0.738f, 0.922f, 1), HsvColor.FromHsv(0.78f, 1, 1) },
                    new Color[] { HsvColor.FromHsv(0.898f, 0.545f, 1), HsvColor.FromHsv(0.950f, 0.665f, 0.981f), HsvColor.FromHsv(0.9f, 0.863f, 0.875f), HsvColor.FromHsv(0.950f, 0.665f, 0.981f) },
                    new Color[] { HsvColor.FromHsv(0.577f, 1, 1), HsvColor.FromHsv(0.655f, 0.702f, 0.82f), HsvColor.FromHsv(0.772f, 1, 1), HsvColor.FromHsv(0.655f, 0.702f, 0.82f) },
                    new Color[] { HsvColor.FromHsv(0, 0.824f, 0.733f), HsvColor.FromHsv(0.075f, 1, 0.922f), HsvColor.FromHsv(0.125f, 1, 1), HsvColor.FromHsv(0.334f, 1, 0.71f), HsvColor.FromHsv(0.125f, 1, 1), HsvColor.FromHsv(0.075f, 1, 0.922f) },
                    new Color[] { HsvColor.FromHsv(0.334f, 1, 0.71f), HsvColor.FromHsv(0.432f, 1, 0.745f), HsvColor.FromHsv(0.577f, 1, 1), HsvColor.FromHsv(0.627f, 0.702f, 0.82f), HsvColor.FromHsv(0.577f, 1, 1), HsvColor.FromHsv(0.432f, 1, 0.745f) },
                    new Color[] { HsvColor.FromHsv(0.577f, 1, 1), HsvColor.FromHsv(0.627f, 0.702f, 0.82f), HsvColor.FromHsv(0.772f, 1, 1), HsvColor.FromHsv(0.9f, 0.863f, 0.875f), HsvColor.FromHsv(0.772f, 1, 1), HsvColor.FromHsv(0.627f, 0.702f, 0.82f) },
                    new Color[] { HsvColor.FromHsv(0.772f, 1, 1), HsvColor.FromHsv(0.9f, 0.863f, 0.875f), HsvColor.FromHsv(0, 0.824f, 0.733f), HsvColor.FromHsv(0.075f, 1, 0.922f), HsvColor.FromHsv(0.125f, 1, 1), HsvColor.FromHsv(0.334f, 1, 0.71f), HsvColor.FromHsv(0.432f, 1, 0.745f), HsvColor.FromHsv(0.577f, 1, 1), HsvColor.FromHsv(0.627f, 0.702f, 0.82f) }
                };

        /// <summary>
        /// Takes one main color, splits it into HSV, precomputes shared shades, and has the switch
        /// return the one matching colorType. Most entries keep the hue and scale saturation or
        /// brightness. For example, with main brightness 0.8, mainColorDarker80 has brightness
        /// 0.64. Scaled values above 1, such as from the 1.25 factor, are passed to
        /// HsvColor.FromHsv as they are.
        /// </summary>
        public static Color GetColor(ColorTypes colorType, PaletteTypes palette, double foilAnimationSpeedMultiplier = 1, Color? customMainColor = null)
        {
            // A custom main color replaces the palette lookup completely, so palette and
            // foilAnimationSpeedMultiplier are then ignored.
            Color mainColor = (customMainColor.HasValue) ? customMainColor.Value : MainColor(palette, foilAnimationSpeedMultiplier);
            float mainHue;
            float mainSaturation;
            float mainBrightness;
            // Unity's Color.RGBToHSV returns hue, saturation and value each in the range 0 to 1,
            // and every derived shade below starts from these three values.
            Color.RGBToHSV(mainColor, out mainHue, out mainSaturation, out mainBrightness);

            // The three darker shades keep hue and saturation and scale only brightness, to 80%,
            // 75% and 60%.
            Color mainColorDarker80 = HsvColor.FromHsv(mainHue, mainSaturation, mainBrightness * 0.8f);
            Color mainColorDarker75 = HsvColor.FromHsv(mainHue, mainSaturation, mainBrightness * 0.75f);
            Color mainColorDarker60 = HsvColor.FromHsv(mainHue, mainSaturation, mainBrightness * 0.6f);
            // Fixed 0-255 channel values, the same for every palette. The status bar colors below
            // use it.
            Color orange = RgbColor.FromRgb(255, 180, 41);
            // Only the hue follows the palette. Saturation is fixed at 0.5 and brightness at 1,
            // whatever the main color's values are.
            Color mainColorSlightlyBrighterSaturated =
                HsvColor.FromHsv(mainHue, 0.5f, 1f);
            // Halves saturation and raises brightness by 25%. A main brightness of 0.9 becomes
            // 1.125 before FromHsv receives it.
            Color mainColorMuchBrighterLessSaturated = HsvColor.FromHsv(mainHue, mainSaturation * 0.5f, mainBrightness * 1.25f);
            // Built with the same ColorProgressToColor call as the foil animation, using black as
            // the first color and 0.35 as the progress.
            Color heartsShadow = RgbColor.ColorProgressToColor(Color.black, mainColor, 0.35f);
            Color buttonShadow = HsvColor.FromHsv(mainHue, mainSaturation, mainBrightness * 0.5f);
            Color buttonIconShadow = HsvColor.FromHsv(mainHue, mainSaturation, mainBrightness * 0.6f);
            Color iconLighterSaturated = HsvColor.FromHsv(mainHue, mainSaturation * 0.4f, mainBrightness * 1.2f);
            // These three grays are fixed and do not depend on the palette.
            Color lightGray = RgbColor.FromRgb(225, 225, 225);
            Color darkGray = RgbColor.FromRgb(48, 48, 48);
            Color littleLighterGray = RgbColor.FromRgb(150, 150, 150);
            Color red = Color.red;

            // Several cases return the same shade. GameFieldSign and Button both return
            // mainColorDarker80, and the hearts and floating-text hearts pairs share their two
            // shades.
            switch (colorType)
            {
                case ColorTypes.Background:
                    {
                        return mainColor;
                    }
                case ColorTypes.GameCharacterWarningSign:
                    {
                        return HsvColor.FromHsv(mainHue, mainSaturation, mainBrightness * 0.85f);
                    }
                case ColorTypes.GameFieldSign:
                    {
                        return mainColorDarker80;
                    }
                case ColorTypes.Button:
                    {
                        return mainColorDarker80;
                    }
                case ColorTypes.ButtonShadow:
                    {
                        return buttonShadow;
                    }
                case ColorTypes.ButtonIcon:
                    {
                        return HsvColor.FromHsv(mainHue, mainSaturation * 0.65f, mainBrightness * 1.2f);
                    }
                case ColorTypes.ButtonIconShadow:
                    {
                        return buttonIconShadow;
                    }
                case ColorTypes.TabPressed:
                    {
                        return RgbColor.ColorProgressToColor(mainColorDarker80, mainColor, 0.5f);
                    }
                case ColorTypes.GameCharacterFoodBarBackground:
                    {
                        return mainColorDarker75;
                    }
                case ColorTypes.GameCharacterFoodBarBorder:
                    {
                        return mainColorDarker60;
                    }
                case ColorTypes.GameCharacterFoodBarScale:
                    {
                        return HsvColor.FromHsv(mainHue, mainSaturation, mainBrightness * 0.15f);
                    }
                case ColorTypes.GameCharacterFoodBarFillStandard:
                    {
                        return mainColorSlightlyBrighterSaturated;
                    }
                case ColorTypes.GameCharacterFoodBarFillDecreasing:
                    {
                        return RgbColor.ColorProgressToColor(mainColorSlightlyBrighterSaturated, red, 0.3f);
                    }
                case ColorTypes.GameCharacterFoodBarFillFilled:
                    {
                        // Both saturation and brightness are fixed here, so of the main color only
                        // its hue carries over.
                        return HsvColor.FromHsv(mainHue, 0.235f, 1f); // White is to bright
                    }
                // Status bar background and border are the food bar shades combined with the fixed
                // orange at 0.1.
                case ColorTypes.GameCharacterStatusBarBackground:
                    {
                        return RgbColor.ColorProgressToColor(mainColorDarker75, orange, 0.1f);
                    }
                case ColorTypes.GameCharacterStatusBarBorder:
                    {
                        return RgbColor.ColorProgressToColor(mainColorDarker60, orange, 0.1f);
                    }
                case ColorTypes.GameCharacterStatusBarFill:
                    {
                        return orange;
                    }
                // The max-coins number and its shadow combine the fixed grays with the main color
                // at 0.55, while the plain coin number uses the grays unchanged.
                case ColorTypes.GameResourceCoinsMaxNumber:
                    {
                        return RgbColor.ColorProgressToColor(lightGray, mainColor, 0.55f);
                    }
                case ColorTypes.GameResourceCoinsMaxNumberShadow:
                    {
                        return RgbColor.ColorProgressToColor(darkGray, mainColor, 0.55f);
                    }
                case ColorTypes.GameResourceCoinsNumber:
                    {
                        return lightGray;
                    }
                case ColorTypes.GameResourceCoinsNumberShadow:
                    {
                        return darkGray;
                    }
                case ColorTypes.GameResourceHearts:
                    {
                        return mainColorMuchBrighterLessSaturated;
                    }
                case ColorTypes.GameResourceHeartsShadow:
                    {
                        return heartsShadow;
                    }
                case ColorTypes.White:
                    {
                        return Color.white;
                    }
                case ColorTypes.Black:
                    {
                        return Color.black;
                    }
                case ColorTypes.FloatingTextHearts:
                    {
                        return mainColorMuchBrighterLessSaturated;
                    }
                case ColorTypes.FloatingTextHeartsShadow:
                    {
                        return heartsShadow;
                    }
                case ColorTypes.BrightText:
                    {
                        return iconLighterSaturated;
                    }
                case ColorTypes.BrightTextShadow:
                    {
                        return HsvColor.FromHsv(mainHue, mainSaturation, mainBrightness * 0.6f);
                    }
                case ColorTypes.LockIcon:
                    {
                        return HsvColor.FromHsv(mainHue, mainSaturation * 0.8f, mainBrightness * 0.85f);
                    }
                case ColorTypes.LockIconShadow:
                    {
                        return HsvColor.FromHsv(mainHue, mainSaturation, mainBrightness * 0.6f);
                    }
                case ColorTypes.TabDarkPressed:
                    {
                        return RgbColor.ColorProgressToColor(mainColorDarker80, buttonIconShadow, 0.5f);
                    }
                case ColorTypes.MainMenuBarSubstrate:
                    {
                        return HsvColor.FromHsv(mainHue, mainSaturation * 0.825f, mainBrightness * 1.1f);
                    }
                case ColorTypes.MainMenuUpgradesNotUpgradedStep:
                    {
                        return HsvColor.FromHsv(mainHue, mainSaturation, mainBrightness * 0.7f);
                    }
                case ColorTypes.GuiGoldText:
                    {
                        // Both gold text colors are fixed HSV values and ignore the palette.
                        return HsvColor.FromHsv(0.145f, 1f, 1f);
                    }
                case ColorTypes.GuiGoldShadow:
                    {
                        return HsvColor.FromHsv(0.994f, 1f, 0.482f);
                    }
                case ColorTypes.GameResourceCoinsBarNumber:
                    {
                        return littleLighterGray;
                    }
                case ColorTypes.MainMenuHighlightedSubstrate:
                    {
                        return HsvColor.FromHsv(mainHue, mainSaturation * 0.55f, mainBrightness * 1.2f);
                    }
                case ColorTypes.MainMenuOpaqueSubstrate:
                    {
                        return RgbColor.ColorProgressToColor(mainColor, buttonShadow, 0.3f);
                    }
                case ColorTypes.NewItemAvailableWarning:
                    {
                        // Picks the half-brightness red when the main color is itself bright,
                        // saturated enough and has a hue on either side of 0; the hue range wraps
                        // through 0. For the row with HSV (0.9, 0.863, 0.875), brightness 0.875 ≥
                        // 0.557, the sum 1.738 ≥ 0.804 and hue 0.9 ≥ 0.783, so the branch is
                        // taken. For hue 0.577 the hue test fails and Color.red is returned.
                        if (mainBrightness >= 0.557f && (mainSaturation + mainBrightness) >= 0.804f && (mainHue <= 0.095f || mainHue >= 0.783f))
                        {
                            return HsvColor.FromHsv(0, 1, 0.5f);
                        }
                        else
                        {
                            return Color.red;
                        }
                    }
                case ColorTypes.AboutCreditsText:
                    {
                        return HsvColor.FromHsv(mainHue, mainSaturation * 0.6f, mainBrightness * 1.15f);
                    }
                case ColorTypes.AboutCreditsTextShadow:
                    {
                        return HsvColor.FromHsv(mainHue, mainSaturation, mainBrightness * 0.7f);
                    }
                default:
                    {
                        // Covers any value with no case, including the unnamed 39.
                        return Color.black;
                    }
            }
        }

        /// <summary>
        /// Guarded by the PalettesUnlocked flag being 1, so a repeat call changes nothing and only
        /// logs. A first call sets the flag and marks the palette as new unless it is already the
        /// current palette. It then refreshes the new-palettes icon and, if the palettes window is
        /// open, that window. When saveProgress is false nothing is saved here, and the caller must
        /// save PlayerState to keep the unlock.
        /// </summary>
        public static void UnlockPalette(PaletteTypes paletteType, bool saveProgress, bool updateNotificationsSchedule)
        {
            if (Main.PlayerState.PalettesUnlocked[(int)paletteType] != 1)
            {
                DebugGame.Log("Unlocked Palette" + paletteType);

                Main.PlayerState.PalettesUnlocked[(int)paletteType] = 1;

                // The palette already in use is not flagged as new.
                if (GameGui.CurrentPalette != paletteType)
                {
                    Main.PlayerState.AvailableNewPalettes.Add(paletteType);
                }

                GameGui.RefreshNewPalettesAvailableIcon();

                if (GameGui.ChangePalettesWindowVisible)
                {
                    GameGui.RefreshChangePalettesWindow(false);
                }

                if (saveProgress)
                {
                    // Passes a reason string naming the palette, together with the caller's
                    // notifications flag.
                    PlayerState.Save("palette unlocked: " + paletteType, updateNotificationsSchedule);
                }
            }
            else
            {
                DebugGame.Log("Palette" + paletteType + " is already unlocked");
            }
        }

        /// <summary>
        /// Only sets GameGui.CurrentPalette, which DifferenceBetweenFoilColors and UnlockPalette
        /// read. It neither checks that the palette is unlocked nor saves anything.
        /// </summary>
        public static void ChangePaletteAppearance(PaletteTypes palette)
        {
            GameGui.CurrentPalette = palette;
        }
    }
}
