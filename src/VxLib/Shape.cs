/*
 * A scene-graph node that owns a mesh of vertices, triangles and segments, a list of child shapes,
 * separate cumulative translation, rotation and scale matrices, and a set of editable properties.
 * Children are linked through addItem, which sets their parentShape, and GlobalTransform,
 * descendantOf, vertexCount and Dispose walk that parent or child chain. Properties live in
 * ShapePropertyBag objects. Their option rows for the material and texture maps are routed through
 * getProperty and setProperty, which read and write the Material or map objects stored in the main
 * bag. clone makes a deep copy through the protected copy constructor, which rebuilds mesh
 * connectivity, property bags and children.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;

namespace BrataLio.VxLib
{
	/// <summary>
	/// Enumerating a Shape yields its direct children only, in list order.
	/// </summary>
	public class Shape : SceneTreeNode, ITypedCloneable<Shape>, IDisposable, IEnumerable<Shape>
	{
		/// <summary>
		/// Cleared by update(); nothing in this class sets it to true.
		/// </summary>
		public bool needUpdate = false;
		/// <summary>
		/// Null for a root shape and set by addItem; GlobalTransform and descendantOf follow this
		/// link upward.
		/// </summary>
		public Shape parentShape = null;
		/// <summary>
		/// Main bag keyed by name: label, visibility, shading, material and the four map entries.
		/// </summary>
		public ShapePropertyBag properties;

		/// <summary>
		/// Option bags expose the fields of one main-bag entry as separate editable rows, and each
		/// is linked to that entry when it is built.
		/// </summary>
		private ShapePropertyBag mtrlOptBag;
		private ShapePropertyBag diffuseOptBag;
		private ShapePropertyBag alphaOptBag;
		private ShapePropertyBag bumpOptBag;

		/// <summary>
		/// Cube-map options; the per-side bitmaps live in cubeSideOptBag, which getProperty returns
		/// for the cubemap_sides row.
		/// </summary>
		private ShapePropertyBag cubeOptBag;
		private	CubeSidePropertyBag cubeSideOptBag;

		/// <summary>Attributes inherited by child-nodes</summary>
		public AttributeBag attr = new AttributeBag();
		/// <summary>Local attributes not inherited by child-nodes</summary>
		public AttributeBag attrNoInherit = new AttributeBag();

		//These need to be protected so that clone() can access them
		protected ListC<Vertex> vertices = new ListC<Vertex>();
		/// <summary>
		/// Triangles and segments refer to Vertex objects held in vertices, which is why the copy
		/// constructor has to remap them after cloning.
		/// </summary>
		protected ListC<Triangle> triangles = new ListC<Triangle>();
		protected ListC<Segment> segments = new ListC<Segment>();

		/// <summary>
		/// Direct children; the IEnumerable implementation and the indexer both expose this list.
		/// </summary>
		System.Collections.Generic.List<Shape> items = new System.Collections.Generic.List<Shape>();

		private Matrixf4d transform = new Matrixf4d(); //cum. transformation-matrix
		/// <summary>
		/// Kept as three matrices so each kind of change accumulates on its own; Transform combines
		/// them each time it is read.
		/// </summary>
		private Matrixf4d translateMx = new Matrixf4d(); //cum. translation-matrix
		private Matrixf4d rotateMx = new Matrixf4d(); //cum. rotation-matrix
		private Matrixf4d scaleMx = new Matrixf4d(); //cum. scale-matrix

		#region Constructor

		/// <summary>
		/// Creates a shape with an empty mesh and no children; initProperties builds the default
		/// property bags.
		/// </summary>
		public Shape() : base()
		{
			initProperties();
		}

		//Do not use the Shape copy-constructor directly! Use clone() instead.
		protected Shape(Shape shape) : base(shape)
		{
			//Clone vertices & triangles, keeping the connectivity intact
			vertices = shape.Vertices.clone();
			// The vertex list is cloned first because the remapping below indexes into
			// this.vertices.
			triangles = shape.Triangles.clone();
			// Each triangle still refers to the source mesh's vertices, so each corner is replaced
			// by the vertex at the same position in the new list; for example, a corner found at
			// index 5 of shape.vertices becomes this.vertices[5].
			foreach (Triangle tri in this.triangles)
			{
				tri.v1 = this.vertices[shape.vertices.IndexOf(tri.v1)];
				tri.v2 = this.vertices[shape.vertices.IndexOf(tri.v2)];
				tri.v3 = this.vertices[shape.vertices.IndexOf(tri.v3)];
			}

			//Clone segments, keeping the connectivity intact
			segments = shape.Segments.clone();
			// Segment endpoints get the same positional remapping.
			foreach(Segment seg in this.segments)
			{
				seg.v1 = this.vertices[shape.vertices.IndexOf(seg.v1)];
				seg.v2 = this.vertices[shape.vertices.IndexOf(seg.v2)];
			}

			//Clone object's attributes
			this.attr = shape.attr.clone();
			this.attrNoInherit = shape.attrNoInherit.clone();

			//Create property bags, referring to member variables

			EditProperty sGet = this.getProperty; EditProperty sSet = this.setProperty;

			// initProperties is not called here; the bags are rebuilt from the source bags but
			// bound to this shape's getProperty and setProperty, so edits reach the clone's own
			// data.
			properties = new ShapePropertyBag(shape.properties, sGet, sSet);
			// These are built after properties because each option bag is linked to the clone's
			// entry looked up by key, not to the source's entry.
			diffuseOptBag = new ShapePropertyBag(shape.diffuseOptBag, sGet, sSet, properties["diffusemap"]);
			alphaOptBag = new ShapePropertyBag(shape.alphaOptBag, sGet, sSet, properties["alphamap"]);
			bumpOptBag = new ShapePropertyBag(shape.bumpOptBag, sGet, sSet, properties["bumpmap"]);
			cubeOptBag = new ShapePropertyBag(shape.cubeOptBag, sGet, sSet, properties["cubemap"]);
			cubeSideOptBag = new CubeSidePropertyBag(shape.cubeSideOptBag, sGet, sSet);
			mtrlOptBag = new ShapePropertyBag(shape.mtrlOptBag, sGet, sSet, properties["material"]);
			
			//Build a copy of the transform, quick
			this.translateMx = shape.translateMx.clone();
			this.rotateMx = shape.rotateMx.clone();
			this.scaleMx = shape.scaleMx.clone();

			//Clone all sub-shapes
			foreach (Shape subShape in shape)
				this.addItem(subShape.clone());
		}

		#endregion
		
		#region Shape Meshdata-related

		/// <summary>
		/// The mesh accessors are virtual; the Core variants return the same lists here.
		/// getConvexMax and getConvexMin read CoreVertices, while the counts, clear and
		/// applyTransform use the non-core accessors.
		/// </summary>
		[Browsable(false)]
		public virtual ListC<Vertex> Vertices { get { return vertices; } }
		[Browsable(false)]
		public virtual ListC<Vertex> CoreVertices { get { return vertices; } }
		[Browsable(false)]
		public virtual ListC<Triangle> Triangles { get { return triangles; } }
		[Browsable(false)]
		public virtual ListC<Triangle> CoreTriangles { get { return triangles; } }
		[Browsable(false)]
		public virtual ListC<Segment> Segments { get { return segments; } }

		#endregion

		#region Shape Transformation-related

		[Browsable(false)]
		public virtual Matrixf4d Transform
		{
			// Recomputed on every read from the three cumulative matrices, with scale as the
			// rightmost factor, rotation in the middle and translation leftmost.
			get { return translateMx * rotateMx * scaleMx; }
		}

		[Browsable(false)]
		public Matrixf4d GlobalTransform{get{return parentShape != null? (parentShape.GlobalTransform*Transform) : Transform;}}

		public virtual void translate(Matrixf4d mx)
		{
			// The new matrix is multiplied on the left, so translate(A) followed by translate(B)
			// leaves B * A.
			translateMx = mx * translateMx;
		}

		public virtual void rotate(Matrixf4d mx)
		{
			// Same left multiplication as translate, applied to the rotation matrix only.
			rotateMx = mx * rotateMx;
		}

		public virtual void scale(Matrixf4d mx)
		{
			// Same left multiplication, applied to the scale matrix only.
			scaleMx = mx * scaleMx;
		}

		public Shape applyTransform(Matrixf4d m)
		{
			// Bakes m into this shape's vertex data and returns this for chaining; the translate,
			// rotate and scale matrices and the child shapes are left unchanged.
			this.Vertices.ForEach(v => v.applyTransform(m));
			return this;
		}

		public Shape getApplyTransform(Matrixf4d m)
		{
			// Works on a deep clone, so this shape's vertices stay as they were.
			return this.clone().applyTransform(m);
		}

		public virtual void resetTransform()
		{
			// Resets each matrix in place, which discards everything accumulated by translate,
			// rotate and scale.
			translateMx.resetToIdentity();
			rotateMx.resetToIdentity();
			scaleMx.resetToIdentity();
		}

		#endregion

		#region Shape modification-related

		protected void clear()
		{
			// Goes through the virtual accessors, so subclass overrides decide which lists are
			// emptied; child shapes are kept.
			this.Vertices.Clear();
			this.Triangles.Clear();
			this.Segments.Clear();
		}

		#endregion

		#region Shape-related miscellaneous functions

		public int vertexCount()
		{
			// Always recursive: this shape's own vertices plus those of every descendant, depth
			// first.
			int n = this.Vertices.Count;
			foreach (Shape shape in this)
				n += shape.vertexCount();
			return n;
		}

		public int polyCount(bool recurse)
		{
			// Triangles and segments both count as polygons. With recurse false only this shape's
			// own mesh is counted, as PolygonCount does.
			int n = this.Triangles.Count + this.Segments.Count;

			if (recurse)
				foreach (Shape shape in this)
					n += shape.polyCount(true);

			return n;
		}

		public Pointf4d getConvexMax()
		{
			// Starts at the lowest float so any vertex raises each axis, which means an empty mesh
			// returns MinValue on all three axes. Only this shape's core vertices are scanned,
			// with no transform applied and no children included.
			float x = float.MinValue, y = float.MinValue, z = float.MinValue;
			foreach (Pointf4d p in this.CoreVertices)
			{
				x = Mathf.Max(x, p.x);
				y = Mathf.Max(y, p.y);
				z = Mathf.Max(z, p.z);
			}
			return new Pointf4d(x, y, z);
		}

		public Pointf4d getConvexMin()
		{
			// Mirror of getConvexMax: starts at the highest float, so an empty mesh returns
			// MaxValue on all three axes.
			float x = float.MaxValue, y = float.MaxValue, z = float.MaxValue;
			foreach (Pointf4d p in this.CoreVertices)
			{
				x = Mathf.Min(x, p.x);
				y = Mathf.Min(y, p.y);
				z = Mathf.Min(z, p.z);
			}
			return new Pointf4d(x, y, z);
		}

		public bool descendantOf(Shape shape)
		{
			// Walks parent links upward. A shape is not its own descendant, and a root shape
			// returns false for any argument.
			if (parentShape == null)
				return false;
			if (parentShape.Equals(shape))
				return true;
			return parentShape.descendantOf(shape);
		}

		#endregion

		#region IEnumerable<Shape>-related

		IEnumerator<Shape> IEnumerable<Shape>.GetEnumerator()
		{
			// Both enumerators yield direct children only; callers such as vertexCount handle
			// recursion themselves.
			return items.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return items.GetEnumerator();
		}

		public Shape this[int index]
		{
			get { return items[index]; }
			// Replaces the list entry without setting parentShape on either shape, unlike addItem.
			set { items[index] = value; }
		}
		#endregion

		#region Subchild-management functions

		public virtual void addItem(Shape s)
		{
			// The parent link is set before adding; this code does not remove the shape from any
			// previous parent's list.
			s.parentShape = this;
			items.Add(s);
		}

		public int countItems()
		{
			return items.Count;
		}

		public void removeItem(Shape shape)
		{
			// Removes the first matching entry if there is one; this code does not change the
			// removed shape's parentShape and does not dispose it.
			items.Remove(shape);
		}
		
		public void clearItems()
		{
			// Children are disposed before the list is emptied.
			foreach (Shape shape in items)
				shape.Dispose();
			items.Clear();
		}

		#endregion

		#region ITypedCloneable<Shape>-related

		/// <summary>
		/// Update changes to BVH-tree
		/// </summary>
		public virtual void update()
		{
			// The base implementation only clears needUpdate.
			needUpdate = false;
		}

		public virtual Shape clone()
		{
			// A subclass that does not override clone gets a plain Shape copy of its data rather
			// than an object of its own type.
			return new Shape(this);
		}

		#endregion

		#region Disposable-related

		public void Dispose()
		{
			// Suppressing finalization after the managed cleanup keeps the finalizer's
			// Dispose(false) from running later.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Only managed cleanup happens here; with disposing false, as when called from the
			// finalizer, nothing is done. Disposed children stay in items.
			if (disposing)
			{
				// Terminate subshapes
				foreach (Shape shape in this)
					shape.Dispose();
				// Release attributes
				attr.Dispose();
				attrNoInherit.Dispose();
			}
		}
		
		~Shape()
		{
			Dispose(false);
		}

		#endregion

		#region Other

		[DisplayName("Polygons"), ReadOnly(true)]
		public int PolygonCount { get { return this.polyCount(false); } }

		#endregion

		#region Properties-related


		[DefaultValue("(untitled)"), DisplayName("Label")]
		public string Label
		{
			// The stored value is an object and is converted with ToString.
			get{return properties["label"].Value.ToString();}
			set{properties["label"].Value = value;}
		}


		[DisplayName("Visibility")]
		[DefaultValue(ShapeProperty.Visibility.Inherit)]
		public ShapeProperty.Visibility Visibility
		{
			get { return (ShapeProperty.Visibility)properties["visibility"].Value; }
			set
			{
				// Presence follows the value: Inherit marks the entry as inherited, and any other
				// value marks it as present on this shape.
				properties["visibility"].Value = value;
				if(value == ShapeProperty.Visibility.Inherit)
					properties["visibility"].Presence = ShapeProperty.PresenceState.Inherit;
				else
					properties["visibility"].Presence = ShapeProperty.PresenceState.Present;
			}
		}

		[DisplayName("Method")]
		[Category("Shading"), DefaultValue(PxRenderer.ShadingType.Inherit)]
		public PxRenderer.ShadingType Shading
		{
			get{return (PxRenderer.ShadingType)properties["shading"].Value;}
			set
			{
				// Same presence rule as Visibility.
				properties["shading"].Value = value;
				if(value == PxRenderer.ShadingType.Inherit)
					properties["shading"].Presence = ShapeProperty.PresenceState.Inherit;
				else
					properties["shading"].Presence = ShapeProperty.PresenceState.Present;
			}
		}

		[DisplayName("Material"), Category("Shading"), TypeConverter(typeof(ExpandableObjectConverter))]
		public ShapePropertyBag MaterialOptions
		{
			// These option bags appear in the property grid as expandable rows whose values come
			// from getProperty and setProperty.
			get { return mtrlOptBag; }
		}
		

		[Category("Textures"), DisplayName("Diffuse"), TypeConverter(typeof(ExpandableObjectConverter))]
		public ShapePropertyBag DiffuseMapOptions
		{
			get { return diffuseOptBag; }
		}

		[Category("Textures"), DisplayName("Alpha"), TypeConverter(typeof(ExpandableObjectConverter))]
		public ShapePropertyBag AlphaMapOptions
		{
			get { return alphaOptBag; }
		}

		[Category("Textures"), DisplayName("Bump"), TypeConverter(typeof(ExpandableObjectConverter))]
		public ShapePropertyBag BumpMapOptions
		{
			get { return bumpOptBag; }
		}

		[Category("Textures"), DisplayName("Environment"), TypeConverter(typeof(ExpandableObjectConverter))]
		public ShapePropertyBag CubeMapOptions
		{
			get { return cubeOptBag; }
		}

		protected virtual void initProperties()
		{
			// tmp holds each newly added main-bag entry so that the matching option bag can be
			// linked to it.
			ShapeProperty tmp;

			//Shape and material properties
			{
				EditProperty sGet = this.getProperty; EditProperty sSet = this.setProperty;

				// Each main entry gets a key, a default value, a flag and a presence; label starts
				// as present and the other entries start as inherited.
				properties = new ShapePropertyBag(sGet, sSet);
				properties.add(new ShapeProperty("label", "(untitled)", false, ShapeProperty.PresenceState.Present));
				properties.add(new ShapeProperty("visibility", ShapeProperty.Visibility.Inherit, false, ShapeProperty.PresenceState.Inherit));
				properties.add(new ShapeProperty("shading", PxRenderer.ShadingType.Inherit, false, ShapeProperty.PresenceState.Inherit));
				// The default material is blue and inherited; the material rows below are read and
				// written through getProperty and setProperty against this Material object.
				properties.add(tmp = new ShapeProperty("material", new Material(Color.Blue), false, ShapeProperty.PresenceState.Inherit));

				mtrlOptBag = new ShapePropertyBag(sGet, sSet, tmp);
				mtrlOptBag.add(new ShapeProperty("material_presence", "Presence", typeof(ShapeProperty.PresenceState), false));
				mtrlOptBag.add(new ShapeProperty("material_preset", "Preset", typeof(Materials.MaterialPreset), false));
				mtrlOptBag.add(new ShapeProperty("material_ambient", "Ambient", typeof(Color), false));
				mtrlOptBag.add(new ShapeProperty("material_diffuse", "Diffuse", typeof(Color), false));
				mtrlOptBag.add(new ShapeProperty("material_specular", "Specular", typeof(Color), false));
				mtrlOptBag.add(new ShapeProperty("material_shinyness", "Shinyness", typeof(int), false));
				mtrlOptBag.add(new ShapeProperty("material_alpha", "Alpha", typeof(byte), false));
			}
			
			//Texture map properties
			{
				EditProperty sGet = this.getProperty; EditProperty sSet = this.setProperty;

				// Map entries start as null; setting the matching image row creates the map
				// object.
				properties.add(tmp = new ShapeProperty("diffusemap", null, false, ShapeProperty.PresenceState.Inherit));
				diffuseOptBag = new ShapePropertyBag(sGet, sSet, tmp);
				diffuseOptBag.add(new ShapeProperty("diffusemap_presence", "Presence", typeof(ShapeProperty.PresenceState), false));
				// RefreshProperties.All makes the property grid re-query every row after an image
				// change, so the read-only state of the rows below is shown.
				diffuseOptBag.add(new ShapeProperty("diffusemap_img", "Image", typeof(Bitmap), false, new RefreshPropertiesAttribute(RefreshProperties.All)));
				// The filtering and tiling rows pass true where the other rows pass false;
				// setProperty toggles their IsReadOnly when the image is set or cleared.
				diffuseOptBag.add(new ShapeProperty("diffusemap_filtering", "Filtering", typeof(VxLib.Map.FilterMode), true));
				diffuseOptBag.add(new ShapeProperty("diffusemap_xtile", "X-tiling", typeof(int), true));
				diffuseOptBag.add(new ShapeProperty("diffusemap_ytile", "Y-tiling", typeof(int), true));

				properties.add(tmp = new ShapeProperty("alphamap", null, false, ShapeProperty.PresenceState.Inherit));
				alphaOptBag = new ShapePropertyBag(sGet, sSet, tmp);
				alphaOptBag.add(new ShapeProperty("alphamap_presence", "Presence", typeof(ShapeProperty.PresenceState), false));
				alphaOptBag.add(new ShapeProperty("alphamap_img", "Image", typeof(Bitmap), false, new RefreshPropertiesAttribute(RefreshProperties.All)));
				alphaOptBag.add(new ShapeProperty("alphamap_filtering", "Filtering", typeof(VxLib.Map.FilterMode), true));
				alphaOptBag.add(new ShapeProperty("alphamap_xtile", "X-tiling", typeof(int), true));
				alphaOptBag.add(new ShapeProperty("alphamap_ytile", "Y-tiling", typeof(int), true));
				
				properties.add(tmp = new ShapeProperty("bumpmap", null, false, ShapeProperty.PresenceState.Inherit));
				bumpOptBag = new ShapePropertyBag(sGet, sSet, tmp);
				bumpOptBag.add(new ShapeProperty("bumpmap_presence", "Presence", typeof(ShapeProperty.PresenceState), false));
				bumpOptBag.add(new ShapeProperty("bumpmap_img", "Image", typeof(Bitmap), false, new RefreshPropertiesAttribute(RefreshProperties.All)));
				bumpOptBag.add(new ShapeProperty("bumpmap_filtering", "Filtering", typeof(VxLib.Map.FilterMode), true));
				bumpOptBag.add(new ShapeProperty("bumpmap_xtile", "X-tiling", typeof(int), true));
				bumpOptBag.add(new ShapeProperty("bumpmap_ytile", "Y-tiling", typeof(int), true));

				properties.add(tmp = new ShapeProperty("cubemap", null, false, ShapeProperty.PresenceState.Inherit));
				cubeOptBag = new ShapePropertyBag(sGet, sSet, tmp);
				// The side bag is created here; getProperty returns it for cubemap_sides, and each
				// side setter in setProperty writes into it.
				cubeSideOptBag = new CubeSidePropertyBag(sGet, sSet);
				cubeOptBag.add(new ShapeProperty("cubemap_presence", "Presence", typeof(ShapeProperty.PresenceState), false));
				cubeOptBag.add(new ShapeProperty("cubemap_sides", "Sides", cubeSideOptBag, null, typeof(CubeSidePropertyBag), ShapeProperty.PresenceState.Present, false, new TypeConverterAttribute(typeof(ExpandableObjectConverter))));
				cubeOptBag["cubemap_sides"].Value = new CubeSidePropertyBag(sGet, sSet);
				cubeOptBag.add(new ShapeProperty("cubemap_filtering", "Filtering", typeof(VxLib.Map.FilterMode), true));
				cubeOptBag.add(new ShapeProperty("cubemap_xtile", "X-tiling", typeof(int), true));
				cubeOptBag.add(new ShapeProperty("cubemap_ytile", "Y-tiling", typeof(int), true));	
			}
		}

		protected virtual void getProperty(PropertyEventArgs e)
		{
			// Writes a computed value into e.Value by key. For unknown keys, or when the backing
			// map is null, e.Value is left as it came in.
			switch(e.ShapeProperty.Key)
			{
				case "material_presence":
					e.Value = properties["material"].Presence;
					break;
				case "material_preset":
				{
					ShapeProperty shapeProperty = properties["material"];
					// Only an index above -1 is turned into a preset value; otherwise e.Value is
					// left unchanged.
					int matIx = ((Material)shapeProperty.Value).MaterialEnumIndex;
					if(matIx > -1)
						e.Value = (Materials.MaterialPreset)matIx;
					break;
				}
				case "material_ambient":
					// Material colours are held as ARGB values and converted to Color for the
					// grid; setProperty converts them back.
					e.Value = ARGB.toColor(((Material)properties["material"].Value).Ambient);
					break;
				case "material_diffuse":
					e.Value = ARGB.toColor(((Material)properties["material"].Value).Diffuse);
					break;
				case "material_specular":
					e.Value = ARGB.toColor(((Material)properties["material"].Value).Specular);
					break;
				case "material_shinyness":
					// Cast to int to match the row's declared int type.
					e.Value = (int)((Material)properties["material"].Value).Shinyness;
					break;
				case "material_alpha":
					e.Value = ((Material)properties["material"].Value).Alpha;
					break;
				case "diffusemap_presence":
					e.Value = properties["diffusemap"].Presence;
					break;
				case "diffusemap_img":
				{
					ShapeProperty shapeProperty = properties["diffusemap"];
					if (shapeProperty.Value != null)
						e.Value = ((DiffuseMap)shapeProperty.Value).SourceBitmap;
					break;
				}
				case "diffusemap_filtering":
				{
					ShapeProperty shapeProperty = properties["diffusemap"];
					if (shapeProperty.Value != null)
						e.Value = ((DiffuseMap)shapeProperty.Value).Filtering;
					break;
				}
				case "diffusemap_xtile":
				{
					ShapeProperty shapeProperty = properties["diffusemap"];
					if (shapeProperty.Value != null)
						e.Value = ((DiffuseMap)shapeProperty.Value).TilingX;
					break;
				}
				case "diffusemap_ytile":
				{
					ShapeProperty shapeProperty = properties["diffusemap"];
					if (shapeProperty.Value != null)
						e.Value = ((DiffuseMap)shapeProperty.Value).TilingY;
					break;
				}
				case "alphamap_presence":
					e.Value = properties["alphamap"].Presence;
					break;
				case "alphamap_img":
				{
					ShapeProperty shapeProperty = properties["alphamap"];
					if (shapeProperty.Value != null)
						e.Value = ((AlphaMap)shapeProperty.Value).SourceBitmap;
					break;
				}
				case "alphamap_filtering":
				{
					ShapeProperty shapeProperty = properties["alphamap"];
					if (shapeProperty.Value != null)
						e.Value = ((AlphaMap)shapeProperty.Value).Filtering;
					break;
				}
				case "alphamap_xtile":
				{
					ShapeProperty shapeProperty = properties["alphamap"];
					if (shapeProperty.Value != null)
						e.Value = ((AlphaMap)shapeProperty.Value).TilingX;
					break;
				}
				case "alphamap_ytile":
				{
					ShapeProperty shapeProperty = properties["alphamap"];
					if (shapeProperty.Value != null)
						e.Value = ((AlphaMap)shapeProperty.Value).TilingY;
					break;
				}
				case "bumpmap_presence":
					e.Value = properties["bumpmap"].Presence;
					break;
				case "bumpmap_img":
				{
					ShapeProperty shapeProperty = properties["bumpmap"];
					if (shapeProperty.Value != null)
						e.Value = ((BumpMap)shapeProperty.Value).SourceBitmap;
					break;
				}
				case "bumpmap_filtering":
				{
					ShapeProperty shapeProperty = properties["bumpmap"];
					if (shapeProperty.Value != null)
						e.Value = ((BumpMap)shapeProperty.Value).Filtering;
					break;
				}
				case "bumpmap_xtile":
				{
					ShapeProperty shapeProperty = properties["bumpmap"];
					if (shapeProperty.Value != null)
						e.Value = ((BumpMap)shapeProperty.Value).TilingX;
					break;
				}
				case "bumpmap_ytile":
				{
					ShapeProperty shapeProperty = properties["bumpmap"];
					if (shapeProperty.Value != null)
						e.Value = ((BumpMap)shapeProperty.Value).TilingY;
					break;
				}
				case "cubemap_presence":
					e.Value = properties["cubemap"].Presence;
					break;
				case "cubemap_sides":
					// The sides row returns the side bag itself, which the grid expands through
					// ExpandableObjectConverter.
					e.Value = cubeSideOptBag;
					break;
				case "cubemap_xpos":
				{
					// Side bitmaps are read from cubeSideOptBag, not from the CubeMap in the main
					// bag.
					ShapeProperty shapeProperty = cubeSideOptBag["cubemap_xpos"];
					if (shapeProperty.Value != null)
						e.Value = shapeProperty.Value;
					break;
				}
				case "cubemap_xneg":
				{
					ShapeProperty shapeProperty = cubeSideOptBag["cubemap_xneg"];
					if (shapeProperty.Value != null)
						e.Value = shapeProperty.Value;
					break;
				}
				case "cubemap_ypos":
				{
					ShapeProperty shapeProperty = cubeSideOptBag["cubemap_ypos"];
					if (shapeProperty.Value != null)
						e.Value = shapeProperty.Value;
					break;
				}
				case "cubemap_yneg":
				{
					ShapeProperty shapeProperty = cubeSideOptBag["cubemap_yneg"];
					if (shapeProperty.Value != null)
						e.Value = shapeProperty.Value;
					break;
				}
				case "cubemap_zpos":
				{
					ShapeProperty shapeProperty = cubeSideOptBag["cubemap_zpos"];
					if (shapeProperty.Value != null)
						e.Value = shapeProperty.Value;
					break;
				}
				case "cubemap_zneg":
				{
					ShapeProperty shapeProperty = cubeSideOptBag["cubemap_zneg"];
					if (shapeProperty.Value != null)
						e.Value = shapeProperty.Value;
					break;
				}
				case "cubemap_filtering":
				{
					ShapeProperty shapeProperty = properties["cubemap"];
					if (shapeProperty.Value != null)
						e.Value = ((CubeMap)shapeProperty.Value).Filtering;
					break;
				}
				case "cubemap_xtile":
				{
					ShapeProperty shapeProperty = properties["cubemap"];
					if (shapeProperty.Value != null)
						e.Value = ((CubeMap)shapeProperty.Value).TilingX;
					break;
				}
				case "cubemap_ytile":
				{
					ShapeProperty shapeProperty = properties["cubemap"];
					if (shapeProperty.Value != null)
						e.Value = ((CubeMap)shapeProperty.Value).TilingY;
					break;
				}
			}
		}

		protected virtual void setProperty(PropertyEventArgs e)
		{
			// Applies an edited row value to its backing object by key; unknown keys are ignored,
			// and so is cubemap_sides.
			switch(e.ShapeProperty.Key)
			{
				case "material_presence":
					ShapeProperty.PresenceState presence = (ShapeProperty.PresenceState)e.Value;
					// None is not stored, so the material keeps its previous presence; the map
					// presence setters below have no such check.
					if(presence != ShapeProperty.PresenceState.None)
						properties["material"].Presence = presence;
					break;
				case "material_preset":
				{
					ShapeProperty shapeProperty = properties["material"];
					Material curMtrl = (Material)shapeProperty.Value, newMtrl;
					// Replaces the material with a new preset material but carries over the
					// current alpha; for example, an alpha of 128 survives a preset change.
					newMtrl = Materials.fromPreset((Materials.MaterialPreset)e.Value);
					newMtrl.Alpha = curMtrl.Alpha;
					shapeProperty.Value = newMtrl;
					break;
				}
				case "material_ambient":
					((Material)properties["material"].Value).Ambient = ARGB.fromColor((Color)e.Value);
					break;
				case "material_diffuse":
					((Material)properties["material"].Value).Diffuse = ARGB.fromColor((Color)e.Value);
					break;
				case "material_specular":
					((Material)properties["material"].Value).Specular = ARGB.fromColor((Color)e.Value);
					break;
				case "material_shinyness":
					((Material)properties["material"].Value).Shinyness = (int)e.Value;
					break;
				case "material_alpha":
					((Material)properties["material"].Value).Alpha = (byte)e.Value;
					break;
				case "diffusemap_presence":
					properties["diffusemap"].Presence = (ShapeProperty.PresenceState)e.Value;
					break;
				case "diffusemap_img":
				{
					bool isNull = (e.Value == null);
					// Null clears the map. Any other image is registered with MapRegistry and
					// wrapped in a new DiffuseMap, and this code copies no filtering or tiling
					// from the previous map.
					properties["diffusemap"].Value = isNull ? null : new DiffuseMap(MapRegistry.register((Image)e.Value));
					
					// The filtering and tiling rows are read-only while no map exists; their
					// setters below cast the map directly and rely on it being set.
					diffuseOptBag["diffusemap_filtering"].IsReadOnly = isNull;
					diffuseOptBag["diffusemap_xtile"].IsReadOnly = isNull;
					diffuseOptBag["diffusemap_ytile"].IsReadOnly = isNull;
					break;
				}
				case "diffusemap_filtering":
					((DiffuseMap)properties["diffusemap"].Value).Filtering = (Map.FilterMode) e.Value;
					break;
				case "diffusemap_xtile":
					((DiffuseMap)properties["diffusemap"].Value).TilingX = (int) e.Value;
					break;
				case "diffusemap_ytile":
					((DiffuseMap)properties["diffusemap"].Value).TilingY = (int) e.Value;
					break;
				case "alphamap_presence":
					properties["alphamap"].Presence = (ShapeProperty.PresenceState)e.Value;
					break;
				case "alphamap_img":
				{
					bool isNull = (e.Value == null);
					// Same pattern as the diffuse map: null clears the entry, and the dependent
					// rows become read-only.
					properties["alphamap"].Value = isNull ? null : new AlphaMap(MapRegistry.register((Image)e.Value));
					
					alphaOptBag["alphamap_filtering"].IsReadOnly = isNull;
					alphaOptBag["alphamap_xtile"].IsReadOnly = isNull;
					alphaOptBag["alphamap_ytile"].IsReadOnly = isNull;
					break;
				}
				case "alphamap_filtering":
					((AlphaMap)properties["alphamap"].Value).Filtering = (Map.FilterMode) e.Value;
					break;
				case "alphamap_xtile":
					((AlphaMap)properties["alphamap"].Value).TilingX = (int) e.Value;
					break;
				case "alphamap_ytile":
					((AlphaMap)properties["alphamap"].Value).TilingY = (int) e.Value;
					break;
				case "bumpmap_presence":
					properties["bumpmap"].Presence = (ShapeProperty.PresenceState)e.Value;
					break;
				case "bumpmap_img":
				{
					bool isNull = (e.Value == null);
					// Same pattern as the diffuse map, applied to the bump map.
					properties["bumpmap"].Value = isNull ? null : new BumpMap(MapRegistry.register((Image)e.Value));
					
					bumpOptBag["bumpmap_filtering"].IsReadOnly = isNull;
					bumpOptBag["bumpmap_xtile"].IsReadOnly = isNull;
					bumpOptBag["bumpmap_ytile"].IsReadOnly = isNull;
					break;
				}
				case "bumpmap_filtering":
					((BumpMap)properties["bumpmap"].Value).Filtering = (Map.FilterMode) e.Value;
					break;
				case "bumpmap_xtile":
					((BumpMap)properties["bumpmap"].Value).TilingX = (int) e.Value;
					break;
				case "bumpmap_ytile":
					((BumpMap)properties["bumpmap"].Value).TilingY = (int) e.Value;
					break;
				case "cubemap_presence":
					properties["cubemap"].Presence = (ShapeProperty.PresenceState)e.Value;
					break;
				case "cubemap_sides":
					break;
				case "cubemap_xpos":
					// Stores the side bitmap, then passes the main bag and the cube option bag to
					// tryYieldCubeMap after every single side change.
					cubeSideOptBag["cubemap_xpos"].Value = (Bitmap)e.Value;
					cubeSideOptBag.tryYieldCubeMap(properties, cubeOptBag);
					break;
				case "cubemap_xneg":
					cubeSideOptBag["cubemap_xneg"].Value = (Bitmap)e.Value;
					cubeSideOptBag.tryYieldCubeMap(properties, cubeOptBag);
					break;
				case "cubemap_ypos":
					cubeSideOptBag["cubemap_ypos"].Value = (Bitmap)e.Value;
					cubeSideOptBag.tryYieldCubeMap(properties, cubeOptBag);
					break;
				case "cubemap_yneg":
					cubeSideOptBag["cubemap_yneg"].Value = (Bitmap)e.Value;
					cubeSideOptBag.tryYieldCubeMap(properties, cubeOptBag);
					break;
				case "cubemap_zpos":
					cubeSideOptBag["cubemap_zpos"].Value = (Bitmap)e.Value;
					cubeSideOptBag.tryYieldCubeMap(properties, cubeOptBag);
					break;
				case "cubemap_zneg":
					cubeSideOptBag["cubemap_zneg"].Value = (Bitmap)e.Value;
					cubeSideOptBag.tryYieldCubeMap(properties, cubeOptBag);
					break;
				case "cubemap_filtering":
					((CubeMap)properties["cubemap"].Value).Filtering = (Map.FilterMode) e.Value;
					break;
				case "cubemap_xtile":
					((CubeMap)properties["cubemap"].Value).TilingX = (int) e.Value;
					break;
				case "cubemap_ytile":
					((CubeMap)properties["cubemap"].Value).TilingY = (int) e.Value;
					break;
			}
		}

		#endregion
	};
}
