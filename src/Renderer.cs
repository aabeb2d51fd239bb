/*
 * Draws a scene graph into the bitmap held by quickMap, as coloured lines in WfRenderer or as
 * depth-buffered shaded pixels in PxRenderer. Both walk the shape tree recursively. Each visible
 * shape's vertices are cloned into view space, its triangles and segments are clipped against the
 * camera frustum, the vertices are projected to pixels, and the result is drawn. The children are
 * then visited with the accumulated transform and merged properties. The per-shape scratch
 * collections live in the base class and are reused by every level of the walk.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using BrataLio.VxLib.Bitmapping;
using BrataLio.VxLib.Light;

namespace BrataLio.VxLib {
	public abstract class Renderer {

		protected QuickMap24 quickMap;

		protected Dictionary<Vertex, Vertex> vertexMap = new Dictionary<Vertex, Vertex>();
		protected Matrixf4d screenTransform;
		protected int SCREEN_HEIGHT, SCREEN_WIDTH;
		protected ListC<Triangle> triangleList = new ListC<Triangle>();
		protected ListC<Segment> segmentList = new ListC<Segment>();
		protected ListC<Vertex> vertexList;
		protected uint diffuse;
		
		public abstract void renderScene(Scene scene);
		
		public Renderer(QuickMap24 quickMap){
			this.quickMap = quickMap;
			this.SCREEN_HEIGHT = quickMap.InnerBitmap.Height;
			this.SCREEN_WIDTH = quickMap.InnerBitmap.Width;
			// Shifts the projected origin to the bitmap centre, so on an 800 by 600 bitmap a point
			// projected to (0, 0) lands at (400, 300) before drawLine mirrors y.
			this.screenTransform = Matrixf4d.translation(SCREEN_WIDTH/2, SCREEN_HEIGHT/2, 0);
		}
		
		protected bool facingViewer(Triangle t){
			// Called after projection, so culling uses the screen-space normal; a triangle counts
			// as facing only when its normal has a positive component along Back().
			return Vectorf4d.dot(t.getNormal(), Vectorf4d.Back()) > 0;
		}
		
		protected void drawSegment(Segment s){
			drawLine(s.v1.x, s.v1.y, s.v2.x, s.v2.y, s.v1.color, s.v2.color);
		}
		
		protected void drawTriangle(Triangle t){
			drawLine(t.v1.x, t.v1.y, t.v2.x, t.v2.y, t.v1.color, t.v2.color);
			drawLine(t.v2.x, t.v2.y, t.v3.x, t.v3.y, t.v2.color, t.v3.color);
			drawLine(t.v3.x, t.v3.y, t.v1.x, t.v1.y, t.v3.color, t.v1.color);
		}
		
		private void drawLine(float x1, float y1, float x2, float y2, uint col1, uint col2){
			// Projected y grows upward while bitmap rows grow downward; with a height of 600, y =
			// 450 is drawn on row 150.
			y1 = SCREEN_HEIGHT - y1;
			y2 = SCREEN_HEIGHT - y2;
			// Lines of one pixel or less are skipped; equal end colours take the plain line call.
			if (Mathf.Sqrt(Mathf.Pow(x2 - x1, 2) + Mathf.Pow(y2 - y1, 2)) > 1f)
				if (col1 == col2)
	            	quickMap.drawLineU(x1, y1, x2, y2, col1);
	            else
	            	quickMap.drawGradientLineU(x1, y1, x2, y2, col1, col2);
		}
	}
	
	public class WfRenderer: Renderer {

		private bool renderNormals;

		[DefaultValue(false)]
		[DisplayName("Render normals")]
		public bool RenderNormals {
			get { return renderNormals; }
			set { renderNormals = value;}
		}

		public WfRenderer(QuickMap24 quickMap): base(quickMap){ }
		
		public override void renderScene(Scene scene){
			// The background fill goes through Graphics before lockBits; the line drawing that
			// follows writes to the locked pixels.
			using (var brush = new SolidBrush(scene.BackgroundColorC)) quickMap.Graphics.FillRectangle(brush, 0, 0, SCREEN_WIDTH, SCREEN_HEIGHT);
			quickMap.lockBits();
			scene.preRender();
			renderRecurse(scene, scene.camera.ModelViewMx, screenTransform*scene.camera.ProjectionMx, scene.camera.Frustum, new ShapePropertyBag(null, null));
			quickMap.unlockBits();
		}
		
		protected void renderRecurse(Shape shape, Matrixf4d transform, Matrixf4d pcv, Frustum frustum, ShapePropertyBag prop){
			// These collections are shared by every recursion level; clearing them is harmless
			// because a shape is drawn completely before its children reuse them.
			vertexMap.Clear();
			triangleList.Clear();
			segmentList.Clear();

			transform *= shape.Transform;
			prop = ShapePropertyBag.merge(prop, shape.properties);
			
			if((ShapeProperty.Visibility)prop["visibility"].Value == ShapeProperty.Visibility.Visible){
				diffuse = ((Material)prop["material"].Value).Diffuse;
				foreach (var v in shape.Vertices){
					var nv = v.clone();
					nv.applyTransform(transform);
					if (!nv.hasColor)
						nv.color = diffuse;
					vertexMap.Add(v, nv);
				}
				foreach (var t in shape.Triangles)
					triangleList.Add(t.cloneRemap(vertexMap));
				foreach (var s in shape.Segments)
					segmentList.Add(s.cloneRemap(vertexMap));

				vertexList = new ListC<Vertex>(vertexMap);
				
				// Each normal becomes a yellow segment from the triangle centre to 10 units along
				// the normal, added before clipping so it is clipped and projected with the shape.
				if(RenderNormals)
					foreach(var t in triangleList){
						var start = new Vertex(t.getCentrePoint());
						var end = new Vertex(start + t.getNormal()*10);
						start.color = ARGB.fromColor(Color.Yellow);
						end.color = ARGB.fromColor(Color.Yellow);
						
						vertexList.Add(start);
						vertexList.Add(end);
						segmentList.Add(new Segment(start, end));
					}
				
				// Clipping happens in view space, before projection; vertices made by splitting
				// edges are added to vertexList through the ref parameter.
				triangleList = frustum.clipTriangles(ref triangleList, ref vertexList);
				segmentList = frustum.clipSegments(ref segmentList, ref vertexList);
				
				// Vertices are projected in place, so the triangles and segments drawn next read
				// screen coordinates from them.
				vertexList.ForEach((Vertex v) => v.applyTransform(pcv).perspectiveDivide());
				triangleList.ForEach((Triangle t) => { if(facingViewer(t)) drawTriangle(t); });
				segmentList.ForEach((Segment s) => drawSegment(s));
			}
			
			// Children are visited even under an invisible shape; visibility only gates the
			// shape's own geometry.
			foreach (var s in shape)
				renderRecurse(s, transform, pcv, frustum, prop);
		}
	}

	public class PxRenderer: Renderer {

		public enum ShadingType { Inherit, RendererDefault, Wireframe, Flat, Gouraud, Phong }

		private ShadingType defaultShading = ShadingType.Phong;
		private bool fog;
		private LightSource light;
		private ShaderBase flatShader, gouraudShader, phongShader;

		[DefaultValue(ShadingType.Phong)]
		[DisplayName("Default shading")]
		public ShadingType DefaultShading {
			get { return defaultShading; }
			set { defaultShading = value; }
		}

		[DefaultValue(false)]
		[DisplayName("Fog")]
		public bool Fog {
			get { return fog; }
			set { fog = value; }
		}

		public PxRenderer(QuickMap24 quickMap): base(quickMap){ }

		public override void renderScene(Scene scene){
			scene.preRender();
			// Depth buffer sized to the bitmap, given the background colour and the far plane
			// truncated to int; every shader writes into it.
			var zBuffer = new ZBuffer(SCREEN_WIDTH, SCREEN_HEIGHT, ARGB.fromColor(scene.BackgroundColorC), (int)scene.camera.FarPlane);
			// The light is moved into view space because shading works with view-space positions
			// and normals.
			light = scene.LightSource.cloneTransform(scene.camera.ModelViewMx);
			flatShader = new FlatShader(zBuffer, light, scene.camera);
			gouraudShader = new GouraudShader(zBuffer, light, scene.camera);
			phongShader = new PhongShader(zBuffer, light, scene.camera);
			renderRecurse(scene, scene.camera.ModelViewMx, screenTransform*scene.camera.ProjectionMx, scene.camera.Frustum, new ShapePropertyBag(null, null));
			// Fragments are gathered for the whole scene first; only popBlend, which resolves them
			// into the bitmap with optional fog, needs the bits locked.
			quickMap.lockBits();
			zBuffer.popBlend(quickMap, fog);
			quickMap.unlockBits();
		}

		protected void renderRecurse(Shape shape, Matrixf4d transform, Matrixf4d pcv, Frustum frustum, ShapePropertyBag prop){
			vertexMap.Clear();
			triangleList.Clear();
			segmentList.Clear();

			transform *= shape.Transform;
			prop = ShapePropertyBag.merge(prop, shape.properties);

			if((ShapeProperty.Visibility)prop["visibility"].Value == ShapeProperty.Visibility.Visible){
				var material = (Material)prop["material"].Value;
				diffuse = ARGB.setAlpha(material.Diffuse, material.Alpha);
				foreach (var v in shape.Vertices){
					var nv = v.clone();
					nv.applyTransform(transform);
					if (!nv.hasColor)
						nv.color = diffuse;
					vertexMap.Add(v, nv);
				}
				foreach (var t in shape.Triangles)
					triangleList.Add(t.cloneRemap(vertexMap));
				foreach (var s in shape.Segments)
					segmentList.Add(s.cloneRemap(vertexMap));

				vertexList = new ListC<Vertex>(vertexMap);

				triangleList = frustum.clipTriangles(ref triangleList, ref vertexList);
				segmentList = frustum.clipSegments(ref segmentList, ref vertexList);

				// Inherit and RendererDefault both resolve to the renderer's DefaultShading.
				var shading = (ShadingType)prop["shading"].Value;
				if (shading == ShadingType.RendererDefault || shading == ShadingType.Inherit)
					shading = defaultShading;

				// Phong needs per-vertex normals, and tangents too when a bump map is present.
				if (shading == ShadingType.Phong)
					computeNormals(prop["bumpmap"].HasPresentValue);
				// Gouraud lights each vertex once here, in view space, keeping the vertex alpha; a
				// clone of the material is changed so the shape's material keeps its diffuse.
				if (shading == ShadingType.Gouraud){
					var vm = material.clone();
					foreach (var v in computeNormals(false)){
						vm.Diffuse = v.color;
						v.color = ARGB.copyAlphaFrom(light.illuminate(vm, v.normal, v), v.color);
					}
				}

				// The view-space position is saved before projection because the shaders light
				// pixels with it after the vertex holds screen coordinates.
				vertexList.ForEach((Vertex v) => { v.viewPoint = new Pointf4d(v); v.applyTransform(pcv).perspectiveDivide(); });

				// Flat and Wireframe both use flatShader; Wireframe draws each front-facing
				// triangle's three edges with it.
				var shader = shading == ShadingType.Phong ? phongShader : shading == ShadingType.Gouraud ? gouraudShader : flatShader;
				foreach (var t in triangleList){
					if (!facingViewer(t))
						continue;
					if (shading == ShadingType.Wireframe){
						shader.shadeSegment(new Segment(t.v1, t.v2));
						shader.shadeSegment(new Segment(t.v2, t.v3));
						shader.shadeSegment(new Segment(t.v3, t.v1));
					}
					else
						shader.shadeTriangle(t, prop, shape.Transform);
				}
				segmentList.ForEach((Segment s) => shader.shadeSegment(s));
			}

			foreach (var s in shape)
				renderRecurse(s, transform, pcv, frustum, prop);
		}

		/**
		 * Sets each vertex normal (and, for bump mapping, its tangent with w = handedness)
		 * from the faces that share it; returns the vertices of the faces.
		 */
		private ICollection<Vertex> computeNormals(bool withTangents){
			// Per vertex, index 0 collects face normals, index 1 tangents and index 2 bitangents.
			var faces = new Dictionary<Vertex, NormalList[]>();
			foreach (var t in triangleList){
				Vectorf4d e1 = t.v2 - t.v1, e2 = t.v3 - t.v1, n = Vectorf4d.cross(e1, e2), tan = null, bit = null;
				// Zero-area triangles add nothing, since their normal cannot be normalized.
				if (n.lengthSquared() == 0)
					continue;
				n.normalize();
				if (withTangents){
					float du1 = t.v2.texel.x - t.v1.texel.x, dv1 = t.v2.texel.y - t.v1.texel.y;
					float du2 = t.v3.texel.x - t.v1.texel.x, dv2 = t.v3.texel.y - t.v1.texel.y;
					// r is the determinant of the texel deltas; zero means the texture mapping is
					// degenerate and e1 is used instead. Example: e1 = (1,0,0), e2 = (0,1,0), du1
					// = 1, dv1 = 0, du2 = 0, dv2 = 1 give r = 1, tangent (1,0,0) and bitangent
					// (0,1,0).
					float r = du1*dv2 - du2*dv1;
					tan = r == 0 ? e1 : (e1*dv2 - e2*dv1)/r;
					bit = r == 0 ? Vectorf4d.cross(n, e1) : (e2*du1 - e1*du2)/r;
				}
				foreach (var v in new Vertex[] { t.v1, t.v2, t.v3 }){
					if (!faces.ContainsKey(v))
						faces.Add(v, new NormalList[] { new NormalList(), new NormalList(), new NormalList() });
					faces[v][0].Add(n);
					if (withTangents){
						faces[v][1].Add(tan);
						faces[v][2].Add(bit);
					}
				}
			}
			foreach (var f in faces){
				var n = f.Key.normal = f.Value[0].getResultant(Vectorf4d.ZeroVector());
				if (withTangents){
					var tan = f.Value[1].getResultant(Vectorf4d.ZeroVector());
					// Removes the tangent's component along the normal so the two are
					// perpendicular before normalizing.
					tan = (tan - n*Vectorf4d.dot(n, tan)).normalize();
					// w records handedness: +1 when cross(n, tan) points the same way as the
					// summed bitangent; in the example above cross((0,0,1), (1,0,0)) = (0,1,0), so
					// w = 1.
					tan.w = Vectorf4d.dot(Vectorf4d.cross(n, tan), f.Value[2].getResultant(Vectorf4d.ZeroVector())) < 0 ? -1 : 1;
					f.Key.tangent = tan;
				}
			}
			// Only vertices of non-zero-area triangles are returned, so Gouraud lighting skips
			// vertices used by no such triangle.
			return faces.Keys;
		}
	}
}
