/*
 * Drives one pooled item through its life: it sits on the strip, flies to a character, or shrinks
 * away, with one Update per frame that moves it and then advances its scale tween. Its state comes
 * from two fields: a non-null AttachedCharacter means in flight, and otherwise the Disappearing
 * flag splits "in snake" from "disappearing". A flight runs along two straight legs: MidFlight
 * fires at the halfway point and applies the item's effects to the character, and EndFlight
 * returns the item to the pool. GetItemFromPool picks a pooled object, SetNewItem configures and
 * shows it, and RemoveItem resets it and parks it back in Main.ItemsPool.
 */
using System;
using UnityEngine;

namespace Assets.Scripts
{
    public class Item : MonoBehaviour
    {
        /// <summary>
        /// Scale at AppearedProgress 0; ResizeAndMakeTransparent blends from this up to full size
        /// 1.
        /// </summary>
        private const float ItemMinSize = 0.1f;

        /// <summary>
        /// Units of AppearedProgress per real second, not scaled by game speed: appearing takes 1/5
        /// = 0.2 s and disappearing takes 1/7.5 ≈ 0.13 s.
        /// </summary>
        private const float AppearingAnimationSpeed = 5f;
        private const float DisappearingAnimationSpeed = 7.5f;
        /// <summary>
        /// FlightProgress gained per second, multiplied by GameTime.CurrentGameSpeed; at a game
        /// speed of 10 a full flight lasts about 1/(0.0275*10) ≈ 3.6 s.
        /// </summary>
        private const float ItemFlightSpeed = 0.0275f;
        private const float ItemFlightSpeedOnDisappearing = 0.09f;
        /// <summary>
        /// FlightProgress value where the first leg (start to EndFlyPositions[0]) hands over to the
        /// second leg (EndFlyPositions[0] to [1]).
        /// </summary>
        private const float FlightProgressFirstPart = 0.5f;

        /// <summary>
        /// Position along the strip while the item is in the snake; ChangePosition converts it to a
        /// game-field point every frame.
        /// </summary>
        public float StripPosition;
        private Transform _transform;
        private GameObject _gameObject;
        /// <summary>
        /// Non-null exactly while the item is in flight; InFlight, InSnake and IsDisappearing are
        /// all derived from it.
        /// </summary>
        public GameObject AttachedCharacter;
        /// <summary>
        /// Runs from 0 to 1 over a flight or a disappearance; reaching 1 triggers EndFlight.
        /// </summary>
        public float FlightProgress;
        private Vector2 StartFlyPosition;
        /// <summary>
        /// Two waypoints taken from the character in StartFlight; the disappearing path reuses
        /// whatever values were stored last.
        /// </summary>
        private Vector2[] EndFlyPositions;
        /// <summary>
        /// Guards MidFlight so the character's unused-item count and effects are applied once per
        /// flight.
        /// </summary>
        private bool MidFlightPast;

        private bool Disappearing;
        private bool FlyingToTopTrashCan;

        public SpriteGameRenderer _spriteGameRenderer;
        public tk2dSprite _sprite;
        public tk2dSpriteAnimator _spriteAnimator;
        public ItemClasses ItemClass;
        public ItemSubclasses ItemSubclass;
        public MonsterColors.Colors Coloration = MonsterColors.Colors.Universal;
        /// <summary>
        /// Used in the Food animation name and passed to the character in MidFlight.
        /// </summary>
        public MonsterColors.Colors SkinColor;

        /// <summary>
        /// Child objects named "Shining" and "Glow", cached in ForceAwake and toggled by
        /// SetAnimation.
        /// </summary>
        public GameObject _shining;
        public GameObject _glow;
        public tk2dSpriteAnimator _shiningSpriteAnimator;
        public tk2dSpriteAnimator _glowSpriteAnimator;

        public enum ItemClasses
        {
            Food,
            Treasure,
        }

        public enum ItemSubclasses
        {
            None,
            Single,
            Group,
            RainbowSushi,
            GoldSingleSushi,
            GoldGroupSushi,
            GoldHeart,
            GoldCoin,
            GoldSpecialOffer
        }

        /// <summary>
        /// Appearing and Disappearing are timed tweens advanced in CheckForAnimationEnd; Appeared
        /// and Disappeared are resting states.
        /// </summary>
        private enum Animation
        {
            Appearing,
            Appeared,
            Disappearing,
            Disappeared,
        }

        private Animation CurrentAnimation = Animation.Appeared;
        private float AppearedProgress;

        private void Awake()
        {
            ForceAwake();
        }

