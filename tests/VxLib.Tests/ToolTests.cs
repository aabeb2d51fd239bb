/*
 * Checks Tracker3d mouse handling and the MeshDesigner. The drag helper rebuilds the shared static
 * state on every call: a new test scene with one quad selected in the scene and in an activated
 * mesh designer that has its first vertex selected, then a grip, one move, a drop and a further
 * move after release. Assertions then read the camera or the quad's transform, so every expected
 * number comes from the default drag of 20 pixels right and 30 down from (100, 100). The
 * MeshDesigner tests build their own designers on separate quads.
 */
using System.Windows.Forms;
using BrataLio;
using BrataLio.VxLib;
using Xunit;

namespace BrataLio.VxLib.Tests
{
	// the mouse tracker and the mesh designer
	public class ToolTests
	{
		/// <summary>
		/// Set by drag and read by the assert helpers; each drag replaces both, so no test sees the
		/// result of an earlier drag.
		/// </summary>
		static Scene scene;
		static Shape item;

		static void drag(Tracker3d.TrackMode mode, MouseButtons button, int x = 100, int y = 100, int toX = 120, int toY = 130)
		{
			scene = TestScene.create();
			item = new QuadShape(100, 1, 1);
			scene.Items.addItem(item);
			scene.SelectedItem = item;
			scene.MeshDesignTool.TargetShape = item;
			scene.MeshDesignTool.activate();
			// Selects the current vertex, vertex 0, which TranslatePoint then moves.
			scene.MeshDesignTool.toggleSelection();
			var tracker = new Tracker3d(scene) { TrackingMode = mode };
			// The click count is 1 on grip and 0 on move.
			tracker.grip(new MouseEventArgs(button, 1, x, y, 0));
			tracker.move(new MouseEventArgs(button, 0, toX, toY, 0));
			tracker.drop();
			Assert.False(tracker.isEngaged);
			// A far move after the drop would change the result if the tracker had stayed engaged.
			tracker.move(new MouseEventArgs(button, 0, 300, 300, 0));
		}

		static void assertCamera(float distance, float positionZ, float lookAtX)
		{
			Assert.Equal(distance, scene.camera.distanceToObject, 1);
			Assert.Equal(positionZ, scene.camera.Position.z, 1);
			Assert.Equal(lookAtX, scene.camera.LookAt.x, 1);
		}

		static void assertItem(float x, float y, float z, float sx, float sz)
		{
			var offset = item.Transform.getOffset();
			var scale = item.Transform.getScaling();
			Assert.Equal(new[] { x, y, z, sx, sz }, new[] { offset.x, offset.y, offset.z, scale.x, scale.z });
		}

		[Fact]
		public void PanOrbitsAndZooms()
		{
			// A left-button pan orbits the camera: it leaves z = 500 but stays 500 from the
			// origin.
			drag(Tracker3d.TrackMode.Pan, MouseButtons.Left);
			Assert.NotEqual(500f, scene.camera.Position.z);
			assertCamera(500, scene.camera.Position.z, 0);
			// A right-button pan zooms: the 30-pixel drag down moves the camera from 500 to 650, a
			// factor of 1.3.
			drag(Tracker3d.TrackMode.Pan, MouseButtons.Right);
			assertCamera(650, 650, 0);
			// The same 30-pixel drag started at y = 0 leaves the distance at 500.
			drag(Tracker3d.TrackMode.Pan, MouseButtons.Right, 100, 0, 100, 30);
			assertCamera(500, 500, 0);
			drag(Tracker3d.TrackMode.LookAt, MouseButtons.Right, 100, 100, 100, 0);
			assertCamera(500, 500, 0);
		}

		[Fact]
		public void LookAtTurnsAndMovesTheTarget()
		{
			drag(Tracker3d.TrackMode.LookAt, MouseButtons.Left);
			Assert.NotEqual(0f, scene.camera.LookAt.x);
			assertCamera(500, 500, scene.camera.LookAt.x);
			drag(Tracker3d.TrackMode.LookAt, MouseButtons.Right);
			// A right-button LookAt drag divides the distance by 1.3, the inverse of the pan zoom.
			assertCamera(500 / 1.3f, 500, 0);
		}

		[Fact]
		public void TranslateScaleAndRotateTheSelectedItem()
		{
			drag(Tracker3d.TrackMode.Translate, MouseButtons.Left);
			// The 20-pixel drag to the right moves the quad 40 in x.
			assertItem(40, 0, 0, 1, 1);
			drag(Tracker3d.TrackMode.Translate, MouseButtons.Right);
			// The 30-pixel drag down moves it 60 down in y.
			assertItem(0, -60, 0, 1, 1);
			drag(Tracker3d.TrackMode.Scale, MouseButtons.Left);
			// Scale grows by the pixel move over 100: 1 + 20/100 = 1.2 in x and 1 + 30/100 = 1.3
			// in z.
			assertItem(0, 0, 0, 1.2f, 1.3f);
			drag(Tracker3d.TrackMode.Scale, MouseButtons.Right);
			// A right scale sets y to 100 / 130, the start y over the end y.
			Assert.Equal(100f / 130f, item.Transform.getScaling().y, 4);
			// Starting the drag at (0, 0) leaves the scale at 1.
			drag(Tracker3d.TrackMode.Scale, MouseButtons.Left, 0, 0);
			assertItem(0, 0, 0, 1, 1);
			drag(Tracker3d.TrackMode.Scale, MouseButtons.Right, 100, 100, 100, 0);
			Assert.Equal(1f, item.Transform.getScaling().y);

			drag(Tracker3d.TrackMode.Rotate, MouseButtons.Left);
			// After a left rotate the quad's back vector gains +x and -y.
			var n = item.Transform * Vectorf4d.Back();
			Assert.True(n.x > 0.01f && n.y < -0.01f, n.ToString());
			drag(Tracker3d.TrackMode.Rotate, MouseButtons.Right);
			// A right rotate turns the right vector downward while keeping it in the z = 0 plane.
			var r = item.Transform * Vectorf4d.Right();
			Assert.True(r.y < -0.01f && Mathf.Abs(r.z) < 0.001f, r.ToString());
		}

