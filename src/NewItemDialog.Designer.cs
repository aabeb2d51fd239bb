namespace BrataLio
{
    partial class NewItemDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Quad");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Sine-quad");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Capsule");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("Capsule (seamless)");
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Cone");
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("Tube");
            System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("Torus");
            System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode("Primitives", new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode4,
            treeNode5,
            treeNode6,
            treeNode7});
            System.Windows.Forms.TreeNode treeNode9 = new System.Windows.Forms.TreeNode("Cube");
            System.Windows.Forms.TreeNode treeNode10 = new System.Windows.Forms.TreeNode("Rigid Cone");
            System.Windows.Forms.TreeNode treeNode11 = new System.Windows.Forms.TreeNode("Rigid Tube");
            System.Windows.Forms.TreeNode treeNode12 = new System.Windows.Forms.TreeNode("Composites", new System.Windows.Forms.TreeNode[] {
            treeNode9,
            treeNode10,
            treeNode11});
            System.Windows.Forms.TreeNode treeNode13 = new System.Windows.Forms.TreeNode("Flower");
            System.Windows.Forms.TreeNode treeNode14 = new System.Windows.Forms.TreeNode("Helix");
            System.Windows.Forms.TreeNode treeNode15 = new System.Windows.Forms.TreeNode("Knot");
            System.Windows.Forms.TreeNode treeNode16 = new System.Windows.Forms.TreeNode("Complex", new System.Windows.Forms.TreeNode[] {
            treeNode13,
            treeNode14,
            treeNode15});
            System.Windows.Forms.TreeNode treeNode17 = new System.Windows.Forms.TreeNode("Bézier-patch");
            System.Windows.Forms.TreeNode treeNode18 = new System.Windows.Forms.TreeNode("Spline-surfaces", new System.Windows.Forms.TreeNode[] {
            treeNode17});
            System.Windows.Forms.TreeNode treeNode19 = new System.Windows.Forms.TreeNode("Empty container");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewItemDialog));
            this.treeNewShape = new System.Windows.Forms.TreeView();
            this.imgListNewItem = new System.Windows.Forms.ImageList(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.rbtnDef = new System.Windows.Forms.RadioButton();
            this.rbtnCust = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.lblDefY = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.numCustY = new System.Windows.Forms.NumericUpDown();
            this.numCustX = new System.Windows.Forms.NumericUpDown();
            this.lblDefX = new System.Windows.Forms.Label();
            this.chkDblSide = new System.Windows.Forms.CheckBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkPreview = new System.Windows.Forms.CheckBox();
            this.tmrRender = new System.Windows.Forms.Timer(this.components);
            this.picOut = new System.Windows.Forms.PictureBox();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCustY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCustX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOut)).BeginInit();
            this.SuspendLayout();
            // 
            // treeNewShape
            // 
            this.treeNewShape.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeNewShape.HideSelection = false;
            this.treeNewShape.ImageIndex = 0;
            this.treeNewShape.ImageList = this.imgListNewItem;
            this.treeNewShape.Indent = 19;
            this.treeNewShape.Location = new System.Drawing.Point(0, 0);
            this.treeNewShape.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.treeNewShape.Name = "treeNewShape";
            treeNode1.ImageKey = "quad_ico.png";
            treeNode1.Name = "Node3";
            treeNode1.SelectedImageKey = "quad_ico.png";
            treeNode1.Tag = "0";
            treeNode1.Text = "Quad";
            treeNode2.ImageKey = "sine_ico.png";
            treeNode2.Name = "Node5";
            treeNode2.SelectedImageKey = "sine_ico.png";
            treeNode2.Tag = "1";
            treeNode2.Text = "Sine-quad";
            treeNode3.ImageKey = "sphere_ico.png";
            treeNode3.Name = "Node5";
            treeNode3.SelectedImageKey = "sphere_ico.png";
            treeNode3.Tag = "3";
            treeNode3.Text = "Capsule";
            treeNode4.ImageKey = "sphere_ico.png";
            treeNode4.Name = "Node2";
            treeNode4.SelectedImageKey = "sphere_ico.png";
            treeNode4.Tag = "4";
            treeNode4.Text = "Capsule (seamless)";
            treeNode5.ImageKey = "cone_ico.png";
            treeNode5.Name = "Node10";
            treeNode5.SelectedImageKey = "cone_ico.png";
            treeNode5.Tag = "5";
            treeNode5.Text = "Cone";
            treeNode6.ImageKey = "cyl_ico.png";
            treeNode6.Name = "Node11";
            treeNode6.SelectedImageKey = "cyl_ico.png";
            treeNode6.Tag = "7";
            treeNode6.Text = "Tube";
            treeNode7.ImageKey = "torus_ico.png";
            treeNode7.Name = "Node6";
            treeNode7.SelectedImageKey = "torus_ico.png";
            treeNode7.Tag = "11";
            treeNode7.Text = "Torus";
            treeNode8.ImageKey = "newitem_s_1.png";
            treeNode8.Name = "Node0";
            treeNode8.NodeFont = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            treeNode8.SelectedImageKey = "newitem_s_1.png";
            treeNode8.Tag = "-1";
            treeNode8.Text = "Primitives";
            treeNode9.ImageKey = "cube_ico.png";
            treeNode9.Name = "Node7";
            treeNode9.SelectedImageKey = "cube_ico.png";
            treeNode9.Tag = "2";
            treeNode9.Text = "Cube";
            treeNode10.ImageKey = "cone_ico.png";
            treeNode10.Name = "Node8";
            treeNode10.SelectedImageKey = "cone_ico.png";
            treeNode10.Tag = "6";
            treeNode10.Text = "Rigid Cone";
            treeNode11.ImageKey = "cyl_ico.png";
            treeNode11.Name = "Node9";
            treeNode11.SelectedImageKey = "cyl_ico.png";
            treeNode11.Tag = "8";
            treeNode11.Text = "Rigid Tube";
            treeNode12.ImageKey = "newitem_s_1.png";
            treeNode12.Name = "Node1";
            treeNode12.NodeFont = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            treeNode12.SelectedImageKey = "newitem_s_1.png";
            treeNode12.Tag = "-1";
            treeNode12.Text = "Composites";
            treeNode13.ImageKey = "flower_ico.png";
            treeNode13.Name = "Node12";
            treeNode13.SelectedImageKey = "flower_ico.png";
            treeNode13.Tag = "13";
            treeNode13.Text = "Flower";
            treeNode14.ImageKey = "helix_ico.png";
            treeNode14.Name = "Node13";
            treeNode14.SelectedImageKey = "helix_ico.png";
            treeNode14.Tag = "12";
            treeNode14.Text = "Helix";
            treeNode15.ImageKey = "knot_ico.png";
            treeNode15.Name = "Node14";
            treeNode15.SelectedImageKey = "knot_ico.png";
            treeNode15.Tag = "10";
            treeNode15.Text = "Knot";
            treeNode16.ImageKey = "newitem_s_1.png";
            treeNode16.Name = "Node2";
            treeNode16.NodeFont = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            treeNode16.SelectedImageKey = "newitem_s_1.png";
            treeNode16.Tag = "-1";
            treeNode16.Text = "Complex";
            treeNode17.ImageKey = "quad_ico.png";
            treeNode17.Name = "Node4";
            treeNode17.SelectedImageKey = "quad_ico.png";
            treeNode17.Tag = "9";
            treeNode17.Text = "Bézier-patch";
            treeNode18.ImageKey = "newitem_s_1.png";
            treeNode18.Name = "Node3";
            treeNode18.NodeFont = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            treeNode18.SelectedImageKey = "newitem_s_1.png";
            treeNode18.Tag = "-1";
            treeNode18.Text = "Spline-surfaces";
            treeNode19.ImageKey = "folder_1.png";
            treeNode19.Name = "Node1";
            treeNode19.SelectedImageKey = "folder_1.png";
            treeNode19.Tag = "14";
            treeNode19.Text = "Empty container";
            this.treeNewShape.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode8,
            treeNode12,
            treeNode16,
            treeNode18,
            treeNode19});
            this.treeNewShape.SelectedImageIndex = 0;
            this.treeNewShape.Size = new System.Drawing.Size(194, 298);
            this.treeNewShape.TabIndex = 0;
            this.treeNewShape.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeNewShape_AfterSelect);
            // 
            // imgListNewItem
            // 
            this.imgListNewItem.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListNewItem.ImageStream")));
            this.imgListNewItem.TransparentColor = System.Drawing.Color.Magenta;
            this.imgListNewItem.Images.SetKeyName(0, "none_ico.png");
            this.imgListNewItem.Images.SetKeyName(1, "cone_ico.png");
            this.imgListNewItem.Images.SetKeyName(2, "cube_ico.png");
            this.imgListNewItem.Images.SetKeyName(3, "cyl_ico.png");
            this.imgListNewItem.Images.SetKeyName(4, "flower_ico.png");
            this.imgListNewItem.Images.SetKeyName(5, "helix_ico.png");
            this.imgListNewItem.Images.SetKeyName(6, "knot_ico.png");
            this.imgListNewItem.Images.SetKeyName(7, "quad_ico.png");
            this.imgListNewItem.Images.SetKeyName(8, "sine_ico.png");
            this.imgListNewItem.Images.SetKeyName(9, "sphere_ico.png");
            this.imgListNewItem.Images.SetKeyName(10, "torus_ico.png");
            this.imgListNewItem.Images.SetKeyName(11, "newitem_s_1.png");
            this.imgListNewItem.Images.SetKeyName(12, "folder_1.png");
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            this.groupBox1.Location = new System.Drawing.Point(198, 12);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.groupBox1.Size = new System.Drawing.Size(160, 93);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Resolution";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.rbtnDef, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.rbtnCust, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblDefY, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.numCustY, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.numCustX, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblDefX, 1, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(4, 17);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(149, 72);
            this.tableLayoutPanel1.TabIndex = 35;
            // 
            // rbtnDef
            // 
            this.rbtnDef.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbtnDef.AutoSize = true;
            this.rbtnDef.Checked = true;
            this.rbtnDef.Location = new System.Drawing.Point(32, 3);
            this.rbtnDef.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.rbtnDef.Name = "rbtnDef";
            this.rbtnDef.Size = new System.Drawing.Size(53, 15);
            this.rbtnDef.TabIndex = 31;
            this.rbtnDef.TabStop = true;
            this.rbtnDef.Text = "Default";
            this.rbtnDef.UseVisualStyleBackColor = true;
            this.rbtnDef.CheckedChanged += new System.EventHandler(this.rbtnDef_CheckedChanged);
            // 
            // rbtnCust
            // 
            this.rbtnCust.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbtnCust.AutoSize = true;
            this.rbtnCust.Location = new System.Drawing.Point(91, 3);
            this.rbtnCust.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.rbtnCust.Name = "rbtnCust";
            this.rbtnCust.Size = new System.Drawing.Size(55, 15);
            this.rbtnCust.TabIndex = 32;
            this.rbtnCust.Text = "Custom";
            this.rbtnCust.UseVisualStyleBackColor = true;
            this.rbtnCust.CheckedChanged += new System.EventHandler(this.rbtnCust_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 27);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(10, 11);
            this.label1.TabIndex = 38;
            this.label1.Text = "X";
            // 
            // lblDefY
            // 
            this.lblDefY.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblDefY.AutoSize = true;
            this.lblDefY.Location = new System.Drawing.Point(45, 53);
            this.lblDefY.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDefY.Name = "lblDefY";
            this.lblDefY.Size = new System.Drawing.Size(29, 11);
            this.lblDefY.TabIndex = 37;
            this.lblDefY.Text = "label4";
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 53);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(11, 11);
            this.label2.TabIndex = 39;
            this.label2.Text = "Y";
            // 
            // numCustY
            // 
            this.numCustY.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numCustY.Enabled = false;
            this.numCustY.Location = new System.Drawing.Point(91, 48);
            this.numCustY.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.numCustY.Maximum = new decimal(new int[] {
            150,
            0,
            0,
            0});
            this.numCustY.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numCustY.Name = "numCustY";
            this.numCustY.Size = new System.Drawing.Size(56, 18);
            this.numCustY.TabIndex = 30;
            this.numCustY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numCustY.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numCustY.ValueChanged += new System.EventHandler(this.numCustY_ValueChanged);
            // 
            // numCustX
            // 
            this.numCustX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numCustX.Enabled = false;
            this.numCustX.Location = new System.Drawing.Point(91, 24);
            this.numCustX.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.numCustX.Maximum = new decimal(new int[] {
            150,
            0,
            0,
            0});
            this.numCustX.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numCustX.Name = "numCustX";
            this.numCustX.Size = new System.Drawing.Size(56, 18);
            this.numCustX.TabIndex = 33;
            this.numCustX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numCustX.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numCustX.ValueChanged += new System.EventHandler(this.numCustX_ValueChanged);
            // 
            // lblDefX
            // 
            this.lblDefX.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblDefX.AutoSize = true;
            this.lblDefX.Location = new System.Drawing.Point(45, 27);
            this.lblDefX.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDefX.Name = "lblDefX";
            this.lblDefX.Size = new System.Drawing.Size(29, 11);
            this.lblDefX.TabIndex = 36;
            this.lblDefX.Text = "label3";
            // 
            // chkDblSide
            // 
            this.chkDblSide.Location = new System.Drawing.Point(202, 111);
            this.chkDblSide.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.chkDblSide.Name = "chkDblSide";
            this.chkDblSide.Size = new System.Drawing.Size(84, 23);
            this.chkDblSide.TabIndex = 5;
            this.chkDblSide.Text = "Double-sided";
            this.chkDblSide.UseVisualStyleBackColor = true;
            this.chkDblSide.CheckedChanged += new System.EventHandler(this.chkDblSide_CheckedChanged);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(296, 270);
            this.btnOk.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(62, 21);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = false;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(230, 270);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(62, 21);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // chkPreview
            // 
            this.chkPreview.AutoSize = true;
            this.chkPreview.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkPreview.Checked = true;
            this.chkPreview.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPreview.Location = new System.Drawing.Point(299, 115);
            this.chkPreview.Name = "chkPreview";
            this.chkPreview.Size = new System.Drawing.Size(59, 15);
            this.chkPreview.TabIndex = 7;
            this.chkPreview.Text = "Preview";
            this.chkPreview.UseVisualStyleBackColor = true;
            this.chkPreview.CheckedChanged += new System.EventHandler(this.chkPreview_CheckedChanged);
            // 
            // tmrRender
            // 
            this.tmrRender.Interval = 25;
            this.tmrRender.Tick += new System.EventHandler(this.renderPreview);
            // 
            // picOut
            // 
            this.picOut.Location = new System.Drawing.Point(198, 140);
            this.picOut.Name = "picOut";
            this.picOut.Size = new System.Drawing.Size(160, 100);
            this.picOut.TabIndex = 6;
            this.picOut.TabStop = false;
            // 
            // NewItemDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(5F, 11F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(363, 298);
            this.Controls.Add(this.chkPreview);
            this.Controls.Add(this.picOut);
            this.Controls.Add(this.chkDblSide);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.treeNewShape);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewItemDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New item";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NewItemDialog_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCustY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCustX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOut)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TreeView treeNewShape;
        private System.Windows.Forms.ImageList imgListNewItem;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbtnCust;
        private System.Windows.Forms.RadioButton rbtnDef;
        private System.Windows.Forms.NumericUpDown numCustY;
        private System.Windows.Forms.NumericUpDown numCustX;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblDefX;
        private System.Windows.Forms.Label lblDefY;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkDblSide;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox picOut;
        private System.Windows.Forms.CheckBox chkPreview;
        private System.Windows.Forms.Timer tmrRender;
    }
}
