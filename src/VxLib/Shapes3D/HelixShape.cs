using System;

namespace BrataLio.VxLib
{
    /// <summary>
    /// Parametric Helix Shape
    /// </summary>
    public class HelixShape : ParametricShape
    {
        private int twirls;

        /// <summary>
        /// HelixShape constructor
        /// </summary>
        /// <param name="radius">Radius</param>
        /// <param name="twirls">Twirls</param>
        /// <param name="xRes">X Resolution</param>
        /// <param name="yRes">Y Resolution</param>
        public HelixShape(float radius, int twirls, int xRes, int yRes)
        {
            // twirls must be set before tesselate, which calls getVertexAt and reads it.
            this.twirls = twirls;
            mesh = tesselate(this, xRes, yRes);
            triangulate();
            // Before scaling, the tube reaches 2 + 1 = 3 from the axis, so scaling by radius / 3
            // makes the outer radius equal radius.
            this.applyTransform(Matrixf4d.scaling(new Vectorf4d(radius / 3, 
                                                              radius / 3, 
                                                              radius / 3))
                                        .rotate(Mathf.PI / 2f, Vectorf4d.Left()
                                                ));
            properties["label"].Value = "Helix";   //#lang #unspec
        }

        /// <summary>
        /// Clone constructor
        /// </summary>
        /// <param name="qs">Helix shape to clone</param>
        protected HelixShape(HelixShape qs) : base(qs)
        {
           
        }

        /// <summary>
        /// Get Vertex at x,y
        /// </summary>
        /// <param name="x">x location</param>
        /// <param name="y">y location</param>
        /// <returns>Vertex</returns>
        public override Vertex getVertexAt(float x, float y)
        {
            // Over x from 0 to 1 the tube winds twirls times around the z axis and rises 4·twirls.
            // Over y, cy circles the unit cross-section 2·twirls times. Example twirls = 2: two
            // turns, height 0 to 8.
            float cx = 2.0f * twirls * Mathf.PI * x;
            float cy = 2.0f * twirls * 2 * Mathf.PI * y;
            return new Vertex((2f + Mathf.Cos(cy)) * Mathf.Cos(cx),
                              (2f + Mathf.Cos(cy)) * Mathf.Sin(cx),
                              x * 4f * twirls + Mathf.Sin(cy));
        }

        /// <summary>
        /// Cloner
        /// </summary>
        /// <returns>cloned helix shape</returns>
        public override Shape clone()
        {
            return new HelixShape(this);
        }
    }

    /// <summary>
    /// Parametric Torus Knot Shape
    /// </summary>
    public class TorusKnotShape : ParametricShape
    {
        /// <summary>
        /// r2 is the radius of the centre curve about z. r1 is both that curve's wobble and the
        /// tube radius.
        /// </summary>
        private float r1 = 0.25f;
        private float r2 = 1.0f;
        /// <summary>
        /// These are scratch values overwritten by every getVertexAt call; nothing reads them
        /// between calls.
        /// </summary>
        private float dx;
        private float dy;
        private float dz;
        
        /// <summary>
        /// TorusKnotShape constructor
        /// </summary>
        /// <param name="xRes">X Resolution</param>
        /// <param name="yRes">Y Resolution</param>
        public TorusKnotShape(int xRes, int yRes)
        {
            mesh = tesselate(this, xRes, yRes);
            triangulate();
            this.applyTransform(Matrixf4d.scaling(new Vectorf4d(100,100,100)));
            properties["label"].Value = "TorusKnot";   //#lang #unspec
        }

        /// <summary>
        /// Clone constructor
        /// </summary>
        /// <param name="ks">Torus knot shape to clone</param>
        protected TorusKnotShape(TorusKnotShape ks) : base(ks)
        {
        }

        /// <summary>
        /// Get Vertex at x,y
        /// </summary>
        /// <param name="x">x location</param>
        /// <param name="y">y location</param>
        /// <returns>Vertex</returns>
        public override Vertex getVertexAt(float x, float y)
        {
            // u spans 0 to 12π, so u/3 turns twice around z and u/2 runs three full cycles; this
            // makes the centre curve close at x = 1.
            float u = x * 4 * 3 * Mathf.PI;
            float v = y * 2 * Mathf.PI;

            dx = 1.5f * (r2 + r1 * Mathf.Cos(u / 2)) * Mathf.Cos(u / 3);
            dy = 1.5f * (r2 + r1 * Mathf.Cos(u / 2)) * Mathf.Sin(u / 3);
            dz = 1.5f * r1 * Mathf.Sin(u / 2);

            // This offsets by the tube radius within the plane of the radial direction and z. v -
            // π only shifts where each ring starts.
            dx += r1 * Mathf.Cos(u / 3) * Mathf.Cos(v - Mathf.PI);
            dy += r1 * Mathf.Sin(u / 3) * Mathf.Cos(v - Mathf.PI);
            dz += r1 * Mathf.Sin(v - Mathf.PI);

            return new Vertex(dx, dy, dz);
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>String</returns>
        public override string ToString()
        {
            return "TorusKnot";   //#lang #unspec
        }

        /// <summary>
        /// Cloner
        /// </summary>
        /// <returns>cloned torus knot shape</returns>
        public override Shape clone()
        {
            return new TorusKnotShape(this);
        }
    }
}
