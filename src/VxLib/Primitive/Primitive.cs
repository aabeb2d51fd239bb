using System;
using System.ComponentModel;

namespace BrataLio.VxLib {

    /// <summary>Abstract class that serves as a basis for all predefined three-dimensional shapes such as Cube and Torus. Each primitive has its own (predefined) Vertex Mesh, which in turn defines its Mesh (triangle mesh). VertexMeshes are generally defined with a parameter function.</summary>
    public abstract class Primitive : Shape {

        /// <summary>Defines the implemented primitives.</summary>
        public enum Primitives { Quad, Web, Capsule, Tube, Composite, None }

        /// <summary>Defines whether the seam of a primitive is closed or open. Open seams are suitable for texture-mapped objects, whereas closed seams are for objects with different vertex colors along the seam.</summary>
        public enum SeamType { Open, Closed }

        /// <summary>Delegate that defines the method of a Primitive class that implements a parameter function.</summary>
        public delegate Vertex ParamFuncDlg(float x, float y);

        /// <summary>Delegate that fits into the ParamFuncDlg delegate. Defines the normal vector function in case of implicit surface definition.</summary>
        public delegate Vectorf4d NormalFuncDlg(float x, float y);


        /// <summary>
        /// The field default is Open, the first enum member. The two-argument constructor keeps
        /// that default.
        /// </summary>
        private SeamType seamType;
        private VertexMesh mesh;

        /// <summary>Defines the implemented primitives.</summary>
        public abstract Primitives PrimitiveType { get; }

        /// <summary>Method that implements a parameter function.</summary>
        protected abstract Vertex paramFunc(float u, float v);

        /// <summary>Method that converts a Vertex Mesh into triangles. This method fills two input list objects, that serve as the buffer and parameter object for an arbitrary shape.</summary>          
        public abstract void triangulate(ref VertexMesh mesh, ref ListC<Vertex> vlist, ref ListC<Triangle> tlist);


        /// <summary>Protected copy constructor, use Primitive.Clone() instead.</summary>   
        protected Primitive(Primitive primitive) : base(primitive) {
            // Only the mesh and seam type are set here. Vertices, triangles and property bags come
            // from the Shape copy constructor.
            mesh=primitive.mesh.clone();
            seamType=primitive.seamType;
        }


		/// <summary> Initializes an open-seam primitive with given vertex mesh resolution. </summary>
		protected Primitive(int xRes, int yRes) {
            // Seam stays Open here, so triangulate builds the open-seam layout.
            build(xRes, yRes);
		}


		/// <summary> Initializes a primitive with defined seam type and given vertex mesh resolution. </summary>
		protected Primitive(int xRes, int yRes, SeamType seamType) {
            // Must be assigned before build, because triangulate reads Seam while filling the
            // lists.
            this.seamType=seamType;
            build(xRes, yRes);
		}


        /// <summary>Builds the mesh.</summary>         
        protected void build(int xRes, int yRes) {
            mesh = new VertexMesh(xRes, yRes, new ParamFuncDlg(paramFunc)); 
            // Fills the inherited Shape vertices and triangles lists through ref. The shown
            // triangulate overrides only append to them and never clear them.
            triangulate(ref mesh, ref vertices, ref triangles);          
        }
        

        /// <summary>Returns the generated ShapeMesh.</summary> 
        [Browsable(false)]
        public VertexMesh Mesh { get{ return mesh; } }


        /// <summary>Defines whether the seam of a primitive is closed or open. Open seams are suitable for texture-mapped objects, whereas closed seams are for objects with different vertex colors along the seam.</summary>
        [DisplayName("Seam type"), Description("'Open' suitable for textured objects, 'Closed' suitable for colored objects."), DefaultValue(SeamType.Closed), ReadOnly(true)]   
        public SeamType Seam { 
            get{ return seamType; }
            set{ seamType = value; }
        }
    }
}
