/*
 * Shows driver-license data as editable text fields, lets the user correct them by typing or by
 * dropping text, and gives them back as a dictionary. Values come in through the StructuredData
 * setter, plus SetPhotoImage for the photo, and go out through the getter, which rebuilds one
 * shared dictionary from the current text each time it is read. The two photo radio buttons decide
 * whether the kept photoImage is shown in inkPhoto and whether a PhotoIndex entry is returned.
 * Choosing Use Photo or No Photo raises UsePhoto. currentTextBox records the last box entered so
 * that SetCurrentControlText can write to it when it is given no box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.AddIns
{
    [ToolboxItem(false)]
    public partial class CSSNControlDriverLicenseOCR : cyviRix.Prm.Client.UI.BaseControls.PrmUserControl, IOCRDataControl
    {
        /// <summary>
        /// Set by text_Enter and read by SetCurrentControlText when it is passed null. It stays
        /// null until a wired box gets focus. textBirthdate has no Enter handler in the designer
        /// code, so it is never recorded here.
        /// </summary>
        private PrmTextBox currentTextBox = null;

        public CSSNControlDriverLicenseOCR()
            : base()
        {
            InitializeComponent();

            // ZoomFit sets how the photo is scaled inside inkPhoto.
            inkPhoto.ViewMode = AttachmentBase.ViewModes.ZoomFit;

            // These handlers are attached after InitializeComponent, so setting
            // radioUsePhoto.Checked = true there raises no UsePhoto event when the control is
            // built.
            radioNoPhoto.CheckedChanged += new EventHandler(radioNoPhoto_CheckedChanged);
            radioUsePhoto.CheckedChanged += new EventHandler(radioUsePhoto_CheckedChanged);

        }

        /// <summary>
        /// Checking one radio button unchecks the other, and both raise CheckedChanged, so each
        /// handler tests its own Checked state.
        /// </summary>
        void radioNoPhoto_CheckedChanged(object sender, EventArgs e)
        {
            if (radioNoPhoto.Checked)
            {
                // Only the shown image is cleared; photoImage is kept, so choosing Use Photo again
                // shows the same picture.
                inkPhoto.image = null;
            }
        }

        void radioUsePhoto_CheckedChanged(object sender, EventArgs e)
        {
            if (radioUsePhoto.Checked)
            {
                inkPhoto.image = photoImage;
            }
            // This runs when the box is checked and when it is unchecked, so choosing No Photo
            // also reaches it and passes false.
            OnUsePhoto(radioUsePhoto.Checked);
        }

        void text_Enter(object sender, EventArgs e)
        {
            // The cast holds only because this handler is wired to PrmTextBox controls alone.
            currentTextBox = (PrmTextBox)sender;
        }

        void text_DragDrop(object sender, DragEventArgs e)
        {
            if (sender is PrmTextBox && e.Data.GetDataPresent(DataFormats.Text))
            {
                // The box that was dropped on is passed, not null, so the drop target is filled
                // even if focus is in a different box.
                SetCurrentControlText((PrmTextBox)sender, (string)e.Data.GetData(DataFormats.Text));
            }
        }

        void text_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                // WinForms raises DragDrop only when DragEnter sets an effect other than None, so
                // data that is not text is refused here and never reaches text_DragDrop.
                e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// One dictionary instance is reused. After the setter runs, this is the caller's own
        /// dictionary, and the next get clears and refills that same object.
        /// </summary>
        private Dictionary<string, object> structuredData;
        /// <summary>
        /// The last photo that was supplied. It is kept while No Photo hides it.
        /// </summary>
        private Image photoImage;
        /// <summary>
        /// When true, the getter returns no text fields, only the photo entry.
        /// </summary>
        private bool imageOnly;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<string, object> StructuredData
        {
            get
            {
                if (structuredData == null)
                {
                    structuredData = new Dictionary<string, object>();
                }
                // Clear also drops the keys that only the setter reads, such as AttachmentImage
                // and BarcodeRead, so a get never returns them.
                structuredData.Clear();

                if (!imageOnly)
                {
                    structuredData.Add("FirstName", textFirstName.Text);
                    structuredData.Add("LastName", textLastName.Text);
                    structuredData.Add("MiddleName", textMiddleName.Text);
                    structuredData.Add("Suffix", textSuffix.Text);
                    structuredData.Add("Address1", textAddress1.Text);
                    structuredData.Add("Address2", textAddress2.Text);
                    structuredData.Add("City", textCity.Text);
                    structuredData.Add("State", textState.Text);
                    structuredData.Add("Zip", textZip.Text);
                    structuredData.Add("Gender", textGender.Text);
                    structuredData.Add("SocialSecurityNumber", textSocialSecurityNumber.Text);
                    structuredData.Add("DriverLicenseNumber", textDLNumber.Text);
                    structuredData.Add("DriverLicenseState", textDLState.Text);
                    DateTime birthdate;
                    // Birthdate is added only when the text parses under the current culture. For
                    // example, blank text or "13/45/2000" leaves the key out and throws no error.
                    if (DateTime.TryParse(textBirthdate.Text, out birthdate))
                    {
                        structuredData.Add("Birthdate", birthdate);
                    }
                }

                // No Photo returns no PhotoIndex. Use Photo returns PhotoIndex 1 only while an
                // image is shown. With Use Photo checked but no image, the key is also absent.
                if (radioNoPhoto.Checked)
                {
                    if (structuredData.ContainsKey("PhotoIndex"))
                    {
                        structuredData.Remove("PhotoIndex");
                    }
                }
                else if (radioUsePhoto.Checked && inkPhoto.image != null)
                {
                    if (!structuredData.ContainsKey("PhotoIndex"))
                    {
                        structuredData.Add("PhotoIndex", 1);
                    }
                    else
                    {
                        structuredData["PhotoIndex"] = 1;
                    }
                }
                return structuredData;
            }
            set
            {
                // A null value skips every step below, so the fields keep their current text.
                structuredData = value;
                if (structuredData != null)
                {
                    // A missing key leaves its box unchanged. A value that is not a string makes
                    // the cast throw InvalidCastException.
                    if (structuredData.ContainsKey("FirstName"))
                    {
                        textFirstName.Text = (string)structuredData["FirstName"];
                    }
                    if (structuredData.ContainsKey("MiddleName"))
                    {
                        textMiddleName.Text = (string)structuredData["MiddleName"];
                    }
                    if (structuredData.ContainsKey("LastName"))
                    {
                        textLastName.Text = (string)structuredData["LastName"];
                    }
                    if (structuredData.ContainsKey("Suffix"))
                    {
                        textSuffix.Text = (string)structuredData["Suffix"];
                    }
                    if (structuredData.ContainsKey("Address1"))
                    {
                        textAddress1.Text = (string)structuredData["Address1"];
                    }
                    if (structuredData.ContainsKey("Address2"))
                    {
                        textAddress2.Text = (string)structuredData["Address2"];
                    }
                    if (structuredData.ContainsKey("City"))
                    {
                        textCity.Text = (string)structuredData["City"];
                    }
                    if (structuredData.ContainsKey("State"))
                    {
                        // State fills both the address state and the license state.
                        // DriverLicenseState, applied further down, replaces the license state
                        // when it is present.
                        textState.Text = (string)structuredData["State"];
                        textDLState.Text = (string)structuredData["State"];
                    }
                    if (structuredData.ContainsKey("Zip"))
                    {
                        string zipcode = (string)structuredData["Zip"];
                        // For example, "12345-6789" has its dash at index 5 and becomes "12345".
                        // "12345" has no dash (-1) and is kept as it is. "-6789" has its dash at
                        // index 0, which fails the check, so the whole text is kept.
                        int dashIdx = zipcode.IndexOf('-');
                        if (dashIdx > 0)
                        {
                            zipcode = zipcode.Substring(0, dashIdx);  // get only first 5 - ignore 4.
                        }
                        textZip.Text = zipcode;
                    }
                    if (structuredData.ContainsKey("Gender"))
                    {
                        textGender.Text = (string)structuredData["Gender"];
                    }
                    if (structuredData.ContainsKey("SocialSecurityNumber"))
                    {
                        textSocialSecurityNumber.Text = (string)structuredData["SocialSecurityNumber"];
                    }
                    if (structuredData.ContainsKey("Birthdate"))
                    {
                        // ToShortDateString uses the current culture, the same culture that
                        // DateTime.TryParse uses in the getter, so the date can be read back.
                        textBirthdate.Text = ((DateTime)structuredData["Birthdate"]).ToShortDateString();
                    }
                    if (structuredData.ContainsKey("DriverLicenseNumber"))
                    {
                        textDLNumber.Text = (string)structuredData["DriverLicenseNumber"];
                    }
                    if (structuredData.ContainsKey("DriverLicenseState"))
                    {
                        textDLState.Text = (string)structuredData["DriverLicenseState"];
                    }

                    // The label is set on every assignment, so a dictionary without a true
                    // BarcodeRead value hides a label shown by an earlier one. A value that is not
                    // a bool makes the cast throw.
                    labBarcodeRead.Visible = structuredData.ContainsKey("BarcodeRead") && (bool)structuredData["BarcodeRead"];

                    if (structuredData.ContainsKey("AttachmentImage"))
                    {
                        // The image is shown whichever radio button is checked. The cast throws if
                        // the value is not a Bitmap.
                        photoImage = (Bitmap)structuredData["AttachmentImage"];
                        InkPhoto.image = photoImage;
                    }

                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control Control
        {
            // The host gets this control itself to place on screen.
            get
            {
                return this;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ControlGraphicNoteInk InkPhoto
        {
            get
            {
                return inkPhoto;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ImageOnly
        {
            // Read only by the StructuredData getter; the setter ignores it.
            get
            {
                return imageOnly;
            }
            set
            {
                imageOnly = value;
            }
        }

        [Browsable(false)]
        public string Caption
        {
            // A fixed title for the host to show.
            get { return "Driver License OCR Mapping"; }
        }

        public void SetCurrentControlText(PrmTextBox textBox, string text)
        {
            // If no box is passed, the last entered box is used. If no box has been entered
            // either, nothing changes.
            if (textBox == null)
            {
                textBox = currentTextBox;
            }
            if (textBox != null)
            {
                textBox.Text = text;
            }
        }

        public void SetPhotoImage(Image image)
        {
            // The cast throws for any Image that is not a Bitmap. The photo is shown even while No
            // Photo is checked.
            photoImage = (Bitmap)image;
            inkPhoto.image = photoImage;
        }

        /// <summary>
        /// Carries one flag for ImageCaptureChanged.
        /// </summary>
        public class ImageCaptureChangedArgs : EventArgs
        {
            private bool captureImage;

            public ImageCaptureChangedArgs(bool captureImage)
                : base()
            {
                this.captureImage = captureImage;
            }

            public bool CaptureImage
            {
                get
                {
                    return captureImage;
                }
            }
        }

        public event EventHandler<ImageCaptureChangedArgs> ImageCaptureChanged;
        protected virtual void OnImageCaptureChanged(bool captureImage)
        {
            // Subscribers are called with a null sender, unlike UsePhoto, which passes this
            // control.
            if (ImageCaptureChanged != null)
            {
                ImageCaptureChanged(null, new ImageCaptureChangedArgs(captureImage));
            }
        }

        public event EventHandler<PhotoEventArgs> UsePhoto;
        protected void OnUsePhoto(bool show)
        {
            if (UsePhoto != null)
            {
                // The PhotoEventArgs gets the checked state and null as its second argument.
                UsePhoto(this, new PhotoEventArgs(show, null));
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on the explicit dispose path. The steps
            // below also run on the finalizer path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // textZip doubles as a guard for the whole block, because the block sets it to null; a
            // second Dispose call skips the unsubscribing.
            if (textZip != null)
            {
                // Release component references to avoid memory leaks.
                textZip.DragDrop -= new DragEventHandler(text_DragDrop);
                // Removing a new delegate works because delegates compare equal when they share
                // the target and the method.
                textZip.Enter -= new EventHandler(text_Enter);
                textZip.DragEnter -= new DragEventHandler(text_DragEnter);

                textState.DragDrop -= new DragEventHandler(text_DragDrop);
                textState.Enter -= new EventHandler(text_Enter);
                textState.DragEnter -= new DragEventHandler(text_DragEnter);

                textCity.DragDrop -= new DragEventHandler(text_DragDrop);
                textCity.Enter -= new EventHandler(text_Enter);
                textCity.DragEnter -= new DragEventHandler(text_DragEnter);

                textAddress1.DragDrop -= new DragEventHandler(text_DragDrop);
                textAddress1.Enter -= new EventHandler(text_Enter);
                textAddress1.DragEnter -= new DragEventHandler(text_DragEnter);

                textLastName.DragDrop -= new DragEventHandler(text_DragDrop);
                textLastName.Enter -= new EventHandler(text_Enter);
                textLastName.DragEnter -= new DragEventHandler(text_DragEnter);

                textMiddleName.DragDrop -= new DragEventHandler(text_DragDrop);
                textMiddleName.Enter -= new EventHandler(text_Enter);
                textMiddleName.DragEnter -= new DragEventHandler(text_DragEnter);

                textFirstName.DragDrop -= new DragEventHandler(text_DragDrop);
                textFirstName.Enter -= new EventHandler(text_Enter);
                textFirstName.DragEnter -= new DragEventHandler(text_DragEnter);

                textAddress2.DragDrop -= new DragEventHandler(text_DragDrop);
                textAddress2.Enter -= new EventHandler(text_Enter);
                textAddress2.DragEnter -= new DragEventHandler(text_DragEnter);

                textSuffix.DragDrop -= new DragEventHandler(text_DragDrop);
                textSuffix.Enter -= new EventHandler(text_Enter);
                textSuffix.DragEnter -= new DragEventHandler(text_DragEnter);

                textGender.DragDrop -= new DragEventHandler(text_DragDrop);
                textGender.Enter -= new EventHandler(text_Enter);
                textGender.DragEnter -= new DragEventHandler(text_DragEnter);

                textSocialSecurityNumber.DragDrop -= new DragEventHandler(text_DragDrop);
                textSocialSecurityNumber.Enter -= new EventHandler(text_Enter);
                textSocialSecurityNumber.DragEnter -= new DragEventHandler(text_DragEnter);

                textDLNumber.DragDrop -= new DragEventHandler(text_DragDrop);
                textDLNumber.Enter -= new EventHandler(text_Enter);
                textDLNumber.DragEnter -= new DragEventHandler(text_DragEnter);

                textDLState.DragDrop -= new DragEventHandler(text_DragDrop);
                textDLState.Enter -= new EventHandler(text_Enter);
                textDLState.DragEnter -= new DragEventHandler(text_DragEnter);

                _labelZip = null;
                _labelCity = null;
                _labelState = null;
                textZip = null;
                textState = null;
                textCity = null;
                textAddress1 = null;
                labelAddress = null;
                labelLastName = null;
                labelFirstName = null;
                labelMiddleName = null;
                textLastName = null;
                textMiddleName = null;
                textFirstName = null;
                textAddress2 = null;
                labelSuffix = null;
                textSuffix = null;
                textGender = null;
                labelGender = null;
                textSocialSecurityNumber = null;
                labelSocialSecurityNumber = null;
                textDLNumber = null;
                labelDLNumber = null;
                labelDriverLicense = null;
                textDLState = null;
                labelDLState = null;
                textBirthdate = null;
                labelBirthdate = null;
                inkPhoto = null;
                radioNoPhoto = null;
                radioUsePhoto = null;
            }

            // Drops the last references to the entered box and to the dictionary, which may belong
            // to the caller.
            currentTextBox = null;
            structuredData = null;

            base.Dispose(disposing);
        }
    }
}
