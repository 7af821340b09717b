using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Игровая полоска
    /// </summary>
    public class GameStrip
    {
        /// <summary>
        /// Количество частей игровой полоски
        /// </summary>
        private const int StripPartsNumber = 10;

        /// <summary>
        /// Когда полоска начинает игру
        /// </summary>
        public const float StripStartLength = 1.9f;

        /// <summary>
        /// Когда полоска начинает игру (обучение)
        /// </summary>
        public const float TutorialStripStartLength = 2f;

        /// <summary>
        /// В какой фаза надо начать перезапуск полоски
        /// </summary>
        public const float StripRefreshLength = 9.9f;

        /// <summary>
        /// Полная длина игровой полоски
        /// </summary>
        public const float StripLength = 1f;

        /// <summary>
        /// Длина игровой полоски, выраженная в пикселях. Она отличается от реальной.
        /// </summary>
        private const float StripPixelPartLength = 35;

        /// <summary>
        /// На сколько сместить просчёт координат бенго твистов по полоске
        /// </summary>
        public const float CharactersStripCoordinatesShift = -20;

        /// <summary>
        /// Добавочный размер бенго твистов в координатах полоски
        /// </summary>
        public const float CharactersStripCoordinatesAddSize = 10;

        /// <summary>
        /// Координаты бенго персонажей на полоске игровой
        /// </summary>
        public static readonly float[] CharactersStripCoordinates = new [] { 0.036046512f, 0.04883721f, 0.15348837f, 0.1755814f, 0.28023255f, 0.30116278f, 0.40465117f, 0.41744187f, 0.5360465f, 0.5488372f, 0.6523256f, 0.6732558f, 0.77790695f, 0.8f, 0.90465117f, 0.91744184f };

        /// <summary>
        /// Размах сигнала, когда полоска на максимуме использования
        /// </summary>
        public const float StripCoefficientMaxPixels = 860.0f;

        /// <summary>
        /// Координаты игровой полоски
        /// </summary>
        /// <param name="stripPosition">Позиция сейчас</param>
        public static Vector2 StripPositionToGameFieldPoint(float stripPosition)
        {
            float x = 0, y = 0;
            // Only the fractional part counts, so a position of 2.25 maps the same as 0.25. A
            // negative position gives a negative remainder and lands in the first branch.
            float lapPosition = stripPosition % 1;
            // These split one lap into five legs: bottom centre to left, up the left side, across
            // the top, down the right side, then back to bottom centre.
            float[] parts = new[] { 0.1f, 0.4f, 0.6f, 0.9f };

            if (lapPosition < parts[0])
            {
                // On the bottom edge, x runs from 0 to -1 as the position goes from 0 to 0.1.
                x = -lapPosition / parts[0];
                y = -1.5f;
            }
            else if (lapPosition >= parts[3])
            {
                x = 1 - (lapPosition - parts[3]) / (1 - parts[3]);
                y = -1.5f;
            }
            else if (lapPosition >= parts[0] && lapPosition < parts[1])
            {
                x = -1f;
                // On the left side, y runs from -1.5 to 1.5, e.g. 0.25 gives 0.
                y = 1.5f * ((lapPosition - parts[0]) / (parts[1] - parts[0]) * 2 - 1);
            }
            else if (lapPosition >= parts[1] && lapPosition < parts[2])
            {
                x = 1f * ((lapPosition - parts[1]) / (parts[2] - parts[1]) * 2 - 1);
                y = 1.5f;
            }
            else if (lapPosition >= parts[2] && lapPosition < parts[3])
            {
                x = 1;
                // On the right side, y runs back from 1.5 to -1.5, so the path is a closed loop.
                y = 1.5f * (((1 - (lapPosition - parts[2]) / (parts[3] - parts[2])) * 2) - 1);
            }

            // This scales the 2 by 3 rectangle to 0.35 by 0.525 field units.
            x *= 0.175f;
            y *= 0.175f;

            return new Vector3(x, y);
        }
    }
}
