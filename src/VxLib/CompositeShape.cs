//
// a collection of shapes grouped into one shape
//

using System.Collections.Generic;


namespace BrataLio.VxLib
{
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
			Shape shape1 = shape.clone();
			this.Vertices.AddRange(shape1.Vertices);
			this.Triangles.AddRange(shape1.Triangles);
			this.Segments.AddRange(shape1.Segments);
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
					return;
				});
			return this;
		}

		public override Shape clone()
		{
			return new CompositeShape(this);
		}
	}
}
