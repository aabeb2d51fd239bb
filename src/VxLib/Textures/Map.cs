using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using BrataLio.VxLib.Bitmapping;

namespace BrataLio.VxLib
{
    /// <summary>
    /// A bitmap stored in 24bpp format for easy bitmap manipulation.
    /// </summary>
    public abstract class Map : IMap
    {
        /// <summary>
        /// Map filtering mode.
        /// </summary>
		public enum FilterMode { Nearest = 0, Bilinear = 1 };

		protected QuickMap24 map;
		/// <summary>
		/// width and height hold the last valid pixel index, one less than the bitmap size.
		/// </summary>
		private int width, height;
		/// <summary>
		/// true only between beginRead and endRead; readAt throws at any other time.
		/// </summary>
		private bool isReading;
		private FilterMode filterMode = FilterMode.Bilinear;
		private int tileX = 1, tileY = 1;

		/// <summary>
		/// Map with texture, copies the Bitmap.
		/// </summary>
		/// <param name="m">Map</param>
		public Map(Map m) : this(m.map.InnerBitmap)
		{
			// Built from the other map's bitmap first, then given the same filter mode and tiling.
			filterMode = m.filterMode;
			tileX = m.tileX;
			tileY = m.tileY;
		}

        /// <summary>
        /// Map Constructor, converts the source to 24bpp format.
        /// </summary>
        /// <param name="source">Source bitmap.</param>
        public Map(Bitmap source)
        {
			// source is passed by ref, and the sizes below are read afterwards from whatever
			// source refers to then.
			map = new QuickMap24(ref source);
			// Last index, not size: a 256 pixel wide bitmap gives 255.
			width = source.Width - 1;
			height = source.Height - 1;
        }

        /// <summary>
        /// Get bitmap.
        /// </summary>
        public Bitmap SourceBitmap
        {
            get { return map.InnerBitmap; }
        }

        /// <summary>
        /// Get and set filter mode.
        /// </summary>
        public FilterMode Filtering
        {
            get{ return filterMode; }
            set{ filterMode = value; }
        }

        /// <summary>
        /// Get or set horizontal tiling.
        /// </summary>
        public int TilingX
        {
            get { return tileX; }
            // A positive value is kept as given; the bounds keep tiling at 1 or more.
            set { tileX = Utils.clampi(value, 1, Math.Abs(value)); }
        }

        /// <summary>
        /// Get or set vertical tiling.
        /// </summary>
		public int TilingY
		{
			get { return tileY; }
			set { tileY = Utils.clampi(value, 1, Math.Abs(value)); }
		}

        /// <summary>
        /// Return the thumbnail of the map.
        /// </summary>
        /// <param name="size">thumbnail size</param>
        public Image getThumb(Size size)
        {
            // The callback and IntPtr.Zero only satisfy the GetThumbnailImage signature.
            return SourceBitmap.GetThumbnailImage(size.Width, size.Height, () => { return true;}, System.IntPtr.Zero);
        }

        /// <summary>
        /// Shortcut for map.LockBits.
        /// </summary>
		public void beginRead()
		{
            // Every readAt must come after this call and before endRead.
            map.lockBits();
			isReading = true;
		}

        /// <summary>
        /// Shortcut for map.UnlockBits.
        /// </summary>
		public void endRead()
		{
            map.unlockBits();
            isReading = false;
		}

        /// <summary>
        /// Scratch fields shared by every read, so one Map must not be read from two threads at
        /// once.
        /// </summary>
        private float tu, tv;
        private uint c, c1, c2;


        /// <summary>
        /// Read colour at tx, ty (with UV)
        /// </summary>
        /// <param name="tx">texture x</param>
        /// <param name="ty">texture y</param>
        /// <returns>colour</returns>
        protected uint readAt(float tx, float ty)
        {
            if (!isReading)
                throw new Exception("Cannot read from closed map");

            // Scales the 0..1 coordinate by tiling and wraps it into 0..width. For example, tx =
            // 0.75, tileX = 2 and width = 255 give 382.5 % 255 = 127.5. v is flipped, so ty = 0
            // reads the bottom row.
            tu = (tx * tileX * width) % width;
            tv = ((1f - ty) * tileY * height) % height;

            switch (Filtering)
            {
                case FilterMode.Nearest:
                    return readNearest(tu, tv);
                case FilterMode.Bilinear:
                    return readBilinear(tu, tv);
            }

            // Reached only for a FilterMode value outside the enum.
            return 0;
        }

        /// <summary>
        /// Read nearest texel at tx, ty
        /// </summary>
        /// <param name="tx">texture x</param>
        /// <param name="ty">texture y</param>
        /// <returns>colour</returns>
        private uint readNearest(float tx, float ty)
        {
            // The cast truncates toward zero to pick the texel.
            return map.getPixelU((int)tx, (int)ty);
        }

        private int tix, tiy, ctx, cty;
		private float fx, fy;
		/// <summary>
		/// Read bilinearly at tx, ty.
		/// </summary>
        private uint readBilinear(float tx, float ty)
        {
			// Texel centres are taken at +.5. The code picks the neighbour on the side the sample
			// falls on and weights it by the distance from the centre. For tx = 10.2, it uses
			// columns 10 and 9, and fx becomes .3.
			tix = (int)tx; tiy = (int)ty;

			fx = tx - tix; fy = ty - tiy;
			if (fx < .5f)
			{
				// Neighbours are clamped to 0..width, so at the edges the border texel repeats
				// instead of wrapping.
				ctx = Utils.clampi(tix - 1, 0, width);
				fx = .5f - fx;
			}
			else
			{
				ctx = Utils.clampi(tix + 1, 0, width);
				fx -= .5f;
			}
			if (fy < .5f)
			{
				cty = Utils.clampi(tiy - 1, 0, height);
				fy = .5f - fy;
			}
			else
			{
				cty = Utils.clampi(tiy + 1, 0, height);
				fy -= .5f;
			}

			// Blends along x on both rows, then blends between the two rows along y.
			c1 = Blend.blendRGB(map.getPixelU(tix, tiy), map.getPixelU(ctx, tiy), fx);
			c2 = Blend.blendRGB(map.getPixelU(tix, cty), map.getPixelU(ctx, cty), fx);

			c = Blend.blendRGB(c1, c2, fy);

			return c;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Only explicit disposal releases map; the finalizer path leaves it alone.
			if (disposing)
				map.Dispose();
		}

        ~Map(){
            Dispose(false);
        }
    }
}