        /// <summary>
        /// Caches the components and resets the flags. SetNewItem also calls it because Awake runs
        /// only once, when the object is first activated, and a pooled item is configured before
        /// activation. Transform.Find returns null when a child is missing, so reading .gameObject
        /// then throws; the prefab needs both the "Shining" and "Glow" children.
        /// </summary>
        public void ForceAwake()
        {
            _transform = transform;
            _gameObject = gameObject;
            _spriteGameRenderer = _transform.GetComponent<SpriteGameRenderer>();
            _sprite = _transform.GetComponent<tk2dSprite>();
            _spriteAnimator = _transform.GetComponent<tk2dSpriteAnimator>();
            _shining = _transform.Find("Shining").gameObject;
            _glow = _transform.Find("Glow").gameObject;
            _glowSpriteAnimator = _glow.GetComponent<tk2dSpriteAnimator>();
            _shiningSpriteAnimator = _shining.GetComponent<tk2dSpriteAnimator>();
            ResetItem();
        }

        private void Start()
        {
            
        }

        /// <summary>
        /// Position is updated before the tween, so EndFlight can pool the item on the same frame.
        /// </summary>
        private void Update()
        {
            ChangePosition();
            CheckForAnimationEnd();
        }

        /// <summary>
        /// Records the item's current field position as the flight start. FlyingToTopTrashCan picks
        /// the depth curve used in ChangePosition. The two counters raised here are lowered later:
        /// NotUsedItemsAttachedNumber in MidFlight and ItemsAttachedNumber in EndFlight.
        /// </summary>
        public void StartFlight(GameObject attachCharacter)
        {
            AttachedCharacter = attachCharacter;
            FlightProgress = 0;
            StartFlyPosition = new Vector2(_spriteGameRenderer.XByGameField, _spriteGameRenderer.YByGameField);
            var characterScript = AttachedCharacter.GetComponent<Character>();
            FlyingToTopTrashCan = characterScript.CharacterPlace == Character.CharacterPlaces.Up;
            EndFlyPositions = new[]
            {
                characterScript.ItemFlyEndPosition(0),
                characterScript.ItemFlyEndPosition(1)
            };
            characterScript.ItemsAttachedNumber++;
            characterScript.NotUsedItemsAttachedNumber++;
            characterScript.OpenMouth();
        }

        /// <summary>
        /// The flag is set even when the character has already been detached, so a later EndFlight
        /// does not repeat the call.
        /// </summary>
        public void MidFlight()
        {
            MidFlightPast = true;

            if (AttachedCharacter != null)
            {
                var characterScript = AttachedCharacter.GetComponent<Character>();
                characterScript.NotUsedItemsAttachedNumber--;
                characterScript.AddItemEffects(ItemClass, ItemSubclass, SkinColor);
            }
        }
        
        /// <summary>
        /// Calls MidFlight first if the halfway point was skipped, so the counters stay balanced.
        /// When AttachedCharacter is null (a disappearing item), no character is touched.
        /// </summary>
        public void EndFlight()
        {
            if (!MidFlightPast)
                MidFlight();

            if (AttachedCharacter != null)
            {
                var characterScript = AttachedCharacter.GetComponent<Character>();
                characterScript.ItemsAttachedNumber--;
            }

            FlightProgress = 1f;

            RemoveItem();
        }

        /// <summary>
        /// The item then counts as disappearing. ChangePosition keeps it on the same two-leg path
        /// from its current FlightProgress, at the faster disappearing speed, while the
        /// Disappearing tween shrinks it.
        /// </summary>
        public void DisattachItem()
        {
            AttachedCharacter = null;
            StartDisappearing();
        }

        public void RemoveItem()
        {
            ResetItem();
            ReturnItemToPool();
        }

        /// <summary>
        /// Takes priority over Disappearing: an attached item is in flight whatever that flag
        /// holds.
        /// </summary>
        public bool InFlight()
        {
            return AttachedCharacter != null;
        }

        public bool InSnake()
        {
            return AttachedCharacter == null && !Disappearing;
        }

        public bool IsDisappearing()
        {
            return AttachedCharacter == null && Disappearing;
        }

        public void ResetItem()
        {
            Disappearing = false;
            MidFlightPast = false;
            AttachedCharacter = null;
        }

        /// <summary>
        /// Always takes child 0, because RemoveItem moves that child to Main.ItemsPool and
        /// childCount drops by one on each pass. Every child of Main.Items must carry an Item
        /// component.
        /// </summary>
        public static void RemoveAllItems()
        {
            while (Main.Items.transform.childCount > 0)
                Main.Items.transform.GetChild(0).GetComponent<Item>().RemoveItem();
        }

        /// <summary>
        /// Changes only depth, leaving x and y as they are.
        /// </summary>
        public void SetPositionZ(float newZ)
        {
            _transform.position = new Vector3(_transform.position.x, _transform.position.y, newZ);
        }

