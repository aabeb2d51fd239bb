using System;

namespace BrataLio.VxLib
{
	/**
	* The class describes a 4x4 matrix acting on column vectors.
	* The elements are stored row by row.
	*/
	public class Matrixf4d : ITypedCloneable<Matrixf4d>
	{
		private float[] m = new float[16];

		public Matrixf4d()
		{
			resetToIdentity();
		}

		public Matrixf4d(float m00, float m01, float m02, float m03,
		                 float m10, float m11, float m12, float m13,
		                 float m20, float m21, float m22, float m23,
		                 float m30, float m31, float m32, float m33)
		{
			m = new float[] { m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33 };
		}

		public Matrixf4d(Matrixf4d mx)
		{
			Array.Copy(mx.m, m, 16);
		}

		/**
		* Returns the product of two matrices.
		*/
		public static Matrixf4d operator *(Matrixf4d a, Matrixf4d b)
		{
			Matrixf4d r = new Matrixf4d();
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					r.m[i * 4 + j] = a.m[i * 4] * b.m[j] + a.m[i * 4 + 1] * b.m[4 + j]
					               + a.m[i * 4 + 2] * b.m[8 + j] + a.m[i * 4 + 3] * b.m[12 + j];
			return r;
		}

		/**
		* Returns the point transformed by the matrix, using the point's own w.
		*/
		public static Pointf4d operator *(Matrixf4d a, Pointf4d p)
		{
			float[] r = a.apply(p.x, p.y, p.z, p.w);
			return new Pointf4d(r[0], r[1], r[2], r[3]);
		}

		/**
		* Returns the vector transformed by the matrix, using the vector's own w.
		*/
		public static Vectorf4d operator *(Matrixf4d a, Vectorf4d v)
		{
			float[] r = a.apply(v.x, v.y, v.z, v.w);
			return new Vectorf4d(r[0], r[1], r[2], r[3]);
		}

		private float[] apply(float x, float y, float z, float w)
		{
			float[] r = new float[4];
			for (int i = 0; i < 4; i++)
				r[i] = m[i * 4] * x + m[i * 4 + 1] * y + m[i * 4 + 2] * z + m[i * 4 + 3] * w;
			return r;
		}

		public static Matrixf4d identity()
		{
			return new Matrixf4d();
		}

		public static Matrixf4d translation(float x, float y, float z)
		{
			return new Matrixf4d(1, 0, 0, x,
			                     0, 1, 0, y,
			                     0, 0, 1, z,
			                     0, 0, 0, 1);
		}

		public static Matrixf4d translation(Vectorf4d v)
		{
			return translation(v.x, v.y, v.z);
		}

		/**
		* Returns a translation that moves the origin to the point.
		*/
		public static Matrixf4d translationTo(Pointf4d p)
		{
			return translation(p.x, p.y, p.z);
		}

		public static Matrixf4d scaling(float x, float y, float z)
		{
			return new Matrixf4d(x, 0, 0, 0,
			                     0, y, 0, 0,
			                     0, 0, z, 0,
			                     0, 0, 0, 1);
		}

		public static Matrixf4d scaling(Vectorf4d v)
		{
			return scaling(v.x, v.y, v.z);
		}

		/**
		* Returns a right-handed rotation by rad about an axis through the origin.
		*/
		public static Matrixf4d rotation(float rad, Vectorf4d axis)
		{
			Vectorf4d a = Vectorf4d.normalize(axis);
			float c = Mathf.Cos(rad), s = Mathf.Sin(rad), t = 1f - c;
			return new Matrixf4d(t * a.x * a.x + c, t * a.x * a.y - s * a.z, t * a.x * a.z + s * a.y, 0,
			                     t * a.x * a.y + s * a.z, t * a.y * a.y + c, t * a.y * a.z - s * a.x, 0,
			                     t * a.x * a.z - s * a.y, t * a.y * a.z + s * a.x, t * a.z * a.z + c, 0,
			                     0, 0, 0, 1);
		}

		/**
		* Returns a rotation by rad about an axis through the point.
		*/
		public static Matrixf4d rotation(float rad, Vectorf4d axis, Pointf4d p)
		{
			return translationTo(p) * rotation(rad, axis) * translationTo(-p);
		}

		/**
		* Returns the matrix whose columns are the three axes.
		*/
		public static Matrixf4d fromBase(Vectorf4d xAxis, Vectorf4d yAxis, Vectorf4d zAxis)
		{
			return new Matrixf4d(xAxis.x, yAxis.x, zAxis.x, 0,
			                     xAxis.y, yAxis.y, zAxis.y, 0,
			                     xAxis.z, yAxis.z, zAxis.z, 0,
			                     0, 0, 0, 1);
		}

		/**
		* Applies the transform after this one and returns this matrix.
		*/
		private Matrixf4d apply(Matrixf4d t)
		{
			m = (t * this).m;
			return this;
		}

		public Matrixf4d translate(float x, float y, float z)
		{
			return apply(translation(x, y, z));
		}

		public Matrixf4d translate(Vectorf4d v)
		{
			return apply(translation(v));
		}

		public Matrixf4d scale(Vectorf4d v)
		{
			return apply(scaling(v));
		}

		public Matrixf4d rotate(float rad, Vectorf4d axis)
		{
			return apply(rotation(rad, axis));
		}

		/**
		* Returns the inverse matrix (Gauss-Jordan elimination).
		*/
		public Matrixf4d inverse()
		{
			float[] a = (float[])m.Clone();
			Matrixf4d r = new Matrixf4d();
			for (int c = 0; c < 4; c++)
			{
				int p = c;
				for (int i = c + 1; i < 4; i++)
					if (Mathf.Abs(a[i * 4 + c]) > Mathf.Abs(a[p * 4 + c]))
						p = i;
				for (int j = 0; j < 4; j++)
				{
					Utils.swap(ref a[c * 4 + j], ref a[p * 4 + j]);
					Utils.swap(ref r.m[c * 4 + j], ref r.m[p * 4 + j]);
				}
				float d = 1f / a[c * 4 + c];
				for (int j = 0; j < 4; j++)
				{
					a[c * 4 + j] *= d;
					r.m[c * 4 + j] *= d;
				}
				for (int i = 0; i < 4; i++)
				{
					float f = a[i * 4 + c];
					if (i == c || f == 0f) continue;
					for (int j = 0; j < 4; j++)
					{
						a[i * 4 + j] -= f * a[c * 4 + j];
						r.m[i * 4 + j] -= f * r.m[c * 4 + j];
					}
				}
			}
			return r;
		}

		/**
		* Returns the lengths of the three axis columns.
		*/
		public Vectorf4d getScaling()
		{
			return new Vectorf4d(new Vectorf4d(m[0], m[4], m[8]).length(),
			                     new Vectorf4d(m[1], m[5], m[9]).length(),
			                     new Vectorf4d(m[2], m[6], m[10]).length());
		}

		/**
		* Returns the translation part as a point.
		*/
		public Pointf4d getOffset()
		{
			return new Pointf4d(m[3], m[7], m[11]);
		}

		public void resetToIdentity()
		{
			m = new float[16];
			m[0] = m[5] = m[10] = m[15] = 1f;
		}

		public Matrixf4d clone()
		{
			return new Matrixf4d(this);
		}
	}
}
