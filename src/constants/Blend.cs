/*
 * Linear interpolation of packed ARGB colors, byte by byte. Every blend ends in blendByte through
 * the float-factor overloads of blendRGB or blendARGB. The byte overloads turn an opacity into a
 * factor, the three-color overloads nest two pair blends, and the array overloads reduce a list in
 * groups of three until at most three remain. The RGB family keeps the first color's alpha, while
 * the ARGB family interpolates alpha too.
 */
using System;

namespace BrataLio.VxLib
{
	public abstract class Blend
	{
		const float BYTE_RP  = 1f / Byte.MaxValue;   // reciprocal byte size
		const float TWOTHIRDS = 2f / 3f;

		private static byte blendByte(byte fromByte, byte toByte, float factor)
		{
			// Factor 0 gives fromByte and 1 gives toByte; the scaled difference is truncated
			// toward zero, so 100 to 200 at 0.25 yields 125.
			return (byte)(fromByte + (int)(factor * ((int)toByte - (int)fromByte)));
		}

		public static byte blend3A(byte a1, byte a2, float a2w, byte a3, float a3w)
		{
			// Same weighting as the weighted blend3RGB, applied to a single alpha byte.
			return blendA(a1, blendA(a2, a3, a3w / (a2w + a3w)), a2w + a3w);
		}

		public static byte blendA(byte fromA, byte toA, float factor)
		{
			if (factor == 0f) return fromA;
			if (factor == 1f) return toA;

			// general blend
			return blendByte(fromA, toA, factor);
		}

		// RGB ------------------------------------------------------------

		public static uint blendRGB(uint fromCol, uint toCol)
		{
			return blendRGB(fromCol, toCol, 0.5f);
		}

		public static uint blendRGBbyAlpha(uint fromCol, uint toCol)
		{
			// getAlpha returns a byte, so this resolves to the opacity overload: an alpha of 255
			// keeps fromCol and an alpha of 0 gives way to toCol.
			return blendRGB(fromCol, toCol, ARGB.getAlpha(fromCol));
		}

		public static uint blend3RGB(uint col1, uint col2, uint col3)
		{
			// The inner half-and-half mix, taken at two thirds, leaves each of the three colors a
			// one-third share.
			return blendRGB(col1, blendRGB(col2, col3), TWOTHIRDS);
		}

		public static uint blend3RGB(uint col1, uint col2, float col2w, uint col3, float col3w)
		{
			// col2 and col3 are first mixed by col3's share of their combined weight, then that
			// mix is taken at the combined weight against col1; weights 0.2 and 0.3 give an inner
			// factor of 0.6 and an outer factor of 0.5.
			return blendRGB(col1, blendRGB(col2, col3, col3w / (col2w + col3w)), col2w + col3w);
		}

		public static uint blendRGB(uint[] cols)
		{
			int n = cols.Length,  i = 0,  j, m = n / 3;
            uint[] cs;

			switch (n)
			{
				case 0: return 0;
				case 1: return cols[0];
				case 2: return blendRGB(cols[0], cols[1]);
				case 3: return blend3RGB(cols[0], cols[1], cols[2]);
				default:
					j = 0;

					// Colors that don't fill a group of three are paired at the front: a remainder
					// of 2 uses one pair and a remainder of 1 uses two. For n = 7, cs gets
					// blend(0,1), blend(2,3) and blend3(4,5,6), and the recursion blends those
					// three. Shares are unequal: for n = 5 the first two colors get a quarter each
					// and the last three a sixth each.
					switch (n % 3)
					{
						case 1:
							cs  = new uint[m + 1];
							cs[0] = blendRGB(cols[0], cols[1]);
							cs[1] = blendRGB(cols[2], cols[3]);
							i = 4;
							j = 2;
							break;

						case 2:
							cs  = new uint[m + 1];
							cs[0] = blendRGB(cols[0], cols[1]);
							i = 2;
							j = 1;
							break;

						default: cs  = new uint[m]; break;
					}

					while (i < n)
					{
						cs[j++] = blend3RGB(cols[i],
							                cols[i + 1],
							                cols[i + 2]);
						i += 3;
					}

					// recursively blend if color array still has more than one element
					return blendRGB(cs);
			}
		}

