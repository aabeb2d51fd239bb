
/*
 * A closed cylinder: the tube plus a circle appended twice as caps. The first append turns the
 * circle a quarter about Right and moves it to -height/2.
 */
namespace BrataLio.VxLib{
    public sealed class RigidCylinderShape : CompositeShape{
        public RigidCylinderShape(float radius, float height, int xRes, int yRes){
            this.append(new CylinderShape(radius, height, xRes, yRes));
            CircleShape circ = new CircleShape(radius, xRes, xRes);
            this.append(circ.applyTransform(Matrixf4d.rotation(Mathf.PiHalf, Vectorf4d.Right()).translate(
                new Vectorf4d(0f, -height / 2f, 0f)))
                );
            // Transforms the same circle again with a half turn about Right, which maps y to -y. A
            // cap at -height/2 therefore lands at +height/2.
            this.append(circ.applyTransform(
                Matrixf4d.rotation(Mathf.Pi, Vectorf4d.Right()))
                );
            properties["label"].Value = "RigidCylinder";
        }
        private RigidCylinderShape(RigidCylinderShape rc) : base(rc){ }
        public override Shape clone(){
            return new RigidCylinderShape(this);
        }
    }
}
