namespace cyviRix.Prm.AddIns.Configuration
{
	partial class ControlVitalBPPediatricsConfiguration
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

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.prmRadioButtonExclude = new cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton();
            this.prmRadioButtonInclude = new cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton();
            this._findTextInsurancePayerPlan = new cyviRix.Prm.Client.UI.BaseControls.FindTextControl();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._findTextInsurancePayerPlan)).BeginInit();
            this.SuspendLayout();
            // 
            // prmRadioButtonExclude
            // 
            this.prmRadioButtonExclude.AutoSize = true;
            this.prmRadioButtonExclude.AutoUseParentDataObject = false;
            this.prmRadioButtonExclude.Location = new System.Drawing.Point(249, 3);
            this.prmRadioButtonExclude.Name = "prmRadioButtonExclude";
            this.prmRadioButtonExclude.Size = new System.Drawing.Size(69, 18);
            this.prmRadioButtonExclude.TabIndex = 4;
            this.prmRadioButtonExclude.TabStop = true;
            this.prmRadioButtonExclude.Text = "Exclude";
            this.prmRadioButtonExclude.UseVisualStyleBackColor = true;
            // 
            // prmRadioButtonInclude
            // 
            this.prmRadioButtonInclude.AutoSize = true;
            this.prmRadioButtonInclude.AutoUseParentDataObject = false;
            this.prmRadioButtonInclude.Location = new System.Drawing.Point(177, 3);
            this.prmRadioButtonInclude.Name = "prmRadioButtonInclude";
            this.prmRadioButtonInclude.Size = new System.Drawing.Size(66, 18);
            this.prmRadioButtonInclude.TabIndex = 3;
            this.prmRadioButtonInclude.TabStop = true;
            this.prmRadioButtonInclude.Text = "Include";
            this.prmRadioButtonInclude.UseVisualStyleBackColor = true;
            // 
            // _findTextInsurancePayerPlan
            // 
            this._findTextInsurancePayerPlan.BackColor = System.Drawing.SystemColors.Control;
            this._findTextInsurancePayerPlan.ColumnName = "PersonInsurancePlan.InsurancePlanUid";
            this._findTextInsurancePayerPlan.ControlContextKey = "PersonInsurancePlan.InsurancePlanUid";
            this._findTextInsurancePayerPlan.FindTableName = "ViewPayerPlan";
            this._findTextInsurancePayerPlan.Location = new System.Drawing.Point(2, 27);
            this._findTextInsurancePayerPlan.MultiSelect = true;
            this._findTextInsurancePayerPlan.Name = "_findTextInsurancePayerPlan";
            this._findTextInsurancePayerPlan.NameColumnName = "PersonInsurancePlan.InsurancePlan.PayerPlanName";
            this._findTextInsurancePayerPlan.Required = true;
            this._findTextInsurancePayerPlan.SaveWhenModified = true;
            this._findTextInsurancePayerPlan.Size = new System.Drawing.Size(316, 22);
            this._findTextInsurancePayerPlan.TabIndex = 5;
            this._findTextInsurancePayerPlan.ToolTipText = "";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(2, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(141, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Insurance Payer/Plan Name";
            // 
            // ControlVitalBPConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.prmRadioButtonExclude);
            this.Controls.Add(this.prmRadioButtonInclude);
            this.Controls.Add(this._findTextInsurancePayerPlan);
            this.Controls.Add(this.label1);
            this.Name = "ControlVitalBPConfiguration";
            this.Size = new System.Drawing.Size(334, 71);
            ((System.ComponentModel.ISupportInitialize)(this._findTextInsurancePayerPlan)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion Component Designer generated code

        private Client.UI.BaseControls.PrmRadioButton prmRadioButtonExclude;
        private Client.UI.BaseControls.PrmRadioButton prmRadioButtonInclude;
        private Client.UI.BaseControls.FindTextControl _findTextInsurancePayerPlan;
        private System.Windows.Forms.Label label1;
    }
}
