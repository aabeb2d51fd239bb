
/*
 * A sphere surface sampled from spherical coordinates on a grid and scaled uniformly by radius.
 */
namespace BrataLio.VxLib{
    public class SphereShape : ParametricShape{
        public SphereShape(float radius, int xRes, int yRes){
            mesh = tesselate(this, xRes, yRes);
            this.triangulate();
            this.applyTransform(Matrixf4d.identity().scale(new Vectorf4d(radius, radius, radius)));
            properties["label"].Value = "Sphere";
        }
        protected SphereShape(SphereShape ss) : base(ss){ }
        public override Vertex getVertexAt(float x, float y) {
            // x sweeps from the bottom pole to the top: x=0 gives (0,-1,0) and x=1 gives (0,1,0).
            // y turns the point around the y axis, so x=0.5, y=0 gives (1,0,0).
            float phi = Mathf.Pi   * x;
            float the = Mathf.Pi*2 * y;
            return new Vertex(
                Mathf.Sin(phi) * Mathf.Cos(the),
                -Mathf.Cos(phi),
                Mathf.Sin(phi) * Mathf.Sin(the));
        }
        public override Shape clone(){
            return new SphereShape(this);
        }
    }
}
