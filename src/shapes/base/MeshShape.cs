/*
 * Turns a grid of vertices into drawable geometry. mesh holds rows of vertices; triangulate calls
 * clear and walks the grid once, adding every vertex plus either grid-line segments or two
 * triangles per cell, depending on the chosen type. Setting TesselateType re-runs this whenever a
 * mesh exists.
 */
namespace BrataLio.VxLib
{
	public abstract class MeshShape : Shape
	{
		public enum TriangulateType { Lines, Polygons };

		TriangulateType     triangulateType = TriangulateType.Polygons;
        public Vertex[][]   mesh;
		
		[System.ComponentModel.DisplayName("Mesh type")]
		[System.ComponentModel.DefaultValue(TriangulateType.Polygons)]
		public TriangulateType TesselateType
		{
			get { return triangulateType; }
			set
			{
				triangulateType = value;
				if (mesh != null) triangulate();
			}
		}

        protected MeshShape(MeshShape ms) : base(ms)
        {
            copy2dArray(ms.mesh, ref mesh);
            triangulateType = ms.triangulateType;
        }

        protected MeshShape()
        {
        }

		public void triangulate()
		{
			clear();
			switch (triangulateType)
			{
				case TriangulateType.Lines: triangulateLines(); break;
				case TriangulateType.Polygons: triangulateTriangles(); break;
			}
		}

		private void triangulateLines()
		{
			int i, j;
			int rows = mesh.GetLength(0), cols;
			for (i = 0; i < rows; i++)
			{
				// Each row's length is read on its own, but the neighbor lookups need row i+1 to
				// have at least as many entries as row i.
				cols = mesh[i].GetLength(0);
				for (j = 0; j < cols; j++)
				{
					Vertices.Add(mesh[i][j]);
					if (i < rows - 1) Segments.Add(new Segment(mesh[i][j], mesh[i + 1][j]));
					if (j < cols - 1) Segments.Add(new Segment(mesh[i][j], mesh[i][j + 1]));
				}
			}
		}
		
		private void triangulateTriangles()
		{
			int i, j;
			int rows = mesh.GetLength(0), cols;
			for (i = 0; i < rows; i++)
			{
				cols = mesh[i].GetLength(0);
				for (j = 0; j < cols; j++)
				{
					Vertices.Add(mesh[i][j]);
					// Each cell with corners (i,j) and (i+1,j+1) yields two triangles sharing the
					// edge from (i+1,j) to (i,j+1); a 3 by 3 grid gives 9 vertices and 8
					// triangles.
					if ((i < rows - 1) && (j < cols - 1))
					{
						Triangles.Add(new Triangle(mesh[i][j], mesh[i + 1][j], mesh[i][j + 1]));
						Triangles.Add(new Triangle(mesh[i + 1][j], mesh[i + 1][j + 1], mesh[i][j + 1]));
					}
				}
			}
		}
		
        protected static void copy2dArray(Vertex[][] from, ref Vertex[][] to)
        {
            // Every vertex is cloned into the new grid; a null source leaves to unchanged.
            if (from != null)
            {
                to = new Vertex[from.GetLength(0)][];
                for (int i = 0; i < from.GetLength(0); i++)
                {
                    to[i] = new Vertex[from[i].GetLength(0)];
                    for (int j = 0; j < from[i].GetLength(0); j++)
                        to[i][j] = from[i][j].clone();
                }
            }
        }
	}
}
