using System;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Игровое время
    /// </summary>
    public class GameTime
    {
        /// <summary>
        /// Время для функций, зависимых от времени
        /// </summary>
        public static float TimeForTimeDependantFunctions;

        /// <summary>
        /// Обычная скорость игры при старте
        /// </summary>
        public const float GameDefaultSpeedStart = 60;

        /// <summary>
        /// Стандартная скорость изменения скорости игры
        /// </summary>
        public const float StandardGameSpeedChangingSpeed = 40;

        /// <summary>
        /// Изменение скорости по умолчанию
        /// </summary>
        public static float ChangingGameSpeed = StandardGameSpeedChangingSpeed;

        /// <summary>
        /// Игровая скорость на уровне
        /// </summary>
        public static float LevelGameSpeed = GameDefaultSpeedStart;

        /// <summary>
        /// Обычная скорость игры
        /// </summary>
        public static float NormalGameSpeed = GameDefaultSpeedStart;

        private static float _currentGameSpeed;
        /// <summary>
        /// Изменяющаяся скорость игры
        /// </summary>
        public static float CurrentGameSpeed {
            get
            {
                // While paused the getter reports zero, but the stored speed is kept and returns
                // once the pause ends.
                return Gameplay.GamePaused? 0: _currentGameSpeed;
            }
            set {
                _currentGameSpeed = value;
            }
        }

        /// <summary>
        /// Минимальная скорость игры
        /// </summary>
        public const float GameSpeedMin = 0;

        /// <summary>
        /// Максимальная скорость игры
        /// </summary>
        private const float GameSpeedMax = 1500;

        /// <summary>
        /// Сменить скорость уровня
        /// </summary>
        /// <param name="speed">Новая скорость</param>
        /// <param name="changeSpeed">Стандартное скорость изменения</param>
        public static void SetLevelTimeSpeed(float speed, float changeSpeed = StandardGameSpeedChangingSpeed)
        {
            LevelGameSpeed = speed;
            // The current speed starts at zero, so the level accelerates from a stop toward its
            // speed at the change rate.
            SetTimeSpeed(LevelGameSpeed, 0, changeSpeed);
        }
        /// <summary>
        /// Сменить скорости
        /// </summary>
        /// <param name="normalSpeed">Обычная скорость игры</param>
        /// <param name="currentSpeed">Изменяющаяся скорость игры</param>
        /// <param name="changeSpeed">Стандартное скорость изменения</param>
        public static void SetTimeSpeed(float normalSpeed, float currentSpeed, float changeSpeed = StandardGameSpeedChangingSpeed)
        {
            ChangingGameSpeed = changeSpeed;

            NormalGameSpeed = normalSpeed;
            if (NormalGameSpeed < GameSpeedMin) NormalGameSpeed = GameSpeedMin;
            else if (NormalGameSpeed > GameSpeedMax) NormalGameSpeed = GameSpeedMax;

            CurrentGameSpeed = currentSpeed;
            // The clamp reads through the getter, which is zero while paused, so this clamp
            // behaves differently while the game is paused.
            if (CurrentGameSpeed < GameSpeedMin) CurrentGameSpeed = GameSpeedMin;
            else if (CurrentGameSpeed > GameSpeedMax) CurrentGameSpeed = GameSpeedMax;
        }
        /// <summary>
        /// Сменить обычную скорость игры
        /// </summary>
        /// <param name="changeGameSpeed">Величина смены</param>
        public static void ChangeNormalGameSpeed(float changeGameSpeed)
        {
            //замедлиться или ускориться на время действия модификации
            NormalGameSpeed += changeGameSpeed;
            // Reaching either limit is clamped and logged, including an exact hit on zero.
            if (NormalGameSpeed >= GameSpeedMax)
            {
                NormalGameSpeed = GameSpeedMax;
                DebugGame.Log("Max game speed achieved!");
            }
            else if (NormalGameSpeed <= GameSpeedMin)
            {
                NormalGameSpeed = GameSpeedMin;
                DebugGame.Log("Min game speed achieved!");
            }
        }

        /// <summary>
        /// Изменить текущую скорость игры по отношению к обычной скорости
        /// </summary>
        public static void ChangingCurrentGameSpeed()
        {
            //если скорость не равна необходимой
            if (Math.Abs(CurrentGameSpeed - NormalGameSpeed) > 0.001f)
            {
                //разница текущей и необходимой скорости
                var difference = NormalGameSpeed - CurrentGameSpeed;

                //величина изменения скорости
                var changeSpeed = Mathf.Sign(difference) * ChangingGameSpeed * Time.deltaTime;

                //меняем скорость
                if (Mathf.Abs(changeSpeed) >= Mathf.Abs(difference)) CurrentGameSpeed = NormalGameSpeed;
                else CurrentGameSpeed += changeSpeed;
            }
        }    

        /// <summary>
        /// Обновить время зависимое от времени
        /// </summary>
        public static void TimeUpdate()
        {
            TimeForTimeDependantFunctions += Time.deltaTime;
        }

        /// <summary>
        /// Сбросить время для функций, зависимых от времени
        /// </summary>
        public static void RefreshTime()
        {
            TimeForTimeDependantFunctions = 0;
        }
    }
}
