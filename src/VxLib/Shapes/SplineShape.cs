
/*
 * Surfaces shaped by a grid of control points held by a source QuadShape. update writes ctrlMesh
 * back into that quad and retriangulates it. The core vertex and triangle lists expose the quad,
 * not the computed surface. BezierPatchShape turns a 4 by 4 control grid into a (res+1) by (res+1)
 * bicubic Bézier mesh, rebuilt on each update.
 */
namespace BrataLio.VxLib{
    public abstract class SplineShape : MeshShape{
        protected Vertex[][] ctrlMesh;
        private QuadShape   sourceQuad;

        // Constructors
        // --------------------------------------------------
        protected SplineShape(SplineShape sm) : base(sm){
            // Fills ctrlMesh through copy2dArray and clones the source quad, so the copy does not
            // share the quad object.
            copy2dArray(sm.ctrlMesh, ref ctrlMesh);
            this.sourceQuad  = (QuadShape)sm.sourceQuad.clone();
        }
        public SplineShape(QuadShape sourceQuad){ 
            this.sourceQuad = sourceQuad;
            // ctrlMesh starts as the quad's own mesh array, not a copy, so edits to control points
            // act on the quad directly.
            ctrlMesh = sourceQuad.mesh;
        }

        // Selectors
        // --------------------------------------------------
        public QuadShape ControlQuad{
            get{ return this.sourceQuad; }
        }
        public override ListC<Vertex> CoreVertices{
            get{ return this.sourceQuad.Vertices; }
        }
        public override ListC<Triangle> CoreTriangles{
            get{ return this.sourceQuad.Triangles; }
        }
        public override void update() {
            // Assigning ctrlMesh back keeps the quad in step even after ctrlMesh was filled
            // separately, as in the copy constructor.
            this.sourceQuad.mesh = ctrlMesh;
            this.sourceQuad.triangulate();
        }

        // Bezier functions
        // --------------------------------------------------
        public float B1(float u){
            // B1 to B4 are the cubic Bernstein weights from u³ down to (1-u)³ and always sum to 1.
            // u=0.5 gives 0.125, 0.375, 0.375, 0.125.
            return u * u * u;
        }
        public float B2(float u){ 
            return 3 * u * u * (1 - u);
        }
        public float B3(float u){ 
            return 3 * u * (1 - u) * (1 - u);
        }
        public float B4(float u){ 
            return (1 - u) * (1 - u) * (1 - u);
        }

        // Hermite functions
        // --------------------------------------------------
        public float H1(float u){
            // H1 and H2 weight the two end points (H1(0)=1, H2(1)=1, summing to 1). H3 and H4
            // weight the end tangents and vanish at u=0 and u=1. At u=0.5 the four give 0.5, 0.5,
            // 0.125 and -0.125.
            return 2 * (u*u*u) - 3*(u*u) + 1;
        }
        public float H2(float u){ 
            return -2 * (u*u*u) + 3*(u*u);
        }
        public float H3(float u){ 
            return u*u*u - 2*(u*u) + u;
        }
        public float H4(float u){ 
            return u*u*u - u*u;
        }
    }

    public class BezierPatchShape : SplineShape{
        /// <summary>
        /// Steps per parameter direction; the surface gets res+1 samples along each side.
        /// </summary>
        private int res;

        /// <summary>
        /// The control quad is built with resolution 3. update runs at once so the surface mesh
        /// exists before first use.
        /// </summary>
        public BezierPatchShape(float side, int res) :base(new QuadShape(side, 3, 3)){
            this.res = res;
            properties["label"].Value = "BezierPatch";
            update();
        }
        protected BezierPatchShape(BezierPatchShape bp): base(bp){
            this.res = bp.res;
            update();
        }
        public override void update() {
            // Order matters: the control mesh goes into the quad first, then the surface is
            // evaluated from ctrlMesh and triangulated.
            base.update();
            buildSurface();
            triangulate();
            needUpdate = false;
        }
        /// <summary>
        /// Two passes of the same cubic blend. Pass one runs along each control row i, turning
        /// ctrlMesh[i][0..3] into res+1 points in temp[i]. Pass two blends the four temp rows at
        /// each of those points to give the final grid. Only ctrlMesh[0..3][0..3] is read, so the
        /// control grid needs at least 4 by 4 points.
        /// </summary>
        private void buildSurface(){
            float a, b;
            Vertex[][] temp = new Vertex[4][];
            Vertex v;

            for(int i = 0; i <= 3; i++){
                temp[i] = new Vertex[res+1];
                for(int j = 0; j <= res; j++){
                    // a falls from 1 to 0. So j=0 yields exactly ctrlMesh[i][0] (B1(1)=1, the
                    // others 0), and j=res yields ctrlMesh[i][3].
                    a = 1f - ((float)j / res);
                    temp[i][j] = new Vertex(
                          ctrlMesh[i][0] * B1(a)
                        + ctrlMesh[i][1] * B2(a)
                        + ctrlMesh[i][2] * B3(a)
                        + ctrlMesh[i][3] * B4(a)
                    );
                }
            }
            mesh = new Vertex[res + 1][];
            for(int j = 0; j <= res; j++){
                a = 1f - ((float)j / res);
                mesh[j] = new Vertex[res+1];
                for(int k = 0; k <= res; k++){
                    // b rises from 0 to 1, so k=0 takes temp[3][j] and k=res takes temp[0][j].
                    // mesh[0][0] is therefore ctrlMesh[3][0].
                    b = (float)k / res;
                    v = new Vertex(
                          temp[0][j] * B1(b)
                        + temp[1][j] * B2(b)
                        + temp[2][j] * B3(b)
                        + temp[3][j] * B4(b)
                    );
                    // In the texel, the first component runs from 1 to 0 with j and the second
                    // from 0 to 1 with k.
                    v.texel = new Pointf2d(a, b);
                    mesh[j][k] = v;
                }
            }
        }
        public override Shape clone(){
            return new BezierPatchShape(this);
        }
    }
}
