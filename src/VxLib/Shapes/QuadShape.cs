/*
 * A flat quad in the XY plane. It either takes a ready vertex grid, or samples getVertexAt's
 * identity mapping over a unit square, then scales by side and shifts by -side/2 in x and y to
 * centre it.
 */
namespace BrataLio.VxLib{
    public class QuadShape : ParametricShape{
        protected QuadShape(QuadShape qs) : base(qs){ }
        public QuadShape() {
            properties["label"].Value = "Quad";
        }
        public QuadShape(Vertex[][] mesh) : this(){
            // The supplied grid becomes the mesh as is, then it is triangulated.
            this.mesh = mesh;
            triangulate();
        }
        public QuadShape(float side, int xRes, int yRes) : this(){
            mesh = tesselate(this, xRes, yRes);
            this.triangulate();
            this.applyTransform(Matrixf4d.scaling(new Vectorf4d(side, side, 1)).translate(new Vectorf4d(-side/2, -side/2, 0)));
        }
        public override Vertex getVertexAt(float x, float y){
            return new Vertex(x, y, 0);
        }
        public override Shape clone(){
            return new QuadShape(this);
        }
    }
}
