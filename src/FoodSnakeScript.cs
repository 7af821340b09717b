/*
 * Runs the food snake: a queue of item objects that slides around a looping strip past the
 * characters, and a tap sends the front item flying to whichever character's zone the head is in.
 * Nearly all state is static, and ResetSnake must fill Items before the component's Start and
 * Update run, because both read the queue's front item every frame. Each frame ChangeHeadPosition
 * either advances the head or, after a send, lets the negative VisualStripShift catch up to zero;
 * then every item is laid out behind the head, and the aimed-character indicator and its link
 * sprite are refreshed. A send dequeues the front item and appends a tail item through
 * AddItemInTail, which draws from PregeneratedItems; PregenerateItems refills that queue with
 * tutorial-scripted or randomly rolled treasures and food groups. SetSpecialItemsForScenario swaps
 * in a given descriptor queue and rebuilds the snake, and Destroy returns the items to the pool.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts {
    public class FoodSnakeScript : MonoBehaviour {
        /// <summary>
        /// Strip units per second per unit of GameTime.CurrentGameSpeed; ChangeHeadPosition
        /// multiplies Speed by both of these to get each frame's step.
        /// </summary>
        public const float StandardSpeed = .0035f;

        /// <summary>
        /// Used in two ways: as the roll threshold that sends a food group into the first
        /// colour-selection loop in PregenerateItems, and as the number of seconds
        /// DisableLongTapFeedTemporary blocks held-tap sending.
        /// </summary>
        private const float NotNeededColorSpawnChance = 0.15f;
        /// <summary>
        /// Strip distance between neighbouring items, and also the distance the snake moves back
        /// for each sent item.
        /// </summary>
        private const float ItemsStripInterval = 0.05f;
        /// <summary>
        /// Highest alpha of the link sprite between the front item and the aimed character's mouth,
        /// reached at the centre of a zone.
        /// </summary>
        private const float MaxCharacterFoodLinkTransparency = 0.3f;
        /// <summary>
        /// Zero or negative offset of the drawn snake behind StripPosition. A send lowers it so the
        /// next item does not jump forward into the head slot, and ChangeHeadPosition raises it
        /// back to zero before the head moves again.
        /// </summary>
        public static float VisualStripShift = 0f;

        private Transform _transform;
        private SpriteGameRenderer _headIndicatorSpriteGameRenderer;
        private SpriteGameRenderer _firstItemIndicatorSpriteGameRenderer;
        private SpriteGameRenderer _characterIndicatorSpriteGameRenderer;
        private tk2dSprite _characterIndicatorSprite;
        private Transform _characterFoodLinkTransform;
        private tk2dSprite _characterFoodLinkSprite;
        /// <summary>
        /// Character aimed at on the previous frame, compared with the current one to detect
        /// entering and leaving a trash character.
        /// </summary>
        private static GameObject LastAimedCharacter;
        /// <summary>
        /// Descriptor of the last item appended to the tail; PregenerateItems reads its colour to
        /// avoid giving consecutive groups the same colour.
        /// </summary>
        private static PregeneratedItem LastItem;
        /// <summary>
        /// Copied from Level.SnakeLength in ResetSnake; AddItemInTail uses SnakeLength - 1 as the
        /// tail index.
        /// </summary>
        private static int SnakeLength;

        /// <summary>
        /// Head position on the strip. Its fractional part is the place on the loop that is
        /// compared against GameStrip.CharactersStripCoordinates, and ChangeHeadPosition keeps the
        /// value below 9.9.
        /// </summary>
        public static float StripPosition = 1.9f;
        public static float Speed = StandardSpeed;

        /// <summary>
        /// Snake items, with the next item to be sent at the front of the queue; null until
        /// ResetSnake runs.
        /// </summary>
        public static Queue<GameObject> Items;
        /// <summary>
        /// Descriptors of items not yet spawned, consumed one per AddItemInTail call and refilled
        /// by PregenerateItems when the queue is empty.
        /// </summary>
        public static Queue<PregeneratedItem> PregeneratedItems = new Queue<PregeneratedItem>();

        private static bool LongTapFeedAllowed = true;
        /// <summary>
        /// When true, a held tap no longer sends items, though an echo tap still can; it is cleared
        /// only by ResetLongTapFeed.
        /// </summary>
        private static bool LongTapFeedLocked = false;
        /// <summary>
        /// Seconds left during which a held tap cannot send; Update counts it down to zero.
        /// </summary>
        private static float LongTapFeedDisabledTimeLeft = 0f;

        /// <summary>
        /// Decremented here whenever a treasure item leaves the snake, whether it is sent or
        /// removed.
        /// </summary>
        public static int NumberOfTreasures = 0;

        /// <summary>
        /// Rebuilds the snake for a level. Tutorial levels start the head at 2.0 (fractional 0) and
        /// other levels at 1.9, and both queues are replaced, so leftover descriptors are dropped.
        /// Items get explicit indices 0..SnakeLength-1 so each sits one interval behind the
        /// previous one; index 0 has to come first because the others are positioned from the front
        /// item.
        /// </summary>
        public static void ResetSnake() {
            if (Level.CurrentLevelIsTutorial()) {
                StripPosition = 2f;
            } else {
                StripPosition = 1.9f;
            }
            
            VisualStripShift = 0f;
            NumberOfTreasures = 0;

            SnakeLength = Level.SnakeLength;
            LastAimedCharacter = null;
            Items = new Queue<GameObject>();
            PregeneratedItems = new Queue<PregeneratedItem>();
            for (int i = 0; i < SnakeLength; i++) {
                AddItemInTail(i);
            }
            ChangeSnakeItemsZ();
        }

        /// <summary>
        /// Sends the front item only when controls are enabled, the game is not paused, an appeared
        /// character is aimed at and the drawn snake lags by no more than one item interval
        /// (VisualStripShift &gt;= -0.05). Returns whether an item was sent. The lag check rejects
        /// sends while the snake is still catching up by more than one interval.
        /// </summary>
        public static bool TryToSendItemInFlight() {
            if (!(Gameplay.ControlsTemporaryDisabled || Gameplay.GamePaused)) {
                GameObject feedingCharacter = AimedReadyCharacter();
                if (feedingCharacter != null && VisualStripShift >= -ItemsStripInterval) {
                    SendItemInFlight(feedingCharacter);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Restores held-tap sending by unlocking it and clearing the cooldown.
        /// </summary>
        public static void ResetLongTapFeed() {
            LongTapFeedAllowed = true;
            LongTapFeedLocked = false;
            LongTapFeedDisabledTimeLeft = 0f;
        }

        /// <summary>
        /// Starts a 0.15-second cooldown on held-tap sending; SendItemInFlight calls this after a
        /// send made while the snake still lagged.
        /// </summary>
        public static void DisableLongTapFeedTemporary() {
            LongTapFeedDisabledTimeLeft = NotNeededColorSpawnChance;
        }

        /// <summary>
        /// Blocks held-tap sending until ResetLongTapFeed is called; echo taps are still checked in
        /// ChangeHeadPosition.
        /// </summary>
        public static void SetLockedLongTapFeed() {
            LongTapFeedAllowed = false;
            LongTapFeedLocked = true;
        }

        /// <summary>
        /// Sends the front item to aimedCharacter, moves the snake back by one item interval and
        /// appends a new tail item. The caller must pass a character from AimedReadyCharacter,
        /// because the rollback below looks up that character's zone.
        /// </summary>
        private static void SendItemInFlight(GameObject aimedCharacter) {
            LongTapFeedAllowed = false;

            // Tutorial progression: the first send moves SendOneFood on to FeedOnePink. During
            // ThrowAway the step advances once at most one pink item is left, and that count
            // includes the item being sent, which is still in the queue.
            if (Level.CurrentLevelIsTutorial()) {
                if (Tutorial.CurrentTutorialStep == Tutorial.TutorialSteps.SendOneFood) {
                    Tutorial.SetTutorialStep(Tutorial.TutorialSteps.FeedOnePink);
                }
                if (Tutorial.CurrentTutorialStep == Tutorial.TutorialSteps.FeedOnePink) {
                    GameTime.SetTimeSpeed(GameTime.LevelGameSpeed, GameTime.LevelGameSpeed, 40f);
                } else if (Tutorial.CurrentTutorialStep == Tutorial.TutorialSteps.ThrowAway) {
                    if (Items.Count(item => item.GetComponent<Item>().SkinColor == MonsterColors.Colors.Pink) <= 1) {
                        Tutorial.SetTutorialStep(Tutorial.TutorialSteps.FeedOneOrange);
                    }
                }
            }

            Sounds.PlaySound(Sounds.Library.EffectThrowItem, Sounds.SoundPriority.Minor);
            // When the snake still lags from a previous send, the rollback is split between the
            // head and the visual shift so the head stays inside the aimed character's zone. The
            // target is just past the start of the zone (start + 0.001).
            if (VisualStripShift < 0f) {
                float targetPosition = .001f;
                if (aimedCharacter == Character.CharacterByPlace(Character.CharacterPlaces.LeftDown)) {
                    targetPosition += GameStrip.CharactersStripCoordinates[1];
                } else if (aimedCharacter == Character.CharacterByPlace(Character.CharacterPlaces.LeftMiddle)) {
                    targetPosition += GameStrip.CharactersStripCoordinates[3];
                } else if (aimedCharacter == Character.CharacterByPlace(Character.CharacterPlaces.LeftUp)) {
                    targetPosition += GameStrip.CharactersStripCoordinates[5];
                } else if (aimedCharacter == Character.CharacterByPlace(Character.CharacterPlaces.Up)) {
                    targetPosition += GameStrip.CharactersStripCoordinates[7];
                } else if (aimedCharacter == Character.CharacterByPlace(Character.CharacterPlaces.RightUp)) {
                    targetPosition += GameStrip.CharactersStripCoordinates[9];
                } else if (aimedCharacter == Character.CharacterByPlace(Character.CharacterPlaces.RightMiddle)) {
                    targetPosition += GameStrip.CharactersStripCoordinates[11];
                } else if (aimedCharacter == Character.CharacterByPlace(Character.CharacterPlaces.RightDown)) {
                    targetPosition += GameStrip.CharactersStripCoordinates[13];
                } else if (aimedCharacter == Character.CharacterByPlace(Character.CharacterPlaces.Down)) {
                    // The Down zone wraps past 0, so its start is taken one lap lower when the
                    // head has already passed 0. Example: with the start at 0.95 and the head at
                    // 0.02, the target is 0.001 + 0.95 - 1 = -0.049.
                    float down = GameStrip.CharactersStripCoordinates[15];
                    if (StripPosition % 1f >= down) {
                        targetPosition += down;
                    } else {
                        targetPosition += down - 1f;
                    }
                }

                float headPos = StripPosition % 1f;
                float diff = headPos - targetPosition;
                // The head moves back the full 0.05 when it is at least that far past the target.
                // Otherwise it is pulled back exactly onto the target and the rest goes into the
                // lag. Example: head 0.32, target 0.301, diff 0.019, so StripPosition drops by
                // 0.019 and VisualStripShift by 0.031.
                if (diff >= ItemsStripInterval) {
                    StripPosition -= ItemsStripInterval;
                } else {
                    StripPosition -= diff;
                    VisualStripShift -= ItemsStripInterval - diff;
                }
                DisableLongTapFeedTemporary();
            } else {
                // With no lag the head keeps its place and the snake is drawn one interval back,
                // so the next item appears where it already was and then slides forward as
                // ChangeHeadPosition reduces the lag.
                VisualStripShift -= ItemsStripInterval;
            }
            if (Items.Peek().GetComponent<Item>().ItemClass == Item.ItemClasses.Treasure) {
                NumberOfTreasures--;
            }

            // The front item is handed to its flight, reparented under Main.Items and given z
            // -235, below the -230 and up used for snake items, before it leaves the queue.
            Items.Peek().GetComponent<Item>().StartFlight(aimedCharacter);
            Items.Peek().transform.parent = Main.Items.transform;
            Items.Peek().GetComponent<Item>().SetPositionZ(-235);
            Items.Dequeue();

            // The queue now holds SnakeLength - 1 items, so the default tail index places the new
            // item in the last slot. The z values are reassigned because every item moved one
            // place forward.
            AddItemInTail();
            ChangeSnakeItemsZ();
        }

        /// <summary>
        /// Takes an object from the item pool, enqueues it, positions it at index numberInSnake (-1
        /// means the tail slot, SnakeLength - 1) and skins it with the next pregenerated
        /// descriptor, refilling that queue first if it is empty. If the pool has no free object,
        /// only an error is logged, and the snake ends up shorter than SnakeLength.
        /// </summary>
        private static void AddItemInTail(int numberInSnake = -1) {
            int realNumberInSnake = numberInSnake;
            if (realNumberInSnake == -1) {
                realNumberInSnake = SnakeLength - 1;
            }
            GameObject newItem = Item.GetItemFromPool();
            if (newItem != null) {
                // Enqueued before positioning because SetItemStripPosition reads the front item,
                // and for an empty queue the front item is this one.
                Items.Enqueue(newItem);
                SetItemStripPosition(realNumberInSnake, newItem);
                Item itemScript = newItem.GetComponent<Item>();

                if (PregeneratedItems.Count <= 0) {
                    PregenerateItems();
                }
                itemScript.SetNewItem(PregeneratedItems.Peek().ItemClass, PregeneratedItems.Peek().ItemSubclass,
                                      PregeneratedItems.Peek().SkinColor);
                // A separate copy of the descriptor is kept for the colour checks in
                // PregenerateItems.
                LastItem = new PregeneratedItem(PregeneratedItems.Peek().ItemClass, 
                                                PregeneratedItems.Peek().ItemSubclass,
                                                PregeneratedItems.Peek().SkinColor);
                PregeneratedItems.Dequeue();

                // Reported only once per player, because the flag stored in PlayerState blocks the
                // spawn event after the first time.
                if (LastItem.ItemSubclass == Item.ItemSubclasses.GoldSpecialOffer && !Main.PlayerState.AnalyticsEventSpecialOfferSpawnGoldStar) {
                    Main.PlayerState.AnalyticsEventSpecialOfferSpawnGoldStar = true;
                    GameAnalytics.SpecialOfferEvent(SpecialOffers.SpecialOfferAnalyticsEventType.SpawnGoldStar);
                }
            } else {
                DebugGame.LogError("Item in Snake wasn't created: no free items in pool", false);
            }
        }

        /// <summary>
        /// Adds at least one descriptor to PregeneratedItems, from tutorial scripts or from random
        /// rolls. The tutorial checks compare TutorialSteps with &gt;= and &lt;=, so they depend on
        /// the enum's declaration order; the GetCoins step uses the normal random rules.
        /// </summary>
        private static void PregenerateItems() {
            if (Level.CurrentLevelIsTutorial() && 
                Tutorial.CurrentTutorialStep != Tutorial.TutorialSteps.GetCoins) {
                if (Tutorial.CurrentTutorialStep >= Tutorial.TutorialSteps.StartTutorial &&
                   Tutorial.CurrentTutorialStep <= Tutorial.TutorialSteps.RefreshPatience) {
                    PregeneratedItems.Enqueue(new PregeneratedItem(Item.ItemClasses.Food,
                                                                   Item.ItemSubclasses.Single,
                                                                   MonsterColors.Colors.Pink));
                } else if (Tutorial.CurrentTutorialStep >= Tutorial.TutorialSteps.ThrowAway &&
                           Tutorial.CurrentTutorialStep <= Tutorial.TutorialSteps.FeedOneOrange) {
                    PregeneratedItems.Enqueue(new PregeneratedItem(Item.ItemClasses.Food,
                                                                   Item.ItemSubclasses.Single,
                                                                   MonsterColors.Colors.Orange));
                } else if (Tutorial.CurrentTutorialStep >= Tutorial.TutorialSteps.FeedDifferentColors) {
                    // From FeedDifferentColors on, four items of one colour are queued at a time.
                    // The colour alternates against the last spawned item: orange after a pink
                    // item, pink otherwise.
                    MonsterColors.Colors batchColor = MonsterColors.Colors.Pink;
                    if (LastItem.SkinColor == batchColor) {
                        batchColor = MonsterColors.Colors.Orange;
                    }
                    for (int i = 0; i < 4; i++) {
                        PregeneratedItems.Enqueue(new PregeneratedItem(Item.ItemClasses.Food,
                                                                       Item.ItemSubclasses.Single,
                                                                       batchColor));
                    }
                } else {
                    PregeneratedItems.Enqueue(new PregeneratedItem(Item.ItemClasses.Food,
                                                                   Item.ItemSubclasses.Single,
                                                                   MonsterColors.Colors.Pink));
                }
            } else {
                // Random branch: first treasure versus food. Random.Range(float, float) returns a
                // value in [0, 1], and the TreasureChance upgrade value is the threshold.
                double treasureRoll = Random.Range(0f, 1f);
                if (treasureRoll <= Upgrades.UpgradedNumber(Upgrades.UpgradeType.TreasureChance)) {
                    // The treasure kind is picked by one roll against cumulative thresholds:
                    // heart, then coin, group sushi and special offer, with single gold sushi for
                    // the rest. The special-offer band is 0.33 × (1.2 − 5 × TreasureChance) when
                    // an offer can spawn and 0 otherwise. For example, TreasureChance 0.1 gives
                    // 0.231; at 0.24 or above the band is empty or negative, so that branch cannot
                    // be reached.
                    double goldHeartChance = Upgrades.UpgradedNumber(Upgrades.UpgradeType.GoldHeartChance);
                    double goldCoinChance = goldHeartChance + Upgrades.UpgradedNumber(Upgrades.UpgradeType.GoldCoinChance);
                    double goldSushiGroupChance = goldCoinChance + Upgrades.UpgradedNumber(Upgrades.UpgradeType.GroupTreasureChance);
                    double goldSpecialOfferChance = goldSushiGroupChance + (SpecialOffers.GoldSpecialOfferCanBeSpawned() ? 0.33f * (-5d * Upgrades.UpgradedNumber(Upgrades.UpgradeType.TreasureChance) + 1.2f) : 0);
                    // Example: heart, coin and group chances of 0.1 each give thresholds 0.1, 0.2
                    // and 0.3. With an offer band of 0.231, a roll of 0.45 yields the special
                    // offer and a roll of 0.6 a single gold sushi.
                    double goldChoice = Random.Range(0f, 1f);
                    if (goldChoice <= goldHeartChance) {
                        PregeneratedItems.Enqueue(new PregeneratedItem(Item.ItemClasses.Treasure,
                                                                       Item.ItemSubclasses.GoldHeart,
                                                                       MonsterColors.Colors.Universal));
                    } else if (goldChoice <= goldCoinChance) {
                        PregeneratedItems.Enqueue(new PregeneratedItem(Item.ItemClasses.Treasure,
                                                                       Item.ItemSubclasses.GoldCoin,
                                                                       MonsterColors.Colors.Universal));
                    } else if (goldChoice <= goldSushiGroupChance) {
                        PregeneratedItems.Enqueue(new PregeneratedItem(Item.ItemClasses.Treasure,
                                                                       Item.ItemSubclasses.GoldGroupSushi,
                                                                       MonsterColors.Colors.Universal));
                    } else if(goldChoice <= goldSpecialOfferChance) {
                        PregeneratedItems.Enqueue(new PregeneratedItem(Item.ItemClasses.Treasure,
                                                                       Item.ItemSubclasses.GoldSpecialOffer,
                                                                       MonsterColors.Colors.Universal));
                        // The level's special-offer drop is marked as spawned as soon as the
                        // descriptor is queued, before the item actually enters the snake.
                        Level.SpecialOfferDropState = SpecialOffers.SpecialOfferDropStateInLevel.Spawned;
                    } else {
                        PregeneratedItems.Enqueue(new PregeneratedItem(Item.ItemClasses.Treasure,
                                                                       Item.ItemSubclasses.GoldSingleSushi,
                                                                       MonsterColors.Colors.Universal));
                    }
                } else {
                    // Food branch: pick a group colour, then a group size, then a subclass for
                    // each item. fullyAvailableColorsNumber is the level's colour count minus
                    // SkinColorsAvailableNumber().
                    double colorRoll = Random.Range(0f, 1f);
                    MonsterColors.Colors groupColor = MonsterColors.Colors.Universal;
                    int groupSize = 1;
                    int availableColorsNumber = MonsterColors.SkinColorsAvailableNumber();
                    int fullyAvailableColorsNumber = Level.Features.AvailableMonsterColors.Length - availableColorsNumber;

                    if (Level.Features.AvailableMonsterColors.Length > 1) {
                        // By operator precedence this reads: roll <= 0.15, or (the last colour has
                        // a non-negative index, is flagged in SkinColorsAvailability, and at most
                        // one colour is flagged).
                        if (colorRoll <= NotNeededColorSpawnChance || (int)LastItem.SkinColor >= 0 &&
                                MonsterColors.SkinColorsAvailability[(int) LastItem.SkinColor] && availableColorsNumber <= 1) {
                            // Draws random level colours until one fits. When no colour is
                            // flagged, or when fullyAvailableColorsNumber is at most 1, any colour
                            // other than the last item's is accepted; otherwise only an unflagged
                            // colour other than the last item's.
                            while (true) {
                                groupColor = Level.Features.AvailableMonsterColors[Random.Range(0, 
                                                                     Level.Features.AvailableMonsterColors.Length)];
                                if (MonsterColors.SkinColorsAvailableNumber() == 0) {
                                    if (groupColor != LastItem.SkinColor) {
                                        break;
                                    }
                                } else if (fullyAvailableColorsNumber <= 1) {
                                    if (groupColor != LastItem.SkinColor) {
                                        break;
                                    }
                                } else {
                                    if (!MonsterColors.SkinColorsAvailability[(int)groupColor] &&
                                        groupColor != LastItem.SkinColor) {
                                        break;
                                    }
                                }
                            }
                        } else {
                            // Same redraw loop, but flagged colours are preferred. With none
                            // flagged, any colour except the last item's is accepted; with more
                            // than one flagged, a flagged colour except the last item's; with
                            // exactly one flagged, any flagged colour, which may repeat the last
                            // one.
                            while (true) {
                                groupColor = Level.Features.AvailableMonsterColors[Random.Range(0, 
                                                                     Level.Features.AvailableMonsterColors.Length)];
                                if (MonsterColors.SkinColorsAvailableNumber() == 0) {
                                    if (groupColor != LastItem.SkinColor) {
                                        break;
                                    }
                                } else if (MonsterColors.SkinColorsAvailableNumber() > 1) {
                                    if (MonsterColors.SkinColorsAvailability[(int)groupColor] &&
                                        groupColor != LastItem.SkinColor) {
                                        break;
                                    }
                                } else {
                                    if (MonsterColors.SkinColorsAvailability[(int) groupColor]) {
                                        break;
                                    }
                                }
                            }
                        }

                        // Group size distribution: 1 with 25%, 2 with 40%, 3 with 30% and 4 with
                        // 5%.
                        double groupSizeRoll = Random.Range(0f, 1f);
                        if (groupSizeRoll <= 0.25f) {
                            groupSize = 1;
                        } else if (groupSizeRoll <= 0.65f) {
                            groupSize = 2;
                        } else if (groupSizeRoll <= 0.95f) {
                            groupSize = 3;
                        } else {
                            groupSize = 4;
                        }
                    } else if (Level.Features.AvailableMonsterColors.Length == 1) {
                        groupColor = Level.Features.AvailableMonsterColors[0];
                        groupSize = 1;
                    } else {
                        groupColor = MonsterColors.Colors.Pink;
                        groupSize = 1;
                    }

                    for (int i = 0; i < groupSize; i++) {
                        Item.ItemSubclasses subclass;
                        double foodRoll = Random.Range(0f, 1f);
                        MonsterColors.Colors color = groupColor;
                        // Both subclass checks use the same roll, so GroupFoodChance is a
                        // cumulative threshold and the group probability is GroupFoodChance minus
                        // RainbowSushiChance (zero if it is not larger). For example, 0.05 and 0.2
                        // give 5% rainbow, 15% group and 80% single. Rainbow items take Universal
                        // instead of the group colour.
                        if (foodRoll <= Upgrades.UpgradedNumber(Upgrades.UpgradeType.RainbowSushiChance)) {
                            subclass = Item.ItemSubclasses.RainbowSushi;
                            color = MonsterColors.Colors.Universal;
                        } else if (foodRoll <=
                                   Upgrades.UpgradedNumber(Upgrades.UpgradeType.GroupFoodChance)) {
                            subclass = Item.ItemSubclasses.Group;
                        } else {
                            subclass = Item.ItemSubclasses.Single;
                        }
                        PregeneratedItems.Enqueue(new PregeneratedItem(Item.ItemClasses.Food, subclass, color));
                    }
                }
            }
        }

        /// <summary>
        /// Assigns z values starting at -230 for the front item and rising by one per item, so the
        /// tail gets the largest z. This has to run again whenever items are added or removed.
        /// </summary>
        private static void ChangeSnakeItemsZ() {
            int itemNumber = 0;
            foreach (GameObject item in Items) {
                item.GetComponent<Item>().SetPositionZ(-230 + itemNumber);
                itemNumber++;
            }
        }

        /// <summary>
        /// Caches the child indicators by name. HeadIndicator, FirstItemIndicator,
        /// CharacterIndicator and CharacterFoodLink must all exist, or Find returns null and the
        /// GetComponent call throws. DebugGame.HideIndicators hides only the head and first-item
        /// indicators here; ChangeAimCharacterState skips the other two.
        /// </summary>
        private void Awake() {
            _transform = transform;
            _headIndicatorSpriteGameRenderer = _transform.Find("HeadIndicator").GetComponent<SpriteGameRenderer>();
            _firstItemIndicatorSpriteGameRenderer = _transform.Find("FirstItemIndicator").GetComponent<SpriteGameRenderer>();
            _characterIndicatorSpriteGameRenderer = _transform.Find("CharacterIndicator").GetComponent<SpriteGameRenderer>();
            _characterIndicatorSprite = _transform.Find("CharacterIndicator").GetComponent<tk2dSprite>();
            _characterFoodLinkTransform = _transform.Find("CharacterFoodLink");
            _characterFoodLinkSprite = _transform.Find("CharacterFoodLink").GetComponent<tk2dSprite>();

            if (DebugGame.HideIndicators) {
                _transform.Find("HeadIndicator").gameObject.SetActive(false);
                _transform.Find("FirstItemIndicator").gameObject.SetActive(false);
            }

            // Resets only the head position; ResetSnake still has to fill Items before Start runs.
            StripPosition = 1.9f;
        }

        /// <summary>
        /// Places everything once before the first Update, so the first frame is already drawn in
        /// place.
        /// </summary>
        private void Start() {
            ChangeAllPartsPosition();
        }

        /// <summary>
        /// Counts down the held-tap cooldown, clamping it at zero, then moves the snake and the
        /// indicators.
        /// </summary>
        private void Update() {
            if (LongTapFeedDisabledTimeLeft > 0f) {
                LongTapFeedDisabledTimeLeft -= Time.deltaTime;
                if (LongTapFeedDisabledTimeLeft < 0f) {
                    LongTapFeedDisabledTimeLeft = 0f;
                }
            }
            
            ChangeAllPartsPosition();
        }

        /// <summary>
        /// Order matters here: the head moves, and may send, first; then each item is placed from
        /// the updated head. Item 0 is placed before the others because SetItemStripPosition
        /// derives them from it. The aim state is refreshed last, from the new StripPosition.
        /// </summary>
        private void ChangeAllPartsPosition() {
            ChangeHeadPosition();
            int itemNumber = 0;
            foreach (GameObject item in Items) {
                SetItemStripPosition(itemNumber, item);
                itemNumber++;
            }

            ChangeAimCharacterState();
        }

        /// <summary>
        /// Updates trash-can objective tracking, tutorial progress and the aim visuals from the
        /// character currently aimed at.
        /// </summary>
        private void ChangeAimCharacterState() {
            GameObject aimedCharacter = AimedReadyCharacter();
            // When the aim leaves a trash character for no target, the OneFoodPerTrashCan
            // objective fails if nothing was fed to it, but only once OneFoodPerTrashCanEnabled is
            // set; while it is not set, that leave only sets it. When the aim enters a trash
            // character from no target, CurrentTrashCanFed is cleared.
            if (LastAimedCharacter != null && LastAimedCharacter.GetComponent<Character>().CharacterClass == Character.CharacterClasses.Trash && aimedCharacter == null) {
                if (ObjectivesProgress.OneFoodPerTrashCanEnabled) {
                    if (!ObjectivesProgress.CurrentTrashCanFed) {
                        ObjectivesProgress.FailObjectivesOfType(LevelFeatures.Objective.OneFoodPerTrashCan);
                    } 
                } else {
                    ObjectivesProgress.OneFoodPerTrashCanEnabled = true;
                }
            }
            if (aimedCharacter != null && aimedCharacter.GetComponent<Character>().CharacterClass == Character.CharacterClasses.Trash && LastAimedCharacter == null) {
                ObjectivesProgress.CurrentTrashCanFed = false;
            }

            LastAimedCharacter = aimedCharacter;
            if (Level.CurrentLevelIsTutorial()) {
                if (Tutorial.CurrentTutorialStep == Tutorial.TutorialSteps.StartTutorial && aimedCharacter != null) {
                    Tutorial.SetTutorialStep(Tutorial.TutorialSteps.SendOneFood);
                }
            }

            // The indicator copies the aimed character's six layout values so it is drawn over
            // that character, and its sprite is chosen by character class.
            if (aimedCharacter != null && !DebugGame.HideIndicators) {
                SpriteGameRenderer spriteGameRenderer = aimedCharacter.GetComponent<SpriteGameRenderer>();
                _characterIndicatorSpriteGameRenderer.XByGameField = spriteGameRenderer.XByGameField;
                _characterIndicatorSpriteGameRenderer.YByGameField = spriteGameRenderer.YByGameField;
                _characterIndicatorSpriteGameRenderer.XByWidth = spriteGameRenderer.XByWidth;
                _characterIndicatorSpriteGameRenderer.XByHeight = spriteGameRenderer.XByHeight;
                _characterIndicatorSpriteGameRenderer.YByWidth = spriteGameRenderer.YByWidth;
                _characterIndicatorSpriteGameRenderer.YByHeight = spriteGameRenderer.YByHeight;
                if (aimedCharacter.GetComponent<Character>().CharacterClass == Character.CharacterClasses.Trash) {
                    _characterIndicatorSprite.SetSprite("PlayerSnakeTrashIndicator");
                } else if (aimedCharacter.GetComponent<Character>().CharacterClass == Character.CharacterClasses.Treasury) {
                    _characterIndicatorSprite.SetSprite("PlayerSnakeTreasuryIndicator");
                } else {
                    _characterIndicatorSprite.SetSprite("PlayerSnakeCharacterIndicator");
                }
                _characterIndicatorSprite.color = new Color(1, 1, 1, 1);

                // The link sprite is centred midway between the character's Mouth child and the
                // front item, at z -140. Its y scale is the distance × 100, and it is rotated by
                // the food-to-mouth direction angle in degrees plus 90.
                Vector2 character = aimedCharacter.transform.Find("Mouth").position;
                Vector2 food = Items.Peek().transform.position;
                Vector2 center = (character + food) / 2;
                float realScale = GameScreen.SpriteRealScale();
                float angle = Mathf.Atan2(character.y - food.y, character.x - food.x) / Mathf.PI * 180 + 90;
                _characterFoodLinkTransform.position = new Vector3(center.x, center.y, -140);
                _characterFoodLinkSprite.scale = new Vector3(realScale, Vector2.Distance(character, food) * 200 / 2, 1);
                _characterFoodLinkTransform.rotation = Quaternion.Euler(0f, 0f, angle);

                // Drawn head position on the loop, compared below against the aimed character's
                // zone bounds taken from the coordinate pairs.
                float shift = (StripPosition + VisualStripShift) % 1;
                float alpha = 1f;
                float minShift = 0f;
                float maxShift = 0f;
                float meanShift = 0f;
                float halfCharacterLinkZone = 0f;

                Character.CharacterPlaces characterPlace = aimedCharacter.GetComponent<Character>().CharacterPlace;
                if (characterPlace == Character.CharacterPlaces.LeftDown) {
                    minShift = GameStrip.CharactersStripCoordinates[1];
                    maxShift = GameStrip.CharactersStripCoordinates[2];
                } else if (characterPlace == Character.CharacterPlaces.LeftMiddle) {
                    minShift = GameStrip.CharactersStripCoordinates[3];
                    maxShift = GameStrip.CharactersStripCoordinates[4];
                } else if (characterPlace == Character.CharacterPlaces.LeftUp) {
                    minShift = GameStrip.CharactersStripCoordinates[5];
                    maxShift = GameStrip.CharactersStripCoordinates[6];
                } else if (characterPlace == Character.CharacterPlaces.Up) {
                    minShift = GameStrip.CharactersStripCoordinates[7];
                    maxShift = GameStrip.CharactersStripCoordinates[8];
                } else if (characterPlace == Character.CharacterPlaces.RightUp) {
                    minShift = GameStrip.CharactersStripCoordinates[9];
                    maxShift = GameStrip.CharactersStripCoordinates[10];
                } else if (characterPlace == Character.CharacterPlaces.RightMiddle) {
                    minShift = GameStrip.CharactersStripCoordinates[11];
                    maxShift = GameStrip.CharactersStripCoordinates[12];
                } else if (characterPlace == Character.CharacterPlaces.RightDown) {
                    minShift = GameStrip.CharactersStripCoordinates[13];
                    maxShift = GameStrip.CharactersStripCoordinates[14];
                } else if (characterPlace == Character.CharacterPlaces.Down) {
                    // The Down zone wraps past 0: it runs from CharactersStripCoordinates[15] − 1
                    // to CharactersStripCoordinates[0], and a shift at or past index 15 is moved
                    // one lap lower into that range. Example: bounds 0.95 and 0.05 give −0.05 to
                    // 0.05, and a shift of 0.97 becomes −0.03.
                    if (shift >= GameStrip.CharactersStripCoordinates[15]) {
                        shift -= 1f;
                    }
                    minShift = GameStrip.CharactersStripCoordinates[15] - 1f;
                    maxShift = GameStrip.CharactersStripCoordinates[0];
                }

                meanShift = (minShift + maxShift) / 2f;
                halfCharacterLinkZone = meanShift - minShift;
                // Alpha is 1 at the middle of the zone and 0 at its edges and beyond them (the
                // visual shift can lag outside the zone). The square root keeps the link bright
                // for longer near the edges.
                alpha = 1f - Mathf.Abs(shift - meanShift) / halfCharacterLinkZone;
                // Example: a zone from 0.30 to 0.40 has mean 0.35 and half-width 0.05. A shift of
                // 0.38 gives 1 − 0.6 = 0.4, √0.4 ≈ 0.63, and a final alpha of about 0.19 after the
                // 0.3 cap.
                alpha = Mathf.Sqrt(alpha < 0f ? 0f : alpha);
                _characterFoodLinkSprite.color = new Color(1, 1, 1, alpha * MaxCharacterFoodLinkTransparency);
            } else {
                // With nothing aimed at, or with indicators hidden, the character indicator and
                // the link are both made fully transparent.
                _characterIndicatorSprite.color = new Color(1, 1, 1, 0);
                _characterFoodLinkSprite.color = new Color(1, 1, 1, 0);
            }
        }

        /// <summary>
        /// The aimed character, or null while the character in that zone has not yet Appeared();
        /// used both for sending and for the indicator.
        /// </summary>
        public static GameObject AimedReadyCharacter() {
            GameObject result = AnyAimedCharacter();
            if (result != null && !result.GetComponent<Character>().Appeared()) {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Maps the head's loop position to a character place, using StripPosition without
        /// VisualStripShift. The Down zone runs from index 15, wrapping around, to index 0; the
        /// pairs (1,2) through (13,14) cover the other seven places in order, with bounds included.
        /// Down is tested first, and positions between zones give null.
        /// </summary>
        private static GameObject AnyAimedCharacter() {
            float stripPosition = NormalizedStripPosition();
            if (stripPosition <= GameStrip.CharactersStripCoordinates[0] ||
                stripPosition >= GameStrip.CharactersStripCoordinates[15]) {
                return Character.CharacterByPlace(Character.CharacterPlaces.Down);
            }
            if (stripPosition >= GameStrip.CharactersStripCoordinates[1] &&
                stripPosition <= GameStrip.CharactersStripCoordinates[2]) {
                return Character.CharacterByPlace(Character.CharacterPlaces.LeftDown);
            }
            if (stripPosition >= GameStrip.CharactersStripCoordinates[3] &&
                stripPosition <= GameStrip.CharactersStripCoordinates[4]) {
                return Character.CharacterByPlace(Character.CharacterPlaces.LeftMiddle);
            }
            if (stripPosition >= GameStrip.CharactersStripCoordinates[5] &&
                stripPosition <= GameStrip.CharactersStripCoordinates[6]) {
                return Character.CharacterByPlace(Character.CharacterPlaces.LeftUp);
            }
            if (stripPosition >= GameStrip.CharactersStripCoordinates[7] &&
                stripPosition <= GameStrip.CharactersStripCoordinates[8]) {
                return Character.CharacterByPlace(Character.CharacterPlaces.Up);
            }
            if (stripPosition >= GameStrip.CharactersStripCoordinates[9] &&
                stripPosition <= GameStrip.CharactersStripCoordinates[10]) {
                return Character.CharacterByPlace(Character.CharacterPlaces.RightUp);
            }
            if (stripPosition >= GameStrip.CharactersStripCoordinates[11] &&
                stripPosition <= GameStrip.CharactersStripCoordinates[12]) {
                return Character.CharacterByPlace(Character.CharacterPlaces.RightMiddle);
            }
            if (stripPosition >= GameStrip.CharactersStripCoordinates[13] &&
                stripPosition <= GameStrip.CharactersStripCoordinates[14]) {
                return Character.CharacterByPlace(Character.CharacterPlaces.RightDown);
            }
            return null;
        }

        /// <summary>
        /// Advances the snake for this frame. While lagging, the frame's step (Speed ×
        /// CurrentGameSpeed × deltaTime) first reduces the lag. If it overshoots zero,
        /// lastTimeShift is the overshoot's share of the step, and only that remainder moves the
        /// head. Example: step 0.002 with lag −0.0005 leaves +0.0015, so lastTimeShift is 0.75 and
        /// the head advances 0.0015.
        /// </summary>
        private void ChangeHeadPosition() {
            float lastTimeShift = 1f;
            if (VisualStripShift < 0f) {
                float timeShift = Speed * GameTime.CurrentGameSpeed * Time.deltaTime;
                VisualStripShift += timeShift;
                if (VisualStripShift >= 0f) {
                    lastTimeShift = VisualStripShift / timeShift;
                    VisualStripShift = 0f;
                }
            }

            // Sending is checked only when there is no lag. A held tap counts if it is unlocked
            // and off cooldown; an echo tap counts regardless and is disabled once it has sent an
            // item.
            if (VisualStripShift >= 0f) {
                bool sendMove = false;
                if ((GameControls.GameplayTapPressedAndWorks && 
                    !LongTapFeedLocked &&
                    LongTapFeedDisabledTimeLeft <= 0f) || GameControls.EchoTapIsActive()) {
                    sendMove = TryToSendItemInFlight();
                    if (sendMove && GameControls.EchoTapIsActive()) {
                        GameControls.DisableEchoTap();
                    }
                } 
                // On a send, the rest of this frame's step goes into reducing the new lag instead
                // of moving the head, so the head stays put this frame.
                if (sendMove) {
                    VisualStripShift += lastTimeShift * Speed * GameTime.CurrentGameSpeed * Time.deltaTime;
                } else {
                    StripPosition += lastTimeShift * Speed * GameTime.CurrentGameSpeed * Time.deltaTime;
                    // Subtracting 7.9999995 keeps StripPosition between about 1.9 and 9.9 and
                    // changes the fractional position by only 0.0000005, so the aimed zone is
                    // unaffected.
                    if (StripPosition >= 9.9f) {
                        StripPosition -= 7.9999995f;
                    }
                }
            }

            // The indicators are placed after the move so they show this frame's positions.
            ChangeFirstItemIndicatorPosition();
            ChangeHeadIndicatorPosition();
        }

        /// <summary>
        /// Needs a non-empty Items queue, because Queue.Peek throws on an empty one.
        /// </summary>
        private Vector2 FirstItemPosition() {
            return GameStrip.StripPositionToGameFieldPoint(Items.Peek().GetComponent<Item>().StripPosition);
        }

        private void ChangeFirstItemIndicatorPosition() {
            Vector2 firstItem = FirstItemPosition();

            _firstItemIndicatorSpriteGameRenderer.XByGameField = firstItem.x;
            _firstItemIndicatorSpriteGameRenderer.YByGameField = firstItem.y;
        }

        /// <summary>
        /// The head indicator is drawn at StripPosition itself, without VisualStripShift, so while
        /// the snake lags it sits ahead of the first item.
        /// </summary>
        private void ChangeHeadIndicatorPosition() {
            Vector2 head = GameStrip.StripPositionToGameFieldPoint(StripPosition);

            _headIndicatorSpriteGameRenderer.XByGameField = head.x;
            _headIndicatorSpriteGameRenderer.YByGameField = head.y;
        }

        /// <summary>
        /// The front item sits at the head plus the visual shift. Item n sits 0.05 × n behind the
        /// current front item's position, so the front item must be placed first in each pass.
        /// </summary>
        private static void SetItemStripPosition(int itemNumber, GameObject item) {
            if (itemNumber == 0) {
                item.GetComponent<Item>().StripPosition = StripPosition + VisualStripShift;
            } else {
                item.GetComponent<Item>().StripPosition = Items.Peek().GetComponent<Item>().StripPosition - 
                                                          ItemsStripInterval * itemNumber;
            }
        }

        /// <summary>
        /// Returns every snake item to Main.ItemsPool as inactive, which leaves Items empty but not
        /// null, and hides the snake object. PregeneratedItems and NumberOfTreasures are left
        /// unchanged.
        /// </summary>
        public static void Destroy() {
            if (Items != null) {
                while (Items.Count > 0) {
                    Items.Peek().SetActive(false);
                    Items.Peek().transform.parent = Main.ItemsPool;
                    Items.Dequeue();
                }
            }

            Main.FoodSnake.SetActive(false);
        }

        /// <summary>
        /// Wraps StripPosition into [0, 1) by whole laps; unlike %, a negative value also ends up
        /// in that range. Example: 2.3 becomes 0.3 and −0.2 becomes 0.8.
        /// </summary>
        public static float NormalizedStripPosition() {
            float returnValue = StripPosition;
            while (returnValue < 0f || returnValue >= 1f) {
                if (returnValue < 0f) {
                    returnValue += 1f;
                } else {
                    returnValue -= 1f;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Replaces the whole snake. Every current item is removed, with NumberOfTreasures adjusted
        /// for treasures, and newItems itself becomes the descriptor queue, so the caller's queue
        /// is drained as the same number of items is re-added. If newItems holds fewer descriptors
        /// than that, PregenerateItems supplies the rest.
        /// </summary>
        public static void SetSpecialItemsForScenario(Queue<PregeneratedItem> newItems) {
            int itemCount = Items.Count;

            while (Items.Count > 0) {
                if (Items.Peek().GetComponent<Item>().ItemClass == Item.ItemClasses.Treasure) {
                    NumberOfTreasures--;
                }
                Items.Peek().GetComponent<Item>().RemoveItem();
                Items.Dequeue();
            }

            PregeneratedItems = newItems;

            // Each re-added item uses the default tail index; ChangeAllPartsPosition recomputes
            // all positions on every frame.
            for (int i = 0; i < itemCount; i++) {
                AddItemInTail();
            }
            ChangeSnakeItemsZ();
        }
    }
}
