/*
 * Runs a Unity game's per-frame gameplay step and its window transitions, all through static state
 * that every caller shares. MainGameplay updates game speed, level generation, counter text size
 * and the level timers only in the Game state and only while unpaused, and it ticks the cooldown,
 * rating and special-offer timers on every call. A window transition is one shared pair:
 * CurrentGuiAnimationType and CurrentGuiAnimationProgress, which runs from 0 to 1.
 * StartGuiAnimation applies the one-time effects of a transition and draws its first frame.
 * UpdateGuiAnimation, called by other code each frame, advances the progress and fires effects at
 * thresholds, and ApplyCurrentGuiAnimation places, fades and swaps the windows from that progress.
 * The coin and heart counters, the tap hint countdown and reviving also read and write this state.
 */
using System;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// All members are static, so there is a single gameplay session and every caller reads and
    /// writes the same fields.
    /// </summary>
    public class Gameplay
    {
        /// <summary>
        /// MainGameplay advances gameplay systems only in Game, and ChangeSushiHintsVisibility acts
        /// only in Game.
        /// </summary>
        public enum GameState
        {
            MainMenu,
            Game,
        }
        
        /// <summary>
        /// Each value other than None is a window transition with its own speed in
        /// UpdateGuiAnimation and its own pose in ApplyCurrentGuiAnimation. Most transitions reset
        /// themselves to None at progress 1, which hides every window on that same frame. The
        /// Appear transitions for the start level, pause, rate, defeat and victory windows never
        /// reset themselves. They stay parked at progress 1, so their window stays open until
        /// another transition starts.
        /// </summary>
        public enum GuiAnimationType
        {
            None = 0,
            StartGame = 1,
            StartLevelWindowAppear = 2,
            StartLevelWindowQuit = 3,
            StartLevelWindowStart = 4,
            DefeatWindowAppear = 5,
            DefeatWindowRevive = 6,
            DefeatWindowQuit = 7,
            DefeatWindowRestart = 8,
            PauseWindowAppear = 9,
            PauseWindowContinue = 10,
            PauseWindowQuit = 11,
            PauseWindowRestart = 12,
            VictoryWindowAppear = 13,
            VictoryWindowRestart = 14,
            VictoryWindowQuit = 15,
            RateInStoreWindowAppear = 16,
            RateInStoreWindowQuit = 17
        }
        
        /// <summary>
        /// Read by MainGameplay and ChangeSushiHintsVisibility.
        /// </summary>
        public static GameState CurrentGameState;
        
        /// <summary>
        /// While true, MainGameplay skips speed, level generation, resize and level timers, but the
        /// non-gameplay timers still tick.
        /// </summary>
        public static bool GamePaused;
        
        /// <summary>
        /// Most transitions set this true when they start and clear it at a progress threshold or
        /// at the end. The None pose in ApplyCurrentGuiAnimation also clears it. Nothing in this
        /// class reads it.
        /// </summary>
        public static bool ControlsTemporaryDisabled;
        
        /// <summary>
        /// RefreshResourcesSize moves the level counter text between this size and
        /// ResourcesMaxSize. The literal 0.0012499997 there is the difference of the two, about
        /// 0.00125.
        /// </summary>
        private const float ResourcesMinSize = 0.006f;
        
        private const float ResourcesMaxSize = 0.00725f;
        
        private const float AnimatedResourcesMaxSize = 0.012f;
        
        /// <summary>
        /// Length in seconds of a coin counter pulse. CoinsResizeAnimation counts up from 0 to this
        /// value, and at this value the text is back at ResourcesMinSize.
        /// </summary>
        private const float CoinsResizeAnimationMax = 0.25f;
        
        /// <summary>
        /// Starts at the maximum, so no pulse plays until StartCoinsTextAnimation sets it to 0.
        /// </summary>
        private static float CoinsResizeAnimation = CoinsResizeAnimationMax;
        
        private const float HeartsResizeAnimationMax = 0.25f;
        
        /// <summary>
        /// Hearts counterpart of CoinsResizeAnimation, with the same 0.25 s length and the same
        /// starting value at the maximum.
        /// </summary>
        private static float HeartsResizeAnimation = HeartsResizeAnimationMax;
        
        /// <summary>
        /// Seconds that SetSpawnCharacterSoundCooldown rearms the spawn sound cooldown to.
        /// </summary>
        private const float MaxSpawnCharacterSoundCooldown = 0.5f;
        
        /// <summary>
        /// In the defeat and victory Appear poses, the animated resources overlay stays at alpha 0
        /// until this progress and then rises linearly to 1 at progress 1. For example, progress
        /// 0.875 gives 1 - 0.125 / 0.25 = 0.5.
        /// </summary>
        private const float AnimatedResourcesFadeInAnimationStart = 0.75f;
        
        public const float ShowButtonTapHintTimeDefault = 20f;

        public const float ShowButtonTapHintTimeTutorial = 8f;

        public const float ShowButtonTapHintTimeTutorialFirstStep = 2f;

        /// <summary>
        /// Tap hint animation cycles per second. ShowButtonTapHintCurrentAnimation wraps within 0
        /// to 1, so one cycle lasts about 0.67 s.
        /// </summary>
        private const float ShowButtonTapHintAnimationSpeed = 1.5f;

        /// <summary>
        /// Seconds left before the tap hint shows. It counts down only while no gameplay tap is
        /// held, and at 0 or below the hint animates every gameplay frame.
        /// </summary>
        public static float ShowButtonTapHintRemainingTime;

        public static float ShowButtonTapHintCurrentAnimation;

        /// <summary>
        /// Counts down to exactly 0 in TickingNotGameplayTimers. SpawnCharacterSoundIsReady reports
        /// true only at 0.
        /// </summary>
        private static float SpawnCharacterSoundCooldown;
        
        /// <summary>
        /// Revive stores the coin count here. The next DefeatWindowAppear animates the coin bar
        /// from this count up to the current GameResources.Coins, and the shown number is clamped
        /// to that range.
        /// </summary>
        public static int LastDefeatAnimationCoins;
        
        public static Gameplay.GuiAnimationType CurrentGuiAnimationType;
        
        /// <summary>
        /// Runs from 0 to 1. StartGuiAnimation resets it and UpdateGuiAnimation clamps it at 1.
        /// </summary>
        public static float CurrentGuiAnimationProgress;
        
        /// <summary>
        /// UpdateGuiAnimation tests previousProgress against the literal 0.65 and the new progress
        /// against this constant, so both values must change together for the defeat threshold to
        /// fire once.
        /// </summary>
        public const float DefeatWindowAppearTimeThreshold = 0.65f;
        
        public static bool SpecialOfferRevivePackHintIsBeingShown;
        
        public static int SpecialOfferRevivePackHintCustomFreeRevives;
        
        /// <summary>
        /// Seconds, measured by wall clock, that a satisfaction mark stays set before
        /// TickingNotGameplayTimers clears it.
        /// </summary>
        public const double DurationOfPlayerSatisfactionForRatingGame = 120.0;
        
        /// <summary>
        /// Null means no current satisfaction. SetPlayerSatisfactionForRatingGame sets it to
        /// DateTime.Now or back to null.
        /// </summary>
        public static DateTime? DateOfPlayerLastSatisfactionForRatingGame;
        
        /// <summary>
        /// The per-frame entry point. It does not advance GUI transitions, which UpdateGuiAnimation
        /// handles.
        /// </summary>
        public static void MainGameplay()
        {
            if (Gameplay.CurrentGameState == Gameplay.GameState.Game && !Gameplay.GamePaused)
            {
                // Game speed is changed before TickingGameplayTimers, which scales the level clock
                // by GameTime.CurrentGameSpeed in the same frame.
                GameTime.ChangingCurrentGameSpeed();
                LevelGeneration.GenerationUpdate();
                // Counter pulses advance only here, so a pulse started while paused or in the menu
                // stays frozen at its size.
                Gameplay.ChangeResourcesSize();
                Gameplay.TickingGameplayTimers();
            }
            // Runs outside the Game state and while paused too, so the sound cooldown, the rating
            // window and the special offer timers never stop.
            Gameplay.TickingNotGameplayTimers();
        }
        
        /// <summary>
        /// Replaces any running transition at once. The type is overwritten and the progress reset
        /// to 0, so the end-of-animation branches of the replaced transition in UpdateGuiAnimation
        /// never run. The per-type side effects below run once, and then
        /// ApplyCurrentGuiAnimation(true) draws the frame at progress 0 and runs the justStarted
        /// setup of the new type.
        /// </summary>
        public static void StartGuiAnimation(Gameplay.GuiAnimationType animation)
        {
            Gameplay.CurrentGuiAnimationType = animation;
            Gameplay.CurrentGuiAnimationProgress = 0f;
            // Empty on purpose: the None pose drawn by ApplyCurrentGuiAnimation(true) at the end
            // does the reset by hiding every window and clearing the overlays.
            if (animation == Gameplay.GuiAnimationType.None)
            {
            }
            else if (animation == Gameplay.GuiAnimationType.StartGame)
            {
                // Controls stay off until progress 0.65, and the loading screen is hidden when the
                // transition ends.
                GameGui.CurrentGuiLayer = 0;
                Gameplay.ControlsTemporaryDisabled = true;
                Gameplay.GamePaused = false;
            }
            else if (animation == Gameplay.GuiAnimationType.StartLevelWindowStart)
            {
                GameGui.CurrentGuiLayer = 0;
                Gameplay.ControlsTemporaryDisabled = true;
                Gameplay.GamePaused = false;
            }
            else if (animation == Gameplay.GuiAnimationType.StartLevelWindowAppear)
            {
                // Level.Features is rebuilt from the current world and level numbers each time
                // this window opens. The defeat bar and RefreshCoins in this class read
                // ObjectiveRequirements[0] from it.
                Main.AnimatedGuiResources.YByGameField = 0f;
                Main.MainMenuResources.SetActive(false);
                Sounds.PlaySound(Sounds.Library.ButtonPressHard, Sounds.SoundPriority.Critical);
                GameGui.CurrentGuiLayer = 1;
                Level.Features = new LevelFeatures(Level.CurrentWorldNumber, Level.CurrentLevelNumber);
                ObjectivesProgress.RefreshObjectivesInfo(Main.StartLevelWindow.transform, false, false);
                HintWindow.HideHintWindow(Main.StartLevelWindow.transform.Find("HintWindow"));
                Gameplay.ControlsTemporaryDisabled = true;
            }
            else if (animation == Gameplay.GuiAnimationType.StartLevelWindowQuit)
            {
                GameGui.CurrentGuiLayer = 0;
                Gameplay.ControlsTemporaryDisabled = true;
            }
            else if (animation == Gameplay.GuiAnimationType.RateInStoreWindowAppear)
            {
                GameGui.CurrentGuiLayer = 1;
                Gameplay.ControlsTemporaryDisabled = true;
            }
            else if (animation == Gameplay.GuiAnimationType.RateInStoreWindowQuit)
            {
                GameGui.CurrentGuiLayer = 0;
                Gameplay.ControlsTemporaryDisabled = true;
            }
            else if (animation == Gameplay.GuiAnimationType.DefeatWindowAppear)
            {
                // Time starts ramping to 0 but GamePaused is not set yet. Gameplay keeps running
                // while it slows down, until progress crosses DefeatWindowAppearTimeThreshold in
                // UpdateGuiAnimation.
                GameGui.LockAdReviveButtonAppearance = false;
                GameGui.LockIapButtonAppearance[7] = false;
                GameGui.LoadingIapButtonAppearance[7] = false;
                Gameplay.ControlsTemporaryDisabled = true;
                GameTime.SetTimeSpeed(0f, GameTime.CurrentGameSpeed, 40f);
                PlayerState.Save("defeat", true);
            }
            else if (animation == Gameplay.GuiAnimationType.DefeatWindowRevive)
            {
                // Unpauses at once and ramps game speed from 0 back to LevelGameSpeed. Controls
                // come back at progress 0.3.
                Gameplay.GamePaused = false;
                GameTime.SetTimeSpeed(GameTime.LevelGameSpeed, 0f, 40f);
                GameGui.CurrentGuiLayer = 0;
                Gameplay.ControlsTemporaryDisabled = true;
            }
            else if (animation == Gameplay.GuiAnimationType.DefeatWindowQuit)
            {
                GameGui.CurrentGuiLayer = 0;
                Gameplay.ControlsTemporaryDisabled = true;
                Gameplay.GamePaused = false;
            }
            else if (animation == Gameplay.GuiAnimationType.DefeatWindowRestart)
            {
                GameGui.CurrentGuiLayer = 0;
                Gameplay.ControlsTemporaryDisabled = true;
                Gameplay.GamePaused = false;
            }
            else if (animation == Gameplay.GuiAnimationType.PauseWindowAppear)
            {
                // Unlike defeat and victory, the pause takes effect at the start of the transition
                // rather than at a threshold.
                HintWindow.HideHintWindow(Main.PauseWindow.transform.Find("HintWindow"));
                ObjectivesProgress.RefreshObjectivesInfo(Main.PauseWindow.transform, true, false);
                Gameplay.ControlsTemporaryDisabled = true;
                Gameplay.GamePaused = true;
                GameGui.CurrentGuiLayer = 1;
                // Quit and Restart are locked only on a tutorial level while the tutorial is not
                // completed, and the lock overlay icons follow the same flag.
                bool quitAndRestartLocked = Level.CurrentLevelIsTutorial() && !Main.PlayerState.TutorialCompleted;
                Main.PauseWindow.transform.Find("Buttons/ButtonQuit").GetComponent<GameButton>().Locked = quitAndRestartLocked;
                Main.PauseWindow.transform.Find("Buttons/ButtonQuit/Locked").gameObject.SetActive(quitAndRestartLocked);
                Main.PauseWindow.transform.Find("Buttons/ButtonRestart").GetComponent<GameButton>().Locked = quitAndRestartLocked;
                Main.PauseWindow.transform.Find("Buttons/ButtonRestart/Locked").gameObject.SetActive(quitAndRestartLocked);
                // Closing the settings window also sets CurrentGuiLayer to 1.
                Gameplay.SetPauseSettingsWindowVisibility(false);
            }
            else if (animation == Gameplay.GuiAnimationType.PauseWindowContinue)
            {
                // Controls are enabled at once. The layer is 100 until progress 0.65, when
                // UpdateGuiAnimation sets it to 0.
                Gameplay.ControlsTemporaryDisabled = false;
                Gameplay.GamePaused = false;
                GameGui.CurrentGuiLayer = 100;
            }
            else if (animation == Gameplay.GuiAnimationType.PauseWindowQuit)
            {
                GameGui.CurrentGuiLayer = 0;
                Gameplay.ControlsTemporaryDisabled = true;
            }
            else if (animation == Gameplay.GuiAnimationType.PauseWindowRestart)
            {
                GameGui.CurrentGuiLayer = 0;
                Gameplay.ControlsTemporaryDisabled = true;
                Gameplay.GamePaused = false;
            }
            else if (animation == Gameplay.GuiAnimationType.VictoryWindowAppear)
            {
                // As with defeat, time ramps down here, but GamePaused and the zero speed are
                // applied only when progress crosses 0.75.
                HintWindow.HideHintWindow(Main.VictoryWindow.transform.Find("HintWindow"));
                Gameplay.ControlsTemporaryDisabled = true;
                GameTime.SetTimeSpeed(0f, GameTime.CurrentGameSpeed, 40f);
            }
            else if (animation == Gameplay.GuiAnimationType.VictoryWindowQuit)
            {
                GameGui.CurrentGuiLayer = 0;
                Gameplay.ControlsTemporaryDisabled = true;
            }
            else if (animation == Gameplay.GuiAnimationType.VictoryWindowRestart)
            {
                GameGui.CurrentGuiLayer = 0;
                Gameplay.ControlsTemporaryDisabled = true;
                Gameplay.GamePaused = false;
            }
            // This call with true is the only one that runs the justStarted setup, so that setup
            // runs once per transition.
            Gameplay.ApplyCurrentGuiAnimation(true);
        }
        
        /// <summary>
        /// Starting None first runs the None reset pose, which hides all windows and clears the
        /// overlays. The pause window then opens from a clean state even if another transition was
        /// midway.
        /// </summary>
        public static void PauseTheGame()
        {
            Gameplay.StartGuiAnimation(Gameplay.GuiAnimationType.None);
            Gameplay.StartGuiAnimation(Gameplay.GuiAnimationType.PauseWindowAppear);
        }
        
        /// <summary>
        /// Advances the active transition by speed * deltaTime. Speed is in units of progress per
        /// second, so 7 finishes in about 0.14 s and 0.45 in about 2.2 s. Side effects at
        /// thresholds fire only on the frame the progress crosses them, because the value before
        /// the step (previousProgress) is compared with the value after it.
        /// </summary>
        public static void UpdateGuiAnimation()
        {
            // A transition parked at progress 1 and the None type are both skipped, so no
            // threshold or end effect fires twice.
            if (Gameplay.CurrentGuiAnimationProgress < 1f && Gameplay.CurrentGuiAnimationType != Gameplay.GuiAnimationType.None)
            {
                // Every type other than None has a case below, so this default of 1 is not used.
                float speed = 1f;
                switch (Gameplay.CurrentGuiAnimationType)
                {
                    case Gameplay.GuiAnimationType.StartGame:
                        speed = 1.75f;
                        break;
                    case Gameplay.GuiAnimationType.StartLevelWindowStart:
                        speed = 1.2f;
                        break;
                    case Gameplay.GuiAnimationType.StartLevelWindowAppear:
                        speed = 7f;
                        break;
                    case Gameplay.GuiAnimationType.StartLevelWindowQuit:
                        speed = 3.5f;
                        break;
                    case Gameplay.GuiAnimationType.DefeatWindowAppear:
                        speed = 0.45f;
                        break;
                    case Gameplay.GuiAnimationType.DefeatWindowRevive:
                        speed = 0.65f;
                        break;
                    case Gameplay.GuiAnimationType.DefeatWindowQuit:
                        speed = 3.5f;
                        break;
                    case Gameplay.GuiAnimationType.DefeatWindowRestart:
                        speed = 1.2f;
                        break;
                    case Gameplay.GuiAnimationType.PauseWindowAppear:
                        speed = 7f;
                        break;
                    case Gameplay.GuiAnimationType.PauseWindowContinue:
                        speed = 7f;
                        break;
                    case Gameplay.GuiAnimationType.PauseWindowQuit:
                        speed = 3.5f;
                        break;
                    case Gameplay.GuiAnimationType.PauseWindowRestart:
                        speed = 1.2f;
                        break;
                    case Gameplay.GuiAnimationType.VictoryWindowAppear:
                        speed = 0.45f;
                        break;
                    case Gameplay.GuiAnimationType.VictoryWindowQuit:
                        speed = 3.5f;
                        break;
                    case Gameplay.GuiAnimationType.VictoryWindowRestart:
                        speed = 1.2f;
                        break;
                    case Gameplay.GuiAnimationType.RateInStoreWindowAppear:
                        speed = 3.5f;
                        break;
                    case Gameplay.GuiAnimationType.RateInStoreWindowQuit:
                        speed = 3.5f;
                        break;
                }
                float previousProgress = Gameplay.CurrentGuiAnimationProgress;
                // The step depends on the frame time. At 60 fps (deltaTime about 0.0167),
                // DefeatWindowAppear at speed 0.45 advances about 0.0075 per frame, or roughly 133
                // frames.
                Gameplay.CurrentGuiAnimationProgress += speed * Time.deltaTime;
                if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.StartGame)
                {
                    // A single long frame can cross a threshold and reach 1 together. The
                    // threshold branch and the end branch below then both run in that frame, in
                    // that order.
                    if (previousProgress < 0.65 && Gameplay.CurrentGuiAnimationProgress >= 0.65f)
                    {
                        Gameplay.ControlsTemporaryDisabled = false;
                    }
                }
                else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.StartLevelWindowStart)
                {
                    if (previousProgress < 0.3 && Gameplay.CurrentGuiAnimationProgress >= 0.3f)
                    {
                        Gameplay.ControlsTemporaryDisabled = false;
                    }
                }
                else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.StartLevelWindowQuit)
                {
                    if (previousProgress < 0.65 && Gameplay.CurrentGuiAnimationProgress >= 0.65f)
                    {
                        Gameplay.ControlsTemporaryDisabled = false;
                    }
                }
                else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.RateInStoreWindowQuit)
                {
                    if (previousProgress < 0.65 && Gameplay.CurrentGuiAnimationProgress >= 0.65f)
                    {
                        Gameplay.ControlsTemporaryDisabled = false;
                    }
                }
                else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.DefeatWindowAppear)
                {
                    // When the threshold is crossed, CurrentGameSpeed is forced to 0 whatever the
                    // ramp started in StartGuiAnimation has reached, and gameplay pauses behind
                    // the now opaque defeat window.
                    if (previousProgress < 0.65 && Gameplay.CurrentGuiAnimationProgress >= Gameplay.DefeatWindowAppearTimeThreshold)
                    {
                        GameGui.CurrentGuiLayer = 1;
                        Gameplay.ControlsTemporaryDisabled = false;
                        Gameplay.GamePaused = true;
                        GameTime.CurrentGameSpeed = 0f;
                    }
                }
                else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.DefeatWindowRevive)
                {
                    if (previousProgress < 0.3 && Gameplay.CurrentGuiAnimationProgress >= 0.3f)
                    {
                        Gameplay.ControlsTemporaryDisabled = false;
                    }
                }
                else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.DefeatWindowRestart)
                {
                    if (previousProgress < 0.3 && Gameplay.CurrentGuiAnimationProgress >= 0.3f)
                    {
                        Gameplay.ControlsTemporaryDisabled = false;
                    }
                }
                else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.DefeatWindowQuit)
                {
                    if (previousProgress < 0.65 && Gameplay.CurrentGuiAnimationProgress >= 0.65f)
                    {
                        Gameplay.ControlsTemporaryDisabled = false;
                    }
                }
                else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.PauseWindowRestart)
                {
                    if (previousProgress < 0.3 && Gameplay.CurrentGuiAnimationProgress >= 0.3f)
                    {
                        Gameplay.ControlsTemporaryDisabled = false;
                    }
                }
                else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.PauseWindowQuit)
                {
                    if (previousProgress < 0.65 && Gameplay.CurrentGuiAnimationProgress >= 0.65f)
                    {
                        Gameplay.ControlsTemporaryDisabled = false;
                    }
                }
                else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.PauseWindowContinue)
                {
                    if (previousProgress < 0.65 && Gameplay.CurrentGuiAnimationProgress >= 0.65f)
                    {
                        // The layer stays at 100 from StartGuiAnimation until this point.
                        GameGui.CurrentGuiLayer = 0;
                    }
                }
                else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.VictoryWindowAppear)
                {
                    // The victory window pauses later than the defeat window, at 0.75 instead of
                    // 0.65.
                    if (previousProgress < 0.75 && Gameplay.CurrentGuiAnimationProgress >= 0.75f)
                    {
                        GameGui.CurrentGuiLayer = 1;
                        Gameplay.ControlsTemporaryDisabled = false;
                        Gameplay.GamePaused = true;
                        GameTime.CurrentGameSpeed = 0f;
                    }
                }
                // The clamp gives ApplyCurrentGuiAnimation the exact final pose. For example, the
                // Start and Restart windows end at Y -70 and the Quit windows at Y -5.
                if (Gameplay.CurrentGuiAnimationProgress >= 1f)
                {
                    Gameplay.CurrentGuiAnimationProgress = 1f;
                    if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.StartGame)
                    {
                        // Only StartGame hides the loading screen, once its two halves have slid
                        // fully apart.
                        Main.GameLoader.Find("LoadingScreen").gameObject.SetActive(false);
                        Gameplay.CurrentGuiAnimationType = Gameplay.GuiAnimationType.None;
                    }
                    else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.StartLevelWindowStart)
                    {
                        Gameplay.CurrentGuiAnimationType = Gameplay.GuiAnimationType.None;
                    }
                    else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.StartLevelWindowAppear)
                    {
                        // The type stays StartLevelWindowAppear at progress 1, so the window stays
                        // open. Only the controls are restored.
                        Gameplay.ControlsTemporaryDisabled = false;
                    }
                    else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.StartLevelWindowQuit)
                    {
                        Gameplay.CurrentGuiAnimationType = Gameplay.GuiAnimationType.None;
                    }
                    else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.DefeatWindowRevive)
                    {
                        Gameplay.CurrentGuiAnimationType = Gameplay.GuiAnimationType.None;
                    }
                    else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.DefeatWindowQuit)
                    {
                        Gameplay.CurrentGuiAnimationType = Gameplay.GuiAnimationType.None;
                    }
                    else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.DefeatWindowRestart)
                    {
                        Gameplay.CurrentGuiAnimationType = Gameplay.GuiAnimationType.None;
                    }
                    else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.PauseWindowAppear)
                    {
                        // The pause is saved only once the window is fully shown. A pause cut
                        // short by another transition is not saved here.
                        PlayerState.Save("game paused", true);
                        Gameplay.ControlsTemporaryDisabled = false;
                    }
                    else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.PauseWindowContinue)
                    {
                        Gameplay.CurrentGuiAnimationType = Gameplay.GuiAnimationType.None;
                    }
                    else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.PauseWindowQuit)
                    {
                        Gameplay.CurrentGuiAnimationType = Gameplay.GuiAnimationType.None;
                    }
                    else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.PauseWindowRestart)
                    {
                        Gameplay.CurrentGuiAnimationType = Gameplay.GuiAnimationType.None;
                    }
                    else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.VictoryWindowQuit)
                    {
                        Gameplay.CurrentGuiAnimationType = Gameplay.GuiAnimationType.None;
                    }
                    else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.VictoryWindowRestart)
                    {
                        Gameplay.CurrentGuiAnimationType = Gameplay.GuiAnimationType.None;
                    }
                    else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.RateInStoreWindowAppear)
                    {
                        Gameplay.ControlsTemporaryDisabled = false;
                    }
                    else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.RateInStoreWindowQuit)
                    {
                        Gameplay.CurrentGuiAnimationType = Gameplay.GuiAnimationType.None;
                    }
                }
                // Runs after any reset to None above. On the last frame of a self-ending
                // transition, the None pose is drawn, which hides every window and shows the level
                // counters again.
                Gameplay.ApplyCurrentGuiAnimation(false);
            }
        }
        
        /// <summary>
        /// Draws the pose of the current type from CurrentGuiAnimationProgress alone, so it can be
        /// called again for the same progress. The justStarted blocks turn objects on or off and
        /// write text once, and they run only when StartGuiAnimation calls this method.
        /// </summary>
        public static void ApplyCurrentGuiAnimation(bool justStarted)
        {
            // The None pose turns off every window, the animated counters and the overlays, and
            // turns the level-scene counters and the main menu resources back on.
            if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.None)
            {
                Gameplay.ControlsTemporaryDisabled = false;
                Main.FadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, 0f);
                // Throughout this method, AnimatedResourcesFadeIn is given Main.FadeIn's colour
                // with its own alpha.
                Main.AnimatedResourcesFadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, 0f);
                Main.LoadingOverlay.SetActive(false);
                Main.AnimatedGuiResources.gameObject.SetActive(false);
                Main.DefeatWindow.gameObject.SetActive(false);
                Main.StartLevelWindow.gameObject.SetActive(false);
                Main.RateInStoreWindow.gameObject.SetActive(false);
                Main.PauseWindow.gameObject.SetActive(false);
                Main.VictoryWindow.gameObject.SetActive(false);
                Main.AnimatedCoins.SetActive(false);
                Main.AnimatedHearts.SetActive(false);
                HintWindow.HideHintWindow(Main.RewardHintWindow);
                Main.LevelSceneCoins.SetActive(true);
                Main.LevelSceneHearts.SetActive(true);
                Main.MainMenuResources.SetActive(true);
            }
            else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.StartGame)
            {
                // The loader overlay fades as (1 - p)^0.65. The top and bottom halves move apart
                // by 5p^3 in opposite directions: at p = 0.5 they sit 0.625 from the centre, and
                // at p = 1 they sit 5 away.
                Main.GameLoaderFadeIn.color = RgbColor.AddTransparencyToColor(Main.GameLoaderFadeIn.color, Mathf.Pow(1f - Gameplay.CurrentGuiAnimationProgress, 0.65f));
                float bottomPartY = -5f * Mathf.Pow(Gameplay.CurrentGuiAnimationProgress, 3f);
                Main.LoadingScreenTopPart.YByGameField = -bottomPartY;
                Main.LoadingScreenBottomPart.YByGameField = bottomPartY;
            }
            else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.StartLevelWindowStart)
            {
                // The overlay fades out linearly while the window drops by 70p^3. The animated
                // resources move up by a quarter of that drop, ending at +17.5 when the window
                // reaches -70.
                Main.FadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, 1f - Gameplay.CurrentGuiAnimationProgress);
                float windowY = -70f * Mathf.Pow(Gameplay.CurrentGuiAnimationProgress, 3f);
                Main.StartLevelWindow.YByGameField = windowY;
                Main.AnimatedGuiResources.YByGameField = -windowY * 0.25f;
            }
            else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.StartLevelWindowAppear)
            {
                Main.GameLoaderFadeIn.color = RgbColor.AddTransparencyToColor(Main.GameLoaderFadeIn.color, 0f);
                // The overlay rises as p^0.85 while the window eases up from -5 with (1 - p)^5. At
                // p = 0.5 the window is only about 0.156 below its place.
                Main.FadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, Mathf.Pow(Gameplay.CurrentGuiAnimationProgress, 0.85f));
                Main.StartLevelWindow.YByGameField = -5f * Mathf.Pow(1f - Gameplay.CurrentGuiAnimationProgress, 5f);
                // These objects are turned on only on the first frame. The None pose turns them
                // off again.
                if (justStarted)
                {
                    Main.StartLevelWindow.gameObject.SetActive(true);
                    Main.AnimatedGuiResources.gameObject.SetActive(true);
                }
            }
            else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.StartLevelWindowQuit)
            {
                Main.FadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, Mathf.Pow(1f - Gameplay.CurrentGuiAnimationProgress, 0.85f));
                // Quit transitions drop the window by only 5p^3, so it ends at -5 rather than the
                // -70 of the start and restart paths.
                Main.StartLevelWindow.YByGameField = -5f * Mathf.Pow(Gameplay.CurrentGuiAnimationProgress, 3f);
            }
            else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.RateInStoreWindowAppear)
            {
                Main.GameLoaderFadeIn.color = RgbColor.AddTransparencyToColor(Main.GameLoaderFadeIn.color, 0f);
                // The rate window overlay peaks at alpha 0.88 rather than 1, so the scene behind
                // it stays slightly visible.
                Main.FadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, 0.88f * Mathf.Pow(Gameplay.CurrentGuiAnimationProgress, 0.85f));
                Main.RateInStoreWindow.YByGameField = -5f * Mathf.Pow(1f - Gameplay.CurrentGuiAnimationProgress, 5f);
                if (justStarted)
                {
                    Main.RateInStoreWindow.gameObject.SetActive(true);
                }
            }
            else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.RateInStoreWindowQuit)
            {
                Main.FadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, 0.88f * Mathf.Pow(1f - Gameplay.CurrentGuiAnimationProgress, 0.85f));
                Main.RateInStoreWindow.YByGameField = -5f * Mathf.Pow(Gameplay.CurrentGuiAnimationProgress, 3f);
            }
            else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.DefeatWindowAppear)
            {
                // The overlay rises as sqrt(p) while the window rises from -5 with (1 - p)^3. The
                // hearts grow with sqrt(p): the text size goes from 0.006 to 0.012, the icon Y
                // from 0.035 to 0.085, and the size multiplier from 1 to 2 at p = 1.
                Main.FadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, Mathf.Pow(Gameplay.CurrentGuiAnimationProgress, 0.5f));
                float windowY = -5f * Mathf.Pow(1f - Gameplay.CurrentGuiAnimationProgress, 3f);
                Main.DefeatWindow.YByGameField = windowY;
                Main.AnimatedGuiResources.YByGameField = -windowY * 0.25f;
                float growth = Mathf.Pow(Gameplay.CurrentGuiAnimationProgress, 0.5f);
                Main.AnimatedHeartsNumberText.characterSize = Gameplay.ResourcesMinSize + 0.006f * growth;
                Main.AnimatedHeartsNumber.YByGameField = -0.032f + 0f * growth;
                Main.AnimatedHeartsIcon.YByGameField = 0.035f + 0.05f * growth;
                Main.AnimatedHeartsIcon.SizeMultiplier = 1f + growth;
                Main.AnimatedResourcesFadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, (Gameplay.CurrentGuiAnimationProgress >= Gameplay.AnimatedResourcesFadeInAnimationStart) ? (1f - (1f - Gameplay.CurrentGuiAnimationProgress) / 0.25f) : 0f);
                // Bar fractions are relative to objective 0's requirement, which is used as the
                // coin target. A requirement of 0 would divide by zero. previousFill is the fill at
                // the last revive or defeat, and currentFill the fill for the current coin count.
                float previousFill = (float)Gameplay.LastDefeatAnimationCoins / Level.Features.ObjectiveRequirements[0];
                float currentFill = (float)GameResources.Coins / Level.Features.ObjectiveRequirements[0];
                // The fill holds at previousFill until p = 0.45 and then eases to currentFill over
                // the remaining 0.55. With 10 old coins, 30 current coins and a requirement of 50,
                // the fill goes from 0.2 to 0.6. At p = 0.7: sqrt(0.25 / 0.55) ≈ 0.674, so fill ≈
                // 0.2 + 0.4 × 0.674 ≈ 0.47.
                float fill = (Gameplay.CurrentGuiAnimationProgress >= 0.45f) ? (previousFill + (currentFill - previousFill) * Mathf.Pow((Gameplay.CurrentGuiAnimationProgress - 0.45f) / 0.55f, 0.5f)) : previousFill;
                Main.DefeatWindow.transform.Find("CoinsBar/Fill").GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0f, 0f, fill, 1f);
                // The fill end and the broken heart follow the fill across a 0.62-wide bar
                // starting near -0.31. A fill of 0.47 puts the fill end at about -0.019.
                Main.DefeatWindow.transform.Find("CoinsBar/FillEnd").GetComponent<SpriteGameRenderer>().XByGameField = -0.31f + 0.62f * fill;
                Main.DefeatWindow.transform.Find("CoinsBar/BrokenHeart").GetComponent<SpriteGameRenderer>().XByGameField = -0.315f + 0.62f * fill;
                // Converts the fill back to a coin count, such as 0.4697 × 50 = 23.48, which
                // rounds to 23. The count is then clamped to the range from
                // LastDefeatAnimationCoins to the current coins, and the lower bound is tested
                // first.
                int shownCoins = Mathf.RoundToInt(fill * Level.Features.ObjectiveRequirements[0]);
                if (shownCoins < Gameplay.LastDefeatAnimationCoins)
                {
                    shownCoins = Gameplay.LastDefeatAnimationCoins;
                }
                else if (shownCoins > GameResources.Coins)
                {
                    shownCoins = GameResources.Coins;
                }
                else if (shownCoins == GameResources.Coins)
                {
                    shownCoins = GameResources.Coins;
                }
                // With inDefeatWindow true, only the defeat bar text is written. The maximum shown
                // is objective 0's requirement.
                Gameplay.RefreshCoins(true, shownCoins, -1);
                if (justStarted)
                {
                    // The hearts break sound and sprite play once, and the hearts text is set to 0
                    // until a revive writes the real count.
                    Sounds.PlaySound(Sounds.Library.EffectHeartsBreak, Sounds.SoundPriority.Critical);
                    Main.AnimatedHeartsIconSpriteAnimator.Play("ResourceHeartsBreak");
                    Main.AnimatedHeartsNumberText.text = "0";
                }
                if (justStarted)
                {
                    // Shows the ad and IAP heart counts with a leading plus sign. The heart icon
                    // moves right, from 0.05 to 0.07, when the count has two digits (10 or more).
                    int adHearts = (int)Upgrades.UpgradedNumber(Upgrades.UpgradeType.AddHeartsForWatchingAd, 0);
                    Main.DefeatWindow.transform.Find("Buttons/ButtonWatchAd/Hearts/Number").GetComponent<TextMesh>().text = "+" + adHearts;
                    Main.DefeatWindow.transform.Find("Buttons/ButtonWatchAd/Hearts/Icon").GetComponent<SpriteGameRenderer>().XByGameField = ((adHearts >= 10) ? 0.07f : 0.05f);
                    int iapHearts = (int)Upgrades.UpgradedNumber(Upgrades.UpgradeType.AddHeartsForBuyingIap, 0);
                    Main.DefeatWindow.transform.Find("Buttons/ButtonBuyIap/Hearts/Number").GetComponent<TextMesh>().text = "+" + iapHearts;
                    Main.DefeatWindow.transform.Find("Buttons/ButtonBuyIap/Hearts/Icon").GetComponent<SpriteGameRenderer>().XByGameField = ((iapHearts >= 10) ? 0.07f : 0.05f);
                    Main.DefeatWindow.transform.Find("CoinsBar/StartHearts/Number").GetComponent<TextMesh>().text = Upgrades.UpgradedNumber(Upgrades.UpgradeType.StartHearts, 0).ToString();
                    GameGui.RefreshDefeatWindowReward(-1);
                    HintWindow.HideHintWindow(Main.RewardHintWindow);
                    // The defeat window replaces the other windows. The animated hearts take the
                    // place of the level hearts, while the level coins stay visible and the
                    // animated coins stay off.
                    Main.DefeatWindow.gameObject.SetActive(true);
                    Main.StartLevelWindow.gameObject.SetActive(false);
                    Main.PauseWindow.gameObject.SetActive(false);
                    Main.VictoryWindow.gameObject.SetActive(false);
                    Main.AnimatedGuiResources.gameObject.SetActive(true);
                    Main.AnimatedHearts.SetActive(true);
                    Main.LevelSceneHearts.SetActive(false);
                    Main.AnimatedCoins.SetActive(false);
                    Main.LevelSceneCoins.SetActive(true);
                    GameGui.HighlightBestButton();
                }
            }
            else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.DefeatWindowRevive)
            {
                // Reverses the appear pose. The overlay fades linearly while the window drops 70,
                // and the hearts shrink back through 1 - sqrt(p). The resources overlay follows (1
                // - p / 0.75)^2 until 0.75: at p = 0.375 it is 0.25, and after 0.75 it is 0.
                Main.FadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, 1f - Gameplay.CurrentGuiAnimationProgress);
                float windowY = -70f * Mathf.Pow(Gameplay.CurrentGuiAnimationProgress, 3f);
                Main.DefeatWindow.YByGameField = windowY;
                Main.AnimatedGuiResources.YByGameField = -windowY * 0.25f;
                float growth = 1f - Mathf.Pow(Gameplay.CurrentGuiAnimationProgress, 0.5f);
                Main.AnimatedHeartsNumberText.characterSize = Gameplay.ResourcesMinSize + 0.006f * growth;
                Main.AnimatedHeartsNumber.YByGameField = -0.032f + 0f * growth;
                Main.AnimatedHeartsIcon.YByGameField = 0.035f + 0.05f * growth;
                Main.AnimatedHeartsIcon.SizeMultiplier = 1f + growth;
                Main.AnimatedResourcesFadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, (Gameplay.CurrentGuiAnimationProgress <= 0.75f) ? Mathf.Pow(1f - Gameplay.CurrentGuiAnimationProgress / 0.75f, 2f) : 0f);
                if (justStarted)
                {
                    Sounds.PlaySound(Sounds.Library.EffectHeartsRestore, Sounds.SoundPriority.Critical);
                    Main.AnimatedHeartsIconSpriteAnimator.Play("ResourceHeartsRestore");
                    // Revive changes GameResources.Hearts before starting this transition, so the
                    // text shows the new total.
                    Main.AnimatedHeartsNumberText.text = GameResources.Hearts.ToString();
                }
            }
            else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.DefeatWindowRestart)
            {
                Main.FadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, 1f - Gameplay.CurrentGuiAnimationProgress);
                float windowY = -70f * Mathf.Pow(Gameplay.CurrentGuiAnimationProgress, 3f);
                Main.DefeatWindow.YByGameField = windowY;
                Main.AnimatedGuiResources.YByGameField = -windowY * 0.25f;
                if (justStarted)
                {
                    // Restoring the level hearts here means the restarted level shows the normal
                    // counter at once instead of the enlarged animated copy.
                    Main.LevelSceneHearts.SetActive(true);
                    Main.AnimatedHearts.SetActive(false);
                    Main.AnimatedResourcesFadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, 0f);
                }
            }
            else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.DefeatWindowQuit)
            {
                Main.FadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, Mathf.Pow(1f - Gameplay.CurrentGuiAnimationProgress, 0.85f));
                Main.DefeatWindow.YByGameField = -5f * Mathf.Pow(Gameplay.CurrentGuiAnimationProgress, 3f);
                if (justStarted)
                {
                    Main.LevelSceneHearts.SetActive(true);
                    // Hides the main menu resources during the quit and restores the level hearts
                    // in place of the animated ones.
                    Main.MainMenuResources.SetActive(false);
                    Main.AnimatedHearts.SetActive(false);
                    Main.AnimatedResourcesFadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, 0f);
                }
            }
            else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.PauseWindowAppear)
            {
                Main.GameLoaderFadeIn.color = RgbColor.AddTransparencyToColor(Main.GameLoaderFadeIn.color, 0f);
                Main.FadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, Mathf.Pow(Gameplay.CurrentGuiAnimationProgress, 0.85f));
                float windowY = -5f * Mathf.Pow(1f - Gameplay.CurrentGuiAnimationProgress, 5f);
                Main.PauseWindow.YByGameField = windowY;
                Main.AnimatedGuiResources.YByGameField = -windowY * 0.25f;
                if (justStarted)
                {
                    // The confirm window is closed each time the pause window opens, so it never
                    // reopens in a confirming state.
                    Main.PauseWindow.transform.Find("Buttons/ButtonContinue").GetComponent<GameButton>().SetNoDelayForHighlightedAnimation();
                    Main.PauseWindow.transform.Find("ConfirmWindow").gameObject.SetActive(false);
                    Main.PauseWindow.gameObject.SetActive(true);
                    Main.AnimatedGuiResources.gameObject.SetActive(true);
                }
            }
            else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.PauseWindowContinue)
            {
                // Mirrors PauseWindowAppear in reverse: the overlay fades as (1 - p)^0.85 and the
                // window drops 5p^3.
                Main.FadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, Mathf.Pow(1f - Gameplay.CurrentGuiAnimationProgress, 0.85f));
                float windowY = -5f * Mathf.Pow(Gameplay.CurrentGuiAnimationProgress, 3f);
                Main.PauseWindow.YByGameField = windowY;
                Main.AnimatedGuiResources.YByGameField = -windowY * 0.25f;
            }
            else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.PauseWindowRestart)
            {
                Main.FadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, 1f - Gameplay.CurrentGuiAnimationProgress);
                float windowY = -70f * Mathf.Pow(Gameplay.CurrentGuiAnimationProgress, 3f);
                Main.PauseWindow.YByGameField = windowY;
                Main.AnimatedGuiResources.YByGameField = -windowY * 0.25f;
            }
            else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.PauseWindowQuit)
            {
                Main.FadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, Mathf.Pow(1f - Gameplay.CurrentGuiAnimationProgress, 0.85f));
                Main.PauseWindow.YByGameField = -5f * Mathf.Pow(Gameplay.CurrentGuiAnimationProgress, 3f);
                if (justStarted)
                {
                    Main.MainMenuResources.SetActive(false);
                }
            }
            else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.VictoryWindowAppear)
            {
                // Mirrors the defeat Appear pose but grows the coins instead of the hearts. Both
                // coin text meshes get the same size, so the count and the maximum stay aligned.
                Main.FadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, Mathf.Pow(Gameplay.CurrentGuiAnimationProgress, 0.5f));
                float windowY = -5f * Mathf.Pow(1f - Gameplay.CurrentGuiAnimationProgress, 3f);
                Main.VictoryWindow.YByGameField = windowY;
                Main.AnimatedGuiResources.YByGameField = -windowY * 0.25f;
                float growth = Mathf.Pow(Gameplay.CurrentGuiAnimationProgress, 0.5f);
                float coinsTextSize = Gameplay.ResourcesMinSize + 0.006f * growth;
                Main.AnimatedCoinsNumberText.characterSize = coinsTextSize;
                Main.AnimatedCoinsNumberMaxText.characterSize = coinsTextSize;
                Main.AnimatedCoinsNumbers.YByGameField = 0f * growth;
                Main.AnimatedCoinsIcon.YByGameField = 0.035f + 0.05f * growth;
                Main.AnimatedCoinsIcon.SizeMultiplier = 1f + growth;
                Main.AnimatedResourcesFadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, (Gameplay.CurrentGuiAnimationProgress >= Gameplay.AnimatedResourcesFadeInAnimationStart) ? (1f - (1f - Gameplay.CurrentGuiAnimationProgress) / 0.25f) : 0f);
                if (justStarted)
                {
                    ObjectivesProgress.RefreshObjectivesInfo(Main.VictoryWindow.transform, true, false);
                    // The second argument is true only when the last reward is positive and the
                    // level is not a tutorial.
                    GameGui.RefreshVictoryWindowReward(false, Level.LastVictoryReward > 0L && !Level.CurrentLevelIsTutorial());
                    Sounds.PlaySound(Sounds.Library.EffectCoinsCollected, Sounds.SoundPriority.Critical);
                    Main.DefeatWindow.gameObject.SetActive(false);
                    Main.StartLevelWindow.gameObject.SetActive(false);
                    Main.PauseWindow.gameObject.SetActive(false);
                    Main.VictoryWindow.gameObject.SetActive(true);
                    Main.AnimatedGuiResources.gameObject.SetActive(true);
                    Main.AnimatedCoins.SetActive(true);
                    Main.LevelSceneCoins.SetActive(false);
                    Main.AnimatedHearts.SetActive(false);
                    Main.LevelSceneHearts.SetActive(true);
                    Gameplay.RefreshVictoryWindowMainButtons();
                }
            }
            else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.VictoryWindowRestart)
            {
                // Unlike DefeatWindowRestart, this path also turns off AnimatedGuiResources at its
                // first frame.
                Main.FadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, 1f - Gameplay.CurrentGuiAnimationProgress);
                float windowY = -70f * Mathf.Pow(Gameplay.CurrentGuiAnimationProgress, 3f);
                Main.VictoryWindow.YByGameField = windowY;
                Main.AnimatedGuiResources.YByGameField = -windowY * 0.25f;
                if (justStarted)
                {
                    Main.LevelSceneCoins.SetActive(true);
                    Main.AnimatedCoins.SetActive(false);
                    Main.AnimatedResourcesFadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, 0f);
                    Main.AnimatedGuiResources.gameObject.SetActive(false);
                }
            }
            else if (Gameplay.CurrentGuiAnimationType == Gameplay.GuiAnimationType.VictoryWindowQuit)
            {
                Main.FadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, Mathf.Pow(1f - Gameplay.CurrentGuiAnimationProgress, 0.85f));
                Main.VictoryWindow.YByGameField = -5f * Mathf.Pow(Gameplay.CurrentGuiAnimationProgress, 3f);
                if (justStarted)
                {
                    // Hides the main menu resources and swaps the animated coins back for the
                    // level coins at the start of the quit.
                    Main.MainMenuResources.SetActive(false);
                    Main.AnimatedGuiResources.gameObject.SetActive(true);
                    Main.LevelSceneCoins.SetActive(true);
                    Main.AnimatedCoins.SetActive(false);
                    Main.AnimatedResourcesFadeIn.color = RgbColor.AddTransparencyToColor(Main.FadeIn.color, 0f);
                }
            }
        }
        
        /// <summary>
        /// Called on the first frame of VictoryWindowAppear. The best-button highlight runs after
        /// the three icon and button refreshes.
        /// </summary>
        public static void RefreshVictoryWindowMainButtons()
        {
            GameGui.RefreshVictoryUpgradesAdditionalIcon();
            GameGui.RefreshVictorySkinsAdditionalIcon();
            GameGui.RefreshVictorySwapUpgradesSkinsBankButton();
            GameGui.HighlightBestButton();
        }
        
        /// <summary>
        /// Sets CurrentGuiLayer to 2 while the settings window is shown and to 1 when it is hidden.
        /// Each time the window opens, its locale and about sub-windows are closed first.
        /// </summary>
        public static void SetPauseSettingsWindowVisibility(bool visible)
        {
            GameGui.CurrentGuiLayer = ((!visible) ? 1 : 2);
            if (visible)
            {
                GameGui.SetChangeLocaleWindowVisibility(Main.PauseWindow.transform.Find("SettingsWindow/ChangeLocaleWindow"), false);
                GameGui.SetAboutWindowVisibility(Main.PauseWindow.transform.Find("SettingsWindow/AboutWindow"), false);
            }
            Main.PauseWindow.transform.Find("SettingsWindow").gameObject.SetActive(visible);
        }
        
        /// <summary>
        /// True once the cooldown has run down to exactly 0, which the clamp in
        /// TickingNotGameplayTimers ensures.
        /// </summary>
        public static bool SpawnCharacterSoundIsReady()
        {
            return Gameplay.SpawnCharacterSoundCooldown <= 0f;
        }
        
        private static void TickingNotGameplayTimers()
        {
            if (Gameplay.SpawnCharacterSoundCooldown > 0f)
            {
                Gameplay.SpawnCharacterSoundCooldown -= Time.deltaTime;
                // The clamp keeps the value at exactly 0, so SpawnCharacterSoundIsReady becomes
                // true on the same frame.
                if (Gameplay.SpawnCharacterSoundCooldown < 0f)
                {
                    Gameplay.SpawnCharacterSoundCooldown = 0f;
                }
            }
            if (Gameplay.DateOfPlayerLastSatisfactionForRatingGame != null)
            {
                // Remaining time is 120 seconds minus the wall-clock time elapsed since the mark.
                // A mark made 121 s ago gives -1 and is cleared. Because DateTime.Now is used, the
                // window keeps running while the game is paused.
                double remainingSeconds = Gameplay.DurationOfPlayerSatisfactionForRatingGame - (DateTime.Now - Gameplay.DateOfPlayerLastSatisfactionForRatingGame.Value).TotalSeconds;
                if (remainingSeconds < 0.0)
                {
                    Gameplay.SetPlayerSatisfactionForRatingGame(false);
                }
            }
            SpecialOffers.TickingSpecialOfferTimers();
        }
        
        private static void TickingGameplayTimers()
        {
            float timeLeft = ObjectivesProgress.TimeLeft;
            // The level clock runs at the ratio of the current speed to the level speed: at half
            // the level speed it loses 0.5 s per real second, and at a current speed of 0 it
            // stops. A LevelGameSpeed of 0 makes the float ratio infinite or NaN.
            ObjectivesProgress.TimeLeft -= Time.deltaTime * (GameTime.CurrentGameSpeed / GameTime.LevelGameSpeed);
            // Fires only on the frame TimeLeft crosses 0. It does not fire again as TimeLeft keeps
            // going negative, and it never fires if TimeLeft was already 0 or less.
            if (timeLeft > 0f && ObjectivesProgress.TimeLeft <= 0f)
            {
                ObjectivesProgress.FailObjectivesOfType(LevelFeatures.Objective.TimeAttack);
            }
            // The timer text is redrawn only when the whole-second ceiling changes. For example,
            // 3.2 to 2.9 changes the ceiling from 4 to 3.
            if (Level.TimerShown && Level.TimerMaximized && Mathf.CeilToInt(timeLeft) != Mathf.CeilToInt(ObjectivesProgress.TimeLeft))
            {
                Level.ChangeTimerText();
            }
            // The countdown only pauses while a tap is held; it is not reset. Only
            // SetButtonTapHintState(false) rearms it.
            if (Gameplay.ShowButtonTapHintRemainingTime > 0f && !GameControls.GameplayTapPressedAndWorks)
            {
                Gameplay.ShowButtonTapHintRemainingTime -= Time.deltaTime;
                if (Gameplay.ShowButtonTapHintRemainingTime <= 0f)
                {
                    Gameplay.SetButtonTapHintState(true);
                }
            }
            if (Gameplay.ShowButtonTapHintRemainingTime <= 0f)
            {
                Gameplay.ShowButtonTapHintCurrentAnimation += Gameplay.ShowButtonTapHintAnimationSpeed * Time.deltaTime;
                // Wraps the phase rather than resetting it. For example, 0.98 plus a step of 0.03
                // (1.5 × 0.02 s) gives 1.01, which becomes 0.01.
                if (Gameplay.ShowButtonTapHintCurrentAnimation >= 1f)
                {
                    Gameplay.ShowButtonTapHintCurrentAnimation -= 1f;
                }
                GameGui.ChangeButtonTapHintAnimation();
            }
        }

        /// <summary>
        /// true shows the tap hint now. false rearms its countdown: 2 s before the tutorial's
        /// RefreshPatience step, 8 s before FeedDifferentColors, and 20 s otherwise.
        /// </summary>
        public static void SetButtonTapHintState(bool enabled) 
        {
            if (enabled)
            {
                // Setting the time to exactly 0 makes TickingGameplayTimers animate the hint from
                // phase 0 on the next gameplay frame.
                Gameplay.ShowButtonTapHintRemainingTime = 0f;
                Gameplay.ShowButtonTapHintCurrentAnimation = 0f;
            } 
            else if (Level.CurrentLevelIsTutorial() && Tutorial.CurrentTutorialStep < Tutorial.TutorialSteps.RefreshPatience)
            {
                // The < tests use the declaration order of Tutorial.TutorialSteps, so reordering
                // that enum changes which delay each tutorial step gets.
                Gameplay.ShowButtonTapHintRemainingTime = Gameplay.ShowButtonTapHintTimeTutorialFirstStep;
            }
            else if (Level.CurrentLevelIsTutorial() && Tutorial.CurrentTutorialStep < Tutorial.TutorialSteps.FeedDifferentColors)
            {
                Gameplay.ShowButtonTapHintRemainingTime = Gameplay.ShowButtonTapHintTimeTutorial;
            }
            else
            {
                Gameplay.ShowButtonTapHintRemainingTime = Gameplay.ShowButtonTapHintTimeDefault;
            }
        }
        
        public static void SetSpawnCharacterSoundCooldown()
        {
            // Rearms the spawn sound cooldown to 0.5 s. A caller is expected to check
            // SpawnCharacterSoundIsReady first.
            Gameplay.SpawnCharacterSoundCooldown = Gameplay.MaxSpawnCharacterSoundCooldown;
        }
        
        /// <summary>
        /// Places both pulses at their end and redraws, so the coin and heart texts snap back to
        /// ResourcesMinSize at once.
        /// </summary>
        public static void ResetResourcesSize()
        {
            Gameplay.CoinsResizeAnimation = Gameplay.CoinsResizeAnimationMax;
            Gameplay.HeartsResizeAnimation = Gameplay.HeartsResizeAnimationMax;
            Gameplay.RefreshResourcesSize();
        }
        
        public static void StartCoinsTextAnimation()
        {
            // The text jumps to the 0.00725 size and shrinks back to 0.006 over 0.25 s of unpaused
            // gameplay frames.
            Gameplay.CoinsResizeAnimation = 0f;
        }
        
        public static void StartHeartsTextAnimation()
        {
            Gameplay.HeartsResizeAnimation = 0f;
        }
        
        private static void ChangeResourcesSize()
        {
            // Each counter is advanced and clamped separately, so a coin pulse and a heart pulse
            // can overlap.
            if (Gameplay.CoinsResizeAnimation < Gameplay.CoinsResizeAnimationMax)
            {
                Gameplay.CoinsResizeAnimation += Time.deltaTime;
                if (Gameplay.CoinsResizeAnimation >= Gameplay.CoinsResizeAnimationMax)
                {
                    Gameplay.CoinsResizeAnimation = Gameplay.CoinsResizeAnimationMax;
                }
            }
            if (Gameplay.HeartsResizeAnimation < Gameplay.HeartsResizeAnimationMax)
            {
                Gameplay.HeartsResizeAnimation += Time.deltaTime;
                if (Gameplay.HeartsResizeAnimation >= Gameplay.HeartsResizeAnimationMax)
                {
                    Gameplay.HeartsResizeAnimation = Gameplay.HeartsResizeAnimationMax;
                }
            }
            Gameplay.RefreshResourcesSize();
        }
        
        private static void RefreshResourcesSize()
        {
            // Size is the minimum plus the size range times the remaining share of the pulse. For
            // example, 0.125 s into a coin pulse gives 0.006 + 0.00125 × 0.5 = 0.006625.
            float coinsTextSize = Gameplay.ResourcesMinSize + 0.0012499997f * (1f - Gameplay.CoinsResizeAnimation / Gameplay.CoinsResizeAnimationMax);
            Main.LevelSceneCoinsNumberText.characterSize = coinsTextSize;
            // The maximum text mesh is sized together with the count so the two parts of "coins /
            // max" keep the same scale.
            Main.LevelSceneCoinsNumberMaxText.characterSize = coinsTextSize;
            Main.LevelSceneHeartsNumberText.characterSize = Gameplay.ResourcesMinSize + 0.0012499997f * (1f - Gameplay.HeartsResizeAnimation / Gameplay.HeartsResizeAnimationMax);
        }
        
        /// <summary>
        /// Builds "coins / max" as two text meshes and pads the shorter number with spaces so the
        /// slash stays in place. The whole group is shifted by shiftX to re-centre it. -1 in either
        /// custom argument means the live value: GameResources.Coins, or objective 0's requirement.
        /// </summary>
        public static void RefreshCoins(bool inDefeatWindow = false, int customCoinsNumber = -1, int customMaxCoinsNumber = -1)
        {
            int coins = (customCoinsNumber == -1) ? GameResources.Coins : customCoinsNumber;
            int maxCoins = (customMaxCoinsNumber == -1) ? Level.Features.ObjectiveRequirements[0] : customMaxCoinsNumber;
            int coinsDigits = coins.ToString().Length;
            int maxCoinsDigits = maxCoins.ToString().Length;
            string coinsPadding = string.Empty;
            string coinsSuffix = " ";
            string maxCoinsPrefix = "/";
            string maxCoinsPadding = string.Empty;
            float shiftX = 0f;
            // When the digits are equal, this branch runs with no padding. For example, coins 7
            // and max 120 give coins text "  7    " and max text "   /120", with shiftX = -0.038.
            if (coinsDigits <= maxCoinsDigits)
            {
                for (int i = 0; i < maxCoinsDigits - coinsDigits; i++)
                {
                    coinsPadding += " ";
                    shiftX -= 0.019f;
                }
                for (int j = 0; j < maxCoinsDigits; j++)
                {
                    coinsSuffix += " ";
                    maxCoinsPrefix = " " + maxCoinsPrefix;
                }
            }
            else
            {
                // For example, coins 1500 and max 200 give one space of padding after the max and
                // shiftX = +0.016. Both the suffix and the slash prefix gain four spaces.
                for (int k = 0; k < coinsDigits - maxCoinsDigits; k++)
                {
                    maxCoinsPadding += " ";
                    shiftX += 0.016f;
                }
                for (int l = 0; l < coinsDigits; l++)
                {
                    coinsSuffix += " ";
                    maxCoinsPrefix = " " + maxCoinsPrefix;
                }
            }
            string coinsText = coinsPadding + coins + coinsSuffix;
            string maxCoinsText = maxCoinsPrefix + maxCoins + maxCoinsPadding;
            // Outside the defeat window, both the level-scene and the animated coin texts are
            // written, so either can be shown with the same values.
            if (!inDefeatWindow)
            {
                Main.LevelSceneCoinsNumberText.text = coinsText;
                Main.LevelSceneCoinsNumberMaxText.text = maxCoinsText;
                Main.LevelSceneCoinsNumbers.XByGameField = shiftX;
                Main.AnimatedCoinsNumberText.text = coinsText;
                Main.AnimatedCoinsNumberMaxText.text = maxCoinsText;
                Main.AnimatedCoinsNumbers.XByGameField = shiftX;
            }
            else
            {
                Main.DefeatWindowCoinsBarNumberText.text = coinsText;
                Main.DefeatWindowCoinsBarNumberMaxText.text = maxCoinsText;
                Main.DefeatWindowCoinsBarNumbers.XByGameField = shiftX;
            }
        }
        
        /// <summary>
        /// Applies the player's sushi hint setting to every character, but only in the Game state.
        /// Each entry in Character.AllCharacters must carry a Character component.
        /// </summary>
        public static void ChangeSushiHintsVisibility()
        {
            if (Gameplay.CurrentGameState == Gameplay.GameState.Game)
            {
                for (int i = 0; i < Character.AllCharacters.Count; i++)
                {
                    Character.AllCharacters[i].GetComponent<Character>().SetSushiHintVisibility(Main.PlayerState.SushiHintsEnabled);
                }
            }
        }
        
        public static void SetPlayerSatisfactionForRatingGame(bool satisfied)
        {
            // true stores the current time, which starts the 120 s window. false clears it, as
            // TickingNotGameplayTimers does when the window runs out.
            if (satisfied)
            {
                Gameplay.DateOfPlayerLastSatisfactionForRatingGame = new DateTime?(DateTime.Now);
            }
            else
            {
                Gameplay.DateOfPlayerLastSatisfactionForRatingGame = null;
            }
        }
        
        public static void RefreshHearts()
        {
            // Writes only the level-scene hearts text. The animated hearts text is written by the
            // defeat and revive poses.
            Main.LevelSceneHeartsNumberText.text = GameResources.Hearts.ToString();
        }
        
        /// <summary>
        /// Restores the level after a defeat: it saves the coin baseline, releases any held button,
        /// revives appeared monsters, adds hearts and then starts DefeatWindowRevive.
        /// </summary>
        public static void Revive(int hearts)
        {
            // Stored first, so the next DefeatWindowAppear animates the bar only from the coins
            // earned after this revive.
            Gameplay.LastDefeatAnimationCoins = GameResources.Coins;
            // Any button still held is released before the revive.
            if (GameButton.CurrentPressedButton != null)
            {
                GameButton.CurrentPressedButton.ReleaseThisButton(true, false);
            }
            foreach (GameObject characterObject in Character.AllCharacters)
            {
                Character character = characterObject.GetComponent<Character>();
                // Only appeared monsters are restored to full patience and at least
                // full satisfaction. Other characters keep their state.
                if (character.CharacterClass == Character.CharacterClasses.Monster && character.CurrentState == Character.State.Appeared)
                {
                    character.SetMaxPatience();
                    if (character.Satisfaction < 1f)
                    {
                        character.SetSatisfaction(1f);
                    }
                    else
                    {
                        // A satisfaction already at 1 or above is applied again at its own value,
                        // so it is not lowered to 1.
                        character.SetSatisfaction(character.Satisfaction);
                    }
                    if (character.LastAnimation == Character.Animation.Sad)
                    {
                        character.SetAnimation(Character.Animation.Idle);
                    }
                }
            }
            // Hearts change before the transition starts, because the first revive frame writes
            // GameResources.Hearts into the animated hearts text.
            GameResources.ChangeHearts(hearts);
            Gameplay.StartGuiAnimation(Gameplay.GuiAnimationType.DefeatWindowRevive);
        }
    }
}
