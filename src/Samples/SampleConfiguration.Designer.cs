using System;
using System.Windows.Forms;

using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Interfaces;

namespace cyviRix.Prm.AddIns.Samples
{
	/// <summary>
	/// Summary description for SampleConfiguration.
	/// </summary>
	public class SampleConfiguration : PrmForm, cyviRix.Prm.Client.Interfaces.IAddInConfiguration
	{
        protected string configurationData;
        protected cyviRix.Prm.BusinessObject.ListAddIn addIn;
		private System.ComponentModel.IContainer components;
        private cyviRix.Prm.Client.UI.BaseControls.PrmLabel label;
        private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox text;
        private cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox checkInactive;
        private cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton radioYes;
        private cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton radioNo;
		private cyviRix.Prm.Client.UI.BaseControls.PrmButton buttonOK;
		private cyviRix.Prm.Client.UI.BaseControls.PrmButton buttonCancel;
		private cyviRix.Prm.Client.UI.BaseControls.PrmPanel panel;

        public SampleConfiguration()
        {
            InitializeComponent();
        }

        #region Form events
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!string.IsNullOrEmpty(this.addIn.Name))
            {
                this.Text = "Configuration for " + this.addIn.Name;
            }

            if (!string.IsNullOrEmpty(this.configurationData))
            {
                try
                {
                    DOControlUtility.LoadDataString(this.Controls, this.configurationData, true);
                }
                catch (Exception)
                {
                    this.configurationData = string.Empty;
                }
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                DOControlUtility.SaveDataString(this.Controls, ref this.configurationData);
            }
            base.OnClosing(e);
        }
        #endregion
        #region IAddInConfiguration Members

        public string ConfigurationData
        {
            get
            {
                return this.configurationData;
            }
            set
            {
                this.configurationData = value;
            }
        }

        DialogResult IAddInConfiguration.ShowDialog(IWin32Window owner)
        {
            return ShowDialog(owner);
        }
        #endregion
        #region IAddIn Members

        public void Init(cyviRix.Prm.BusinessObject.ListAddIn addIn, IWin32Window parent)
        {
            this.addIn = addIn;
        }

        #endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
			this.text = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
			this.checkInactive = new cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox();
			this.radioYes = new cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton();
			this.radioNo = new cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton();
			this.buttonOK = new cyviRix.Prm.Client.UI.BaseControls.PrmButton(this.components);
			this.buttonCancel = new cyviRix.Prm.Client.UI.BaseControls.PrmButton(this.components);
			this.panel = new cyviRix.Prm.Client.UI.BaseControls.PrmPanel(this.components);
			this.toolStripContainer.ContentPanel.SuspendLayout();
			this.toolStripContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.text)).BeginInit();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripContainer.ContentPanel
			// 
			this.toolStripContainer.ContentPanel.Controls.Add(this.panel);
			this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(284, 118);
			this.toolStripContainer.Size = new System.Drawing.Size(284, 118);
			// 
			// label
			// 
			this.label.AutoSize = true;
			this.label.Location = new System.Drawing.Point(12, 9);
			this.label.Name = "label";
			this.label.Size = new System.Drawing.Size(53, 13);
			this.label.TabIndex = 0;
			this.label.Text = "Text Field";
			this.label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// text
			// 
			this.text.ColumnName = "Text";
			this.text.ControlContextKey = "Text";
			this.text.Location = new System.Drawing.Point(71, 9);
			this.text.Name = "text";
			this.text.Size = new System.Drawing.Size(201, 20);
			this.text.TabIndex = 1;
			// 
			// checkInactive
			// 
			this.checkInactive.AutoSize = true;
			this.checkInactive.ColumnName = "Checkbox";
			this.checkInactive.ControlContextKey = "Checkbox";
			this.checkInactive.Location = new System.Drawing.Point(71, 35);
			this.checkInactive.Name = "checkInactive";
			this.checkInactive.Size = new System.Drawing.Size(70, 18);
			this.checkInactive.TabIndex = 2;
			this.checkInactive.Text = "Inactive";
			this.checkInactive.UseVisualStyleBackColor = true;
			// 
			// radioYes
			// 
			this.radioYes.AllowModifiedEvent = false;
			this.radioYes.AutoSize = true;
			this.radioYes.AutoUseParentDataObject = false;
			this.radioYes.Checked = true;
			this.radioYes.ColumnName = "Radio";
			this.radioYes.ColumnValue = "Yes";
			this.radioYes.ControlContextKey = "Radio";
			this.radioYes.Location = new System.Drawing.Point(15, 59);
			this.radioYes.Modified = true;
			this.radioYes.Name = "radioYes";
			this.radioYes.Size = new System.Drawing.Size(49, 18);
			this.radioYes.TabIndex = 3;
			this.radioYes.TabStop = true;
			this.radioYes.Text = "Yes";
			this.radioYes.UseVisualStyleBackColor = true;
			// 
			// radioNo
			// 
			this.radioNo.AllowModifiedEvent = false;
			this.radioNo.AutoSize = true;
			this.radioNo.AutoUseParentDataObject = false;
			this.radioNo.ColumnName = "Radio";
			this.radioNo.ColumnValue = "No";
			this.radioNo.ControlContextKey = "Radio";
			this.radioNo.Location = new System.Drawing.Point(71, 59);
			this.radioNo.Name = "radioNo";
			this.radioNo.Size = new System.Drawing.Size(45, 18);
			this.radioNo.TabIndex = 4;
			this.radioNo.Text = "No";
			this.radioNo.UseVisualStyleBackColor = true;
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(116, 88);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 22);
			this.buttonOK.TabIndex = 5;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(197, 88);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 22);
			this.buttonCancel.TabIndex = 6;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// panel
			// 
			this.panel.ColumnName = "Panel";
			this.panel.ControlContextKey = "Panel";
			this.panel.Controls.Add(this.buttonCancel);
			this.panel.Controls.Add(this.buttonOK);
			this.panel.Controls.Add(this.radioNo);
			this.panel.Controls.Add(this.radioYes);
			this.panel.Controls.Add(this.checkInactive);
			this.panel.Controls.Add(this.text);
			this.panel.Controls.Add(this.label);
			this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel.Location = new System.Drawing.Point(0, 0);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(284, 118);
			this.panel.TabIndex = 0;
			// 
			// SampleConfiguration
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(284, 118);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "SampleConfiguration";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.ShowStatusBar = false;
			this.Text = "Sample Configuration";
			this.toolStripContainer.ContentPanel.ResumeLayout(false);
			this.toolStripContainer.ResumeLayout(false);
			this.toolStripContainer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.text)).EndInit();
			this.panel.ResumeLayout(false);
			this.panel.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
