using System;
using System.Linq;

namespace BrataLio.VxLib
{
    /// <summary>
    /// Parametric Flower Shape
    /// </summary>
    public class FlowerShape : ParametricShape
    {
        /// <summary>
        /// Clone constructor
        /// </summary>
        /// <param name="qs">Flower shape to clone</param>
        protected FlowerShape(FlowerShape qs) : base(qs)
        {

        }

        /// <summary>
        /// FlowerShape constructor
        /// </summary>
        /// <param name="radius">Radius</param>
        /// <param name="xRes">X Resolution</param>
        /// <param name="yRes">Y Resolution</param>
        public FlowerShape(float radius, int xRes, int yRes)
        {
            // Builds the mesh from this shape's getVertexAt at the given resolution. Triangulating
            // and scaling both work on that mesh, so it must be built first.
            mesh = tesselate(this, xRes, yRes);
            triangulate();
            // The unit shape never reaches beyond 1 from the origin, because R is at most 1 and
            // the direction vector has length 1. Scaling by radius therefore makes radius the
            // outer size.
            this.applyTransform(Matrixf4d.identity().scale(new Vectorf4d(radius, radius, radius)));

            properties["label"].Value = "Flower";   //#lang #unspec
        }    

        /// <summary>
        /// Get Vertex at x,y
        /// </summary>
        /// <param name="x">x location</param>
        /// <param name="y">y location</param>
        /// <returns>Vertex</returns>
        public override Vertex getVertexAt(float x, float y)
        {
            // Each unit of x or y is one full turn of u or v. The returned point lies at distance
            // r from the origin, in the direction given by u and v.
            float u = Mathf.PI * 2f * x;
            float v = Mathf.PI * 2f * y;
            float r = R(u, v);
            return new Vertex(r * Mathf.Cos(u) * Mathf.Cos(v),
                              r * Mathf.Sin(u) * Mathf.Cos(v),
                              r * Mathf.Sin(v));
        }

        /// <summary>
        /// Flower parametric function
        /// </summary>
        /// <param name="alpha">alpha</param>
        /// <param name="beta">beta</param>
        /// <returns>some random flower value</returns>
        private float R(float alpha, float beta)
        {
            // cos²(beta) pinches the radius to 0 at beta = ±π/2. The max with 0.9 - 0.2|cos 8α|
            // sets a floor between 0.7 and 0.9 where |sin 4α| dips, which gives eight petals per
            // turn of alpha. For example, alpha = 0 and beta = 0 gives max(0, 0.7) = 0.7.
            return Mathf.Cos(beta) * Mathf.Cos(beta) * Mathf.Max(Math.Abs(Mathf.Sin(4f * alpha)),
                                                                 0.9f - 0.2f * Math.Abs(Mathf.Cos(8f * alpha)));
        }

        /// <summary>
        /// Cloner
        /// </summary>
        /// <returns>cloned flower shape</returns>
        public override Shape clone()
        {
            return new FlowerShape(this);
        }
    }
}
