/*
 * A solid box built from eight corners and twelve triangles, two per face. The constructors follow
 * the SimpleBox3dShape pattern. asColorCube then recolours the corners, relying on the order in
 * which the constructor added the vertices.
 */
using System.Drawing;

namespace BrataLio.VxLib{
    public sealed class SimpleCubeShape : CompositeShape{
        private SimpleCubeShape(SimpleCubeShape sc) : base(sc){ }
        public SimpleCubeShape(float side ) : this(side, side, side){ }
        public SimpleCubeShape(float x, float y, float z) :
                this(new Vertex(0,0,0), new Vertex(1,0,0), new Vertex(1,1,0), new Vertex(0,1,0),
                     new Vertex(0,0,1), new Vertex(1,0,1), new Vertex(1,1,1), new Vertex(0,1,1)){
            applyTransform(Matrixf4d.scaling(new Vectorf4d(x,y,z)).translate(new Vectorf4d(-x/2, -y/2, -z/2)));                     
        }
        public SimpleCubeShape(Vertex v1, Vertex v2, Vertex v3, Vertex v4,
                            Vertex v5, Vertex v6, Vertex v7, Vertex v8){
            this.Vertices.Add(v1);
            this.Vertices.Add(v2);
            this.Vertices.Add(v3);
            this.Vertices.Add(v4);
            this.Vertices.Add(v5);
            this.Vertices.Add(v6);
            this.Vertices.Add(v7);
            this.Vertices.Add(v8);

            // Each triangle is wound so the right-hand cross product of its first two edges points
            // out of the cube. (v1,v4,v3) on z=0 gives (0,0,-1), and (v5,v6,v7) on z=1 gives
            // (0,0,1).
            this.Triangles.Add(new Triangle(v1, v4, v3));
            this.Triangles.Add(new Triangle(v1, v3, v2));

            this.Triangles.Add(new Triangle(v5, v6, v7));
            this.Triangles.Add(new Triangle(v5, v7, v8));

            // This pair covers the y=1 face. The pairs after it cover y=0, x=1 and x=0 in the unit
            // layout.
            this.Triangles.Add(new Triangle(v8, v7, v3));
            this.Triangles.Add(new Triangle(v8, v3, v4));

            this.Triangles.Add(new Triangle(v2, v6, v5));
            this.Triangles.Add(new Triangle(v2, v5, v1));

            this.Triangles.Add(new Triangle(v7, v6, v2));
            this.Triangles.Add(new Triangle(v7, v2, v3));

            this.Triangles.Add(new Triangle(v1, v5, v8));
            this.Triangles.Add(new Triangle(v1, v8, v4));
            properties["label"].Value = "SimpleCube";
        }
        /// <summary>
        /// Colours follow each corner's unit position: x adds blue, y adds red and z adds green. So
        /// v1 at (0,0,0) is black, v3 at (1,1,0) is fuchsia and v7 at (1,1,1) is white. Indices 0
        /// to 7 follow the constructor's vertex order, and the method returns this for chaining.
        /// </summary>
        public SimpleCubeShape asColorCube(){
            this.Vertices[0].color = ARGB.fromColor(Color.Black);
            this.Vertices[1].color = ARGB.fromColor(Color.Blue);
            this.Vertices[2].color = ARGB.fromColor(Color.Fuchsia);
            this.Vertices[3].color = ARGB.fromColor(Color.Red);
            this.Vertices[4].color = ARGB.fromColor(Color.Green);
            this.Vertices[5].color = ARGB.fromColor(Color.Aqua);
            this.Vertices[6].color = ARGB.fromColor(Color.White);
            this.Vertices[7].color = ARGB.fromColor(Color.Yellow);
            this.properties["label"].Value = "ColorCube";
            return this;

        }
        public override Shape clone(){
            return new SimpleCubeShape(this);
        }
    }
}
