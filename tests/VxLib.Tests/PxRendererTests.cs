/*
 * Checks PxRenderer's pixel output through TestScene: each test builds a scene of shapes with
 * materials, renders it and reads back the colour at a world point of the plane z = 0. Most tests
 * are theories over Flat, Gouraud and Phong, so a shading rule must hold in all three; the diffuse
 * and alpha map tests leave out Flat, and the bump and cube map tests use Phong only. The
 * shading-type render helper makes a new map for each call, so colours from two renders of one
 * scene can be compared after the scene is changed in between.
 */
using System.Drawing;
using System.IO;
using BrataLio.VxLib;
using Xunit;
using static BrataLio.VxLib.PxRenderer.ShadingType;

namespace BrataLio.VxLib.Tests
{
	public class PxRendererTests
	{
		/// <summary>
		/// A 100-unit QuadShape at the origin, so at z = 0 a point such as (10, 10) falls on it and
		/// (80, 80) does not.
		/// </summary>
		static Shape quad() { return new QuadShape(100, 1, 1); }

		[Theory]
		[InlineData(Flat)]
		[InlineData(Gouraud)]
		[InlineData(Phong)]
		public void MovingTheLightChangesTheShading(PxRenderer.ShadingType shading)
		{
			var scene = TestScene.create();
			TestScene.add(scene, quad(), Color.Red, 0);
			// Renders the point (10, 10) with the light in its default place.
			var lit = TestScene.render(scene, shading, 10, 10);
			// Moves the light 400 to the right and 600 along negative z, so the light reaches the
			// quad at another angle and the colour must change.
			scene.LightSource.translate(Matrixf4d.translation(400, 0, -600));
			var moved = TestScene.render(scene, shading, 10, 10);
			// Any light that is not red, such as a white highlight, adds to green and blue alike,
			// so on a red material G must equal B.
			Assert.True(lit.R > 0 && lit.G == lit.B, lit.ToString());
			Assert.NotEqual(lit, moved);
			// (80, 80) lies outside the quad, so only the black background shows there.
			Assert.Equal(Color.Black.ToArgb(), TestScene.render(scene, shading, 80, 80).ToArgb());
		}

		[Theory]
		[InlineData(Flat)]
		[InlineData(Gouraud)]
		[InlineData(Phong)]
		public void FacesTurnedAlikeToTheLightAreLitAlike(PxRenderer.ShadingType shading)
		{
			// the light stands straight in front of the middle between the two faces;
			// the right one is the mirror of the left, its diagonal turned with it
			var scene = TestScene.create();
			// Side -1 builds the left quad and side 1 builds its mirror on the right.
			foreach (var side in new[] { -1, 1 })
			{
				var q = TestScene.add(scene, new QuadShape(60, 1, 1), Color.Red, 0);
				// The turn about the view axis is 0 for the left quad and (1 + 1) * PI/4 = PI/2
				// for the right one, which mirrors the triangle diagonal along with the face.
				q.rotate(Matrixf4d.rotation((side + 1)*Mathf.PIOVER4, Vectorf4d.Back()));
				// Turns the two quads about the up axis by the same angle with opposite signs.
				q.rotate(Matrixf4d.rotation(-side*Mathf.PIOVER4, Vectorf4d.Up()));
				// Moves the quads' centres to x = -50 and x = 50.
				q.translate(Matrixf4d.translation(side*50, 0, 0));
			}
			// Points 55 units either side of the centre fall on mirrored spots of the two faces.
			var left = TestScene.render(scene, shading, -55, 10);
			var right = TestScene.render(scene, shading, 55, 10);
			// A difference of up to 2 in red is allowed for rounding between the two mirrored
			// rasterisations.
			Assert.True(left.R > 0 && System.Math.Abs(left.R - right.R) <= 2, left + " " + right);
		}

		[Theory]
		[InlineData(Flat)]
		[InlineData(Gouraud)]
		[InlineData(Phong)]
		public void NearerOpaqueFaceHidesFartherOne(PxRenderer.ShadingType shading)
		{
			var scene = TestScene.create();
			// The lime quad at z = 50 is nearer than the red one at 0 to the camera at z = 500.
			TestScene.add(scene, quad(), Color.Lime, 50);
			TestScene.add(scene, quad(), Color.Red, 0);
			// Phong's white highlight adds as much red as blue; the red face behind adds none
			var c = TestScene.render(scene, shading, 0, 0);
			// Green shows the front face, and R equal to B shows that no red comes through from
			// the hidden face.
			Assert.True(c.G > 0 && c.R == c.B, c.ToString());
		}

