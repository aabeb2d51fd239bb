/*
 * Turns screen-space triangles and segments into depth-tested fragments pushed into a shared
 * ZBuffer. ShaderBase.createRaster finds the pixels a triangle covers and gives each a RasterUnit
 * with its depth, perspective-correct texel and barycentric weights. The subclasses then fill each
 * unit's colour, alpha and normal in separate passes and push the result. FlatShader lights a
 * triangle once, GouraudShader interpolates colours already lit per vertex, and PhongShader, which
 * inherits Gouraud's maps, segment drawing and interpolation, lights every pixel, optionally with
 * bump and cube maps. Lighting uses the view-space viewPoint stored on each vertex before
 * projection.
 */
using System.Collections.Generic;
using BrataLio.VxLib.Light;

namespace BrataLio.VxLib {
	public abstract class ShaderBase {

		protected ZBuffer zBuff;
		protected LightSource light;
		protected Camera camera;

		protected ShaderBase(ZBuffer zBuff, LightSource light, Camera camera){
			this.zBuff = zBuff;
			this.light = light;
			this.camera = camera;
		}

		public abstract void shadeSegment(Segment s);
		public abstract void shadeTriangle(Triangle t, ShapePropertyBag prop, Matrixf4d tfm);

		/// <summary>
		/// Scratch state for createRaster is kept in fields, so one shader instance must not
		/// rasterize two triangles at once.
		/// </summary>
		Pointf2d p;
		int uMax, vMax, uMin, vMin;
		Pointf2d uv1, uv2, uv3;
		float iw1, iw2, iw3;
		float b1, b2, b3;
		float rcArea;

		protected List<RasterUnit> createRaster(Triangle t){
			var result = new List<RasterUnit>();
			// The bounding box is truncated to ints and scanned inclusively, sampling integer
			// pixel positions.
			p = t.convexMax2d();
			uMax = (int)p.x;
			vMax = (int)p.y;
			p = t.convexMin2d();
			uMin = (int)p.x;
			vMin = (int)p.y;
			// Texels and 1/w are pre-divided by w so the per-pixel texel can be interpolated
			// perspective-correctly.
			uv1 = t.v1.texel/t.v1.w; uv2 = t.v2.texel/t.v2.w; uv3 = t.v3.texel/t.v3.w;
			iw1 = 1f/t.v1.w; iw2 = 1f/t.v2.w; iw3 = 1f/t.v3.w;
			// Dividing every edge value by the same signed area makes the weights non-negative
			// inside the triangle for either winding.
			rcArea = 1/Pointf2d.cross(t.v1, t.v2, t.v3);
			
			for(int u = uMin; u <= uMax; u++){
				for(int v = vMin; v <= vMax; v++){
					p = new Pointf2d(u, v);

					// Each weight is the opposite sub-triangle's share of the area: for vertices
					// (0,0), (4,0), (0,4) and p = (1,1), b1 = 0.5, b2 = 0.25, b3 = 0.25.
					b1 = Pointf2d.cross(t.v2, t.v3, p)*rcArea;
					b2 = Pointf2d.cross(t.v3, t.v1, p)*rcArea;
					b3 = Pointf2d.cross(t.v1, t.v2, p)*rcArea;

					// Points on an edge have a weight of exactly 0 and count as inside.
					if((b1 <= 1 && b1 >= 0) && (b2 <= 1 && b2 >= 0) && (b3 <= 1 && b3 >= 0)){
						// Depth is interpolated linearly in screen space; the texel is recovered
						// by dividing the interpolated texel/w by the interpolated 1/w.
						result.Add(new RasterUnit(new Pointf4d(p.x, p.y, b1*t.v1.z + b2*t.v2.z + b3*t.v3.z),
						                          (b1*uv1 + b2*uv2 + b3*uv3)/(b1*iw1 + b2*iw2 + b3*iw3),
						                          b1, b2, b3));
					}
				}
			}
			return result;
		}
	}
	
	public class RasterUnit {
		
		public readonly Pointf4d point;
		public readonly Pointf2d texel;
		public readonly float b1, b2, b3;
		
		/// <summary>
		/// Filled in by later passes of each shader's shadeTriangle.
		/// </summary>
		public uint diffuse, specular;
		public byte alpha;
		public Vectorf4d normal;

		public RasterUnit(Pointf4d point, Pointf2d texel, float b1, float b2, float b3){
			this.point = point;
			this.texel = texel;
			this.b1 = b1;
			this.b2 = b2;
			this.b3 = b3;
		}
	}

	class FlatShader: ShaderBase {
		
