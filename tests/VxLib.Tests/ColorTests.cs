/*
 * Checks the light models and the ARGB, Blend and Utils helpers they use, with a light at
 * (0,0,100) over surfaces at the origin. Colours are 32-bit ARGB values with alpha in the top
 * byte, and black and white here are opaque. The asserts pin exact byte results, so a change to
 * any rounding step in the helpers shows up here.
 */
using System.Drawing;
using BrataLio.VxLib;
using BrataLio.VxLib.Light;
using Xunit;

namespace BrataLio.VxLib.Tests
{
	// lights, colours and the small helpers they rest on
	public class ColorTests
	{
		const uint black = 0xFF000000, white = 0xFFFFFFFF;
		/// <summary>
		/// With the light on the +z side, Back() normals face it and Forward() normals face away.
		/// </summary>
		static readonly Pointf4d light = new Pointf4d(0, 0, 100);

		/// <summary>
		/// A normal facing away gets only the material's ambient colour, while facing the light
		/// gives red above 240 and no green. A view direction of Back adds a white highlight that
		/// lifts green above 200; a view of Right gives the same result as no view direction.
		/// </summary>
		[Fact]
		public void PhongLightAddsDiffuseAndSpecular()
		{
			var phong = new PhongLight(light, white);
			var material = new Material(Color.Red);
			uint facing = phong.illuminate(material, Vectorf4d.Back(), Pointf4d.Origo());
			uint away = phong.illuminate(material, Vectorf4d.Forward(), Pointf4d.Origo());
			Assert.Equal(material.Ambient, away);
			Assert.True(ARGB.getRed(facing) > 240 && ARGB.getGreen(facing) == 0, ARGB.ToString(facing));
			uint shiny = phong.illuminate(material, Vectorf4d.Back(), Vectorf4d.Back(), Pointf4d.Origo());
			Assert.True(ARGB.getGreen(shiny) > 200, ARGB.ToString(shiny));
			Assert.Equal(facing, phong.illuminate(material, Vectorf4d.Back(), Vectorf4d.Right(), Pointf4d.Origo()));

			// At HalfLifeDistance 50 the light 100 units away is weakened enough that even the
			// highlight on a black material keeps green under 100.
			phong.HalfLifeDistance = 50;
			uint far = phong.illuminate(new Material(Color.Black), Vectorf4d.Back(), Vectorf4d.Back(), Pointf4d.Origo());
			Assert.True(ARGB.getGreen(far) < 100, ARGB.ToString(far));

			// DecIntensity 0 must leave RGB black; OR-ing with black sets alpha to 255 so that
			// only RGB is compared.
			phong.DecIntensity = 0;
			Assert.Equal(black, phong.illuminate(material, Vectorf4d.Back(), Pointf4d.Origo()) | black);
		}

		/// <summary>
		/// With a half-life distance of 100 and the light 100 away, white drops to about half, 127
		/// give or take 1; HalfLifeDistance 0 is expected to give full white.
		/// </summary>
		[Fact]
		public void DiffuseLightHalvesAtTheHalfLifeDistance()
		{
			var diffuse = new DiffuseLight(light, white, 100);
			Assert.Equal(127, ARGB.getRed(diffuse.illuminate(black, white, Vectorf4d.Back(), Pointf4d.Origo())), 1f);
			Assert.Equal(black, diffuse.illuminate(black, white, Vectorf4d.Forward(), Pointf4d.Origo()));
			diffuse.HalfLifeDistance = 0;
			Assert.Equal(white, diffuse.illuminate(black, white, Vectorf4d.Back(), Pointf4d.Origo()));
		}

		/// <summary>
		/// Ambient light at intensity 0.5 gives 127 grey whatever the normal or distance. A
		/// constant light 1000 units off still gives full white when facing it and black when
		/// facing away. Intensity 3 is expected to clamp to 1.
		/// </summary>
		[Fact]
		public void AmbientAndConstantLightsDoNotDecay()
		{
			var ambient = new AmbientLight(white) { Intensity = 0.5f };
			Assert.Equal(ARGB.fromBytes(255, 127, 127, 127), ambient.illuminate(black, white, Vectorf4d.Forward(), new Pointf4d(0, 0, -1000)));
			var constant = new ConstantLight(light, white);
			Assert.Equal(white, constant.illuminate(black, white, Vectorf4d.Back(), new Pointf4d(0, 0, -1000)));
			Assert.Equal(black, constant.illuminate(black, white, Vectorf4d.Forward(), new Pointf4d(0, 0, -1000)));
			ambient.Intensity = 3;
			Assert.Equal(1f, ambient.Intensity);
		}

