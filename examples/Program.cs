//
// example host: renders the library's Hello3dWorld scene into a PNG
// usage: VxLibExample.exe wireframe|flat|gouraud|phong out.png [--new-item]
//

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using BrataLio.VxLib;
using BrataLio.VxLib.Bitmapping;

namespace BrataLio
{
	static class Program
	{
		[STAThread]
		static int Main(string[] args)
		{
			// Fewer than two arguments prints usage and exits with 2; args[0] is the render mode
			// and args[1] the PNG path.
			if (args.Length < 2)
			{
				Console.Error.WriteLine("usage: VxLibExample.exe wireframe|flat|gouraud|phong out.png [--new-item]");
				return 2;
			}

			Scene scene = new Hello3dWorld();
			// The flag counts at any position; the dialog's shape joins the scene only on OK with
			// a non-null shape.
			if (Array.IndexOf(args, "--new-item") >= 0)
			{
				NewItemDialog dialog = new NewItemDialog();
				if (dialog.Show(null, scene) == DialogResult.OK && dialog.Shape != null)
					scene.Items.addItem(dialog.Shape);
			}

			Bitmap bitmap = new Bitmap(400, 325, PixelFormat.Format24bppRgb);
			QuickMap24 quickMap = new QuickMap24(ref bitmap);
			Renderer renderer;
			// Any mode other than "wireframe" is parsed case-insensitively as a ShadingType name,
			// so "Phong" works and an unknown name makes Enum.Parse throw.
			if (args[0] == "wireframe")
				renderer = new WfRenderer(quickMap);
			else
				renderer = new PxRenderer(quickMap) { DefaultShading = (PxRenderer.ShadingType)Enum.Parse(typeof(PxRenderer.ShadingType), args[0], true) };

			renderer.renderScene(scene);
			bitmap.Save(args[1], ImageFormat.Png);
			return 0;
		}
	}
}
