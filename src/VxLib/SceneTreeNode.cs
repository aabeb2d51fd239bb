/*
 * Abstract base for scene-tree nodes that carries display settings (icon index, font colour,
 * visibility in the tree), copies them in the copy constructor, and reports zero sub-nodes unless
 * a subclass overrides nbrSubNodes.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace BrataLio.VxLib
{
	/// <summary>
	/// Sametype-Treenode for Focus-handling
	/// </summary>
	public abstract class SceneTreeNode
	{
		public int iconIndex = 0;
		public Color fontColor = Color.Black;
		public bool visibleInTree = true;

		protected SceneTreeNode()
		{
		}

		protected SceneTreeNode(SceneTreeNode stn)
		{
			this.iconIndex = stn.iconIndex;
			this.fontColor = stn.fontColor;
			this.visibleInTree = stn.visibleInTree;
		}

		[Browsable(false)]
		public virtual int nbrSubNodes{get{return 0;}}
	}
}
