using System.Drawing;
using System.IO;
using BrataLio.VxLib;
using Xunit;
using static BrataLio.VxLib.PxRenderer.ShadingType;

namespace BrataLio.VxLib.Tests
{
	public class PxRendererTests
	{
		static Shape quad() { return new QuadShape(100, 1, 1); }

		[Theory]
		[InlineData(Flat)]
		[InlineData(Gouraud)]
		[InlineData(Phong)]
		public void MovingTheLightChangesTheShading(PxRenderer.ShadingType shading)
		{
			var scene = TestScene.create();
			TestScene.add(scene, quad(), Color.Red, 0);
			var lit = TestScene.render(scene, shading, 10, 10);
			scene.LightSource.translate(Matrixf4d.translation(400, 0, -600));
			var moved = TestScene.render(scene, shading, 10, 10);
			Assert.True(lit.R > 0 && lit.G == lit.B, lit.ToString());
			Assert.NotEqual(lit, moved);
			Assert.Equal(Color.Black.ToArgb(), TestScene.render(scene, shading, 80, 80).ToArgb());
		}

		[Theory]
		[InlineData(Flat)]
		[InlineData(Gouraud)]
		[InlineData(Phong)]
		public void NearerOpaqueFaceHidesFartherOne(PxRenderer.ShadingType shading)
		{
			var scene = TestScene.create();
			TestScene.add(scene, quad(), Color.Lime, 50);
			TestScene.add(scene, quad(), Color.Red, 0);
			var c = TestScene.render(scene, shading, 0, 0);
			Assert.True(c.G > 0 && c.R == 0, c.ToString());
		}

		[Theory]
		[InlineData(Flat)]
		[InlineData(Gouraud)]
		[InlineData(Phong)]
		public void HalfTransparentMaterialBlendsWithWhatIsBehind(PxRenderer.ShadingType shading)
		{
			var scene = TestScene.create();
			TestScene.add(scene, quad(), Color.Red, 0);
			var front = TestScene.add(scene, quad(), Color.Blue, 50);
			((Material)front.properties["material"].Value).Alpha = 128;
			var c = TestScene.render(scene, shading, 0, 0);
			Assert.True(c.R > 0 && c.B > 0, c.ToString());
		}

		[Fact]
		public void WireframeShapesShowAsLines()
		{
			var scene = TestScene.create();
			scene.DisplayAxisSet = ShapeProperty.Visibility.Visible;
			var map = TestScene.map();
			var renderer = new PxRenderer(map) { DefaultShading = Phong };
			// the green y axis runs up along x = 0
			Assert.Equal(Color.Green.ToArgb(), TestScene.render(scene, renderer, map, 0, 50).ToArgb());
			Assert.Equal(Color.Black.ToArgb(), TestScene.render(scene, renderer, map, 10, 50).ToArgb());
		}

		[Fact]
		public void FogFadesFarFacesToTheBackground()
		{
			var scene = TestScene.create();
			scene.BackgroundColorC = Color.White;
			TestScene.add(scene, new QuadShape(1000, 1, 1), Color.Red, -1200);
			var map = TestScene.map();
			var renderer = new PxRenderer(map) { DefaultShading = Flat };
			var clear = TestScene.render(scene, renderer, map, 0, 0);
			renderer.Fog = true;
			var fogged = TestScene.render(scene, renderer, map, 0, 0);
			Assert.True(fogged.G > clear.G && fogged.B > clear.B, clear + " " + fogged);
		}

		[Theory]
		[InlineData(Gouraud)]
		[InlineData(Phong)]
		public void DiffuseMapPutsItsTexelsOnTheQuad(PxRenderer.ShadingType shading)
		{
			var scene = TestScene.create();
			var q = TestScene.add(scene, quad(), Color.White, 0);
			var bmp = TestScene.bitmap(8, 8, Color.Red);
			using (var g = Graphics.FromImage(bmp)) g.FillRectangle(Brushes.Blue, 4, 0, 4, 8);
			q.properties["diffusemap"].Value = new DiffuseMap(bmp);
			var left = TestScene.render(scene, shading, -25, 0);
			var right = TestScene.render(scene, shading, 25, 0);
			Assert.True(left.R > left.B && right.B > right.R, left + " " + right);
		}

		[Theory]
		[InlineData(Gouraud)]
		[InlineData(Phong)]
		public void AlphaMapOfAssembledTextCutsOutLetters(PxRenderer.ShadingType shading)
		{
			var sheet = MapRegistry.register(Path.Combine(Path.GetDirectoryName(typeof(PxRendererTests).Assembly.Location), "Symboltable2b.gif"));
			var scene = TestScene.create();
			var q = TestScene.add(scene, quad(), Color.Red, 0);
			q.properties["alphamap"].Value = new AlphaMap(SymbolAssembler.assemble("I", sheet));
			var map = TestScene.map();
			Assert.Equal(Color.Black.ToArgb(), TestScene.render(scene, new PxRenderer(map) { DefaultShading = shading }, map, -40, 0).ToArgb());
			int red = 0;
			for (int x = -20; x <= 20; x++)
				red = System.Math.Max(red, map.InnerBitmap.GetPixel(100 + x, 99).R);
			Assert.True(red > 200);
		}

		[Fact]
		public void BumpMapChangesPhongShading()
		{
			var scene = TestScene.create();
			var q = TestScene.add(scene, quad(), Color.Red, 0);
			var plain = TestScene.render(scene, Phong, 10, 10);
			q.properties["bumpmap"].Value = new BumpMap(TestScene.bitmap(8, 8, Color.FromArgb(255, 0, 128)));
			Assert.NotEqual(plain, TestScene.render(scene, Phong, 10, 10));
		}

		[Fact]
		public void CubeMapChangesPhongShading()
		{
			var scene = TestScene.create();
			var q = TestScene.add(scene, quad(), Color.Red, 0);
			// the specular highlight is near the lower left corner
			var plain = TestScene.render(scene, Phong, -45, -45);
			var sides = new Bitmap[6];
			for (int i = 0; i < 6; i++)
				sides[i] = TestScene.bitmap(8, 8, Color.Lime);
			q.properties["cubemap"].Value = new CubeMap(sides);
			Assert.NotEqual(plain, TestScene.render(scene, Phong, -45, -45));
		}
	}
}