		/// <summary>
		/// fromBytes takes alpha, red, green, blue in that order. setAlpha(0.5f) must give 127, not
		/// 128, and invert flips only RGB (255−20 = 235), keeping alpha 10.
		/// </summary>
		[Fact]
		public void ArgbSplitsAndJoinsChannels()
		{
			uint c = ARGB.fromBytes(10, 20, 30, 40);
			Assert.Equal(new byte[] { 10, 20, 30, 40 }, new[] { ARGB.getAlpha(c), ARGB.getRed(c), ARGB.getGreen(c), ARGB.getBlue(c) });
			Assert.Equal(ARGB.fromBytes(128, 20, 30, 40), ARGB.setAlpha(c, (byte)128));
			Assert.Equal(ARGB.fromBytes(127, 20, 30, 40), ARGB.setAlpha(c, 0.5f));
			Assert.Equal(ARGB.fromBytes(10, 235, 225, 215), ARGB.invert(c));
			// copyRGBFrom and copyAlphaFrom copy the named part from the second argument into the
			// first.
			Assert.Equal(ARGB.fromBytes(255, 20, 30, 40), ARGB.copyRGBFrom(white, c) | black);
			Assert.Equal(ARGB.fromBytes(10, 255, 255, 255), ARGB.copyAlphaFrom(white, c));
			Assert.Equal(Color.FromArgb(10, 20, 30, 40), ARGB.toColor(c));
			Assert.Equal(c, ARGB.fromColor(ARGB.toColor(c)));
			Assert.True(ARGB.isOpaque(white) && !ARGB.isOpaque(c) && ARGB.IsTransparent(0x00123456));
			Assert.Equal("10,20,30,40", ARGB.ToString(c));
		}

		/// <summary>
		/// blendRGB at 0.5 takes 128 halfway to black, 64. blendARGB of white and fully transparent
		/// black gives 128 in every channel. blendRGBbyAlpha weights by the first colour's alpha of
		/// 128, so red must come out 129 and blue 126. blend3RGB of white and two blacks gives 85.
		/// </summary>
		[Fact]
		public void BlendMixesColoursBothWays()
		{
			Assert.Equal(ARGB.fromBytes(255, 64, 64, 64), Blend.blendRGB(ARGB.fromBytes(255, 128, 128, 128), black, 0.5f));
			Assert.Equal(ARGB.fromBytes(128, 128, 128, 128), Blend.blendARGB(white, 0x00000000, 0.5f));
			uint half = Blend.blendRGBbyAlpha(ARGB.fromBytes(128, 255, 0, 0), ARGB.fromBytes(255, 0, 0, 255));
			Assert.True(ARGB.getRed(half) == 129 && ARGB.getBlue(half) == 126, ARGB.ToString(half));
			Assert.Equal(85, Blend.blend3A(255, 0, 1f / 3, 0, 1f / 3), 1f);
			Assert.Equal(ARGB.fromBytes(255, 85, 85, 85), Blend.blend3RGB(white, black, black));

			// For every count from 1 to 8, blending equal colours must return that colour; an
			// empty array gives 0.
			for (int n = 1; n <= 8; n++)
			{
				var same = new uint[n];
				for (int i = 0; i < n; i++)
					same[i] = 0xFF336699;
				Assert.Equal(0xFF336699, Blend.blendRGB(same));
				Assert.Equal(0xFF336699, Blend.blendARGB(same));
			}
			// Mixed inputs only need to land in a middle band, 60 to 195.
			Assert.InRange(ARGB.getRed(Blend.blendRGB(new[] { white, white, white, black, black, black })), 60, 195);
			Assert.InRange(ARGB.getAlpha(Blend.blendARGB(new[] { white, white, 0u, 0u, white, 0u, 0u })), 60, 195);
			Assert.Equal(0u, Blend.blendRGB(new uint[0]));
		}

		[Fact]
		public void UtilsAndNormalList()
		{
			Assert.Equal(1f, Utils.clampf(3, 0, 1));
			Assert.Equal(-2, Utils.clampi(-5, -2, 4));
			Assert.Equal(2, Utils.countIf(new[] { 1, 2, 3, 4 }, i => i > 2));
			// A dotted name yields its last part, and a name with no dot gives "unidentified
			// type".
			Assert.Equal("Color", Utils.clipType("System.Drawing.Color"));
			Assert.Equal("unidentified type", Utils.clipType("Color"));
			Assert.True(Utils.isEven(4) && !Utils.isEven(3));

			// The resultant of Right and Up must be their normalised sum, about 0.7071 on x and y;
			// afterwards Right().x must still be 1.
			var normals = new NormalList { Vectorf4d.Right(), Vectorf4d.Up() };
			var r = normals.getResultant(Vectorf4d.ZeroVector());
			Assert.Equal(0.7071f, r.x, 4);
			Assert.Equal(0.7071f, r.y, 4);
			Assert.Equal(1f, Vectorf4d.Right().x);
		}
	}
}
