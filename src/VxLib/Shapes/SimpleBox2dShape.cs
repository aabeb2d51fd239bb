/*
 * A wireframe rectangle with no triangles: four corner vertices joined by four segments, v4 back
 * to v1 closing the loop. The size constructor starts from the unit square (0,0)-(1,1), scales it
 * to xSide by ySide and shifts it by half of each side to centre it on the origin. The four-vertex
 * constructor keeps the corners as given.
 */
namespace BrataLio.VxLib{
    public sealed class SimpleBox2dShape : CompositeShape{
        public SimpleBox2dShape(float xSide, float ySide) :
                    this(new Vertex(0,0,0), new Vertex(1,0,0), new Vertex(1,1,0), new Vertex(0,1,0)){
            applyTransform(Matrixf4d.identity().scale(new Vectorf4d(xSide, ySide, 1)).translate(new Vectorf4d(-xSide/2, -ySide/2, 0)));
        }
        public SimpleBox2dShape(float side) : this(side, side){ }
        public SimpleBox2dShape(Vertex v1, Vertex v2, Vertex v3, Vertex v4){
            this.Vertices.Add(v1);
            this.Vertices.Add(v2);
            this.Vertices.Add(v3);
            this.Vertices.Add(v4);
            this.Segments.Add(new Segment(v1, v2));
            this.Segments.Add(new Segment(v2, v3));
            this.Segments.Add(new Segment(v3, v4));
            this.Segments.Add(new Segment(v4, v1));
            properties["label"].Value = "SimpleBox2d";
        }
        private SimpleBox2dShape(SimpleBox2dShape sb) : base(sb){ }
        public override Shape clone(){
            return new SimpleBox2dShape(this);
        }
    }
}
