/*
 * A QuickMap24 that blurs its own pixels in place with the same 3x3 pass as BmpEditor.blur.
 * Neighbours come from a locked copy of the bitmap and results go into this layer's locked pixels.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace BrataLio.VxLib.Bitmapping{
    public class QuickLayer24 : QuickMap24{
        public QuickLayer24(ref Bitmap bmp) : base(ref bmp){}
        
        public void blur(){
            Bitmap copy = (Bitmap)InnerBitmap.Clone();
            QuickMap24 temp = new QuickMap24(ref copy);
            uint[] praw = new uint[9];
            lockBits(); temp.lockBits();

            for(int x = 1; x < InnerBitmap.Width - 1; x++){
                for(int y = 1; y < InnerBitmap.Height - 1; y++){
                    for(int i = 0; i < 9; i++){
                        praw[i] = temp.getPixelU(x - 1 + i%3, y - 1 + i/3);
                    }
                    setPixelU(x, y, Blend.blendRGB(praw));
                }
            }
            // QuickMap24.Dispose leaves the wrapped bitmap alone, so the cloned copy is disposed
            // here separately.
            temp.unlockBits(); temp.Dispose(); copy.Dispose();
            unlockBits();
        }
    }
}
