/*
 * Wraps a 24-bit bitmap with the same lock and unlock scheme as QuickMap24 but reads a single byte
 * per pixel. lockBits must come before getPixelB. Dispose releases the lock and the Graphics, not
 * the bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace BrataLio.VxLib.Bitmapping{
    public class QuickMap8 : IDisposable, ITypedCloneable<QuickMap8>{
        private Bitmap        bmp;
        private BitmapData    bmpData;
        private Graphics      graphics;
        
        //unsafe buffer
        unsafe private byte* scan0 = null;

        /// <summary>
        /// Creates its own blank 24-bit bitmap of the given size, which Dispose also leaves in
        /// place.
        /// </summary>
        public unsafe QuickMap8(int width, int height){
            initiate(new Bitmap(width, height, PixelFormat.Format24bppRgb));
        }
        public unsafe QuickMap8(ref Bitmap bmp){
            initiate(bmp);
        }
        public unsafe QuickMap8(QuickMap8 qmp){
            initiate((Bitmap)qmp.InnerBitmap.Clone());
        }
        private void initiate(Bitmap sourceBmp){
            // Pixel addressing uses three bytes per pixel, so only the 24-bit format is accepted.
            if(sourceBmp.PixelFormat != PixelFormat.Format24bppRgb){
                throw new Exception("Invalid Bitmap format supplied to QuickMap8");
            }
            this.bmp = sourceBmp;
            this.graphics = Graphics.FromImage(bmp);
        }
        public Bitmap InnerBitmap{
            get{
                return bmp;
            }
        }
        public unsafe void lockBits(){
            bmpData = bmp.LockBits(
                new Rectangle(0, 0, bmp.Width, bmp.Height),
                ImageLockMode.ReadWrite, bmp.PixelFormat);
            scan0 = (byte*)bmpData.Scan0; 
        }
        public unsafe void unlockBits(){
            if((bmpData != null)){
                bmp.UnlockBits(bmpData);
                bmpData = null;
            }
            scan0 = null;
        }
        public unsafe byte getPixelB(int x, int y){
            // Reads the first byte of the pixel, which in the 24-bit layout is blue. With Stride
            // 12, pixel (1,2) reads byte 24+3=27.
            return *(scan0 + y * bmpData.Stride + x * 3);
        }
        public QuickMap8 clone(){
            return new QuickMap8(this);
        }
        ~QuickMap8(){
            Dispose(false);
        }
        public void Dispose(){
            GC.SuppressFinalize(this);
            Dispose(true);
        }
        protected virtual void Dispose(bool disposing){
            unlockBits();
            if(disposing){
                graphics.Dispose();
            }
        }
    }
}
