using System;
using System.Collections.Generic;
using System.Linq;

namespace BrataLio.VxLib
{
    /// <summary>
    ///      Basic triangle.
    /// </summary>
    public class Triangle : ITypedCloneable<Triangle> {
        /// <summary>
        /// Vertex order sets the winding, and with it the normal passed to facingBy. flip swaps v1
        /// and v2 to reverse that winding.
        /// </summary>
        public Vertex v1;
        public Vertex v2;
        public Vertex v3;

        /// <summary>
        /// Normal (Cached)
        /// </summary>
        public Vectorf4d normal;

        /// <summary>
        /// Clone Constructor
        /// </summary>
        /// <param name="t">Triangle</param>
        public Triangle(Triangle t) : this(t.v1, t.v2, t.v3) {

        }

        /// <summary>
        /// Triangle constructor.
        /// </summary>
        /// <param name="v1">1st vertex.</param>
        /// <param name="v2">2nd vertex.</param>
        /// <param name="v3">3rd vertex.</param>
        public Triangle(Vertex v1, Vertex v2, Vertex v3) {
            this.v1 = v1;
            this.v2 = v2;
            this.v3 = v3;
        }

        /// <summary>
        /// Get the normal of the triangle.
        /// </summary>
        /// <returns>normal</returns>
        public Vectorf4d getNormal()
        {
            // Recomputed from the vertices on every call. It neither reads nor writes the normal
            // field.
            return Vectorf4d.normal(v1, v2, v3);
        }

        /// <summary>
        /// Whether triangle surface is facing
        /// </summary>
        /// <param name="v">the direction the normal has to(or not to) face</param>
        /// <returns>bool</returns>
        public bool facing(Vectorf4d v)
        {
            // The test is strictly positive, so an edge-on triangle with a dot product of exactly
            // 0 counts as not facing.
            return facingBy(v) > 0.0f;
        }

        /// <summary>
        /// Facing by direction
        /// </summary>
        /// <param name="v">direction</param>
        /// <returns>a 'total' float value</returns>
        public float facingBy(Vectorf4d v)
        {
            // The sign tells which side v is on. The magnitude also scales with the length of v.
            return Vectorf4d.dot(getNormal(), v);
        }

        /// <summary>
        /// 2d convex min in x and y
        /// </summary>
        /// <returns>convex min</returns>
        public Pointf2d convexMin2d()
        {
            // Bounds of x and y only; z is ignored.
            return new Pointf2d(Mathf.Min(Mathf.Min(v1.x, v2.x), v3.x),
                                Mathf.Min(Mathf.Min(v1.y, v2.y), v3.y));
        }

        /// <summary>
        /// 2d convex max in x and y
        /// </summary>
        /// <returns>convex max</returns>
        public Pointf2d convexMax2d()
        {
            return new Pointf2d(Mathf.Max(Mathf.Max(v1.x, v2.x), v3.x),
                                Mathf.Max(Mathf.Max(v1.y, v2.y), v3.y));
        }

        /// <summary>
        /// Get the centre point of the triangle
        /// </summary>
        /// <returns>Pointf4d</returns>
        public Pointf4d getCentrePoint()
        {
            // Average of the three vertices, the centroid. For (0,0,0), (3,0,0) and (0,3,0) it
            // gives (1,1,0).
            return (v1 + v2 + v3) / 3.0f;
        }

        /// <summary>
        /// Reverse the orientation of the triangle.
        /// </summary>
        public void flip() {
            // Swapping any two vertices reverses the winding. v3 stays in place.
            Utils.swap(ref v1, ref v2);
        }

        /// <summary>
        /// The triangle contains the vertex.
        /// </summary>
        /// <param name="v">vertex.</param>
        /// <returns>whether the triangle contains the vertex.</returns>
        public bool has(Vertex v)
        {
            // Matches by Vertex.Equals, so the result follows how Vertex defines equality.
            return v.Equals(v1) || v.Equals(v2) || v.Equals(v3);
        }

        /// <summary>
        /// The triangle has the designated vertices.
        /// </summary>
        /// <param name="v1">vertex 1.</param>
        /// <param name="v2">vertex 2.</param>
        /// <param name="v3">vertex 3.</param>
        /// <returns>whether the triangle has all three vertices.</returns>
        public bool hasAll(Vertex v1,Vertex v2,Vertex v3)
        {
            // Each vertex is checked on its own, so order does not matter. A repeated argument can
            // match the same corner twice, so hasAll(a, a, b) is true for any triangle holding a
            // and b.
            return has(v1) && has(v2) && has(v3);
        }

        /// <summary>
        /// Cloner
        /// </summary>
        /// <returns>Triangle</returns>
        public Triangle clone()
        {
            // Keeps the same vertices. The normal field is not carried over to the copy.
            return new Triangle(this);
        }

        /// <summary>
        /// Clone remapping
        /// </summary>
        /// <param name="map">map to use</param>
        /// <returns>Triangle</returns>
        public Triangle cloneRemap(Dictionary<Vertex, Vertex> map)
        {
            // Every vertex must be a key in map, or the indexer throws KeyNotFoundException.
            return new Triangle(map[v1], map[v2], map[v3]);
        }
    }
}
