namespace cyviRix.Jalderia.AddIns
{
    partial class CSSNFormOCRImageDataMapping
    {
        #region Component Designer generated code

        /// <summary>
        /// Component Designer generated code
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer = new cyviRix.Jalderia.Client.UI.BaseControls.Standard.JalderiaSplitContainer();
            this.panelButtons = new cyviRix.Jalderia.Client.UI.BaseControls.JalderiaPanel(this.components);
            this.buttonRotateImage90 = new cyviRix.Jalderia.Client.UI.BaseControls.JalderiaButton(this.components);
            this.linkCropRight = new cyviRix.Jalderia.Client.UI.BaseControls.JalderiaLinkLabel(this.components);
            this.linkCropLeft = new cyviRix.Jalderia.Client.UI.BaseControls.JalderiaLinkLabel(this.components);
            this.linkCropDown = new cyviRix.Jalderia.Client.UI.BaseControls.JalderiaLinkLabel(this.components);
            this.linkCropUp = new cyviRix.Jalderia.Client.UI.BaseControls.JalderiaLinkLabel(this.components);
            this.cbCropPhoto = new cyviRix.Jalderia.Client.UI.BaseControls.JalderiaCheckBox();
            this.buttonRotateImage180 = new cyviRix.Jalderia.Client.UI.BaseControls.JalderiaButton(this.components);
            this.buttonSwapImages = new cyviRix.Jalderia.Client.UI.BaseControls.JalderiaButton(this.components);
            this.buttonRotateLeft = new cyviRix.Jalderia.Client.UI.BaseControls.JalderiaButton(this.components);
            this.buttonRotateRight = new cyviRix.Jalderia.Client.UI.BaseControls.JalderiaButton(this.components);
            this.rbBackSide = new cyviRix.Jalderia.Client.UI.BaseControls.JalderiaRadioButton();
            this.rbFrontSide = new cyviRix.Jalderia.Client.UI.BaseControls.JalderiaRadioButton();
            this.panelImage = new cyviRix.Jalderia.Client.UI.BaseControls.JalderiaPanel(this.components);
            this.ButtonCreateTemp = new cyviRix.Jalderia.Client.UI.BaseControls.JalderiaButton(this.components);
            this.buttonImageOnly = new cyviRix.Jalderia.Client.UI.BaseControls.JalderiaButton(this.components);
            this._buttonCancel = new cyviRix.Jalderia.Client.UI.BaseControls.JalderiaButton(this.components);
            this.OKButton = new cyviRix.Jalderia.Client.UI.BaseControls.JalderiaButton(this.components);
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer
            // 
            this.toolStripContainer.BottomToolStripPanelVisible = true;
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(this.splitContainer);
            this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(741, 630);
            this.toolStripContainer.LeftToolStripPanelVisible = true;
            this.toolStripContainer.RightToolStripPanelVisible = true;
            this.toolStripContainer.Size = new System.Drawing.Size(741, 678);
            this.toolStripContainer.TopToolStripPanelVisible = true;
            // 
            // splitContainer
            // 
            this.splitContainer.AnimationDelay = 20;
            this.splitContainer.AnimationStep = 20;
            this.splitContainer.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.ExpandParentForm = false;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.panelButtons);
            this.splitContainer.Panel1.Controls.Add(this.panelImage);
            this.splitContainer.Panel1MinSize = 0;
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.ButtonCreateTemp);
            this.splitContainer.Panel2.Controls.Add(this.buttonImageOnly);
            this.splitContainer.Panel2.Controls.Add(this._buttonCancel);
            this.splitContainer.Panel2.Controls.Add(this.OKButton);
            this.splitContainer.Size = new System.Drawing.Size(741, 630);
            this.splitContainer.SplitterDistance = 444;
            this.splitContainer.SplitterWidth = 8;
            this.splitContainer.TabIndex = 0;
            this.splitContainer.UseAnimations = false;
            this.splitContainer.VisualStyle = cyviRix.Jalderia.Client.UI.BaseControls.JalderiaSplitter.VisualStyles.Default;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonRotateImage90);
            this.panelButtons.Controls.Add(this.linkCropRight);
            this.panelButtons.Controls.Add(this.linkCropLeft);
            this.panelButtons.Controls.Add(this.linkCropDown);
            this.panelButtons.Controls.Add(this.linkCropUp);
            this.panelButtons.Controls.Add(this.cbCropPhoto);
            this.panelButtons.Controls.Add(this.buttonRotateImage180);
            this.panelButtons.Controls.Add(this.buttonSwapImages);
            this.panelButtons.Controls.Add(this.buttonRotateLeft);
            this.panelButtons.Controls.Add(this.buttonRotateRight);
            this.panelButtons.Controls.Add(this.rbBackSide);
            this.panelButtons.Controls.Add(this.rbFrontSide);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(0, 403);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(741, 41);
            this.panelButtons.TabIndex = 1;
            // 
            // buttonRotateImage90
            // 
            this.buttonRotateImage90.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonRotateImage90.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonRotateImage90.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonRotateImage90.Image = null;
            this.buttonRotateImage90.Location = new System.Drawing.Point(505, 6);
            this.buttonRotateImage90.Name = "buttonRotateImage90";
            this.buttonRotateImage90.Size = new System.Drawing.Size(78, 27);
            this.buttonRotateImage90.TabIndex = 7;
            this.buttonRotateImage90.Text = "Selected 90";
            this.buttonRotateImage90.ToolTipText = "Rotate selected image 90 degrees";
            this.buttonRotateImage90.UseVisualStyleBackColor = true;
            // 
            // linkCropRight
            // 
            this.linkCropRight.AutoSize = true;
            this.linkCropRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkCropRight.Location = new System.Drawing.Point(723, 12);
            this.linkCropRight.Name = "linkCropRight";
            this.linkCropRight.Size = new System.Drawing.Size(14, 13);
            this.linkCropRight.TabIndex = 12;
            this.linkCropRight.TabStop = true;
            this.linkCropRight.Text = ">";
            this.linkCropRight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkCropRight.ToolTipText = "Adjust photo preview right";
            this.linkCropRight.Visible = false;
            // 
            // linkCropLeft
            // 
            this.linkCropLeft.AutoSize = true;
            this.linkCropLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkCropLeft.Location = new System.Drawing.Point(702, 12);
            this.linkCropLeft.Name = "linkCropLeft";
            this.linkCropLeft.Size = new System.Drawing.Size(14, 13);
            this.linkCropLeft.TabIndex = 11;
            this.linkCropLeft.TabStop = true;
            this.linkCropLeft.Text = "<";
            this.linkCropLeft.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkCropLeft.ToolTipText = "Adjust photo preview left";
            this.linkCropLeft.Visible = false;
            // 
            // linkCropDown
            // 
            this.linkCropDown.AutoSize = true;
            this.linkCropDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkCropDown.Location = new System.Drawing.Point(712, 22);
            this.linkCropDown.Name = "linkCropDown";
            this.linkCropDown.Size = new System.Drawing.Size(14, 13);
            this.linkCropDown.TabIndex = 10;
            this.linkCropDown.TabStop = true;
            this.linkCropDown.Text = "˅";
            this.linkCropDown.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkCropDown.ToolTipText = "Adjust photo preview down";
            this.linkCropDown.Visible = false;
            // 
            // linkCropUp
            // 
            this.linkCropUp.AutoSize = true;
            this.linkCropUp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkCropUp.Location = new System.Drawing.Point(712, 1);
            this.linkCropUp.Name = "linkCropUp";
            this.linkCropUp.Size = new System.Drawing.Size(14, 13);
            this.linkCropUp.TabIndex = 9;
            this.linkCropUp.TabStop = true;
            this.linkCropUp.Text = "˄";
            this.linkCropUp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkCropUp.ToolTipText = "Adjust photo preview up";
            this.linkCropUp.Visible = false;
            // 
            // cbCropPhoto
            // 
            this.cbCropPhoto.Actions = null;
            this.cbCropPhoto.AutoSize = true;
            this.cbCropPhoto.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.cbCropPhoto.Location = new System.Drawing.Point(626, 11);
            this.cbCropPhoto.Name = "cbCropPhoto";
            this.cbCropPhoto.Size = new System.Drawing.Size(79, 17);
            this.cbCropPhoto.TabIndex = 8;
            this.cbCropPhoto.Text = "Crop Photo";
            this.cbCropPhoto.ToolTipText = "Check to crop photo";
            this.cbCropPhoto.UseVisualStyleBackColor = true;
            // 
            // buttonRotateImage180
            // 
            this.buttonRotateImage180.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonRotateImage180.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonRotateImage180.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonRotateImage180.Image = null;
            this.buttonRotateImage180.Location = new System.Drawing.Point(423, 6);
            this.buttonRotateImage180.Name = "buttonRotateImage180";
            this.buttonRotateImage180.Size = new System.Drawing.Size(78, 27);
            this.buttonRotateImage180.TabIndex = 7;
            this.buttonRotateImage180.Text = "Selected 180";
            this.buttonRotateImage180.ToolTipText = "Rotate selected image 180 degrees";
            this.buttonRotateImage180.UseVisualStyleBackColor = true;
            this.buttonRotateImage180.Visible = false;
            // 
            // buttonSwapImages
            // 
            this.buttonSwapImages.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonSwapImages.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonSwapImages.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSwapImages.Image = null;
            this.buttonSwapImages.Location = new System.Drawing.Point(335, 6);
            this.buttonSwapImages.Name = "buttonSwapImages";
            this.buttonSwapImages.Size = new System.Drawing.Size(82, 27);
            this.buttonSwapImages.TabIndex = 6;
            this.buttonSwapImages.Text = "Swap Images";
            this.buttonSwapImages.ToolTipText = "Swap images between front and back sides.";
            this.buttonSwapImages.UseVisualStyleBackColor = true;
            // 
            // buttonRotateLeft
            // 
            this.buttonRotateLeft.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonRotateLeft.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonRotateLeft.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonRotateLeft.Image = null;
            this.buttonRotateLeft.Location = new System.Drawing.Point(189, 6);
            this.buttonRotateLeft.Name = "buttonRotateLeft";
            this.buttonRotateLeft.Size = new System.Drawing.Size(67, 27);
            this.buttonRotateLeft.TabIndex = 5;
            this.buttonRotateLeft.Text = "Rotate Left";
            this.buttonRotateLeft.ToolTipText = "Rotate images left 90 degrees";
            this.buttonRotateLeft.UseVisualStyleBackColor = true;
            // 
            // buttonRotateRight
            // 
            this.buttonRotateRight.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonRotateRight.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonRotateRight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonRotateRight.Image = null;
            this.buttonRotateRight.Location = new System.Drawing.Point(262, 6);
            this.buttonRotateRight.Name = "buttonRotateRight";
            this.buttonRotateRight.Size = new System.Drawing.Size(67, 27);
            this.buttonRotateRight.TabIndex = 4;
            this.buttonRotateRight.Text = "Rotate Right";
            this.buttonRotateRight.ToolTipText = "Rotate images right 90 degrees";
            this.buttonRotateRight.UseVisualStyleBackColor = true;
            // 
            // rbBackSide
            // 
            this.rbBackSide.Actions = null;
            this.rbBackSide.AllowDrop = true;
            this.rbBackSide.AutoSize = true;
            this.rbBackSide.AutoUseParentDataObject = false;
            this.rbBackSide.ColumnName = null;
            this.rbBackSide.ColumnValue = null;
            this.rbBackSide.ControlContextKey = null;
            this.rbBackSide.Location = new System.Drawing.Point(103, 11);
            this.rbBackSide.Name = "rbBackSide";
            this.rbBackSide.Size = new System.Drawing.Size(80, 18);
            this.rbBackSide.TabIndex = 3;
            this.rbBackSide.Text = "Back Side";
            this.rbBackSide.UseVisualStyleBackColor = true;
            this.rbBackSide.CheckedChanged += new System.EventHandler(this.radioSide_CheckChanged);
            // 
            // rbFrontSide
            // 
            this.rbFrontSide.Actions = null;
            this.rbFrontSide.AllowDrop = true;
            this.rbFrontSide.AutoSize = true;
            this.rbFrontSide.AutoUseParentDataObject = false;
            this.rbFrontSide.Checked = true;
            this.rbFrontSide.ColumnName = null;
            this.rbFrontSide.ColumnValue = null;
            this.rbFrontSide.ControlContextKey = null;
            this.rbFrontSide.Location = new System.Drawing.Point(18, 11);
            this.rbFrontSide.Name = "rbFrontSide";
            this.rbFrontSide.Size = new System.Drawing.Size(79, 18);
            this.rbFrontSide.TabIndex = 2;
            this.rbFrontSide.TabStop = true;
            this.rbFrontSide.Text = "Front Side";
            this.rbFrontSide.UseVisualStyleBackColor = true;
            this.rbFrontSide.CheckedChanged += new System.EventHandler(this.radioSide_CheckChanged);
            // 
            // panelImage
            // 
            this.panelImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelImage.Location = new System.Drawing.Point(0, 0);
            this.panelImage.Name = "panelImage";
            this.panelImage.Size = new System.Drawing.Size(741, 444);
            this.panelImage.TabIndex = 0;
            // 
            // ButtonCreateTemp
            // 
            this.ButtonCreateTemp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonCreateTemp.AutoSize = true;
            this.ButtonCreateTemp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonCreateTemp.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.ButtonCreateTemp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ButtonCreateTemp.Image = null;
            this.ButtonCreateTemp.Location = new System.Drawing.Point(610, 118);
            this.ButtonCreateTemp.Name = "ButtonCreateTemp";
            this.ButtonCreateTemp.Size = new System.Drawing.Size(127, 27);
            this.ButtonCreateTemp.TabIndex = 11;
            this.ButtonCreateTemp.Text = "Create &Template";
            // 
            // buttonImageOnly
            // 
            this.buttonImageOnly.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonImageOnly.AutoSize = true;
            this.buttonImageOnly.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonImageOnly.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonImageOnly.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonImageOnly.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonImageOnly.Image = null;
            this.buttonImageOnly.Location = new System.Drawing.Point(505, 149);
            this.buttonImageOnly.Name = "buttonImageOnly";
            this.buttonImageOnly.Size = new System.Drawing.Size(93, 27);
            this.buttonImageOnly.TabIndex = 10;
            this.buttonImageOnly.Text = "Image Only";
            this.buttonImageOnly.UseVisualStyleBackColor = true;
            this.buttonImageOnly.Click += new System.EventHandler(this.buttonImageOnly_Click);
            // 
            // _buttonCancel
            // 
            this._buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonCancel.AutoSize = true;
            this._buttonCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this._buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._buttonCancel.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this._buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._buttonCancel.Image = null;
            this._buttonCancel.Location = new System.Drawing.Point(673, 149);
            this._buttonCancel.Name = "_buttonCancel";
            this._buttonCancel.Size = new System.Drawing.Size(65, 27);
            this._buttonCancel.TabIndex = 9;
            this._buttonCancel.Text = "&Cancel";
            // 
            // OKButton
            // 
            this.OKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OKButton.AutoSize = true;
            this.OKButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.OKButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OKButton.Image = null;
            this.OKButton.IsDefault = true;
            this.OKButton.Location = new System.Drawing.Point(604, 149);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(64, 27);
            this.OKButton.TabIndex = 8;
            this.OKButton.Text = "&OK";
            // 
            // CSSNFormOCRImageDataMapping
            // 
            this.AcceptButton = this.OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this._buttonCancel;
            this.ClientSize = new System.Drawing.Size(741, 678);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(676, 712);
            this.Name = "CSSNFormOCRImageDataMapping";
            this.ShowInTaskbar = false;
            this.Text = "OCR Mapping";
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.ResumeLayout(false);

        }


        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private cyviRix.Jalderia.Client.UI.BaseControls.Standard.JalderiaSplitContainer splitContainer;
        private cyviRix.Jalderia.Client.UI.BaseControls.JalderiaPanel panelButtons;
        private cyviRix.Jalderia.Client.UI.BaseControls.JalderiaPanel panelImage;
        private cyviRix.Jalderia.Client.UI.BaseControls.JalderiaButton _buttonCancel;
        private cyviRix.Jalderia.Client.UI.BaseControls.JalderiaButton buttonImageOnly;
        private cyviRix.Jalderia.Client.UI.BaseControls.JalderiaButton ButtonCreateTemp;
        public cyviRix.Jalderia.Client.UI.BaseControls.JalderiaButton OKButton;
        private cyviRix.Jalderia.Client.UI.BaseControls.JalderiaButton buttonRotateRight;
        private cyviRix.Jalderia.Client.UI.BaseControls.JalderiaButton buttonRotateLeft;
        public cyviRix.Jalderia.Client.UI.BaseControls.JalderiaRadioButton rbBackSide;
        public cyviRix.Jalderia.Client.UI.BaseControls.JalderiaRadioButton rbFrontSide;
        private cyviRix.Jalderia.Client.UI.BaseControls.JalderiaButton buttonSwapImages;
        private cyviRix.Jalderia.Client.UI.BaseControls.JalderiaButton buttonRotateImage180;
        private cyviRix.Jalderia.Client.UI.BaseControls.JalderiaButton buttonRotateImage90;
        private cyviRix.Jalderia.Client.UI.BaseControls.JalderiaCheckBox cbCropPhoto;
        private cyviRix.Jalderia.Client.UI.BaseControls.JalderiaLinkLabel linkCropRight;
        private cyviRix.Jalderia.Client.UI.BaseControls.JalderiaLinkLabel linkCropLeft;
        private cyviRix.Jalderia.Client.UI.BaseControls.JalderiaLinkLabel linkCropDown;
        private cyviRix.Jalderia.Client.UI.BaseControls.JalderiaLinkLabel linkCropUp;
    }
}
