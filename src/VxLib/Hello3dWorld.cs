//
// achiving hello 3d-world
//

using System.Windows.Forms;

namespace BrataLio.VxLib
{
	/// <summary>
	/// Demo scene with a fixed camera whose contents are built by resetScene: a quad carrying an
	/// alpha map of assembled text, and a colour cube.
	/// </summary>
	public class Hello3dWorld : Scene
	{
		private Capsule mickey;

		public Hello3dWorld() : base(
			new Camera(
				new Frustum(
					new Viewspace(398.0f, 323.0f, -1.0f, -2000.0f),
					-500.0f),
				new Pointf4d(200.0f, 200.0f, 500.0f),
				Pointf4d.Origo()))
		{
			this.sceneTitle = "Hello 3D-world";
			// resetScene starts with clearScene, so calling it again replaces the items instead of
			// stacking more.
			resetScene();
		}

		public void resetScene()
		{
			clearScene();
			Quad quad = new Quad(1, 1, 200);
			quad.properties["alphamap"].Value = new AlphaMap(
				SymbolAssembler.assemble("Hello 3d-world!" ,
				MapRegistry.register(Application.StartupPath + "/Symboltable2b.gif")));
			base.Items.addItem(quad);
			base.Items.addItem(new SimpleCubeShape(200).asColorCube());
		}
	}
}
