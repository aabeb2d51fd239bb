using System;
using System.Linq;
using System.Drawing;

namespace BrataLio.VxLib
{
    /// <summary>
    /// Used for assembling 2D text.
    /// </summary>
    public abstract class SymbolAssembler
    {
        /// <summary>
        /// Default Symbol String
        /// </summary>
        public const string defSymbolStr = @"ABCDEFGHIJKLMNOPQRSTUVWXYZÅÄÖabcdefghijklmnopqrstuvwxyzåäö0123456789.,':-()!?@& ";
        /// <summary>
        /// Default Symbol Number
        /// </summary>
        const int defSymbolNbr = 80;
        /// <summary>
        /// Default Symbol Stride
        /// </summary>
        const int defSymbolStride = 10;

        /// <summary>
        /// Assemble AABB physical text from a string with default symbols
        /// </summary>
        /// <param name="text">text to be built</param>
        /// <param name="symbolBmp">Symbol Bitmap</param>
        /// <returns>Assembled Bitmap</returns>
        public static Bitmap assemble(string text, Bitmap symbolBmp)
        {
            // The defaults describe a sheet of 80 symbols, 10 per row, in defSymbolStr order.
            return assemble(text, symbolBmp, defSymbolStr, defSymbolNbr, defSymbolStride);
        }

        /// <summary>
        /// Assemble AABB physical text from a string.
        /// </summary>
        /// <param name="text">Text to be built.</param>
        /// <param name="symbolBmp">Symbol Bitmap.</param>
        /// <param name="symbolStr">Symbol String.</param>
        /// <param name="symbolNbr">Symbol Number.</param>
        /// <param name="symbolStride">Symbol Stride.</param>
        /// <returns>Assembled Bitmap.</returns>

        public static Bitmap assemble(string text, Bitmap symbolBmp, string symbolStr, int symbolNbr, int symbolStride)
        {
            //NOTE : Symbol bitmap must be centered & linearly aligned

            int symbolVertical = symbolNbr / symbolStride;
            int symbolHorizontal = symbolStride;

            // The sheet has a 1 pixel border before each cell and one after the last. A 331 pixel
            // wide sheet with 10 columns gives cells of (331 - 10 - 1) / 10 = 32 pixels.
            int width = (symbolBmp.Width - symbolHorizontal - 1) / symbolHorizontal;
            int height = (symbolBmp.Height - symbolVertical - 1) / symbolVertical;

            // Checked only after sizing, and only for empty. A null text passes this test and
            // fails later at text.Length.
            if (text == string.Empty)
                throw new Exception("SymbolAssembler: Empty string found");

            // One cell per character, all in a single row.
            Bitmap assembled = new Bitmap(width * text.Length, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Graphics g = Graphics.FromImage(assembled);

            int raw, row, col;
            RectangleF symbolRect, plotRect;
            for (int i = 0; i < text.Length; i++)
            {
                // Characters are matched exactly, including case.
                raw = symbolStr.IndexOf(text[i]);
                if (raw == -1)
                {
                    // Graphics and bitmap are released before throwing, because the caller never
                    // receives them.
                    g.Dispose();
                    assembled.Dispose();
                    throw new Exception("SymbolAssembler: Provided symbol unavailable");
                }

                // Cell origin plus one border pixel per earlier cell. Index 12 with 10 per row and
                // 32 pixel cells gives col = 2 * 32 + 2 = 66 and row = 32 + 1 = 33. The crop below
                // adds 1 more to skip the cell's own border.
                col = (raw % symbolHorizontal) * width + raw % symbolHorizontal;
                row = (raw / symbolHorizontal) * height + raw / symbolHorizontal;

                //Crop the symbol from the symbol sheet.
                symbolRect = new RectangleF(col + 1, row + 1, width, height);

                //Plot symbol at position of assembled map.
                plotRect = new RectangleF(i * width, 0, width, height);
                // symbolRect and plotRect are both width by height, so pixels are copied 1:1.
                g.DrawImage(symbolBmp, plotRect, symbolRect, GraphicsUnit.Pixel);
            }
            g.Dispose();
            return assembled;
        }
    }
}
