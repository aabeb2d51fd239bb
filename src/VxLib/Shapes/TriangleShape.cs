/*
 * A shape holding one triangle over its three vertices, which are also listed as vertices in the
 * same order.
 */
namespace BrataLio.VxLib{
    public class TriangleShape : Shape{
        public TriangleShape(Vertex v1, Vertex v2, Vertex v3){
            this.Vertices.Add(v1);
            this.Vertices.Add(v2);
            this.Vertices.Add(v3);
            this.Triangles.Add(new Triangle(v1, v2, v3));
            properties["label"].Value = "Triangle";
        }
        public TriangleShape(TriangleShape ts) : base(ts){ }

        public override Shape clone(){
            return new TriangleShape(this);
        }
    }
}
