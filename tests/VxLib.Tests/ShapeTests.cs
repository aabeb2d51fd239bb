/*
 * Checks the geometry that shape constructors build, such as vertex, triangle and segment counts,
 * bounds, radii and the directions of normals. It also checks that clone, appendMirror, VxMorph
 * and ClipBoard copy or change shapes as expected. Two helpers do the geometric checks: outward
 * tests that each triangle's winding normal points away from the origin, and assertRadius tests
 * that each vertex lies at a given distance from it.
 */
using System;
using System.Linq;
using BrataLio;
using BrataLio.VxLib;
using Xunit;

namespace BrataLio.VxLib.Tests
{
	public class ShapeTests
	{
		/// <summary>
		/// Uses the cross product of two edges as the winding normal and requires it to point the
		/// same way as the vector from the origin to the triangle's centre.
		/// </summary>
		static bool outward(Shape s)
		{
			return s.Triangles.All(t => Vectorf4d.dot(Vectorf4d.cross(t.v2 - t.v1, t.v3 - t.v1), t.getCentrePoint() - Pointf4d.Origo()) > -0.01f); // degenerate pole triangles give 0
		}

		/// <summary>
		/// Checks each vertex's distance from the origin to two decimals.
		/// </summary>
		static void assertRadius(Shape s, float r)
		{
			foreach (var v in s.Vertices)
				Assert.Equal(r, (v - Pointf4d.Origo()).length(), 2);
		}

		[Fact]
		public void ParametricShapeTessellatesItsResolution()
		{
			// Resolution 4 by 3 gives (4 + 1) x (3 + 1) = 20 vertices and 2 x 4 x 3 = 24
			// triangles.
			var sphere = new SphereShape(50, 4, 3);
			Assert.Equal(5 * 4, sphere.Vertices.Count);
			Assert.Equal(2 * 4 * 3, sphere.Triangles.Count);
			assertRadius(sphere, 50);

			// Lines tessellation drops all triangles and gives 4 x 4 + 5 x 3 = 31 segments
			// instead.
			sphere.TesselateType = MeshShape.TriangulateType.Lines;
			Assert.Empty(sphere.Triangles);
			Assert.Equal(4 * 4 + 5 * 3, sphere.Segments.Count);
		}

		[Theory]
		[InlineData(Primitive.SeamType.Closed, 4, 2 + 5 * 3)]
		[InlineData(Primitive.SeamType.Open, 4, 4 + 5 * 3)]
		[InlineData(Primitive.SeamType.Open, 3, 4 + 4 * 3)]
		public void CapsuleClosesItsPoles(Primitive.SeamType seam, int xRes, int vertices)
		{
			var capsule = new Capsule(xRes, 4, 30, seam);
			Assert.Equal(vertices, capsule.Vertices.Count);
			Assert.Equal(2 * xRes * 3, capsule.Triangles.Count);
			// Every triangle must use vertices held in the capsule's own list.
			Assert.True(capsule.Triangles.All(t => capsule.Vertices.Contains(t.v1) && capsule.Vertices.Contains(t.v2) && capsule.Vertices.Contains(t.v3)));
			assertRadius(capsule, 30);
			// A clone keeps the seam type.
			Assert.Equal(seam, ((Primitive)capsule.clone()).Seam);
		}

		[Fact]
		public void QuadPrimitiveIsCentred()
		{
			// A 2 x 3 grid of size 10 gives 3 x 4 = 12 vertices and 2 x 2 x 3 = 12 triangles; it
			// spans -5 to 5 and faces +z.
			var quad = new Quad(2, 3, 10);
			Assert.Equal(12, quad.Vertices.Count);
			Assert.Equal(12, quad.Triangles.Count);
			Assert.Equal(-5f, quad.getConvexMin().x, 4);
			Assert.Equal(5f, quad.getConvexMax().y, 4);
			Assert.True(quad.Triangles.All(t => t.getNormal().z > 0.99f));
		}

		[Fact]
		public void CompositesAreClosedAndFaceOutwards()
		{
			// With 2 x 2 cells on a face there are 9 vertices and 8 triangles per face, and 6 x 9
			// vertices in all means faces share no vertices.
			var cube = new CubeShape(100, 2, 2);
			Assert.Equal(6 * 9, cube.Vertices.Count);
			Assert.Equal(6 * 8, cube.Triangles.Count);
			Assert.True(outward(cube));
			// Each of the six axis directions must be faced by exactly the 8 triangles of one
			// face.
			foreach (var axis in new[] { Vectorf4d.Right(), Vectorf4d.Left(), Vectorf4d.Up(), Vectorf4d.Down(), Vectorf4d.Back(), Vectorf4d.Forward() })
				Assert.Equal(8, cube.Triangles.Count(t => Vectorf4d.dot(t.getNormal(), axis) > 0.99f));

			// asColorCube gives 12 triangles and colours the 8 corners with distinct colours.
			var colorCube = new SimpleCubeShape(100).asColorCube();
			Assert.Equal(12, colorCube.Triangles.Count);
			Assert.True(outward(colorCube));
			Assert.True(colorCube.Vertices.All(v => v.hasColor));
			Assert.Equal(8, colorCube.Vertices.Select(v => v.color).Distinct().Count());

			var cone = new RigidConeShape(20, 40, 6, 2);
			// Every vertex after the first 7 x 3 = 21 lies at y = -20.
			Assert.True(cone.Vertices.Skip(7 * 3).All(v => Math.Abs(v.y + 20) < 0.001f));
			Assert.True(outward(cone));
			var tube = new RigidCylinderShape(20, 40, 6, 2);
			Assert.True(outward(tube));
			// The expected triangle count for 6 sides and 2 segments is 2 x 6 x 2 + 2 x 2 x 6 x 6
			// = 168.
			Assert.Equal(2 * 6 * 2 + 2 * 2 * 6 * 6, tube.Triangles.Count);
		}

