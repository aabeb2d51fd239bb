/*
 * A shape made of one line segment whose endpoints are also its two vertices. The Segment overload
 * unpacks an existing segment's v1 and v2.
 */
namespace BrataLio.VxLib{
    public class SegmentShape : Shape{
        public SegmentShape(Segment s) : this(s.v1, s.v2){ }
        public SegmentShape(Vertex v1, Vertex v2){
            this.Vertices.Add(v1);
            this.Vertices.Add(v2);
            this.Segments.Add(new Segment(v1, v2));
            properties["label"].Value = "Segment";
        }
        public SegmentShape(SegmentShape ss) : base(ss){ }
        
        public override Shape clone(){
            return new SegmentShape(this);
        }
    }
}
