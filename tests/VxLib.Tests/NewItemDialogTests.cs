/*
 * Drives NewItemDialog through its named controls and checks the shape it builds.
 */
using System.Windows.Forms;
using BrataLio.VxLib;
using Xunit;

namespace BrataLio.VxLib.Tests
{
	public class NewItemDialogTests
	{
		/// <summary>
		/// Searches child controls recursively and takes the first match; an unknown name throws
		/// IndexOutOfRangeException.
		/// </summary>
		static T find<T>(Control dialog, string name) where T : Control
		{
			return (T)dialog.Controls.Find(name, true)[0];
		}

		[Fact]
		public void PickedShapeFollowsTheDialogsControls()
		{
			using (var dialog = new NewItemDialog())
			{
				var tree = find<TreeView>(dialog, "treeNewShape");
				var ok = find<Button>(dialog, "btnOk");
				TreeNode primitives = tree.Nodes[0], composites = tree.Nodes[1];

				Assert.Null(dialog.Shape);
				dialog.Show();
				// Selecting the Cube node must enable OK and give a 12-triangle cube.
				tree.SelectedNode = composites.Nodes[0];
				Assert.Equal("Cube", tree.SelectedNode.Text);
				Assert.True(ok.Enabled);
				Assert.IsType<CubeShape>(dialog.Shape);
				Assert.Equal(12, dialog.Shape.Triangles.Count);

				tree.SelectedNode = primitives.Nodes[0];
				Assert.Equal("Quad", tree.SelectedNode.Text);
				// In custom mode with numCustX at 4 the quad has 8 triangles, and turning on
				// double-sided doubles that to 16.
				find<RadioButton>(dialog, "rbtnCust").Checked = true;
				find<NumericUpDown>(dialog, "numCustX").Value = 4;
				Assert.Equal(8, dialog.Shape.Triangles.Count);

				find<CheckBox>(dialog, "chkDblSide").Checked = true;
				Assert.Equal(16, dialog.Shape.Triangles.Count);

				// Selecting the group node itself must disable OK.
				tree.SelectedNode = primitives;
				Assert.False(ok.Enabled);
			}
		}
	}
}
