//
// user can mimic the target shape
//

using System.ComponentModel;

namespace BrataLio.VxLib
{
	/// <summary>
	/// Base for overlay shapes that follow another shape: it reports its own stored transform, and
	/// assigning TargetShape calls newTargetAction so subclasses can rebuild for the new target.
	/// </summary>
	public abstract class MimicShape : CompositeShape
	{		
		protected Matrixf4d transform = Matrixf4d.identity();
		private Shape targetShape;
	
		[Browsable(false)]
		public override Matrixf4d Transform
		{
			get { return this.transform; }
		}

		[Browsable(false)]
		public Shape TargetShape
		{
			get
			{
				return this.targetShape;
			}
			
			set
			{
				this.targetShape = value;
				this.newTargetAction();
			}
		}
		
		protected virtual void newTargetAction()
		{
		}
	}
}
