using System;
using BrataLio.VxLib.Bitmapping;

namespace BrataLio.VxLib
{
	/**
	 * Depth buffer of the screen: one AlphaBuffer per pixel,
	 * depth is the view space z value (negative, nearer is larger)
	 */
	public class ZBuffer
	{
		/// <summary>
		/// Slots are filled lazily; a null slot means nothing was pushed there, and it reads as
		/// bgCol.
		/// </summary>
		AlphaBuffer[] buffers;
		int width, height;
		uint bgCol;
		int zFar;

		public ZBuffer(int width, int height, uint bgCol, int zFar)
		{
			this.buffers = new AlphaBuffer[width * height];
			this.width  = width;
			this.height = height;
			this.bgCol  = bgCol;
			this.zFar   = zFar;
		}

		/**
		 * push a pixel at its screen position, pixels outside the screen are ignored
		 */
		public void push(Pointf4d p, uint col)
		{
			// The casts truncate toward zero, so coordinates between -1 and 0 land on row or
			// column 0 instead of being dropped.
			push((int)p.x, (int)p.y, (int)p.z, col);
		}

		public void push(int x, int y, int z, uint col)
		{
			if (x < 0 || y < 0 || x >= width || y >= height) return;

			int i = y * width + x;
			if (buffers[i] == null) buffers[i] = new AlphaBuffer(bgCol, zFar);
			buffers[i].push(col, z);
		}

		/**
		 * write the blended pixels into the locked map, y pointing up
		 */
		public void popBlend(QuickMap24 quickMap, bool fog)
		{
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					AlphaBuffer buffer = buffers[y * width + x];
					// Row y is written to height - 1 - y, which flips the y-up buffer into the
					// map.
					quickMap.setPixelU(x, height - 1 - y, buffer == null ? bgCol : buffer.popBlend(fog));
				}
		}
	}
}
