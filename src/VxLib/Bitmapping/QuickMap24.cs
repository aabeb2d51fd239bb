/*
 * Wraps a 24-bit RGB bitmap for direct pixel work. lockBits pins the pixel memory and stores its
 * start in scan0. Each pixel accessor and line routine then addresses byte scan0 + y*Stride + x*3
 * in blue, green, red order, so lockBits must come first and unlockBits must follow before the
 * bitmap is used elsewhere. The three line routines step along the longer axis one pixel at a time
 * and differ only in how each step is coloured. Disposing releases the lock and the Graphics but
 * not the bitmap, which stays with the caller.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace BrataLio.VxLib.Bitmapping{
    public class QuickMap24 : IDisposable, ITypedCloneable<QuickMap24>{
        private Bitmap        bmp;
        private BitmapData    bmpData;
        private Graphics      graphics;
        
        //unsafe buffer
        unsafe private byte* scan0 = null, b;

        /// <summary>
        /// Wraps the given bitmap itself rather than a clone, so changes made through this map show
        /// in the caller's bitmap.
        /// </summary>
        public unsafe QuickMap24(ref Bitmap bmp){
            initiate(bmp);
        }
        /// <summary>
        /// Works on a clone of the other map's bitmap, so the two no longer share pixels.
        /// </summary>
        public unsafe QuickMap24(QuickMap24 qmp){
            initiate((Bitmap)qmp.InnerBitmap.Clone());
        }

        private void initiate(Bitmap sourceBmp){
            // The byte arithmetic below assumes exactly three bytes per pixel, so any other pixel
            // format is rejected.
            if(sourceBmp.PixelFormat != PixelFormat.Format24bppRgb){
                throw new Exception("Invalid Bitmap format supplied to QuickMap24");
            }
            this.bmp = sourceBmp;
            this.graphics = Graphics.FromImage(bmp);
        }
        public Bitmap InnerBitmap{
            get{
                return bmp;
            }
        }
        public Graphics Graphics{
            get{
                return graphics;
            }
        }
        public unsafe void lockBits(){
            // Locks the whole image for reading and writing. Stride is the row length in bytes,
            // which can exceed Width*3 because rows are padded.
            bmpData = bmp.LockBits(
                new Rectangle(0, 0, bmp.Width, bmp.Height),
                ImageLockMode.ReadWrite, bmp.PixelFormat);
            scan0 = (byte*)bmpData.Scan0; 
        }
        public unsafe void unlockBits(){
            // When nothing is locked this only clears scan0, so Dispose can call it in either
            // state.
            if((bmpData != null)){
                bmp.UnlockBits(bmpData);
                bmpData = null;
            }
            scan0 = null;
        }
        public unsafe void setPixelU(int x, int y, uint col){
            // Example: with Stride 12, pixel (2,1) starts at byte 12+6=18 with blue, then green at
            // 19 and red at 20.
            b = scan0 + y * bmpData.Stride + x * 3;
            b[0] = ARGB.getBlue(col);
            b[1] = ARGB.getGreen(col);
            b[2] = ARGB.getRed(col);
        }
        public unsafe uint getPixelU(int x, int y){
            b = scan0 + y * bmpData.Stride + x * 3;
            // Alpha is reported as 255 because the format stores none.
            return ARGB.fromBytes(255, b[2], b[1], b[0]);
        }
        public unsafe void setPixelC(int x, int y, Color col){
            b = scan0 + y * bmpData.Stride + x * 3;
            b[0] = col.B;
            b[1] = col.G;
            b[2] = col.R;
        }
        public unsafe Color getPixelC(int x, int y){
            b = scan0 + y * bmpData.Stride + x * 3;
            return Color.FromArgb(255, b[2], b[1], b[0]);
        }
        public unsafe void invert(){
            // Locks and unlocks on its own, so it expects the bits to be unlocked on entry. Each
            // channel c becomes 255-c, so (10,200,255) becomes (245,55,0).
            lockBits();
            for(int x = 0; x < InnerBitmap.Width; x++){
                for(int y = 0; y < InnerBitmap.Height; y++){
                    b = scan0 + y * bmpData.Stride + x * 3;
                    b[0] = (byte)(255 - b[0]);
                    b[1] = (byte)(255 - b[1]);
                    b[2] = (byte)(255 - b[2]);
                }
            }
            unlockBits();
        }

        /// <summary>
        /// Simple DDA. The axis with the larger span drives the loop one pixel per step, and the
        /// other coordinate (kept in x even in the first branch, where it is really y) advances by
        /// the ratio of the spans. It starts one increment early so the pre-increment lands the
        /// first pixel on the start point, and e is one step past the end so the end pixel is
        /// drawn. Example (0,0) to (4,2), taking Sign of a positive number as 1: inc is 0.5, giving
        /// pixels (0,0),(1,0),(2,1),(3,1),(4,2). Needs locked bits and in-range coordinates.
        /// </summary>
        public void drawLineU(float x1, float y1, float x2, float y2, uint col){
            float dx = x2 - x1, dy = y2 - y1, xr = Math.Abs(dx), yr = Math.Abs(dy);
            int s, e;
            float x, inc;
            if(xr > yr){
                inc = yr / xr * Mathf.Sign(dy);
                x = y1 - inc;
                s = Mathf.Signi(dx);
                e = (int)x2 + s;
                for(int i = (int)x1; i != e; i += s){
                    setPixelU(i, (int)(x += inc), col);
                }
            }
            else{
                inc = xr / yr * Mathf.Sign(dx);
                x = x1 - inc;
                s = Mathf.Signi(dy);
                e = (int)y2 + s;
                for(int i = (int)y1; i != e; i += s){
                    setPixelU((int)(x += inc), i, col);
                }
            }
        }
        /// <summary>
        /// Walks the same pixels as drawLineU. gap starts at -factor and gains factor on each step,
        /// so the weight passed to Blend.blendARGB runs from 0 at the first pixel to 1 at the last.
        /// A span of 4 gives 0, 0.25, 0.5, 0.75, 1.
        /// </summary>
        public void drawGradientLineU(float x1, float y1, float x2, float y2, uint col1, uint col2){
            float dx = x2 - x1, dy = y2 - y1, xr = Math.Abs(dx), yr = Math.Abs(dy);
            int s, e;
            float x, gap, factor;
            if(xr > yr){
                x = y1 - yr / xr * Mathf.Sign(dy); 
                factor = 1 / xr;
                gap = -factor;
                s = Mathf.Signi(dx);
                e = (int)x2 + s;
                for(int i = (int)x1; i != e; i += s){
                    setPixelU(i, 
                        (int)(x += yr / xr * Mathf.Sign(dy)), 
                        Blend.blendARGB(col1, col2, gap += factor));
                }
            }else{
                x = x1 -  xr / yr * Mathf.Sign(dx);
                factor = 1 / yr;
                gap = -factor;
                s = Mathf.Signi(dy);
                e = (int)y2 + s;
                for(int i = (int)y1; i != e; i += s){
                    setPixelU(
                        (int)(x += xr / yr * Mathf.Sign(dx)),
                        i,
                        Blend.blendARGB(col1, col2, gap += factor));
                }
            }
        }
        /// <summary>
        /// Draws a soft line three pixels wide. At each step along the major axis it colours the
        /// pixel holding the minor coordinate and the pixels on either side. Each gets the gradient
        /// colour mixed with white (uint.MaxValue) by its own weight.
        /// </summary>
        public void drawWuLineU(float x1, float y1, float x2, float y2, uint col1, uint col2){
            //limit the coordinates so that there wont be IndexOutOfRangeException
            x1 = clipX(x1); x2 = clipX(x2);
            // Clipping to 2..size-3 keeps lpart-1 and lpart+1 inside the image.
            y1 = clipY(y1); y2 = clipY(y2);
            float factor, x, gap, intr, fpart, c1, c2, c3; int lpart;
            float dx = x2 - x1, dy = y2 - y1, xr = Math.Abs(dx), yr = Math.Abs(dy);
            int s, e;
            if(xr > yr){
                x = y1 - yr / xr * Mathf.Sign(dy); 
                factor = 1 / xr;
                gap = -factor;
                s = Mathf.Signi(dx);
                e = (int)x2 + s;
                for(int i = (int)x1; i != e; i += s){
                    x += yr / xr * Mathf.Sign(dy); 
                    gap += factor;
                    lpart = Mathf.Truncate(x);
                    fpart = x - lpart;
                    // Weights come from fpart. The centre gets 0.5 to 0.75, peaking when the line
                    // crosses the pixel's middle. A side pixel gets weight only when fpart is
                    // within 0.625 of it. Example fpart 0.25: c1 is 0.625, c2 is 0.3 and c3 is 0,
                    // each applied as 1-c in the blend with white.
                    c1 = 0.75f - (Mathf.Abs(fpart - 0.5f) * 0.5f);
                    c2 = Mathf.Max(0.5f - (fpart * 0.8f), 0);
                    c3 = Mathf.Max(0.5f - ((1 - fpart) * 0.8f), 0);
                    setPixelU(i, lpart - 1, Blend.blendRGB(Blend.blendARGB(col1, col2, gap), uint.MaxValue, 1 - c2));
                    setPixelU(i, lpart + 1, Blend.blendRGB(Blend.blendARGB(col1, col2, gap), uint.MaxValue, 1 - c3));
                    setPixelU(i, lpart, Blend.blendRGB(Blend.blendARGB(col1, col2, gap), uint.MaxValue, 1 - c1));            
                }
            }else{
                x = x1 -  xr / yr * Mathf.Sign(dx);
                factor = 1 / yr;
                gap = -factor;
                s = Mathf.Signi(dy);
                e = (int)y2 + s;
                for(int i = (int)y1; i != e; i += s){
                    x +=  xr / yr * Mathf.Sign(dx);
                    gap += factor;
                    lpart = Mathf.Truncate(x);
                    fpart = x - lpart;
                    c1 = 0.75f - (Mathf.Abs(fpart - 0.5f) * 0.5f);
                    c2 = Mathf.Max(0.5f - (fpart * 0.8f), 0);
                    c3 = Mathf.Max(0.5f - ((1 - fpart) * 0.8f), 0);
                    setPixelU(lpart - 1, i, Blend.blendRGB(Blend.blendARGB(col1, col2, gap), uint.MaxValue, 1 - c2));
                    setPixelU(lpart + 1, i, Blend.blendRGB(Blend.blendARGB(col1, col2, gap), uint.MaxValue, 1 - c3));
                    setPixelU(lpart, i, Blend.blendRGB(Blend.blendARGB(col1, col2, gap), uint.MaxValue, 1 - c1));            
                }
            }
        }
        /// <summary>
        /// Values below 2 become 2 and values at or above Width-2 become Width-3. With Width 100, 1
        /// becomes 2, 98.5 becomes 97, and 97.9 passes through; its integer part plus one (98) is
        /// still inside.
        /// </summary>
        private float clipX(float d){
            if(d < 2){
                return 2;
            }else if(d >= InnerBitmap.Width - 2){
                return InnerBitmap.Width - 3;
            }else{
                return d;
            }
        }
        /// <summary>
        /// Same clamp as clipX, against Height.
        /// </summary>
        private float clipY(float d){
            if(d < 2){
                return 2;
            }else if(d >= InnerBitmap.Height - 2){
                return InnerBitmap.Height - 3;
            }else{
                return d;
            }
        }
        /// <summary>
        /// Returns an independent map over a cloned bitmap. Dispose on it leaves that bitmap, so
        /// the caller frees InnerBitmap separately.
        /// </summary>
        public QuickMap24 clone(){
            return new QuickMap24(this);
        }
        ~QuickMap24(){
            Dispose(false);
        }
        public void Dispose(){
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Neither path disposes the bitmap, which belongs to whoever supplied it. The finalizer
        /// path only releases the lock.
        /// </summary>
        protected virtual void Dispose(bool disposing){
            unlockBits();
            if(disposing){
                //free managed memory only if disposing == true
                graphics.Dispose();
            }
        }
    }
}
