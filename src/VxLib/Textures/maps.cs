using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;

namespace BrataLio.VxLib
{    
    /// <summary>
    /// Diffuse texture mapping.
    /// </summary>
    public class DiffuseMap : Map, ICloneable
    {
        /// <summary>
        /// Clone Constructor
        /// </summary>
        /// <param name="tm">Diffuse Texture</param>
        protected DiffuseMap(DiffuseMap tm) : base(tm) { }

        /// <summary>
        /// DiffuseMap constructor, uses source to map from
        /// </summary>
        /// <param name="source">source to map from</param>
        public DiffuseMap(Bitmap source) : base(source) { }
        
        /// <summary>
        /// Read the color at tu, tv.
        /// </summary>
        /// <param name="texel">tu,tv</param>
        /// <returns>colour at pixelXPos and pixelYPos</returns>
        public uint read(Pointf2d texel)
        {
            // texel.x and texel.y are u and v in 0..1 per tile; v = 0 reads the bottom row.
            return read(texel.x, texel.y);
        }

        /// <summary>
        /// Read the color at tx, ty.
        /// </summary>
        /// <param name="tx">tu</param>
        /// <param name="ty">tv</param>
        /// <returns>colour at pixelXPos and pixelYPos</returns>
        public uint read(float tx, float ty)
        {
            // Must be called between beginRead and endRead, or readAt throws.
            return readAt(tx, ty);
        }

        /// <summary>
        /// Cloner
        /// </summary>
        /// <returns>DiffuseMap</returns>
        public object Clone()
        {
            // Filter mode and tiling are carried over through the Map copy constructor.
            return new DiffuseMap(this);
        }
    }

    /// <summary>
    /// Texture map for specular shades and bump reflection
    /// </summary>
    public class AlphaMap : Map, ICloneable
    {
        /// <summary>
        /// Clone Constructor
        /// </summary>
        /// <param name="am">Alpha Texture</param>
        protected AlphaMap(AlphaMap am) : base(am) { }

        /// <summary>
        /// AlphaMap constructor, uses source to map from
        /// </summary>
        /// <param name="source">source to map from</param>
        public AlphaMap(Bitmap source) : base(source) { }

        /// <summary>
        /// Read the alpha at tu, tv
        /// </summary>
        /// <param name="texel">tu,tv</param>
        /// <returns>byte</returns>
        public byte read(Pointf2d texel)
        {
            return read(texel.x, texel.y);
        }

        /// <summary>
        /// Read the color at tx, ty.
        /// </summary>
        /// <param name="tx">tu</param>
        /// <param name="ty">tv</param>
        /// <returns>byte</returns>
        public byte read(float tx, float ty)
        {
            // Only the blue channel is read; red and green are ignored.
            return ARGB.getBlue(readAt(tx, ty));
        }

        /// <summary>
        /// Cloner
        /// </summary>
        /// <returns>AlphaMap</returns>
        public object Clone()
        {
            return new AlphaMap(this);
        }
    }

    /// <summary>
    /// [Diffuse] Texture map for bump reflection
    /// </summary>
    public class BumpMap : Map, ICloneable
    {
        /// <summary>
        /// Factor mapping a byte to the range 0..2
        /// </summary>
        private const float DBL_BYTE_RP = 1.0f / 127.5f;
       
        /// <summary>
        /// Clone Constructor
        /// </summary>
        /// <param name="bm">Bump Texture</param>
        protected BumpMap(BumpMap bm) : base(bm) { }

        /// <summary>
        /// BumpMap constructor, uses source to map from
        /// </summary>
        /// <param name="source">source to map from</param>
        public BumpMap(Bitmap source) : base(source) { }
        
        /// <summary>
        /// Read the offsetvector at tu, tv.
        /// </summary>
        /// <param name="texel">tu,tv</param>
        /// <returns>[ R > V -> X , G > V -> Y , B > V -> Z ]</returns>

        public Vectorf4d read(Pointf2d texel)
        {
            return read(texel.x, texel.y);
        }

        /// <summary>
        /// Scratch field shared by reads, so one BumpMap must not be read from two threads at once.
        /// </summary>
        private uint col;

        /// <summary>
        /// Read the color at tx, ty.
        /// </summary>
        /// <param name="tx">tu</param>
        /// <param name="ty">tv</param>
        /// <returns>offset vector :: [ R > V -> X , G > V -> Y , B > V -> Z ]</returns>
        public Vectorf4d read(float tx, float ty)
        {
            col = readAt(tx, ty);
            // Maps each channel from 0..255 to -1..1. 0 gives -1 and 255 gives 1. 128 gives about
            // 0.004, so no byte value maps to exactly 0.
            return new Vectorf4d(ARGB.getRed(col) * DBL_BYTE_RP - 1f, 
                                 ARGB.getGreen(col) * DBL_BYTE_RP - 1f, 
                                 ARGB.getBlue(col) * DBL_BYTE_RP - 1f);
        }

