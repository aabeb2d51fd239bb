/*
 * Checks Scene bookkeeping, camera and frustum settings, plane clipping and the wireframe
 * renderer. Each scene comes from TestScene.create, whose fixed layout holds the camera, axes,
 * bounding box, aligner, item list, mesh design tool and light at indices 0 to 6. Tests add shapes
 * to scene.Items and then call preRender, track or a renderer to see the effect. The clip helper
 * wraps Frustum.clipTriangles and the count helper wraps WfRenderer, so tests can assert on
 * surviving triangles or on numbers of matching pixels.
 */
using System.Drawing;
using System.Linq;
using BrataLio.VxLib;
using BrataLio.VxLib.Bitmapping;
using BrataLio.VxLib.Light;
using Xunit;

namespace BrataLio.VxLib.Tests
{
	public class SceneTests
	{
		/// <summary>
		/// Adds a 100-unit SimpleCubeShape to the item list, moved x units along the x axis.
		/// </summary>
		static Shape cubeAt(Scene scene, float x)
		{
			var cube = new SimpleCubeShape(100);
			cube.translate(Matrixf4d.translation(x, 0, 0));
			scene.Items.addItem(cube);
			return cube;
		}

		[Fact]
		public void SceneHoldsItsParts()
		{
			var scene = TestScene.create();
			// Seven built-in items exist before any user shape is added; they are checked by index
			// below.
			Assert.Equal(7, scene.countItems());
			Assert.IsType<Camera>(scene[0]);
			Assert.IsType<AxesShape>(scene[1]);
			Assert.IsType<OBBShape>(scene[2]);
			Assert.IsType<AlignShape>(scene[3]);
			Assert.Same(scene.Items, scene[4]);
			Assert.Same(scene.MeshDesignTool, scene[5]);
			Assert.IsType<PhongLight>(scene[6]);
			// The Color form and the packed ARGB form of the background must agree.
			Assert.Equal(ARGB.fromColor(scene.BackgroundColorC), scene.BackgroundColorU);
		}

		[Fact]
		public void SelectedItemGetsTheBoxAndTheAligner()
		{
			var scene = TestScene.create();
			var cube = cubeAt(scene, 50);
			scene.SelectedItem = cube;
			// preRender passes the selected item on to the bounding box and the aligner.
			scene.preRender();
			var obb = (OBBShape)scene[2];
			var aligner = (AlignShape)scene[3];
			Assert.Same(cube, obb.TargetShape);
			Assert.Same(cube, aligner.TargetShape);
			// The box takes the cube's offset of 50 in x.
			Assert.Equal(50f, obb.Transform.getOffset().x);
			Assert.True(obb.getConvexMax().x > 50 && obb.getConvexMin().y < -50);
			// The first segment of the aligner's third part ends at the cube's x.
			Assert.Equal(50f, aligner[2].Segments[0].v2.x);

			// Clearing empties the item list and points the selection, the box and the aligner
			// back at the scene itself.
			scene.clearScene();
			Assert.Equal(0, scene.Items.countItems());
			Assert.Same(scene, scene.SelectedItem);
			Assert.Same(scene, obb.TargetShape);
			Assert.Same(scene, aligner.TargetShape);
		}

		[Fact]
		public void PreRenderUpdatesShapesThatNeedIt()
		{
			var scene = TestScene.create();
			// A patch with 25 vertices, a 5 x 5 grid.
			var patch = new BezierPatchShape(100, 4);
			scene.Items.addItem(patch);
			Assert.Equal(25, patch.Vertices.Count);
			patch.clone();
			// Raises one control point; the tessellated vertices stay flat until the patch is
			// marked for update.
			patch.CoreVertices[5].z = 100;
			// Without needUpdate set, preRender leaves the surface flat.
			scene.preRender();
			Assert.Equal(0f, patch.Vertices.Max(v => v.z));
			patch.needUpdate = true;
			// With the flag set, preRender rebuilds the vertices from the raised control point and
			// then clears the flag.
			scene.preRender();
			Assert.True(patch.Vertices.Max(v => v.z) > 10);
			Assert.False(patch.needUpdate);
		}

		[Fact]
		public void TrackAimsTheCameraOnlyWhenOn()
		{
			var scene = TestScene.create();
			scene.SelectedItem = cubeAt(scene, 50);
			// TrackItem is off, so track leaves the look-at point at the origin.
			scene.track();
			Assert.Equal(0f, scene.camera.LookAt.x);
			scene.TrackItem = true;
			scene.track();
			Assert.Equal(50f, scene.camera.LookAt.x);
		}

		[Fact]
		public void CameraZoomsAndPans()
		{
			var camera = TestScene.create().camera;
			camera.LookAt = new Pointf4d(10, 0, 0);
			float d = camera.distanceToObject;
			// zoomRelTarget(2) doubles the distance to the look-at point, checked to two decimals.
			camera.zoomRelTarget(2);
			Assert.Equal(2 * d, camera.distanceToObject, 2);
			camera.panToOrigo();
			Assert.Equal(0f, camera.LookAt.x);
		}

		/// <summary>
		/// Builds one triangle at (x, 0, z) with unit legs in x and y, runs it through the frustum
		/// and returns the triangles that survive clipping.
		/// </summary>
		static ListC<Triangle> clip(Frustum frustum, float x, float z)
		{
			var vertices = new ListC<Vertex> { new Vertex(x, 0, z), new Vertex(x + 1, 0, z), new Vertex(x, 1, z) };
			var triangles = new ListC<Triangle> { new Triangle(vertices[0], vertices[1], vertices[2]) };
			return frustum.clipTriangles(ref triangles, ref vertices);
		}

