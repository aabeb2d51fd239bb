/*
 * Checks transforms: shape placement, rotation direction, points against directions under
 * translation, and the camera's model-view matrix and orbit moves.
 */
using BrataLio.VxLib;
using Xunit;

namespace BrataLio.VxLib.Tests
{
	public class MatrixTests
	{
		[Fact]
		public void ConeShapeIsScaledThenCentred()
		{
			// The expected y bounds are half of 150 on each side of the origin.
			var cone = new ConeShape(50, 150, 8, 4);
			Assert.Equal(-75f, cone.getConvexMin().y, 3);
			Assert.Equal(75f, cone.getConvexMax().y, 3);
		}

		[Fact]
		public void QuarterTurnAboutUpIsRightHanded()
		{
			// The axis (0,5,0) is normalised to (0,1,0), so c = 0, s = 1, t = 1. The third row's
			// first entry is t·ax·az − s·ay = −1, which sends (1,0,0) to (0,0,−1).
			var p = Matrixf4d.rotation(Mathf.PiHalf, new Vectorf4d(0, 5, 0)) * new Pointf4d(1, 0, 0);
			Assert.Equal(0f, p.x, 4);
			Assert.Equal(0f, p.y, 4);
			Assert.Equal(-1f, p.z, 4);
		}

		[Fact]
		public void DirectionIgnoresTranslationPointDoesNot()
		{
			var m = Matrixf4d.translation(5, 6, 7);
			// The test expects the translation column to leave the vector unchanged but move the
			// point (1,0,0) to (6,6,7).
			var v = m * new Vectorf4d(1, 0, 0);
			var p = m * new Pointf4d(1, 0, 0);
			Assert.Equal(new[] { 1f, 0f, 0f }, new[] { v.x, v.y, v.z });
			Assert.Equal(new[] { 6f, 6f, 7f }, new[] { p.x, p.y, p.z });
		}

		[Fact]
		public void ModelViewPutsLookAtInFrontOfTheCamera()
		{
			// The look-at point must land on the view axis at −distanceToObject.
			var camera = new Camera(new Frustum(new Viewspace(398, 323, -1, -2000), -500), new Pointf4d(200, 200, 500), new Pointf4d(10, 20, 30));
			var p = camera.ModelViewMx * camera.LookAt;
			Assert.Equal(0f, p.x, 2);
			Assert.Equal(0f, p.y, 2);
			Assert.Equal(-camera.distanceToObject, p.z, 2);
		}

		[Fact]
		public void OrbitingKeepsTheDistance()
		{
			// Each orbit move, relative to the target or to the position, must keep the
			// camera-to-target distance.
			var camera = new Camera(new Frustum(new Viewspace(398, 323, -1, -2000), -500), new Pointf4d(200, 200, 500), Pointf4d.Origo());
			float d = camera.distanceToObject;
			camera.pitchRelTarget(0.3f);
			camera.yawRelTarget(1.1f);
			Assert.Equal(d, camera.distanceToObject, 2);
			camera.pitchRelPosition(0.3f);
			camera.yawRelPosition(-0.7f);
			Assert.Equal(d, camera.distanceToObject, 2);
		}
	}
}
