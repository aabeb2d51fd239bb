
/*
 * Builds a six-faced cube from one centred quad. The quad is transformed before each append: first
 * pushed out by side/2 along z, then given successive quarter turns about Up and Back and a half
 * turn about Back.
 */
namespace BrataLio.VxLib{
    public sealed class CubeShape : CompositeShape{
        private CubeShape(CubeShape cs) : base(cs){ }
        public CubeShape(float side, int xRes, int yRes){
            QuadShape qd = new QuadShape(side, xRes, yRes);
            this.append(qd.applyTransform(
                Matrixf4d.identity().translate(new Vectorf4d(0, 0, side/2))));
            this.append(qd.applyTransform(
                Matrixf4d.identity().rotate(Mathf.PiHalf, Vectorf4d.Up())));
            this.append(qd.applyTransform(
                Matrixf4d.identity().rotate(Mathf.PiHalf, Vectorf4d.Up())));
            this.append(qd.applyTransform(
                Matrixf4d.identity().rotate(Mathf.PiHalf, Vectorf4d.Up())));
            this.append(qd.applyTransform(
                Matrixf4d.identity().rotate(Mathf.PiHalf, Vectorf4d.Back())));
            this.append(qd.applyTransform(
                Matrixf4d.identity().rotate(Mathf.Pi, Vectorf4d.Back())));
            properties["label"].Value = "Cube";
        }
        /// <summary>
        /// Overridden with an empty body, so update leaves the faces as built.
        /// </summary>
        public override void update(){}
        public override Shape clone(){
            return new CubeShape(this);
        }
    }
}
