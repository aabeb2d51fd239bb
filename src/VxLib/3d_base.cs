/*
 * Provides float math wrappers and constants, small generic helpers, and the point types the
 * renderer builds on. Pointf2d holds x and y, Pointf4d adds z and a homogeneous w, and Vertex adds
 * texture, normal, tangent and color data. Arithmetic operators always return new objects, while
 * applyTransform and perspectiveDivide change the point in place and return it so calls can be
 * chained. Vertex.cloneAdjustTo interpolates position, color and texel between two vertices, which
 * is how Plane's clipping builds new vertices on a cutting plane.
 */
using System;

namespace BrataLio.VxLib
{
    /// <summary>
    /// Each method wraps a System.Math double call and casts the result back to float, so precision
    /// is that of float.
    /// </summary>
    public abstract class Mathf
    {
        public const float PI	= 3.1415927f;
        public const float PI2	= 6.2831853f;
        public const float PIOVER2	= 1.5707964f;
        public const float Pi	= PI;
        public const float PiHalf	= PIOVER2;
        public const float PIOVER4	= 0.7853982f;
        public const float PIOVER8	= 0.3926991f;
        public const float PIOVER16	= 0.19634955f;
        public const float PIOVER32 = 0.09817477f;
        public const float PIOVER64 = 0.049087387f;
        
        public const float E		= 2.7182817f;

        /// <summary>
        /// TO_DEGREES is 180 / PI and TO_RADIANS its inverse, so toDegrees(PIOVER2) gives about 90.
        /// </summary>
        public const float TO_DEGREES = 57.295776f;
        public const float TO_RADIANS = 0.017453292f;

        public static float Sin(float rad) { return (float)Math.Sin(rad); }
        public static float Cos(float rad) { return (float)Math.Cos(rad); }
        public static float Abs(float d) { return (d < 0) ? -d : d; }
        public static float Acos(float d) { return (float)Math.Acos(d); }
        public static float Atan(float d) { return (float)Math.Atan(d); }
        public static float Sqrt(float d) { return (float)Math.Sqrt(d); }
        public static float Max(float a, float b) { return Math.Max(a, b);}
        public static float Min(float a, float b) { return Math.Min(a, b);}   
        public static float Log(float d)  { return (float)Math.Log(d); }
        public static float Log(float d, float nbase)  { return (float)Math.Log(d, nbase); }
        /// <summary>
        /// Math.Round with a digit count rounds halves to even, so Round(0.125f, 2) gives 0.12
        /// rather than 0.13.
        /// </summary>
        public static float Round(float val, int digits)  { return (float)Math.Round(val, digits); }
        /// <summary>
        /// Returns 1 for zero as well as for positive values, so it never yields 0; Signi below
        /// follows the same rule as an int.
        /// </summary>
        public static float Sign(float d) { return (d < 0) ? -1 : 1; }
        /// <summary>
        /// Truncation drops the fraction toward zero, so -2.7 gives -2 and 2.7 gives 2.
        /// </summary>
        public static int Truncate(float d) { return (int) Math.Truncate(d);}
        public static float Truncatef(float d) { return (float) Math.Truncate(d);}
        public static float Exp(float d) { return (float)Math.Exp(d); }
        public static float Pow(float d, float e) { return (float)Math.Pow(d, e); }

        public static int Signi(float d) { return d < 0 ? -1 : 1; }
        
        public static float toDegrees(float rad) { return rad * TO_DEGREES; }
        public static float toRadians(float deg) { return deg * TO_RADIANS; }
    }

    public abstract class Utils
    {
        public const string CRLF = "\r\n";

        /* returns a value x clamped between min and max */
        public static float clampf(float x, float min, float max)
        {
            // max is tested first; with min 0 and max 10, an input of 12 gives 10 and -3 gives 0.
            return x > max ? max : (x < min ? min : x);
        }

        /* returns a value x clamped between min and max */
        public static int clampi(int x, int min, int max)
        {
            return x > max ? max : (x < min ? min : x);
        }        

        /* swaps two values of types derived from T */
        public static void swap<T>(ref T a, ref T b)
        {
            T t = a;
            a = b;
            b = t;
        }
        
        /* returns the number of occurrences of a condition in the list */
        public static int countIf<T>(System.Collections.Generic.IEnumerable<T> list, Predicate<T> condition) 
        {
            int count = 0;
            
            foreach (T item in list)
                if (condition(item))
                    count ++;

            return count;
        }      
        
