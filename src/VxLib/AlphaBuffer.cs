using System;

namespace BrataLio.VxLib
{
	/**
	 * Double linked list of AlphaBufferEntry
	 * begins with an entry for the background color
	 */
	class AlphaBuffer
	{
		/// <summary>
		/// Entries are kept in falling depth order, starting with the background entry at zFar.
		/// </summary>
		AlphaBufferEntry first;
		uint bgCol;
		int zFar;

		public AlphaBuffer(uint bgCol, int zFar)
		{
			this.first = new AlphaBufferEntry(bgCol, zFar);
			this.bgCol = bgCol;
			this.zFar  = zFar;
		}

		/** 
		 * insert new item depending on its depth (z value)
		 */
		public void push(uint col, int depth)
		{
			AlphaBufferEntry item = new AlphaBufferEntry(col, depth);

			// put in front if deeper than the first node, else sort in
			if (depth > first.depth)
			{
				// An opaque entry placed in front gets no successor, so every shallower entry is
				// dropped.
				if (!ARGB.isOpaque(col)) item.next = first;
				first = item;
			}
			else pushSort(first, item);
		}

		void pushSort(AlphaBufferEntry cur, AlphaBufferEntry item)
		{
			// At the tail the item is appended only after a translucent entry; after an opaque one
			// it is discarded.
			if (cur.next != null)
			{
				if (cur.next.depth < item.depth)
				{
					// Same rule when sorting in: an opaque item ends the list.
					if (!ARGB.isOpaque(item.col)) item.next = cur.next;
					cur.next = item;
				}
				else pushSort(cur.next, item);
			}
			else if (!ARGB.isOpaque(cur.col)) cur.next = item;
		}

		/**
		 * blend all alpha colors against each other
		 */
		public uint popBlend(bool fog)
		{
			if (!fog) return first.getBlend();

			// add fog depending on their z value

			return first.getBlend(zFar, bgCol);
		}
	}

	/**
	 * Node of the alpha buffer
	 * has the alpha color and its depth (z value)
	 */
	class AlphaBufferEntry
	{
		public AlphaBufferEntry next;
		public uint col;
		public int depth;

		public AlphaBufferEntry(uint col, int depth)
		{
			this.col   = col;
			this.depth = depth;
		}

		/**
		 * blends colors without fog
		 */
		public uint getBlend()
		{
			return next != null ? Blend.blendRGBbyAlpha(col, next.getBlend()) : col;
		}

		/**
		 * blends the colors with air fog calculated from their depth and the far clipping plane
		 * uses the background color for fog
		 */
		public uint getBlend(int zFar, uint bgCol)
		{
			// Fog weight is (depth / zFar)^4: depth zFar gives 1, half of zFar gives 0.0625.
			uint col = Blend.blendRGB(this.col, bgCol, Mathf.Pow((float)depth / zFar, 4));
			return next != null ? Blend.blendRGBbyAlpha(col, next.getBlend(zFar, bgCol)) : col;
		}
	}
}