        /// <summary>
        /// Exactly one branch runs per frame, chosen by the state predicates. Position is written
        /// through _spriteGameRenderer field coordinates, not through the transform.
        /// </summary>
        public void ChangePosition()
        {
            if (InSnake())
            {
                Vector2 position = GameStrip.StripPositionToGameFieldPoint(StripPosition);
                _spriteGameRenderer.XByGameField = position.x;
                _spriteGameRenderer.YByGameField = position.y;
            }
            else if (InFlight())
            {

                // Flight progress follows game speed, unlike the scale tween.
                FlightProgress += ItemFlightSpeed * GameTime.CurrentGameSpeed * Time.deltaTime;

                if (FlightProgress >= 1)
                    EndFlight();
                else
                {
                    // Lower targets get one depth ramp over the whole flight, from -235 to -265;
                    // for example, progress 0.5 gives -250.
                    if (!FlyingToTopTrashCan)
                        SetPositionZ(-235 - 30 * FlightProgress);

                    if (FlightProgress < FlightProgressFirstPart)
                    {
                        // Rescales progress into the first leg: FlightProgress 0.25 gives 0.25/0.5
                        // = 0.5, halfway to EndFlyPositions[0].
                        var firstPartProgress = FlightProgress / FlightProgressFirstPart;
                        _spriteGameRenderer.XByGameField = StartFlyPosition.x + (EndFlyPositions[0].x - StartFlyPosition.x) * firstPartProgress;
                        _spriteGameRenderer.YByGameField = StartFlyPosition.y + (EndFlyPositions[0].y - StartFlyPosition.y) * firstPartProgress;
                        
                        // Top-target items ramp from -235 to -265 on the first leg, then jump to
                        // -155 on the second leg.
                        if (FlyingToTopTrashCan)
                            SetPositionZ(-235 - 30 * firstPartProgress);
                    }
                    else
                    {
                        // Fires on the first frame at or past the halfway point, so the character
                        // gets the item's effects then.
                        if (!MidFlightPast)
                            MidFlight();

                        // FlightProgress 0.75 gives (0.75-0.5)/(1-0.5) = 0.5, halfway between the
                        // two waypoints; with a top target the depth is then -155-20*0.5 = -165.
                        var secondPartProgress = (FlightProgress - FlightProgressFirstPart) / (1f - FlightProgressFirstPart);
                        _spriteGameRenderer.XByGameField = EndFlyPositions[0].x + (EndFlyPositions[1].x - EndFlyPositions[0].x) * secondPartProgress;
                        _spriteGameRenderer.YByGameField = EndFlyPositions[0].y + (EndFlyPositions[1].y - EndFlyPositions[0].y) * secondPartProgress;
                        
                        if (FlyingToTopTrashCan)
                            SetPositionZ(-155 - 20 * secondPartProgress);
                    }
                }
            } else if (IsDisappearing())
            {
                // Same two-leg path as a flight, but faster and with no depth change.
                FlightProgress += ItemFlightSpeedOnDisappearing * GameTime.CurrentGameSpeed * Time.deltaTime;

                if (FlightProgress >= 1)
                    EndFlight();
                else
                {
                    if (FlightProgress < FlightProgressFirstPart)
                    {
                        var firstPartProgress = FlightProgress / FlightProgressFirstPart;
                        _spriteGameRenderer.XByGameField = StartFlyPosition.x + (EndFlyPositions[0].x - StartFlyPosition.x) * firstPartProgress;
                        _spriteGameRenderer.YByGameField = StartFlyPosition.y + (EndFlyPositions[0].y - StartFlyPosition.y) * firstPartProgress;
                    }
                    else
                    {
                        if (!MidFlightPast)
                            MidFlight();

                        var secondPartProgress = (FlightProgress - FlightProgressFirstPart) / (1f - FlightProgressFirstPart);
                        _spriteGameRenderer.XByGameField = EndFlyPositions[0].x + (EndFlyPositions[1].x - EndFlyPositions[0].x) * secondPartProgress;
                        _spriteGameRenderer.YByGameField = EndFlyPositions[0].y + (EndFlyPositions[1].y - EndFlyPositions[0].y) * secondPartProgress;
                    }
                }
            }
        }

        /// <summary>
        /// The order matters. ForceAwake caches components and clears the state, so ChangePosition
        /// treats the item as in the snake and places it from StripPosition, which the caller must
        /// set beforehand. Treasures raise FoodSnakeScript.NumberOfTreasures, which Level resets
        /// before generating a level. The object is activated only after it has been sized and
        /// placed, and then starts the appearing tween.
        /// </summary>
        public void SetNewItem(ItemClasses itemClass, ItemSubclasses itemSubclass,
            MonsterColors.Colors skinColor = MonsterColors.Colors.Universal)
        {
            ForceAwake();
            ItemClass = itemClass;
            ItemSubclass = itemSubclass;
            if (ItemClass == ItemClasses.Treasure)
                FoodSnakeScript.NumberOfTreasures++;
            SkinColor = skinColor;
            ChangePosition();
            _spriteGameRenderer.ChangeParent(Main.FoodSnake.transform);
            _spriteGameRenderer.ChangeSizeAndPosition();
            _gameObject.SetActive(true);

            StartAppearing();
        }