        /// <summary>
        /// Cloner
        /// </summary>
        /// <returns>BumpMap</returns>
        public object Clone()
        {
            return new BumpMap(this);
        }
    }

    
    /// <summary>
    /// Texturemap for cube mapping.
    /// </summary>
    
    public class CubeMap : IMap, ICloneable
    {
        /// <summary>
        /// Sides
        /// </summary>
        private const int RIGHT = 0;
        /// <summary>
        /// Together with RIGHT = 0, these fix the order of the bitmaps array: right, left, up,
        /// down, near, far.
        /// </summary>
        private const int LEFT = 1;
        private const int UP = 2;
        private const int DOWN = 3;
        private const int NEAR = 4;
        private const int FAR = 5;

        /// <summary>
        /// Axes
        /// </summary>
        private const int X = 0;
        /// <summary>
        /// First index of sign: which axis is the major one.
        /// </summary>
        private const int Y = 1;
        private const int Z = 2;

        /// <summary>
        /// Axis Value
        /// </summary>
        private const int POS = 0;
        /// <summary>
        /// Second index of sign: POS for the positive face of that axis, NEG for the negative face.
        /// </summary>
        private const int NEG = 1;

		/// <summary>
		/// Coord Axes (2D)
		/// </summary>
		private const int U = 0;
        /// <summary>
        /// Third index of sign: the u or v coordinate of the face texture. For example, sign[X,
        /// POS, U] is -1, so on the right face u runs opposite to z.
        /// </summary>
        private const int V = 1;

        /// <summary>
        /// Signs of the texture coordinates per axis, axis value and coord axis
        /// </summary>
        private int[,,] sign = new int[3, 2, 2]{
            {{-1, 1},{ 1, 1}}, 
            {{ 1,-1},{ 1, 1}}, 
            {{ 1, 1},{-1, 1}}};

        /// <summary>
        /// CubeMap of diffuse texture maps
        /// </summary>
        private DiffuseMap[] maps;
        /// <summary>
        /// Preview built once from the six faces by createThumb.
        /// </summary>
        private Bitmap thumb;

        /// <summary>
        /// Clone Constructor
        /// </summary>
        /// <param name="cm">CubeMap</param>
        protected CubeMap(CubeMap cm)
        {
            // Each face is cloned into a new DiffuseMap with its own settings, and the thumbnail
            // is cloned as well.
            maps = new DiffuseMap[6];
            for (int m=0;m<6;m++)        
                maps[m] = (DiffuseMap)cm.maps[m].Clone();
            
            thumb = (Bitmap)cm.thumb.Clone();
        }

		/// <summary>
        /// Bitmap array must be size 6.
        /// </summary>
        /// <param name="bitmaps">six unique bitmaps</param>
        public CubeMap(Bitmap[] bitmaps)
        {
            // Exactly six faces, indexed RIGHT to FAR.
            if (bitmaps.Length != 6)
                throw new Exception("CubeMap expected 6 bitmaps.");
            
                
            if (!Array.TrueForAll(bitmaps, b =>
            {
                // Nulls are rejected before the uniqueness test runs.
                return b != null;
            }))
                throw new Exception("Non-instanciated bitmap(s) passed to CubeMap.");

            if (!Array.TrueForAll(bitmaps, b =>
            {
                // A bitmap counts as unique when its first and last index agree, so the same
                // instance given twice fails.
                return Array.IndexOf(bitmaps, b) == Array.LastIndexOf(bitmaps, b);
            }))
                throw new Exception("CubeMap require 6 unique bitmaps.");

            maps = new DiffuseMap[6];

            for (int i = 0; i < 6; i++)
								maps[i] = new DiffuseMap(bitmaps[i]);

            // Runs after maps is filled, because it draws from every face.
            createThumb();

		}

		/// <summary>
		/// get and set filtering
		/// </summary>
		public Map.FilterMode Filtering
		{
			// The setters always change all faces together, so face 0 stands for all six.
			get { return maps[0].Filtering; }
			set { Array.ForEach(maps, tm => tm.Filtering = value);}
		}

		/// <summary>
		/// get and set horizontal tiling
		/// </summary>
		public int TilingX
		{
			get { return maps[0].TilingX; }
			set { Array.ForEach(maps, tm => tm.TilingX = Utils.clampi(value, 1, Math.Abs(value))); }
		}

		/// <summary>
		/// get and set vertical tiling
		/// </summary>
		public int TilingY
		{
			get { return maps[0].TilingY; }
			set { Array.ForEach(maps, tm => tm.TilingY = Utils.clampi(value, 1, Math.Abs(value))); }
		}

