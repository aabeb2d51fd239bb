/*
 * Runs a modal picker for new shapes. The user chooses a shape kind from the tree, a default or
 * custom X/Y resolution, and whether it is double-sided, and sees a spinning wireframe preview.
 * Tree selection turns the node's Tag into curIndex, which indexes both resolution tables and the
 * switch in createShape. Nearly every control change calls updateDialog, which rebuilds the shape,
 * keeps the preview's current rotation and refreshes labels and enabled states. The timer rotates
 * the preview copy and re-renders it into the bitmap that picOut shows, while the Shape property
 * exposes the unrotated copy.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BrataLio.VxLib;
using BrataLio.VxLib.Bitmapping;

namespace BrataLio
{
    public partial class NewItemDialog : Form
    {
        /// <summary>
        /// -1 means no kind is chosen, and createShape then returns null. Category nodes carry Tag
        /// "-1", so selecting one also resets it to -1 and disables Ok.
        /// </summary>
        int curIndex = -1;
        /// <summary>
        /// Indexed by curIndex in the same order as the switch cases 0 to 14. A value of 0 means
        /// the kind has no resolution on that axis: index 9 has Y 0, so Y shows "-" and its spinner
        /// stays disabled, and index 14 has 0 on both axes.
        /// </summary>
        int[] defaultXRes = { 1,10,1,10,10,10,10,10,10,10,26,10,25,26,0 };
        int[] defaultYRes = { 1,10,1,10,10, 4, 4, 4, 4, 0,10,10,25,26,0 };
        
        Scene scene;
        WfRenderer renderer;

        Bitmap original;
        QuickMap24 quickMap;

        Shape lshape;   // displaced from pshape by rotation
        Shape pshape;   // pristine copy

        /// <summary>
        /// Set while updateDialog runs, because assigning numCustX/numCustY.Value there raises
        /// ValueChanged, which would otherwise re-enter updateDialog.
        /// </summary>
        bool updating;

        public NewItemDialog()
        {
            InitializeComponent();

            this.scene = new Scene(
                new Camera(
                    new Frustum(
                        new Viewspace(158.0f, 98.0f, -1.0f, -4000.0f), -500.0f),
                    new Pointf4d(-500, 500.0f, 1000.0f),
                    Pointf4d.Origo()));
            this.scene.BackgroundColorC = Color.FromName("Control");

            // The renderer draws through quickMap into this same bitmap, which picOut displays. A
            // Refresh is enough to show a new frame without reassigning Image.
            this.original = new Bitmap(160, 100, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            this.quickMap = new QuickMap24(ref original);

            this.renderer = new WfRenderer(quickMap);

            picOut.Image = this.original;
        }

        /// <summary>
        /// Returns the clone taken before any preview rotation, so the caller gets the shape in its
        /// built orientation.
        /// </summary>
        public Shape Shape
        {
            get { return pshape; }
        }

        /// <summary>
        /// The timer runs only if preview is checked, and it is stopped once the modal loop
        /// returns, whatever the result.
        /// </summary>
        public System.Windows.Forms.DialogResult Show(IWin32Window owner, Scene s)
        {
            tmrRender.Enabled = chkPreview.Checked;
            DialogResult result = this.ShowDialog(owner);
            tmrRender.Enabled = false;
            return result;
        }

        void renderPreview(object sender, EventArgs e)
        {
            // Each tick turns the shape by PI/64 about the up axis, so 128 ticks make a full turn,
            // about 3.2 s at the 25 ms interval.
            lshape.rotate(Matrixf4d.rotation(Mathf.PIOVER64, Vectorf4d.Up()));
            this.renderer.renderScene(this.scene);
            picOut.Refresh();
        }

        void updateDialog()
        {
            updating = true;

            Shape shape = createShape();
            if (shape != null)
            {
                bool hasXRes = defaultXRes[curIndex] > 0;
                bool hasYRes = defaultYRes[curIndex] > 0;

                // Cloned before the rotation is applied, so pshape stays pristine.
                pshape = shape.clone();
                // Carries the previous preview's accumulated rotation over, so changing a setting
                // does not snap the preview back to its start angle.
                if (lshape != null)
                {
                    shape.rotate(lshape.Transform);
                }
                lshape = shape;
                scene.clearItems();
                scene.addItem(lshape);
                tmrRender.Enabled = chkPreview.Checked;

                if (hasXRes)
                {
                    lblDefX.Text = defaultXRes[curIndex].ToString();
                    // With Default active, the defaults are copied into the spinners so that
                    // switching to Custom starts from them.
                    if (!rbtnCust.Checked)
                    {
                        numCustX.Value = defaultXRes[curIndex];
                    }
                }
                else
                {
                    lblDefX.Text = "-";   
                }

                if (hasYRes)
                {
                    lblDefY.Text = defaultYRes[curIndex].ToString();
                    if (!rbtnCust.Checked)
                    {
                        numCustY.Value = defaultYRes[curIndex];
                    }
                }
                else
                {
                    lblDefY.Text = "-";
                }

                numCustX.Enabled = rbtnCust.Checked && hasXRes;
                numCustY.Enabled = rbtnCust.Checked && hasYRes;

                lblDefX.Enabled = lblDefY.Enabled = rbtnDef.Checked;

                btnOk.Enabled = true;
            }
            else
            {
                // Reached when no kind is chosen or the index has no case.
                lblDefX.Text = lblDefY.Text = "-";
                numCustX.Enabled = numCustY.Enabled = false;
                btnOk.Enabled = false;

                tmrRender.Enabled = false;
            }

            // Wipes the last frame so nothing stale stays visible once no shape is selected.
            quickMap.Graphics.Clear(this.BackColor);
            picOut.Refresh();

            updating = false;
        }
        Shape createShape()
        {
            if (curIndex >= 0)
            {
                // Custom values come from spinners limited to 1 through 150.
                int xres = rbtnDef.Checked ? defaultXRes[curIndex] : (int)numCustX.Value;
                int yres = rbtnDef.Checked ? defaultYRes[curIndex] : (int)numCustY.Value;
                
                BrataLio.VxLib.Shape r;

                switch (curIndex)
                {
                    case 0: r = new QuadShape(150.0f, xres, yres); break;
                    case 1: r = new SineQuadShape(150.0f, 100.0f, xres, yres); break;
                    case 2: r = new CubeShape(150.0f, xres, yres); break;
                    case 3: r = new SphereShape(100.0f, xres, yres); break;
                    case 4: r = new Capsule(xres, yres, 100.0f, Primitive.SeamType.Closed); break;
                    case 5: r = new ConeShape(100.0f, 150.0f, xres, yres); break;
                    case 6: r = new RigidConeShape(100.0f, 150.0f, xres, yres); break;
                    case 7: r = new CylinderShape(100.0f, 150.0f, xres, yres); break;
                    case 8: r = new RigidCylinderShape(100.0f, 150.0f, xres, yres); break;
                    case 9: r = new BezierPatchShape(150.0f, xres); break;
                    case 10: r = new TorusKnotShape(xres, yres); break;
                    case 11: r = new TorusShape(100.0f, xres, yres); break;
                    case 12: r = new HelixShape(100.0f, 2, xres, yres); break;
                    case 13: r = new FlowerShape(100.0f, xres, yres); break;
                    case 14: // empty container
                        r = new Shape();
                        r.iconIndex = (int)Scene.IconType.GeoContainer;
                        break;
                    default:
                        r = null;
                        break;
                }

                // Double-sided wraps the shape in a composite holding the shape and its mirror, so
                // pshape and lshape are composites from then on.
                if (r != null && chkDblSide.Checked)
                {
                    CompositeShape cc = new CompositeShape();
                    cc.append(r);
                    cc.appendMirror();
                    r = cc;
                }

                return r;
            }
            else
            {
                return null;
            }
        }

        // EVENT HANDLERS

        private void treeNewShape_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (treeNewShape.SelectedNode != null)
            {
                // Tags are numeric strings set in the designer. Their values follow the case
                // numbers rather than the tree order, so Torus is "11" and Helix is "12".
                curIndex = int.Parse((string)treeNewShape.SelectedNode.Tag);
                updateDialog();
            }
        }

        private void rbtnDef_CheckedChanged(object sender, EventArgs e)
        {
            updateDialog();
        }

        private void rbtnCust_CheckedChanged(object sender, EventArgs e)
        {
            updateDialog();
        }

        private void chkDblSide_CheckedChanged(object sender, EventArgs e)
        {
            updateDialog();
        }

        private void numCustX_ValueChanged(object sender, EventArgs e)
        {
            if (!updating)
                updateDialog();
        }

        private void numCustY_ValueChanged(object sender, EventArgs e)
        {
            if (!updating)
                updateDialog();
        }

        private void NewItemDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            tmrRender.Enabled = false;
            this.Hide();
        }

        private void chkPreview_CheckedChanged(object sender, EventArgs e)
        {
            // The timer is set before updateDialog, which sets it again from the same checkbox
            // when a shape exists and stops it when none does.
            tmrRender.Enabled = chkPreview.Checked;
            updateDialog();
        }
    }
}