		[Fact]
		public void TranslatePointMovesTheSelectedVertex()
		{
			drag(Tracker3d.TrackMode.TranslatePoint, MouseButtons.Left);
			// Left drag moves the selected vertex in x and z, right drag in y; the unselected
			// vertex 1 stays at x = -50.
			Assert.Equal(new[] { -10f, -50f, 60f }, new[] { item.Vertices[0].x, item.Vertices[0].y, item.Vertices[0].z });
			Assert.Equal(-50f, item.Vertices[1].x);
			drag(Tracker3d.TrackMode.TranslatePoint, MouseButtons.Right);
			Assert.Equal(-110f, item.Vertices[0].y);
		}

		[Fact]
		public void OtherButtonsAreIgnored()
		{
			scene = TestScene.create();
			var tracker = new Tracker3d(scene) { TrackingMode = Tracker3d.TrackMode.Pan };
			// The middle button does not engage the tracker; the left one does.
			tracker.grip(new MouseEventArgs(MouseButtons.Middle, 1, 100, 100, 0));
			Assert.False(tracker.isEngaged);
			tracker.grip(new MouseEventArgs(MouseButtons.Left, 1, 100, 100, 0));
			Assert.True(tracker.isEngaged);
		}

		[Fact]
		public void MeshDesignerStepsAndWraps()
		{
			var designer = new MeshDesigner(new QuadShape(10, 1, 1));
			// Steps wrap over the quad's 4 vertices: 0 + 5 goes to 1, 1 - 3 to 2, then 2 - 9 to 1.
			designer.stepForward(5);
			Assert.Equal(1, designer.getCurrentIndex());
			designer.stepBackward(3);
			Assert.Equal(2, designer.getCurrentIndex());
			designer.stepBackward(9);
			Assert.Equal(1, designer.getCurrentIndex());
			// Changing the selection type resets the index to 0; stepping back 1 among the 2 faces
			// wraps to 1.
			designer.SelectionType = MeshDesigner.SelectType.Face;
			Assert.Equal(0, designer.getCurrentIndex());
			designer.stepBackward(1);
			Assert.Equal(1, designer.getCurrentIndex());
			Assert.Equal(1, designer.getSelectableRange());
		}

		[Fact]
		public void MeshDesignerSelectsByType()
		{
			var quad = new QuadShape(10, 1, 1);
			var designer = new MeshDesigner(quad);
			// Before activate the selection is null.
			Assert.Null(designer.getSelectedPoints());
			designer.activate();
			designer.toggleSelection();
			Assert.Equal(new[] { quad.Vertices[0] }, designer.getSelectedPoints());
			// A second toggle deselects the vertex, leaving an empty list.
			designer.toggleSelection();
			Assert.Empty(designer.getSelectedPoints());

			designer.SelectionType = MeshDesigner.SelectType.Face;
			designer.stepTo(1);
			// After two toggles at face 1, its three vertices end up selected.
			designer.toggleSelection();
			designer.toggleSelection();
			Assert.Equal(new[] { quad.Triangles[1].v1, quad.Triangles[1].v2, quad.Triangles[1].v3 }, designer.getSelectedPoints());

			designer.deselectAll();
			designer.SelectionType = MeshDesigner.SelectType.VertexFamily;
			// VertexFamily selects 3 points at index 0 and 4 at index 2.
			designer.toggleSelection();
			Assert.Equal(3, designer.getSelectedPoints().Count);
			designer.deselectAll();
			designer.stepTo(2);
			designer.toggleSelection();
			Assert.Equal(4, designer.getSelectedPoints().Count);
		}

		[Fact]
		public void MeshDesignerEditsOnlySelectedVerticesWhileActive()
		{
			var quad = new QuadShape(10, 1, 1);
			var designer = new MeshDesigner(quad);
			designer.toggleSelection();
			// Before activate, editing changes nothing.
			designer.translate(new Vectorf4d(0, 0, 7));
			Assert.Equal(0f, quad.Vertices[0].z);
			designer.activate();
			designer.translate(new Vectorf4d(0, 0, 7));
			Assert.Equal(7f, quad.Vertices[0].z);
			Assert.Equal(0f, quad.Vertices[1].z);
			Assert.True(quad.needUpdate);
			// The colour goes only to selected vertices, so vertex 1 stays without one.
			designer.setVertexDiffuse(0xFFFF0000);
			Assert.Equal(0xFFFF0000, quad.Vertices[0].color);
			Assert.False(quad.Vertices[1].hasColor);

			// update gives the designer child items; deactivate removes them and drops the
			// selection.
			designer.update();
			Assert.True(designer.countItems() > 0);
			designer.deactivate();
			Assert.Equal(0, designer.countItems());
			Assert.Null(designer.getSelectedPoints());
		}
	}
}