        /// <summary>
        /// Make a thumbnail
        /// </summary>
        private void createThumb()
        {
            // 100 by 75 is a 4 by 3 grid of 25 pixel cells laid out as a cross. Up is on top;
            // left, near, right and far run across the middle; down is at the bottom.
            thumb = new Bitmap(100,75,PixelFormat.Format24bppRgb);
            Graphics g = Graphics.FromImage(thumb);
            g.DrawImage(maps[0].SourceBitmap, new Rectangle(50, 25, 25, 25), new Rectangle(0, 0, maps[0].SourceBitmap.Width - 1, maps[0].SourceBitmap.Height - 1), GraphicsUnit.Pixel);
            g.DrawImage(maps[1].SourceBitmap, new Rectangle(0, 25, 25, 25), new Rectangle(0, 0, maps[1].SourceBitmap.Width - 1, maps[1].SourceBitmap.Height - 1), GraphicsUnit.Pixel);
            g.DrawImage(maps[2].SourceBitmap, new Rectangle(25, 0, 25, 25), new Rectangle(0, 0, maps[2].SourceBitmap.Width - 1, maps[2].SourceBitmap.Height - 1), GraphicsUnit.Pixel);
            g.DrawImage(maps[3].SourceBitmap, new Rectangle(25, 50, 25, 25), new Rectangle(0, 0, maps[3].SourceBitmap.Width - 1, maps[3].SourceBitmap.Height - 1), GraphicsUnit.Pixel);
            g.DrawImage(maps[4].SourceBitmap, new Rectangle(25, 25, 25, 25), new Rectangle(0, 0, maps[4].SourceBitmap.Width - 1, maps[4].SourceBitmap.Height - 1), GraphicsUnit.Pixel);
            g.DrawImage(maps[5].SourceBitmap, new Rectangle(75, 25, 25, 25), new Rectangle(0, 0, maps[5].SourceBitmap.Width - 1, maps[5].SourceBitmap.Height - 1), GraphicsUnit.Pixel);
            g.Dispose();
        }

        /// <summary>
        /// Get the thumb representation of this CubeMap
        /// </summary>
        /// <param name="size">size</param>
        /// <returns>thumbnail</returns>
        public Image getThumb(Size size)
        {
            return thumb.GetThumbnailImage(size.Width, size.Height, () => { return true; }, IntPtr.Zero);
        }

        /// <summary>
        /// Call begin read for all the maps
        /// </summary>
        public void beginRead()
        {
            // Locks all six faces, because a read can land on any of them.
            foreach (DiffuseMap m in maps)
                m.beginRead();
        }

        /// <summary>
        /// Call endRead for all the maps
        /// </summary>
        public void endRead()
        {
            foreach (DiffuseMap m in maps)
                m.endRead();
        }

        /// <summary>
        /// Scratch fields shared across reads, so one CubeMap must not be read from two threads at
        /// once.
        /// </summary>
        private Vectorf4d r;
        private float xAbs,yAbs,zAbs;

        /// <summary>
        /// Read CubeMap
        /// </summary>
        /// <param name="reflection">reflection vector</param>
        /// <returns>colour</returns>
        public uint read(Vectorf4d reflection)
        {
            r = Vectorf4d.normalize(reflection);
            xAbs = Mathf.Abs(r.x);
            yAbs = Mathf.Abs(r.y);
            zAbs = Mathf.Abs(r.z);

            // The component with the largest magnitude picks the face, and ties prefer x over y
            // over z. For example, (0.6, 0.8, 0) picks UP.
            if (xAbs >= yAbs && xAbs >= zAbs)
            {
                if (r.x > 0.0f)
                {
                    // The other two components become u and v, signed by sign, and the major
                    // component is the divisor. The negative faces pass the absolute value so the
                    // divisor stays positive.
                    return readSide(RIGHT, sign[X, POS, U] * r.z, sign[X, POS, V] * r.y, r.x);
                }
                else
                {
                    return readSide(LEFT, sign[X, NEG, U] * r.z, sign[X, NEG, V] * r.y, xAbs);
                }
            }
            else if (yAbs >= zAbs)
            {
                if (r.y > 0.0f)
                {
                    return readSide(UP, sign[Y, POS, U] * r.x, sign[Y, POS, V] * r.z, r.y);
                }
                else
                {
                    return readSide(DOWN, sign[Y, NEG, U] * r.x, sign[Y, NEG, V] * r.z, yAbs);
                }
            }
            else
            {
                if (r.z > 0.0f)
                {
                    return readSide(NEAR, sign[Z, POS, U] * r.x, sign[Z, POS, V] * r.y, r.z);
                }
                else
                {
                    return readSide(FAR, sign[Z, NEG, U] * r.x, sign[Z, NEG, V] * r.y, zAbs);
                }
            }
        }

        private uint readSide(int mapIndex,float tx,float ty,float major)
        {
            // Projects onto the face and maps -1..1 to 0..1. u = 0.5 with major = 1 gives 0.75,
            // and at the face edge, where |u| equals major, the result is 0 or 1.
            major = 1.0f / major;
            return maps[mapIndex].read(((tx * major+1.0f) *.5f),((ty * major+1.0f) *.5f));
        }
        
        /// <summary>
        /// Cloner
        /// </summary>
        /// <returns>CubeMap</returns>
        public object Clone()
        {
            // Copies each face and the thumbnail through the clone constructor.
            return new CubeMap(this);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the thumbnail and all six faces; the finalizer path touches neither.
                thumb.Dispose();
                Array.ForEach(maps, tm => tm.Dispose());
            }
        }
        ~CubeMap()
        {
            Dispose(false);
        }
    }
}
