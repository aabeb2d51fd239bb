/*
 * Describes the camera. Frustum keeps six clipping planes derived from the view bounds and focal
 * length. Camera keeps an eye position and a target, from which it builds the view basis, the
 * model-view matrix and a projection matrix. The renderers take ModelViewMx, ProjectionMx and
 * Frustum from the camera each frame. Each setter that changes position, target, focal length,
 * projection, clip distances or frustum recomputes the derived state it depends on, so these
 * values stay consistent while they are changed through these members.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;

namespace BrataLio.VxLib {
	public class Frustum {
		
		List<Plane> planes = new List<Plane>();
		
		Viewspace bounds;
		float focal;
		
		public Frustum(Viewspace bounds, float focal){
			this.bounds = bounds;
			this.focal = focal;
			rebuild();
		}
		
		public Viewspace Bounds {
			get { return bounds; }
		}
		
		public float Focal {
			get { return focal; }
			set { focal = value; }
		}
		
		public void rebuild() {
			float wh = bounds.Width/2;
			float hh = Bounds.Height/2;

			planes.Clear();
			// Side planes pass through the image edges at depth Focal; with a width of 800 and
			// Focal -500 the right one goes through (400, 0, -500).
			planes.Add(new Plane(new Pointf4d(wh, 0, Focal), new Vectorf4d(wh, 0, Focal), Vectorf4d.Up()));
			planes.Add(new Plane(new Pointf4d(-wh, 0, Focal), -new Vectorf4d(-wh, 0, Focal), Vectorf4d.Up()));
			planes.Add(new Plane(new Pointf4d(0, -hh, Focal), new Vectorf4d(0, -hh, Focal), Vectorf4d.Right()));
			planes.Add(new Plane(new Pointf4d(0, hh, Focal), -new Vectorf4d(0, hh, Focal), Vectorf4d.Right()));
			// Far and near planes are placed at ZFar and ZNear with opposite normals.
			planes.Add(new Plane(Vectorf4d.Back(), new Pointf4d(0, 0, bounds.ZFar)));
			planes.Add(new Plane(Vectorf4d.Forward(), new Pointf4d(0, 0, bounds.ZNear)));
		}
		
		public ListC<Triangle> clipTriangles(ref ListC<Triangle> triangles, ref ListC<Vertex> vertices){
			var result = triangles;
			// Planes clip in sequence, each taking the previous output; new vertices collect in
			// the shared vertex list.
			foreach (var p in planes)
				result = p.clipTriangles(ref result, ref vertices);
			return result;
		}
		
		public ListC<Segment> clipSegments(ref ListC<Segment> segments, ref ListC<Vertex> vertices){
			var result = segments;
			foreach (var p in planes)
				result = p.clipSegments(ref result, ref vertices);
			return result;
		}
	}
	
	
	public class Camera: CompositeShape {
		
		public enum Projections {
			Orthographic = 0,
			Perspective = 1
		}
		
		Pointf4d position;
		Pointf4d lookAt;
		Vectorf4d viewer;
		Vectorf4d camRight;
		Matrixf4d projectionMx;
		Frustum frustum;
		Projections projection = Projections.Perspective;
		
		public Camera(Frustum frustum, Pointf4d position, Pointf4d lookAt){
			this.frustum = frustum;
			this.position = position;
			this.lookAt = lookAt;
			updateBasis();
			this.projectionMx = getProjectionMx();
			// A 20-unit box marker, hidden by default, which update moves to the target.
			this.append(new SimpleBox3dShape(20));
			this.properties["material"].Value = new Material(Color.LightGray);
			this.properties["visibility"].Value = ShapeProperty.Visibility.Invisible;
			this.properties["label"].Value = "Camera";
			this.needUpdate = true;
		}
		
		public override void update(){
			this.resetTransform();
			this.translate(Matrixf4d.translationTo(lookAt));
		}
		
		[Browsable(false)]
		public Matrixf4d BasisMx {
			get { return getBasisMx(); }
		}
		
		[Browsable(false)]
		public Matrixf4d ModelViewMx {
			// The basis maps camera space into the world; its inverse takes world coordinates into
			// camera space.
			get { return getBasisMx().inverse(); }
		}
		
		[Browsable(false)]
		public Matrixf4d ProjectionMx {
			get { return projectionMx; }
		}
		
		[Browsable(false)]
		public Pointf4d Position {
			get { return position; }
			set { position = value; updateBasis(); }
		}
		
		[Browsable(false)]
		public Pointf4d LookAt {
			get { return lookAt; }
			set { lookAt = value; updateBasis(); }
		}
		
		[Browsable(false)]
		public Vectorf4d Viewer {
			get { return viewer; }
		}
		
		[Category("Frustum")]
		[DisplayName("Focal length")]
		[DefaultValue(-500f)]
		public float FocalLength {
			get { return frustum.Focal; }
			set {
				frustum.Focal = value;
				// Both the planes and the projection depend on the focal length, so both are
				// rebuilt.
				frustum.rebuild();
				projectionMx = getProjectionMx();
			}
		}
		
		
		[ReadOnly(true)]
		public Projections Projection {
			get { return projection; }
			set {
				projection = value;
				projectionMx = getProjectionMx();
			}
		}

		[Category("Frustum")]
		[DisplayName("Near clip-plane")]
		[DefaultValue(-1f)]
		public float NearPlane {
			get { return frustum.Bounds.ZNear; }
			set {
				frustum.Bounds.ZNear = value;
				// Only the planes use the clip distances; the projection matrix stays as it is.
				frustum.rebuild();
			}
		}
		
		[Category("Frustum")]
		[DisplayName("Far clip-plane")]
		[DefaultValue(-2000f)]
		public float FarPlane {
			get { return frustum.Bounds.ZFar; }
			set {
				frustum.Bounds.ZFar = value;
				frustum.rebuild();
			}
		}
		
		[Browsable(false)]
		public Frustum Frustum {
			get { return frustum; }
			set {
				frustum = value;
				projectionMx = getProjectionMx();
			}
		}
		
		public void pitchRelTarget(float rad){
			rotate(position, lookAt, camRight, rad);
		}
		
		public void yawRelTarget(float rad){
			rotate(position, lookAt, Vectorf4d.Up(), rad);
		}
		
		public void zoomRelTarget(float factor){
			// viewer runs from target to eye, so factor scales the distance: with the target at
			// the origin and the eye at (0,0,100), factor 0.5 puts the eye at (0,0,50).
			position = lookAt + viewer*factor;
			updateBasis();
		}
		
		public void pitchRelPosition(float rad){
			rotate(lookAt, position, camRight, rad);
		}
		
		public void yawRelPosition(float rad){
			rotate(lookAt, position, Vectorf4d.Up(), rad);
		}
		
		public void zoomRelPosition(float factor){
			// Moves the target instead: with the eye at (0,0,100) and the target at the origin,
			// factor 2 moves the target to (0,0,50).
			lookAt = position + (-viewer)*(1f/factor);
			updateBasis();
		}
		
		private void rotate(Pointf4d point, Pointf4d relPoint, Vectorf4d relVector, float rad){
			// The result is not assigned, so this relies on applyTransform changing the passed
			// point in place.
			point.applyTransform(Matrixf4d.rotation(rad, relVector, relPoint));
			updateBasis();
		}
		
		public void panToOrigo() {
			lookAt = Pointf4d.Origo();
			updateBasis();
		}
		
		[DisplayName("Distance to viewpoint")]
		public float distanceToObject {
			get { return viewer.length(); }
		}
		
		private void updateBasis(){
			viewer = position - lookAt;
			// Up and viewer must not be parallel, or the cross product is zero and gives no right
			// axis.
			camRight = Vectorf4d.cross(Vectorf4d.Up(), viewer).normalize();
		}
		
		private Matrixf4d getBasisMx(){
			Vectorf4d xAxis = camRight;
			Vectorf4d zAxis = Vectorf4d.normalize(viewer);
			Vectorf4d yAxis = Vectorf4d.cross(zAxis, xAxis).normalize();
			// The translation viewer + (lookAt - origin) equals position, so the basis places the
			// camera at the eye, with z pointing from target to eye.
			return Matrixf4d.fromBase(xAxis, yAxis, zAxis).translate(viewer + (lookAt - Pointf4d.Origo()));
		}
		
		private Matrixf4d getProjectionMx() {
			// w becomes z times projection/Focal; with Perspective and Focal -500, a point at z =
			// -1000 gets w = 2, so perspectiveDivide halves its x and y.
			return new Matrixf4d(1, 0, 0, 0,
			                     0, 1, 0, 0,
			                     0, 0, 1, 0,
			                     0, 0, (float)projection/frustum.Focal, 0);
		}
	}
}