		[Theory]
		[InlineData(Flat)]
		[InlineData(Gouraud)]
		[InlineData(Phong)]
		public void HalfTransparentMaterialBlendsWithWhatIsBehind(PxRenderer.ShadingType shading)
		{
			var scene = TestScene.create();
			TestScene.add(scene, quad(), Color.Red, 0);
			// The blue quad at z = 50 is in front, and the next line gives its material an alpha
			// of 128, so red from behind must show through alongside the blue.
			var front = TestScene.add(scene, quad(), Color.Blue, 50);
			((Material)front.properties["material"].Value).Alpha = 128;
			var c = TestScene.render(scene, shading, 0, 0);
			Assert.True(c.R > 0 && c.B > 0, c.ToString());
		}

		[Fact]
		public void WireframeShapesShowAsLines()
		{
			var scene = TestScene.create();
			// Makes the axis set visible, a line shape that the PxRenderer must draw as lines.
			scene.DisplayAxisSet = ShapeProperty.Visibility.Visible;
			var map = TestScene.map();
			var renderer = new PxRenderer(map) { DefaultShading = Phong };
			// the green y axis runs up along x = 0
			Assert.Equal(Color.Green.ToArgb(), TestScene.render(scene, renderer, map, 0, 50).ToArgb());
			// Ten units beside the axis nothing is drawn, so the line is thin and the pixels
			// around it keep the background.
			Assert.Equal(Color.Black.ToArgb(), TestScene.render(scene, renderer, map, 10, 50).ToArgb());
		}

		[Fact]
		public void FogFadesFarFacesToTheBackground()
		{
			var scene = TestScene.create();
			// A white background makes fog show up as green and blue rising on the red face.
			scene.BackgroundColorC = Color.White;
			// A 1000-unit quad at z = -1200 is far from the camera and large enough to cover the
			// centre of the view.
			TestScene.add(scene, new QuadShape(1000, 1, 1), Color.Red, -1200);
			var map = TestScene.map();
			var renderer = new PxRenderer(map) { DefaultShading = Flat };
			// The same renderer and map are used for both pictures, so only the Fog switch differs
			// between them.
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
			// An 8 x 8 red texture whose right half, columns 4 to 7, the next line paints blue.
			var bmp = TestScene.bitmap(8, 8, Color.Red);
			using (var g = Graphics.FromImage(bmp)) g.FillRectangle(Brushes.Blue, 4, 0, 4, 8);
			q.properties["diffusemap"].Value = new DiffuseMap(bmp);
			// World x = -25 and x = 25 fall on the left and right halves of the quad, which must
			// show the red and the blue halves of the texture.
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
			// At x = -40 the alpha map cuts the quad away, so the background shows.
			Assert.Equal(Color.Black.ToArgb(), TestScene.render(scene, new PxRenderer(map) { DefaultShading = shading }, map, -40, 0).ToArgb());
			// Scans world x from -20 to 20 on pixel row 99, which is y = 0, for the strongest red,
			// because the letter's stroke is narrow.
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
			// Phong colour at (10, 10) before any bump map is set.
			var plain = TestScene.render(scene, Phong, 10, 10);
			// A bump map of one uniform colour; it only has to change the shaded result.
			q.properties["bumpmap"].Value = new BumpMap(TestScene.bitmap(8, 8, Color.FromArgb(255, 0, 128)));
			Assert.NotEqual(plain, TestScene.render(scene, Phong, 10, 10));

			// this map tilts the quad along its u axis, towards the light on the right;
			// mirrored texels turn u, and so the tilt, away from it
			scene.LightSource.translate(Matrixf4d.translation(300, 0, 0));
			q.properties["bumpmap"].Value = new BumpMap(TestScene.bitmap(8, 8, Color.FromArgb(255, 128, 255)));
			var towards = TestScene.render(scene, Phong, 0, 0);
			// Replaces each vertex's u with 1 - u, which mirrors the texture across the quad.
			foreach (var v in q.Vertices)
				v.texel = new Pointf2d(1 - v.texel.x, v.texel.y);
			var away = TestScene.render(scene, Phong, 0, 0);
			// The mirrored map must leave the centre less red than the map that tilts towards the
			// light.
			Assert.True(towards.R > away.R, towards + " " + away);
		}

		[Fact]
		public void CubeMapChangesPhongShading()
		{
			var scene = TestScene.create();
			var q = TestScene.add(scene, quad(), Color.Red, 0);
			// the specular highlight is in the middle, straight in front of the light
			var plain = TestScene.render(scene, Phong, 0, 0);
			// Six lime sides give the same colour in every direction, so any change comes from
			// applying the cube map at all.
			var sides = new Bitmap[6];
			for (int i = 0; i < 6; i++)
				sides[i] = TestScene.bitmap(8, 8, Color.Lime);
			q.properties["cubemap"].Value = new CubeMap(sides);
			Assert.NotEqual(plain, TestScene.render(scene, Phong, 0, 0));
		}
	}
}
