namespace cyviRix.Prm.AddIns.Configuration
{
	partial class ControlBeaconPDSConfiguration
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
            this.prmCheckBoxTestFlag = new cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox();
            this.SuspendLayout();
            // 
            // prmCheckBoxTestFlag
            // 
            this.prmCheckBoxTestFlag.AutoSize = true;
            this.prmCheckBoxTestFlag.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.prmCheckBoxTestFlag.Location = new System.Drawing.Point(18, 13);
            this.prmCheckBoxTestFlag.Name = "prmCheckBoxTestFlag";
            this.prmCheckBoxTestFlag.Size = new System.Drawing.Size(109, 17);
            this.prmCheckBoxTestFlag.TabIndex = 0;
            this.prmCheckBoxTestFlag.Text = "Test Environment";
            this.prmCheckBoxTestFlag.UseVisualStyleBackColor = true;
            // 
            // ControlBeaconPDSConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.prmCheckBoxTestFlag);
            this.Name = "ControlBeaconPDSConfiguration";
            this.Size = new System.Drawing.Size(292, 68);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion Component Designer generated code

        private Client.UI.BaseControls.PrmCheckBox prmCheckBoxTestFlag;


    }
}
