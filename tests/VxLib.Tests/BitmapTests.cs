/*
 * Checks the bitmap editing helpers and the texture maps on small solid pictures made by
 * TestScene.bitmap. The tests cover blur, clone, grayscale, inversion and line drawing, byte
 * access, filtered and tiled map reads, alpha and bump decoding, and cube-map side choice. Direct
 * pixel access sits between lockBits and unlockBits or beginRead and endRead, and a map read
 * outside beginRead is expected to throw.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using BrataLio.VxLib;
using BrataLio.VxLib.Bitmapping;
using Xunit;

namespace BrataLio.VxLib.Tests
{
	// bitmap editing and texture maps
	public class BitmapTests
	{
		/// <summary>
		/// One white pixel on black: after blurring, the centre and its diagonal neighbour must
		/// hold partial values, and the corner two pixels away must stay 0.
		/// </summary>
		[Fact]
		public void BlursAverageNeighbours()
		{
			var bmp = TestScene.bitmap(5, 5, Color.Black);
			bmp.SetPixel(2, 2, Color.White);
			var layer = new QuickLayer24(ref bmp);
			layer.blur();
			Assert.InRange(bmp.GetPixel(2, 2).R, 1, 254);
			Assert.InRange(bmp.GetPixel(1, 1).R, 1, 254);
			Assert.Equal(0, bmp.GetPixel(0, 0).R);

			// The same check goes through BmpEditor.blur on a QuickMap24, with the symmetry check
			// added.
			var bmp2 = TestScene.bitmap(5, 5, Color.Black);
			bmp2.SetPixel(2, 2, Color.White);
			BmpEditor.blur(new QuickMap24(ref bmp2));
			Assert.InRange(bmp2.GetPixel(2, 2).R, 1, 254);
			Assert.InRange(bmp2.GetPixel(1, 1).R, 1, 254);
			Assert.Equal(0, bmp2.GetPixel(0, 0).R);
			// the blur reads the picture as it was: the spot spreads alike in every direction
			Assert.InRange(bmp2.GetPixel(3, 3).R, bmp2.GetPixel(1, 1).R - 1, bmp2.GetPixel(1, 1).R + 1);
		}

		/// <summary>
		/// Both QuickMap24.clone and QuickMap8.clone must give a bitmap separate from bmp, so
		/// editing the copy leaves bmp black.
		/// </summary>
		[Fact]
		public void CloneEditsABitmapOfItsOwn()
		{
			var bmp = TestScene.bitmap(2, 2, Color.Black);
			var copy = new QuickMap24(ref bmp).clone();
			copy.invert();
			Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(0, 0).ToArgb());
			Assert.Equal(Color.White.ToArgb(), copy.InnerBitmap.GetPixel(0, 0).ToArgb());

			var copy8 = new QuickMap8(ref bmp).clone();
			copy8.InnerBitmap.SetPixel(0, 0, Color.White);
			Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(0, 0).ToArgb());
		}

		/// <summary>
		/// Pure red (255,0,0): Average should give about 255/3 = 85 and GIMP about 76, each within
		/// 2, with all three channels equal.
		/// </summary>
		[Theory]
		[InlineData(BmpEditor.GrayscaleAlgorithm.Average, 85)]
		[InlineData(BmpEditor.GrayscaleAlgorithm.GIMP, 76)]
		public void GrayscaleLeavesEqualChannels(BmpEditor.GrayscaleAlgorithm algorithm, int gray)
		{
			var bmp = TestScene.bitmap(4, 4, Color.Red);
			BmpEditor.toGrayscale(new QuickMap24(ref bmp), algorithm);
			var c = bmp.GetPixel(1, 1);
			Assert.Equal(c.R, c.G);
			Assert.Equal(c.G, c.B);
			Assert.InRange(c.R, gray - 2, gray + 2);
		}

		/// <summary>
		/// invert runs on an unlocked map, while the draw calls sit between lockBits and
		/// unlockBits; each line's end pixels must carry its end colours, and the gradient line
		/// runs from red to blue.
		/// </summary>
		[Fact]
		public void LinesRunFromEndToEndInTheirColours()
		{
			var bmp = TestScene.bitmap(30, 30, Color.Black);
			var map = new QuickMap24(ref bmp);
			map.invert();
			Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(3, 3).ToArgb());
			map.lockBits();
			map.drawLineU(2, 5, 20, 9, 0xFFFF0000);
			map.drawGradientLineU(5, 2, 9, 20, 0xFFFF0000, 0xFF0000FF);
			// For a horizontal green Wu line on white, the test expects both ends to be the same
			// colour, with green at 255 and red equal to blue but under 255.
			map.drawWuLineU(4, 25, 25, 25, 0xFF00FF00, 0xFF00FF00);
			map.unlockBits();
			Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(2, 5).ToArgb());
			Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(20, 9).ToArgb());
			Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(5, 2).ToArgb());
			Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(9, 20).ToArgb());
			var wu = bmp.GetPixel(25, 25);
			Assert.True(wu.G == 255 && wu.R < 255 && wu.R == wu.B, wu.ToString());
			Assert.Equal(wu, bmp.GetPixel(4, 25));
		}

		/// <summary>
		/// QuickMap8 on the 24-bit picture reads single bytes; getPixelB(1,1) giving 3 is the blue
		/// of Color.FromArgb(1,2,3). Both map types must throw on a 32bpp ARGB bitmap.
		/// </summary>
		[Fact]
		public void QuickMapsReadBytesAndRefuseOtherFormats()
		{
			var bmp = TestScene.bitmap(2, 2, Color.FromArgb(1, 2, 3));
			var map8 = new QuickMap8(ref bmp);
			map8.lockBits();
			Assert.Equal(3, map8.getPixelB(1, 1));
			map8.unlockBits();

			var argb = new Bitmap(2, 2, PixelFormat.Format32bppArgb);
			Assert.Throws<Exception>(() => new QuickMap24(ref argb));
			Assert.Throws<Exception>(() => new QuickMap8(ref argb));
		}

		/// <summary>
		/// A 3x3 picture with a white middle column. Under the map's initial filter mode the centre
		/// reads as 128 grey, a mix of white and black. Nearest gives white at u=0.5 and black at
		/// u=0.25. TilingX = 2 repeats the picture twice across, so u=0.25 falls mid-repeat on the
		/// white column.
		/// </summary>
		[Fact]
		public void MapsFilterAndTile()
		{
			var bmp = TestScene.bitmap(3, 3, Color.Black);
			for (int y = 0; y < 3; y++)
				bmp.SetPixel(1, y, Color.White);
			var map = new DiffuseMap(bmp);
			Assert.Throws<Exception>(() => map.read(0.5f, 0.5f));
			map.beginRead();
			Assert.Equal(ARGB.fromBytes(255, 128, 128, 128), map.read(0.5f, 0.5f));
			map.Filtering = Map.FilterMode.Nearest;
			Assert.Equal(0xFFFFFFFF, map.read(0.5f, 0.5f));
			Assert.Equal(0xFF000000, map.read(0.25f, 0.5f));
			map.TilingX = 2;
			Assert.Equal(0xFFFFFFFF, map.read(0.25f, 0.5f));
			map.endRead();
			// A negative tiling is expected to read back as 1.
			map.TilingX = -3;
			Assert.Equal(1, map.TilingX);
		}

		/// <summary>
		/// AlphaMap must return the blue byte, 200. For BumpMap the test expects red 0 as -1 and
		/// green 255 as 1, and blue 128 as about 0.0039, which fits (b/255)·2−1 = 1/255.
		/// </summary>
		[Fact]
		public void AlphaAndBumpMapsDecodeTheirChannels()
		{
			var alpha = new AlphaMap(TestScene.bitmap(2, 2, Color.FromArgb(10, 20, 200)));
			alpha.beginRead();
			Assert.Equal(200, alpha.read(0.5f, 0.5f));
			alpha.endRead();

			var bump = new BumpMap(TestScene.bitmap(2, 2, Color.FromArgb(0, 255, 128)));
			bump.beginRead();
			var v = bump.read(0.5f, 0.5f);
			bump.endRead();
			Assert.Equal(-1f, v.x, 4);
			Assert.Equal(1f, v.y, 4);
			Assert.Equal(0.0039f, v.z, 3);
		}

		/// <summary>
		/// The sides are in X+, X-, Y+, Y-, Z+, Z- order, and the paired directions show Back
		/// reading Z+ and Forward reading Z-. Each direction is pushed off-axis by (0.1,0.2,0.1)
		/// and must still read its own side.
		/// </summary>
		[Fact]
		public void CubeMapReadsTheSideAVectorPointsTo()
		{
			var colors = new[] { Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Aqua, Color.Fuchsia };
			var sides = new Bitmap[6];
			for (int i = 0; i < 6; i++)
				sides[i] = TestScene.bitmap(2, 2, colors[i]);
			var cube = new CubeMap(sides);
			var directions = new[] { Vectorf4d.Right(), Vectorf4d.Left(), Vectorf4d.Up(), Vectorf4d.Down(), Vectorf4d.Back(), Vectorf4d.Forward() };
			cube.beginRead();
			for (int i = 0; i < 6; i++)
				Assert.Equal(ARGB.fromColor(colors[i]), cube.read(directions[i] + new Vectorf4d(0.1f, 0.2f, 0.1f)));
			// (1,1,0) ties x and y and is expected to read the X+ side, red.
			Assert.Equal(ARGB.fromColor(Color.Red), cube.read(new Vectorf4d(1, 1, 0)));
			cube.endRead();

			// The constructor must throw on fewer than six sides, a null side, or the same bitmap
			// given twice.
			Assert.Throws<Exception>(() => new CubeMap(new Bitmap[5]));
			Assert.Throws<Exception>(() => new CubeMap(new[] { sides[0], sides[1], sides[2], sides[3], sides[4], null }));
			Assert.Throws<Exception>(() => new CubeMap(new[] { sides[0], sides[1], sides[2], sides[3], sides[4], sides[0] }));
		}
	}
}
