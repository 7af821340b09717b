using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Класс для игрового экрана
    /// </summary>
    public class GameScreen
    {
        /// <summary>
        /// Размер игрового экрана в пикселях
        /// </summary>
        public const float GameFieldPixelSize = 200;

        /// <summary>
        /// Ширина безопасной области экрана
        /// </summary>
        /// <returns>Ширина</returns>
        public static int Width()
        {
            // A debug safe area, when enabled, overrides the device one for all sizing below.
            if (DebugGame.UseCustomScreenSafeArea) return (int)DebugGame.CustomScreenSafeArea.width;
            return (int)Screen.safeArea.width;
        }
        /// <summary>
        /// Высота безопасной области экрана
        /// </summary>
        /// <returns>Высота</returns>
        public static int Height()
        {
            if (DebugGame.UseCustomScreenSafeArea) return (int)DebugGame.CustomScreenSafeArea.height;
            return (int)Screen.safeArea.height;
        }
        /// <summary>
        /// Смещение окна экрана
        /// </summary>
        /// <returns>Смещение</returns>
        public static Vector2 ScreenShift()
        {
            if (DebugGame.UseCustomScreenSafeArea) return DebugGame.CustomScreenSafeArea.position;
            return Screen.safeArea.position;
        }
        /// <summary>
        /// Размер игрового экрана
        /// </summary>
        /// <returns>Размер игрового поля</returns>
        public static int GameFieldSize()
        {
            // The game field is the square fitted to the shorter side, e.g. a 1080x2160 safe area
            // gives 1080.
            if (Width() < Height()) return Width();
            return Height();
        }
        /// <summary>
        /// Большая сторона игрового экрана
        /// </summary>
        /// <returns>Большая сторона</returns>
        public static int GameFieldLargerBorder()
        {
            if (Width() < Height()) return Height();
            return Width();
        }
        /// <summary>
        /// Коэффициент отношения размера спрайта сейчас к реалу
        /// </summary>
        public static float SpriteRealScale()
        {
            // Sprites are authored for a 200-pixel field, so a 1080-pixel field scales them by
            // 5.4.
            return GameFieldSize() / GameFieldPixelSize;
        }
        /// <summary>
        /// Отношение высоты экрана к реальному игровому полю
        /// </summary>
        /// <returns>Отношение</returns>
        public static float HeightToGameFieldSizeRatio()
        {
            return (float)Height() / GameFieldSize();
        }
        /// <summary>
        /// Отношение ширины экрана к реальному игровому полю
        /// </summary>
        /// <returns>Отношение</returns>
        public static float WidthToGameFieldSizeRatio()
        {
            return (float)Width() / GameFieldSize();
        }
        /// <summary>
        /// Позиция центра игрового экрана
        /// </summary>
        /// <param name="ignoreXGameFieldShift">Игнорировать игровое смещение по оси X</param>
        /// <param name="ignoreYGameFieldShift">Игнорировать игровое смещение по оси Y</param>
        /// <returns>Позиция игрового поля</returns>
        public static Vector2 GameFieldCenter(bool ignoreXGameFieldShift, bool ignoreYGameFieldShift)
        {
            if (Gameplay.CurrentGameState == Gameplay.GameState.Game)
            {
                // In portrait play the field is shifted up by half the spare height, e.g. (2160 -
                // 1080) / 2 = 540.
                if (Height() > Width()) return new Vector2(0, ignoreYGameFieldShift ? 0f : 0.5f * (Height() - Width()));
                return new Vector2(0, 0);
            }
            else if(Gameplay.CurrentGameState == Gameplay.GameState.MainMenu)
            {
                // In the menu the field is offset along the longer axis by a fixed fraction of the
                // shorter side.
                if (Width() < Height()) return new Vector2(0, ignoreYGameFieldShift? 0f : Width() * 0.105f);
                else return new Vector2(ignoreXGameFieldShift ? 0f : Height() * 0.095f, 0);
            }
            return new Vector2(0, 0);
        }



        public static bool AutoRotationOn = false;
        public static void ToggleAutoRotation(bool enableIfNeeded)
        {
            // Auto-rotation is enabled only when requested and, on Android, the system rotation
            // setting is on; otherwise all four orientations are locked off.
            AutoRotationOn = enableIfNeeded ? DeviceAutoRotationIsOn() : false;
            Screen.autorotateToPortrait = AutoRotationOn;
            Screen.autorotateToPortraitUpsideDown = AutoRotationOn;
            Screen.autorotateToLandscapeLeft = AutoRotationOn;
            Screen.autorotateToLandscapeRight = AutoRotationOn;
            // AutoRotation is set even when disabled, so the allowed-orientation flags above
            // decide which rotations can happen.
            Screen.orientation = ScreenOrientation.AutoRotation;
        }

        public static bool DeviceAutoRotationIsOn()
        {
            //NOTE The system rotation setting is read on Android only; elsewhere the OS decides.
            if (Application.platform != RuntimePlatform.Android) return true;
            using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaClass SystemSettings = new AndroidJavaClass("android.provider.Settings$System"))
            using (AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver"))
            {
                // This reads the Android system setting for accelerometer rotation, where 1 means
                // on.
                return SystemSettings.CallStatic<int>("getInt", contentResolver, "accelerometer_rotation") == 1 ? true : false;
            }
        }
    }
}
