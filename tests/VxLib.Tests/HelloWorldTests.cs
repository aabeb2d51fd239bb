/*
 * Runs the example program end to end under mono and checks its PNG output, then builds text from
 * the symbol sheet. Both tests find their files through dir, the folder of the test assembly.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using BrataLio.VxLib;
using Xunit;

namespace BrataLio.VxLib.Tests
{
	public class HelloWorldTests
	{
		static readonly string dir = Path.GetDirectoryName(typeof(HelloWorldTests).Assembly.Location);

		[Fact]
		public void ExampleRendersHello3dWorld()
		{
			// A new file name for each run keeps runs from reading each other's output; it is
			// deleted only if the asserts pass.
			string png = Path.Combine(Path.GetTempPath(), "vxlib-hello-" + Guid.NewGuid() + ".png");
			var start = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "VxLibExample.exe") + "\" phong \"" + png + "\"")
			{
				UseShellExecute = false,
				RedirectStandardError = true
			};
			using (var p = Process.Start(start))
			{
				// stderr is read to the end before WaitForExit so a full pipe cannot stall the
				// child, and it becomes the failure message.
				string err = p.StandardError.ReadToEnd();
				p.WaitForExit();
				Assert.True(p.ExitCode == 0, err);
			}
			using (var bmp = new Bitmap(png))
			{
				Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(0, 0).ToArgb());
				Assert.NotEqual(Color.Black.ToArgb(), bmp.GetPixel(bmp.Width / 2, bmp.Height / 2).ToArgb());
			}
			File.Delete(png);
		}

		[Fact]
		public void SymbolSheetAssemblesText()
		{
			var sheet = MapRegistry.register(Path.Combine(dir, "Symboltable2b.gif"));
			// "Hej 3d!" has seven symbols, measured as equal cells of Width/7 and 24 pixels high;
			// only the fourth cell, the space, may have no near-white pixel.
			var text = SymbolAssembler.assemble("Hej 3d!", sheet);
			int w = text.Width / 7;
			Assert.Equal(24, text.Height);
			for (int i = 0; i < 7; i++)
			{
				int white = 0;
				for (int x = i * w; x < (i + 1) * w; x++)
					for (int y = 0; y < text.Height; y++)
						if (text.GetPixel(x, y).B > 250)
							white++;
				Assert.True(i == 3 ? white == 0 : white > 0, "cell " + i);
			}
			// An unknown symbol and empty text must throw, and after MapRegistry.Dispose the sheet
			// must register and assemble again.
			Assert.Throws<Exception>(() => SymbolAssembler.assemble("#", sheet));
			Assert.Throws<Exception>(() => SymbolAssembler.assemble("", sheet));
			MapRegistry.Dispose();
			Assert.Equal(24, SymbolAssembler.assemble("I", MapRegistry.register(Path.Combine(dir, "Symboltable2b.gif"))).Height);
		}
	}
}
