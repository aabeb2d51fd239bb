
/*
 * A cone surface built from a parametric grid, then scaled to radius and height and shifted by
 * -height/2 along y.
 */
namespace BrataLio.VxLib{
    public class ConeShape : ParametricShape{
        public ConeShape(float radius, float height, int xRes, int yRes){
            mesh = tesselate(this, xRes, yRes);
            this.triangulate();
            this.applyTransform(Matrixf4d.scaling(new Vectorf4d(radius,height,radius)).translate(0, -height/2, 0));
            properties["label"].Value = "Cone";
        }
        protected ConeShape(ConeShape cs) : base(cs){ }
        public override Vertex getVertexAt(float x, float y) {
            // y raises the point and shrinks its ring: y=0 is a unit circle at height 0, and y=1
            // collapses to the apex (0,1,0).
            float a = Mathf.Pi*2 * x;
            return new Vertex((1-y) * Mathf.Sin(a), y, (1-y) * Mathf.Cos(a));
        }
        public override Shape clone(){
            return new ConeShape(this);
        }
    }
}
