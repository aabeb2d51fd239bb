using System.Drawing;
using System.Drawing.Imaging;
using BrataLio.VxLib;
using BrataLio.VxLib.Bitmapping;
using Xunit;

namespace BrataLio.VxLib.Tests
{
	// a 200 x 200 view of the plane z = 0, one world unit to a pixel, y up, origin at the centre
	static class TestScene
	{
		public static Scene create()
		{
			// near plane -1, far plane -2000 and focal length -500 in camera space, with the
			// camera 500 out on z, make the 198-wide view one unit to a pixel at z = 0
			var scene = new Scene(new Camera(new Frustum(new Viewspace(198f, 198f, -1f, -2000f), -500f), new Pointf4d(0, 0, 500), Pointf4d.Origo()));
			scene.DisplayAxisSet = ShapeProperty.Visibility.Invisible;
			// hides the axes and the light marker so that only added shapes reach the bitmap
			scene.LightSource.properties["visibility"].Value = ShapeProperty.Visibility.Invisible;
			return scene;
		}

		public static Shape add(Scene scene, Shape shape, Color col, float z)
		{
			// renderers draw in the material's colour
			shape.properties["material"].Value = new Material(col);
			shape.translate(Matrixf4d.translation(0, 0, z));
			scene.Items.addItem(shape);
			return shape;
		}

		public static Bitmap bitmap(int w, int h, Color col)
		{
			var bmp = new Bitmap(w, h, PixelFormat.Format24bppRgb);
			using (var g = Graphics.FromImage(bmp)) g.Clear(col);
			return bmp;
		}

		public static QuickMap24 map()
		{
			var bmp = new Bitmap(200, 200, PixelFormat.Format24bppRgb);
			return new QuickMap24(ref bmp);
		}

		// renders and returns the colour at world point (x, y) of the plane z = 0
		public static Color render(Scene scene, Renderer renderer, QuickMap24 map, int x, int y)
		{
			renderer.renderScene(scene);
			// rows count downwards, so world (-40, 10) is column 60, row 89
			return map.InnerBitmap.GetPixel(100 + x, 99 - y);
		}

		public static Color render(Scene scene, PxRenderer.ShadingType shading, int x, int y)
		{
			var map = TestScene.map();
			return render(scene, new PxRenderer(map) { DefaultShading = shading }, map, x, y);
		}
	}
}