		uint finalColor;

		public FlatShader(ZBuffer zBuff, LightSource light, Camera camera): base(zBuff, light, camera) { }

		public override void shadeTriangle(Triangle t, ShapePropertyBag prop, Matrixf4d tfm){
			// The material is cloned so setting Diffuse does not change the shape's shared
			// material.
			var bm = ((Material)prop["material"].Value).clone();
			bm.Diffuse = Blend.blend3ARGB(t.v1.color, t.v2.color, t.v3.color);
			// One colour for the whole triangle, lit at the centroid with the face normal of the
			// view-space points, with the material's alpha.
			finalColor = ARGB.setAlpha(this.light.illuminate(bm, Vectorf4d.normal(t.v1.viewPoint, t.v2.viewPoint, t.v3.viewPoint),
			                                                 (t.v1.viewPoint + t.v2.viewPoint + t.v3.viewPoint)/3), bm.Alpha);
			
			var rasterList = createRaster(t);
			
			foreach (var ru in rasterList)
				zBuff.push(ru.point, finalColor);
		}


		public override void shadeSegment(Segment s){
            float dx = s.v2.x - s.v1.x;
            float dy = s.v2.y - s.v1.y;
            float dz = s.v2.z - s.v1.z;
            // Segments shorter than one unit in x, y and z together draw nothing.
            if (Mathf.Sqrt(dx*dx + dy*dy + dz*dz) < 1)
            	return;
            float adx = Mathf.Abs(dx);
            float ady = Mathf.Abs(dy);
            float adz = Mathf.Abs(dz);
            int incx, maxx, incy, maxy;
            float ystep, y, zstep, z;
            uint col;
			// Steps one pixel at a time along the longer screen axis, advancing the other
			// coordinate and depth by fixed fractions.
			if(adx > ady){
	            ystep = ady/adx*Mathf.Sign(dy);
	            // y and z start one step back because each is advanced before its first use.
	            y = s.v1.y - ystep;
	            zstep = adz/adx*Mathf.Sign(dz);
	            z = s.v1.z - zstep;
	            incx = Mathf.Signi(dx);
	            // maxx is one past the end pixel so the end is drawn; from (0,0) to (4,2), ystep =
	            // 0.5 and the five pixels are x = 0..4 with y = 0, 0, 1, 1, 2.
	            maxx = (int)s.v2.x+incx;
	            // The whole segment uses one blended colour.
	            col = Blend.blendARGB(s.v1.color, s.v2.color);
            	int xcoord = (int)s.v1.x;
	            while(xcoord != maxx){
					zBuff.push(xcoord, (int)(y += ystep), (int)(z += zstep), col);
					xcoord += incx;
	            }
			}
			else {
	            ystep = adx/ady*Mathf.Sign(dx);
	            // Here y holds the x coordinate, stepped along y.
	            y = s.v1.x - ystep;
	            zstep = adz/ady*Mathf.Sign(dz);
	            z = s.v1.z - zstep;
	            incy = Mathf.Signi(dy);
	            maxy = (int)s.v2.y+incy;
	            col = Blend.blendARGB(s.v1.color, s.v2.color);
	            int ycoord = (int)s.v1.y;
	            while(ycoord != maxy){
					zBuff.push((int)(y += ystep), ycoord, (int)(z += zstep), col);
					ycoord += incy;
	            }
			}
		}
	}

	class GouraudShader: ShaderBase {

		protected DiffuseMap texture;

		protected AlphaMap alpha;

		protected CubeMap cube;

		protected Material baseMaterial;
		protected uint finalColor;
		
		public GouraudShader(ZBuffer zBuff, LightSource light, Camera camera): base(zBuff, light, camera) { }
		
		protected uint interpolateRGB(Triangle t, RasterUnit ru){
			return Blend.blend3RGB(t.v1.color, t.v2.color, ru.b2, t.v3.color, ru.b3);
		}
		
		protected byte interpolateAlpha(Triangle t, RasterUnit ru){
			return Blend.blend3A(ARGB.getAlpha(t.v1.color), ARGB.getAlpha(t.v2.color), ru.b2, ARGB.getAlpha(t.v3.color), ru.b3);
		}

		protected Vectorf4d interpolateNormal(Triangle t, RasterUnit ru){
			return Vectorf4d.normalize(ru.b1*t.v1.normal + ru.b2*t.v2.normal + ru.b3*t.v3.normal);
		}