		public static uint blendRGB(uint fromCol, uint toCol, byte opacity)
		{
			// Opacity 255 maps to a factor near 0 and keeps fromCol; opacity 0 maps to 1 and
			// returns toCol.
			return blendRGB(fromCol, toCol, 1f - opacity * BYTE_RP);
		}

		public static uint blendRGB(uint fromCol, uint toCol, float factor)
		{
			// At factor 1 the whole toCol, alpha included, is returned; otherwise fromCol's alpha
			// is kept.
			if (fromCol == toCol || factor == 0f) return fromCol;
			if (factor == 1f) return toCol;

			// general blend
			return ARGB.fromBytes(ARGB.getAlpha(fromCol),
				blendByte(ARGB.getRed(fromCol), ARGB.getRed(toCol), factor),
				blendByte(ARGB.getGreen(fromCol), ARGB.getGreen(toCol), factor),
				blendByte(ARGB.getBlue(fromCol), ARGB.getBlue(toCol), factor));
		}

		// ARGB ---------------------------------------------------------------

		public static uint blendARGB(uint fromCol, uint toCol)
		{
			return blendARGB(fromCol, toCol, 0.5f);
		}

		public static uint blendARGBbyAlpha(uint fromCol, uint toCol)
		{
			return blendARGB(fromCol, toCol, ARGB.getAlpha(fromCol));
		}

		public static uint blend3ARGB(uint col1, uint col2, uint col3)
		{
			return blendARGB(col1, blendARGB(col2, col3), TWOTHIRDS);
		}

		public static uint blend3ARGB(uint col1, uint col2, float col2w, uint col3, float col3w)
		{
			return blendARGB(col1, blendARGB(col2, col3, col3w / (col2w + col3w)), col2w + col3w);
		}

		public static uint blendARGB(uint[] cols)
		{
			int n = cols.Length, i = 0, j, m = n / 3;
            uint[] cs;

			switch (n)
			{
				case 0: return 0;
				case 1: return cols[0];
				case 2: return blendARGB(cols[0], cols[1]);
				case 3: return blend3ARGB(cols[0], cols[1], cols[2]);
				default:
					j = 0;

					switch (n % 3)
					{
						case 1:
							cs  = new uint[m + 1];
							cs[0] = blendARGB(cols[0], cols[1]);
							cs[1] = blendARGB(cols[2], cols[3]);
							i = 4;
							j = 2;
							break;

						case 2:
							cs  = new uint[m + 1];
							cs[0] = blendARGB(cols[0], cols[1]);
							i = 2;
							j = 1;
							break;

						default: cs  = new uint[m]; break;
					}

					while (i < n)
					{
						cs[j++] = blend3ARGB(cols[i],
							cols[i + 1],
							cols[i + 2]);
						i += 3;
					}

					// recursively blend if color array still has more than one element
					return blendARGB(cs);
			}
		}

		public static uint blendARGB(uint fromCol, uint toCol, byte opacity)
		{
			return blendARGB(fromCol, toCol, 1f - opacity * BYTE_RP);
		}

		public static uint blendARGB(uint fromCol, uint toCol, float factor)
		{
			// Same shortcuts as blendRGB, but the general case also interpolates alpha.
			if (fromCol == toCol || factor == 0f) return fromCol;
			if (factor == 1f) return toCol;

			// general blend
			return ARGB.fromBytes(
				blendByte(ARGB.getAlpha(fromCol), ARGB.getAlpha(toCol), factor),
				blendByte(ARGB.getRed(fromCol), ARGB.getRed(toCol), factor),
				blendByte(ARGB.getGreen(fromCol), ARGB.getGreen(toCol), factor),
				blendByte(ARGB.getBlue(fromCol), ARGB.getBlue(toCol), factor));
		}
	}
}
