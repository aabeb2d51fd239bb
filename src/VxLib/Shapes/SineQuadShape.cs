
/*
 * A square height field that bulges in the middle. It is sampled on a grid, scaled to side by
 * height by side, and shifted by -side/2 in x and z.
 */
namespace BrataLio.VxLib{
    public class SineQuadShape : ParametricShape{
        protected SineQuadShape(SineQuadShape qs) : base(qs){ }
        public SineQuadShape(float side, float height, int xRes, int yRes){
            mesh = tesselate(this, xRes, yRes);
            this.triangulate();
            this.applyTransform(Matrixf4d.identity().scale(new Vectorf4d(side, height, side)).translate(new Vectorf4d(-side/2, 0, -side/2)));
            properties["label"].Value = "SineQuad";
        }
        public override Vertex getVertexAt(float x, float y) {
            // The height sin(πx)·sin(πy) is 0 along every edge and 1 at x=y=0.5. Parameter y feeds
            // the X coordinate and x feeds Z.
            float a = Mathf.Pi * x;
            float b = Mathf.Pi * y;
            return new Vertex(y, Mathf.Sin(a) * Mathf.Sin(b), x);
        }
        public override Shape clone(){
            return new SineQuadShape(this);
        }
    }
}