        /// <summary>
        /// Returns the text after the last dot, so "A.B.Vertex" gives "Vertex"; a name with no dot
        /// gives "unidentified type".
        /// </summary>
        public static string clipType(string type)
        {
            int dotIndex = -1;
            int nextDotIndex = -1;
            
            // Each IndexOf call searches from just past the previous dot, and the loop stops when
            // no later dot exists; because the test is > 0, a dot at index 0 also ends it.
            while ((nextDotIndex = type.IndexOf(".", dotIndex + 1)) > 0)
                dotIndex = nextDotIndex;
            
            return (dotIndex >= 0) ? type.Substring(dotIndex + 1) : "unidentified type";
        }
        
        public static bool isEven(int n)
        {
            // n % 2 is -1 for negative odd numbers, which still differs from 0, so negative values
            // are classified the same way as positive ones.
            return (n % 2 == 0) ? true : false;
        }
    }
    
    /// <summary>
    /// Mutable 2D point with public fields; instances passed around are changed in place by anyone
    /// holding them.
    /// </summary>
    public class Pointf2d : ITypedCloneable<Pointf2d>
    {
        public float x;
        public float y;

        public Pointf2d() : this(0.0f, 0.0f)
        {
        }

        public Pointf2d(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public Pointf2d(Pointf2d p) : this(p.x, p.y)
        {
        }

        public static Pointf2d operator+(Pointf2d p1, Pointf2d p2)
        {
            return new Pointf2d(p1.x + p2.x, p1.y + p2.y);
        }

        public static Pointf2d operator-(Pointf2d p1, Pointf2d p2)
        {
            return new Pointf2d(p1.x - p2.x, p1.y - p2.y);
        }
        
        public static Pointf2d operator*(float s, Pointf2d p)
        {
            return new Pointf2d(s * p.x, s * p.y);
        }

        public static Pointf2d operator*(Pointf2d p, float s)
        {
            return s * p;
        }

        /// <summary>
        /// Divides component by component; a zero divisor follows float rules and yields infinity
        /// or NaN rather than throwing.
        /// </summary>
        public static Pointf2d operator/(Pointf2d p1, Pointf2d p2)
        {
            return new Pointf2d(p1.x / p2.x, p1.y / p2.y);
        }

        public static Pointf2d operator/(float s, Pointf2d p)
        {
            return new Pointf2d(s / p.x, s / p.y);
        }

        public static Pointf2d operator/(Pointf2d p, float s)
        {
            return new Pointf2d(p.x / s, p.y / s);
        }
        
        /* returns the z component of the cross product */
        public static float cross(Pointf2d p1, Pointf2d p2, Pointf2d p3)
        {
            // For p1 (0,0), p2 (1,0), p3 (0,1) this gives 1*1 - 0*0 = 1; a positive result means
            // p3 lies counter-clockwise of p2 around p1 when y points up, negative means
            // clockwise, and zero means collinear.
            return ((p2.x - p1.x) * (p3.y - p1.y) - (p3.x - p1.x) * (p2.y - p1.y));
        }

        public override string ToString()
        {
            return string.Format("Pt2d({0};{1})", x.ToString(), y.ToString());
        }

        public Pointf2d clone()
        {
            // Copies the two floats into a new point, so the clone can change without affecting
            // this one.
            return new Pointf2d(this);
        }
    }

    /// <summary>
    /// Homogeneous 3D point; the three-argument constructor sets w to 1.
    /// </summary>
    public class Pointf4d : Pointf2d, ITypedCloneable<Pointf4d>
    {
        public float z;
        public float w;

        public Pointf4d(float x, float y, float z) : this(x, y, z, 1)
        {
        }

        public Pointf4d(float x, float y, float z, float w) : base(x, y)
        {
            this.z = z;
            this.w = w;
        }

        public Pointf4d(Pointf4d p) : this(p.x, p.y, p.z, p.w)
        {
        }

        public static Pointf4d operator+(Pointf4d p1, Pointf4d p2)
        {
            // Point results here are built with the three-argument constructor, so w is reset to 1
            // and the operands' w values are dropped.
            return new Pointf4d(p1.x + p2.x, p1.y + p2.y, p1.z + p2.z);
        }

        public static Pointf4d operator+(Pointf4d p, Vectorf4d v)
        {
            return new Pointf4d(p.x + v.x, p.y + v.y, p.z + v.z);
        }

        /// <summary>
        /// Point minus point gives a Vectorf4d, and point plus vector gives a point.
        /// </summary>
        public static Vectorf4d operator-(Pointf4d p1, Pointf4d p2)
        {
            return new Vectorf4d(p1.x - p2.x, p1.y - p2.y, p1.z - p2.z);
        }

