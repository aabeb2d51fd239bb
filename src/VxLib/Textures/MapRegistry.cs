using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;

namespace BrataLio.VxLib
{
	/// <summary>
    /// A bitmap stored in 24bpp format from a source.
    /// </summary>
    public static class MapRegistry
    {
        /// <summary>
        /// Registry of Bitmaps
        /// </summary>
        private static Dictionary<string, Bitmap> reg = new Dictionary<string, Bitmap>();

        /// <summary>
        /// Registrar
        /// </summary>
        private static int count = 0;

        /// <summary>
        /// Register bitmap
        /// </summary>
        /// <param name="filename">filename</param>
        /// <returns>bitmap in RGB24</returns>
        public static Bitmap register(string filename)
        {
            // Cached by the exact filename string, so the same Bitmap instance comes back each
            // time. A different spelling of the same path loads the file again.
            if (reg.ContainsKey(filename))
                return reg[filename];

            Image tmp;
            Bitmap src, rv;

            try
            {
                tmp = Image.FromFile(filename);
            }
            catch (Exception e)
            {
                throw e;
            }

            // Redrawn into a new 24bpp bitmap, so every registered image has that format whatever
            // the file held.
            src = new Bitmap(tmp);
            rv = new Bitmap(src.Width, src.Height, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(rv)) g.DrawImage(src, 0, 0, src.Width, src.Height);
            // Disposing tmp also releases the file that Image.FromFile keeps open. Only rv is
            // kept, and the registry owns it.
            tmp.Dispose();
            src.Dispose();
            reg.Add(filename, rv);
            count++;

            return rv;
        }

        /// <summary>
        /// Register a unkown bitmap by image
        /// </summary>
        /// <param name="img">image</param>
        /// <returns>bitmap in RGB24</returns>
        public static Bitmap register(Image img)
        {
            Bitmap src = new Bitmap(img);
            Bitmap rv = new Bitmap(src.Width, src.Height, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(rv)) g.DrawImage(src, 0, 0, src.Width, src.Height);
            // Takes ownership of img and disposes it, so callers must not use img afterwards.
            img.Dispose();
            src.Dispose();
            // Unnamed images get the keys key1, key2 and so on from the shared counter. Filename
            // registrations also advance that counter.
            reg.Add(string.Format("key{0}", ++count), rv);

            return rv;
        }

        /// <summary>
        /// Dispose registry
        /// </summary>
		public static void Dispose()
		{
            // Disposes every bitmap ever returned, so references handed out earlier become
            // unusable.
            foreach(KeyValuePair<string,Bitmap> entry in reg)
            {
                entry.Value.Dispose();
            }
            reg.Clear();
		}
    }
}
