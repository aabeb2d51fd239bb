//
// a collection of shapes grouped into one shape
//

using System.Collections.Generic;


namespace BrataLio.VxLib
{
	/// <summary>
	/// Merges shapes into one by adding their vertices, triangles and segments to this shape's own
	/// lists. append takes its data from a clone of the argument, and appendMirror appends a clone
	/// of this shape whose triangles were each flipped.
	/// </summary>
	public class CompositeShape : Shape
	{		
		public CompositeShape()
		{
			this.attrNoInherit["primitive"] = Primitive.Primitives.Composite;
		}
		
		protected CompositeShape(CompositeShape cs) : base(cs)
		{
		}
		
		public CompositeShape append(Shape shape)
		{
			Shape copy = shape.clone();
			this.Vertices.AddRange(copy.Vertices);
			this.Triangles.AddRange(copy.Triangles);
			this.Segments.AddRange(copy.Segments);
			return this;
		}
		
		public CompositeShape appendMirror()
		{
			CompositeShape shape = 
				((CompositeShape)this.clone()).flip();
			return 
				append(shape);
		}
		
		public CompositeShape flip()
		{
			this.Triangles.ForEach(
				delegate (Triangle t)
				{
					t.flip();
				});
			// Returning this lets appendMirror chain flip straight onto the clone.
			return this;
		}

		public override Shape clone()
		{
			return new CompositeShape(this);
		}
	}
}
