
/*
 * A closed cone: the cone surface plus a flat disc cap. The cap is turned a quarter about Right to
 * lie across the y axis and moved to -height/2, where the cone's base ring sits.
 */
namespace BrataLio.VxLib{
    public sealed class RigidConeShape : CompositeShape{
        private RigidConeShape(RigidConeShape rc) : base(rc){ }
        public RigidConeShape(float radius, float height, int xRes, int yRes){
            this.append(new ConeShape(radius, height, xRes, yRes));
            // xRes is used for both resolutions of the cap.
            CircleShape circ = new CircleShape(radius, xRes, xRes);
            this.append(circ.applyTransform(Matrixf4d.identity().rotate(Mathf.PiHalf, Vectorf4d.Right()).translate(0, -height/2, 0)));
            properties["label"].Value = "RigidCone";
        }
        public override Shape clone(){
            return new RigidConeShape(this);
        }
    }
}
