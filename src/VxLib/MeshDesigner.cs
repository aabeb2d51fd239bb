//
// mesh designer - tool to mold with mesh vertices
//

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace BrataLio.VxLib
{
	/// <summary>
	/// Edit overlay for a target shape: it keeps a cursor on one of the target's core vertices or
	/// triangles, plus a list of selected vertices that it can move or recolour in place. The
	/// cursor is valid only after reset finds an element of the current kind in a target other than
	/// the designer; otherwise stepping does nothing and index queries return 0. update copies the
	/// target's global transform and, once something changed, encapsulate rebuilds the child
	/// shapes, which are visible only while active.
	/// </summary>
	public sealed class MeshDesigner : MimicShape
	{
		public enum SelectType
		{
			Vertex,
			Face,
			VertexFamily
		}

		private SelectType selectType;
		private List<Vertex> selectedPoints = new List<Vertex>();
		private Vertex currentVertex;
		private Triangle currentTriangle;
		/// <summary>
		/// render backs IsActive, valid says whether the cursor points at an element, and
		/// needRedraw asks update to rebuild the overlay.
		/// </summary>
		private bool render, valid, needRedraw;


		public MeshDesigner(Shape targetShape)
		{
			// Assigning TargetShape runs newTargetAction, which clears the selection and seeds the
			// cursor; selectType is still its default Vertex here.
			this.TargetShape = targetShape;
			// Scene.updateAll calls update only on shapes with needUpdate set.
			needUpdate = true;
			properties["shading"].Value =
				PxRenderer.ShadingType.Wireframe;
			properties["label"].Value =
				"MeshDesigner";			
		}
		
		public void activate()
		{
			this.render = true;
		}

		public void deactivate()
		{
			// Clears the selection and child shapes and re-seeds the cursor, so the next
			// activation starts fresh.
			this.newTargetAction();
			this.render = false;
		}

		[Browsable(false)]
		public bool IsActive
		{
			get { return this.render; }
		}

		protected override void newTargetAction()
		{
			this.deselectAll();
			this.clear();
			this.clearItems();
			this.reset();
		}
		
		[Browsable(false)]
		public SelectType SelectionType
		{
			get { return this.selectType; }
			set 
			{ 
				selectType = value;
				// Re-seeds the cursor at element 0 of the new kind; selected points are kept.
				this.reset();
			}
		}

		public int getCurrentIndex()
		{
			if (!this.valid) return 0;
			switch (this.SelectionType)
			{
				case SelectType.Vertex:
				case SelectType.VertexFamily:
					return this.TargetShape.CoreVertices.IndexOf(
						this.currentVertex);
				case SelectType.Face:
					return this.TargetShape.CoreTriangles.IndexOf(
						this.currentTriangle);
			}
			return 0;
		}

		public int getSelectableRange()
		{
			// Highest usable index, e.g. 8 vertices give 7.
			if (!this.valid) return 0;
			switch (this.SelectionType)
			{
				case SelectType.Vertex:
				case SelectType.VertexFamily:
					return this.TargetShape.CoreVertices.Count - 1;
				case SelectType.Face:
					return this.TargetShape.CoreTriangles.Count - 1;
			}
			return 0;
		}

		public List<Vertex> getSelectedPoints()
		{
			if (!this.IsActive) return null;
			return this.selectedPoints;
		}
		
		public void stepForward(int steps)
		{
			if (!this.valid) return;
			switch (this.SelectionType)
			{
				case SelectType.Vertex:
				case SelectType.VertexFamily:
					ListC<Vertex> vl = this.TargetShape.CoreVertices;
					// Wraps forward: with 8 vertices at index 6, stepping 3 gives (6+3)%8 = 1.
					this.currentVertex = 
                        vl[(vl.IndexOf(this.currentVertex) + steps) % vl.Count];
					break;
				case SelectType.Face:
					ListC<Triangle> tl = this.TargetShape.CoreTriangles;
					this.currentTriangle =
						tl[(tl.IndexOf(this.currentTriangle) + steps) % tl.Count];
					break;
			}
			this.needRedraw = true;
		}
		
		public void stepBackward(int steps)
		{
			if (!this.valid) return;
			int i;
			switch (this.SelectionType)
			{
				case SelectType.Vertex:
				case SelectType.VertexFamily:
					ListC<Vertex> vl = this.TargetShape.CoreVertices;
					i = vl.IndexOf(this.currentVertex) - steps;
					// C# % keeps the dividend's sign, so Count is added before the second modulo:
					// at 1 with 8 vertices, stepping back 3 gives i = -2 and (-2%8+8)%8 = 6.
					this.currentVertex = 
                        vl[(i % vl.Count + vl.Count) % vl.Count];
					break;
				case SelectType.Face:
					ListC<Triangle> tl = this.TargetShape.CoreTriangles;
					i = tl.IndexOf(this.currentTriangle) - steps;
					this.currentTriangle =
						tl[(i % tl.Count + tl.Count) % tl.Count];
					break;
			}
			this.needRedraw = true;
		}

		public void stepTo(int index)
		{
			if (!this.valid) return;
			switch (this.SelectionType)
			{
				case SelectType.Vertex:
				case SelectType.VertexFamily:
					ListC<Vertex> vl = this.TargetShape.CoreVertices;
					// Expects a non-negative index; 10 with 8 vertices lands on 2.
					this.currentVertex = vl[index % vl.Count];
					break;
				case SelectType.Face:
					ListC<Triangle> tl = this.TargetShape.CoreTriangles;
					this.currentTriangle = tl[index % tl.Count];
					break;
			}
			this.needRedraw = true;
		}
		
		public void toggleSelection()
		{
			// Only Vertex mode can remove; Face and VertexFamily only add, so vertices already
			// selected stay selected.
			switch (this.SelectionType)
			{
				case SelectType.Vertex:
					select(this.currentVertex, true);
					break;
				case SelectType.Face:
					select(this.currentTriangle.v1,false);
					select(this.currentTriangle.v2, false);
					select(this.currentTriangle.v3, false);
					break;
				case SelectType.VertexFamily:
					// Adds every vertex of each triangle containing the cursor vertex, so the
					// cursor and all its neighbours get selected.
					foreach (Triangle t in 
					this.TargetShape.CoreTriangles)
					{
						if (t.has(this.currentVertex))
						{
							select(t.v1, false);
							select(t.v2, false);
							select(t.v3, false);
						}
					}
					break;
			}
			this.needRedraw = true;
		}
				
		private void select(Vertex v, bool toggle)
		{
			// With toggle true an already selected vertex is removed; with false it is left alone.
			// Vertices are added only when absent, so the list holds no duplicates.
			if (this.selectedPoints.Contains(v))
			{
				if (toggle)
				{
					this.selectedPoints.Remove(v);
				}
			}
			else
			{
				this.selectedPoints.Add(v);
			}
			this.needRedraw = true;
		}
		
		public void setVertexDiffuse(uint col)
		{
			foreach (Vertex v in this.selectedPoints)
			{
				// The selected vertices come from the target's own lists, so the colour lands on
				// the target shape.
				v.color = col;
			}
		}
		
		public void deselectAll()
		{
			this.selectedPoints.Clear();
			this.needRedraw = true;
		}
		
		public bool addPoint()
		{
			return false;
		}

		public bool connect()
		{
			return false;
		}

		public void translate(Vectorf4d v)
		{
			if (!this.IsActive) return;
			// One translation matrix is applied to each selected vertex; the target is then
			// flagged so it is updated and the overlay rebuilt.
			Matrixf4d t = Matrixf4d.translation(v);
			foreach (Vertex vertex in this.selectedPoints)
			{
				vertex.applyTransform(t);
			}
			this.TargetShape.needUpdate = true;
			this.needRedraw = true;
		}
		
		private void reset()
		{
			// A designer aimed at itself never gets a valid cursor.
			if (this.TargetShape.Equals(this))
			{
				this.valid = false;
			}
			else
			{
				switch (this.SelectionType)
				{
					case SelectType.Vertex:
					case SelectType.VertexFamily:
						if (this.TargetShape.CoreVertices.Count > 0)
						{
							this.currentVertex = this.TargetShape.CoreVertices[0];
							this.valid = true;
						}
						else
						{
							this.valid = false;
						}
						break;
					case SelectType.Face:
						if (this.TargetShape.CoreTriangles.Count > 0)
						{
							this.currentTriangle = this.TargetShape.CoreTriangles[0];
							this.valid = true;
						}
						else
						{
							this.valid = false;
						}
						break;
				}
			}
			this.needRedraw = true;
		}
		
		public override void update()
		{
			this.transform = this.TargetShape.GlobalTransform;
			if (this.needRedraw || this.TargetShape.needUpdate)
			{
				this.encapsulate();
			}
		}
		
		private void encapsulate()
		{
			this.clear();
			this.clearItems();
			// Dividing by the copied transform's scaling keeps the markers the same drawn size:
			// with scale 2, a 5-unit box is built and drawn at 10.
			Vectorf4d scale = Transform.getScaling();
			SimpleBox3dShape vertex =
				new SimpleBox3dShape( 10 / scale.x, 10 / scale.y, 10 / scale.z);
			CompositeShape cs = new CompositeShape();
			needRedraw = false;
			// When inactive or invalid the children stay cleared, which hides the overlay.
			if (valid && IsActive)
			{
				if (TargetShape is SplineShape)
				{
					QuadShape sqs = ((SplineShape)TargetShape).ControlQuad;
					sqs.properties["shading"].Value =
						PxRenderer.ShadingType.Wireframe;
					sqs.properties["material"].Value =
						new Material(Color.CornflowerBlue);
					addItem(sqs);
				}
				switch (SelectionType)
				{
					case SelectType.Vertex:
						cs.append(vertex.clone().applyTransform(
							Matrixf4d.translationTo(currentVertex)));
						break;
					case SelectType.Face:
						cs.append(new SegmentShape(currentTriangle.v1, currentTriangle.v2));
						cs.append(new SegmentShape(currentTriangle.v2, currentTriangle.v3));
						cs.append(new SegmentShape(currentTriangle.v3, currentTriangle.v1));
						break;
					case SelectType.VertexFamily:
						cs.append(vertex.clone().applyTransform(
							Matrixf4d.translationTo(currentVertex)));
						foreach (Triangle t in TargetShape.CoreTriangles)
						{
							if (t.has(currentVertex))
							{
								// The edge opposite the cursor vertex is drawn for each triangle
								// around it, outlining its neighbours as a ring.
								if (ReferenceEquals(currentVertex, t.v1))
								{
									cs.append(new SegmentShape(
										t.v2,t.v3));
								}
								else if (ReferenceEquals(currentVertex, t.v2))
								{
									cs.append(new SegmentShape(
										t.v1,t.v3));
								}
									else if (ReferenceEquals(currentVertex, t.v3))
									{
										cs.append(new SegmentShape(
											t.v1,t.v2));
									}
							}
						}
						break;
				}
				cs.properties["material"].Value =
						new Material(Color.Yellow);
				this.addItem(cs);
				Shape sbs;
				foreach (Vertex v in selectedPoints)
				{
					sbs = vertex.clone();
					sbs.properties["material"].Value =
						new Material(Color.Red);
					// Scaled before translating, so the move to the vertex is not halved too.
					sbs.applyTransform(
						Matrixf4d.scaling(new Vectorf4d(0.5f, 0.5f, 0.5f)));
					sbs.applyTransform(
						Matrixf4d.translationTo(v));
					this.addItem(sbs);
				}
				this.addItem(new AxesShape(new Vectorf4d(100 / scale.x, 100 / scale.y, 100 / scale.z), false, false, 0u, false));
			}
		}
	}
}
