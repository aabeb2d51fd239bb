/*
 * Builds a flat grid primitive. paramFunc puts (u, v) on the z = 0 plane, and the constructor
 * scales x and y by side and translates both by minus side/2.
 */
#region Using Directives



using BrataLio.VxLib;

#endregion

namespace BrataLio.VxLib {
  class Quad : Primitive {
    protected Quad(Quad quad) : base(quad) { }

    public Quad(int xRes, int yRes, float side) : base(xRes, yRes) {
      applyTransform(Matrixf4d.scaling(side, side, 1f).translate(-side / 2f, -side / 2f, 0f));
    } //Quad

    public override Primitive.Primitives PrimitiveType {
      get { return Primitives.Quad; }
    } //get PrimitiveType

    protected override Vertex paramFunc(float u, float v) {
      return new Vertex(u, v, 0);
    } //paramFunc

    /// <summary>
    /// Adds all (xRes+1)(yRes+1) grid vertices and two triangles per cell. For example, xRes = yRes
    /// = 2 gives 9 vertices and 8 triangles.
    /// </summary>
    public override void triangulate(ref VertexMesh mesh, ref ListC<Vertex> vlist, ref ListC<Triangle> tlist) {
      for(int i = 0; i <= mesh.xRes; i++) {
        for(int j = 0; j <= mesh.yRes; j++) {
          vlist.Add(mesh[i, j]);

          // The last column and row only supply vertices, because cells start at i and j.
          if(i < mesh.xRes && j < mesh.yRes) {
            tlist.Add(new Triangle(mesh[i, j], mesh[i + 1, j], mesh[i, j + 1]));
            tlist.Add(new Triangle(mesh[i + 1, j], mesh[i + 1, j + 1], mesh[i, j + 1]));
          } //if
        } //j loop
      } //i loop
    } //triangulate

    public override Shape clone() {
      return new Quad(this);
    } //clone
  } //Quad class
} //BrataLio.VxLib namespace
