/*
 * Handles vertex morphing, plane clipping and view settings. VxMorph stores per-vertex offsets to
 * a target shape and moves its vertices a fixed fraction on each morph call, so setTarget must run
 * before morph has any effect. Plane keeps a normal and offset, measures signed distance, and
 * clips triangle or segment lists against itself, returning the front-side pieces. While clipping,
 * it adds new intersection vertices to the caller's vertex list and removes the vertices it cuts
 * off. Viewspace only stores screen size and the near and far depths.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace BrataLio.VxLib
{    
    /// <summary>
    /// Shape that animates its own vertices toward a target shape with the same vertex count.
    /// </summary>
    public class VxMorph : CompositeShape
    {
        private bool ismorphing;
        /// <summary>
        /// One Vectorf4d per vertex, in vertex order: target position minus start position.
        /// </summary>
        private ArrayList dirs = new ArrayList();
        public int stepCount; // no use to others than debug
		private int steps;
        
        public VxMorph(Shape thisShape, Shape targetShape, int steps)
        {
            append(thisShape);
            setTarget(targetShape, steps);
        }
        
        public void setTarget(Shape targetShape, int steps)
        {
            // A target with a different vertex count is ignored and leaves any running morph
            // unchanged.
            if (targetShape.Vertices.Count == this.Vertices.Count)
            {
                this.steps = steps;
                this.stepCount = 0;
                calcDirs(targetShape);
                this.ismorphing = true;
            }
        }
        
        public bool isMorphing
        {
            get { return ismorphing; }
        }

        /// <summary>
        /// Each call moves vertex i by dirs[i] / steps; with dirs[i] = (10,0,0) and steps 5, five
        /// calls move it 2 units each. The call after the last step clears the flag, so isMorphing
        /// turns false on call steps + 1, and steps 0 stops on the first call.
        /// </summary>
        public void morph()
        {
            if (this.ismorphing)
                if (stepCount < steps)
                {
                    int i;
    
                    foreach (Vertex v in this.Vertices)
                    {
                        // IndexOf finds the vertex's place in the list so the matching offset is
                        // applied.
                        i = this.Vertices.IndexOf(v);
                        v.applyTransform(Matrixf4d.identity().translate((1.0f / steps) * (Vectorf4d)this.dirs[i]));
                    }
                    stepCount ++;
                }
                else
                    ismorphing = false;
        }
        
        /// <summary>
        /// Pairs target vertex i with this shape's vertex i, so both lists must share vertex order
        /// for the morph to end on the target.
        /// </summary>
        private void calcDirs(Shape target)
        {
            Pointf4d p;
            int i;
            
            dirs.Clear();
            
            foreach (Vertex v in target.Vertices)
            {
                i = target.Vertices.IndexOf(v);
                p = this.Vertices[i];
                
                dirs.Add(v - p);
            }
        }
    }
    
    /// <summary>
    /// Plane with normal n and offset d; points p with dot(n, p) = d lie on it.
    /// </summary>
    public class Plane
    {
        public string id;

        private float d;
        private Vectorf4d normal;

        public Plane(Vectorf4d n, float d)
        {
            this.normal = n;
            this.d = d;
        }

        /// <summary>
        /// d is n·p, with the point taken as a vector from the origin.
        /// </summary>
        public Plane(Vectorf4d n, Pointf4d p) : this(n, Vectorf4d.dot(n, p - Pointf4d.Origo()))
        {
        }

        /// <summary>
        /// The argument order in cross(v2, v1) fixes the normal's direction and so decides which
        /// side counts as front.
        /// </summary>
        public Plane(Pointf4d p, Vectorf4d v1, Vectorf4d v2) : this(Vectorf4d.cross(v2, v1), p)
        {
        }
        
        public Plane(Pointf4d p1, Pointf4d p2, Pointf4d p3) : this(p1, p2 - p1, p3 - p1)
        {
        }

        private float signedDist(Pointf4d p)
        {
            // Positive in front and negative behind; it equals the true distance only when the
            // normal has unit length.
            return Vectorf4d.dot(p - Pointf4d.Origo(), normal) - d;
        }

        private bool isInFront(Pointf4d p)
        {
            return signedDist(p) >= 0;
        }

        /// <summary>
        /// Clips each triangle against the plane by walking its three edges and collecting the
        /// front part as a polygon; 3 collected vertices give one triangle and 4 give two. src is
        /// not changed, while vertices gains each intersection vertex and loses vertices found
        /// behind the plane.
        /// </summary>
        public ListC<Triangle> clipTriangles(ref ListC<Triangle> src, ref ListC<Vertex> vertices)
        {
            ListC<Vertex> clip = new ListC<Vertex>(4);
            ListC<Triangle> result = new ListC<Triangle>(src.Count);

            Vertex[] arr;
            Vertex newVertex, vCur, vNext;

            float eCur, eNext;
            int i, iNext, iOpp;

            foreach (Triangle t in src)
            {
                clip.Clear();
                arr = new Vertex[3] { t.v1, t.v2, t.v3 };
                for (i = 0; i < 3; i++)
                {
                    iNext = (i + 1) % 3;
                    vCur = arr[i];
                    vNext = arr[iNext];

                    /* calculate endpoint distance */
                    eCur = signedDist(vCur);
                    eNext = signedDist(vNext);

                    /* (++) both verts front of plane */
                    if ((eCur > 0) && (eNext > 0))
                    {
                        clip.Add(vCur);
                    }
                    /* (--) both verts behind of plane */
                    else if ((eCur < 0) && (eNext < 0))
                    {
                        vertices.Remove(vCur);
                        vertices.Remove(vNext);
                    }
                    /* (00) both verts on plane */
                    else if ((eCur == 0) && (eNext == 0))
                    {
                        // iOpp is the third corner; an edge lying in the plane is kept only if
                        // that corner is in front.
                        iOpp = (i + 2) % 3;
                        /* only clip if rest of tri is in front of plane */
                        if (isInFront(arr[iOpp]))
                            clip.Add(vCur);
                    }
                    /* (+-) first vert in front of plane */
                    else if ((eCur > 0) && (eNext <= 0))
                    {
                        clip.Add(vCur); 
                        // The factor -eNext / (eCur - eNext) puts the new vertex where the
                        // distance is zero: with eCur 3 and eNext -1 it is 0.25, a quarter of the
                        // way from vNext toward vCur, where -1 + 0.25 * 4 = 0.
                        newVertex = vNext.cloneAdjustTo(vCur, -eNext / (eCur - eNext));
                        clip.Add(newVertex);
                        vertices.Add(newVertex);

                        vertices.Remove(vNext);
                    }
                    /* (-+) second vert in front of plane */
                    else if ((eCur <= 0) && (eNext > 0))
                    {
                        // With eCur -1 and eNext 3 the factor is 0.25 from vCur toward vNext,
                        // again landing on the plane; eCur 0 gives factor 0, placing the new
                        // vertex at vCur's position.
                        newVertex = vCur.cloneAdjustTo(vNext, eCur / (eCur - eNext));
                        clip.Add(newVertex);
                        vertices.Add(newVertex);
                        vertices.Remove(vCur);
                    }
                }

                // An edge with one end on the plane and the other behind adds nothing; a count of
                // 0 adds no triangle, and 1 or 2 throws.
                switch (clip.Count)
                {
                    case 1:
                    case 2:
                        throw new Exception("Impossible clip result");
                    case 3:
                        result.Add(new Triangle(clip[0], clip[1], clip[2]));
                        break;
                    case 4:
                        result.Add(new Triangle(clip[0], clip[1], clip[2]));
                        // A quadrilateral is split as a fan from clip[0] into (0,1,2) and (0,2,3).
                        result.Add(new Triangle(clip[0], clip[2], clip[3]));
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Keeps segments whose ends are both on or in front, drops those fully behind, and cuts
        /// crossing ones at the plane with the same interpolation as clipTriangles, updating
        /// vertices in the same way. A segment with one end on the plane and the other behind
        /// matches no branch, so it is dropped without removing vertices.
        /// </summary>
        public ListC<Segment> clipSegments(ref ListC<Segment> src, ref ListC<Vertex> vertices)
        {
            ListC<Segment> result = new ListC<Segment>(src.Count);

            float eCur, eNext;
            Vertex newVertex, vCur, vNext;

            foreach (Segment t in src)
            {
                vCur = t.v1;
                vNext = t.v2;

                eCur = signedDist(vCur);
                eNext = signedDist(vNext);

                if ((eCur >= 0) && (eNext >= 0))
                {
                    result.Add(t);
                }
                else if ((eCur < 0) && (eNext < 0))
                {
                    vertices.Remove(vCur);
                    vertices.Remove(vNext);
                }
                else if ((eCur > 0) && (eNext <= 0))
                {
                    newVertex = vNext.cloneAdjustTo(vCur, -eNext / (eCur - eNext));
                    result.Add(new Segment(vCur, newVertex));
                    vertices.Add(newVertex);
                    vertices.Remove(vNext);
                }
                else if ((eCur <= 0) && (eNext > 0))
                {
                    newVertex = vCur.cloneAdjustTo(vNext, eCur / (eCur - eNext));
                    result.Add(new Segment(newVertex, vNext));
                    vertices.Add(newVertex);
                    vertices.Remove(vCur);
                }                
            }
            
            return result;
        }
    }
   
    /* left-handed coordinate system (+z towards viewer) */
    public class Viewspace
    {
        /// <summary>
        /// Stored values only; nothing here derives a projection from them.
        /// </summary>
        private float scrWidth;
        private float scrHeight;
        private float zNear;
        private float zFar;

        public Viewspace(float scrWidth, float scrHeight, float zNear, float zFar)
        {
            this.scrWidth = scrWidth;
            this.scrHeight = scrHeight;
            this.zNear = zNear;
            this.zFar = zFar;
        }

        public float Width
        {
            get { return this.scrWidth; }
            set { this.scrWidth = value; }
        }

        public float Height
        {
            get { return this.scrHeight; }
            set { this.scrHeight = value; }
        }

        public float ZNear
        {
            get { return this.zNear; }
            set { this.zNear = value; }
        }

        public float ZFar
        {
            get { return this.zFar; }
            set { this.zFar = value; }
        }
    }
}
