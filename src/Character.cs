/*
 * Runs one on-screen character, which is a monster, a treasury or a trash can, in one of eight
 * slots. It slides the character in from the screen edge and back out, runs its patience,
 * satisfaction and stun timers, applies the effects of items fed to it, and keeps its sprites,
 * bars, warning sign and mouth animations in step. SpawnCharacter picks the class and color and
 * calls SetState(Appearing), which resets every per-visit value. Each unpaused frame, Update then
 * advances the slide, drains patience and satisfaction, closes the mouth once nothing is attached
 * and chains the animation clips. AddItemEffects is called as an item reaches the character. A
 * monster that reaches full satisfaction goes through SetSatisfied and one that empties goes
 * through SetNotSatisfied; both start the exit slide. Static counters, the forbidden-color slot
 * and the AllCharacters list are shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts
{
    /// <summary>
    /// Kept on a slot object that is registered once through SetCharacter and then reused for many
    /// visits; CharacterClass can change on each SpawnCharacter, but the child lookups in Awake
    /// follow the class set before Awake runs.
    /// </summary>
    public class Character : MonoBehaviour
    {
        /// <summary>
        /// Set on each appearance to the level's food count plus MaxSatisfactionShift (-0.001). A
        /// count of 3 gives 2.999, so whole-number sums of food reach it despite float rounding.
        /// </summary>
        public float MaxSatisfaction;
        public CharacterClasses CharacterClass;
        /// <summary>
        /// Progress of the current slide, from 0 up to MaxAppearAnimation, counted in
        /// game-speed-scaled seconds; SetState resets it to 0 on every transition.
        /// </summary>
        public float AppearAnimation;
        /// <summary>
        /// Lifecycle runs Disappeared, Appearing, Appeared, Disappearing and back to Disappeared;
        /// RemoveCharacter jumps straight to Disappeared.
        /// </summary>
        public State CurrentState;
        public CharacterPlaces CharacterPlace;
        /// <summary>
        /// Counts down in game time while the monster is Appeared; at 0 or below the monster is out
        /// of patience and its satisfaction starts draining.
        /// </summary>
        public float Patience;
        public float Satisfaction;
        /// <summary>
        /// Reset to 0 on appearing and on disappearing; while it is nonzero the mouth is not closed
        /// by TryToCloseMouth and the monster does not leave.
        /// </summary>
        public int ItemsAttachedNumber;
        public int NotUsedItemsAttachedNumber;
        public MonsterColors.Colors SkinColor;
        /// <summary>
        /// Grace window restarted at 0.1 game seconds by every fed item; a satisfied monster only
        /// leaves once it has run out.
        /// </summary>
        public float WaitForNextFoodTimeLeft;

        /// <summary>
        /// Reset to 1 on each appearance, so every monster starts one step into its food bar.
        /// </summary>
        public float StartSatisfaction;

        /// <summary>
        /// Holds the stun time at the moment the stun was set, so the status bar fill is
        /// StunnedTime / MaxStunnedTime, running from 1 down to 0.
        /// </summary>
        public float MaxStunnedTime;
        public float StunnedTime;

        /// <summary>
        /// While true, LateUpdate repositions the skins every frame; SetAnimation sets it only for
        /// Opening, Closing and JoyClosing.
        /// </summary>
        public bool SkinsAnimationCheckingEnabled;

        /// <summary>
        /// Cached in Awake to avoid repeated component lookups; a trash can only fills the mouth
        /// fields and _spriteGameRenderer, and every other reference stays null for it.
        /// </summary>
        private Transform _transform;
        private GameObject _gameObject;
        private tk2dSprite _spriteFace;
        private tk2dSprite _spriteMouth;
        private tk2dSprite _spriteTopSkin;
        private tk2dSprite _spriteBottomSkin;
        private SpriteGameRenderer _scriptTopSkin;
        private SpriteGameRenderer _scriptBottomSkin;
        private tk2dSprite _spriteItemBackground;
        private GameObject _sushiHint;
        private tk2dSprite _spriteSushiHint;
        private Transform _transformWarningSign;
        private tk2dSprite _spriteWarningSign;
        private tk2dSpriteAnimator _animatorWarningSign;
        private SpriteGameRenderer _sushiHintGameRenderer;
        private SpriteGameRenderer _warningSignGameRenderer;
        private SpriteGameRenderer _statusBarsSpriteGameRenderer;
        private GameObject _foodBar;
        private SpriteGameRenderer _scriptFoodBarFill;
        private tk2dClippedSprite _spriteFoodBarFill;
        private tk2dSprite _spriteFoodBarBorders;
        private tk2dSpriteAnimator _spriteFoodBarFillAnimator;
        private tk2dSprite _spriteFoodBarScale;
        private tk2dSprite _spriteFoodBarDecrease;
        private GameObject _statusBar;
        private tk2dSprite _spriteStatusBarBorders;
        private tk2dClippedSprite _spriteStatusBarFill;
        private SpriteGameRenderer _spriteGameRenderer;
        private tk2dSpriteAnimator _spriteFaceAnimator;
        private tk2dSpriteAnimator _spriteMouthAnimator;

        private TextMesh _treasuresNumber;

        private GameObject _treasuryParts;

        /// <summary>
        /// Incremented in SpawnCharacter for a monster and decremented only when a Disappearing
        /// monster finishes its exit slide in MovingCharacter.
        /// </summary>
        public static int NumberOfAliveCharacters = 0;
        /// <summary>
        /// Treasury counterpart of NumberOfAliveCharacters, kept the same way.
        /// </summary>
        public static int NumberOfAliveTreasuries = 0;

        /// <summary>
        /// Drives the clip chaining in CheckForAnimationEnd and several guards that keep the sad
        /// face or the satisfaction drain off while the mouth is in motion.
        /// </summary>
        public Animation LastAnimation;

        /// <summary>
        /// Shine strength from 0 to 1, set to 1 by a collected treasure and decayed in
        /// UpdateParameters at 3 per real second, so a full shine fades in about a third of a
        /// second.
        /// </summary>
        private float treasuryShining;

        /// <summary>
        /// Trash objects skip most child lookups and every bar, so code that touches those fields
        /// checks the class first.
        /// </summary>
        public enum CharacterClasses
        {
            Monster,
            Treasury,
            Trash,
        }

        /// <summary>
        /// The order matters: the first six values are the side slots scanned by
        /// CheckForMaxSameColors, and each value's int indexes AllCharacters in CharacterByPlace.
        /// </summary>
        public enum CharacterPlaces
        {
            LeftDown,
            LeftMiddle,
            LeftUp,
            RightUp,
            RightMiddle,
            RightDown,
            Down,
            Up,
        }

        /// <summary>
        /// Drives both position, through ChangeSpritesPosition interpolation, and which per-frame
        /// logic runs.
        /// </summary>
        public enum State
        {
            Disappeared,
            Appearing,
            Appeared,
            Disappearing,
        }

        /// <summary>
        /// Value names are appended to clip and sprite names in SetAnimation and
        /// CheckForAnimationEnd, so renaming a value changes the asset it looks up.
        /// </summary>
        public enum Animation
        {
            Idle,
            Opening,
            Open,
            Closing,
            Chewing,
            Sad,
            JoyClosing,
            JoyLeave,
            SadLeave,
            Stunned,
        }

        /// <summary>
        /// Universal means no color is forbidden. CheckForMaxSameColors sets a color here, and
        /// SetRandomSkinColor excludes it for one pick and then clears it.
        /// </summary>
        public static MonsterColors.Colors TemporarilyForbiddenSkinColor = MonsterColors.Colors.Universal;
        /// <summary>
        /// Filled by SetCharacter; CharacterByPlace and the first-six scan expect the entries to
        /// follow CharacterPlaces order.
        /// </summary>
        public static List<GameObject> AllCharacters = new List<GameObject>();

        /// <summary>
        /// Face sprite names are split on this word, and the text after it, such as "Open7",
        /// selects the skin offset in GetSkinAnimatedHeight.
        /// </summary>
        private string[] SkinsSpriteNameSplitWord = { "Face" };

        /// <summary>
        /// Offsets in game-field units for the coin and heart floating text, mirrored per side by
        /// DirectionedFloatingPositionShift.
        /// </summary>
        private readonly Vector2 FloatingTextShiftOnCharacter = new Vector2(0f, -0.025f);
        private readonly Vector2 FloatingTextShiftNearCharacter = new Vector2(0f, 0.08f);

        private const float OneLapTime = 285.71426f; // game seconds

        private const float LessThanOneLapTime = 245.71426f; // game seconds
        private const float MoreThanOneLapTime = 325.71426f; // game seconds

        /// <summary>
        /// Patience threshold below which a monster's warning sign fades in; at full threshold the
        /// sign is hidden and at 0 patience it is fully shown.
        /// </summary>
        private const float WarningSignTime = 285.71426f; // game seconds

        /// <summary>
        /// Number of side slots, LeftDown through RightDown, which take enum values 0 to 5.
        /// </summary>
        public const int CommonCharactersLimit = 6;

        /// <summary>
        /// Caps a partial food bar at 95% so the bar only looks full when satisfaction really
        /// reaches the maximum.
        /// </summary>
        private const float MaxSatisfactionPercentOnFoodBar = 0.95f;

        /// <summary>
        /// Base drain per game second, multiplied by the level and upgrade factors in
        /// UpdateParameters.
        /// </summary>
        private const float SatisfactionDecreaseSpeedConst = 0.003f; // satisfaction per sec
        /// <summary>
        /// Base patience in game seconds, multiplied by the level's MaxPatience and the patience
        /// upgrade factor in SetMaxPatience.
        /// </summary>
        private const float MaxPatienceConst = 531.4285f; // sec

        /// <summary>
        /// Length of one slide in game-speed-scaled seconds; AppearAnimation / MaxAppearAnimation
        /// is the 0 to 1 interpolation factor.
        /// </summary>
        private const float MaxAppearAnimation = 25;

        /// <summary>
        /// Off-screen x positions for side characters before the safe-area inset is added.
        /// </summary>
        private const float PlacePositionLeftSideDisappearedConst = -0.625f;
        private const float PlacePositionRightSideDisappearedConst = 0.625f;
        
        /// <summary>
        /// Resting x distance from the center for side characters; the left side uses the negative
        /// value.
        /// </summary>
        private const float PlacePositionSideAppeared = 0.375f;

        private const float PlacePositionDown = -0.22f;
        private const float PlacePositionUp = 0.22f;
        private const float PlacePositionMiddle = 0f;

        /// <summary>
        /// Resting and off-screen y positions for the trash cans at the bottom and top edges.
        /// </summary>
        private const float PlacePositionTrashDownAppeared = -0.4f;
        private const float PlacePositionTrashUpAppeared = 0.4f;

        private const float PlacePositionTrashDownDisappearedConst = -0.65f;
        private const float PlacePositionTrashUpDisappearedConst = 0.65f;

        /// <summary>
        /// Pushes the left start point further out by the left safe-area inset divided by
        /// GameScreen.GameFieldSize(). With an inset of 100 and a field size of 1000 it gives
        /// -0.625 - 0.1 = -0.725, so the character still starts beyond the visible area. DebugGame
        /// can substitute a custom safe area.
        /// </summary>
        private float PlacePositionLeftSideDisappeared()
        {
            return DebugGame.UseCustomScreenSafeArea ? (PlacePositionLeftSideDisappearedConst - DebugGame.CustomScreenSafeArea.x / GameScreen.GameFieldSize()) : (PlacePositionLeftSideDisappearedConst - Screen.safeArea.x / GameScreen.GameFieldSize());
        }

        /// <summary>
        /// Right-side counterpart: adds the gap between the safe area's right edge and
        /// Screen.width, converted the same way.
        /// </summary>
        private float PlacePositionRightSideDisappeared()
        {
            return DebugGame.UseCustomScreenSafeArea ? (PlacePositionRightSideDisappearedConst + (Screen.width - DebugGame.CustomScreenSafeArea.xMax) / GameScreen.GameFieldSize()) : (PlacePositionRightSideDisappearedConst + (Screen.width - Screen.safeArea.xMax) / GameScreen.GameFieldSize());
        }

        /// <summary>
        /// Lowers the bottom trash start point by the bottom safe-area inset.
        /// </summary>
        private float PlacePositionTrashDownDisappeared()
        {
            return DebugGame.UseCustomScreenSafeArea ? (PlacePositionTrashDownDisappearedConst - DebugGame.CustomScreenSafeArea.y / GameScreen.GameFieldSize()) : (PlacePositionTrashDownDisappearedConst - Screen.safeArea.y / GameScreen.GameFieldSize());
        }

        /// <summary>
        /// Raises the top trash start point by the gap between the safe area's top edge and
        /// Screen.height.
        /// </summary>
        private float PlacePositionTrashUpDisappeared()
        {
            return DebugGame.UseCustomScreenSafeArea ? (PlacePositionTrashUpDisappearedConst + (Screen.height - DebugGame.CustomScreenSafeArea.yMax) / GameScreen.GameFieldSize()) : (PlacePositionTrashUpDisappearedConst + (Screen.height - Screen.safeArea.yMax) / GameScreen.GameFieldSize());
        }

        private const float MaxSatisfactionStatusBarTransparency = 0.5f;

        /// <summary>
        /// Grace time written into WaitForNextFoodTimeLeft by every item.
        /// </summary>
        private const float WaitForNextFoodTime = 0.1f; // sec

        /// <summary>
        /// Subtracted from the level's food count to form MaxSatisfaction, so float sums of whole
        /// foods pass the &gt;= checks.
        /// </summary>
        private const float MaxSatisfactionShift = -0.001f;

        /// <summary>
        /// Both x shifts are 0, so for side slots DirectionedFloatingPositionShift returns the base
        /// vector unchanged.
        /// </summary>
        private const float FloatingTextDirectionedXShiftOnCharacter = 0f;
        private const float FloatingTextDirectionedXShiftNearCharacter = 0f;

        /// <summary>
        /// Shine decays from TreasuryShiningMax at TreasuryShiningChangeSpeed per second and
        /// enlarges the number by up to 25% at full shine.
        /// </summary>
        private const float TreasuryShiningMax = 1f;
        private const float TreasuryShiningChangeSpeed = 3f;
        private const float TreasuryShiningFontSizeChange = 0.25f;

        /// <summary>
        /// End points of the color interpolation applied to the treasure counter while it shines.
        /// </summary>
        private readonly Color TreasureNumberColorStandard = RgbColor.FromRgb(255, 185, 42);
        private readonly Color TreasureNumberColorShining = RgbColor.FromRgb(255, 225, 20);

        /// <summary>
        /// Stun length set when a treasury receives food; the stun upgrade factor speeds up how
        /// fast it counts down.
        /// </summary>
        private const float TreasuryStunnedMaxTime = 817.1428f;

        /// <summary>
        /// Trash only has a Mouth child, so every other child lookup is limited to monsters and
        /// treasuries; Transform.Find returning null for a missing path would fail at the
        /// GetComponent call.
        /// </summary>
        private void Awake()
        {
            _transform = transform;
            _gameObject = gameObject;

            _spriteMouth = _transform.Find("Mouth").GetComponent<tk2dSprite>();
            _spriteMouthAnimator = _transform.Find("Mouth").GetComponent<tk2dSpriteAnimator>();
            _spriteGameRenderer = _transform.GetComponent<SpriteGameRenderer>();

            if (CharacterClass != CharacterClasses.Trash)
            {
                _spriteFace = _transform.Find("Face").GetComponent<tk2dSprite>();
                _spriteFaceAnimator = _transform.Find("Face").GetComponent<tk2dSpriteAnimator>();

                _spriteTopSkin = _transform.Find("Face/TopSkin").GetComponent<tk2dSprite>();
                _spriteBottomSkin = _transform.Find("Face/BottomSkin").GetComponent<tk2dSprite>();
                _scriptTopSkin = _transform.Find("Face/TopSkin").GetComponent<SpriteGameRenderer>();
                _scriptBottomSkin = _transform.Find("Face/BottomSkin").GetComponent<SpriteGameRenderer>();

                _spriteItemBackground = _transform.Find("ItemBackground").GetComponent<tk2dSprite>();

                _sushiHint = _transform.Find("SushiHint").gameObject;
                _spriteSushiHint = _transform.Find("SushiHint").GetComponent<tk2dSprite>();

                _transformWarningSign = _transform.Find("WarningSign");
                _spriteWarningSign = _transformWarningSign.GetComponent<tk2dSprite>();
                _animatorWarningSign = _transformWarningSign.GetComponent<tk2dSpriteAnimator>();

                _sushiHintGameRenderer = _sushiHint.GetComponent<SpriteGameRenderer>();
                _warningSignGameRenderer = _transformWarningSign.GetComponent<SpriteGameRenderer>();

                _statusBarsSpriteGameRenderer = _transform.Find("StatusBars").GetComponent<SpriteGameRenderer>();

                _foodBar = _transform.Find("StatusBars/FoodBar").gameObject;
                _scriptFoodBarFill = _transform.Find("StatusBars/FoodBar/Fill").gameObject.GetComponent<SpriteGameRenderer>();
                _spriteFoodBarFill = _transform.Find("StatusBars/FoodBar/Fill").GetComponent<tk2dClippedSprite>();
                _spriteFoodBarScale = _transform.Find("StatusBars/FoodBar/Scale").GetComponent<tk2dSprite>();
                _spriteFoodBarDecrease = _transform.Find("StatusBars/FoodBar/Decrease").GetComponent<tk2dSprite>();
                _spriteFoodBarBorders = _transform.Find("StatusBars/FoodBar/Borders").GetComponent<tk2dSprite>();
                _spriteFoodBarFillAnimator = _transform.Find("StatusBars/FoodBar/Fill").GetComponent<tk2dSpriteAnimator>();

                _statusBar = _transform.Find("StatusBars/StatusBar").gameObject;
                _spriteStatusBarBorders = _transform.Find("StatusBars/StatusBar/Borders").GetComponent<tk2dSprite>();
                _spriteStatusBarFill = _transform.Find("StatusBars/StatusBar/Fill").GetComponent<tk2dClippedSprite>();

                _treasuresNumber = _transform.Find("TreasuryParts/NumberParent/Number").GetComponent<TextMesh>();
                _treasuryParts = _transform.Find("TreasuryParts").gameObject;
            }
        }

        private void Start()
        {
        }

        /// <summary>
        /// Skipped while Gameplay.GamePaused, so slides, patience, stun and animation chaining all
        /// freeze. Movement runs first, so a character that finishes appearing this frame has its
        /// patience ticked in the same frame.
        /// </summary>
        private void Update()
        {
            if (!Gameplay.GamePaused)
            {
                MovingCharacter();
                UpdateParameters();
                TryToCloseMouth();
                CheckForAnimationEnd();
            }
        }

        /// <summary>
        /// Skin offsets depend on the face's current sprite name, so they are re-read every frame
        /// while SkinsAnimationCheckingEnabled is set.
        /// </summary>
        private void LateUpdate()
        {
            if (SkinsAnimationCheckingEnabled)
            {
                AnimateSkins();
            }
        }

        /// <summary>
        /// Advances the slide counter while Appearing or Disappearing, and also while out of
        /// patience because IsChanging includes that case. In Appeared the counter has no
        /// positional effect, and it only keeps the position refreshed. At CurrentGameSpeed 10, the
        /// 25-unit slide takes 2.5 real seconds.
        /// </summary>
        private void MovingCharacter()
        {
            if (IsChanging())
            {
                if (AppearAnimation < MaxAppearAnimation)
                {
                    AppearAnimation += GameTime.CurrentGameSpeed * Time.deltaTime;
                }

                // An overshoot past 25 is harmless because SetState resets AppearAnimation to 0
                // before the position is recomputed.
                if (AppearAnimation >= MaxAppearAnimation)
                {
                    if (CurrentState == State.Appearing)
                    {
                        SetState(State.Appeared);
                    }
                    else if (CurrentState == State.Disappearing)
                    {
                        // Alive counters drop only when the exit slide completes, not when leaving
                        // starts, so a leaving character still counts toward the limits.
                        if (CharacterClass == CharacterClasses.Monster)
                        {
                            NumberOfAliveCharacters--;
                        }
                        else if (CharacterClass == CharacterClasses.Treasury)
                        {
                            NumberOfAliveTreasuries--;
                        }
                        SetState(State.Disappeared);
                    }
                }

                ChangeSpritesPosition();
            }
        }

        /// <summary>
        /// Per-frame simulation. For a monster it handles the grace timer, the satisfied check, the
        /// patience countdown and the satisfaction drain. For a treasury it handles leaving when no
        /// treasures remain and fading its shine. For every class it runs the stun countdown.
        /// </summary>
        private void UpdateParameters()
        {
            if (CharacterClass == CharacterClasses.Monster)
            {
                if (Appeared())
                {
                    // Stays 0 unless patience crossed zero in this very frame, so on later frames
                    // the drain applies the whole frame step.
                    var frameFractionBeforePatienceOut = 0f;

                    if (WaitForNextFoodTimeLeft > 0)
                    {
                        // The grace timer is clamped at 0 so the <= 0 checks elsewhere hold as
                        // soon as it expires.
                        WaitForNextFoodTimeLeft -= GameTime.CurrentGameSpeed * Time.deltaTime;
                        if (WaitForNextFoodTimeLeft < 0)
                        {
                            WaitForNextFoodTimeLeft = 0f;
                        }
                    }

                    // The satisfied exit waits until satisfaction is at max, nothing is attached
                    // and the grace window is over; SetMaxSatisfaction may already have triggered
                    // it earlier.
                    if (Satisfaction >= MaxSatisfaction && NoItemsAttached() && WaitForNextFoodTimeLeft <= 0)
                    {
                        SetSatisfied();
                    }

                    if (!OutOfPatience())
                    {
                        // In the tutorial, patience only ticks in the RefreshPatience step and
                        // from FeedDifferentColors onward, compared by enum order, so earlier
                        // steps cannot be lost by timeout.
                        if (!Level.CurrentLevelIsTutorial() || Tutorial.CurrentTutorialStep == Tutorial.TutorialSteps.RefreshPatience || Tutorial.CurrentTutorialStep >= Tutorial.TutorialSteps.FeedDifferentColors)
                        {
                            // Routed through SetPatience so the warning sign's size and
                            // transparency follow the countdown every frame.
                            SetPatience(Patience - GameTime.CurrentGameSpeed * Time.deltaTime);
                        }

                        if (Patience <= 0)
                        {
                            // Fraction of this frame's patience step that was still above zero; it
                            // is subtracted from the satisfaction loss below so the frame that runs
                            // out only loses satisfaction for the time spent past zero. Example:
                            // patience 2 with a step of 5 gives -3, and 1 + (-3 / 5) = 0.4, so the
                            // loss factor is 1 - 0.4 = 0.6.
                            frameFractionBeforePatienceOut = (1f + Patience / (GameTime.CurrentGameSpeed * Time.deltaTime));
                            // ChangeWarningSign clamps negative patience to 0, so writing 0
                            // directly here leaves the sign matching the SetPatience call made
                            // earlier this frame.
                            Patience = 0f;
                            ChangeBarFillColor();
                        
                            // The sad face is not applied while the mouth is Opening, Open or
                            // Closing, so feeding is not cut off; CheckForAnimationEnd switches to
                            // Sad after Closing when patience is gone.
                            if ((LastAnimation != Animation.Opening) && LastAnimation != Animation.Closing && (LastAnimation != Animation.Open))
                            {
                                SetAnimation(Animation.Sad);
                            }
                            ChangeSpritesPosition();
                        }
                    }

                    // Satisfaction drains only while out of patience and while the mouth is not
                    // opening, open or closing, so feeding pauses the drain.
                    if (OutOfPatience() && (LastAnimation != Animation.Open) && LastAnimation != Animation.Opening && LastAnimation != Animation.Closing)
                    {
                        if (Satisfaction > 0)
                        {
                            // Loss equals the level speed times 0.003 times the upgrade factor
                            // times the game-time step. With both factors at 1, a starting
                            // satisfaction of 1 lasts 1 / 0.003, about 333 game seconds.
                            Satisfaction -= (1 - frameFractionBeforePatienceOut) * Level.Features.SatisfactionDecreaseSpeed * SatisfactionDecreaseSpeedConst * (float)Upgrades.UpgradedNumber(Upgrades.UpgradeType.MonsterLosingSatisfactionSpeed) * GameTime.CurrentGameSpeed * Time.deltaTime;
                        }

                        // A monster only leaves unhappy once nothing is attached and the player is
                        // not aiming at it, so an item already on its way can still land.
                        if (Satisfaction <= 0 && NoItemsAttached() && !IsFocused())
                        {
                            SetNotSatisfied();
                        }
                    }
                }

                // Exists is also true during both slides, so the food bar and arrow keep updating
                // while the monster moves in or out.
                if (Exists())
                {
                    ChangeFoodBarFill();

                    ChangeFoodBarDecreaseArrow();
                }
            }
            else if (CharacterClass == CharacterClasses.Treasury && Appeared())
            {
                // A treasury leaves when the global treasure count is zero, nothing is attached
                // and it is not stunned.
                if (FoodSnakeScript.NumberOfTreasures <= 0 && NoItemsAttached() && StunnedTime <= 0)
                {
                    Sounds.PlaySound(Sounds.Library.TreasuryLeaving, Sounds.SoundPriority.Important);
                    SetState(State.Disappearing);
                }

                // The shine fade uses raw Time.deltaTime, so it runs at the same real speed at any
                // game speed.
                if (treasuryShining > 0)
                {
                    treasuryShining -= TreasuryShiningChangeSpeed * Time.deltaTime;
                    if (treasuryShining < 0)
                    {
                        treasuryShining = 0;
                    }
                    UpdateTreasuresNumberColorAndSize();
                }
            }

            // The stun bar clip is recomputed for every non-trash character each frame, even while
            // the bar object is inactive.
            if (DoesCharacterSupportStatusBars())
            {
                ChangeStatusBarFill();
            }

            // Stun counts down faster with the stun upgrade factor. With a factor of 2 at game
            // speed 1, the 817.14 stun ends after about 408.6 game seconds, and crossing zero
            // re-enables the treasury with a sound.
            if (StunnedTime > 0f)
            {
                StunnedTime -= (float)Upgrades.UpgradedNumber(Upgrades.UpgradeType.TreasuryLosingStunSpeed) * GameTime.CurrentGameSpeed * Time.deltaTime;
                if (StunnedTime <= 0)
                {
                    SetStunStatus(0, true);
                }
            }
        }

        /// <summary>
        /// Shows the warning only for a monster with patience at or below WarningSignTime and
        /// nothing attached, and hides it otherwise. warningShift rises from 0 to 1 as patience
        /// drains. At patience 142.86 the shift is 0.5, the alpha is 0.5^0.4, about 0.76, and the
        /// scale is 0.5.
        /// </summary>
        private void ChangeWarningSign()
        {
            var patience = Patience;
            if (patience < 0)
            {
                patience = 0;
            }

            if (CharacterClass == CharacterClasses.Monster && patience <= WarningSignTime && ItemsAttachedNumber <= 0)
            {
                var warningShift = 1 - (patience / WarningSignTime);

                var warningTransparency = 0f;
                if (warningShift >= 1)
                {
                    warningTransparency = 1.0f;
                }
                else
                {
                    // The 0.4 exponent makes the sign visible early: a shift of only 0.1 already
                    // gives an alpha of about 0.40.
                    warningTransparency = Mathf.Pow(warningShift, 0.4f);
                }

                var scaleProgress = warningShift;

                // Scale never drops below 0.2, which is also the resting scale used when the sign
                // is hidden.
                if (scaleProgress < 0.2f)
                {
                    scaleProgress = 0.2f;
                }

                // The idle clip plays only when patience is fully gone, and the appearing clip
                // plays while it is still draining.
                if (warningShift >= 1)
                {
                    _animatorWarningSign.Play("MonsterWarningSignIdle");
                }
                else
                {
                    _animatorWarningSign.Play("MonsterWarningSignAppearing");
                }

                _spriteWarningSign.color = RgbColor.AddTransparencyToColor(ColorPalettes.GetColor(ColorPalettes.ColorTypes.GameCharacterWarningSign, GameGui.CurrentPalette), warningTransparency);
                _transformWarningSign.localScale = new Vector3(scaleProgress, scaleProgress, scaleProgress);
            }
            else if (CharacterClass != CharacterClasses.Trash)
            {
                // Hiding writes only when a value differs, so repeated calls on a hidden sign
                // change nothing; trash has no warning sign and is excluded.
                if (_spriteWarningSign.color.a > 0)
                {
                    _spriteWarningSign.color = RgbColor.AddTransparencyToColor(ColorPalettes.GetColor(ColorPalettes.ColorTypes.GameCharacterWarningSign, GameGui.CurrentPalette), 0f);
                }
                if (_transformWarningSign.localScale.x != 0.2f)
                {
                    _transformWarningSign.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                }
            }
        }

        /// <summary>
        /// Sets both the current and the maximum stun, so the status bar starts full. For a
        /// treasury, a first stun plays the disable sound and a re-stun of an already stunned
        /// treasury plays the swallow sound. The treasure counter is hidden while stunned. A value
        /// of 0 ends the stun and restores the Idle sprites.
        /// </summary>
        private void SetStunStatus(float stunTime, bool playSounds = true)
        {
            var beforeStunTime = StunnedTime;

            StunnedTime = stunTime;
            MaxStunnedTime = StunnedTime;
            if (StunnedTime > 0)
            {
                // The status bar is shown for any class given a positive stun; within this class
                // only AddItemEffects passes a positive time, and only for treasuries.
                _statusBar.SetActive(true);
                if (CharacterClass == CharacterClasses.Treasury)
                {
                    if (playSounds)
                    {
                        if (beforeStunTime <= 0)
                        {
                            Sounds.PlaySound(Sounds.Library.TreasuryDisable, Sounds.SoundPriority.Important);
                        }
                        else
                        {
                            Sounds.PlaySound(Sounds.Library.TreasuryStunnedSwallow, Sounds.SoundPriority.Important);
                        }
                    }
                    _treasuryParts.SetActive(false);
                    SetAnimation(Animation.Stunned);
                }
            }
            else
            {
                _statusBar.SetActive(false);
                if (CharacterClass == CharacterClasses.Treasury)
                {
                    if (playSounds)
                    {
                        Sounds.PlaySound(Sounds.Library.TreasuryEnable, Sounds.SoundPriority.Important);
                    }
                    _treasuryParts.SetActive(true);
                    SetAnimation(Animation.Idle);
                }
            }
        }

        /// <summary>
        /// Scales the counter's tier font size by up to 25% and blends its color by the shine
        /// progress. With under 100 treasures at progress 0.5, the size is 0.005 × 1.125 = 0.005625
        /// and the color is halfway between the two.
        /// </summary>
        private void UpdateTreasuresNumberColorAndSize()
        {
            // number font size, color

            var progress = treasuryShining / TreasuryShiningMax;

            _treasuresNumber.characterSize = TreasureNumberCurrentFontSize() * (1 + TreasuryShiningFontSizeChange * progress);

            _treasuresNumber.color = RgbColor.ColorProgressToColor(TreasureNumberColorStandard, TreasureNumberColorShining, progress);
        }

        /// <summary>
        /// Restarts the shine at full strength; UpdateParameters then fades it each frame.
        /// </summary>
        private void ShowTreasuryShining()
        {
            treasuryShining = TreasuryShiningMax;
            UpdateTreasuresNumberColorAndSize();
        }

        /// <summary>
        /// The decrease arrow is fully opaque while out of patience, when satisfaction drains, and
        /// transparent otherwise; only alpha changes, and the RGB is kept.
        /// </summary>
        private void ChangeFoodBarDecreaseArrow()
        {
            if (OutOfPatience())
            {
                _spriteFoodBarDecrease.color = RgbColor.AddTransparencyToColor(_spriteFoodBarDecrease.color, 1.0f);
            }
            else
            {
                _spriteFoodBarDecrease.color = RgbColor.AddTransparencyToColor(_spriteFoodBarDecrease.color, 0f);
            }
        }

        /// <summary>
        /// Called once per item that reaches this character. It restarts the grace timer and plays
        /// the swallow sound. Matching or universal food raises a monster's satisfaction, and any
        /// other food or treasure lowers it. Food stuns a treasury. Treasure given to a treasury
        /// that is not stunned adds to the resources and achievements.
        /// </summary>
        public void AddItemEffects(Item.ItemClasses itemClass, Item.ItemSubclasses itemSubclass, MonsterColors.Colors itemSkinColor)
        {
            WaitForNextFoodTimeLeft = WaitForNextFoodTime;

            // Any item given to a trash can counts toward trash objectives, and NoTrashCans fails
            // on the first use.
            if (CharacterClass == CharacterClasses.Trash)
            {
                ObjectivesProgress.FailObjectivesOfType(LevelFeatures.Objective.NoTrashCans);
                ObjectivesProgress.CurrentTrashCanFed = true;
                ObjectivesProgress.IncreaseProgressObjectivesOfType(LevelFeatures.Objective.ThrowInTrashCans, 1);
            }

            if (CharacterClass == CharacterClasses.Trash)
            {
                Sounds.PlaySound(Sounds.Library.TrashSwallow, Sounds.SoundPriority.Minor);
            }
            else if (CharacterClass == CharacterClasses.Monster)
            {
                Sounds.PlaySound(Sounds.Library.MonsterSwallowItem, Sounds.SoundPriority.Minor);
            }

            if (itemClass == Item.ItemClasses.Food)
            {
                if (CharacterClass == CharacterClasses.Monster)
                {
                    // Overfeed is counted when the monster was already at max before this item
                    // arrived.
                    if (Satisfaction >= MaxSatisfaction)
                    {
                        ObjectivesProgress.IncreaseProgressObjectivesOfType(LevelFeatures.Objective.Overfeed, 1);
                    }

                    // Universal-colored food counts as matching for every monster.
                    if (itemSkinColor == SkinColor || itemSkinColor == MonsterColors.Colors.Universal)
                    {
                        // GoodFoodInARow counts matching foods since the mouth last opened,
                        // because OpenMouth resets it. A second one within the same opening fails
                        // FeedOneByOne.
                        ObjectivesProgress.GoodFoodInARow++;
                        if (ObjectivesProgress.GoodFoodInARow > 1)
                        {
                            ObjectivesProgress.FailObjectivesOfType(LevelFeatures.Objective.FeedOneByOne);
                        }
                        
                        if (itemSubclass == Item.ItemSubclasses.Single)
                        {
                            // Single food adds 1 and group food adds 2. Rainbow sushi adds the
                            // upgrade factor, so a factor of 3 fills three steps at once.
                            AddSatisfaction(1);
                        }
                        else if (itemSubclass == Item.ItemSubclasses.Group)
                        {
                            Achievements.AddProgress(1, false, true,
                                Achievements.AchievementType.CollectGroupFood20,
                                Achievements.AchievementType.CollectGroupFood30,
                                Achievements.AchievementType.CollectGroupFood50,
                                Achievements.AchievementType.CollectGroupFood100,
                                Achievements.AchievementType.CollectGroupFood200,
                                Achievements.AchievementType.CollectGroupFood300,
                                Achievements.AchievementType.CollectGroupFood400);

                            AddSatisfaction(2);
                        }
                        else if (itemSubclass == Item.ItemSubclasses.RainbowSushi)
                        {
                            Achievements.AddProgress(1, false, true,
                                Achievements.AchievementType.CollectRainbowSushi10,
                                Achievements.AchievementType.CollectRainbowSushi25,
                                Achievements.AchievementType.CollectRainbowSushi50);

                            AddSatisfaction((float)Upgrades.UpgradedNumber(Upgrades.UpgradeType.RainbowSushiSatisfaction));
                        }
                    }
                    else
                    {
                        // Wrong food counts as a mistake and adds -1. AddSatisfaction then also
                        // drops patience to 0, which starts the drain at once.
                        ObjectivesProgress.IncreaseProgressObjectivesOfType(LevelFeatures.Objective.FeedWrongFood, 1);
                        ObjectivesProgress.OneWrongFoodPerMonsterFed = true;
                        // If exactly one good food came before this wrong one, a single-food run
                        // has just ended, so NoSingleFood fails; the same check runs again when
                        // the mouth closes.
                        if (ObjectivesProgress.GoodFoodInARow == 1)
                        {
                            ObjectivesProgress.FailObjectivesOfType(LevelFeatures.Objective.NoSingleFood);
                        }
                        ObjectivesProgress.GoodFoodInARow = 0;
                        ObjectivesProgress.FailObjectivesOfType(LevelFeatures.Objective.NoWrongFood);
                        AddSatisfaction(-1);
                    }
                }
                else if (CharacterClass == CharacterClasses.Treasury)
                {
                    // Food given to a treasury only stuns it, and while stunned its treasure
                    // branch below is skipped.
                    SetStunStatus(TreasuryStunnedMaxTime, true);
                }
            }
            else if (itemClass == Item.ItemClasses.Treasure)
            {
                if (CharacterClass == CharacterClasses.Monster)
                {
                    // Treasure given to a monster is handled exactly like wrong-colored food.
                    ObjectivesProgress.IncreaseProgressObjectivesOfType(LevelFeatures.Objective.FeedWrongFood, 1);
                    ObjectivesProgress.OneWrongFoodPerMonsterFed = true;
                    if (ObjectivesProgress.GoodFoodInARow == 1)
                    {
                        ObjectivesProgress.FailObjectivesOfType(LevelFeatures.Objective.NoSingleFood);
                    }
                    ObjectivesProgress.GoodFoodInARow = 0;
                    ObjectivesProgress.FailObjectivesOfType(LevelFeatures.Objective.NoWrongFood);
                    AddSatisfaction(-1);
                }
                else if (CharacterClass == CharacterClasses.Treasury && StunnedTime <= 0)
                {
                    var coinsAdd = 1;
                    if (itemSubclass == Item.ItemSubclasses.GoldGroupSushi)
                    {
                        Achievements.AddProgress(1, false, true,
                            Achievements.AchievementType.CollectGoldGroupSushi5,
                            Achievements.AchievementType.CollectGoldGroupSushi50);
                        // GoldGroupSushi is worth 2 treasures and every other treasure is worth 1;
                        // the achievement progress below uses the same amount.
                        coinsAdd = 2;
                    }
                    GameResources.ChangeTreasures(coinsAdd);
                    // Refreshed after ChangeTreasures so the text and its font-size tier match the
                    // new total.
                    UpdateTreasuresNumber();
                    ShowTreasuryShining();

                    Achievements.AddProgress(coinsAdd, false, true,
                        Achievements.AchievementType.CollectTreasures1,
                        Achievements.AchievementType.CollectTreasures10,
                        Achievements.AchievementType.CollectTreasures200,
                        Achievements.AchievementType.CollectTreasures500,
                        Achievements.AchievementType.CollectTreasures2000);

                    // These bonuses stack on top of the treasure count: a gold heart also grants a
                    // heart, and a gold coin also grants a coin.
                    if (itemSubclass == Item.ItemSubclasses.GoldHeart)
                    {
                        Achievements.AddProgress(1, false, true,
                            Achievements.AchievementType.CollectGoldHearts5,
                            Achievements.AchievementType.CollectGoldHearts50);
                        GameResources.ChangeHearts(1);
                    }
                    if (itemSubclass == Item.ItemSubclasses.GoldCoin)
                    {
                        Achievements.AddProgress(1, false, true,
                            Achievements.AchievementType.CollectGoldCoins5,
                            Achievements.AchievementType.CollectGoldCoins50);
                        GameResources.ChangeCoins(1);
                    }
                    if (itemSubclass == Item.ItemSubclasses.GoldSpecialOffer)
                    {
                        // The analytics event is sent at most once per player state, guarded by a
                        // persisted flag.
                        if (!Main.PlayerState.AnalyticsEventSpecialOfferCollectGoldStar)
                        {
                            Main.PlayerState.AnalyticsEventSpecialOfferCollectGoldStar = true;
                            GameAnalytics.SpecialOfferEvent(SpecialOffers.SpecialOfferAnalyticsEventType.CollectGoldStar);
                        }
                        Level.SpecialOfferDropState = SpecialOffers.SpecialOfferDropStateInLevel.Collected;
                    }
                }
                // Runs for any receiver of the special-offer item. For a treasury that is not
                // stunned, the state has just become Collected, so this does nothing. In every
                // other case a still-Spawned offer reverts to NotSpawned.
                if (itemSubclass == Item.ItemSubclasses.GoldSpecialOffer)
                {
                    if (Level.SpecialOfferDropState == SpecialOffers.SpecialOfferDropStateInLevel.Spawned)
                    {
                        Level.SpecialOfferDropState = SpecialOffers.SpecialOfferDropStateInLevel.NotSpawned;
                    }
                }
            }
        }

        /// <summary>
        /// Full patience is the base times the level factor times the upgrade factor. A level
        /// factor of 1 and an upgrade factor of 1.5 give about 797.14 game seconds.
        /// </summary>
        public void SetMaxPatience()
        {
            SetPatience(MaxPatienceConst * Level.Features.MaxPatience * (float)Upgrades.UpgradedNumber(Upgrades.UpgradeType.MonsterPatience));

        }

        /// <summary>
        /// Keeps the warning sign in step with every patience change made through it.
        /// </summary>
        private void SetPatience(float newPatience)
        {
            Patience = newPatience;
            ChangeWarningSign();
        }

        /// <summary>
        /// Monsters only. Any positive gain refills patience first, even when satisfaction is
        /// already at max. Satisfaction changes only while below max, so wrong food at max changes
        /// neither satisfaction nor patience. The result is clamped to the range from 0 to max.
        /// With a max of 2.999, a satisfaction of 2 and a gain of 2 reach 4, which becomes 2.999
        /// through SetMaxSatisfaction.
        /// </summary>
        public void AddSatisfaction(float addSatisfaction)
        {
            if (CharacterClass == CharacterClasses.Monster)
            {
                if (addSatisfaction > 0)
                {
                    SetMaxPatience();
                }

                if (Satisfaction < MaxSatisfaction)
                {
                    Satisfaction += addSatisfaction;

                    if (addSatisfaction < 0)
                    {
                        // A negative step sets patience to 0, putting the monster straight into
                        // draining; UpdateParameters decides later whether it leaves.
                        SetPatience(0);
                    }

                    if (Satisfaction >= MaxSatisfaction)
                    {
                        SetMaxSatisfaction();
                    }
                    else if (Satisfaction <= 0)
                    {
                        // Clamped at 0. The unhappy exit itself happens in UpdateParameters once
                        // nothing is attached and the monster is not focused.
                        Satisfaction = 0;
                    }

                    ChangeSpritesPosition();
                }

                // Runs even when satisfaction was already at max, so a refilled patience switches
                // the bar from the decreasing color back.
                ChangeBarFillColor();
            }
        }

        /// <summary>
        /// Clamps like AddSatisfaction but never touches patience, so it can set a value without
        /// the feeding side effects.
        /// </summary>
        public void SetSatisfaction(float satisfaction)
        {
            if (CharacterClass == CharacterClasses.Monster)
            {
                Satisfaction = satisfaction;

                if (Satisfaction >= MaxSatisfaction)
                {
                    SetMaxSatisfaction();
                }
                else if (Satisfaction <= 0)
                {
                    Satisfaction = 0;
                }

                ChangeSpritesPosition();
                ChangeBarFillColor();
            }
        }

        /// <summary>
        /// Pins satisfaction to the exact max and switches the bar to its filled clip. The monster
        /// leaves right away only if no gameplay tap is held and the grace window is over;
        /// otherwise UpdateParameters triggers the exit later.
        /// </summary>
        private void SetMaxSatisfaction()
        {
            Satisfaction = MaxSatisfaction;
            _spriteFoodBarFillAnimator.Play("MonsterFoodBarFillFilled");
            ChangeSpriteColors();
            if (!GameControls.GameplayTapPressedAndWorks && WaitForNextFoodTimeLeft <= 0)
            {
                SetSatisfied();
            }
        }

        /// <summary>
        /// Happy exit. It may advance the tutorial, plays the leaving sounds, awards one coin with
        /// floating text, refills patience and starts JoyClosing and the exit slide, then detaches
        /// any remaining items.
        /// </summary>
        private void SetSatisfied()
        {
            if (Level.CurrentLevelIsTutorial())
            {
                if (Tutorial.CurrentTutorialStep == Tutorial.TutorialSteps.FeedOnePink)
                {
                    Tutorial.SetTutorialStep(Tutorial.TutorialSteps.FeedThreePink);
                }
                else if (Tutorial.CurrentTutorialStep == Tutorial.TutorialSteps.FeedThreePink)
                {
                    // The count runs before SetState(Disappearing), so this character is still
                    // Appeared and a count of 1 means it is the last non-trash character on
                    // screen.
                    if (AllCharacters.Count(character => character.GetComponent<Character>().AppearedNotTrash()) == 1)
                    {
                        Tutorial.SetTutorialStep(Tutorial.TutorialSteps.RefreshPatience);
                    }
                }
                else if (Tutorial.CurrentTutorialStep == Tutorial.TutorialSteps.RefreshPatience)
                {
                    if (AllCharacters.Count(character => character.GetComponent<Character>().AppearedNotTrash()) == 1)
                    {
                        Tutorial.SetTutorialStep(Tutorial.TutorialSteps.ThrowAway);
                    }
                }
                else if (Tutorial.CurrentTutorialStep == Tutorial.TutorialSteps.FeedOneOrange)
                {
                    if (AllCharacters.Count(character => character.GetComponent<Character>().AppearedNotTrash()) == 1)
                    {
                        Tutorial.SetTutorialStep(Tutorial.TutorialSteps.FeedDifferentColors);
                    }
                }
                else if (Tutorial.CurrentTutorialStep == Tutorial.TutorialSteps.FeedDifferentColors)
                {
                    if (AllCharacters.Count(character => character.GetComponent<Character>().AppearedNotTrash()) == 1)
                    {
                        Tutorial.SetTutorialStep(Tutorial.TutorialSteps.GetCoins);
                    }
                }
            }

            Sounds.PlaySound(Sounds.Library.MonsterHappyLeaving, Sounds.SoundPriority.Important);
            Sounds.PlaySound(Sounds.Library.MonsterHappyCloseMouth, Sounds.SoundPriority.Important);
            // Shares the spawn sound cooldown with PlaySpawnSound, so a monster appearing right
            // after this exit does not play its sound on top of these.
            Gameplay.SetSpawnCharacterSoundCooldown();

            // When the player is aiming at this monster, long-tap feeding is locked through
            // FoodSnakeScript as it leaves.
            if (IsFocused())
            {
                FoodSnakeScript.SetLockedLongTapFeed();
            }

            var coins = 1;
            GameResources.ChangeCoins(coins);
            FloatingText.CreateFloatingText(true, coins, FloatingText.FloatingTextResource.Coins, _spriteGameRenderer, DirectionedFloatingPositionShift(FloatingTextShiftOnCharacter, FloatingTextDirectionedXShiftOnCharacter));

            // Satisfaction and patience are restored before the exit so the bars and warning sign
            // show a full, calm monster as it slides out.
            Satisfaction = MaxSatisfaction;
            SetMaxPatience();
            SetAnimation(Animation.JoyClosing);
            SetState(State.Disappearing);

            RemoveAllAttachedItems();
        }

        /// <summary>
        /// Mirrors the x shift by side, adding it on the left and subtracting it on the right. For
        /// the Down and Up slots it returns zero instead of the base vector.
        /// </summary>
        private Vector2 DirectionedFloatingPositionShift(Vector2 nonDirectionedShift, float directionedShift)
        {
            if (OnTheLeft())
                return nonDirectionedShift + new Vector2(directionedShift, 0);
            if (OnTheRight())
                return nonDirectionedShift - new Vector2(directionedShift, 0);
            return Vector2.zero;
        }

        /// <summary>
        /// Unhappy exit. It may advance the tutorial the same way SetSatisfied does, plays the sad
        /// sound, zeroes satisfaction and patience, starts SadLeave and the exit slide, and costs
        /// one heart.
        /// </summary>
        private void SetNotSatisfied()
        {
            if (Level.CurrentLevelIsTutorial())
            {
                if (Tutorial.CurrentTutorialStep == Tutorial.TutorialSteps.RefreshPatience)
                {
                    if (AllCharacters.Count(character => character.GetComponent<Character>().AppearedNotTrash()) == 1)
                    {
                        Tutorial.SetTutorialStep(Tutorial.TutorialSteps.ThrowAway);
                    }
                }
                else if (Tutorial.CurrentTutorialStep == Tutorial.TutorialSteps.FeedDifferentColors)
                {
                    if (AllCharacters.Count(character => character.GetComponent<Character>().AppearedNotTrash()) == 1)
                    {
                        Tutorial.SetTutorialStep(Tutorial.TutorialSteps.GetCoins);
                    }
                }
            }

            Sounds.PlaySound(Sounds.Library.MonsterSadLeaving, Sounds.SoundPriority.Important);

            if (IsFocused())
            {
                FoodSnakeScript.SetLockedLongTapFeed();
            }

            // One heart is lost per unhappy monster, shown as -1 floating text.
            var hearts = -1;
            Satisfaction = 0;
            SetPatience(0);
            SetAnimation(Animation.SadLeave);
            SetState(State.Disappearing);
            FloatingText.CreateFloatingText(true, hearts, FloatingText.FloatingTextResource.Hearts, _spriteGameRenderer, DirectionedFloatingPositionShift(FloatingTextShiftOnCharacter, FloatingTextDirectionedXShiftOnCharacter));
            GameResources.ChangeHearts(hearts);
        }

        public bool OutOfPatience()
        {
            // Patience at or below zero counts as out, which covers the negative value left after
            // a frame step.
            return Patience <= 0;
        }

        public bool IsChanging()
        {
            // Includes out-of-patience so MovingCharacter keeps refreshing the position and the
            // satisfaction fill while an appeared monster drains.
            return CurrentState == State.Appearing || CurrentState == State.Disappearing || OutOfPatience();
        }

        public bool IsAppearingOrDisappearing()
        {
            return CurrentState == State.Appearing || CurrentState == State.Disappearing;
        }

        /// <summary>
        /// Used by the tutorial checks to count the monsters and treasuries that are currently on
        /// screen.
        /// </summary>
        public bool AppearedNotTrash()
        {
            return CurrentState == State.Appeared && CharacterClass != CharacterClasses.Trash;
        }

        public bool Appeared()
        {
            return CurrentState == State.Appeared;
        }

        public bool Exists()
        {
            return CurrentState != State.Disappeared;
        }

        public bool DoesNotExist()
        {
            return CurrentState == State.Disappeared;
        }

        /// <summary>
        /// One-time registration. It names the object after its place, parks it in Disappeared,
        /// which deactivates the object, and appends it to AllCharacters. CharacterByPlace expects
        /// these calls in CharacterPlaces order.
        /// </summary>
        public void SetCharacter(CharacterPlaces characterPlace)
        {
            CharacterPlace = characterPlace;
            gameObject.name = characterPlace.ToString();

            SetState(State.Disappeared);

            AllCharacters.Add(gameObject);
        }

        /// <summary>
        /// True for the six side slots and false for the Down and Up trash slots.
        /// </summary>
        public bool IsCommonCharacter()
        {
            return CharacterPlace != CharacterPlaces.Down && CharacterPlace != CharacterPlaces.Up;
        }

        public bool IsCommonCharacterThatExists()
        {
            return IsCommonCharacter() && Exists();
        }

        public bool IsTreasuryThatExists()
        {
            return CharacterClass == CharacterClasses.Treasury && Exists();
        }

        /// <summary>
        /// Point where an attached item flies to: the character's position plus one of two offsets
        /// chosen by numberOfPosition, where 1 selects the first and any other value the second.
        /// Side offsets are written for the right side and negated in x on the left, so slot 1 of a
        /// left monster gets x -0.15. Trash offsets are vertical and never mirrored.
        /// </summary>
        public Vector2 ItemFlyEndPosition(int numberOfPosition)
        {
            var flyEnd = new Vector2(_spriteGameRenderer.XByGameField, _spriteGameRenderer.YByGameField);
            var positionShift = new Vector2();
            
            if (CharacterClass == CharacterClasses.Monster)
            {
                if (numberOfPosition == 1)
                {
                    positionShift = new Vector2(0.15f, -0.03f);
                }
                else
                {
                    positionShift = new Vector2(-0.05f, -0.03f);
                }
                if (OnTheLeft())
                {
                    positionShift.x = -positionShift.x;
                }
            }
            else if (CharacterClass == CharacterClasses.Treasury)
            {
                if (numberOfPosition == 1)
                {
                    positionShift = new Vector2(0.11f, -0.003f);
                }
                else
                {
                    positionShift = new Vector2(-0.09f, -0.003f);
                }
                if (OnTheLeft())
                {
                    positionShift.x = -positionShift.x;
                }
            }
            else if (CharacterClass == CharacterClasses.Trash)
            {
                if (numberOfPosition == 1)
                {
                    positionShift = new Vector2(0f, -0.02f);
                }
                else
                {
                    positionShift = new Vector2(0, 0.07f);
                }
            }

            flyEnd += positionShift;

            return flyEnd;
        }

        private bool OnTheLeft()
        {
            return (CharacterPlace == CharacterPlaces.LeftDown || CharacterPlace == CharacterPlaces.LeftMiddle || CharacterPlace == CharacterPlaces.LeftUp);
        }

        private bool OnTheRight()
        {
            return (CharacterPlace == CharacterPlaces.RightDown || CharacterPlace == CharacterPlaces.RightMiddle || CharacterPlace == CharacterPlaces.RightUp);
        }

        /// <summary>
        /// Font size tier by total treasures: 0 to 99 gives 0.005, 100 to 999 gives 0.0035, 1000 to
        /// 9999 gives 0.00275, and 10000 or more gives 0.0021, so 1234 gives 0.00275.
        /// </summary>
        private float TreasureNumberCurrentFontSize()
        {
            if (GameResources.Treasures >= 10000)
            {
                return 0.0021f;
            }
            
            if (GameResources.Treasures >= 1000)
            {
                return 0.00275f;
            }

            if (GameResources.Treasures >= 100)
            {
                return 0.0035f;
            }

            return 0.005f;
        }

        private void UpdateTreasuresNumber()
        {
            UpdateTreasuresNumberColorAndSize();

            _treasuresNumber.text = GameResources.Treasures.ToString();
        }

        /// <summary>
        /// Places the character from its state. Trash moves vertically and the others move
        /// horizontally on a row fixed by their place, using a linear factor t of AppearAnimation /
        /// 25 during slides. On the right side with no safe-area inset, appearing at t = 0.4 gives
        /// 0.625 + (0.375 - 0.625) × 0.4 = 0.525, and disappearing at t = 0.4 gives 0.475.
        /// </summary>
        public void ChangeSpritesPosition()
        {
            var x = 0.0f;
            var y = 0.0f;

            if (CharacterClass == CharacterClasses.Trash)
            {
                switch (CurrentState)
                {
                    case State.Disappeared:
                        // Any trash place other than Down is treated as the top can.
                        if (CharacterPlace == CharacterPlaces.Down)
                        {
                            y = PlacePositionTrashDownDisappeared();
                        }
                        else
                        {
                            y = PlacePositionTrashUpDisappeared();
                        }
                        break;
                    case State.Appearing:
                        if (CharacterPlace == CharacterPlaces.Down)
                        {
                            y = PlacePositionTrashDownDisappeared() + (PlacePositionTrashDownAppeared - PlacePositionTrashDownDisappeared()) * (AppearAnimation / MaxAppearAnimation);
                        }
                        else
                        {
                            y = PlacePositionTrashUpDisappeared() + (PlacePositionTrashUpAppeared - PlacePositionTrashUpDisappeared()) * (AppearAnimation / MaxAppearAnimation);
                        }
                        break;
                    case State.Appeared:
                        if (CharacterPlace == CharacterPlaces.Down)
                        {
                            y = PlacePositionTrashDownAppeared;
                        }
                        else
                        {
                            y = PlacePositionTrashUpAppeared;
                        }
                        break;
                    case State.Disappearing:
                        if (CharacterPlace == CharacterPlaces.Down)
                        {
                            y = PlacePositionTrashDownAppeared - (PlacePositionTrashDownAppeared - PlacePositionTrashDownDisappeared()) * (AppearAnimation / MaxAppearAnimation);
                        }
                        else
                        {
                            y = PlacePositionTrashUpAppeared - (PlacePositionTrashUpAppeared - PlacePositionTrashUpDisappeared()) * (AppearAnimation / MaxAppearAnimation);
                        }
                        break;
                }
            }
            else
            {
                // Row by place: Down slots at -0.22, Middle at 0, Up at 0.22.
                if (CharacterPlace == CharacterPlaces.LeftDown || CharacterPlace == CharacterPlaces.RightDown)
                {
                    y = PlacePositionDown;
                }
                else if (CharacterPlace == CharacterPlaces.LeftMiddle || CharacterPlace == CharacterPlaces.RightMiddle)
                {
                    y = PlacePositionMiddle;
                }
                else if (CharacterPlace == CharacterPlaces.LeftUp || CharacterPlace == CharacterPlaces.RightUp)
                {
                    y = PlacePositionUp;
                }

                switch (CurrentState)
                {
                    case State.Disappeared:
                        if (OnTheLeft())
                        {
                            x = PlacePositionLeftSideDisappeared();
                        }
                        else
                        {
                            x = PlacePositionRightSideDisappeared();
                        }
                        break;
                    case State.Appearing:
                        if (OnTheLeft())
                        {
                            x = PlacePositionLeftSideDisappeared() + (-PlacePositionSideAppeared - PlacePositionLeftSideDisappeared()) * (AppearAnimation / MaxAppearAnimation);
                        }
                        else
                        {
                            x = PlacePositionRightSideDisappeared() + (PlacePositionSideAppeared - PlacePositionRightSideDisappeared()) * (AppearAnimation / MaxAppearAnimation);
                        }
                        break;
                    case State.Appeared:
                        if (OnTheLeft())
                        {
                            x = -PlacePositionSideAppeared;
                        }
                        else
                        {
                            x = PlacePositionSideAppeared;
                        }
                        break;
                    case State.Disappearing:
                        if (OnTheLeft())
                        {
                            x = -PlacePositionSideAppeared - (-PlacePositionSideAppeared - PlacePositionLeftSideDisappeared()) * (AppearAnimation / MaxAppearAnimation);
                        }
                        else
                        {
                            x = PlacePositionSideAppeared - (PlacePositionSideAppeared - PlacePositionRightSideDisappeared()) * (AppearAnimation / MaxAppearAnimation);
                        }
                        break;
                }
            }
            
            // Written in game-field units; the renderer turns these into the on-screen position.
            _spriteGameRenderer.XByGameField = x;
            _spriteGameRenderer.YByGameField = y;
        }

        /// <summary>
        /// Only monsters have a bar to recolor; other classes do nothing here.
        /// </summary>
        private void ChangeSpriteColors()
        {
            if (CharacterClass == CharacterClasses.Monster)
            {
                ChangeBarFillColor();
            }
        }

        /// <summary>
        /// Stores the chosen palette type in slot 0 of the renderer's color list, then applies it.
        /// </summary>
        private void ChangeBarFillColor()
        {
            _scriptFoodBarFill.ColorTypes[0] = GetFoodBarFillColor();
            _scriptFoodBarFill.UpdateSpritePaletteColor(_scriptFoodBarFill.ColorTypes[0]);
        }

        /// <summary>
        /// Filled wins over decreasing, so a monster at max with patience 0 still shows the filled
        /// color; standard applies otherwise.
        /// </summary>
        private ColorPalettes.ColorTypes GetFoodBarFillColor()
        {
            if (Satisfaction >= MaxSatisfaction)
            {
                return ColorPalettes.ColorTypes.GameCharacterFoodBarFillFilled;
            }
            if (OutOfPatience())
            {
                return ColorPalettes.ColorTypes.GameCharacterFoodBarFillDecreasing;
            }
            return ColorPalettes.ColorTypes.GameCharacterFoodBarFillStandard;
        }

        /// <summary>
        /// Fill height is satisfaction / max. Ratios strictly between 0.95 and 1 are capped at
        /// 0.95: a max of 2.999 and a satisfaction of 2.9 give 0.967, shown as 0.95, while exactly
        /// max shows 1.
        /// </summary>
        private void ChangeFoodBarFill()
        {
            var fullBarPercent = Satisfaction / MaxSatisfaction;

            if (fullBarPercent > MaxSatisfactionPercentOnFoodBar && fullBarPercent < 1f)
            {
                fullBarPercent = MaxSatisfactionPercentOnFoodBar;
            }
            
            _spriteFoodBarFill.ClipRect = new Rect(0, 0, 1, fullBarPercent);
        }

        private void ChangeStatusBarFill()
        {
            // When never stunned, the fill is 0 / 0, which gives NaN. The status bar is only
            // active while the stun is above zero.
            _spriteStatusBarFill.ClipRect = new Rect(0, 0, 1, StunnedTime / MaxStunnedTime);
        }

        /// <summary>
        /// Central transition that resets the slide counter. Appearing activates the object and
        /// resets every per-visit value: counts, max and start satisfaction, patience, grace and
        /// stun. It also sets skins, animators and the side of each child widget. Disappearing
        /// refreshes color availability, and Disappeared resets the counts, returns to Idle and
        /// deactivates the object.
        /// </summary>
        public void SetState(State state)
        {
            CurrentState = state;
            AppearAnimation = 0;

            if (CurrentState == State.Appearing)
            {
                _gameObject.SetActive(true);

                // -1 on the left and +1 otherwise, which includes the right side and the Up and
                // Down trash slots.
                var directionShift = OnTheLeft() ? -1 : 1;

                ItemsAttachedNumber = 0;
                NotUsedItemsAttachedNumber = 0;
                
                // With a food count of 3, max is 2.999; starting from 1, two singles (1 + 1 + 1)
                // or one group (1 + 2) fill it.
                MaxSatisfaction = Level.Features.FoodNumberForSatisfaction + MaxSatisfactionShift;

                StartSatisfaction = 1;
                Satisfaction = StartSatisfaction;

                SetMaxPatience();

                WaitForNextFoodTimeLeft = 0;

                // A silent unstun clears any stun left over from the previous visit and restores
                // the treasury's Idle sprites.
                if (CharacterClass == CharacterClasses.Treasury)
                {
                    SetStunStatus(0, false);
                }
                
                if (CharacterClass == CharacterClasses.Monster)
                {
                    _spriteFoodBarFillAnimator.Play("MonsterFoodBarFillIdle");
                    SetFoodBarScale();
                    ChangeBarFillColor();
                }
                
                if (CharacterClass == CharacterClasses.Monster)
                {
                    // Skin sprites come from the player's per-color choices, indexed by
                    // SkinColor's int value.
                    _spriteTopSkin.SetSprite("TopSkin" + Main.PlayerState.CurrentTopSkins[(int)SkinColor]);
                    _spriteBottomSkin.SetSprite("BottomSkin" + Main.PlayerState.CurrentBottomSkins[(int)SkinColor]);
                }
                else if (CharacterClass == CharacterClasses.Treasury)
                {
                    _spriteTopSkin.SetSprite("TopSkinNone");
                    _spriteBottomSkin.SetSprite("BottomSkinNone");
                }

                // Treasury animators are turned off because its face and mouth are set as static
                // sprites in SetAnimation.
                if (DoesCharacterSupportAnimation())
                {
                    if (CharacterClass != CharacterClasses.Trash)
                    {
                        _spriteFaceAnimator.enabled = true;
                    }
                    _spriteMouthAnimator.enabled = true;
                }
                else
                {
                    if (CharacterClass != CharacterClasses.Trash)
                    {
                        _spriteFaceAnimator.enabled = false;
                    }
                    _spriteMouthAnimator.enabled = false;
                }
                
                if (CharacterClass != CharacterClasses.Trash)
                {
                    if (DoesCharacterSupportStatusBars())
                    {
                        // Taking Abs before applying the sign keeps the prefab's offset size while
                        // choosing its side from this slot, whatever sign was left by a previous
                        // visit.
                        _statusBarsSpriteGameRenderer.XByGameField = (Mathf.Abs(_statusBarsSpriteGameRenderer.XByGameField) * directionShift);
                    }

                    // The sushi hint and the warning sign sit on the opposite side from the status
                    // bars.
                    _sushiHintGameRenderer.XByGameField = -Mathf.Abs(_statusBarsSpriteGameRenderer.XByGameField) * directionShift;
                    // The hint's x scale is 0.5 on the left and -0.5 on the right for monsters,
                    // and a treasury on the left gets an extra flip to -0.5.
                    _sushiHint.transform.localScale = new Vector3(((CharacterClass == CharacterClasses.Treasury && OnTheLeft()) ? -1 : 1) * -directionShift * 0.5f, 0.5f, 1f);

                    _warningSignGameRenderer.XByGameField = -Mathf.Abs(_statusBarsSpriteGameRenderer.XByGameField) * directionShift;

                    if (CharacterClass == CharacterClasses.Treasury)
                    {
                        _spriteSushiHint.SetSprite("ItemTreasureCommon");
                    }
                    else
                    {
                        _spriteSushiHint.SetSprite("ItemFoodSingle" + SkinColor + "Default");
                    }

                    if (CharacterClass == CharacterClasses.Treasury)
                    {
                        treasuryShining = 0;
                        UpdateTreasuresNumberColorAndSize();

                        // The number parent is flipped on the right, cancelling the root's -1
                        // scale so the digits are not mirrored, and its x offset is moved to the
                        // matching side.
                        _transform.Find("TreasuryParts/NumberParent").transform.localScale = new Vector3((OnTheRight() ? -1 : 1), 1f, 1f);
                        _transform.Find("TreasuryParts/NumberParent").GetComponent<SpriteGameRenderer>().XByGameField = Mathf.Abs(_transform.Find("TreasuryParts/NumberParent").GetComponent<SpriteGameRenderer>().XByGameField) * (OnTheRight() ? 1 : -1);

                        UpdateTreasuresNumber();

                        _transform.Find("TreasuryParts").gameObject.SetActive(true);

                        // A treasury shows its counter instead of the food bar; a monster shows
                        // the food bar and hides the counter. Both start with the stun bar hidden.
                        _foodBar.SetActive(false);
                        _statusBar.SetActive(false);
                    }
                    else
                    {
                        _transform.Find("TreasuryParts").gameObject.SetActive(false);

                        _foodBar.SetActive(true);
                        _statusBar.SetActive(false);
                    }
                }
            }
            else if (CurrentState == State.Disappearing)
            {
                // A leaving monster may free its color, so availability is recomputed as soon as
                // the exit starts.
                MonsterColors.RefreshSkinColorsAvailability();
            }
            else if (CurrentState == State.Disappeared)
            {
                ItemsAttachedNumber = 0;
                NotUsedItemsAttachedNumber = 0;
                
                SetAnimation(Animation.Idle);
                
                _gameObject.SetActive(false);
            }

            // Right-side characters are mirrored by a -1 x scale on the root, so their sprites
            // face the center.
            if (CharacterPlace == CharacterPlaces.RightDown || CharacterPlace == CharacterPlaces.RightMiddle || CharacterPlace == CharacterPlaces.RightUp)
            {
                _transform.localScale = new Vector3(-1f, 1f, 1f);
            }

            // Position and colors are refreshed on every transition, so the new state shows in the
            // same frame.
            ChangeSpritesPosition(); 
            ChangeSpriteColors(); 
        }

        /// <summary>
        /// Trash has no bars; monsters and treasuries both have them.
        /// </summary>
        private bool DoesCharacterSupportStatusBars()
        {
            return CharacterClass != CharacterClasses.Trash;
        }

        /// <summary>
        /// Treasuries use static sprites, while monsters and trash play animator clips.
        /// </summary>
        private bool DoesCharacterSupportAnimation()
        {
            return CharacterClass != CharacterClasses.Treasury;
        }

        /// <summary>
        /// Does nothing for a treasury or when the mouth is already Opening or Open. For a monster
        /// it resets the per-opening objective trackers used by
        /// ClosingMouthObjectivesProgressEffect.
        /// </summary>
        public void OpenMouth()
        {
            if (DoesCharacterSupportAnimation())
            {
                if (LastAnimation != Animation.Open && LastAnimation != Animation.Opening)
                {
                    if (CharacterClass == CharacterClasses.Monster)
                    {
                        ObjectivesProgress.OneWrongFoodPerMonsterFed = false;
                        ObjectivesProgress.GoodFoodInARow = 0;
                    }
                    
                    if (CharacterClass == CharacterClasses.Monster)
                    {
                        Sounds.PlaySound(Sounds.Library.MonsterOpenMouth, Sounds.SoundPriority.Important);
                    }
                    else if (CharacterClass == CharacterClasses.Trash)
                    {
                        Sounds.PlaySound(Sounds.Library.TrashOpen, Sounds.SoundPriority.Important);
                    }

                    SetAnimation(Animation.Opening);
                }
            }
        }

        /// <summary>
        /// Called every frame through TryToCloseMouth. The warning sign is refreshed first because
        /// it stays hidden while items are attached. The mouth closes only from fully Open, so an
        /// Opening mouth finishes opening first. The sound depends on whether patience remains.
        /// </summary>
        public void CloseMouth()
        {
            ChangeWarningSign();

            if (DoesCharacterSupportAnimation())
            {
                if (LastAnimation == Animation.Open)
                {
                    if (CharacterClass == CharacterClasses.Monster)
                    {
                        if (!OutOfPatience())
                        {
                            Sounds.PlaySound(Sounds.Library.MonsterHappyCloseMouth, Sounds.SoundPriority.Important);
                        }
                        else
                        {
                            Sounds.PlaySound(Sounds.Library.MonsterSadCloseMouth, Sounds.SoundPriority.Important);
                        }
                    }
                    else if (CharacterClass == CharacterClasses.Trash)
                    {
                        Sounds.PlaySound(Sounds.Library.TrashClose, Sounds.SoundPriority.Important);
                    }

                    SetAnimation(Animation.Closing);
                }
            }
        }

        /// <summary>
        /// Checked on every Closing or JoyClosing of a monster. An opening with no wrong food fails
        /// OneWrongFoodPerMonster, and exactly one good food fails NoSingleFood.
        /// </summary>
        private void ClosingMouthObjectivesProgressEffect()
        {
            if (CharacterClass == CharacterClasses.Monster)
            {
                if (!ObjectivesProgress.OneWrongFoodPerMonsterFed)
                {
                    ObjectivesProgress.FailObjectivesOfType(LevelFeatures.Objective.OneWrongFoodPerMonster);
                }
                if (ObjectivesProgress.GoodFoodInARow == 1)
                {
                    ObjectivesProgress.FailObjectivesOfType(LevelFeatures.Objective.NoSingleFood);
                }
            }
        }

        /// <summary>
        /// A food count from 2 to 11 selects a numbered scale sprite and anything else selects the
        /// endless one, so 5 gives "MonsterFoodBarScale5" and 12 gives the endless sprite. The
        /// sprite is applied to every registered non-trash character, whether active or not.
        /// </summary>
        public static void SetFoodBarScaleForAllCharacters()
        {
            var sprite = "MonsterFoodBarScaleEndless";
            
            var foodNumberForSatisfaction = Level.Features.FoodNumberForSatisfaction;
            if (foodNumberForSatisfaction >= 2 && foodNumberForSatisfaction <= 11)
            {
                sprite = "MonsterFoodBarScale" + foodNumberForSatisfaction;
            }

            foreach (var character in AllCharacters)
            {
                if (character.GetComponent<Character>().CharacterClass != CharacterClasses.Trash)
                {
                    character.transform.Find("StatusBars/FoodBar/Scale").GetComponent<tk2dSprite>().SetSprite(sprite);
                }
            }
        }

        /// <summary>
        /// Same sprite choice as SetFoodBarScaleForAllCharacters, applied only to this character
        /// when it appears.
        /// </summary>
        private void SetFoodBarScale()
        {
            var sprite = "MonsterFoodBarScaleEndless";
            
            var foodNumberForSatisfaction = Level.Features.FoodNumberForSatisfaction;
            if (foodNumberForSatisfaction >= 2 && foodNumberForSatisfaction <= 11)
            {
                sprite = "MonsterFoodBarScale" + foodNumberForSatisfaction;
            }
            
            _spriteFoodBarScale.GetComponent<tk2dSprite>().SetSprite(sprite);
        }

        /// <summary>
        /// Records the animation and plays it. A monster's face and mouth clips are named "Monster"
        /// + SkinColor + "Face" or "Mouth" + the animation name, and trash uses "TrashDefault" +
        /// the name. A treasury gets static sprites named the same way. StopAndResetFrame makes the
        /// new clip start from its first frame.
        /// </summary>
        public void SetAnimation(Animation animationType)
        {
            LastAnimation = animationType;

            if (DoesCharacterSupportAnimation())
            {
                if (CharacterClass == CharacterClasses.Monster)
                {
                    _spriteFaceAnimator.StopAndResetFrame();
                    _spriteFaceAnimator.Play("Monster" + SkinColor + "Face" + animationType);

                    // Skins track the face only during mouth-moving clips; AnimateSkins runs once
                    // here so they are placed immediately.
                    SkinsAnimationCheckingEnabled = (animationType == Animation.Opening || animationType == Animation.Closing || animationType == Animation.JoyClosing);
                    AnimateSkins();
                }

                _spriteMouthAnimator.StopAndResetFrame();
                if (CharacterClass == CharacterClasses.Monster)
                {
                    _spriteMouthAnimator.Play("Monster" + SkinColor + "Mouth" + animationType);
                }
                else if (CharacterClass == CharacterClasses.Trash)
                {
                    _spriteMouthAnimator.Play("TrashDefault" + animationType);
                }
            }
            else if (CharacterClass == CharacterClasses.Treasury)
            {
                _spriteFace.SetSprite("TreasuryDefaultFace" + animationType);
                _spriteMouth.SetSprite("TreasuryDefaultMouth" + animationType);
            }

            // Runs the closing objective checks at each closing, happy or not.
            if (animationType == Animation.Closing || animationType == Animation.JoyClosing)
            {
                ClosingMouthObjectivesProgressEffect();
            }
        }

        /// <summary>
        /// The mouth closes only once every attached item has been consumed and the player has
        /// stopped aiming at this character.
        /// </summary>
        private void TryToCloseMouth()
        {
            if (NoItemsAttached() && !IsFocused())
            {
                CloseMouth();
            }
        }

        /// <summary>
        /// True when FoodSnakeScript reports this object as the character being aimed at.
        /// </summary>
        public bool IsFocused()
        {
            return FoodSnakeScript.AimedReadyCharacter() == _gameObject;
        }

        public bool NoItemsAttached()
        {
            return ItemsAttachedNumber == 0;
        }

        public bool NoNotUsedItemsAttached()
        {
            return NotUsedItemsAttachedNumber == 0;
        }

        /// <summary>
        /// Polls each frame for the end of one-shot clips and chains the next one. For a monster:
        /// Opening leads to Open, Closing to Chewing or Sad, JoyClosing to JoyLeave and Chewing to
        /// Idle. For trash: Opening leads to Open and Closing to Idle. Monsters are checked on the
        /// face animator and trash on the mouth animator.
        /// </summary>
        private void CheckForAnimationEnd()
        {
            if (CharacterClass == CharacterClasses.Monster)
            {
                if (LastAnimation == Animation.Opening)
                {
                    if (!_spriteFaceAnimator.IsPlaying("Monster" + SkinColor + "Face" + LastAnimation))
                    {
                        SetAnimation(Animation.Open);
                    }
                }
                else if (LastAnimation == Animation.Closing)
                {
                    if (!_spriteFaceAnimator.IsPlaying("Monster" + SkinColor + "Face" + LastAnimation))
                    {
                        if (!OutOfPatience())
                        {
                            SetAnimation(Animation.Chewing);
                        }
                        else
                        {
                            SetAnimation(Animation.Sad);
                        }
                    }
                }
                else if (LastAnimation == Animation.JoyClosing)
                {
                    if (!_spriteFaceAnimator.IsPlaying("Monster" + SkinColor + "Face" + LastAnimation))
                    {
                        SetAnimation(Animation.JoyLeave);
                    }
                }
                else if (LastAnimation == Animation.Chewing)
                {
                    if (!_spriteFaceAnimator.IsPlaying("Monster" + SkinColor + "Face" + LastAnimation))
                    {
                        SetAnimation(Animation.Idle);
                    }
                }
            }
            else if (CharacterClass == CharacterClasses.Trash)
            {
                if (LastAnimation == Animation.Opening)
                {
                    if (!_spriteMouthAnimator.IsPlaying("TrashDefault" + LastAnimation))
                    {
                        SetAnimation(Animation.Open);
                    }
                }
                else if (LastAnimation == Animation.Closing)
                {
                    if (!_spriteMouthAnimator.IsPlaying("TrashDefault" + LastAnimation))
                    {
                        SetAnimation(Animation.Idle);
                    }
                }
            }
        }

        /// <summary>
        /// True only for treasuries, the same class for which DoesCharacterSupportAnimation is
        /// false.
        /// </summary>
        public bool MouthNotAnimated()
        {
            return CharacterClass == CharacterClasses.Treasury ;
        }

        /// <summary>
        /// Iterates a copied list of Main.Items' children, so items detached inside the loop cannot
        /// disturb the iteration; only items whose AttachedCharacter is this object are detached.
        /// </summary>
        public void RemoveAllAttachedItems()
        {
            var itemsCopy = Main.Items.transform.Cast<Transform>().ToList();
            foreach (var item in itemsCopy)
            {
                var itemScript = item.GetComponent<Item>();

                if (itemScript.AttachedCharacter == _gameObject)
                {
                    itemScript.DisattachItem();
                }
            }
        }

        /// <summary>
        /// Sets the class before anything else because SetState and SetAnimation branch on it. For
        /// a monster, the alive counter is raised before CheckForMaxSameColors, which compares it
        /// with the level limit. Universal means a random color is chosen.
        /// </summary>
        public void SpawnCharacter(CharacterClasses characterClass, MonsterColors.Colors skinColor = MonsterColors.Colors.Universal)
        {
            CharacterClass = characterClass;
            if (CharacterClass == CharacterClasses.Monster)
            {
                NumberOfAliveCharacters++;
                if (skinColor == MonsterColors.Colors.Universal)
                {
                    SetRandomSkinColor();
                }
                else
                {
                    SkinColor = skinColor;
                }

                CheckForMaxSameColors();
            }
            else if (CharacterClass == CharacterClasses.Treasury)
            {
                NumberOfAliveTreasuries++;
            }

            SetState(State.Appearing);
            SetAnimation(Animation.Idle);

            if (CharacterClass == CharacterClasses.Monster)
            {
                // Availability is refreshed after the new color is fixed so the shared color state
                // includes this monster.
                MonsterColors.RefreshSkinColorsAvailability();
            }

            PlaySpawnSound();
        }

        /// <summary>
        /// Runs only when the level has more than one color and the monster count is at the limit.
        /// It counts this monster plus existing monsters of the same color among the six side
        /// slots. With a limit of 3 and two existing monsters of the new color, the count reaches 3
        /// and that color is forbidden for the next random pick.
        /// </summary>
        private void CheckForMaxSameColors()
        {
            if (Level.Features.AvailableMonsterColors.Length > 1 && NumberOfAliveCharacters >= Level.Features.MaxMonstersNumber)
            {
                var sameColorMonstersNumber = 1;
                for (var characterId = 0; characterId < CommonCharactersLimit; characterId++)
                {
                    if (AllCharacters[characterId] != _gameObject)
                    {
                        var character = AllCharacters[characterId].GetComponent<Character>();
                        if (character.Exists() && character.CharacterClass == CharacterClasses.Monster)
                        {
                            if (character.SkinColor == SkinColor)
                            {
                                sameColorMonstersNumber++;
                                if (sameColorMonstersNumber >= Level.Features.MaxMonstersNumber)
                                {
                                    TemporarilyForbiddenSkinColor = SkinColor;
                                    break;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Monster spawn sounds are throttled by the cooldown shared with SetSatisfied; treasury
        /// spawn sounds always play.
        /// </summary>
        private void PlaySpawnSound()
        {
            if (CharacterClass == CharacterClasses.Monster)
            {
                if (Gameplay.SpawnCharacterSoundIsReady())
                {
                    Sounds.PlaySound(Sounds.Library.MonsterAppearing, Sounds.SoundPriority.Important);
                    Gameplay.SetSpawnCharacterSoundCooldown();
                }
            }
            else if (CharacterClass == CharacterClasses.Treasury)
            {
                Sounds.PlaySound(Sounds.Library.TreasuryAppearing, Sounds.SoundPriority.Important);
            }
        }

        /// <summary>
        /// Picks uniformly from the level colors; Random.Range's upper bound is exclusive for ints.
        /// If a color is forbidden and more than one is available, it picks from an array without
        /// it and then clears the ban, so the ban affects exactly one pick. The forbidden color
        /// must appear exactly once in AvailableMonsterColors for the n - 1 slots to be filled
        /// exactly; with colors A, B and C and B forbidden, the pick is A or C.
        /// </summary>
        private void SetRandomSkinColor()
        {
            if (TemporarilyForbiddenSkinColor == MonsterColors.Colors.Universal || Level.Features.AvailableMonsterColors.Length == 1)
            {
                SkinColor = Level.Features.AvailableMonsterColors[Random.Range(0, Level.Features.AvailableMonsterColors.Length)];
            }
            else
            {
                var temporaryAvailableMonstersColors = new MonsterColors.Colors[Level.Features.AvailableMonsterColors.Length - 1];
                var currentId = 0;
                foreach (var monsterColor in Level.Features.AvailableMonsterColors)
                {
                    if (monsterColor != TemporarilyForbiddenSkinColor)
                    {
                        temporaryAvailableMonstersColors[currentId] = monsterColor;
                        currentId++;
                    }
                }
                SkinColor = temporaryAvailableMonstersColors[Random.Range(0, temporaryAvailableMonstersColors.Length)];

                // refresh
                TemporarilyForbiddenSkinColor = MonsterColors.Colors.Universal;
            }
        }

        /// <summary>
        /// Skips the exit slide and the alive-counter update in MovingCharacter, going straight to
        /// Disappeared.
        /// </summary>
        public void RemoveCharacter()
        {
            SetState(State.Disappeared);
        }

        /// <summary>
        /// Valid only when AllCharacters was filled in CharacterPlaces order, one entry per place.
        /// </summary>
        public static GameObject CharacterByPlace(CharacterPlaces place)
        {
            return AllCharacters[(int) place];
        }

        /// <summary>
        /// Recomputes the hint renderer's size and position before toggling it; trash has no hint,
        /// so the call does nothing for it.
        /// </summary>
        public void SetSushiHintVisibility(bool visible)
        {
            if (CharacterClass != CharacterClasses.Trash)
            {
                _sushiHint.GetComponent<SpriteGameRenderer>().ChangeSizeAndPosition();
                _sushiHint.SetActive(visible);
            }
        }

        /// <summary>
        /// Runs only when this color has a top or bottom skin equipped. The face sprite name is
        /// split on "Face" and the part after the first occurrence, such as "Open7", sets each
        /// equipped skin's height. The name must contain "Face", or indexing [1] fails.
        /// </summary>
        public void AnimateSkins()
        {
            if (CharacterClass == CharacterClasses.Monster)
            {
                if (Main.PlayerState.CurrentTopSkins[(int)SkinColor] != MonsterSkins.TopSkinType.None || Main.PlayerState.CurrentBottomSkins[(int)SkinColor] != MonsterSkins.BottomSkinType.None)
                {
                    var animationName = _spriteFace.CurrentSprite.name.Split(SkinsSpriteNameSplitWord, StringSplitOptions.None)[1];

                    if (Main.PlayerState.CurrentTopSkins[(int)SkinColor] != MonsterSkins.TopSkinType.None)
                    {
                        _scriptTopSkin.YByGameField = GetSkinAnimatedHeight(MonsterSkins.SkinPosition.Top, animationName);
                        _scriptTopSkin.ChangeEverything(true);
                    }

                    if (Main.PlayerState.CurrentBottomSkins[(int)SkinColor] != MonsterSkins.BottomSkinType.None)
                    {
                        _scriptBottomSkin.YByGameField = GetSkinAnimatedHeight(MonsterSkins.SkinPosition.Bottom, animationName);
                        _scriptBottomSkin.ChangeEverything(true);
                    }
                }
            }
        }

        /// <summary>
        /// Frames Open4 to Open11 move the top skin up by 0.005 per frame step and the bottom skin
        /// down by the same, so "Open7" gives 0.02 and -0.02. Every other frame name returns 0,
        /// which leaves the skin at rest.
        /// </summary>
        private float GetSkinAnimatedHeight(MonsterSkins.SkinPosition skinPosition, string animationName)
        {
            if (skinPosition == MonsterSkins.SkinPosition.Top)
            {
                switch (animationName)
                {
                    case "Open4": return 0.005f;
                    case "Open5": return 0.01f;
                    case "Open6": return 0.015f;
                    case "Open7": return 0.02f;
                    case "Open8": return 0.025f;
                    case "Open9": return 0.03f;
                    case "Open10": return 0.035f;
                    case "Open11": return 0.04f;
                }
            }
            else if (skinPosition == MonsterSkins.SkinPosition.Bottom)
            {
                switch (animationName)
                {
                    case "Open4": return -0.005f;
                    case "Open5": return -0.01f;
                    case "Open6": return -0.015f;
                    case "Open7": return -0.02f;
                    case "Open8": return -0.025f;
                    case "Open9": return -0.03f;
                    case "Open10": return -0.035f;
                    case "Open11": return -0.04f;
                }
            }
            return 0;
        }
    }
}