        public void ReturnItemToPool()
        {
            _gameObject.SetActive(false);
            _transform.parent = Main.ItemsPool;
        }

        /// <summary>
        /// Returns the last pool child without detaching it, so two calls without a SetNewItem in
        /// between return the same object. Returns null, after logging, when the pool is empty, and
        /// callers must handle that.
        /// </summary>
        public static GameObject GetItemFromPool()
        {
            var poolChildCount = Main.ItemsPool.childCount;
            if (poolChildCount > 0)
                return Main.ItemsPool.GetChild(poolChildCount - 1).gameObject;

            DebugGame.LogError("No free items in ItemsPool", false);
            return null;
        }

        private void StartDisappearing()
        {
            Disappearing = true;
            SetAnimation(Animation.Disappearing);
        }

        private void StartAppearing()
        {
            SetAnimation(Animation.Appearing);
        }

        /// <summary>
        /// Animation names are built from enum names. Food uses "Food"+subclass+skin color, so a
        /// Single gets "FoodSingle" followed by the color name; RainbowSushi uses its own name.
        /// Treasure uses "Treasure" for None and otherwise the subclass name, such as "GoldCoin".
        /// Treasures get both shining and glow, rainbow sushi gets only a glow, and everything else
        /// hides both.
        /// </summary>
        private void SetAnimation(Animation animation)
        {
            CurrentAnimation = animation;

            if (CurrentAnimation == Animation.Appearing)
            {
                if (ItemClass == ItemClasses.Food)
                {
                    if (ItemSubclass == ItemSubclasses.RainbowSushi)
                        _spriteAnimator.Play(ItemSubclass.ToString());
                    else
                        _spriteAnimator.Play(ItemClass.ToString() + ItemSubclass + SkinColor);
                }
                else
                {
                    if (ItemSubclass == ItemSubclasses.None)
                        _spriteAnimator.Play(ItemClass.ToString());
                    else
                        _spriteAnimator.Play(ItemSubclass.ToString());
                }

                if (ItemClass == ItemClasses.Treasure)
                {
                    _shiningSpriteAnimator.Play("TreasureShining");
                    _shining.SetActive(true);
                    _glowSpriteAnimator.Play("TreasureGlow");
                    _glow.SetActive(true);
                }
                else if (ItemClass == ItemClasses.Food && ItemSubclass == ItemSubclasses.RainbowSushi)
                {
                    _shining.SetActive(false);
                    _glowSpriteAnimator.Play("RainbowGlow");
                    _glow.SetActive(true);
                }
                else
                {
                    _shining.SetActive(false);
                    _glow.SetActive(false);
                }
            }

            // Sets the tween's starting point: shrinking starts from full size, growing starts
            // from zero.
            if (CurrentAnimation == Animation.Disappearing || CurrentAnimation == Animation.Appeared)
                AppearedProgress = 1;
            else if (CurrentAnimation == Animation.Appearing || CurrentAnimation == Animation.Disappeared)
                AppearedProgress = 0;

            ResizeAndMakeTransparent();
        }

        /// <summary>
        /// Reaching Disappeared does not pool the item; that still happens through EndFlight in
        /// ChangePosition.
        /// </summary>
        private void CheckForAnimationEnd()
        {
            if (CurrentAnimation == Animation.Appeared || CurrentAnimation == Animation.Disappeared)
                return;
            if (CurrentAnimation == Animation.Appearing)
            {
                AppearedProgress += AppearingAnimationSpeed * Time.deltaTime;
                if (AppearedProgress >= 1)
                {
                    AppearedProgress = 1;
                    SetAnimation(Animation.Appeared);
                }
            }
            else if (CurrentAnimation == Animation.Disappearing)
            {
                AppearedProgress -= DisappearingAnimationSpeed * Time.deltaTime;
                if (AppearedProgress <= 0)
                {
                    AppearedProgress = 0;
                    SetAnimation(Animation.Disappeared);
                }
            }

            ResizeAndMakeTransparent();
        }

        /// <summary>
        /// AppearedProgress 0.5 gives a scale of 0.1+0.9*0.5 = 0.55 and sprite alpha 0.5.
        /// </summary>
        private void ResizeAndMakeTransparent()
        {
            var scaleModifier = ItemMinSize + (1 - ItemMinSize) * AppearedProgress;

            _transform.localScale = Vector3.one * scaleModifier;
            _sprite.color = RgbColor.AddTransparencyToColor(_sprite.color, AppearedProgress);
        }
    }
}
