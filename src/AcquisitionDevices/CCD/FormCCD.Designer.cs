namespace cyviRix.Prm.AddIns.AcquisitionDevices.CCD
{
    partial class FormCCD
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
            this.prmPanel1 = new cyviRix.Prm.Client.UI.BaseControls.PrmPanel(this.components);
            this.buttonCancel = new cyviRix.Prm.Client.UI.BaseControls.PrmButton(this.components);
            this.buttonOK = new cyviRix.Prm.Client.UI.BaseControls.PrmButton(this.components);
            this.radioGenerate = new cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton();
            this.radioConsume = new cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton();
            this.txtPurpose = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.lblPurpose = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.prmPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPurpose)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripContainer
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(this.lblPurpose);
            this.toolStripContainer.ContentPanel.Controls.Add(this.txtPurpose);
            this.toolStripContainer.ContentPanel.Controls.Add(this.radioConsume);
            this.toolStripContainer.ContentPanel.Controls.Add(this.radioGenerate);
            this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(424, 187);
            this.toolStripContainer.Size = new System.Drawing.Size(424, 187);
            // 
            // prmPanel1
            // 
            this.prmPanel1.Controls.Add(this.buttonCancel);
            this.prmPanel1.Controls.Add(this.buttonOK);
            this.prmPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.prmPanel1.Location = new System.Drawing.Point(0, 159);
            this.prmPanel1.Name = "prmPanel1";
            this.prmPanel1.Size = new System.Drawing.Size(424, 28);
            this.prmPanel1.TabIndex = 19;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(346, 3);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 22);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(265, 3);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 22);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // radioGenerate
            // 
            this.radioGenerate.AutoSize = true;
            this.radioGenerate.AutoUseParentDataObject = false;
            this.radioGenerate.Location = new System.Drawing.Point(15, 19);
            this.radioGenerate.Name = "radioGenerate";
            this.radioGenerate.Size = new System.Drawing.Size(383, 18);
            this.radioGenerate.TabIndex = 0;
            this.radioGenerate.TabStop = true;
            this.radioGenerate.Text = "Generate a Continuity of Care Document based on the patient\'s information";
            this.radioGenerate.UseVisualStyleBackColor = true;
            this.radioGenerate.CheckedChanged += new System.EventHandler(this.radioGenerate_CheckedChanged);
            // 
            // radioConsume
            // 
            this.radioConsume.AutoSize = true;
            this.radioConsume.AutoUseParentDataObject = false;
            this.radioConsume.Location = new System.Drawing.Point(15, 43);
            this.radioConsume.Name = "radioConsume";
            this.radioConsume.Size = new System.Drawing.Size(410, 18);
            this.radioConsume.TabIndex = 1;
            this.radioConsume.TabStop = true;
            this.radioConsume.Text = "Display an external Continuity of Care Document/Record intended for the patient";
            this.radioConsume.UseVisualStyleBackColor = true;
            this.radioConsume.CheckedChanged += new System.EventHandler(this.radioConsume_CheckedChanged);
            // 
            // txtPurpose
            // 
            this.txtPurpose.Location = new System.Drawing.Point(12, 89);
            this.txtPurpose.Multiline = true;
            this.txtPurpose.Name = "txtPurpose";
            this.txtPurpose.Size = new System.Drawing.Size(400, 62);
            this.txtPurpose.TabIndex = 2;
            // 
            // lblPurpose
            // 
            this.lblPurpose.AutoSize = true;
            this.lblPurpose.Location = new System.Drawing.Point(12, 72);
            this.lblPurpose.Name = "lblPurpose";
            this.lblPurpose.Size = new System.Drawing.Size(49, 13);
            this.lblPurpose.TabIndex = 3;
            this.lblPurpose.Text = "Purpose:";
            this.lblPurpose.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FormCCD
            // 
            this.AutoFireLoadSave = false;
            this.AutoSaveToDatabase = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(424, 187);
            this.Controls.Add(this.prmPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCCD";
            this.Text = "Continuity of Care Document";
            this.Controls.SetChildIndex(this.toolStripContainer, 0);
            this.Controls.SetChildIndex(this.prmPanel1, 0);
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.ContentPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.prmPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtPurpose)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private cyviRix.Prm.Client.UI.BaseControls.PrmPanel prmPanel1;
        private cyviRix.Prm.Client.UI.BaseControls.PrmButton buttonCancel;
        private cyviRix.Prm.Client.UI.BaseControls.PrmButton buttonOK;
        private cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton radioConsume;
        public cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton radioGenerate;
        public cyviRix.Prm.Client.UI.BaseControls.PrmTextBox txtPurpose;
        private cyviRix.Prm.Client.UI.BaseControls.PrmLabel lblPurpose;
    }
}