		[Fact]
		public void OutlineShapesHaveTheirSegments()
		{
			var box2d = new SimpleBox2dShape(10, 20);
			Assert.Equal(4, box2d.Segments.Count);
			Assert.Equal(-10f, box2d.getConvexMin().y, 4);
			var box3d = new SimpleBox3dShape(10);
			Assert.Equal(12, box3d.Segments.Count);
			Assert.Equal(5f, box3d.getConvexMax().z, 4);
			var grid = new SimpleGridShape(100, 5);
			Assert.Equal(12, grid.Segments.Count);
			Assert.Equal(100f, grid.getConvexMax().x, 4);
			var segment = new SegmentShape(new Vertex(10, -20, 30), new Vertex(40, -50, 60));
			// Bounds are taken axis by axis, so min and max mix coordinates from both ends.
			Assert.Equal(new[] { 10f, -50f, 30f, 40f, -20f, 60f }, new[] { segment.getConvexMin().x, segment.getConvexMin().y, segment.getConvexMin().z, segment.getConvexMax().x, segment.getConvexMax().y, segment.getConvexMax().z });
		}

		[Fact]
		public void CloneIsDeep()
		{
			var sphere = new SphereShape(50, 4, 3);
			// A child shape, so the clone must copy children too.
			sphere.addItem(new SegmentShape(new Vertex(0, 0, 0), new Vertex(1, 1, 1)));
			// A tangent set by hand, so the clone must carry per-vertex attributes.
			sphere.Vertices[0].tangent = Vectorf4d.Right();
			var copy = sphere.clone();
			Assert.Equal(1f, copy.Vertices[0].tangent.x);
			Assert.True(copy.Triangles.All(t => copy.Vertices.Contains(t.v1) && copy.Vertices.Contains(t.v2) && copy.Vertices.Contains(t.v3)));
			// The child's segment must point at the cloned child's own vertex.
			Assert.Same(copy[0].Vertices[1], copy[0].Segments[0].v2);
			// Moving copied vertices must leave the original's unchanged.
			copy.Vertices[0].x += 10;
			copy[0].Vertices[1].x += 10;
			Assert.NotEqual(sphere.Vertices[0].x, copy.Vertices[0].x);
			Assert.Equal(1f, sphere[0].Vertices[1].x);
			Assert.Same(copy, copy[0].parentShape);
		}

		[Fact]
		public void AppendMirrorFlipsTheCopy()
		{
			var shape = new CompositeShape();
			// A quad with 2 x 1 cells has 4 triangles; appendMirror adds 4 more, and each faces
			// opposite to its source at index i + 4.
			shape.append(new QuadShape(10, 2, 1));
			shape.appendMirror();
			Assert.Equal(8, shape.Triangles.Count);
			for (int i = 0; i < 4; i++)
				Assert.Equal(-1f, Vectorf4d.dot(shape.Triangles[i].getNormal(), shape.Triangles[i + 4].getNormal()), 4);
		}

		[Fact]
		public void MorphReachesItsTargetThenStops()
		{
			var from = new QuadShape(10, 1, 1);
			var to = from.getApplyTransform(Matrixf4d.translation(4, 0, 0));
			// A morph towards a copy moved 4 in x, run in 4 steps.
			var morph = new VxMorph(from, to, 4);
			for (int i = 0; i < 4; i++)
				morph.morph();
			// After 4 steps the vertices have reached the target but isMorphing is still true; the
			// fifth call ends it without moving past the target.
			Assert.True(morph.isMorphing);
			Assert.Equal(to.Vertices[3].x, morph.Vertices[3].x, 4);
			morph.morph();
			Assert.False(morph.isMorphing);
			Assert.Equal(to.Vertices[3].x, morph.Vertices[3].x, 4);

			// A morph towards a sphere instead of a matching quad is not morphing at all from the
			// start.
			Assert.False(new VxMorph(from, new SphereShape(5, 2, 2), 4).isMorphing);
		}

		[Fact]
		public void ClipBoardPopsDeepCopies()
		{
			ClipBoard.push(new SphereShape(50, 4, 3));
			// Two pops after one push give two separate deep copies, so pop leaves the pushed
			// shape on the clipboard.
			var a = ClipBoard.pop();
			var b = ClipBoard.pop();
			Assert.NotSame(a, b);
			Assert.NotSame(a.Vertices[0], b.Vertices[0]);
			Assert.Equal(a.Vertices.Count, b.Vertices.Count);
			ClipBoard.clear();
			Assert.False(ClipBoard.hasObject());
		}
	}
}