		[Fact]
		public void CameraPlanesRebuildTheFrustum()
		{
			var camera = TestScene.create().camera;
			// z = -50 lies between the default near plane at -1 and the far plane at -2000.
			Assert.Single(clip(camera.Frustum, 0, -50));
			// With the near plane at -100, z = -50 is in front of it, so the triangle is cut away.
			camera.NearPlane = -100;
			Assert.Empty(clip(camera.Frustum, 0, -50));
			camera.FarPlane = -300;
			Assert.Empty(clip(camera.Frustum, 0, -500));
			// With focal length -500 the half-width of 99 shrinks to 99 * 250 / 500 = 49.5 at
			// depth 250, so x = 150 is outside the view; with -100 it grows to 247.5 and the
			// triangle is kept.
			Assert.Empty(clip(camera.Frustum, 150, -250));
			camera.FocalLength = -100;
			Assert.Single(clip(camera.Frustum, 150, -250));
			// With focal length -100, a point at depth -250 projects with w = 250 / 100 = 2.5.
			Assert.Equal(2.5f, (camera.ProjectionMx * new Pointf4d(0, 0, -250)).w, 4);
		}

		[Fact]
		public void PlaneClipsTrianglesAndSegments()
		{
			// The plane x = 0 with its normal along +x keeps the side where x >= 0.
			var plane = new Plane(Vectorf4d.Right(), 0f);
			Vertex a = new Vertex(-1, 0, 0), b = new Vertex(1, 0, 0), c = new Vertex(1, 1, 0), d = new Vertex(-1, 1, 0);
			var vertices = new ListC<Vertex> { a, b, c, d };
			// Triangles a-b-c and a-c-d straddle the plane, and the third lies wholly at negative
			// x: the first is cut to a quad of 2 triangles, the second to 1, and the third is
			// dropped, giving 3.
			var triangles = new ListC<Triangle> { new Triangle(a, b, c), new Triangle(a, c, d), new Triangle(a, d, new Vertex(-2, 0, 0)) };
			var result = plane.clipTriangles(ref triangles, ref vertices);
			Assert.Equal(3, result.Count);
			Assert.True(result.All(t => t.v1.x >= 0 && t.v2.x >= 0 && t.v3.x >= 0));
			// Vertices left wholly behind the plane are removed from the vertex list passed by
			// ref.
			Assert.DoesNotContain(a, vertices);
			Assert.DoesNotContain(d, vertices);

			// Segment a-c crosses the plane, and a-d lies wholly behind it.
			var segments = new ListC<Segment> { new Segment(a, c), new Segment(a, d) };
			var clipped = plane.clipSegments(ref segments, ref vertices);
			Assert.Single(clipped);
			// a (-1, 0) to c (1, 1) crosses x = 0 at its midpoint, (0, 0.5).
			Assert.Equal(0f, clipped[0].v1.x, 4);
			Assert.Equal(0.5f, clipped[0].v1.y, 4);
			// The kept end is the original vertex c itself.
			Assert.Same(c, clipped[0].v2);
		}

		/// <summary>
		/// Renders with a new WfRenderer into a new map and counts the pixels of the 200 x 200
		/// image that match col exactly.
		/// </summary>
		static int count(Scene scene, Color col, bool normals = false)
		{
			var map = TestScene.map();
			new WfRenderer(map) { RenderNormals = normals }.renderScene(scene);
			int n = 0;
			for (int x = 0; x < 200; x++)
				for (int y = 0; y < 200; y++)
					if (map.InnerBitmap.GetPixel(x, y).ToArgb() == col.ToArgb())
						n++;
			return n;
		}

		[Fact]
		public void WireframeDrawsVisibleFrontEdgesInTheirColours()
		{
			var scene = TestScene.create();
			var quad = TestScene.add(scene, new QuadShape(100, 1, 1), Color.Red, 0);
			var map = TestScene.map();
			var renderer = new WfRenderer(map);
			// x = -50 lies on the quad's left edge, drawn in its material red.
			Assert.Equal(Color.Red.ToArgb(), TestScene.render(scene, renderer, map, -50, 0).ToArgb());
			// Pixel (60, 89) is world (-40, 10), inside the quad; a wireframe leaves it black.
			Assert.Equal(Color.Black.ToArgb(), map.InnerBitmap.GetPixel(60, 89).ToArgb());
			// With RenderNormals off, no yellow pixels are drawn.
			Assert.Equal(0, count(scene, Color.Yellow));

			// Turns the quad 1 radian about the up axis, so its normals no longer point straight
			// at the camera and show as yellow lines.
			quad.rotate(Matrixf4d.rotation(1, Vectorf4d.Up()));
			Assert.True(count(scene, Color.Yellow, true) > 5);

			quad.Visibility = ShapeProperty.Visibility.Invisible;
			Assert.Equal(0, count(scene, Color.Red));

			var back = new CompositeShape();
			// The flipped quad faces away from the camera, so, as with the invisible one, none of
			// its red edges is drawn.
			back.append(new QuadShape(100, 1, 1)).flip();
			TestScene.add(scene, back, Color.Red, 0);
			Assert.Equal(0, count(scene, Color.Red));
		}

		[Fact]
		public void WireframeClearsTheSameMapForTheNextPicture()
		{
			var scene = TestScene.create();
			var quad = TestScene.add(scene, new QuadShape(100, 1, 1), Color.Red, 0);
			var map = TestScene.map();
			var renderer = new WfRenderer(map);
			Assert.Equal(Color.Red.ToArgb(), TestScene.render(scene, renderer, map, -50, 0).ToArgb());
			quad.Visibility = ShapeProperty.Visibility.Invisible;
			// The second picture reuses the renderer and the map, and it must not keep the earlier
			// red edge.
			Assert.Equal(Color.Black.ToArgb(), TestScene.render(scene, renderer, map, -50, 0).ToArgb());
		}
	}
}
