
/*
 * A flat disc in the XY plane built from a parametric grid. getVertexAt turns x into an angle and
 * y into a distance from the centre. The constructor scales the unit disc by radius in x and y
 * only.
 */
namespace BrataLio.VxLib{
    public class CircleShape : ParametricShape{
        protected CircleShape(CircleShape cs) : base(cs){ }
        public CircleShape(float radius, int xRes, int yRes){
            mesh = tesselate(this, xRes, yRes);
            this.triangulate();
            this.applyTransform(Matrixf4d.scaling(new Vectorf4d(radius, radius, 1))); 
            properties["label"].Value = "Circle";
       }
        public override Vertex getVertexAt(float x, float y) {
            // x=0.25 gives an angle of π/2 and the point (y, 0, 0).
            float a = Mathf.Pi*2 * x;
            return new Vertex(y * Mathf.Sin(a), y * Mathf.Cos(a), 0);
        }
        public override Shape clone(){
            return new CircleShape(this);
        }
    }
}
