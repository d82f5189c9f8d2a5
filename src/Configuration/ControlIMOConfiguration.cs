/*
 * Shows a small settings panel (result limit, alias depth and two checkboxes) and keeps its values
 * in one configuration string. The host sets ConfigurationData, and ShowDialog shows this control
 * inside a FormEdit. LoadData fills the child controls from the string. Once the dialog is
 * confirmed, the controls' values are written back into the string, while Cancel leaves it
 * unchanged.
 */
using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.BusinessObject;

namespace cyviRix.Prm.AddIns.Configuration
{
    public class ControlIMOConfiguration : PrmDOUserControl, IAddInConfiguration 
    {
        #region IAddInConfiguration Members

        protected IWin32Window parent;
        /// <summary>
        /// Holds the serialized settings, read by LoadData and overwritten by ShowDialog after a
        /// confirmed dialog.
        /// </summary>
        protected string data;

        private System.ComponentModel.IContainer components;
        private PrmLabel labelMax;
        private PrmLabel labelAliasDepth;
        private PrmNumericUpDown numMax;
        private PrmNumericUpDown numAliasDepth;
        private PrmCheckBox checkUseIMODescription;
        private PrmCheckBox checkIncludeNonImportedCodes;

        public ControlIMOConfiguration()
        {
            InitializeComponent();
        }

        override public void LoadData()
        {
            try
            {
                // Load errors are shown to the user instead of propagating, so base.LoadData still
                // runs afterwards.
                DOControlUtility.LoadDataString(this.Controls, data, true);
            }
            catch (Exception ex)
            {
                ExceptionUI.DisplayException(ex);
            }
            base.LoadData();
        }

        public string ConfigurationData
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
            }
        }

        public DialogResult ShowDialog(IWin32Window owner)
        {            
            using (FormEdit form = new FormEdit("IMO Configuration", Guid.Empty, this))
            {
                // Any dialog result other than Cancel counts as acceptance and falls through to
                // the save below.
                if (form.ShowDialog(owner) == DialogResult.Cancel)
                    return DialogResult.Cancel;

                // Passed by ref so the helper can replace the stored string with the controls'
                // current values.
                DOControlUtility.SaveDataString(this.Controls, ref data);

                return DialogResult.OK;
            }
        }

        public void Init(ListAddIn addIn, IWin32Window parent)
        {
            // The addIn argument is not kept; only the parent window is stored.
            this.parent = parent;
        }

        #endregion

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        	this.labelMax = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
        	this.labelAliasDepth = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
        	this.numMax = new cyviRix.Prm.Client.UI.BaseControls.PrmNumericUpDown();
        	this.numAliasDepth = new cyviRix.Prm.Client.UI.BaseControls.PrmNumericUpDown();
        	this.checkUseIMODescription = new cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox();
        	this.checkIncludeNonImportedCodes = new cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox();
        	((System.ComponentModel.ISupportInitialize)(this.numMax)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.numAliasDepth)).BeginInit();
        	this.SuspendLayout();
        	// 
        	// labelMax
        	// 
        	this.labelMax.AutoSize = true;
        	this.labelMax.Location = new System.Drawing.Point(3, 10);
        	this.labelMax.Name = "labelMax";
        	this.labelMax.Size = new System.Drawing.Size(141, 13);
        	this.labelMax.TabIndex = 3;
        	this.labelMax.Text = "Maximum Number of Results";
        	this.labelMax.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        	// 
        	// labelAliasDepth
        	// 
        	this.labelAliasDepth.AutoSize = true;
        	this.labelAliasDepth.Location = new System.Drawing.Point(3, 36);
        	this.labelAliasDepth.Name = "labelAliasDepth";
        	this.labelAliasDepth.Size = new System.Drawing.Size(61, 13);
        	this.labelAliasDepth.TabIndex = 4;
        	this.labelAliasDepth.Text = "Alias Depth";
        	this.labelAliasDepth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        	// 
        	// numMax
        	// 
        	this.numMax.Location = new System.Drawing.Point(150, 8);
        	this.numMax.Name = "numMax";
        	this.numMax.Size = new System.Drawing.Size(74, 20);
        	this.numMax.TabIndex = 6;
        	this.numMax.Value = new decimal(new int[] {
        	        	        	20,
        	        	        	0,
        	        	        	0,
        	        	        	0});
        	// 
        	// numAliasDepth
        	// 
        	this.numAliasDepth.Location = new System.Drawing.Point(150, 34);
        	this.numAliasDepth.Maximum = new decimal(new int[] {
        	        	        	10,
        	        	        	0,
        	        	        	0,
        	        	        	0});
        	this.numAliasDepth.Name = "numAliasDepth";
        	this.numAliasDepth.Size = new System.Drawing.Size(74, 20);
        	this.numAliasDepth.TabIndex = 7;
        	this.numAliasDepth.Value = new decimal(new int[] {
        	        	        	5,
        	        	        	0,
        	        	        	0,
        	        	        	0});
        	// 
        	// checkUseIMODescription
        	// 
        	this.checkUseIMODescription.AutoSize = true;
        	this.checkUseIMODescription.Location = new System.Drawing.Point(6, 60);
        	this.checkUseIMODescription.Name = "checkUseIMODescription";
        	this.checkUseIMODescription.Size = new System.Drawing.Size(130, 18);
        	this.checkUseIMODescription.TabIndex = 8;
        	this.checkUseIMODescription.Text = "Use IMO Description";
        	this.checkUseIMODescription.UseVisualStyleBackColor = true;
        	// 
        	// checkIncludeNonImportedCodes
        	// 
        	this.checkIncludeNonImportedCodes.AutoSize = true;
        	this.checkIncludeNonImportedCodes.Location = new System.Drawing.Point(6, 84);
        	this.checkIncludeNonImportedCodes.Name = "checkIncludeNonImportedCodes";
        	this.checkIncludeNonImportedCodes.Size = new System.Drawing.Size(160, 18);
        	this.checkIncludeNonImportedCodes.TabIndex = 9;
        	this.checkIncludeNonImportedCodes.Text = "Include codes not imported";
        	this.checkIncludeNonImportedCodes.UseVisualStyleBackColor = true;
        	// 
        	// ControlIMOConfiguration
        	// 
        	this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        	this.Controls.Add(this.checkIncludeNonImportedCodes);
        	this.Controls.Add(this.checkUseIMODescription);
        	this.Controls.Add(this.numAliasDepth);
        	this.Controls.Add(this.numMax);
        	this.Controls.Add(this.labelAliasDepth);
        	this.Controls.Add(this.labelMax);
        	this.Name = "ControlIMOConfiguration";
        	this.Size = new System.Drawing.Size(265, 111);
        	((System.ComponentModel.ISupportInitialize)(this.numMax)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.numAliasDepth)).EndInit();
        	this.ResumeLayout(false);
        	this.PerformLayout();
        }

        #endregion
    }
}
