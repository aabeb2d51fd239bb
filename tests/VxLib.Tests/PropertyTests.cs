/*
 * Edits shape properties the way a PropertyGrid does, through TypeDescriptor and the descriptors
 * each bag returns. The tests check that changes reach the shape's material, diffuse map and cube
 * map. entry looks a descriptor up by name, and material reads the shape's current Material.
 */
using System.ComponentModel;
using System.Drawing;
using BrataLio.VxLib;
using Xunit;

namespace BrataLio.VxLib.Tests
{
	// shape properties as a PropertyGrid edits them
	public class PropertyTests
	{
		static PropertyDescriptor entry(object bag, string name)
		{
			return TypeDescriptor.GetProperties(bag)[name];
		}

		static Material material(Shape s)
		{
			return (Material)s.properties["material"].Value;
		}

		[Fact]
		public void MaterialOptionsEditTheMaterial()
		{
			// The names array holds seven items, so an extra descriptor makes the loop throw; the
			// order must be Presence, Preset, then the five material fields.
			var shape = new SphereShape(10, 4, 4);
			var bag = shape.MaterialOptions;
			var names = new string[7];
			int i = 0;
			foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(bag))
				names[i++] = pd.Name;
			Assert.Equal(new[] { "Presence", "Preset", "Ambient", "Diffuse", "Specular", "Shinyness", "Alpha" }, names);

			// Setting a Color must store its ARGB value in the Material, and reading it must give
			// a Color back.
			entry(bag, "Diffuse").SetValue(bag, Color.Red);
			Assert.Equal(ARGB.fromColor(Color.Red), material(shape).Diffuse);
			Assert.Equal(Color.Red.ToArgb(), ((Color)entry(bag, "Diffuse").GetValue(bag)).ToArgb());

			// Descriptors fetched by separate calls must be equal for the same entry, and unequal
			// to null and to a descriptor of another object.
			var diffuse = entry(bag, "Diffuse");
			Assert.True(diffuse.Equals(entry(bag, "Diffuse")));
			Assert.False(diffuse.Equals(null));
			Assert.False(diffuse.Equals(TypeDescriptor.GetProperties(shape)[0]));
		}

		[Fact]
		public void PresetReadsBackAndKeepsAlpha()
		{
			// Preset starts null. Alpha is set first, and picking Gold must keep alpha 100 while
			// taking Gold's colours rather than Ruby's.
			var shape = new SphereShape(10, 4, 4);
			var bag = shape.MaterialOptions;
			Assert.Null(entry(bag, "Preset").GetValue(bag));
			entry(bag, "Alpha").SetValue(bag, (byte)100);
			entry(bag, "Preset").SetValue(bag, Materials.MaterialPreset.Gold);
			Assert.Equal(Materials.MaterialPreset.Gold, entry(bag, "Preset").GetValue(bag));
			Assert.Equal((byte)100, material(shape).Alpha);
			Assert.NotEqual(Materials.fromPreset(Materials.MaterialPreset.Ruby).Diffuse, material(shape).Diffuse);
		}

		[Fact]
		public void ClonedShapeHasAMaterialOfItsOwn()
		{
			// Editing the copy's diffuse colour must leave the original's default blue unchanged.
			var shape = new SphereShape(10, 4, 4);
			var copy = shape.clone();
			entry(copy.MaterialOptions, "Diffuse").SetValue(copy.MaterialOptions, Color.Lime);
			Assert.Equal(ARGB.fromColor(Color.Lime), material(copy).Diffuse);
			Assert.Equal(ARGB.fromColor(Color.Blue), material(shape).Diffuse);
		}

