
/*
 * An open tube built from a parametric grid, scaled to radius and height and shifted by -height/2
 * along y. No sample closes the ends.
 */
namespace BrataLio.VxLib{
    public class CylinderShape : ParametricShape{
        public CylinderShape(float radius, float height, int xRes, int yRes){
            mesh = tesselate(this, xRes, yRes);
            this.triangulate();
            this.applyTransform(Matrixf4d.scaling(new Vectorf4d(radius,height,radius)).translate(0, -height/2, 0));
            properties["label"].Value = "Cylinder";
        }
        protected CylinderShape(CylinderShape cs) : base(cs){ }
        public override Vertex getVertexAt(float x, float y) {
            // Every point lies at radius 1. x picks the angle around the y axis and y picks the
            // height, so x=0, y=0.5 gives (0, 0.5, 1).
            float a = Mathf.Pi*2 * x;
            return new Vertex(Mathf.Sin(a), y, Mathf.Cos(a));
        }
        public override Shape clone(){
            return new CylinderShape(this);
        }
    }
}
