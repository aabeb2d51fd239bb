/*
 * Builds a sphere-shaped primitive. paramFunc places grid points on a unit sphere, and the
 * constructors scale the shape by radius and rotate it. triangulate then turns the vertex mesh
 * into vertex and triangle lists. The seam type chooses between an open seam, where column xRes
 * stays a separate column, and a closed seam, where indices wrap back to column 0.
 */
#region Using Directives



using BrataLio.VxLib;

#endregion

namespace BrataLio.VxLib {
  class Capsule : Primitive {
    #region Constructors
    /// <summary>
    /// Used by clone; all copying is left to the Primitive copy constructor.
    /// </summary>
    protected Capsule(Capsule capsule) : base(capsule) { }

    public Capsule(int xRes, int yRes, float radius) : base(xRes, yRes) {
      transform(radius);
    } //Capsule

    public Capsule(int xRes, int yRes, float radius, Primitive.SeamType seamType) : base(xRes, yRes, seamType) {
      transform(radius);
    } //Capsule
    #endregion


    /// <summary>
    /// The scaling is uniform, so its order relative to the rotation by Mathf.PIOVER2 about the
    /// left axis does not change the result.
    /// </summary>
    private void transform(float radius) {
      applyTransform(Matrixf4d.scaling(radius, radius, radius)
                                                 .rotate(Mathf.PIOVER2, Vectorf4d.Left()));
    } //transform

    public override Primitive.Primitives PrimitiveType {
      get { return Primitives.Capsule; }
    } //get PrimitiveType

    /// <summary>
    /// Latitude/longitude form: u sets the angle around the z axis and v sets the height. At v = 0,
    /// V is minus Mathf.PIOVER2, giving (0, 0, -1); at v = 1 it gives (0, 0, 1). Rows 0 and yRes
    /// are therefore the poles.
    /// </summary>
    protected override Vertex paramFunc(float u, float v) {
      float U = Mathf.PI2 * u;
      float V = Mathf.PI * v - Mathf.PIOVER2;
      return new Vertex(Mathf.Cos(U) * Mathf.Cos(V),
                             Mathf.Sin(U) * Mathf.Cos(V),
                             Mathf.Sin(V));
    } //paramFunc

    /// <summary>
    /// Appends to vlist and tlist rather than clearing them. Pole rows 0 and yRes are handled apart
    /// from the interior rows 1 to yRes-1.
    /// </summary>
    public override void triangulate(ref VertexMesh mesh, ref ListC<Vertex> vlist, ref ListC<Triangle> tlist) {
      int j;
      int i;
      Vertex v;

      switch(Seam) {
        case SeamType.Open:
          // Each pole vertex taken at every second column fans into two triangles, covering the
          // segments on both sides of it. With xRes = 4, columns 1 and 3 cover segments 0-1 to
          // 3-4. With odd xRes = 3, column 0 covers 0-1 on its own, and the loop starts at 2 to
          // cover 1-2 and 2-3.
          j = 1;
          if(!Utils.isEven(mesh.xRes)) {
            vlist.Add(v = mesh[0, mesh.yRes]);
            tlist.Add(new Triangle(v, mesh[0, mesh.yRes - 1], mesh[1, mesh.yRes - 1]));
            vlist.Add(v = mesh[0, 0]);
            tlist.Add(new Triangle(v, mesh[1, 1], mesh[0, 1]));
            j = 2;
          } //if
          for(i = j; i <= mesh.xRes; i += 2) {
            vlist.Add(v = mesh[i, mesh.yRes]);
            tlist.Add(new Triangle(v, mesh[i - 1, mesh.yRes - 1], mesh[i, mesh.yRes - 1]));
            tlist.Add(new Triangle(v, mesh[i, mesh.yRes - 1], mesh[(i + 1) % (mesh.xRes + 1), mesh.yRes - 1]));
            vlist.Add(v = mesh[i, 0]);
            tlist.Add(new Triangle(v, mesh[i, 1], mesh[i - 1, 1]));
            tlist.Add(new Triangle(v, mesh[(i + 1) % (mesh.xRes + 1), 1], mesh[i, 1]));
          } //i loop

          // Interior rows give two triangles per cell. The j < yRes-1 test stops at the last
          // interior row, whose link to the pole is made above.
          for(i = 0; i <= mesh.xRes; i++) {
            for(j = 1; j < mesh.yRes; j++) {
              vlist.Add(mesh[i, j]);
              if(i < mesh.xRes && j < mesh.yRes - 1) {
                tlist.Add(new Triangle(mesh[i, j], mesh[i + 1, j], mesh[i, j + 1]));
                tlist.Add(new Triangle(mesh[i + 1, j], mesh[i + 1, j + 1], mesh[i, j + 1]));
              } //if
            } //j loop
          } //i loop
          break;
        case SeamType.Closed:
          // Only column 0 of each pole row is used, so each pole is a single vertex. (i + 1) %
          // xRes wraps the last fan and cell back to column 0.
          Vertex top = mesh[0, mesh.yRes];
          Vertex low = mesh[0, 0];
          vlist.Add(top);
          vlist.Add(low);
          for(i = 0; i < mesh.xRes; i++) {
            tlist.Add(new Triangle(top, mesh[i, mesh.yRes - 1], mesh[(i + 1) % mesh.xRes, mesh.yRes - 1]));
            tlist.Add(new Triangle(low, mesh[(i + 1) % mesh.xRes, 1], mesh[i, 1]));
          } //mid loop
          for(i = 0; i <= mesh.xRes; i++) {
            for(j = 1; j < mesh.yRes; j++) {
              vlist.Add(mesh[i, j]);
              if(i < mesh.xRes && j < mesh.yRes - 1) {
                tlist.Add(new Triangle(mesh[i, j], mesh[(i + 1) % mesh.xRes, j], mesh[i, j + 1]));
                tlist.Add(new Triangle(mesh[(i + 1) % mesh.xRes, j], mesh[(i + 1) % mesh.xRes, j + 1], mesh[i, j + 1]));
              } //if
            } //j loop
          } //i loop
          break;
      } //switch
    } //triangulate

    public override Shape clone() {
      return new Capsule(this);
    } //clone
  } //capsule class
} //BrataLio.VxLib namespace