		public override void shadeTriangle(Triangle t, ShapePropertyBag prop, Matrixf4d tfm){
			var rasterList = createRaster(t);

			baseMaterial = ((Material)prop["material"].Value).clone();

			// A diffuse map replaces the interpolated vertex colours, which for Gouraud carry the
			// per-vertex lighting, so textured pixels take the map colour as it is.
			if (prop["diffusemap"].HasPresentValue) {
				texture = (DiffuseMap)prop["diffusemap"].Value;
				texture.beginRead();
				foreach (var ru in rasterList)
					ru.diffuse = texture.read(ru.texel);
				texture.endRead();
			}
			else {
				foreach (var ru in rasterList)
					ru.diffuse = interpolateRGB(t, ru);
			}
			
			if (prop["alphamap"].HasPresentValue){
				alpha = (AlphaMap)prop["alphamap"].Value;
				alpha.beginRead();
				foreach (var ru in rasterList)
					ru.alpha = alpha.read(ru.texel);
				alpha.endRead();
			}
			else {
				foreach (var ru in rasterList)
					ru.alpha = interpolateAlpha(t, ru);
			}
			
			foreach (var ru in rasterList)
				zBuff.push(ru.point, ARGB.setAlpha(ru.diffuse, ru.alpha));
		}

		public override void shadeSegment(Segment s){
            float dx = s.v2.x - s.v1.x;
            float dy = s.v2.y - s.v1.y;
            float dz = s.v2.z - s.v1.z;
            if (Mathf.Sqrt(dx*dx + dy*dy + dz*dz) < 1)
            	return;
            float adx = Mathf.Abs(dx);
            float ady = Mathf.Abs(dy);
            float adz = Mathf.Abs(dz);
            int incx, maxx, incy, maxy;
            float ystep, y, zstep, z;
            float gradient, opgradient, alpha1, alpha2;
            int x;
            if(adx > ady){
	            ystep = ady/adx*Mathf.Sign(dy);
	            y = s.v1.y - ystep;
	            zstep = adz/adx*Mathf.Sign(dz);
	            z = s.v1.z - zstep;
	            // opgradient starts at 0 on the first pixel and rises by 1/adx per step, giving
	            // the position along the line for the colour blend.
	            gradient = 1/adx;
	            opgradient = -gradient;
	            incx = Mathf.Signi(dx);
	            maxx = (int)s.v2.x+incx;
	            x = (int)s.v1.x;
	            while(x != maxx){
	            	y += ystep;
	            	int zz = (int)(z += zstep);
	            	opgradient += gradient;
	            	int ycoord = Mathf.Truncate(y);
	            	float diff = y - ycoord;
	            	// The pixel on the line and its two neighbours share coverage by the
	            	// fractional part diff: for diff = 0.25 the centre gets 0.625, the neighbour
	            	// at ycoord - 1 gets 0.3 and the one at ycoord + 1 gets 0.
	            	float avgalpha = 0.75f - Mathf.Abs(diff - 0.5f)*0.5f;
	            	alpha1 = Mathf.Max(0.5f - diff*0.8f, 0);
	            	alpha2 = Mathf.Max(0.5f - (1-diff)*0.8f, 0);
					zBuff.push(x, ycoord-1, zz, ARGB.setAlpha(Blend.blendARGB(s.v1.color, s.v2.color, opgradient), alpha1));
            		zBuff.push(x, ycoord+1, zz, ARGB.setAlpha(Blend.blendARGB(s.v1.color, s.v2.color, opgradient), alpha2));
            		zBuff.push(x, ycoord, zz, ARGB.setAlpha(Blend.blendARGB(s.v1.color, s.v2.color, opgradient), avgalpha));
            		x += incx;
	            }
			}
			else {
	            ystep = adx/ady*Mathf.Sign(dx);
	            y = s.v1.x - ystep;
	            zstep = adz/ady*Mathf.Sign(dz);
	            z = s.v1.z - zstep;
	            gradient = 1/ady;
	            opgradient = -gradient;
	            incy = Mathf.Signi(dy);
	            maxy = (int)s.v2.y+incy;
	            int ycoord = (int)s.v1.y;
	            while(ycoord != maxy){
	            	y+= ystep;
	            	int zz = (int)(z += zstep);
	            	opgradient += gradient;
	            	int xcoord = Mathf.Truncate(y);
	            	float diff = y - xcoord;
	            	float avgalpha = 0.75f - Mathf.Abs(diff - 0.5f)*0.5f;
	            	alpha1 = Mathf.Max(0.5f - diff*0.8f, 0);
	            	alpha2 = Mathf.Max(0.5f - (1-diff)*0.8f, 0);
            		zBuff.push(xcoord-1, ycoord, zz, ARGB.setAlpha(Blend.blendARGB(s.v1.color, s.v2.color, opgradient), alpha1));
            		zBuff.push(xcoord+1, ycoord, zz, ARGB.setAlpha(Blend.blendARGB(s.v1.color, s.v2.color, opgradient), alpha2));
            		zBuff.push(xcoord, ycoord, zz, ARGB.setAlpha(Blend.blendARGB(s.v1.color, s.v2.color, opgradient), avgalpha));
					ycoord += incy;
	            }
			}
		}
	}


