/*
 * Converts hue, saturation and value in the range 0 to 1 into an opaque Unity color. Hue is
 * clamped, black and gray are returned early, and any other hue picks one of six sextants.
 */
using UnityEngine;
using Galroza.Utils;

namespace Galroza.Utils
{
	public class ColorUtils
	{
		// http://stackoverflow.com/a/7456472/2241070
		public static Color HsvToRgb(float H, float S, float V)
		{
			H = Mathf.Clamp01(H);

			if (V <= 0)
			{
				return Color.black;
			}
			else if (S <= 0)
			{
				return new Color(Mathf.Clamp01(V), Mathf.Clamp01(V), Mathf.Clamp01(V), 1f);
			}

			float R; float G; float B;

			// Example: H 0.5, S 1, V 1 gives hh 3, i 3 and f 0, so p is 0 and q is 1, yielding R
			// 0, G 1, B 1; H of 1 gives i 6, which is handled like 0.
			float hh = H * 6;
			int i = (int)Mathf.Floor(hh);
			float f = hh - i;

			float p = V * (1f - S);
			float q = V * (1f - S * f);
			float t = V * (1f - (S * (1f - f)));

			switch (i)
			{
				case 0: R = V; G = t; B = p; break;
				case 1: R = q; G = V; B = p; break;
				case 2: R = p; G = V; B = t; break;
				case 3: R = p; G = q; B = V; break;
				case 4: R = t; G = p; B = V; break;
				case 5: R = V; G = p; B = q; break;
				case 6: R = V; G = t; B = p; break;
				case -1: R = V; G = p; B = q; break;
				default: R = V; G = V; B = V; break;
			}

			return new Color(Mathf.Clamp01(R), Mathf.Clamp01(G), Mathf.Clamp01(B), 1f);
		}

	}
}
