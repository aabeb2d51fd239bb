using System;

namespace BrataLio.VxLib
{
	/**
	* The class describes an 4D vector
	*/
	public class Vectorf4d : ITypedCloneable<Vectorf4d>
	{
		public float x, y, z, w;

		public Vectorf4d() : this(0f, 0f, 0f, 0f) {}
		/// <summary>
		/// The three-float constructor sets w to 0. Every arithmetic operator below builds its
		/// result this way, so the result's w is always 0 whatever the operands hold.
		/// </summary>
		public Vectorf4d(float x, float y, float z) : this(x, y, z, 0f) {}
		public Vectorf4d(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		/// <summary>
		/// Only x, y and z come from the point, so the new vector's w is 0.
		/// </summary>
		public Vectorf4d(Pointf4d p) : this(p.x, p.y, p.z) {}
		
		public Vectorf4d(Vectorf4d v) : this(v.x, v.y, v.z, v.w) {}

		/**
		* Returns the sum of two vectors.
		*/
		public static Vectorf4d operator +(Vectorf4d v1, Vectorf4d v2)
		{
			return new Vectorf4d(v1.x + v2.x, v1.y + v2.y, v1.z + v2.z);
		}

		/**
		* Returns the difference of two vectors.
		*/
		public static Vectorf4d operator -(Vectorf4d v1, Vectorf4d v2)
		{
			return new Vectorf4d(v1.x - v2.x, v1.y - v2.y, v1.z - v2.z);
		}

		/**
		* Reflect (negate) the vector.
		*/
		public static Vectorf4d operator-(Vectorf4d v)
		{
			return new Vectorf4d(-v.x, -v.y, -v.z);
		}

		/**
		* Scale the vector along each of its axes.
		*/
		public static Vectorf4d operator *(float s, Vectorf4d v)
		{
			return new Vectorf4d(s * v.x, s * v.y, s * v.z);
		}

		/**
		* Scale the vector along each of its axes.
		*/
		public static Vectorf4d operator *(Vectorf4d v, float s)
		{
			return s * v;
		}

		public static Vectorf4d operator /(float s, Vectorf4d v)
		{
			// Divides s by each component. Float division does not throw, so a zero component
			// gives an infinite or NaN result.
			return new Vectorf4d(s / v.x, s / v.y, s / v.z);
		}

		public static Vectorf4d operator /(Vectorf4d v, float s)
		{
			return new Vectorf4d(v.x / s, v.y / s, v.z / s);
		}

		/**
		* Returns the Vector transformed by the specified matrix
		*/
		public Vectorf4d applyTransform(Matrixf4d m)
		{
			// Overwrites this vector with the product and returns it, so the caller's instance
			// changes.
			Vectorf4d t = m * this;
			x = t.x;
			y = t.y;
			z = t.z;
			w = t.w;
			return this;
		}

		/**
		* Homogenizing a point .
		* It means transfering from 3D to 2D (projecting)
		* This method does not change z and w values.
		*/
		public Vectorf4d perspectiveDivide()
		{
			// A w of 0 counts as 1, which leaves x and y unchanged instead of dividing by zero.
			// For example, (4, 6, z, 2) becomes (2, 3, z, 2).
			x = x / (w == 0f ? 1f : w);
			y = y / (w == 0f ? 1f : w);
			return this;
		}

		/**
		* Returns the length of the vector.
		*/
		public float length()
		{
			// Uses x, y and z only; w does not affect the length.
			return Mathf.Sqrt(x * x + y * y + z * z);
		}
		
		/**
		* Returns the squared length of the vector.
		*/
		public float lengthSquared()
		{
			return x * x + y * y + z * z;
		}

		public Vectorf4d normalize()
		{
			// A zero-length vector gives an infinite l, so all three components become NaN. Only
			// x, y and z are scaled in place; w keeps its value.
			float l = 1f / length();
			// normalize
			x *= l;
			y *= l;
			z *= l;
			return this;
		}
		
		/**
		*  Cross product of two vectors.
		*/
		public static Vectorf4d cross(Vectorf4d v1, Vectorf4d v2)
		{
			return new Vectorf4d(
				v1.y * v2.z - v2.y * v1.z,
				v1.z * v2.x - v2.z * v1.x,
				v1.x * v2.y - v2.x * v1.y);
		}

		/**
		* Returns the normalized normal of a plane defined
		* by the three points.
		*/
		public static Vectorf4d normal(Pointf4d p1, Pointf4d p2, Pointf4d p3)
		{
			// The cross product changes sign when p2 and p3 swap, so the order of the points sets
			// which side the normal faces.
			return cross(p2 - p1, p3 - p1).normalize();
		}
		
		public static float lengthOf(Vectorf4d v)
		{
			return v.length();
		}
		
		public static Vectorf4d normalize(Vectorf4d v)
		{
            // Clones first, so the argument keeps its value.
            return v.clone().normalize();
        }
		
		public static Vectorf4d reflection(Vectorf4d v, Vectorf4d normal)
		{
			// Computes 2n(n·v) − v. This is a mirror image only when normal has unit length. For
			// example, v = (1, 1, 0) and n = (0, 1, 0) give (-1, 1, 0).
			return 2f * normal * Vectorf4d.dot(normal, v) - v;
		}
		
		public static Vectorf4d projection(Vectorf4d v1, Vectorf4d v2)
		{
			// Scales v2 by dot(v1, v2) / |v2|². For example, v1 = (3, 4, 0) and v2 = (2, 0, 0)
			// give 6 / 4 = 1.5, so the result is (3, 0, 0). A zero v2 makes the factor NaN.
			return dot(v1, v2) / v2.lengthSquared() * v2;
		}

		public static float dot(Vectorf4d v1, Vectorf4d v2)
		{
			return v1.x * v2.x + v1.y * v2.y + v1.z * v2.z;
		}

		public static Vectorf4d ZeroVector()
		{
			return new Vectorf4d(0f, 0f, 0f);
		}

		public static Vectorf4d Right()
		{
			return new Vectorf4d(1f, 0f, 0f);
		}

		public static Vectorf4d Left()
		{
			return new Vectorf4d(-1f, 0f, 0f);
		}

		public static Vectorf4d Up()
		{
			return new Vectorf4d(0f, 1f, 0f);
		}

		public static Vectorf4d Down()
		{
			return new Vectorf4d(0f, -1f, 0f);
		}

		public static Vectorf4d Back()
		{
			return new Vectorf4d(0f, 0f, 1f);
		}

		public static Vectorf4d Forward()
		{
			// Forward points along negative z and Back along positive z.
			return new Vectorf4d(0f, 0f, -1f);
		}

		public override String ToString()
		{
			return "Vectorf4d(" + x + ":" + y + ":" + z + ":" + w + ")";
		}
        public Vectorf4d clone()
        {
            return new Vectorf4d(this);
        }
	}
}
