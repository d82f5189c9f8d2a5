/*
 * A user control that shows one large zoomed picture above two thumbnails, one for the left
 * (front) image and one for the right (back) image. Clicking a thumbnail or calling
 * SelectThumbnail puts that image in the large box. Init must run once the control sits on its
 * form: it fills the boxes, sets the form's accept button and attaches a ControlImageCropper to
 * the large box, whose cropped images are raised again as NewCroppedImage. Rotating replaces
 * thumbnail images with rotated clones, then reruns the click handlers so the large view and the
 * parent form's front/back radio buttons follow the selected side.
 */
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Jalderia.AddIns;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cyviRix.Prm.AddIns {

    public class CSSNControlOCRImageViewer : PrmDOUserControl {
        public ControlImageCropper imageCropper;
        private bool imageOnly;
        private int side;
        private IContainer components;
        private PrmPictureBox pbImage;
        private PrmPictureBox pbImageLeft;
        private PrmPictureBox pbImageRight;
        private PrmPanel prmPanel1;
        /// <summary>
        /// True while the left image is the one shown in the large box. It starts true because Init
        /// shows the left image first.
        /// </summary>
        private bool leftHighlighted = true;

        public CSSNControlOCRImageViewer() {
            InitializeComponent();
        }

        /// <summary>
        /// ParentForm must already be set and its AcceptButton must be a Button, otherwise the cast
        /// below fails. The accept button is enabled only when imageOnly is false.
        /// </summary>
        public void Init(Image left, Image right, bool imageOnly, int resolution) {
            this.imageOnly = imageOnly;
            this.pbImageLeft.Image = left;
            this.pbImageRight.Image = right;
            this.pbImage.Image = this.pbImageLeft.Image;

            ((Button)this.ParentForm.AcceptButton).Enabled = !imageOnly;

            imageCropper = new ControlImageCropper();
            imageCropper.NewCroppedImage += new EventHandler<PhotoEventArgs>(imageCrop_NewCroppedImage);
            imageCropper.Init(this.pbImage, 1.0, 0, resolution);
            this.imageCropper.ShowImage(false);
        }

        private void imageCrop_NewCroppedImage(object sender, PhotoEventArgs e) {
            this.OnNewCroppedPhoto(e.Image);
        }

        public void EnableCropImage(bool enable) {

            this.imageCropper.ShowImage(enable);
        }

        /// <summary>
        /// Returns null if Init has not run yet, because no cropper exists then.
        /// </summary>
        public Image GetCroppedImage() {
            Image image = null;

            if (imageCropper != null) {
                image = imageCropper.GetCroppedImage(0, 0);
            }

            return image;
        }

        /// <summary>
        /// A side of 0 selects the left image, and any other value selects the right one. Unlike a
        /// click, this leaves the form's radio buttons as they are.
        /// </summary>
        public void SelectThumbnail(int side) {
            this.side = side;
            this.leftHighlighted = side == 0;
            if (side == 0) {
                this.pbImage.Image = this.pbImageLeft.Image;
            }
            else {
                this.pbImage.Image = this.pbImageRight.Image;
            }
        }

        public void RotateImageLeft() {
            Image image;
            // The selection is saved first because each click handler below overwrites the field.
            // After the calls at 79 and 85 it would always be false.
            bool leftHighlighted = this.leftHighlighted;

            // RotateFlip changes the image in place, so the rotation is done on a clone and the
            // clone replaces the thumbnail. Rotate270FlipNone turns the image 90 degrees
            // counterclockwise.
            image = (Image)this.pbImageLeft.Image.Clone();
            image.RotateFlip(RotateFlipType.Rotate270FlipNone);
            this.pbImageLeft.Image = image;

            
            pbImageLeft_Click(this, EventArgs.Empty);

            image = (Image)this.pbImageRight.Image.Clone();
            image.RotateFlip(RotateFlipType.Rotate270FlipNone);
            this.pbImageRight.Image = image;

            pbImageRight_Click(this, EventArgs.Empty);

            // The previously selected side is clicked last so it ends up in the large box with its
            // radio button checked. For example, with left selected, right is clicked and then
            // left, leaving leftHighlighted true and the rotated left image shown.
            if (leftHighlighted) {
                this.pbImageRight_Click(this, EventArgs.Empty);
                this.pbImageLeft_Click(this, EventArgs.Empty);
            }
            else {
                this.pbImageLeft_Click(this, EventArgs.Empty);
                this.pbImageRight_Click(this, EventArgs.Empty);
            }
        }

        public void RotateImageRight() {
            Image image;
            // Same sequence as RotateImageLeft, but each image turns 90 degrees clockwise.
            bool leftHighlighted = this.leftHighlighted;

            image = (Image)this.pbImageLeft.Image.Clone();
            image.RotateFlip(RotateFlipType.Rotate90FlipNone);
            this.pbImageLeft.Image = image;
            pbImageLeft_Click(this, EventArgs.Empty);

            image = (Image)this.pbImageRight.Image.Clone();
            image.RotateFlip(RotateFlipType.Rotate90FlipNone);
            this.pbImageRight.Image = image;

            pbImageRight_Click(this, EventArgs.Empty);

            if (leftHighlighted) {
                this.pbImageRight_Click(this, EventArgs.Empty);
                this.pbImageLeft_Click(this, EventArgs.Empty);
            }
            else {
                this.pbImageLeft_Click(this, EventArgs.Empty);
                this.pbImageRight_Click(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Only the chosen side is rotated, with 0 meaning left. Its click handler then makes it
        /// the displayed side, even if the other side was selected before.
        /// </summary>
        public void RotateImage180(int side) {
            Image image;
            if (side == 0) {
                image = (Image)this.pbImageLeft.Image.Clone();
                image.RotateFlip(RotateFlipType.Rotate180FlipNone);
                this.pbImageLeft.Image = image;
                pbImageLeft_Click(this, EventArgs.Empty);
            }
            else {
                image = (Image)this.pbImageRight.Image.Clone();
                image.RotateFlip(RotateFlipType.Rotate180FlipNone);
                this.pbImageRight.Image = image;
                pbImageRight_Click(this, EventArgs.Empty);
            }
        }

        public void RotateImage90(int side) {
            Image image;
            if (side == 0) {
                image = (Image)this.pbImageLeft.Image.Clone();
                image.RotateFlip(RotateFlipType.Rotate90FlipNone);
                this.pbImageLeft.Image = image;

                pbImageLeft_Click(this, EventArgs.Empty);
            }
            else {
                image = (Image)this.pbImageRight.Image.Clone();
                image.RotateFlip(RotateFlipType.Rotate90FlipNone);
                this.pbImageRight.Image = image;
                pbImageRight_Click(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Both clones are taken before either box is reassigned. The selected side stays the same,
        /// so with left selected the large box now shows the former right image.
        /// </summary>
        public void SwapImages() {
            Image imageLeft;
            Image imageRight;
            imageLeft = (Image)this.pbImageLeft.Image.Clone();
            imageRight = (Image)this.pbImageRight.Image.Clone();
            this.pbImageLeft.Image = imageRight;
            this.pbImageRight.Image = imageLeft;
            this.pbImage.Image = this.leftHighlighted ? this.pbImageLeft.Image : this.pbImageRight.Image;
        }

        public void GetImages(out Image imageLeft, out Image imageRight) {
            imageLeft = this.pbImageLeft.Image;
            imageRight = this.pbImageRight.Image;
        }


        public event EventHandler<PhotoEventArgs> NewCroppedImage;

        /// <summary>
        /// Raised only when there are subscribers, carrying the cropped image from the cropper.
        /// </summary>
        protected void OnNewCroppedPhoto(Image image) {
            if (this.NewCroppedImage != null) {
                this.NewCroppedImage(this, new PhotoEventArgs(false, image));
            }
        }

        /// <summary>
        /// The parent form must be a CSSNFormOCRImageDataMapping. Selecting the left image checks
        /// the front-side radio button.
        /// </summary>
        private void pbImageLeft_Click(object sender, EventArgs e) {
            this.leftHighlighted = true;
            this.pbImage.Image = this.pbImageLeft.Image;
            ((CSSNFormOCRImageDataMapping)this.ParentForm).rbFrontSide.Checked = true;
        }

        /// <summary>
        /// Selecting the right image checks the back-side radio button on the same parent form.
        /// </summary>
        private void pbImageRight_Click(object sender, EventArgs e) {
            this.leftHighlighted = false;
            this.pbImage.Image = this.pbImageRight.Image;
            ((CSSNFormOCRImageDataMapping)this.ParentForm).rbBackSide.Checked = true;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the 510x321 large box with the two 118x74 thumbnails beneath it at x 3 and x
        /// 144. Only the thumbnails get Click handlers.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            this.pbImage = new PrmPictureBox();
            this.pbImageLeft = new PrmPictureBox();
            this.pbImageRight = new PrmPictureBox();
            this.prmPanel1 = new PrmPanel(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbImageLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbImageRight)).BeginInit();
            this.prmPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbImage
            // 
            this.pbImage.Location = new System.Drawing.Point(3, 3);
            this.pbImage.Name = "pbImage";
            this.pbImage.Size = new System.Drawing.Size(510, 321);
            this.pbImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbImage.TabIndex = 7;
            this.pbImage.TabStop = false;
            // 
            // pbImageLeft
            // 
            this.pbImageLeft.Location = new System.Drawing.Point(3, 330);
            this.pbImageLeft.Name = "pbImageLeft";
            this.pbImageLeft.Size = new System.Drawing.Size(118, 74);
            this.pbImageLeft.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbImageLeft.TabIndex = 8;
            this.pbImageLeft.TabStop = false;
            this.pbImageLeft.Click += new System.EventHandler(this.pbImageLeft_Click);
            // 
            // pbImageRight
            // 
            this.pbImageRight.Location = new System.Drawing.Point(144, 330);
            this.pbImageRight.Name = "pbImageRight";
            this.pbImageRight.Size = new System.Drawing.Size(118, 74);
            this.pbImageRight.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbImageRight.TabIndex = 9;
            this.pbImageRight.TabStop = false;
            this.pbImageRight.Click += new System.EventHandler(this.pbImageRight_Click);
            // 
            // PrmPanel1
            // 
            this.prmPanel1.Controls.Add(this.pbImage);
            this.prmPanel1.Controls.Add(this.pbImageRight);
            this.prmPanel1.Controls.Add(this.pbImageLeft);
            this.prmPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.prmPanel1.Location = new System.Drawing.Point(0, 0);
            this.prmPanel1.Name = "prmPanel1";
            this.prmPanel1.Size = new System.Drawing.Size(519, 444);
            this.prmPanel1.TabIndex = 11;
            // 
            // CSSNControlOCRImageViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.Controls.Add(this.prmPanel1);
            this.Name = "CSSNControlOCRImageViewer";
            this.Size = new System.Drawing.Size(519, 444);
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbImageLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbImageRight)).EndInit();
            this.prmPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
