//
// Scene with Camera
//

using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace BrataLio.VxLib
{
	/// <summary>
	/// Root shape of a rendered scene: it holds the camera, a light, helper overlays (axes,
	/// OBBShape, AlignShape, mesh designer) and a sceneItems container exposed as Items for user
	/// content. Selection goes through SelectedItem, which retargets the OBB and align overlays.
	/// preRender walks the tree depth-first and calls update on each shape flagged needUpdate.
	/// track aims the camera at the selected item when TrackItem is on, and the two background
	/// colour fields are kept in step by their setters.
	/// </summary>
	public class Scene : Shape, IDisposable
	{
		public enum IconType
		{
			GeoContainer = 1
		}

		public string sceneTitle = "";
		public string sceneAuthor = "(no author)";
		private Color bgColorC = Color.Black;
		/// <summary>
		/// Holds the same colour as bgColorC in uint form; each colour setter writes both.
		/// </summary>
		private uint bgColorU = 0xFF000000;
		private Shape sceneItems = new Shape();
		public  Camera camera;
		private Shape selectedItem;
		private AxesShape axesShape;
		private OBBShape obbShape;
		private AlignShape alignShape;
		private MeshDesigner meshDesigner;
		private Light.LightSource lightSource;
		private bool trackItem;
		
		public Scene(Camera camera)
		{
			this.camera = camera;
			this.camera.iconIndex = 2;
			// The scene starts out selecting itself, so the overlays built below first target the
			// scene.
			this.selectedItem = this;
			this.iconIndex = 1;
			this.axesShape = new AxesShape(
				new Vectorf4d(300, 300, 300),
				false,
				true,
				0xFF323232,
				false);
			this.axesShape.properties["visibility"].Value = ShapeProperty.Visibility.Visible;
			this.axesShape.iconIndex = 3;
			this.obbShape = new OBBShape(selectedItem);
			this.obbShape.iconIndex = 6;
			this.alignShape = new AlignShape(selectedItem);
			this.alignShape.iconIndex = 7;
			// The mesh designer keeps this target; the SelectedItem setter retargets only the
			// align and OBB shapes.
			this.meshDesigner = new MeshDesigner(selectedItem);
			this.meshDesigner.iconIndex = 5;
			this.axesShape.fontColor = this.obbShape.fontColor = alignShape.fontColor = meshDesigner.fontColor = Color.DarkGray;
			// Helpers get grey text and are left out of the tree view, which sets them apart from
			// user items.
			this.axesShape.visibleInTree = this.obbShape.visibleInTree = alignShape.visibleInTree = meshDesigner.visibleInTree = false;
			this.sceneItems.properties["label"].Value = "SceneItems";
			this.sceneItems.iconIndex = 1;
			this.lightSource = new Light.PhongLight(
				new Pointf4d(0.0f, 0.0f, 300.0f),
				ARGB.fromColor(Color.White));
			this.lightSource.iconIndex = 4;
			
			this.addItem(camera);
			this.addItem(axesShape);
			this.addItem(obbShape);
			this.addItem(alignShape);
			this.addItem(sceneItems);
			this.addItem(meshDesigner);
			this.addItem(lightSource);
			
			this.properties["label"].Value = "Scene";
			this.properties["visibility"].Value = ShapeProperty.Visibility.Visible;
			this.properties["shading"].Value = PxRenderer.ShadingType.RendererDefault;
			this.properties["material"].Value = new Material(Color.RoyalBlue);
			
			// The scene's material and diffuse-map presence flags are locked read-only.
			base.MaterialOptions["material_presence"].IsReadOnly = true;
			base.DiffuseMapOptions["diffusemap_presence"].IsReadOnly = true;
		}
		
		[DefaultValue("")]
		[DisplayName("Scene title")]
		public string Title
		{
			get
			{
				return this.sceneTitle;
			}
			
			set
			{
				this.sceneTitle = value;
			}
		}
		
		[DisplayName("Visibility")]
		[ReadOnly(true)]
		public new ShapeProperty.Visibility Visibility
		{
			get
			{
				return base.Visibility;
			}
		}
		
		[ReadOnly(true)]
		[DisplayName("Method")]
		[Category("Shading")]
		public new PxRenderer.ShadingType Shading
		{
			get
			{
				return base.Shading;
			}
		}
		
		[Category("Textures")]
		[DisplayName("Background texture")]
		[TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
		public new ShapePropertyBag DiffuseMapOptions
		{
			get
			{
				return base.DiffuseMapOptions;
			}
		}
		
		/// <summary>
		/// These return null and are hidden from the property grid, so code reading a scene's map
		/// options must handle null.
		/// </summary>
		[Browsable(false)]
		public ShapePropertyBag AlphaMapOptions
		{
			get
			{
				return null;
			}
		}
		
		[Browsable(false)]
		public ShapePropertyBag BumpMapOptions
		{
			get
			{
				return null;
			}
		}
		
		[Browsable(false)]
		public ShapePropertyBag CubeMapOptions
		{
			get
			{
				return null;
			}
		}
		
		[Browsable(false)]
		public Shape Items
		{
			get
			{
				return this.sceneItems;
			}
		}
		
		[Browsable(false)]
		public Shape SelectedItem
		{
			get
			{
				return this.selectedItem;
			}
			
			set
			{
				this.selectedItem = value;
				this.alignShape.TargetShape = selectedItem;
				this.obbShape.TargetShape = selectedItem;
			}
		}
		
		[Browsable(false)]
		public MeshDesigner MeshDesignTool
		{
			get
			{
				return this.meshDesigner;
			}
		}
		
		[DefaultValue(ShapeProperty.Visibility.Invisible)]
		[DisplayName("Coordinate axes")]
		public ShapeProperty.Visibility DisplayAxisSet
		{
			get
			{
				return (ShapeProperty.Visibility)
					this.axesShape.properties["visibility"].Value;
			}
			
			set
			{
				this.axesShape.properties["visibility"].Value = value;
			}
		}
		
		
		[Browsable(false)]
		public BrataLio.VxLib.Light.LightSource LightSource
		{
			get
			{
				return this.lightSource;
			}
			
			set
			{
				this.lightSource = value;
			}
		}
		
		[Browsable(false)]
		public uint BackgroundColorU
		{
			get
			{
				return this.bgColorU;
			}
			
			set
			{
				this.bgColorU = value;
				// Both colour setters write both fields, so reading either one after setting the
				// other gives the same colour.
				this.bgColorC = ARGB.toColor(value);
			}
		}
		
		[DisplayName("Background color")]
		public Color BackgroundColorC
		{
			get
			{
				return this.bgColorC;
			}
			
			set
			{
				this.bgColorC = value;
				this.bgColorU = ARGB.fromColor(value);
			}
		}
		
		[DefaultValue(true)]
		[DisplayName("Track item")]
		public bool TrackItem
		{
			get
			{
				return this.trackItem;
			}
			
			set
			{
				this.trackItem = value;
			}
		}
		
		public void preRender()
		{
			updateAll(this);
		}
		
		private void updateAll(Shape shape)
		{
			// Recurses into every child, flagged or not, so a flagged shape under an unflagged
			// parent is still updated; a shape is updated before its children are visited.
			foreach (Shape child in shape)
			{
				if (child.needUpdate)
				{
					child.update();
				}
				this.updateAll(child);
			}
		}
		
		public void track()
		{
			this.track(selectedItem);
		}
		
		public void track(Shape shape)
		{
			if (this.trackItem)
			{
				// Moves only the camera's look-at point, taken from the offset of the shape's
				// global transform; nothing happens while trackItem is false, which is the field's
				// default.
				this.camera.LookAt = shape.GlobalTransform.getOffset();
			}
		}
		
		public void clearScene()
		{
			this.sceneItems.clearItems();
			// Resetting the selection to the scene keeps the overlays from pointing at the removed
			// items.
			this.SelectedItem = this;
		}
	}
}
