/*
 * Sets up the game at startup and handles the app losing or regaining focus. Awake sets background
 * running, frame rate, controls and localization, then loads the saved player state and applies
 * its palette. Start stores this transform and the delayed-method runner on Main, then queues the
 * load-start step. The focus and pause callbacks both go through one handler that, outside the
 * editor, pauses gameplay when the app is left and clears the badge count on return.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts
{
    public class GameLoader : MonoBehaviour
    {
        private static Transform _transform;

        public Color DebugCustomPaletteColor = Color.clear;

        private void Awake()
        {
            if (!Platform.InEditor())
            {
                // don't let the game run in background
                Application.runInBackground = false;
            }
            else
            {
                Application.runInBackground = true;
            }

            // Mobile builds are capped at 60 fps; -1 leaves the platform's own default rate.
            Application.targetFrameRate = Platform.MobileBuild() ? 60 : -1;
            GameControls.SetControlsSettings();

            Localization.LoadLocalizationKeys();

            SetDebugCustomPaletteColor();
            PlayerState.LoadTheGame();
            // The palette is read from the player state just loaded, so this must come after
            // LoadTheGame.
            GameGui.CurrentPalette = Main.PlayerState.CurrentPalette;
        }

        private void Start()
        {
            _transform = transform;

            GameAnalytics.SetPlayerId();

            Main.GameLoader = _transform;
            Main.GameLoaded = false;
            Main.DelayedMethods = GetComponent<DelayedMethodsScript>();
            Main.DelayedMethods.ExecuteMethod(DelayedMethodsScript.MethodTypes.LoadGameStart);
            GameScreen.ToggleAutoRotation(true);
            //NOTE Local notifications are scheduled where the platform supports them, unless the debug setting forbids it.
            Notifications.NotificationsSchedulingIsAllowed = Platform.SupportsNotifications() && !DebugGame.DontSupportNotifications;
            Notifications.ClearIconBadgeNumber();
        }

        public static void StartAnimationsAndHideLoaders()
        {
            // Relies on _transform, which is only set in Start, and on this exact child path under
            // the loader.
            _transform.Find("LoadingScreen/TopPart/Part").GetComponent<AnimatedGameLogo>().StartAnimations(0f);
        }

        private void OnValidate()
        {
            SetDebugCustomPaletteColor();
        }

        public void SetDebugCustomPaletteColor()
        {
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            if (hasFocus)
            {
                GameScreen.ToggleAutoRotation(true);
            }
            // Losing focus counts as a pause, so the game can also be paused here, not only from
            // OnApplicationPause.
            ApplicationPause(!hasFocus);
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            ApplicationPause(pauseStatus);
        }

        private void ApplicationPause(bool newPauseState)
        {
            if (!Platform.InEditor())
            {
                if (newPauseState)
                {
                    // Pauses only during plain gameplay on GUI layer 0 with controls enabled.
                    if (Gameplay.CurrentGameState == Gameplay.GameState.Game  && !Gameplay.ControlsTemporaryDisabled && GameGui.CurrentGuiLayer == 0)
                    {
                        Gameplay.PauseTheGame();
                    }
                }
                else
                {
                    Notifications.ClearIconBadgeNumber();
                }
            }
                
        }
    }
}