        public static Pointf4d operator-(Pointf4d p)
        {
            return new Pointf4d(-p.x, -p.y, -p.z);
        }
        
        public static Pointf4d operator*(Pointf4d p, float s)
        {
            return new Pointf4d(p.x * s, p.y * s, p.z * s);
        }
        
        public static Pointf4d operator*(float s, Pointf4d p)
        {
            return p * s;
        }

        public static Pointf4d operator/(Pointf4d p, float s)
        {
            // Multiplies by the reciprocal, so s = 0 gives infinite components instead of an
            // exception.
            return p * (1 / s);
        }
        
        public Pointf4d applyTransform(Matrixf4d m)
        {
            // m * this computes the whole transformed point first, so all old coordinates are read
            // before any field is overwritten; w is copied as well.
            Pointf4d np = (m * this);
            this.x = np.x; this.y = np.y; this.z = np.z; this.w = np.w;

            return this;
        }

        public Pointf4d getApplyTransform(Matrixf4d m)
        {
            // Transforms a clone and leaves this point untouched.
            return clone().applyTransform(m);
        }
        
        /// <summary>
        /// Divides x and y by w, treating w = 0 as 1; (4, 6, z, 2) becomes (2, 6/2) = (2, 3), while
        /// z and w keep their values.
        /// </summary>
        public Pointf4d perspectiveDivide()
        {
            // ignore z; does it's job when sorting polys
            this.x /= (w == 0) ? 1 : w;
            this.y /= (w == 0) ? 1 : w;

            return this;
        }

        public static Pointf4d Origo()
        {
            return new Pointf4d(0, 0, 0);
        }

        public override string ToString()
        {
            return string.Format("Pt4d({0};{1};{2})", base.ToString(), this.z.ToString(), this.w.ToString());
        }

        public new Pointf4d clone()
        {
            return new Pointf4d(this);
        }
    }

    /// <summary>
    /// Mesh point carrying a texture coordinate, normal, tangent and packed color.
    /// </summary>
    public class Vertex : Pointf4d, ITypedCloneable<Vertex>
    {
        public Pointf2d texel = new Pointf2d();
        public Vectorf4d normal = Vectorf4d.ZeroVector();
        public uint color;
        public Vectorf4d tangent;
        public Pointf4d viewPoint; // the position in view space, kept when the vertex is projected
        
        public Vertex() : this(0, 0, 0)
        {
        }

        public Vertex(float x, float y, float z, Pointf2d texel) : this(new Pointf4d(x, y, z))
        {
            this.texel = texel;
        }

        public Vertex(float x, float y, float z) : this(new Pointf4d(x, y, z))
        {
        }

        public Vertex(Pointf4d p, Pointf2d texel) : this(p)
        {
            this.texel = texel;
        }

        public Vertex(Pointf4d p) : base(p)
        {
        }

        /// <summary>
        /// Texel, normal and tangent are reference types assigned directly, so the copy shares
        /// those objects with v.
        /// </summary>
        public Vertex(Vertex v) : base(v)
        {
            this.color = v.color;
            this.texel = v.texel;
            this.normal = v.normal;
            this.tangent = v.tangent;
        }
        
        public bool hasColor
        {
            // A color value of 0 is read as "no color".
            get { return (this.color != 0); }
        }

        public bool hasTexel
        {
            get { return (this.texel != null); }
        }

        /// <summary>
        /// Linear interpolation from this vertex toward target: factor 0 gives this position and 1
        /// gives target's, so with this at (0,0,0), target at (10,0,0) and factor 0.25 the result
        /// sits at (2.5,0,0).
        /// </summary>
        public Vertex cloneAdjustTo(Vertex target, float factor)
        {
            Vertex result = new Vertex(this + factor * (target - this));
            
            // Equal colors are copied directly; otherwise Blend.blendARGB mixes them using the
            // same factor.
            result.color = (this.color == target.color) ?
                this.color : Blend.blendARGB(this.color, target.color, factor);
            
            // Texels are interpolated only when both ends have one; otherwise the result keeps the
            // (0,0) texel from its field initializer, and normal and tangent are never
            // interpolated.
            if (this.hasTexel && target.hasTexel)
                result.texel = this.texel + factor * (target.texel - this.texel);
            return result;
        }

        public override string ToString()
        {
            return "Vertex(" + base.ToString() + ")";
        }

        public new Vertex clone()
        {
            return new Vertex(this);
        }
    }
}
