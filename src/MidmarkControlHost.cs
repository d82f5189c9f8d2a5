/*
 * Windows Forms designer form that creates six ActiveX device controls and a 96x96 thumbnail image
 * list. It restores each control's saved OCX state and the image stream from the form's resource
 * file. It has no logic beyond construction and disposal.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cyviRix.Prm.AddIns
{
	public class MidmarkControlHost : System.Windows.Forms.Form
	{
		private AxECGACTIVEXLib.AxECGActiveX axECGActiveX1;
		private AxSPIROACTIVEXLib.AxSpiroActiveX axSpiroActiveX1;
		private AxERCACTIVEXLib.AxERCActiveX axERCActiveX1;
		private System.Windows.Forms.ImageList thumbnailImages;
        private AxHOLTERANALYSTXLib.AxHolterAnalystX axHolterAnalystX1;
        private AxHOLTERREVIEWXLib.AxHolterReviewX axHolterReviewX1;
        private AxSPIROTRENDXLib.AxSpiroTrendX axSpiroTrendX1;
		private IContainer components;

		public MidmarkControlHost()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components holds the thumbnail image list. The ActiveX controls added to Controls
			// are released by base.Dispose along with the form.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MidmarkControlHost));
			this.axECGActiveX1 = new AxECGACTIVEXLib.AxECGActiveX();
			this.axSpiroActiveX1 = new AxSPIROACTIVEXLib.AxSpiroActiveX();
			this.axERCActiveX1 = new AxERCACTIVEXLib.AxERCActiveX();
			this.thumbnailImages = new System.Windows.Forms.ImageList(this.components);
            this.axHolterAnalystX1 = new AxHOLTERANALYSTXLib.AxHolterAnalystX();
            this.axHolterReviewX1 = new AxHOLTERREVIEWXLib.AxHolterReviewX();
            this.axSpiroTrendX1 = new AxSPIROTRENDXLib.AxSpiroTrendX();
			((System.ComponentModel.ISupportInitialize)(this.axECGActiveX1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.axSpiroActiveX1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.axERCActiveX1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.axHolterAnalystX1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.axHolterReviewX1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.axSpiroTrendX1)).BeginInit();
			this.SuspendLayout();
			// 
			// axECGActiveX1
			// 
			this.axECGActiveX1.Enabled = true;
			this.axECGActiveX1.Location = new System.Drawing.Point(144, 16);
			this.axECGActiveX1.Name = "axECGActiveX1";
			this.axECGActiveX1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axECGActiveX1.OcxState")));
			this.axECGActiveX1.Size = new System.Drawing.Size(96, 96);
			this.axECGActiveX1.TabIndex = 0;
			// 
			// axSpiroActiveX1
			// 
			this.axSpiroActiveX1.Enabled = true;
			this.axSpiroActiveX1.Location = new System.Drawing.Point(24, 16);
			this.axSpiroActiveX1.Name = "axSpiroActiveX1";
			this.axSpiroActiveX1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axSpiroActiveX1.OcxState")));
			this.axSpiroActiveX1.Size = new System.Drawing.Size(96, 96);
			this.axSpiroActiveX1.TabIndex = 1;
			// 
			// axERCActiveX1
			// 
			this.axERCActiveX1.Enabled = true;
			this.axERCActiveX1.Location = new System.Drawing.Point(248, 72);
			this.axERCActiveX1.Name = "axERCActiveX1";
			this.axERCActiveX1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axERCActiveX1.OcxState")));
			this.axERCActiveX1.Size = new System.Drawing.Size(96, 96);
			this.axERCActiveX1.TabIndex = 2;
			// 
			// thumbnailImages
			// 
			this.thumbnailImages.ImageSize = new System.Drawing.Size(96, 96);
			this.thumbnailImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("thumbnailImages.ImageStream")));
			this.thumbnailImages.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// axHolterAnalystX1
			// 
			this.axHolterAnalystX1.Enabled = true;
			this.axHolterAnalystX1.Location = new System.Drawing.Point(16, 216);
			this.axHolterAnalystX1.Name = "axHolterAnalystX1";
			this.axHolterAnalystX1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axHolterAnalystX1.OcxState")));
			this.axHolterAnalystX1.Size = new System.Drawing.Size(100, 50);
			this.axHolterAnalystX1.TabIndex = 3;
			// 
			// axHolterReviewX1
			// 
			this.axHolterReviewX1.Enabled = true;
			this.axHolterReviewX1.Location = new System.Drawing.Point(24, 144);
			this.axHolterReviewX1.Name = "axHolterReviewX1";
			this.axHolterReviewX1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axHolterReviewX1.OcxState")));
			this.axHolterReviewX1.Size = new System.Drawing.Size(100, 50);
			this.axHolterReviewX1.TabIndex = 4;
			// 
			// axSpiroTrendX1
			// 
			this.axSpiroTrendX1.Enabled = true;
			this.axSpiroTrendX1.Location = new System.Drawing.Point(248, 16);
			this.axSpiroTrendX1.Name = "axSpiroTrendX1";
			this.axSpiroTrendX1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axSpiroTrendX1.OcxState")));
			this.axSpiroTrendX1.Size = new System.Drawing.Size(100, 50);
			this.axSpiroTrendX1.TabIndex = 5;
			// 
			// MidmarkControlHost
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(432, 278);
			this.Controls.Add(this.axSpiroTrendX1);
			this.Controls.Add(this.axHolterReviewX1);
			this.Controls.Add(this.axHolterAnalystX1);
			this.Controls.Add(this.axERCActiveX1);
			this.Controls.Add(this.axSpiroActiveX1);
			this.Controls.Add(this.axECGActiveX1);
			this.Name = "MidmarkControlHost";
			this.Text = "MidmarkControlHost";
			((System.ComponentModel.ISupportInitialize)(this.axECGActiveX1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.axSpiroActiveX1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.axERCActiveX1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.axHolterAnalystX1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.axHolterReviewX1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.axSpiroTrendX1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
