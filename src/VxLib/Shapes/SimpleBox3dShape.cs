/*
 * A wireframe box with no triangles: eight corner vertices and twelve edge segments. The size
 * constructor starts from the unit cube, scales it per axis and shifts it by half of each side to
 * centre it. The eight-vertex constructor keeps the corners as given.
 */
namespace BrataLio.VxLib{
    public sealed class SimpleBox3dShape : CompositeShape{
        public SimpleBox3dShape(float xSide, float ySide, float zSide) :
                this(new Vertex(0,0,0), new Vertex(1,0,0), new Vertex(1,1,0), new Vertex(0,1,0),
                     new Vertex(0,0,1), new Vertex(1,0,1), new Vertex(1,1,1), new Vertex(0,1,1)){
            applyTransform(Matrixf4d.identity().scale(new Vectorf4d(xSide, ySide, zSide)).translate(new Vectorf4d(-xSide/2, -ySide/2, -zSide/2)));
        }
        public SimpleBox3dShape(float side) : this(side, side, side){ }
        /// <summary>
        /// Expects v1 to v4 as one face and v5 to v8 as the opposite face in matching order,
        /// because the last four edges pair each vi with vi+4.
        /// </summary>
        public SimpleBox3dShape(Vertex v1, Vertex v2, Vertex v3, Vertex v4,
                Vertex v5, Vertex v6, Vertex v7, Vertex v8){
            this.Vertices.Add(v1);
            this.Vertices.Add(v2);
            this.Vertices.Add(v3);
            this.Vertices.Add(v4);
            this.Vertices.Add(v5);
            this.Vertices.Add(v6);
            this.Vertices.Add(v7);
            this.Vertices.Add(v8);
            // Ring v1-v2-v3-v4 closing back to v1, which is the z=0 face in the unit layout.
            this.Segments.Add(new Segment(v1, v2));
            this.Segments.Add(new Segment(v2, v3));
            this.Segments.Add(new Segment(v3, v4));
            this.Segments.Add(new Segment(v4, v1));
            
            // Same ring on v5 to v8, the z=1 face.
            this.Segments.Add(new Segment(v5, v6));
            this.Segments.Add(new Segment(v6, v7));
            this.Segments.Add(new Segment(v7, v8));
            this.Segments.Add(new Segment(v8, v5));

            // Connecting edges, each linking a corner to the one above it in z, such as v1 (0,0,0)
            // to v5 (0,0,1).
            this.Segments.Add(new Segment(v1, v5));
            this.Segments.Add(new Segment(v2, v6));
            this.Segments.Add(new Segment(v3, v7));
            this.Segments.Add(new Segment(v4, v8));
            properties["label"].Value = "SimpleBox3d";
        }
        private SimpleBox3dShape(SimpleBox3dShape sb) : base(sb){ }
        public override Shape clone(){
            return new SimpleBox3dShape(this);
        }
    }
}
