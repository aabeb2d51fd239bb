using System.Collections.Generic;

namespace BrataLio.VxLib
{
    /// <summary>
    ///      Segment of 2 Vertices on 3-space
    /// </summary>    
    public class Segment : ITypedCloneable<Segment> {
        public Vertex v1;
        public Vertex v2;

        /// <summary>
        /// Segment constructor, 1st Vertex and 2nd Vertex of type Vertex
        /// </summary>
        /// <param name="v1">Start Vertex</param>
        /// <param name="v2">End Vertex</param>
        public Segment(Vertex v1, Vertex v2)
        {
            this.v1 = v1;
            this.v2 = v2;
        }

        /// <summary>
        /// Segment copy constructor
        /// </summary>
        /// <param name="s">Segment to copy</param>
        public Segment(Segment s) : this(s.v1, s.v2)
        {
        }

        /// <summary>
        /// Clone a segment
        /// </summary>
        /// <returns>cloned segment</returns>
        public Segment clone()
        {
            // The copy keeps the same v1 and v2. Use cloneRemap to point a copy at other vertices.
            return new Segment(this);
        }

        /// <summary>
        /// Clone remapping
        /// </summary>
        /// <param name="map">map to use</param>
        /// <returns>Segment</returns>
        public Segment cloneRemap(Dictionary<Vertex, Vertex> map)
        {
            // Both endpoints must be keys in map. A missing one makes the Dictionary indexer throw
            // KeyNotFoundException.
            return new Segment(map[v1], map[v2]);
        }
    }
}
