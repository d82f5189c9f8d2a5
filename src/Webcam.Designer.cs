namespace cyviRix.Prm.AddIns
{
	partial class Webcam
	{
		private System.ComponentModel.IContainer components;
		private cyviRix.Prm.Client.UI.BaseControls.FindTextControl findWebcam;
		private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelWebcam;
		private cyviRix.Prm.Client.UI.BaseControls.PrmPanel panelPreview;
		private cyviRix.Prm.Client.UI.BaseControls.PrmPictureBox pictureCapture;
		private cyviRix.Prm.Client.UI.BaseControls.Standard.PrmSplitContainer prmSplitContainer;
		private cyviRix.Prm.Client.UI.BaseControls.PrmPanel panelSelector;
		private cyviRix.Prm.Client.UI.BaseControls.PrmButton buttonSnapshot;

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.findWebcam = new cyviRix.Prm.Client.UI.BaseControls.FindTextControl();
			this.labelWebcam = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
			this.panelPreview = new cyviRix.Prm.Client.UI.BaseControls.PrmPanel(this.components);
			this.pictureCapture = new cyviRix.Prm.Client.UI.BaseControls.PrmPictureBox();
			this.prmSplitContainer = new cyviRix.Prm.Client.UI.BaseControls.Standard.PrmSplitContainer();
			this.buttonSnapshot = new cyviRix.Prm.Client.UI.BaseControls.PrmButton(this.components);
			this.panelSelector = new cyviRix.Prm.Client.UI.BaseControls.PrmPanel(this.components);
			((System.ComponentModel.ISupportInitialize)(this.findWebcam)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureCapture)).BeginInit();
			this.prmSplitContainer.Panel1.SuspendLayout();
			this.prmSplitContainer.Panel2.SuspendLayout();
			this.prmSplitContainer.SuspendLayout();
			this.panelSelector.SuspendLayout();
			this.SuspendLayout();
			// 
			// findWebcam
			// 
			this.findWebcam.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.findWebcam.BackColor = System.Drawing.SystemColors.Control;
			this.findWebcam.ColumnName = null;
			this.findWebcam.FindTableName = "Webcam";
			this.findWebcam.Label = this.labelWebcam;
			this.findWebcam.Location = new System.Drawing.Point(90, 3);
			this.findWebcam.Name = "findWebcam";
			this.findWebcam.Size = new System.Drawing.Size(527, 20);
			this.findWebcam.TabIndex = 0;
			this.findWebcam.SelectionChanged += new System.EventHandler(this.findWebcam_SelectionChanged);
			// 
			// labelWebcam
			// 
			this.labelWebcam.AutoSize = true;
			this.labelWebcam.Location = new System.Drawing.Point(1, 9);
			this.labelWebcam.Name = "labelWebcam";
			this.labelWebcam.Size = new System.Drawing.Size(83, 13);
			this.labelWebcam.TabIndex = 1;
			this.labelWebcam.Text = "Select Webcam";
			this.labelWebcam.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panelPreview
			// 
			this.panelPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelPreview.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelPreview.Location = new System.Drawing.Point(0, 0);
			this.panelPreview.Name = "panelPreview";
			this.panelPreview.Size = new System.Drawing.Size(407, 300);
			this.panelPreview.TabIndex = 2;
			this.panelPreview.Resize += new System.EventHandler(this.panelPreview_Resize);
			// 
			// pictureCapture
			// 
			this.pictureCapture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureCapture.Dock = System.Windows.Forms.DockStyle.Top;
			this.pictureCapture.Location = new System.Drawing.Point(0, 0);
			this.pictureCapture.Name = "pictureCapture";
			this.pictureCapture.Size = new System.Drawing.Size(205, 150);
			this.pictureCapture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureCapture.TabIndex = 3;
			this.pictureCapture.TabStop = false;
			this.pictureCapture.Resize += new System.EventHandler(this.pictureCapture_Resize);
			// 
			// prmSplitContainer
			// 
			this.prmSplitContainer.AnimationDelay = 20;
			this.prmSplitContainer.AnimationStep = 20;
			this.prmSplitContainer.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
			this.prmSplitContainer.Cursor = System.Windows.Forms.Cursors.Default;
			this.prmSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.prmSplitContainer.ExpandParentForm = false;
			this.prmSplitContainer.Location = new System.Drawing.Point(0, 26);
			this.prmSplitContainer.Name = "prmSplitContainer";
			// 
			// prmSplitContainer.Panel1
			// 
			this.prmSplitContainer.Panel1.Controls.Add(this.panelPreview);
			this.prmSplitContainer.Panel1MinSize = 0;
			// 
			// prmSplitContainer.Panel2
			// 
			this.prmSplitContainer.Panel2.Controls.Add(this.buttonSnapshot);
			this.prmSplitContainer.Panel2.Controls.Add(this.pictureCapture);
			this.prmSplitContainer.Size = new System.Drawing.Size(620, 311);
			this.prmSplitContainer.SplitterDistance = 407;
			this.prmSplitContainer.SplitterWidth = 8;
			this.prmSplitContainer.TabIndex = 4;
			this.prmSplitContainer.UseAnimations = false;
			this.prmSplitContainer.VisualStyle = cyviRix.Prm.Client.UI.BaseControls.PrmSplitter.VisualStyles.Mozilla;
			// 
			// buttonSnapshot
			// 
			this.buttonSnapshot.Enabled = false;
			this.buttonSnapshot.Location = new System.Drawing.Point(3, 156);
			this.buttonSnapshot.Name = "buttonSnapshot";
			this.buttonSnapshot.Size = new System.Drawing.Size(108, 22);
			this.buttonSnapshot.TabIndex = 4;
			this.buttonSnapshot.Text = "Take Snapshot";
			this.buttonSnapshot.UseVisualStyleBackColor = true;
			this.buttonSnapshot.Click += new System.EventHandler(this.buttonSnapshot_Click);
			// 
			// panelSelector
			// 
			this.panelSelector.Controls.Add(this.findWebcam);
			this.panelSelector.Controls.Add(this.labelWebcam);
			this.panelSelector.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelSelector.Location = new System.Drawing.Point(0, 0);
			this.panelSelector.Name = "panelSelector";
			this.panelSelector.Size = new System.Drawing.Size(620, 26);
			this.panelSelector.TabIndex = 5;
			// 
			// Webcam
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.prmSplitContainer);
			this.Controls.Add(this.panelSelector);
			this.Name = "Webcam";
			this.Size = new System.Drawing.Size(620, 337);
			((System.ComponentModel.ISupportInitialize)(this.findWebcam)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureCapture)).EndInit();
			this.prmSplitContainer.Panel1.ResumeLayout(false);
			this.prmSplitContainer.Panel2.ResumeLayout(false);
			this.prmSplitContainer.ResumeLayout(false);
			this.panelSelector.ResumeLayout(false);
			this.panelSelector.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
