namespace BrataLio.VxLib {
    /// <summary>Stores and defines a two-dimensional array of Vertex objects, addressable by x,y texel coordinates. Mostly used to triangulate a Primitive.</summary>
    public class VertexMesh : ITypedCloneable<VertexMesh> {
        private Vertex[,] mesh;

        /// <summary>Number of x texel coordinates </summary>
        public readonly int xRes;
        /// <summary>Number of y texel coordinates </summary>
        public readonly int yRes;
        
        // try not to perform floating point division
        /// <summary>Equals 1/xRes</summary>
        public readonly float xResReciprocal;
        /// <summary>Equals 1/yRes</summary>
        public readonly float yResReciprocal;


        /// <summary>Protected copy constructor, use VertexMesh.Clone() instead.</summary>
        protected VertexMesh(VertexMesh vertexMesh) {
        mesh=new Vertex[vertexMesh.xRes+1, vertexMesh.yRes+1];
            for (int i=0; i<=vertexMesh.xRes; i++)
            for (int j=0; j<=vertexMesh.yRes; j++)
                mesh[i, j]=vertexMesh[i, j].clone();
            xRes=vertexMesh.xRes;
            yRes=vertexMesh.yRes;
            xResReciprocal=vertexMesh.xResReciprocal;
            yResReciprocal=vertexMesh.yResReciprocal;
        }


        /// <summary>Initializes a vertex mesh and allocates memory.</summary>
        public VertexMesh(int xRes, int yRes) {
            // One more point than cells per axis so both edges are included: xRes=4 stores columns
            // 0..4.
            mesh=new Vertex[xRes+1, yRes+1];
            this.xRes=xRes;
            // Float division, so a zero resolution yields infinity rather than throwing.
            this.xResReciprocal=1f/xRes;
            this.yRes=yRes;
            this.yResReciprocal=1f/yRes;
        }


        /// <summary>Initializes a vertex mesh and assigns vertex coordinates by means of a parameter function.</summary>
        public VertexMesh(int xRes, int yRes, Primitive.ParamFuncDlg paramFunc) : this(xRes, yRes) {
            Vertex vertex;  float u,v;
            for (int i=0; i<=xRes; i++) {
            // Multiplying by the reciprocal keeps u in 0..1; with xRes=4, i=2 gives u=0.5.
            u = xResReciprocal*i;
            for (int j=0; j<=yRes; j++) {
            v = yResReciprocal*j;
                vertex=paramFunc(u, v);
                // Overwrites any texel the parameter function set, tying it to the grid position.
                vertex.texel=new Pointf2d(u,v);
                mesh[i, j]=vertex;
            } }
        }


        /// <summary>Accesses a vertex element.</summary>
        public Vertex this[int x, int y] {
            get { return mesh[x, y]; }
            set { mesh[x, y]=value; }
        }
        
        
        /// <summary>Returns a deep copy of a vertex mesh.</summary>              
        public VertexMesh clone() { 
            return new VertexMesh(this);
        }
    }
}
