namespace BrataLio.VxLib
{
	/**
	 * A parametric shape is one that is defined with two parameters.
	 * These shapes can be represented quite easily in vertices and segments.
	 */
	public abstract class ParametricShape : MeshShape
	{
		public abstract Vertex getVertexAt(float x, float y);
        protected ParametricShape(ParametricShape ps) : base(ps) {}
        protected ParametricShape() : base() {}

		/**
		 * Calculates the vertex mesh of a Parametric Shape.
		 * The entire function is sampled in such a way that xRes rectangles are on 
		 * the x axis and yRes rectangles on the y axis. The texture coordinates are 
		 * automatically set between 0.0 and 1.0
		 */
		protected Vertex[][] tesselate(ParametricShape ps, int xRes, int yRes)
		{
			int i, j;
			float x, y;
			Vertex v;
			// Builds (xRes + 1) by (yRes + 1) samples for xRes by yRes cells. For example, xRes =
			// 2 samples x at 0, 0.5 and 1. A resolution of 0 makes the parameter NaN.
			Vertex[][] myMesh = new Vertex[xRes + 1][];

			for (i = 0; i <= xRes; i++)
			{
				x = (float)i / xRes;
				myMesh[i] = new Vertex[yRes + 1];

				for (j = 0; j <= yRes; j++)
				{
					y			  = (float)j / yRes;
					v			  = ps.getVertexAt(x, y);
					// The texel is always replaced by the parameter pair, whatever getVertexAt
					// set.
					v.texel		  = new Pointf2d(x, y);
					myMesh[i][j] = v;
				}
			}

			return myMesh;
		}
	}
}
