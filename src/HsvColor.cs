/*
 * Builds Unity colors from hue, saturation and value, clamping saturation and value into 0..1 and
 * wrapping hue once. AddHsv and ChangeHue convert an RGB color to HSV, adjust it, and rebuild it
 * through FromHsv at alpha 1.
 */
using UnityEngine;


namespace Assets.Scripts
{
	public class HsvColor
	{
		private const float MinSaturation = 0.0f;
		private const float MinValue = 0.0f;
	
		public static Color FromHsv( float hue, float saturation, float value )
		{
			return FromHsv( hue, saturation, value, 1.0f );
		}

		public static Color FromHsv( float hue, float saturation, float value, float alpha )
		{
			// Hue wraps by only one step, so -0.2 becomes 0.8, but -1.5 becomes -0.5 and is passed
			// on as is.
			if( hue < 0 ) hue++;
			else if( hue >= 1.0f ) hue--;

			if( saturation < 0 )
				saturation = MinSaturation;
			else if( saturation > 1.0f )
				saturation = 1.0f;

			if( value < 0 )
				value = MinValue;
			else if( value > 1.0f )
				value = 1.0f;

			return RgbColor.AddTransparencyToColor( Color.HSVToRGB( hue, saturation, value ), alpha );
		}

		public static Color AddHsv( Color color, float addHue = 0.0f, float addSaturation = 0.0f, float addValue = 0.0f )
		{
			float h, s, v;
			UnityEngine.Color.RGBToHSV( color, out h, out s, out v );

			return FromHsv( h + addHue, s + addSaturation, v + addValue );
		}

		public static Color ChangeHue( Color color, float newHue )
		{
			float oldHue, s, v;
			UnityEngine.Color.RGBToHSV( color, out oldHue, out s, out v );

			return FromHsv( newHue, s, v );
		}
	}
}
