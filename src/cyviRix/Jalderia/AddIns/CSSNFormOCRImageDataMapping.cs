/*
 * Hosts two controls created by reflection from the types passed to the constructor: an image
 * control that fills the upper split panel and an OCR data control docked at the top of the lower
 * panel. The rotate, swap, side and crop buttons mostly raise events for outside subscribers. The
 * crop and rotate handlers also cast the image control to CSSNControlOCRImageViewer and drive its
 * imageCropper directly. When the data control is a CSSNControlDriverLicenseOCR, the form shows
 * the crop checkbox and relays that control's image capture and photo events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using cyviRix.Jalderia.Client.UI.BaseControls;
using cyviRix.Prm.AddIns;

namespace cyviRix.Jalderia.AddIns
{
    public partial class CSSNFormOCRImageDataMapping : JalderiaForm
    {
        /// <summary>
        /// Created from typeImage in the constructor and null after the parameterless one; several
        /// handlers assume it is a CSSNControlOCRImageViewer.
        /// </summary>
        protected Control imageControl;
        protected IOCRDataControl ocrDataControl;

        /// <summary>
        /// Only builds the designer layout, so imageControl and ocrDataControl stay null and
        /// members that use them cannot work until the other constructor is used.
        /// </summary>
        public CSSNFormOCRImageDataMapping()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Activator.CreateInstance needs a public parameterless constructor on both types, and the
        /// casts fail with InvalidCastException unless typeImage is a Control and typeOCRData
        /// implements IOCRDataControl.
        /// </summary>
        public CSSNFormOCRImageDataMapping(Type typeImage, Type typeOCRData, bool imageOnly)
            : this()
        {

            ButtonCreateTemp.Visible = false;
            imageControl = (Control)Activator.CreateInstance(typeImage);
            imageControl.Dock = DockStyle.Fill;
            panelImage.Controls.Add(imageControl);

            ocrDataControl = (IOCRDataControl)Activator.CreateInstance(typeOCRData);
            ocrDataControl.ImageOnly = imageOnly;
            ocrDataControl.Dock = DockStyle.Top;
            ocrDataControl.Control.Location = new Point(0, 0);
            splitContainer.Panel2.Controls.Add(ocrDataControl.Control);

            // The window title comes from the data control, replacing the designer text.
            Text = ocrDataControl.Caption;

            // Only this data control type gets the crop checkbox and has its capture and photo
            // events forwarded.
            if (ocrDataControl is CSSNControlDriverLicenseOCR)
            {
                cbCropPhoto.Visible = true;
                ((CSSNControlDriverLicenseOCR)ocrDataControl).ImageCaptureChanged += FormOCRImageDataMapping_ImageCaptureChanged;
                ((CSSNControlDriverLicenseOCR)ocrDataControl).UsePhoto += FormOCRImageDataMapping_UsePhoto;
            }
            else
            {
                cbCropPhoto.Visible = false;
            }

            // wire up events
            buttonRotateLeft.Click += buttonRotateLeft_Click;
            buttonRotateRight.Click += buttonRotateRight_Click;
            buttonSwapImages.Click += buttonSwitchImages_Click;
            buttonRotateImage180.Click += buttonRotateImage180_Click;
            buttonRotateImage90.Click += buttonRotateImage90_Click;
            cbCropPhoto.CheckedChanged += cbCropPhoto_CheckedChanged;
            linkCropUp.Click += linkCropUp_Click;
            linkCropDown.Click += linkCropDown_Click;
            linkCropLeft.Click += linkCropLeft_Click;
            linkCropRight.Click += linkCropRight_Click;

            // Keeps the arrow glyphs from being drawn underlined.
            linkCropUp.LinkBehavior = LinkBehavior.NeverUnderline;
            linkCropDown.LinkBehavior = LinkBehavior.NeverUnderline;
            linkCropLeft.LinkBehavior = LinkBehavior.NeverUnderline;
            linkCropRight.LinkBehavior = LinkBehavior.NeverUnderline;
        }

        /// <summary>
        /// Each click nudges the cropped photo by a fixed 2 units: up and left pass +2, down and
        /// right pass -2 on their axis.
        /// </summary>
        void linkCropUp_Click(object sender, EventArgs e)
        {
            ((CSSNControlOCRImageViewer)imageControl).imageCropper.SetCroppedPhotoDeltaY(2);
        }

        void linkCropDown_Click(object sender, EventArgs e)
        {
            ((CSSNControlOCRImageViewer)imageControl).imageCropper.SetCroppedPhotoDeltaY(-2);

        }

        void linkCropLeft_Click(object sender, EventArgs e)
        {
            ((CSSNControlOCRImageViewer)imageControl).imageCropper.SetCroppedPhotoDeltaX(2);
        }

        void linkCropRight_Click(object sender, EventArgs e)
        {
            ((CSSNControlOCRImageViewer)imageControl).imageCropper.SetCroppedPhotoDeltaX(-2);
        }


        /// <summary>
        /// The data control receives null as its first argument, so the text goes wherever that
        /// control decides.
        /// </summary>
        public void SetCurrentControlText(string text)
        {
            ocrDataControl.SetCurrentControlText(null, text);
        }

        public Control Control
        {
            get
            {
                return imageControl;
            }
        }

        public IOCRDataControl OCRDataControl
        {
            get
            {
                return ocrDataControl;
            }
        }

        /// <summary>
        /// Reads and writes go straight to the data control; the form keeps no copy of its own.
        /// </summary>
        public Dictionary<string, object> StructuredData
        {
            get
            {
                return ocrDataControl.StructuredData;
            }
            set
            {
                ocrDataControl.StructuredData = value;
            }
        }

        public bool FrontSide
        {
            get
            {
                return rbFrontSide.Checked;
            }
        }


        /// <summary>
        /// Re-raises the driver licence control's event through this form's ImageCaptureChanged.
        /// </summary>
        void FormOCRImageDataMapping_ImageCaptureChanged(object sender, CSSNControlDriverLicenseOCR.ImageCaptureChangedArgs e)
        {
            OnImageCaptureChanged(e);
        }


        #region Event handlers

        /// <summary>
        /// Carries a RotateSide value cast to int, so subscribers must cast it back.
        /// </summary>
        public class ImageSideEventArgs : EventArgs
        {
            int side;
            public ImageSideEventArgs(int side)
            {
                this.side = side;
            }

            public int Side
            {
                get { return side; }
            }
        }

        public event EventHandler<ImageSideEventArgs> SideChanged;
        protected virtual void OnSideChanged(int side)
        {
            if (SideChanged != null)
            {
                SideChanged(this, new ImageSideEventArgs(side));
            }
        }
        public event EventHandler RotateLeft;
        public virtual void OnRotateLeft()
        {
            if (RotateLeft != null)
            {
                RotateLeft(this, EventArgs.Empty);
            }
        }

        public event EventHandler RotateRight;
        public virtual void OnRotateRight()
        {
            if (RotateRight != null)
            {
                RotateRight(this, EventArgs.Empty);
            }
        }

        public event EventHandler<ImageSideEventArgs> Rotate180;
        public virtual void OnRotate180(int side)
        {
            if (Rotate180 != null)
            {
                Rotate180(this, new ImageSideEventArgs(side));
            }
        }

        public event EventHandler<ImageSideEventArgs> Rotate90;
        public virtual void OnRotate90(int side)
        {
            if (Rotate90 != null)
            {
                Rotate90(this, new ImageSideEventArgs(side));
            }
        }

        public event EventHandler SwapImages;
        public virtual void OnSwapImages()
        {
            if (SwapImages != null)
            {
                SwapImages(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The payload wraps the enable flag with a null second argument.
        /// </summary>
        public event EventHandler<PhotoEventArgs> CropImage;
        public virtual void OnCropImage(bool enable)
        {
            if (CropImage != null)
            {
                CropImage(this, new PhotoEventArgs(enable, null));
            }
        }

        public event EventHandler<CSSNControlDriverLicenseOCR.ImageCaptureChangedArgs> ImageCaptureChanged;
        protected virtual void OnImageCaptureChanged(CSSNControlDriverLicenseOCR.ImageCaptureChangedArgs e)
        {
            if (ImageCaptureChanged != null)
            {
                // The sender is null rather than this form, so subscribers cannot identify the
                // form from it.
                ImageCaptureChanged(null, e);
            }
        }

        /// <summary>
        /// Both radios share this handler, and moving the selection changes both Checked states, so
        /// one switch can raise SideChanged twice, each time with the new side. The designer checks
        /// rbFrontSide before attaching the handler, so no event fires at start-up.
        /// </summary>
        private void radioSide_CheckChanged(object sender, EventArgs e)
        {
            if (rbFrontSide.Checked == true)
                OnSideChanged((int)cyviRix.Jalderia.Client.Components.Scanner.RotateSide.Front);
            else
                OnSideChanged((int)cyviRix.Jalderia.Client.Components.Scanner.RotateSide.Back);
        }

        private void buttonImageOnly_Click(object sender, EventArgs e)
        {
            ocrDataControl.ImageOnly = true;
        }

        private void buttonRotateRight_Click(object sender, EventArgs e)
        {
            // Subscribers rotate first; the ratio is read afterwards so it reflects the rotated
            // image.
            OnRotateRight();

            double imageRatio = ((CSSNControlOCRImageViewer)imageControl).imageCropper.ImageRatio;
            // Cropping is allowed only for a ratio above 1.0. For example, 0.75 disables the box
            // and unchecks it, which also hides the arrows. Exactly 1.0 disables the box but
            // leaves its check state unchanged.
            cbCropPhoto.Enabled = imageRatio > 1.0;
            if (imageRatio < 1.0)
                cbCropPhoto.Checked = false;
        }

        private void buttonRotateLeft_Click(object sender, EventArgs e)
        {
            OnRotateLeft();

            double imageRatio = ((CSSNControlOCRImageViewer)imageControl).imageCropper.ImageRatio;
            cbCropPhoto.Enabled = imageRatio > 1.0;
            if (imageRatio < 1.0)
                cbCropPhoto.Checked = false;
        }

        /// <summary>
        /// After subscribers swap the images, the selected side is flipped. That raises SideChanged
        /// again through radioSide_CheckChanged.
        /// </summary>
        private void buttonSwitchImages_Click(object sender, EventArgs e)
        {
            OnSwapImages();
            if (rbFrontSide.Checked == true)
                rbBackSide.Checked = true;
            else
                rbFrontSide.Checked = true;
        }

        private void buttonRotateImage180_Click(object sender, EventArgs e)
        {
            // Acts on whichever side's radio is currently checked.
            OnRotate180((int)(rbFrontSide.Checked ? cyviRix.Jalderia.Client.Components.Scanner.RotateSide.Front : cyviRix.Jalderia.Client.Components.Scanner.RotateSide.Back));
        }

        private void buttonRotateImage90_Click(object sender, EventArgs e)
        {
            OnRotate90((int)(rbFrontSide.Checked ? cyviRix.Jalderia.Client.Components.Scanner.RotateSide.Front : cyviRix.Jalderia.Client.Components.Scanner.RotateSide.Back));
        }

        /// <summary>
        /// Turns the cropper preview and the four nudge links on or off together.
        /// </summary>
        private void cbCropPhoto_CheckedChanged(object sender, EventArgs e)
        {
            ((CSSNControlOCRImageViewer)imageControl).imageCropper.ShowImage(cbCropPhoto.Checked);

            linkCropUp.Visible = cbCropPhoto.Checked;
            linkCropDown.Visible = cbCropPhoto.Checked;
            linkCropLeft.Visible = cbCropPhoto.Checked;
            linkCropRight.Visible = cbCropPhoto.Checked;
        }

        /// <summary>
        /// Hiding the photo unchecks the box before disabling it, so the preview and the links
        /// close too. Showing only re-enables the box and leaves it unchecked.
        /// </summary>
        void FormOCRImageDataMapping_UsePhoto(object sender, PhotoEventArgs e)
        {
            if (e.Show == true)
            {
                cbCropPhoto.Enabled = true;
            }
            else
            {
                cbCropPhoto.Checked = false;
                cbCropPhoto.Enabled = false;
            }
        }

        #endregion

        #region IDisposable

        protected override void Dispose(bool disposing)
        {

            // Only the radio and Image Only handlers are detached here, and only when components
            // exists.
            if (disposing && (components != null))
            {
                rbFrontSide.CheckedChanged -= radioSide_CheckChanged;
                rbBackSide.CheckedChanged -= radioSide_CheckChanged;
                buttonImageOnly.Click -= buttonImageOnly_Click;
                components.Dispose();
                components = null;
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
