/*
 * Describes how a shape's surface answers light: ambient, diffuse and specular ARGB colours, plus
 * shininess and alpha. The colour constructors make the diffuse colour opaque, derive ambient from
 * it and default specular to white. Materials.fromPreset takes one row of a fixed table, replaces
 * ambient and specular, and records the row index in MaterialEnumIndex.
 */
using System;
using System.Drawing;

namespace BrataLio.VxLib
{
	/**
	* The class describes the surface of a shape as the lights see it.
	* Colors are ARGB values.
	*/
	public class Material : ITypedCloneable<Material>, ICloneable
	{
		private uint ambient, diffuse, specular;
		private float shinyness = 32f;
		private byte alpha = 255;
		private int materialEnumIndex = -1;

		public Material(Color col) : this(ARGB.fromColor(col)) {}

		public Material(uint col)
		{
			// The alpha of col is dropped; the diffuse colour is always fully opaque here.
			diffuse = ARGB.setAlpha(col, (byte)255);
			// Ambient is the diffuse colour blended with opaque black at weight 0.8f.
			ambient = Blend.blendRGB(diffuse, ARGB.fromBytes(255, 0, 0, 0), 0.8f);
			specular = ARGB.fromColor(Color.White);
		}

		public uint Ambient
		{
			get { return ambient; }
			set { ambient = value; }
		}

		public uint Diffuse
		{
			get { return diffuse; }
			set { diffuse = value; }
		}

		public uint Specular
		{
			get { return specular; }
			set { specular = value; }
		}

		public float Shinyness
		{
			get { return shinyness; }
			set { shinyness = value; }
		}

		public byte Alpha
		{
			get { return alpha; }
			set { alpha = value; }
		}

		/**
		* The Materials.MaterialPreset the material was made from, -1 for none.
		*/
		public int MaterialEnumIndex
		{
			get { return materialEnumIndex; }
			set { materialEnumIndex = value; }
		}

		public Material clone()
		{
			// Every field is a value type, so the copy shares nothing with the original.
			return (Material)MemberwiseClone();
		}

		public object Clone()
		{
			return clone();
		}
	}

	/**
	* Classic named materials (ambient, diffuse and specular RGB and shininess
	* of the well-known OpenGL material table).
	*/
	public abstract class Materials
	{
		public enum MaterialPreset { Brass, Bronze, Chrome, Copper, Gold, Silver, Jade, Ruby }

		/// <summary>
		/// Rows follow MaterialPreset order; columns 0-2 are ambient RGB, 3-5 diffuse, 6-8 specular
		/// and 9 shininess.
		/// </summary>
		private static readonly float[,] presets = {
			{ 0.329412f, 0.223529f, 0.027451f, 0.780392f, 0.568627f, 0.113725f, 0.992157f, 0.941176f, 0.807843f, 27.8974f },
			{ 0.2125f, 0.1275f, 0.054f, 0.714f, 0.4284f, 0.18144f, 0.393548f, 0.271906f, 0.166721f, 25.6f },
			{ 0.25f, 0.25f, 0.25f, 0.4f, 0.4f, 0.4f, 0.774597f, 0.774597f, 0.774597f, 76.8f },
			{ 0.19125f, 0.0735f, 0.0225f, 0.7038f, 0.27048f, 0.0828f, 0.256777f, 0.137622f, 0.086014f, 12.8f },
			{ 0.24725f, 0.1995f, 0.0745f, 0.75164f, 0.60648f, 0.22648f, 0.628281f, 0.555802f, 0.366065f, 51.2f },
			{ 0.19225f, 0.19225f, 0.19225f, 0.50754f, 0.50754f, 0.50754f, 0.508273f, 0.508273f, 0.508273f, 51.2f },
			{ 0.135f, 0.2225f, 0.1575f, 0.54f, 0.89f, 0.63f, 0.316228f, 0.316228f, 0.316228f, 12.8f },
			{ 0.1745f, 0.01175f, 0.01175f, 0.61424f, 0.04136f, 0.04136f, 0.727811f, 0.626959f, 0.626959f, 76.8f } };

		public static Material fromPreset(MaterialPreset preset)
		{
			// The enum value is the row index, so a value outside the eight presets throws
			// IndexOutOfRangeException.
			int p = (int)preset;
			Material result = new Material(color(p, 3));
			result.Ambient = color(p, 0);
			result.Specular = color(p, 6);
			result.Shinyness = presets[p, 9];
			result.MaterialEnumIndex = p;
			return result;
		}

		private static uint color(int p, int i)
		{
			// Components run from 0 to 1 and are scaled by 255, then truncated, so 0.5f gives 127;
			// alpha is always 255.
			return ARGB.fromBytes(255, (byte)(presets[p, i] * 255f), (byte)(presets[p, i + 1] * 255f), (byte)(presets[p, i + 2] * 255f));
		}
	}
}
