/*
 * Maps text read from an insurance card into a panel of labelled text boxes and reads the edited
 * values back out as a keyed dictionary. Text arrives in two ways: a whole dictionary assigned to
 * StructuredData, or a single string dropped onto or sent to one box through
 * SetCurrentControlText. SetIds, SetCopay and SetAddress split that text, so one string such as
 * "A/B" can fill several related boxes. The shared field currentTextBox holds the box that text
 * goes to when no box is named; focus changes and each splitting method update it. When ImageOnly
 * is true, reading StructuredData yields an empty dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Prm.Client.UtilityLibrary;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Interfaces;


namespace cyviRix.Prm.AddIns
{
    public class CSSNControlInsuranceOCR : PrmUserControl, IOCRDataControl
    {
        #region Member Variables
        /// <summary>
        /// Box that receives text when SetCurrentControlText is given null, and the fallback target
        /// inside the splitting methods; set by text_Enter on focus and by SetIds, SetCopay and
        /// SetAddress from their label.
        /// </summary>
        protected PrmTextBox currentTextBox;
        /// <summary>
        /// Holds the dictionary last assigned through the setter; the getter clears and refills
        /// this same object, so a caller keeping that reference sees its contents replaced.
        /// </summary>
        protected Dictionary<string, object> structuredData;
        /// <summary>
        /// When true the getter adds no keys, so consumers receive an empty dictionary.
        /// </summary>
        protected bool imageOnly;
        #endregion

        #region Constructors
        public CSSNControlInsuranceOCR()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties

        #region StructuredData
        [Browsable(false),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<string, object> StructuredData
        {
            // Rebuilds the dictionary from the current box texts on every read, so later edits in
            // the boxes are always reflected.
            get
            {
                structuredData.Clear();
                if (!imageOnly)
                {
                    structuredData.Add("ID_Number", _textBoxMemberID.Text);
                    structuredData.Add("Group_Number", _textBoxGroupID.Text);
                    structuredData.Add("Office_Copay", _textBoxPrimaryCopay.Text);
                    structuredData.Add("Specialist_Copay", _textBoxSpecialistCopay.Text);
                    structuredData.Add("Other_Copay", _textBoxOtherCopay.Text);
                    structuredData.Add("Insurance_Provider", textInsurancePayer.Text);
                    structuredData.Add("Subscriber_Name", textSubscriber.Text);
                    structuredData.Add("Insurance_Address", textAddress.Text);
                    structuredData.Add("Insurance_City", textCity.Text);
                    structuredData.Add("Insurance_State", _textState.Text);

                    // The ZIP is cut to its first five characters, e.g. "12345-6789" becomes
                    // "12345"; shorter or equal text passes as is.
                    if (textZip.Text.Length > 5)
                        structuredData.Add("Insurance_Zip", textZip.Text.Substring(0, 5));
                    else
                        structuredData.Add("Insurance_Zip", textZip.Text);

                }

                return structuredData;
            }
            // Keys are applied in a fixed order, so later keys win: Subscriber_FullName overwrites
            // Subscriber_Name and Carrier overwrites Insurance_Provider. Absent keys leave their
            // boxes unchanged.
            set
            {
                structuredData = value;
                if (structuredData != null)
                {
                    // ID and copay values go through the splitting methods, so "111/222" under
                    // ID_Number fills both member and group boxes; a separate Group_Number key
                    // read afterwards then overwrites the group box. These values must be non-null
                    // because ToString is called on them.
                    if (structuredData.ContainsKey("ID_Number"))
                        SetIds(structuredData["ID_Number"].ToString(), "ID_Number");
                    if (structuredData.ContainsKey("Group_Number"))
                        SetIds(structuredData["Group_Number"].ToString(), "Group_Number");
                    if (structuredData.ContainsKey("Office_Copay"))
                        SetCopay(structuredData["Office_Copay"].ToString(), "Office_Copay");
                    if (structuredData.ContainsKey("Specialist_Copay"))
                        SetCopay(structuredData["Specialist_Copay"].ToString(), "Specialist_Copay");
                    if (structuredData.ContainsKey("Other_Copay"))
                        SetCopay(structuredData["Other_Copay"].ToString(), "Other_Copay");
                    // These values are cast directly, so each must be a string or null; any other
                    // type throws InvalidCastException.
                    if (structuredData.ContainsKey("Insurance_Provider"))
                        textInsurancePayer.Text = (string)structuredData["Insurance_Provider"];
                    if (structuredData.ContainsKey("Subscriber_Name"))
                        textSubscriber.Text = (string)structuredData["Subscriber_Name"];
                    if (structuredData.ContainsKey("Subscriber_FullName"))
                        textSubscriber.Text = (string)structuredData["Subscriber_FullName"];
                    if (structuredData.ContainsKey("Claims_City"))
                        textCity.Text = (string)structuredData["Claims_City"];
                    if (structuredData.ContainsKey("Claims_State"))
                        _textState.Text = (string)structuredData["Claims_State"];
                    if (structuredData.ContainsKey("Claims_ZipCode"))
                        textZip.Text = (string)structuredData["Claims_ZipCode"];
                    // The PO box number gets a "PO Box " prefix and replaces the whole address box
                    // text.
                    if (structuredData.ContainsKey("Claims_POBOX"))
                        textAddress.Text = "PO Box " + (string)structuredData["Claims_POBOX"];
                    if (structuredData.ContainsKey("Carrier"))
                        textInsurancePayer.Text = (string)structuredData["Carrier"];
                }
            }
        }
        #endregion

        #region Control
        [Browsable(false),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Control Control
        {
            // Hides the base member and exposes the control itself so the host can place it in a
            // layout.
            get { return (this); }
        }
        #endregion

        #region ImageOnly
        [Browsable(false),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ImageOnly
        {
            get { return (imageOnly); }
            set { imageOnly = value; }
        }
        #endregion

        #region Caption
        [Browsable(false)]
        public string Caption
        {
            // Fixed title shown by the host for this mapping panel.
            get { return (@"Insurance Card OCR Mapping"); }
        }
        #endregion

        #endregion

        #region Methods

        #region SetCurrentControlText
        /// <summary>
        /// Routes text to the right parser according to the target box; with a null target it uses
        /// the last focused box, and if that is also null nothing is written.
        /// </summary>
        public void SetCurrentControlText(PrmTextBox textBox, string text)
        {
            if (textBox == null)
                textBox = currentTextBox;

            // Member and group boxes share one parser, so a dropped "A/B" fills both no matter
            // which of the two was the target.
            if (textBox == _textBoxGroupID || textBox == _textBoxMemberID)
            {
                SetIds(text, textBox == _textBoxMemberID ? "ID_Number" : "Group_Number");
                return;
            }
            else if (textBox == _textBoxPrimaryCopay || textBox == _textBoxSpecialistCopay || textBox == _textBoxOtherCopay)
            {
                // Nested conditional picks the copay label from the target box: primary, then
                // specialist, otherwise other.
                SetCopay(text, textBox == _textBoxPrimaryCopay ? "Office_Copay" : textBox == _textBoxSpecialistCopay ? "Specialist_Copay" : "Other_Copay");
                return;
            }
            else if (textBox == textAddress)
            {
                // Only the address box is parsed into parts; dropping onto city, state or ZIP
                // writes the text unchanged through the last branch.
                SetAddress(text, "Insurance_Address");
                return;
            }
            else if (textBox != null)
            {
                textBox.Text = text;
            }
        }
        #endregion

        #region SetIds
        /// <summary>
        /// Splits on '/': one part goes to the box chosen by label, two or more parts go to member
        /// ID then group ID, and parts past the second are ignored. Example: "W123/G9" sets member
        /// "W123" and group "G9".
        /// </summary>
        protected void SetIds(string text, string label)
        {
            string[] texts = text.Split('/');
            if (texts.Length == 0)
                return;

            // An unmatched label leaves currentTextBox as it was, so a single part would go to
            // whatever box was last selected.
            if (label == "ID_Number")
                currentTextBox = _textBoxMemberID;
            else if (label == "Group_Number")
                currentTextBox = _textBoxGroupID;

            if (texts.Length == 1)
                currentTextBox.Text = texts[0];
            else
            {
                _textBoxMemberID.Text = texts[0];
                _textBoxGroupID.Text = texts[1];
            }
        }
        #endregion

        #region SetCopay
        /// <summary>
        /// Splits on '/': one part goes to the box chosen by label; otherwise parts fill primary,
        /// specialist and other in that order, e.g. "20/40/60" sets 20, 40 and 60. With "20/40" the
        /// other copay keeps its old text, and a fourth part is ignored.
        /// </summary>
        protected void SetCopay(string text, string label)
        {
            string[] texts = text.Split('/');
            if (texts.Length == 0)
                return;

            if (label == "Office_Copay")
                currentTextBox = _textBoxPrimaryCopay;
            else if (label == "Specialist_Copay")
                currentTextBox = _textBoxSpecialistCopay;
            else if (label == "Other_Copay")
                currentTextBox = _textBoxOtherCopay;

            if (texts.Length == 1)
                currentTextBox.Text = texts[0];
            else
            {
                _textBoxPrimaryCopay.Text = texts[0];
                if (texts.Length > 1)
                    _textBoxSpecialistCopay.Text = texts[1];
                if (texts.Length > 2)
                    _textBoxOtherCopay.Text = texts[2];
            }
        }
        #endregion

        #region SetAddress
        /// <summary>
        /// Splits a one-line address from its end at spaces or other separator characters into ZIP,
        /// state, city and street, and fills all four boxes only when both street and ZIP were
        /// found; otherwise the whole text goes to the box chosen by label.
        /// </summary>
        protected void SetAddress(string text, string label)
        {
            string address = String.Empty;
            string state = String.Empty;
            string city = String.Empty;
            string zip = String.Empty;
            if (label == "Insurance_Address")
                currentTextBox = textAddress;
            else if (label == "Insurance_City")
                currentTextBox = textCity;
            else if (label == "Insurance_State")
                currentTextBox = _textState;
            else if (label == "Insurance_Zip")
                currentTextBox = textZip;


            // lastIndex marks the end of the token being cut; it moves left to each separator so
            // each token lies between two separators.
            int lastIndex = text.Length;
            for (int x = text.Length - 1; x >= 0; x--)
            {
                // Trace "12 Main St Springfield IL 62704": the first separators from the right
                // give zip "62704", state "IL" and city "Springfield"; at the space before "St"
                // the street takes everything left of the city, "12 Main St".
                if (Char.IsSeparator(text[x]) || text[x] == ' ')
                {
                    string subText = text.Substring(x + 1, lastIndex - x - 1);
                    // Adjacent spaces or a trailing space cut an empty token, which leaves the
                    // slot empty, so the next token fills it instead.
                    if (String.IsNullOrEmpty(zip))
                        zip = subText;
                    else if (String.IsNullOrEmpty(state))
                        state = subText;
                    else if (String.IsNullOrEmpty(city))
                        city = subText;
                    else if (String.IsNullOrEmpty(address))
                    {
                        // The street keeps all remaining text, spaces included, so the loop stops
                        // here.
                        address = text.Substring(0, lastIndex);
                        break;
                    }
                    lastIndex = x;
                }
            }

            // Text with too few separators, such as "PO Box 12", never reaches the street slot, so
            // it is written unsplit to currentTextBox.
            if ((!String.IsNullOrEmpty(address)) && (!String.IsNullOrEmpty(zip)))
            {
                textAddress.Text = address;
                textCity.Text = city;
                _textState.Text = state;
                textZip.Text = zip;
            }
            else
                currentTextBox.Text = text;
        }
        #endregion

        #region text_Enter
        /// <summary>
        /// Records the focused box so later calls with a null target write there.
        /// </summary>
        private void text_Enter(object sender, EventArgs e)
        {
            this.currentTextBox = (PrmTextBox)sender;
        }
        #endregion

        #region text_DragDrop
        /// <summary>
        /// Uses the drop target, not the focused box, as the destination; non-text data is ignored.
        /// </summary>
        private void text_DragDrop(object sender, DragEventArgs e)
        {
            if (sender is PrmTextBox)
                if (e.Data.GetDataPresent(DataFormats.Text))
                {
                    SetCurrentControlText((PrmTextBox)sender, (string)e.Data.GetData(DataFormats.Text));
                }
        }
        #endregion

        #region text_DragEnter
        /// <summary>
        /// Offers a copy effect only for text data; other formats leave the effect unchanged.
        /// </summary>
        private void text_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.Text))
                e.Effect = DragDropEffects.Copy;
        }
        #endregion

        #endregion

        #region Dispose
        /// <summary>
        /// Releases the component container, then detaches every event handler and clears the child
        /// references before the base class disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                components = null;
            }
            // textZip is cleared inside this block, so on a second Dispose call the unhooking and
            // clearing are skipped.
            if (textZip != null)
            {
                // Removing a new delegate detaches the existing one because delegates compare
                // equal by target and method.
                this._textBoxGroupID.Enter -= new EventHandler(this.text_Enter);
                this._textBoxGroupID.DragDrop -= new DragEventHandler(this.text_DragDrop);
                this._textBoxGroupID.DragEnter -= new DragEventHandler(this.text_DragEnter);
                this._textBoxMemberID.Enter -= new EventHandler(this.text_Enter);
                this._textBoxMemberID.DragDrop -= new DragEventHandler(this.text_DragDrop);
                this._textBoxMemberID.DragEnter -= new DragEventHandler(this.text_DragEnter);
                this._textBoxOtherCopay.Enter -= new EventHandler(this.text_Enter);
                this._textBoxOtherCopay.DragDrop -= new DragEventHandler(this.text_DragDrop);
                this._textBoxOtherCopay.DragEnter -= new DragEventHandler(this.text_DragEnter);
                this._textBoxSpecialistCopay.Enter -= new EventHandler(this.text_Enter);
                this._textBoxSpecialistCopay.DragDrop -= new DragEventHandler(this.text_DragDrop);
                this._textBoxSpecialistCopay.DragEnter -= new DragEventHandler(this.text_DragEnter);
                this._textBoxPrimaryCopay.Enter -= new EventHandler(this.text_Enter);
                this._textBoxPrimaryCopay.DragDrop -= new DragEventHandler(this.text_DragDrop);
                this._textBoxPrimaryCopay.DragEnter -= new DragEventHandler(this.text_DragEnter);
                this.textInsurancePayer.Enter -= new EventHandler(this.text_Enter);
                this.textInsurancePayer.DragDrop -= new DragEventHandler(this.text_DragDrop);
                this.textInsurancePayer.DragEnter -= new DragEventHandler(this.text_DragEnter);
                this.textAddress.Enter -= new EventHandler(this.text_Enter);
                this.textAddress.DragDrop -= new DragEventHandler(this.text_DragDrop);
                this.textAddress.DragEnter -= new DragEventHandler(this.text_DragEnter);
                this.textZip.Enter -= new EventHandler(this.text_Enter);
                this.textZip.DragDrop -= new DragEventHandler(this.text_DragDrop);
                this.textZip.DragEnter -= new DragEventHandler(this.text_DragEnter);
                this._textState.Enter -= new EventHandler(this.text_Enter);
                this._textState.DragDrop -= new DragEventHandler(this.text_DragDrop);
                this._textState.DragEnter -= new DragEventHandler(this.text_DragEnter);
                this.textCity.Enter -= new EventHandler(this.text_Enter);
                this.textCity.DragDrop -= new DragEventHandler(this.text_DragDrop);
                this.textCity.DragEnter -= new DragEventHandler(this.text_DragEnter);
                this.textSubscriber.Enter -= new EventHandler(this.text_Enter);
                this.textSubscriber.DragDrop -= new DragEventHandler(this.text_DragDrop);
                this.textSubscriber.DragEnter -= new DragEventHandler(this.text_DragEnter);
                this._textBoxGroupID = null;
                this._labelGroupID = null;
                this._textBoxMemberID = null;
                this._labelMemberID = null;
                this._groupBoxInsuranceCopayAmount = null;
                this._textBoxOtherCopay = null;
                this._labelOtherCopay = null;
                this._textBoxSpecialistCopay = null;
                this._labelSpecialistCopay = null;
                this._textBoxPrimaryCopay = null;
                this._labelPrimaryCopay = null;
                this._labelInsurancePayerPlan = null;
                this._labelInsuranceSubscriber = null;
                this.textInsurancePayer = null;
                this.textAddress = null;
                this.labelAddress = null;
                this._labelZip = null;
                this._labelCity = null;
                this._labelState = null;
                this.textZip = null;
                this._textState = null;
                this.textCity = null;
                this.textSubscriber = null;
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._textBoxGroupID = new PrmTextBox();
            this._labelGroupID = new PrmLabel();
            this._textBoxMemberID = new PrmTextBox();
            this._labelMemberID = new PrmLabel();
            this._groupBoxInsuranceCopayAmount = new PrmGroupBox(this.components);
            this._textBoxOtherCopay = new PrmTextBox();
            this._labelOtherCopay = new PrmLabel();
            this._textBoxSpecialistCopay = new PrmTextBox();
            this._labelSpecialistCopay = new PrmLabel();
            this._textBoxPrimaryCopay = new PrmTextBox();
            this._labelPrimaryCopay = new PrmLabel();
            this._labelInsurancePayerPlan = new PrmLabel();
            this._labelInsuranceSubscriber = new PrmLabel();
            this.textInsurancePayer = new PrmTextBox();
            this.textAddress = new PrmTextBox();
            this.labelAddress = new PrmLabel();
            this._labelZip = new PrmLabel();
            this._labelCity = new PrmLabel();
            this._labelState = new PrmLabel();
            this.textZip = new PrmTextBox();
            this._textState = new PrmTextBox();
            this.textCity = new PrmTextBox();
            this.textSubscriber = new PrmTextBox();
            ((System.ComponentModel.ISupportInitialize)(this._textBoxGroupID)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._textBoxMemberID)).BeginInit();
            this._groupBoxInsuranceCopayAmount.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._textBoxOtherCopay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._textBoxSpecialistCopay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._textBoxPrimaryCopay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textInsurancePayer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textZip)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._textState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textCity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textSubscriber)).BeginInit();
            this.SuspendLayout();
            // 
            // _textBoxGroupID
            // 
            this._textBoxGroupID.AllowDrop = true;
            this._textBoxGroupID.ColumnName = "PersonInsurancePlan.PlanGroupID";
            this._textBoxGroupID.ControlContextKey = "PersonInsurancePlan.PlanGroupID";
            this._textBoxGroupID.Label = this._labelGroupID;
            this._textBoxGroupID.Location = new System.Drawing.Point(297, 142);
            this._textBoxGroupID.Margin = new System.Windows.Forms.Padding(4);
            this._textBoxGroupID.Mask = null;
            this._textBoxGroupID.Name = "_textBoxGroupID";
            this._textBoxGroupID.OnEnterValue = null;
            this._textBoxGroupID.Size = new System.Drawing.Size(263, 25);
            this._textBoxGroupID.TabIndex = 20;
            this._textBoxGroupID.DragDrop += new DragEventHandler(this.text_DragDrop);
            this._textBoxGroupID.DragEnter += new DragEventHandler(this.text_DragEnter);
            this._textBoxGroupID.Enter += new EventHandler(this.text_Enter);
            // 
            // _labelGroupID
            // 
            this._labelGroupID.AutoSize = true;
            this._labelGroupID.Location = new System.Drawing.Point(292, 121);
            this._labelGroupID.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._labelGroupID.Name = "_labelGroupID";
            this._labelGroupID.Size = new System.Drawing.Size(65, 17);
            this._labelGroupID.TabIndex = 23;
            this._labelGroupID.Text = "Group ID";
            this._labelGroupID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _textBoxMemberID
            // 
            this._textBoxMemberID.AllowDrop = true;
            this._textBoxMemberID.ColumnName = "PersonInsurancePlan.PlanMemberID";
            this._textBoxMemberID.ControlContextKey = "PersonInsurancePlan.PlanMemberID";
            this._textBoxMemberID.Label = this._labelMemberID;
            this._textBoxMemberID.Location = new System.Drawing.Point(297, 85);
            this._textBoxMemberID.Margin = new System.Windows.Forms.Padding(4);
            this._textBoxMemberID.Mask = null;
            this._textBoxMemberID.Name = "_textBoxMemberID";
            this._textBoxMemberID.OnEnterValue = null;
            this._textBoxMemberID.Size = new System.Drawing.Size(263, 25);
            this._textBoxMemberID.TabIndex = 19;
            this._textBoxMemberID.DragDrop += new DragEventHandler(this.text_DragDrop);
            this._textBoxMemberID.DragEnter += new DragEventHandler(this.text_DragEnter);
            this._textBoxMemberID.Enter += new EventHandler(this.text_Enter);
            // 
            // _labelMemberID
            // 
            this._labelMemberID.AutoSize = true;
            this._labelMemberID.Location = new System.Drawing.Point(293, 63);
            this._labelMemberID.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._labelMemberID.Name = "_labelMemberID";
            this._labelMemberID.Size = new System.Drawing.Size(76, 17);
            this._labelMemberID.TabIndex = 22;
            this._labelMemberID.Text = "Member ID";
            this._labelMemberID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _groupBoxInsuranceCopayAmount
            // 
            this._groupBoxInsuranceCopayAmount.Controls.Add(this._textBoxOtherCopay);
            this._groupBoxInsuranceCopayAmount.Controls.Add(this._labelOtherCopay);
            this._groupBoxInsuranceCopayAmount.Controls.Add(this._textBoxSpecialistCopay);
            this._groupBoxInsuranceCopayAmount.Controls.Add(this._labelSpecialistCopay);
            this._groupBoxInsuranceCopayAmount.Controls.Add(this._textBoxPrimaryCopay);
            this._groupBoxInsuranceCopayAmount.Controls.Add(this._labelPrimaryCopay);
            this._groupBoxInsuranceCopayAmount.Location = new System.Drawing.Point(568, 4);
            this._groupBoxInsuranceCopayAmount.Margin = new System.Windows.Forms.Padding(4);
            this._groupBoxInsuranceCopayAmount.Name = "_groupBoxInsuranceCopayAmount";
            this._groupBoxInsuranceCopayAmount.Padding = new System.Windows.Forms.Padding(4);
            this._groupBoxInsuranceCopayAmount.Size = new System.Drawing.Size(192, 128);
            this._groupBoxInsuranceCopayAmount.TabIndex = 21;
            this._groupBoxInsuranceCopayAmount.TabStop = false;
            this._groupBoxInsuranceCopayAmount.Text = "Insurance Copay Amount";
            // 
            // _textBoxOtherCopay
            // 
            this._textBoxOtherCopay.AllowDrop = true;
            this._textBoxOtherCopay.ColumnName = "PersonInsurancePlan.CopayOther";
            this._textBoxOtherCopay.ControlContextKey = "PersonInsurancePlan.CopayOther";
            this._textBoxOtherCopay.InputDataFormatting = cyviRix.Prm.Client.UI.BaseControls.InputDataFormattingType.DecimalOnly;
            this._textBoxOtherCopay.Label = this._labelOtherCopay;
            this._textBoxOtherCopay.Location = new System.Drawing.Point(91, 94);
            this._textBoxOtherCopay.Margin = new System.Windows.Forms.Padding(4);
            this._textBoxOtherCopay.Mask = null;
            this._textBoxOtherCopay.Name = "_textBoxOtherCopay";
            this._textBoxOtherCopay.OnEnterValue = null;
            this._textBoxOtherCopay.Size = new System.Drawing.Size(91, 25);
            this._textBoxOtherCopay.TabIndex = 5;
            this._textBoxOtherCopay.DragDrop += new DragEventHandler(this.text_DragDrop);
            this._textBoxOtherCopay.DragEnter += new DragEventHandler(this.text_DragEnter);
            this._textBoxOtherCopay.Enter += new EventHandler(this.text_Enter);
            // 
            // _labelOtherCopay
            // 
            this._labelOtherCopay.AutoSize = true;
            this._labelOtherCopay.Location = new System.Drawing.Point(16, 94);
            this._labelOtherCopay.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._labelOtherCopay.Name = "_labelOtherCopay";
            this._labelOtherCopay.Size = new System.Drawing.Size(44, 17);
            this._labelOtherCopay.TabIndex = 4;
            this._labelOtherCopay.Text = "Other";
            this._labelOtherCopay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _textBoxSpecialistCopay
            // 
            this._textBoxSpecialistCopay.AllowDrop = true;
            this._textBoxSpecialistCopay.ColumnName = "PersonInsurancePlan.CopaySpecialist";
            this._textBoxSpecialistCopay.ControlContextKey = "PersonInsurancePlan.CopaySpecialist";
            this._textBoxSpecialistCopay.InputDataFormatting = cyviRix.Prm.Client.UI.BaseControls.InputDataFormattingType.DecimalOnly;
            this._textBoxSpecialistCopay.Label = this._labelSpecialistCopay;
            this._textBoxSpecialistCopay.Location = new System.Drawing.Point(91, 59);
            this._textBoxSpecialistCopay.Margin = new System.Windows.Forms.Padding(4);
            this._textBoxSpecialistCopay.Mask = null;
            this._textBoxSpecialistCopay.Name = "_textBoxSpecialistCopay";
            this._textBoxSpecialistCopay.OnEnterValue = null;
            this._textBoxSpecialistCopay.Size = new System.Drawing.Size(91, 25);
            this._textBoxSpecialistCopay.TabIndex = 3;
            this._textBoxSpecialistCopay.DragDrop += new DragEventHandler(this.text_DragDrop);
            this._textBoxSpecialistCopay.DragEnter += new DragEventHandler(this.text_DragEnter);
            this._textBoxSpecialistCopay.Enter += new EventHandler(this.text_Enter);
            // 
            // _labelSpecialistCopay
            // 
            this._labelSpecialistCopay.AutoSize = true;
            this._labelSpecialistCopay.Location = new System.Drawing.Point(16, 59);
            this._labelSpecialistCopay.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._labelSpecialistCopay.Name = "_labelSpecialistCopay";
            this._labelSpecialistCopay.Size = new System.Drawing.Size(68, 17);
            this._labelSpecialistCopay.TabIndex = 2;
            this._labelSpecialistCopay.Text = "Specialist";
            this._labelSpecialistCopay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _textBoxPrimaryCopay
            // 
            this._textBoxPrimaryCopay.AllowDrop = true;
            this._textBoxPrimaryCopay.ColumnName = "PersonInsurancePlan.CopayPrimary";
            this._textBoxPrimaryCopay.ControlContextKey = "PersonInsurancePlan.CopayPrimary";
            this._textBoxPrimaryCopay.InputDataFormatting = cyviRix.Prm.Client.UI.BaseControls.InputDataFormattingType.DecimalOnly;
            this._textBoxPrimaryCopay.Label = this._labelPrimaryCopay;
            this._textBoxPrimaryCopay.Location = new System.Drawing.Point(91, 25);
            this._textBoxPrimaryCopay.Margin = new System.Windows.Forms.Padding(4);
            this._textBoxPrimaryCopay.Mask = null;
            this._textBoxPrimaryCopay.Name = "_textBoxPrimaryCopay";
            this._textBoxPrimaryCopay.OnEnterValue = null;
            this._textBoxPrimaryCopay.Size = new System.Drawing.Size(91, 25);
            this._textBoxPrimaryCopay.TabIndex = 1;
            this._textBoxPrimaryCopay.DragDrop += new DragEventHandler(this.text_DragDrop);
            this._textBoxPrimaryCopay.DragEnter += new DragEventHandler(this.text_DragEnter);
            this._textBoxPrimaryCopay.Enter += new EventHandler(this.text_Enter);
            // 
            // _labelPrimaryCopay
            // 
            this._labelPrimaryCopay.AutoSize = true;
            this._labelPrimaryCopay.Location = new System.Drawing.Point(16, 25);
            this._labelPrimaryCopay.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._labelPrimaryCopay.Name = "_labelPrimaryCopay";
            this._labelPrimaryCopay.Size = new System.Drawing.Size(56, 17);
            this._labelPrimaryCopay.TabIndex = 0;
            this._labelPrimaryCopay.Text = "Primary";
            this._labelPrimaryCopay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelInsurancePayerPlan
            // 
            this._labelInsurancePayerPlan.AutoSize = true;
            this._labelInsurancePayerPlan.Location = new System.Drawing.Point(4, 7);
            this._labelInsurancePayerPlan.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._labelInsurancePayerPlan.Name = "_labelInsurancePayerPlan";
            this._labelInsurancePayerPlan.Size = new System.Drawing.Size(184, 17);
            this._labelInsurancePayerPlan.TabIndex = 18;
            this._labelInsurancePayerPlan.Text = "Insurance Payer/Plan Name";
            this._labelInsurancePayerPlan.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelInsuranceSubscriber
            // 
            this._labelInsuranceSubscriber.AutoSize = true;
            this._labelInsuranceSubscriber.Location = new System.Drawing.Point(293, 7);
            this._labelInsuranceSubscriber.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._labelInsuranceSubscriber.Name = "_labelInsuranceSubscriber";
            this._labelInsuranceSubscriber.Size = new System.Drawing.Size(142, 17);
            this._labelInsuranceSubscriber.TabIndex = 17;
            this._labelInsuranceSubscriber.Text = "Insurance Subscriber";
            this._labelInsuranceSubscriber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textInsurancePayer
            // 
            this.textInsurancePayer.AllowDrop = true;
            this.textInsurancePayer.ColumnName = null;
            this.textInsurancePayer.ControlContextKey = null;
            this.textInsurancePayer.Label = this._labelInsurancePayerPlan;
            this.textInsurancePayer.Location = new System.Drawing.Point(4, 28);
            this.textInsurancePayer.Margin = new System.Windows.Forms.Padding(4);
            this.textInsurancePayer.Mask = null;
            this.textInsurancePayer.Name = "textInsurancePayer";
            this.textInsurancePayer.OnEnterValue = null;
            this.textInsurancePayer.Size = new System.Drawing.Size(271, 25);
            this.textInsurancePayer.TabIndex = 24;
            this.textInsurancePayer.DragDrop += new DragEventHandler(this.text_DragDrop);
            this.textInsurancePayer.DragEnter += new DragEventHandler(this.text_DragEnter);
            this.textInsurancePayer.Enter += new EventHandler(this.text_Enter);
            // 
            // textAddress
            // 
            this.textAddress.AllowDrop = true;
            this.textAddress.ColumnName = null;
            this.textAddress.ControlContextKey = null;
            this.textAddress.Label = this.labelAddress;
            this.textAddress.Location = new System.Drawing.Point(4, 85);
            this.textAddress.Margin = new System.Windows.Forms.Padding(4);
            this.textAddress.Mask = null;
            this.textAddress.Name = "textAddress";
            this.textAddress.OnEnterValue = null;
            this.textAddress.Size = new System.Drawing.Size(271, 25);
            this.textAddress.TabIndex = 26;
            this.textAddress.DragDrop += new DragEventHandler(this.text_DragDrop);
            this.textAddress.DragEnter += new DragEventHandler(this.text_DragEnter);
            this.textAddress.Enter += new EventHandler(this.text_Enter);
            // 
            // labelAddress
            // 
            this.labelAddress.AutoSize = true;
            this.labelAddress.Location = new System.Drawing.Point(4, 63);
            this.labelAddress.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelAddress.Name = "labelAddress";
            this.labelAddress.Size = new System.Drawing.Size(60, 17);
            this.labelAddress.TabIndex = 25;
            this.labelAddress.Text = "Address";
            this.labelAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelZip
            // 
            this._labelZip.AutoSize = true;
            this._labelZip.Location = new System.Drawing.Point(179, 121);
            this._labelZip.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._labelZip.Name = "_labelZip";
            this._labelZip.Size = new System.Drawing.Size(28, 17);
            this._labelZip.TabIndex = 35;
            this._labelZip.Text = "ZIP";
            this._labelZip.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelCity
            // 
            this._labelCity.AutoSize = true;
            this._labelCity.Location = new System.Drawing.Point(4, 121);
            this._labelCity.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._labelCity.Name = "_labelCity";
            this._labelCity.Size = new System.Drawing.Size(31, 17);
            this._labelCity.TabIndex = 34;
            this._labelCity.Text = "City";
            this._labelCity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelState
            // 
            this._labelState.AutoSize = true;
            this._labelState.Location = new System.Drawing.Point(117, 121);
            this._labelState.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._labelState.Name = "_labelState";
            this._labelState.Size = new System.Drawing.Size(41, 17);
            this._labelState.TabIndex = 33;
            this._labelState.Text = "State";
            this._labelState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textZip
            // 
            this.textZip.ColumnName = "PlanZip";
            this.textZip.ControlContextKey = "PlanZip";
            this.textZip.Location = new System.Drawing.Point(179, 142);
            this.textZip.Margin = new System.Windows.Forms.Padding(4);
            this.textZip.Mask = null;
            this.textZip.Name = "textZip";
            this.textZip.OnEnterValue = null;
            this.textZip.Size = new System.Drawing.Size(96, 25);
            this.textZip.TabIndex = 32;
            this.textZip.DragDrop += new DragEventHandler(this.text_DragDrop);
            this.textZip.DragEnter += new DragEventHandler(this.text_DragEnter);
            this.textZip.Enter += new EventHandler(this.text_Enter);
            // 
            // _textState
            // 
            this._textState.ColumnName = "PlanState";
            this._textState.ControlContextKey = "PlanState";
            this._textState.Label = this._labelState;
            this._textState.Location = new System.Drawing.Point(121, 142);
            this._textState.Margin = new System.Windows.Forms.Padding(4);
            this._textState.Mask = null;
            this._textState.Name = "_textState";
            this._textState.OnEnterValue = null;
            this._textState.Size = new System.Drawing.Size(49, 25);
            this._textState.TabIndex = 31;
            this._textState.DragDrop += new DragEventHandler(this.text_DragDrop);
            this._textState.DragEnter += new DragEventHandler(this.text_DragEnter);
            this._textState.Enter += new EventHandler(this.text_Enter);
            // 
            // textCity
            // 
            this.textCity.AllowDrop = true;
            this.textCity.ColumnName = "PlanCity";
            this.textCity.ControlContextKey = "PlanCity";
            this.textCity.Label = this._labelCity;
            this.textCity.Location = new System.Drawing.Point(8, 142);
            this.textCity.Margin = new System.Windows.Forms.Padding(4);
            this.textCity.Mask = null;
            this.textCity.Name = "textCity";
            this.textCity.OnEnterValue = null;
            this.textCity.Size = new System.Drawing.Size(105, 25);
            this.textCity.TabIndex = 30;
            this.textCity.DragDrop += new DragEventHandler(this.text_DragDrop);
            this.textCity.DragEnter += new DragEventHandler(this.text_DragEnter);
            this.textCity.Enter += new EventHandler(this.text_Enter);
            // 
            // textSubscriber
            // 
            this.textSubscriber.AllowDrop = true;
            this.textSubscriber.ColumnName = null;
            this.textSubscriber.ControlContextKey = null;
            this.textSubscriber.Label = this._labelInsuranceSubscriber;
            this.textSubscriber.Location = new System.Drawing.Point(296, 28);
            this.textSubscriber.Margin = new System.Windows.Forms.Padding(4);
            this.textSubscriber.Mask = null;
            this.textSubscriber.Name = "textSubscriber";
            this.textSubscriber.OnEnterValue = null;
            this.textSubscriber.Size = new System.Drawing.Size(264, 25);
            this.textSubscriber.TabIndex = 36;
            this.textSubscriber.DragDrop += new DragEventHandler(this.text_DragDrop);
            this.textSubscriber.DragEnter += new DragEventHandler(this.text_DragEnter);
            this.textSubscriber.Enter += new EventHandler(this.text_Enter);
            // 
            // CSSNControlInsuranceOCR
            // 
            this.Controls.Add(this.textSubscriber);
            this.Controls.Add(this._labelZip);
            this.Controls.Add(this._labelCity);
            this.Controls.Add(this._labelState);
            this.Controls.Add(this.textZip);
            this.Controls.Add(this._textState);
            this.Controls.Add(this.textCity);
            this.Controls.Add(this.textAddress);
            this.Controls.Add(this.labelAddress);
            this.Controls.Add(this.textInsurancePayer);
            this.Controls.Add(this._textBoxGroupID);
            this.Controls.Add(this._labelGroupID);
            this.Controls.Add(this._textBoxMemberID);
            this.Controls.Add(this._labelMemberID);
            this.Controls.Add(this._groupBoxInsuranceCopayAmount);
            this.Controls.Add(this._labelInsurancePayerPlan);
            this.Controls.Add(this._labelInsuranceSubscriber);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ControlInsuranceOCR2";
            this.Size = new System.Drawing.Size(764, 185);
            ((System.ComponentModel.ISupportInitialize)(this._textBoxGroupID)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._textBoxMemberID)).EndInit();
            this._groupBoxInsuranceCopayAmount.ResumeLayout(false);
            this._groupBoxInsuranceCopayAmount.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._textBoxOtherCopay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._textBoxSpecialistCopay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._textBoxPrimaryCopay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textInsurancePayer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textZip)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._textState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textCity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textSubscriber)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Container created in InitializeComponent and passed to the copay group box; Dispose
        /// releases it.
        /// </summary>
        private IContainer components;
        private PrmTextBox _textBoxGroupID;
        private PrmLabel _labelGroupID;
        private PrmTextBox _textBoxMemberID;
        private PrmLabel _labelMemberID;
        private PrmGroupBox _groupBoxInsuranceCopayAmount;
        private PrmTextBox _textBoxOtherCopay;
        private PrmLabel _labelOtherCopay;
        private PrmTextBox _textBoxSpecialistCopay;
        private PrmLabel _labelSpecialistCopay;
        private PrmTextBox _textBoxPrimaryCopay;
        private PrmLabel _labelPrimaryCopay;
        private PrmLabel _labelInsurancePayerPlan;
        private PrmLabel _labelInsuranceSubscriber;
        /// <summary>
        /// Payer, address and subscriber boxes have no column binding set, unlike the ID, copay,
        /// city, state and ZIP boxes.
        /// </summary>
        private PrmTextBox textInsurancePayer;
        private PrmTextBox textAddress;
        private PrmLabel labelAddress;
        private PrmLabel _labelZip;
        private PrmLabel _labelCity;
        private PrmLabel _labelState;
        private PrmTextBox textZip;
        private PrmTextBox _textState;
        private PrmTextBox textCity;
        private PrmTextBox textSubscriber;
    }
}