		[Fact]
		public void DiffuseImageMakesAReadableMap()
		{
			// Filtering stays read-only until an image is set. The image must become a readable
			// DiffuseMap, unlock Filtering and pass its setting on; a null image must clear the
			// map and lock Filtering again.
			var shape = new SphereShape(10, 4, 4);
			var bag = shape.DiffuseMapOptions;
			Assert.True(entry(bag, "Filtering").IsReadOnly);
			var img = new Bitmap(4, 4);
			using (var g = Graphics.FromImage(img)) g.Clear(Color.Orange);
			entry(bag, "Image").SetValue(bag, img);

			var map = (DiffuseMap)shape.properties["diffusemap"].Value;
			map.beginRead();
			Assert.Equal(ARGB.fromColor(Color.Orange), map.read(0.5f, 0.5f));
			map.endRead();
			Assert.False(entry(bag, "Filtering").IsReadOnly);
			entry(bag, "Filtering").SetValue(bag, Map.FilterMode.Nearest);
			Assert.Equal(Map.FilterMode.Nearest, map.Filtering);
			// Writing the same map back must leave it readable.
			shape.properties["diffusemap"].Value = map;
			map.beginRead();
			Assert.Equal(ARGB.fromColor(Color.Orange), map.read(0.5f, 0.5f));
			map.endRead();

			entry(bag, "Image").SetValue(bag, null);
			Assert.Null(shape.properties["diffusemap"].Value);
			Assert.True(entry(bag, "Filtering").IsReadOnly);

			// Assigning DefaultValue after another image must restore the 2-pixel-wide default.
			var image = new ShapeProperty("image", new Bitmap(2, 2), false, ShapeProperty.PresenceState.Present);
			image.Value = img;
			image.Value = image.DefaultValue;
			Assert.Equal(2, ((Bitmap)image.Value).Width);
		}

		[Fact]
		public void MergeLetsInheritedEntriesTakeTheParents()
		{
			// The test expects a fresh Shape's material to give way to the parent's in merge,
			// while a shape given its own material keeps it.
			var parent = new Shape();
			parent.properties["material"].Value = new Material(Color.Red);
			var inheriting = new Shape();
			var own = new Shape();
			own.properties["material"].Value = new Material(Color.Lime);

			var merged = ShapePropertyBag.merge(parent.properties, inheriting.properties);
			Assert.Same(parent.properties["material"].Value, merged["material"].Value);
			// Entries the parent does not replace, such as label, stay the child's own objects.
			Assert.Same(inheriting.properties["label"], merged["label"]);
			merged = ShapePropertyBag.merge(parent.properties, own.properties);
			Assert.Same(own.properties["material"].Value, merged["material"].Value);

			// Merging into an empty parent must keep the shape's entries unchanged.
			var start = ShapePropertyBag.merge(new ShapePropertyBag(null, null), parent.properties);
			Assert.Same(parent.properties["visibility"], start["visibility"]);
		}

		[Fact]
		public void SixCubeSidesYieldACubeMap()
		{
			// Sets the six sides one by one through the Sides sub-bag; the cube map must stay null
			// until the last side, then exist with Filtering unlocked. Left reads X-, lime, and
			// Back reads Z+, aqua.
			var shape = new SphereShape(10, 4, 4);
			var options = shape.CubeMapOptions;
			var sides = entry(options, "Sides").GetValue(options);
			var colors = new[] { Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Aqua, Color.Fuchsia };
			var names = new[] { "X+", "X-", "Y+", "Y-", "Z+", "Z-" };
			for (int i = 0; i < 6; i++)
			{
				Assert.Null(shape.properties["cubemap"].Value);
				var side = new Bitmap(4, 4);
				using (var g = Graphics.FromImage(side)) g.Clear(colors[i]);
				entry(sides, names[i]).SetValue(sides, side);
			}
			var cube = (CubeMap)shape.properties["cubemap"].Value;
			Assert.False(entry(options, "Filtering").IsReadOnly);
			cube.beginRead();
			Assert.Equal(ARGB.fromColor(Color.Lime), cube.read(Vectorf4d.Left()));
			Assert.Equal(ARGB.fromColor(Color.Aqua), cube.read(Vectorf4d.Back()));
			cube.endRead();
		}
	}
}
