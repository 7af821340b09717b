using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Helpers that build and mix colours in RGB space.
    /// </summary>
    public class RgbColor
    {
        public static Color AddTransparencyToColor( Color color, float alpha )
        {
            return new Color( color.r, color.g, color.b, alpha );
        }

        /// <summary>
        /// Channels from 0 to 255.
        /// </summary>
        public static Color FromRgb( int red, int green, int blue )
        {
            return new Color( red / 255f, green / 255f, blue / 255f );
        }

        /// <summary>
        /// Progress 0 gives the first colour, 1 the second, values between mix them.
        /// </summary>
        public static Color ColorProgressToColor( Color fromColor, Color toColor, float progress )
        {
            return fromColor + ( toColor - fromColor ) * progress;
        }

        /// <summary>
        /// Distance between two colours over the four channels.
        /// </summary>
        public static float Difference( Color first, Color second )
        {
            return Mathf.Sqrt( Mathf.Pow( first.r - second.r, 2 ) + Mathf.Pow( first.g - second.g, 2 ) + Mathf.Pow( first.b - second.b, 2 ) + Mathf.Pow( first.a - second.a, 2 ) );
        }
    }
}
