using System.Drawing;

namespace BrataLio.VxLib
{
	/// <summary>
	/// This class provides static methods that help handle ARGB color values.
	/// </summary>
	public abstract class ARGB
	{
		// bit masks for singling out 1 byte
		const uint ALPHAMASK = 0xFF000000;
		const uint REDMASK   = 0x00FF0000;
		const uint GREENMASK = 0x0000FF00;
		const uint BLUEMASK  = 0x000000FF;

		// byte positions
		const int ALPHASHIFT = 24;
		const int REDSHIFT   = 16;
		const int GREENSHIFT = 8;
		const int BLUESHIFT  = 0;

		/// <summary>
		/// Returns the red byte of a ARGB color.
		/// </summary>
		/// <param name="col">ARGB color</param>
		/// <returns>Value of the red byte [0-255]</returns>
		public static byte getRed(uint col)
		{
			return (byte)((col & REDMASK) >> REDSHIFT);
		}

		/// <summary>
		/// Returns the green byte of a ARGB color.
		/// </summary>
		/// <param name="col">ARGB color</param>
		/// <returns>Value of the green byte [0-255]</returns>
		public static byte getGreen(uint col)
		{
			return (byte)((col & GREENMASK) >> GREENSHIFT);
		}

		/// <summary>
		/// Returns the blue byte of a ARGB color.
		/// </summary>
		/// <param name="col">ARGB color</param>
		/// <returns>Value of the blue byte [0-255]</returns>
		public static byte getBlue(uint col)
		{
			return (byte)((col & BLUEMASK));
		}

		/// <summary>
		/// Returns the alpha byte of a ARGB color.
		/// </summary>
		/// <param name="col">ARGB color</param>
		/// <returns>Value of the alpha byte</returns>
		public static byte getAlpha(uint col)
		{
			return (byte)((col & ALPHAMASK) >> ALPHASHIFT);
		}

		/// <summary>
		/// Returns the given ARGB color with a risen or dropped alpha value
		/// </summary>
		/// <param name="col">ARGB color</param>
		/// <param name="factor">Value of the new alpha as a percentage</param>
		/// <returns>ARGB color with the same RGB values but different alpha value</returns>
		public static uint setAlpha(uint col, float factor)
		{
			// factor is expected in 0 to 1. The cast truncates, so 0.5 gives 127, not 128.
			return setAlpha(col, (byte)(factor * 255f));
		}

		/// <summary>
		/// Returns the given ARGB color with a risen or dropped alpha value
		/// </summary>
		/// <param name="col">ARGB color</param>
		/// <param name="opacity">Value of the new alpha</param>
		/// <returns>ARGB color with the same RGB values but different alpha value</returns>
		public static uint setAlpha(uint col, byte opacity)
		{
			// The old alpha bits are cleared before the new byte is ORed in, so none of them
			// survive.
			return (((uint)opacity) << ALPHASHIFT) | (col & ~ALPHAMASK);
		}

        public static bool isOpaque(uint col)
        {
            // Only alpha 255 counts as opaque, and IsTransparent accepts only alpha 0. Values in
            // between are neither.
            return getAlpha(col) == byte.MaxValue;
        }

        public static bool IsTransparent(uint col)
		{
			return getAlpha(col) == byte.MinValue;
		}

		/// <summary>
		/// Creates a new ARGB color by copying RGB values from two ARGB color
		/// </summary>
		/// <param name="col">Original color</param>
		/// <param name="source">Color to copy RGB values from</param>
		/// <returns>a new ARGB color</returns>
		public static uint copyRGBFrom(uint col, uint source)
		{
			// The arguments are swapped on purpose, so the result has source's RGB and col's
			// alpha.
			return copyAlphaFrom(source, col);
		}

		/// <summary>
		/// Creates a new ARGB color by copying their alpha values from two ARGB color
		/// </summary>
		/// <param name="col">Original color</param>
		/// <param name="source">Color to copy Alpha values from</param>
		/// <returns>a new ARGB color</returns>
		public static uint copyAlphaFrom(uint col, uint source)
		{
			return setAlpha(col, getAlpha(source));
		}

		/// <summary>
		/// Creates a ARGB color from four bytes.
		/// </summary>
		/// <param name="alpha">Number between 0 and 255</param>
		/// <param name="red">Number between 0 and 255</param>
		/// <param name="green">Number between 0 and 255</param>
		/// <param name="blue">Number between 0 and 255</param>
		/// <returns>color combined from four bytes.</returns>
		public static uint fromBytes(byte alpha, byte red, byte green, byte blue)
		{
			uint a = ((uint)alpha) << ALPHASHIFT;
			uint r = ((uint)red)   << REDSHIFT;
			uint g = ((uint)green) << GREENSHIFT;
			uint b = ((uint)blue);

			// Each part lies in its own byte, so the additions never carry and act as a bitwise
			// OR.
			return a + r + g + b;
		}

		/// <summary>
		/// Creates a ARGB color from a .NET color.
		/// </summary>
		/// <param name="col">a .NET color</param>
		/// <returns>color combined from four bytes.</returns>
		public static uint fromColor(System.Drawing.Color col)
		{
			return fromBytes(col.A, col.R, col.G, col.B);
		}

		/// <summary>
		/// Gets a .NET color from an ARGB color.
		/// </summary>
		/// <param name="col">an ARGB color</param>
		/// <returns>.NET color.</returns>
		public static System.Drawing.Color toColor(uint col)
		{
			// The masks keep only the bits below the alpha byte, so a sign bit from (int)col never
			// reaches r, g or b.
			int r = (((int)col) & (int)REDMASK)   >> REDSHIFT;
			int g = (((int)col) & (int)GREENMASK) >> GREENSHIFT;
			int b = (((int)col) & (int)BLUEMASK);

			return System.Drawing.Color.FromArgb(getAlpha(col), r, g, b);
		}

		/// <summary>
		/// Inverts ARGB color.
		/// </summary>
		/// <param name="col">ARGB color</param>
		/// <returns>inverted color</returns>
		public static uint invert(uint col)
		{
			uint alpha = col & ALPHAMASK;
			// BLUEMASK serves here as 255, so each channel becomes 255 minus itself and alpha
			// stays as it was. For example, 0xFF102030 becomes 0xFFEFDFCF.
			uint red   = BLUEMASK - getRed(col);
			uint green = BLUEMASK - getGreen(col);
			uint blue  = BLUEMASK - getBlue(col);

			return alpha + (red << REDSHIFT) + (green << GREENSHIFT) + blue;
		}

		/// <summary>
		/// Creates a string of an ARGB color.
		/// </summary>
		/// <param name="col">color as a number</param>
		/// <returns>string representing ARGB numbers separated by commas.</returns>
		public static string ToString(uint col)
		{
			// Alpha comes first, in decimal. For example, 0xFF102030 gives "255,16,32,48".
			return string.Format("{0},{1},{2},{3}", getAlpha(col), getRed(col), getGreen(col), getBlue(col));
		}
	}
}
