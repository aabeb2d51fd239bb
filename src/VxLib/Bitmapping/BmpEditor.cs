/*
 * Applies whole-image filters to a 24-bit bitmap wrapped in QuickMap24. blur works through locked
 * pixel memory. It reads from a cloned copy and writes into the original. toGrayscale goes through
 * GDI+, redrawing a clone of the bitmap onto the wrapper's Graphics through a colour matrix.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace BrataLio.VxLib.Bitmapping{
    public abstract class BmpEditor{
        public enum GrayscaleAlgorithm{ Average, GIMP }

        public static void blur(QuickMap24 qmp){
            uint[] praw = new uint[9];
            // Neighbours are read from this clone, so pixels already blurred in this pass never
            // feed later ones. Both maps stay locked for the whole loop.
            QuickMap24 temp = qmp.clone();
            qmp.lockBits(); temp.lockBits();

            for(int x = 1; x < qmp.InnerBitmap.Width - 1; x++){
                for(int y = 1; y < qmp.InnerBitmap.Height - 1; y++){
                    for(int i = 0; i < 9; i++){
                        // i%3 gives the column offset and i/3 the row offset, so i=0 reads
                        // (x-1,y-1), i=4 the centre and i=8 (x+1,y+1). The loops skip the
                        // outermost rows and columns, which keeps the window inside the image and
                        // leaves border pixels unchanged.
                        praw[i] = temp.getPixelU(x - 1 + i%3, y - 1 + i/3);
                    }
                    qmp.setPixelU(x, y, Blend.blendRGB(praw));
                }
            }
            temp.unlockBits(); temp.Dispose(); temp.InnerBitmap.Dispose();
            qmp.unlockBits();
        }
        public static void toGrayscale(QuickMap24 qmp, GrayscaleAlgorithm gAlg){
            Bitmap          temp    = (Bitmap)qmp.InnerBitmap.Clone();
            ImageAttributes imgAttr = new ImageAttributes();
            ColorMatrix     clrMatrix = new ColorMatrix();
            //select a weightmap
            switch(gAlg){
                case GrayscaleAlgorithm.Average:
                    clrMatrix[0, 0] = clrMatrix[0, 1] = clrMatrix[0,2] =  1f/3;
                    clrMatrix[1, 0] = clrMatrix[1, 1] = clrMatrix[1,2] =  1f/3;
                    clrMatrix[2, 0] = clrMatrix[2, 1] = clrMatrix[2,2] =  1f/3;
                    clrMatrix[3, 3] = clrMatrix[4,4] = 1; break;
                case GrayscaleAlgorithm.GIMP:
                    clrMatrix[0, 0] = clrMatrix[0, 1] = clrMatrix[0,2] =  0.3f;
                    clrMatrix[1, 0] = clrMatrix[1, 1] = clrMatrix[1,2] =  0.59f;
                    clrMatrix[2, 0] = clrMatrix[2, 1] = clrMatrix[2,2] =  0.11f;
                    clrMatrix[3, 3] = clrMatrix[4,4] = 1; break;
            }
            //then use it to calculate the greyscale
            imgAttr.SetColorMatrix(clrMatrix);
            GraphicsUnit units = GraphicsUnit.Pixel;
            Rectangle destRect = Rectangle.Truncate(
                           temp.GetBounds(ref units));
            // The clone is the source, so the bitmap is not read while it is being drawn over.
            // destRect covers the full image.
            qmp.Graphics.DrawImage(temp, destRect, 0, 0, temp.Width, 
                temp.Height, GraphicsUnit.Pixel, imgAttr);
            imgAttr.Dispose();
            temp.Dispose();
        }
    }
}