	class PhongShader: GouraudShader {
		
		Vectorf4d inormal, itangent, binormal, viewer;
		Matrixf4d tangentSpaceTfm;
		
		BumpMap bump;
		
		public PhongShader(ZBuffer zBuff, LightSource light, Camera camera): base(zBuff, light, camera){ }

		public override void shadeTriangle(Triangle t, ShapePropertyBag prop, Matrixf4d objTfm){
			var rasterList = createRaster(t);

			baseMaterial = ((Material)prop["material"].Value).clone();

			if (prop["diffusemap"].HasPresentValue) {
				texture = (DiffuseMap)prop["diffusemap"].Value;
				texture.beginRead();
				foreach (var ru in rasterList)
					ru.diffuse = texture.read(ru.texel);
				texture.endRead();
			}
			else {
				foreach (var ru in rasterList)
					ru.diffuse = interpolateRGB(t, ru);
			}
			
			if (prop["alphamap"].HasPresentValue){
				alpha = (AlphaMap)prop["alphamap"].Value;
				alpha.beginRead();
				foreach (var ru in rasterList)
					ru.alpha = alpha.read(ru.texel);
				alpha.endRead();
			}
			else {
				foreach (var ru in rasterList)
					ru.alpha = interpolateAlpha(t, ru);
			}
			
			if (prop["bumpmap"].HasPresentValue){
				bump = (BumpMap)prop["bumpmap"].Value;
				bump.beginRead();
				foreach (var ru in rasterList){
					inormal = interpolateNormal(t, ru);
					itangent = Vectorf4d.normalize(ru.b1*t.v1.tangent +
					                               ru.b2*t.v2.tangent +
					                               ru.b3*t.v3.tangent);
					// Handedness is read from the first vertex's tangent w only.
					binormal = Vectorf4d.cross(inormal, itangent).normalize()*t.v1.tangent.w;
					// Combines the interpolated tangent frame with the object transform and the
					// camera basis to carry the bump normal out of tangent space.
					tangentSpaceTfm = Matrixf4d.fromBase(itangent, binormal, inormal)*objTfm*camera.BasisMx;
					Vectorf4d tc = bump.read(ru.texel);
					tc.y = -tc.y; //correct signedness
					ru.normal = Vectorf4d.normalize(tangentSpaceTfm*tc);
				}
				bump.endRead();
			}
			else{
				foreach (var ru in rasterList)
					ru.normal = interpolateNormal(t, ru);
			}

			if (prop["cubemap"].HasPresentValue){
				cube = (CubeMap)prop["cubemap"].Value;
				cube.beginRead();
				foreach (var ru in rasterList)
					ru.specular = cube.read(Vectorf4d.reflection(Pointf4d.Origo() - viewPoint(t, ru), ru.normal));
				cube.endRead();
			}
			else {
				foreach (var ru in rasterList)
					ru.specular = baseMaterial.Specular;
			}
			
			// Each pixel is lit with its own diffuse, specular, normal and direction to the viewer
			// at the origin.
			foreach (var ru in rasterList){
				baseMaterial.Diffuse = ru.diffuse;
				baseMaterial.Specular = ru.specular;
				var point = viewPoint(t, ru);
				viewer = Vectorf4d.normalize(Pointf4d.Origo() - point);
				finalColor = light.illuminate(baseMaterial, ru.normal, viewer, point);
				zBuff.push(ru.point, ARGB.setAlpha(finalColor, ru.alpha));
			}
		}

		// the view space position of a raster unit, interpolated in perspective
		Pointf4d viewPoint(Triangle t, RasterUnit ru){
			// The weights b/w are renormalized: with b = (0.5, 0.5, 0), w1 = 1 and w2 = 3, the
			// weights 0.5 and 0.167 become 0.75 and 0.25.
			return (ru.b1/t.v1.w*t.v1.viewPoint + ru.b2/t.v2.w*t.v2.viewPoint + ru.b3/t.v3.w*t.v3.viewPoint)/(ru.b1/t.v1.w + ru.b2/t.v2.w + ru.b3/t.v3.w);
		}
	}
}
