/*
 * Runs game actions after short delays and loads the game in steps, one per frame, using Unity
 * coroutines on this component. ExecuteMethod maps a MethodTypes value to one coroutine, and
 * AsyncLoadGameElement starts a chain that walks LoadingGameElements from Start to End. Each
 * loading step builds one part of the scene, stores the objects it finds in static fields on Main,
 * updates the loading bar, and then starts the next step. Later steps look up objects stored by
 * earlier ones, so the enum order is also the load order. The other coroutines script timed
 * interface sequences, setting Gameplay.ControlsTemporaryDisabled on entry and clearing it on
 * exit.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts
{
    /// <summary>
    /// A MonoBehaviour, because StartCoroutine needs one; every coroutine here runs on this
    /// component and follows its lifetime.
    /// </summary>
    public class DelayedMethodsScript : MonoBehaviour
    {
        /// <summary>
        /// Values that ExecuteMethod accepts; None has no case there, so passing it does nothing.
        /// </summary>
        public enum MethodTypes
        {
            None,
            StartMenuBeginAnimations,
            LoadGameStart,
            DefeatWindowReviveWithAds, 
            DefeatWindowReviveWithIap,
            VictoryWindowDoubleGoldAnimation,
            StartScenarioForTrailer,
            ShowSpecialOfferHintUpgradesPack,
            ShowSpecialOfferHintRevivePack,
            BuyGoldInBankControlsLock
        }

        /// <summary>
        /// Loading steps in run order: the loader moves from each value to the next by adding one,
        /// and the progress bar uses each value's integer position. Inserting or reordering members
        /// changes both the load order and the bar, and End must stay last because it stops the
        /// chain.
        /// </summary>
        public enum LoadingGameElements
        {
            Start,
            InitializeAds,
            DebugConsole,
            MusicAndSounds,
            MainMenuScene,
            GenerateUpgradesTab,
            GenerateChangeSkinsWindow,
            GenerateChangePalettesWindow,
            MainMenuInitialize,
            AnimatedGuiScene,
            AnimatedResources,
            LevelScene,
            TapButtons,
            ItemsPools,
            FloatingTextsPool,
            Characters,
            ApplyGuiAnimation,
            ShowMainMenu,
            GenerateBankTab,
            Other,
            End
        }

        /// <summary>
        /// Starts the coroutine that matches methodType and returns at once, without waiting for
        /// it; values with no case, such as None, start nothing. Each case returns an IEnumerator
        /// whose delay and steps run over later frames.
        /// </summary>
        public void ExecuteMethod(MethodTypes methodType)
        {
            switch (methodType)
            {
                case MethodTypes.StartMenuBeginAnimations:
                    StartCoroutine(StartMenuBeginAnimationsMethod());
                    break;
                case MethodTypes.LoadGameStart:
                    StartCoroutine(LoadGameStartMethod());
                    break;
                case MethodTypes.DefeatWindowReviveWithAds:
                    StartCoroutine(DefeatWindowReviveWithAdsMethod());
                    break;
                case MethodTypes.DefeatWindowReviveWithIap:
                    StartCoroutine(DefeatWindowReviveWithIapMethod());
                    break;
                case MethodTypes.VictoryWindowDoubleGoldAnimation:
                    StartCoroutine(VictoryWindowDoubleGoldAnimationMethod());
                    break;
                case MethodTypes.StartScenarioForTrailer:
                    // This coroutine comes from the Scenario class but still runs on this
                    // component.
                    StartCoroutine(global::Scripts.Scenario.StartScenarioForTrailer());
                    break;
                case MethodTypes.ShowSpecialOfferHintUpgradesPack:
                    StartCoroutine(ShowSpecialOfferHintUpgradesPack());
                    break;
                case MethodTypes.ShowSpecialOfferHintRevivePack:
                    StartCoroutine(ShowSpecialOfferHintRevivePack());
                    break;
                case MethodTypes.BuyGoldInBankControlsLock:
                    StartCoroutine(BuyGoldInBankControlsLock());
                    break;
            }
        }

        /// <summary>
        /// Entry point for loading. Call it with Start so that the progress bar sprite is looked up
        /// before the first coroutine step reads Main.LoadProgressBar. Calling it with a later
        /// value skips the earlier steps, and LoadProgressBar is then read without being set here.
        /// </summary>
        public void AsyncLoadGameElement(LoadingGameElements gameElement)
        {
            if (gameElement == LoadingGameElements.Start)
            {
                // Cached once so each later step can resize the fill without searching the
                // hierarchy again.
                Main.LoadProgressBar = Main.GameLoader.Find("LoadingScreen/TopPart/Part/LoadProgress/Fill").GetComponent<tk2dClippedSprite>();
            }

            StartCoroutine(AsyncLoadGameElementMethod(gameElement));
        }

        /// <summary>
        /// Loads one element, then starts the coroutine for the next element, so loading runs as a
        /// chain of coroutines, one element per step.
        /// </summary>
        IEnumerator AsyncLoadGameElementMethod(LoadingGameElements gameElement)
        {
            // Any WaitForSeconds yield lasts at least one frame, so each element loads in a
            // separate frame and the loading screen can redraw between steps.
            yield return new WaitForSeconds(0.001f);

            // The fill width is the element's position divided by the enum count minus two. If
            // CountEnum returns the 21 members, MainMenuScene (4) gives 4/19, about 0.21 of the
            // bar.
            Main.LoadProgressBar.ClipRect = new Rect(0, 0, ((int)gameElement) / (float)(EnumMethods.CountEnum<LoadingGameElements>() - 2), 1);

            // Turns the spinner 3 degrees clockwise per loaded element, so it only moves while
            // loading is making progress.
            Main.GameLoader.Find("LoadingScreen/BottomPart/Part/PlayButton/Locked/Spinner").Rotate(0, 0, -3);

            if (gameElement == LoadingGameElements.InitializeAds)
            {
                UnityAdsInitializer.InitizalizeAds();
                // The IAP purchaser is created only on platforms that support it and only when the
                // debug switch does not turn it off; in every other case Main.IapPurchaser is left
                // unchanged.
                if (Platform.SupportsIapPurchases() && !DebugGame.DontInitializeIapPurchases) Main.IapPurchaser = new IapPurchaser();
            }

            else if (gameElement == LoadingGameElements.DebugConsole)
            {
                Main.DebugText = Instantiate(Resources.Load("Debug/DebugText")) as GameObject;
                // Keeps the TextMesh of the new debug object so DebugGame can write to it
                // directly.
                DebugGame.RealTimeText = Main.DebugText.GetComponent<TextMesh>();
            }

            else if (gameElement == LoadingGameElements.MusicAndSounds)
            {
                Main.MusicObject = Instantiate(Resources.Load("MainObjects/Music")) as GameObject;
                Main.SoundsObject = Instantiate(Resources.Load("MainObjects/Sounds")) as GameObject;
                // Each sound priority plays through its own AudioSource, found by child name under
                // the Sounds object.
                Main.SoundSourceCritical = Main.SoundsObject.transform.Find("Critical").GetComponent<AudioSource>();
                Main.SoundSourceImportant = Main.SoundsObject.transform.Find("Important").GetComponent<AudioSource>();
                Main.SoundSourceStandard = Main.SoundsObject.transform.Find("Standard").GetComponent<AudioSource>();
                Main.SoundSourceMinor = Main.SoundsObject.transform.Find("Minor").GetComponent<AudioSource>();
            }

            else if (gameElement == LoadingGameElements.MainMenuScene)
            {
                // Creates the menu scene. The steps from GenerateUpgradesTab on, including Other,
                // search under Main.MainMenuScene, so this step must run before them.
                Main.MainMenuScene = Instantiate(Resources.Load("MainMenu/MainMenuScene")) as GameObject;
                Main.MainMenuTabsLandscape = Main.MainMenuScene.transform.Find("Overlay/Tabs/Landscape").gameObject;
                Main.MainMenuTabsPortrait = Main.MainMenuScene.transform.Find("Overlay/Tabs/Portrait").gameObject;
                Main.MainMenuGoldNumber = Main.MainMenuScene.transform.Find("Overlay/Resources/Gold/GoldNumber").GetComponent<TextMesh>();
                Main.MainMenuGoldSubstrate = Main.MainMenuScene.transform.Find("Overlay/Resources/Gold/GoldSubstrate").GetComponent<SpriteGameRenderer>();
                Main.MainMenuResources = Main.MainMenuScene.transform.Find("Overlay/Resources").gameObject;
                Main.MainMenuListsForbiddenZone = Main.MainMenuScene.transform.Find("Overlay/Tabs/Portrait/ListsForbiddenZone").GetComponent<SpriteGameRenderer>();
            }

            else if (gameElement == LoadingGameElements.GenerateUpgradesTab)
            {
                Main.GenerateUpgradesTab();
            }

            else if (gameElement == LoadingGameElements.GenerateChangeSkinsWindow)
            {
                Main.GenerateChangeSkinsWindow();
            }

            else if (gameElement == LoadingGameElements.GenerateChangePalettesWindow)
            {
                Main.GenerateChangePalettesWindow();
            }

            else if (gameElement == LoadingGameElements.MainMenuInitialize)
            {
                MainMenu.Initialize();
            }

            else if (gameElement == LoadingGameElements.AnimatedGuiScene)
            {
                // Creates the animated GUI scene and caches its windows. AnimatedResources and the
                // PauseWindow lookups in Other depend on the objects stored here.
                Main.AnimatedGuiScene = Instantiate(Resources.Load("MainObjects/AnimatedGuiScene")) as GameObject;
                Main.AnimatedGuiResources = Main.AnimatedGuiScene.transform.Find("Resources").GetComponent<SpriteGameRenderer>();
                Main.StartLevelWindow = Main.AnimatedGuiScene.transform.Find("StartLevelWindow").GetComponent<SpriteGameRenderer>();
                Main.RateInStoreWindow = Main.AnimatedGuiScene.transform.Find("RateInStoreWindow").GetComponent<SpriteGameRenderer>();
                Main.PauseWindow = Main.AnimatedGuiScene.transform.Find("PauseWindow").GetComponent<SpriteGameRenderer>();
                Main.VictoryWindow = Main.AnimatedGuiScene.transform.Find("VictoryWindow").GetComponent<SpriteGameRenderer>();
                Main.DefeatWindow = Main.AnimatedGuiScene.transform.Find("DefeatWindow").GetComponent<SpriteGameRenderer>();
                Main.AnimatedGuiSceneGoldNumber = Main.AnimatedGuiScene.transform.Find("Resources/Gold/GoldNumber").GetComponent<TextMesh>();
                Main.AnimatedGuiSceneGoldSubstrate = Main.AnimatedGuiScene.transform.Find("Resources/Gold/GoldSubstrate").GetComponent<SpriteGameRenderer>();
                Main.FadeIn = Main.AnimatedGuiScene.transform.Find("FadeIn").GetComponent<tk2dSprite>();
                Main.LoadingOverlay = Main.AnimatedGuiScene.transform.Find("LoadingOverlay").gameObject;
                Main.AnimatedResourcesFadeIn = Main.AnimatedGuiScene.transform.Find("AnimatedResources/FadeIn").GetComponent<tk2dSprite>();
                // Looks under the DefeatWindow transform cached on the line above, so this line
                // must stay after that assignment.
                Main.DefeatWindowCoinsBarNumberText = Main.DefeatWindow.transform.Find("CoinsBar/Numbers/Number").GetComponent<TextMesh>();
                Main.DefeatWindowCoinsBarNumberMaxText = Main.DefeatWindow.transform.Find("CoinsBar/Numbers/NumberMax").GetComponent<TextMesh>();
                Main.DefeatWindowCoinsBarNumbers = Main.DefeatWindow.transform.Find("CoinsBar/Numbers").GetComponent<SpriteGameRenderer>();
                Main.RewardHintWindow = Main.AnimatedGuiScene.transform.Find("RewardHintWindow");
                // Loading-screen parts under Main.GameLoader are cached here, so the loader can
                // use them after loading finishes.
                Main.LoadingScreenTopPart = Main.GameLoader.Find("LoadingScreen/TopPart").GetComponent<SpriteGameRenderer>();
                Main.LoadingScreenBottomPart = Main.GameLoader.Find("LoadingScreen/BottomPart").GetComponent<SpriteGameRenderer>();
                Main.GameLoaderFadeIn = Main.GameLoader.transform.Find("LoadingScreen/Background").GetComponent<tk2dSprite>();
            }

            else if (gameElement == LoadingGameElements.AnimatedResources)
            {
                // Reuses the AnimatedGuiScene stored by the previous step. Some paths are looked
                // up twice to get both the renderer and the sprite or text component of the same
                // object.
                Main.AnimatedCoinsIcon = Main.AnimatedGuiScene.transform.Find("AnimatedResources/Coins/Icon").GetComponent<SpriteGameRenderer>();
                Main.AnimatedCoinsIconSprite = Main.AnimatedGuiScene.transform.Find("AnimatedResources/Coins/Icon").GetComponent<tk2dSprite>();
                Main.AnimatedCoinsNumberText = Main.AnimatedGuiScene.transform.Find("AnimatedResources/Coins/Numbers/Number").GetComponent<TextMesh>();
                Main.AnimatedCoinsNumberMaxText = Main.AnimatedGuiScene.transform.Find("AnimatedResources/Coins/Numbers/NumberMax").GetComponent<TextMesh>();
                Main.AnimatedCoinsNumber = Main.AnimatedGuiScene.transform.Find("AnimatedResources/Coins/Numbers/Number").GetComponent<SpriteGameRenderer>();
                Main.AnimatedCoinsNumberMax = Main.AnimatedGuiScene.transform.Find("AnimatedResources/Coins/Numbers/NumberMax").GetComponent<SpriteGameRenderer>();
                Main.AnimatedCoinsNumbers = Main.AnimatedGuiScene.transform.Find("AnimatedResources/Coins/Numbers").GetComponent<SpriteGameRenderer>();
                Main.AnimatedHeartsIcon = Main.AnimatedGuiScene.transform.Find("AnimatedResources/Hearts/Icon").GetComponent<SpriteGameRenderer>();
                Main.AnimatedHeartsIconSprite = Main.AnimatedGuiScene.transform.Find("AnimatedResources/Hearts/Icon").GetComponent<tk2dSprite>();
                Main.AnimatedHeartsIconSpriteAnimator = Main.AnimatedGuiScene.transform.Find("AnimatedResources/Hearts/Icon").GetComponent<tk2dSpriteAnimator>();
                Main.AnimatedHeartsNumberText = Main.AnimatedGuiScene.transform.Find("AnimatedResources/Hearts/Number").GetComponent<TextMesh>();
                Main.AnimatedHeartsNumber = Main.AnimatedGuiScene.transform.Find("AnimatedResources/Hearts/Number").GetComponent<SpriteGameRenderer>();
                Main.AnimatedCoins = Main.AnimatedGuiScene.transform.Find("AnimatedResources/Coins").gameObject;
                Main.AnimatedHearts = Main.AnimatedGuiScene.transform.Find("AnimatedResources/Hearts").gameObject;
            }

            else if (gameElement == LoadingGameElements.LevelScene)
            {
                // Creates the level scene and its HUD references. TapButtons reads
                // Main.LevelScene, so this step must run first.
                Main.LevelScene = Instantiate(Resources.Load("MainObjects/LevelScene")) as GameObject;
                Main.LevelTimer = Main.LevelScene.transform.Find("GuiButtons/Timer");
                Main.LevelTimerText = Main.LevelTimer.Find("Button/Text").GetComponent<TextMesh>();
                Main.LevelSceneCoins = Main.LevelScene.transform.Find("Resources/Coins").gameObject;
                Main.LevelSceneHearts = Main.LevelScene.transform.Find("Resources/Hearts").gameObject;
                Main.LevelSceneCoinsNumberText = Main.LevelScene.transform.Find("Resources/Coins/Numbers/Number").GetComponent<TextMesh>();
                Main.LevelSceneCoinsNumberMaxText = Main.LevelScene.transform.Find("Resources/Coins/Numbers/NumberMax").GetComponent<TextMesh>();
                Main.LevelSceneCoinsNumbers = Main.LevelScene.transform.Find("Resources/Coins/Numbers").GetComponent<SpriteGameRenderer>();
                Main.LevelSceneHeartsNumberText = Main.LevelScene.transform.Find("Resources/Hearts/Number").GetComponent<TextMesh>();
                Main.TutorialHintsSprite = Main.LevelScene.transform.Find("TutorialHint").GetComponent<tk2dSprite>();
                // The FoodSnake object is created separately and is not a child of the level
                // scene.
                Main.FoodSnake = Instantiate(Resources.Load("MainObjects/FoodSnake")) as GameObject;
            }

            else if (gameElement == LoadingGameElements.TapButtons)
            {
                // Portrait and landscape layouts are kept as separate objects; the portrait layout
                // has one middle button, and the landscape layout has left and right buttons.
                Main.TapButtonsPortrait = Main.LevelScene.transform.Find("TapButtons/Portrait").gameObject;
                Main.TapButtonsLandscape = Main.LevelScene.transform.Find("TapButtons/Landscape").gameObject;
                Main.TapButtonMiddleRenderer = Main.LevelScene.transform.Find("TapButtons/Portrait/Middle/Button").GetComponent<SpriteGameRenderer>();
                Main.TapButtonLeftRenderer = Main.LevelScene.transform.Find("TapButtons/Landscape/Left/Button").GetComponent<SpriteGameRenderer>();
                Main.TapButtonRightRenderer = Main.LevelScene.transform.Find("TapButtons/Landscape/Right/Button").GetComponent<SpriteGameRenderer>();
            }

            else if (gameElement == LoadingGameElements.ItemsPools)
            {
                // Creates the pools. Items and floating texts are created ahead of time and placed
                // under their pool transforms.
                Main.Trash = Instantiate(Resources.Load("MainObjects/Trash")) as GameObject;
                Main.ItemsPool = (Instantiate(Resources.Load("Items/ItemsPool")) as GameObject).transform;
                // 19 + 4 = 23 item objects are created, each parented to the pool.
                for (int i = 0; i < 19 + 4; i++)
                {
                    var item = Instantiate(Resources.Load("Items/Item")) as GameObject;
                    item.transform.parent = Main.ItemsPool;
                }
                Main.Items = Instantiate(Resources.Load("Items/Items")) as GameObject;
            }

            else if (gameElement == LoadingGameElements.FloatingTextsPool)
            {
                Main.FloatingTextsPool = (Instantiate(Resources.Load("Texts/FloatingTextsPool")) as GameObject).transform;
                // Ten floating texts are created up front and parented to the pool.
                for (int i = 0; i < 10; i++)
                {
                    var floatingText = Instantiate(Resources.Load("Texts/FloatingText")) as GameObject;
                    floatingText.transform.parent = Main.FloatingTextsPool;
                }
                Main.FloatingTexts = Instantiate(Resources.Load("Texts/FloatingTexts")) as GameObject;
            }

            else if (gameElement == LoadingGameElements.Characters)
            {
                Main.Characters = Instantiate(Resources.Load("Characters/Characters")) as GameObject;
                // Creates one object per place index 0 to 7. Each index is cast to
                // Character.CharacterPlaces, so the enum must have members at those values.
                for (int i = 0; i < 8; i++)
                {
                    // Places 6 and 7 use the Trash prefab, and places 0 to 5 use the Character
                    // prefab. Both are set up through the same Character component.
                    if (i == 6 || i == 7)
                    {
                        GameObject trash = Instantiate(Resources.Load("Characters/Trash")) as GameObject;
                        trash.GetComponent<SpriteGameRenderer>().ChangeParent(Main.Characters.transform);
                        trash.GetComponent<Character>().SetCharacter((Character.CharacterPlaces)i);
                        if (i == 6)
                        {
                            // Only place 6 moves its Mouth child, to world position (0, 0, -270).
                            trash.transform.Find("Mouth").position = new Vector3(0, 0, -270);
                        }
                    }
                    else
                    {
                        GameObject character = Instantiate(Resources.Load("Characters/Character")) as GameObject;
                        character.GetComponent<SpriteGameRenderer>().ChangeParent(Main.Characters.transform);
                        character.GetComponent<Character>().SetCharacter((Character.CharacterPlaces)i);
                    }
                }
            }

            else if (gameElement == LoadingGameElements.ApplyGuiAnimation)
            {
                // Sets the animation type to None first, so the apply call below uses None.
                Gameplay.CurrentGuiAnimationType = Gameplay.GuiAnimationType.None;
                Gameplay.ApplyCurrentGuiAnimation(true);
            }

            else if (gameElement == LoadingGameElements.ShowMainMenu)
            {
                // Opens the menu on the Levels tab, passing None as the animation type.
                MainMenu.ShowMainMenu(Gameplay.GuiAnimationType.None, MainMenu.Tabs.Levels, true);
            }

            else if (gameElement == LoadingGameElements.GenerateBankTab)
            {
                Main.GenerateBankTab();
            }

            else if (gameElement == LoadingGameElements.Other)
            {
                // Resets the stored resolution to 0 just before the check, so the check compares
                // against 0 rather than any earlier value.
                Main.LastScreenResolution = 0;
                Main.CheckScreenResoluationForChanges();
                Music.PlayMusic(Music.MusicType.Gameplay1, true);

                // On platforms without complex font support, the zh, zht, ja, ko and hi locale
                // tabs are hidden. They are hidden in both the main menu settings and the pause
                // window settings, since each has its own copy of the locale window.
                if (!Platform.SupportsComplicatedFonts())
                {
                    Main.MainMenuScene.transform.Find("MenuScreens/Settings/SettingsWindow/ChangeLocaleWindow/Tabs/zh").gameObject.SetActive(false);
                    Main.MainMenuScene.transform.Find("MenuScreens/Settings/SettingsWindow/ChangeLocaleWindow/Tabs/zht").gameObject.SetActive(false);
                    Main.MainMenuScene.transform.Find("MenuScreens/Settings/SettingsWindow/ChangeLocaleWindow/Tabs/ja").gameObject.SetActive(false);
                    Main.MainMenuScene.transform.Find("MenuScreens/Settings/SettingsWindow/ChangeLocaleWindow/Tabs/ko").gameObject.SetActive(false);
                    Main.MainMenuScene.transform.Find("MenuScreens/Settings/SettingsWindow/ChangeLocaleWindow/Tabs/hi").gameObject.SetActive(false);

                    Main.PauseWindow.transform.Find("SettingsWindow/ChangeLocaleWindow/Tabs/zh").gameObject.SetActive(false);
                    Main.PauseWindow.transform.Find("SettingsWindow/ChangeLocaleWindow/Tabs/zht").gameObject.SetActive(false);
                    Main.PauseWindow.transform.Find("SettingsWindow/ChangeLocaleWindow/Tabs/ja").gameObject.SetActive(false);
                    Main.PauseWindow.transform.Find("SettingsWindow/ChangeLocaleWindow/Tabs/ko").gameObject.SetActive(false);
                    Main.PauseWindow.transform.Find("SettingsWindow/ChangeLocaleWindow/Tabs/hi").gameObject.SetActive(false);
                }
            }

            else if (gameElement == LoadingGameElements.End)
            {
                // The cursor object is created only when CursorScript reports that one exists; the
                // system cursor is hidden in both cases.
                if (CursorScript.CursorExists())
                {
                    Main.MouseCursor = Instantiate(Resources.Load("MainObjects/Cursor")) as GameObject;
                }
                GameGui.HideSystemCursor();
                // Starts the menu animations through Main.DelayedMethods, so they begin 0.5
                // seconds later on that component.
                Main.DelayedMethods.ExecuteMethod(MethodTypes.StartMenuBeginAnimations);
                Main.GameLoaded = true;
                // Once GameLoaded is true, the Play button is shown highlighted, the progress bar
                // and the locked spinner are hidden, and the button icon is shown.
                Main.GameLoader.Find("LoadingScreen/BottomPart/Part/PlayButton").GetComponent<GameButton>().SetHighlightedState(true, false, false);
                Main.GameLoader.Find("LoadingScreen/TopPart/Part/LoadProgress").gameObject.SetActive(false);
                Main.GameLoader.Find("LoadingScreen/BottomPart/Part/PlayButton/Locked").gameObject.SetActive(false);
                Main.GameLoader.Find("LoadingScreen/BottomPart/Part/PlayButton/Icon").gameObject.SetActive(true);
            }

            // Every step except End starts the next one. End therefore closes the chain, and each
            // element loads exactly once per Start call.
            if (gameElement != LoadingGameElements.End)
            {
                StartCoroutine(AsyncLoadGameElementMethod(gameElement + 1));
            }
        }

        /// <summary>
        /// Waits half a second after loading finishes, then hands over to GameLoader to start the
        /// animations and hide the loading screen.
        /// </summary>
        IEnumerator StartMenuBeginAnimationsMethod()
        {
            yield return new WaitForSeconds(0.5f);

            GameLoader.StartAnimationsAndHideLoaders();
        }

        /// <summary>
        /// Creates the Main object from Resources after a 0.1 second delay.
        /// </summary>
        IEnumerator LoadGameStartMethod()
        {
            yield return new WaitForSeconds(0.1f);

            Main.MainObject = Instantiate(Resources.Load("MainObjects/Main")) as GameObject;
        }

        /// <summary>
        /// Waits 0.5 seconds, turns controls back on, then revives with the heart count from the
        /// AddHeartsForWatchingAd upgrade, cast from its numeric value to int.
        /// </summary>
        IEnumerator DefeatWindowReviveWithAdsMethod()
        {
            yield return new WaitForSeconds(0.5f);

            Gameplay.ControlsTemporaryDisabled = false;
            Gameplay.Revive((int)Upgrades.UpgradedNumber(Upgrades.UpgradeType.AddHeartsForWatchingAd, 0));
        }

        /// <summary>
        /// Same delay and revive as the ad version, but it uses the AddHeartsForBuyingIap upgrade
        /// and leaves ControlsTemporaryDisabled as it is.
        /// </summary>
        IEnumerator DefeatWindowReviveWithIapMethod()
        {
            yield return new WaitForSeconds(0.5f);

            Gameplay.Revive((int)Upgrades.UpgradedNumber(Upgrades.UpgradeType.AddHeartsForBuyingIap, 0));
        }

        /// <summary>
        /// After 0.5 seconds, turns controls back on, refreshes the gold display, plays the coin
        /// sound at Critical priority, and refreshes the victory reward.
        /// </summary>
        IEnumerator VictoryWindowDoubleGoldAnimationMethod()
        {
            yield return new WaitForSeconds(0.5f);

            Gameplay.ControlsTemporaryDisabled = false;
            GameGui.UpdateGoldGui();
            Sounds.PlaySound(Sounds.Library.EffectCoinsCollected, Sounds.SoundPriority.Critical);
            GameGui.RefreshVictoryWindowReward(true, false);
        }

        /// <summary>
        /// Shows a timed demo of the upgrades pack in the Upgrades tab, then moves to the Bank tab
        /// with that offer highlighted. Controls and the menu overlay are off for the whole
        /// sequence.
        /// </summary>
        IEnumerator ShowSpecialOfferHintUpgradesPack()
        {
            Gameplay.ControlsTemporaryDisabled = true;
            Main.MainMenuScene.transform.Find("Overlay").gameObject.SetActive(false);

            MainMenu.SelectTab(MainMenu.Tabs.Upgrades);
            // Saves the scroller's slowing speed before it is set to zero below, so it can be
            // restored at the end.
            float normalFreeScrollSlowingSpeed = Main.MainMenuUpgradesList.GetComponent<Scroller>().FreeScrollSlowingSpeed;
            yield return new WaitForSeconds(0.5f);

            // Reads each child of the upgrades list as an UpgradeType by parsing its name as an
            // integer. Every child must therefore be named with a number; Convert.ToInt32 throws
            // on any other name.
            List<Upgrades.UpgradeType> upgradeTypeForSorting = Main.MainMenuUpgradesList.Cast<Transform>().Select(stepTransform => (Upgrades.UpgradeType)Convert.ToInt32(stepTransform.name)).ToList();
            // OrderByDescending on a bool puts upgrades whose lock achievement is completed first.
            // ThenBy Upgrades.ListOrder sorts within each group.
            upgradeTypeForSorting = upgradeTypeForSorting.OrderByDescending(upgr => Achievements.Completed(Upgrades.LockAchievement(upgr))).ThenBy(Upgrades.ListOrder).ToList();

            // Applies the preview to one upgrade every 0.2 seconds with a soft click. With 12
            // upgrades, this loop takes about 2.4 seconds.
            for (int upgradeNumber = 0; upgradeNumber < upgradeTypeForSorting.Count; upgradeNumber++)
            {
                Sounds.PlaySound(Sounds.Library.ButtonPressSoft, Sounds.SoundPriority.Standard);
                Upgrades.SpecialOfferAllUpgradesPlusOneToCertainUpgrade(upgradeTypeForSorting[upgradeNumber], true);
                yield return new WaitForSeconds(0.2f);
                // After the second upgrade (index 1), the list starts scrolling at 0.8 with zero
                // slowing, so it keeps scrolling for the rest of the loop.
                if (upgradeNumber == 1)
                {
                    Main.MainMenuUpgradesList.GetComponent<Scroller>().Moving = true;
                    Main.MainMenuUpgradesList.GetComponent<Scroller>().CurrentFreeScrollingSpeed = new Vector2(0, 0.8f);
                    Main.MainMenuUpgradesList.GetComponent<Scroller>().FreeScrollSlowingSpeed = 0;
                }
            }

            yield return new WaitForSeconds(0.5f);

            MainMenu.SelectTab(MainMenu.Tabs.Bank);
            GameGui.RefreshBank();
            Bank.SetHighlightedStateForBankSpecialOffer(Bank.BankItems.SpecialOfferUpgradesPack2, true, false, true);

            // Puts back the slowing speed saved above, then turns the overlay and controls back
            // on, in that order, before the sequence ends.
            Main.MainMenuUpgradesList.GetComponent<Scroller>().FreeScrollSlowingSpeed = normalFreeScrollSlowingSpeed;
            Main.MainMenuScene.transform.Find("Overlay").gameObject.SetActive(true);
            Gameplay.ControlsTemporaryDisabled = false;
        }

        /// <summary>
        /// Shows a demo of the revive pack on a staged defeat window with fixed sample values, then
        /// restores the window and highlights the offer in the bank.
        /// SpecialOfferRevivePackHintIsBeingShown stays true for the whole sequence.
        /// </summary>
        IEnumerator ShowSpecialOfferHintRevivePack()
        {
            Gameplay.ControlsTemporaryDisabled = true;
            Gameplay.SpecialOfferRevivePackHintIsBeingShown = true;

            // Sets the defeat window's vertical game-field position to 0, dims the background to
            // 0.85 alpha, and starts the resources fade layer fully transparent.
            Main.DefeatWindow.GetComponent<SpriteGameRenderer>().YByGameField = 0;
            Main.FadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, 0.85f);
            Main.AnimatedResourcesFadeIn.color = RgbColor.AddTransparencyToColor(Main.AnimatedResourcesFadeIn.color, 0);

            // Saves the positions of the fade layer and the buy button, then moves both to z -2000
            // while keeping x and y. The saved values are written back at the end.
            Vector3 oldFadeInPosition = Main.AnimatedGuiScene.transform.Find("AnimatedResources/FadeIn").localPosition;
            Vector3 oldButtonPosition = Main.DefeatWindow.transform.Find("Buttons/ButtonBuyIap").localPosition;
            Main.AnimatedGuiScene.transform.Find("AnimatedResources/FadeIn").localPosition = new Vector3(oldFadeInPosition.x, oldFadeInPosition.y, -2000);
            Main.DefeatWindow.transform.Find("Buttons/ButtonBuyIap").localPosition = new Vector3(oldButtonPosition.x, oldButtonPosition.y, -2000);

            // The hint keeps its own free-revive counter, starting from the player's real count,
            // and the loop below increases only this copy.
            Gameplay.SpecialOfferRevivePackHintCustomFreeRevives = Main.PlayerState.FreeRevives;
            GameGui.ForceRefreshGuiForFreeRevives = true;
            Main.DefeatWindow.transform.Find("Buttons/ButtonBuyIap").GetComponent<GameButton>().UpdateSpecialButtonState();

            // Draws the coins bar at 80 percent. The end marker goes to x = -0.31 + 0.62 × 0.8 =
            // 0.186 and the broken heart to -0.315 + 0.496 = 0.181.
            float coinsBarFill = 0.8f;
            Main.DefeatWindow.transform.Find("CoinsBar/Fill").GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, coinsBarFill, 1);
            Main.DefeatWindow.transform.Find("CoinsBar/FillEnd").GetComponent<SpriteGameRenderer>().XByGameField = -0.31f + 0.62f * coinsBarFill;
            Main.DefeatWindow.transform.Find("CoinsBar/BrokenHeart").GetComponent<SpriteGameRenderer>().XByGameField = -0.315f + 0.62f * coinsBarFill;

            Gameplay.RefreshCoins(true, 16, 20);

            int newFreeReviveNumber = (int)Upgrades.UpgradedNumber(Upgrades.UpgradeType.AddHeartsForWatchingAd, 0);
            Main.DefeatWindow.transform.Find("Buttons/ButtonWatchAd/Hearts/Number").GetComponent<TextMesh>().text = "+" + newFreeReviveNumber;
            // Moves the heart icon a little further right when the number has two digits: 0.07 for
            // values of 10 or more, otherwise 0.05.
            Main.DefeatWindow.transform.Find("Buttons/ButtonWatchAd/Hearts/Icon").GetComponent<SpriteGameRenderer>().XByGameField = newFreeReviveNumber >= 10 ? 0.07f : 0.05f;
            
            int newIapReviveNumber = (int)Upgrades.UpgradedNumber(Upgrades.UpgradeType.AddHeartsForBuyingIap, 0);
            Main.DefeatWindow.transform.Find("Buttons/ButtonBuyIap/Hearts/Number").GetComponent<TextMesh>().text = "+" + newIapReviveNumber;
            Main.DefeatWindow.transform.Find("Buttons/ButtonBuyIap/Hearts/Icon").GetComponent<SpriteGameRenderer>().XByGameField = newIapReviveNumber >= 10 ? 0.07f : 0.05f;

            Main.DefeatWindow.transform.Find("CoinsBar/StartHearts/Number").GetComponent<TextMesh>().text = Upgrades.UpgradedNumber(Upgrades.UpgradeType.StartHearts, 0).ToString();

            GameGui.RefreshDefeatWindowReward(10);

            Main.DefeatWindow.gameObject.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            // Fades the resources layer in over ten steps, 0.02 seconds apart, with alpha going
            // from 0.075 up to 0.75.
            for (int fadeStep = 0; fadeStep < 10; fadeStep++)
            {
                Main.AnimatedResourcesFadeIn.color = RgbColor.AddTransparencyToColor(Main.AnimatedResourcesFadeIn.color, (fadeStep + 1) * 0.075f);
                yield return new WaitForSeconds(0.02f);
            }

            // Adds four demo free revives, one every 0.25 seconds, each with a click and a forced
            // refresh of the free-revive display.
            for (int freeReviveNumber = 0; freeReviveNumber < 4; freeReviveNumber++)
            {
                Sounds.PlaySound(Sounds.Library.ButtonPressSoft, Sounds.SoundPriority.Standard);
                Gameplay.SpecialOfferRevivePackHintCustomFreeRevives++;
                GameGui.ForceRefreshGuiForFreeRevives = true;
                yield return new WaitForSeconds(0.25f);
            }

            yield return new WaitForSeconds(0.8f);

            // Teardown: hides the window, clears both fades, and writes back the saved positions
            // before the bank is refreshed and highlighted.
            Main.DefeatWindow.gameObject.SetActive(false);
            Main.FadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, 0);
            Main.AnimatedResourcesFadeIn.color = RgbColor.AddTransparencyToColor(Main.AnimatedResourcesFadeIn.color, 0);
            Main.AnimatedGuiScene.transform.Find("AnimatedResources/FadeIn").localPosition = oldFadeInPosition;
            Main.DefeatWindow.transform.Find("Buttons/ButtonBuyIap").localPosition = oldButtonPosition;

            GameGui.RefreshBank();
            Bank.SetHighlightedStateForBankSpecialOffer(Bank.BankItems.SpecialOfferRevivePack1A, true, false, true);
            GameGui.ForceRefreshGuiForFreeRevives = true;
            // The flag is cleared only after the last forced refresh is requested.
            Gameplay.SpecialOfferRevivePackHintIsBeingShown = false;

            Gameplay.ControlsTemporaryDisabled = false;
        }

        /// <summary>
        /// Turns controls off for 0.75 seconds after a gold purchase, then turns them back on
        /// whatever their state was before.
        /// </summary>
        IEnumerator BuyGoldInBankControlsLock()
        {
            Gameplay.ControlsTemporaryDisabled = true;

            yield return new WaitForSeconds(0.75f);

            Gameplay.ControlsTemporaryDisabled = false;
        }
    }
}
