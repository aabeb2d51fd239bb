namespace BrataLio.VxLib
{
    /// <summary>
    /// Parametric Torus Shape
    /// </summary>
    public class TorusShape : ParametricShape
    {
        /// <summary>
        /// Clone constructor
        /// </summary>
        /// <param name="qs">Torus shape to clone</param>
        protected TorusShape(TorusShape qs) : base(qs)
        {

        }

        /// <summary>
        /// TorusShape constructor
        /// </summary>
        /// <param name="radius">Radius</param>
        /// <param name="xRes">X Resolution</param>
        /// <param name="yRes">Y Resolution</param>
        public TorusShape(float radius, int xRes, int yRes)
        {
            // The mesh is built and triangulated before the scale below is applied to it.
            mesh = tesselate(this, xRes, yRes);
            triangulate();
            // The unit torus reaches 3 from its axis (ring 2 plus tube 1), so dividing by 3 makes
            // radius the outer radius. With radius 3, the ring is 2 and the tube is 1.
            this.applyTransform(Matrixf4d.identity().scale(new Vectorf4d(radius / 3,radius / 3,radius / 3)));
            properties["label"].Value = "Torus";   //#lang #unspec
        }

        /// <summary>
        /// Get Vertex at x,y
        /// </summary>
        /// <param name="x">x location</param>
        /// <param name="y">y location</param>
        /// <returns>Vertex</returns>
        public override Vertex getVertexAt(float x, float y)
        {
            // Each unit of x is one turn around the main ring, and each unit of y is one turn
            // around the tube.
            float cx = Mathf.PI * 2f * x;
            float cy = Mathf.PI * 2f * y;

            // x = 0 and y = 0 give (3, 0, 0). x = 0 and y = 0.5 give (1, 0, 0), the inner edge.
            return new Vertex((2f + Mathf.Cos(cy)) * Mathf.Cos(cx),
                              (2f + Mathf.Cos(cy)) * Mathf.Sin(cx),
                              Mathf.Sin(cy));
        }

        /// <summary>
        /// Cloner
        /// </summary>
        /// <returns>cloned torus shape</returns>
        public override Shape clone()
        {
            return new TorusShape(this);
        }
    }
}
