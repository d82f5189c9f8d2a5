namespace cyviRix.Prm.AddIns
{
    partial class CSSNControlDriverLicenseOCR
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._labelZip = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this._labelCity = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this._labelState = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.textZip = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.textState = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.textCity = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.textAddress1 = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.labelAddress = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.labelLastName = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.labelFirstName = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.labelMiddleName = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.textLastName = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.textMiddleName = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.textFirstName = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.textAddress2 = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.labelSuffix = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.textSuffix = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.textGender = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.labelGender = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.textSocialSecurityNumber = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.labelSocialSecurityNumber = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.textDLNumber = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.labelDLNumber = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.labelDriverLicense = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.textDLState = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.labelDLState = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.textBirthdate = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.labelBirthdate = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.inkPhoto = new cyviRix.Prm.Client.UI.BaseControls.ControlGraphicNoteInk();
            this.radioNoPhoto = new cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton();
            this.radioUsePhoto = new cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton();
            this.labBarcodeRead = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            ((System.ComponentModel.ISupportInitialize)(this.textZip)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textCity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textAddress1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textLastName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textMiddleName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textFirstName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textAddress2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textSuffix)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textGender)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textSocialSecurityNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textDLNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textDLState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBirthdate)).BeginInit();
            this.SuspendLayout();
            // 
            // _labelZip
            // 
            this._labelZip.AutoSize = true;
            this._labelZip.Location = new System.Drawing.Point(289, 155);
            this._labelZip.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._labelZip.Name = "_labelZip";
            this._labelZip.Size = new System.Drawing.Size(24, 13);
            this._labelZip.TabIndex = 43;
            this._labelZip.Text = "ZIP";
            this._labelZip.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelCity
            // 
            this._labelCity.AutoSize = true;
            this._labelCity.Location = new System.Drawing.Point(0, 155);
            this._labelCity.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._labelCity.Name = "_labelCity";
            this._labelCity.Size = new System.Drawing.Size(24, 13);
            this._labelCity.TabIndex = 42;
            this._labelCity.Text = "City";
            this._labelCity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelState
            // 
            this._labelState.AutoSize = true;
            this._labelState.Location = new System.Drawing.Point(212, 155);
            this._labelState.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._labelState.Name = "_labelState";
            this._labelState.Size = new System.Drawing.Size(32, 13);
            this._labelState.TabIndex = 41;
            this._labelState.Text = "State";
            this._labelState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textZip
            // 
            this.textZip.ColumnName = "PlanZip";
            this.textZip.ControlContextKey = "PlanZip";
            this.textZip.Location = new System.Drawing.Point(293, 176);
            this.textZip.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textZip.Mask = null;
            this.textZip.Name = "textZip";
            this.textZip.OnEnterValue = null;
            this.textZip.Size = new System.Drawing.Size(96, 25);
            this.textZip.TabIndex = 40;
            this.textZip.DragDrop += new System.Windows.Forms.DragEventHandler(this.text_DragDrop);
            this.textZip.Enter += new System.EventHandler(this.text_Enter);
            this.textZip.DragEnter += new System.Windows.Forms.DragEventHandler(this.text_DragEnter);
            // 
            // textState
            // 
            this.textState.ColumnName = "PlanState";
            this.textState.ControlContextKey = "PlanState";
            this.textState.Label = this._labelState;
            this.textState.Location = new System.Drawing.Point(216, 176);
            this.textState.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textState.Mask = null;
            this.textState.Name = "textState";
            this.textState.OnEnterValue = null;
            this.textState.Size = new System.Drawing.Size(69, 25);
            this.textState.TabIndex = 39;
            this.textState.DragDrop += new System.Windows.Forms.DragEventHandler(this.text_DragDrop);
            this.textState.Enter += new System.EventHandler(this.text_Enter);
            this.textState.DragEnter += new System.Windows.Forms.DragEventHandler(this.text_DragEnter);
            // 
            // textCity
            // 
            this.textCity.AllowDrop = true;
            this.textCity.ColumnName = "PlanCity";
            this.textCity.ControlContextKey = "PlanCity";
            this.textCity.Label = this._labelCity;
            this.textCity.Location = new System.Drawing.Point(4, 176);
            this.textCity.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textCity.Mask = null;
            this.textCity.Name = "textCity";
            this.textCity.OnEnterValue = null;
            this.textCity.Size = new System.Drawing.Size(196, 25);
            this.textCity.TabIndex = 38;
            this.textCity.DragDrop += new System.Windows.Forms.DragEventHandler(this.text_DragDrop);
            this.textCity.Enter += new System.EventHandler(this.text_Enter);
            this.textCity.DragEnter += new System.Windows.Forms.DragEventHandler(this.text_DragEnter);
            // 
            // textAddress1
            // 
            this.textAddress1.AllowDrop = true;
            this.textAddress1.ColumnName = null;
            this.textAddress1.ControlContextKey = null;
            this.textAddress1.Label = this.labelAddress;
            this.textAddress1.Location = new System.Drawing.Point(4, 87);
            this.textAddress1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textAddress1.Mask = null;
            this.textAddress1.Name = "textAddress1";
            this.textAddress1.OnEnterValue = null;
            this.textAddress1.Size = new System.Drawing.Size(385, 25);
            this.textAddress1.TabIndex = 37;
            this.textAddress1.DragDrop += new System.Windows.Forms.DragEventHandler(this.text_DragDrop);
            this.textAddress1.Enter += new System.EventHandler(this.text_Enter);
            this.textAddress1.DragEnter += new System.Windows.Forms.DragEventHandler(this.text_DragEnter);
            // 
            // labelAddress
            // 
            this.labelAddress.AutoSize = true;
            this.labelAddress.Location = new System.Drawing.Point(4, 66);
            this.labelAddress.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelAddress.Name = "labelAddress";
            this.labelAddress.Size = new System.Drawing.Size(45, 13);
            this.labelAddress.TabIndex = 36;
            this.labelAddress.Text = "Address";
            this.labelAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelLastName
            // 
            this.labelLastName.AutoSize = true;
            this.labelLastName.Location = new System.Drawing.Point(228, 9);
            this.labelLastName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLastName.Name = "labelLastName";
            this.labelLastName.Size = new System.Drawing.Size(58, 13);
            this.labelLastName.TabIndex = 49;
            this.labelLastName.Text = "Last Name";
            this.labelLastName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelFirstName
            // 
            this.labelFirstName.AutoSize = true;
            this.labelFirstName.Location = new System.Drawing.Point(4, 9);
            this.labelFirstName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelFirstName.Name = "labelFirstName";
            this.labelFirstName.Size = new System.Drawing.Size(57, 13);
            this.labelFirstName.TabIndex = 48;
            this.labelFirstName.Text = "First Name";
            this.labelFirstName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelMiddleName
            // 
            this.labelMiddleName.AutoSize = true;
            this.labelMiddleName.Location = new System.Drawing.Point(113, 9);
            this.labelMiddleName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelMiddleName.Name = "labelMiddleName";
            this.labelMiddleName.Size = new System.Drawing.Size(69, 13);
            this.labelMiddleName.TabIndex = 47;
            this.labelMiddleName.Text = "Middle Name";
            this.labelMiddleName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textLastName
            // 
            this.textLastName.ColumnName = "PlanZip";
            this.textLastName.ControlContextKey = "PlanZip";
            this.textLastName.Location = new System.Drawing.Point(229, 31);
            this.textLastName.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textLastName.Mask = null;
            this.textLastName.Name = "textLastName";
            this.textLastName.OnEnterValue = null;
            this.textLastName.Size = new System.Drawing.Size(105, 25);
            this.textLastName.TabIndex = 46;
            this.textLastName.DragDrop += new System.Windows.Forms.DragEventHandler(this.text_DragDrop);
            this.textLastName.Enter += new System.EventHandler(this.text_Enter);
            this.textLastName.DragEnter += new System.Windows.Forms.DragEventHandler(this.text_DragEnter);
            // 
            // textMiddleName
            // 
            this.textMiddleName.ColumnName = "PlanState";
            this.textMiddleName.ControlContextKey = "PlanState";
            this.textMiddleName.Label = this.labelMiddleName;
            this.textMiddleName.Location = new System.Drawing.Point(117, 31);
            this.textMiddleName.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textMiddleName.Mask = null;
            this.textMiddleName.Name = "textMiddleName";
            this.textMiddleName.OnEnterValue = null;
            this.textMiddleName.Size = new System.Drawing.Size(100, 25);
            this.textMiddleName.TabIndex = 45;
            this.textMiddleName.DragDrop += new System.Windows.Forms.DragEventHandler(this.text_DragDrop);
            this.textMiddleName.Enter += new System.EventHandler(this.text_Enter);
            this.textMiddleName.DragEnter += new System.Windows.Forms.DragEventHandler(this.text_DragEnter);
            // 
            // textFirstName
            // 
            this.textFirstName.AllowDrop = true;
            this.textFirstName.ColumnName = "PlanCity";
            this.textFirstName.ControlContextKey = "PlanCity";
            this.textFirstName.Label = this.labelFirstName;
            this.textFirstName.Location = new System.Drawing.Point(4, 31);
            this.textFirstName.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textFirstName.Mask = null;
            this.textFirstName.Name = "textFirstName";
            this.textFirstName.OnEnterValue = null;
            this.textFirstName.Size = new System.Drawing.Size(105, 25);
            this.textFirstName.TabIndex = 44;
            this.textFirstName.DragDrop += new System.Windows.Forms.DragEventHandler(this.text_DragDrop);
            this.textFirstName.Enter += new System.EventHandler(this.text_Enter);
            this.textFirstName.DragEnter += new System.Windows.Forms.DragEventHandler(this.text_DragEnter);
            // 
            // textAddress2
            // 
            this.textAddress2.AllowDrop = true;
            this.textAddress2.ColumnName = null;
            this.textAddress2.ControlContextKey = null;
            this.textAddress2.Label = this.labelAddress;
            this.textAddress2.Location = new System.Drawing.Point(4, 119);
            this.textAddress2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textAddress2.Mask = null;
            this.textAddress2.Name = "textAddress2";
            this.textAddress2.OnEnterValue = null;
            this.textAddress2.Size = new System.Drawing.Size(385, 25);
            this.textAddress2.TabIndex = 51;
            this.textAddress2.DragDrop += new System.Windows.Forms.DragEventHandler(this.text_DragDrop);
            this.textAddress2.Enter += new System.EventHandler(this.text_Enter);
            this.textAddress2.DragEnter += new System.Windows.Forms.DragEventHandler(this.text_DragEnter);
            // 
            // labelSuffix
            // 
            this.labelSuffix.AutoSize = true;
            this.labelSuffix.Location = new System.Drawing.Point(341, 9);
            this.labelSuffix.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelSuffix.Name = "labelSuffix";
            this.labelSuffix.Size = new System.Drawing.Size(33, 13);
            this.labelSuffix.TabIndex = 53;
            this.labelSuffix.Text = "Suffix";
            this.labelSuffix.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textSuffix
            // 
            this.textSuffix.ColumnName = "PlanZip";
            this.textSuffix.ControlContextKey = "PlanZip";
            this.textSuffix.Location = new System.Drawing.Point(343, 31);
            this.textSuffix.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textSuffix.Mask = null;
            this.textSuffix.Name = "textSuffix";
            this.textSuffix.OnEnterValue = null;
            this.textSuffix.Size = new System.Drawing.Size(47, 25);
            this.textSuffix.TabIndex = 52;
            this.textSuffix.DragDrop += new System.Windows.Forms.DragEventHandler(this.text_DragDrop);
            this.textSuffix.Enter += new System.EventHandler(this.text_Enter);
            this.textSuffix.DragEnter += new System.Windows.Forms.DragEventHandler(this.text_DragEnter);
            // 
            // textGender
            // 
            this.textGender.AllowDrop = true;
            this.textGender.ColumnName = null;
            this.textGender.ControlContextKey = null;
            this.textGender.Label = this.labelGender;
            this.textGender.Location = new System.Drawing.Point(427, 31);
            this.textGender.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textGender.Mask = null;
            this.textGender.Name = "textGender";
            this.textGender.OnEnterValue = null;
            this.textGender.Size = new System.Drawing.Size(68, 25);
            this.textGender.TabIndex = 55;
            this.textGender.DragDrop += new System.Windows.Forms.DragEventHandler(this.text_DragDrop);
            this.textGender.Enter += new System.EventHandler(this.text_Enter);
            this.textGender.DragEnter += new System.Windows.Forms.DragEventHandler(this.text_DragEnter);
            // 
            // labelGender
            // 
            this.labelGender.AutoSize = true;
            this.labelGender.Location = new System.Drawing.Point(427, 9);
            this.labelGender.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelGender.Name = "labelGender";
            this.labelGender.Size = new System.Drawing.Size(42, 13);
            this.labelGender.TabIndex = 54;
            this.labelGender.Text = "Gender";
            this.labelGender.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textSocialSecurityNumber
            // 
            this.textSocialSecurityNumber.AllowDrop = true;
            this.textSocialSecurityNumber.ColumnName = null;
            this.textSocialSecurityNumber.ControlContextKey = null;
            this.textSocialSecurityNumber.Label = this.labelSocialSecurityNumber;
            this.textSocialSecurityNumber.Location = new System.Drawing.Point(427, 87);
            this.textSocialSecurityNumber.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textSocialSecurityNumber.Mask = null;
            this.textSocialSecurityNumber.Name = "textSocialSecurityNumber";
            this.textSocialSecurityNumber.OnEnterValue = null;
            this.textSocialSecurityNumber.Size = new System.Drawing.Size(184, 25);
            this.textSocialSecurityNumber.TabIndex = 57;
            this.textSocialSecurityNumber.DragDrop += new System.Windows.Forms.DragEventHandler(this.text_DragDrop);
            this.textSocialSecurityNumber.Enter += new System.EventHandler(this.text_Enter);
            this.textSocialSecurityNumber.DragEnter += new System.Windows.Forms.DragEventHandler(this.text_DragEnter);
            // 
            // labelSocialSecurityNumber
            // 
            this.labelSocialSecurityNumber.AutoSize = true;
            this.labelSocialSecurityNumber.Location = new System.Drawing.Point(427, 66);
            this.labelSocialSecurityNumber.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelSocialSecurityNumber.Name = "labelSocialSecurityNumber";
            this.labelSocialSecurityNumber.Size = new System.Drawing.Size(117, 13);
            this.labelSocialSecurityNumber.TabIndex = 56;
            this.labelSocialSecurityNumber.Text = "Social Security Number";
            this.labelSocialSecurityNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textDLNumber
            // 
            this.textDLNumber.AllowDrop = true;
            this.textDLNumber.ColumnName = null;
            this.textDLNumber.ControlContextKey = null;
            this.textDLNumber.Label = this.labelDLNumber;
            this.textDLNumber.Location = new System.Drawing.Point(483, 176);
            this.textDLNumber.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textDLNumber.Mask = null;
            this.textDLNumber.Name = "textDLNumber";
            this.textDLNumber.OnEnterValue = null;
            this.textDLNumber.Size = new System.Drawing.Size(128, 25);
            this.textDLNumber.TabIndex = 59;
            this.textDLNumber.DragDrop += new System.Windows.Forms.DragEventHandler(this.text_DragDrop);
            this.textDLNumber.Enter += new System.EventHandler(this.text_Enter);
            this.textDLNumber.DragEnter += new System.Windows.Forms.DragEventHandler(this.text_DragEnter);
            // 
            // labelDLNumber
            // 
            this.labelDLNumber.AutoSize = true;
            this.labelDLNumber.Location = new System.Drawing.Point(483, 155);
            this.labelDLNumber.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelDLNumber.Name = "labelDLNumber";
            this.labelDLNumber.Size = new System.Drawing.Size(44, 13);
            this.labelDLNumber.TabIndex = 62;
            this.labelDLNumber.Text = "Number";
            this.labelDLNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelDriverLicense
            // 
            this.labelDriverLicense.AutoSize = true;
            this.labelDriverLicense.Location = new System.Drawing.Point(427, 130);
            this.labelDriverLicense.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelDriverLicense.Name = "labelDriverLicense";
            this.labelDriverLicense.Size = new System.Drawing.Size(75, 13);
            this.labelDriverLicense.TabIndex = 58;
            this.labelDriverLicense.Text = "Driver License";
            this.labelDriverLicense.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textDLState
            // 
            this.textDLState.AllowDrop = true;
            this.textDLState.ColumnName = null;
            this.textDLState.ControlContextKey = null;
            this.textDLState.Label = this.labelDLState;
            this.textDLState.Location = new System.Drawing.Point(427, 176);
            this.textDLState.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textDLState.Mask = null;
            this.textDLState.Name = "textDLState";
            this.textDLState.OnEnterValue = null;
            this.textDLState.Size = new System.Drawing.Size(48, 25);
            this.textDLState.TabIndex = 60;
            this.textDLState.DragDrop += new System.Windows.Forms.DragEventHandler(this.text_DragDrop);
            this.textDLState.Enter += new System.EventHandler(this.text_Enter);
            this.textDLState.DragEnter += new System.Windows.Forms.DragEventHandler(this.text_DragEnter);
            // 
            // labelDLState
            // 
            this.labelDLState.AutoSize = true;
            this.labelDLState.Location = new System.Drawing.Point(427, 155);
            this.labelDLState.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelDLState.Name = "labelDLState";
            this.labelDLState.Size = new System.Drawing.Size(32, 13);
            this.labelDLState.TabIndex = 61;
            this.labelDLState.Text = "State";
            this.labelDLState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBirthdate
            // 
            this.textBirthdate.AllowDrop = true;
            this.textBirthdate.ColumnName = null;
            this.textBirthdate.ControlContextKey = null;
            this.textBirthdate.Label = this.labelBirthdate;
            this.textBirthdate.Location = new System.Drawing.Point(503, 31);
            this.textBirthdate.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textBirthdate.Mask = null;
            this.textBirthdate.Name = "textBirthdate";
            this.textBirthdate.OnEnterValue = null;
            this.textBirthdate.Size = new System.Drawing.Size(108, 25);
            this.textBirthdate.TabIndex = 64;
            // 
            // labelBirthdate
            // 
            this.labelBirthdate.AutoSize = true;
            this.labelBirthdate.Location = new System.Drawing.Point(499, 9);
            this.labelBirthdate.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelBirthdate.Name = "labelBirthdate";
            this.labelBirthdate.Size = new System.Drawing.Size(49, 13);
            this.labelBirthdate.TabIndex = 63;
            this.labelBirthdate.Text = "Birthdate";
            this.labelBirthdate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // inkPhoto
            // 
            this.inkPhoto.AutoScroll = true;
            this.inkPhoto.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.inkPhoto.Enabled = false;
            this.inkPhoto.Location = new System.Drawing.Point(619, 31);
            this.inkPhoto.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.inkPhoto.MinimumSize = new System.Drawing.Size(99, 92);
            this.inkPhoto.Name = "inkPhoto";
            this.inkPhoto.Size = new System.Drawing.Size(127, 118);
            this.inkPhoto.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.inkPhoto.TabIndex = 65;
            // 
            // radioNoPhoto
            // 
            this.radioNoPhoto.AutoSize = true;
            this.radioNoPhoto.AutoUseParentDataObject = false;
            this.radioNoPhoto.ColumnName = null;
            this.radioNoPhoto.ColumnValue = null;
            this.radioNoPhoto.ControlContextKey = null;
            this.radioNoPhoto.Location = new System.Drawing.Point(619, 156);
            this.radioNoPhoto.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.radioNoPhoto.Name = "radioNoPhoto";
            this.radioNoPhoto.Size = new System.Drawing.Size(76, 18);
            this.radioNoPhoto.TabIndex = 67;
            this.radioNoPhoto.TabStop = true;
            this.radioNoPhoto.Text = "No Photo";
            this.radioNoPhoto.UseVisualStyleBackColor = true;
            // 
            // radioUsePhoto
            // 
            this.radioUsePhoto.AutoSize = true;
            this.radioUsePhoto.AutoUseParentDataObject = false;
            this.radioUsePhoto.Checked = true;
            this.radioUsePhoto.ColumnName = null;
            this.radioUsePhoto.ColumnValue = null;
            this.radioUsePhoto.ControlContextKey = null;
            this.radioUsePhoto.Location = new System.Drawing.Point(619, 176);
            this.radioUsePhoto.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.radioUsePhoto.Name = "radioUsePhoto";
            this.radioUsePhoto.Size = new System.Drawing.Size(81, 18);
            this.radioUsePhoto.TabIndex = 68;
            this.radioUsePhoto.TabStop = true;
            this.radioUsePhoto.Text = "Use Photo";
            this.radioUsePhoto.UseVisualStyleBackColor = true;
            // 
            // labBarcodeRead
            // 
            this.labBarcodeRead.AutoSize = true;
            this.labBarcodeRead.Location = new System.Drawing.Point(616, 9);
            this.labBarcodeRead.Name = "labBarcodeRead";
            this.labBarcodeRead.Size = new System.Drawing.Size(178, 13);
            this.labBarcodeRead.TabIndex = 69;
            this.labBarcodeRead.Text = "BARCODE SUCCESSFULLY READ";
            this.labBarcodeRead.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labBarcodeRead.Visible = false;
            // 
            // CSSNControlDriverLicenseOCR
            // 
            this.Controls.Add(this.labBarcodeRead);
            this.Controls.Add(this.radioUsePhoto);
            this.Controls.Add(this.radioNoPhoto);
            this.Controls.Add(this.inkPhoto);
            this.Controls.Add(this.textBirthdate);
            this.Controls.Add(this.labelBirthdate);
            this.Controls.Add(this.labelDLNumber);
            this.Controls.Add(this.labelDLState);
            this.Controls.Add(this.textDLState);
            this.Controls.Add(this.textDLNumber);
            this.Controls.Add(this.labelDriverLicense);
            this.Controls.Add(this.textSocialSecurityNumber);
            this.Controls.Add(this.labelSocialSecurityNumber);
            this.Controls.Add(this.textGender);
            this.Controls.Add(this.labelGender);
            this.Controls.Add(this.labelSuffix);
            this.Controls.Add(this.textSuffix);
            this.Controls.Add(this.textAddress2);
            this.Controls.Add(this.labelLastName);
            this.Controls.Add(this.labelFirstName);
            this.Controls.Add(this.labelMiddleName);
            this.Controls.Add(this.textLastName);
            this.Controls.Add(this.textMiddleName);
            this.Controls.Add(this.textFirstName);
            this.Controls.Add(this._labelZip);
            this.Controls.Add(this._labelCity);
            this.Controls.Add(this._labelState);
            this.Controls.Add(this.textZip);
            this.Controls.Add(this.textState);
            this.Controls.Add(this.textCity);
            this.Controls.Add(this.textAddress1);
            this.Controls.Add(this.labelAddress);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "CSSNControlDriverLicenseOCR";
            this.Size = new System.Drawing.Size(796, 206);
            ((System.ComponentModel.ISupportInitialize)(this.textZip)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textCity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textAddress1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textLastName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textMiddleName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textFirstName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textAddress2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textSuffix)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textGender)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textSocialSecurityNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textDLNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textDLState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBirthdate)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private cyviRix.Prm.Client.UI.BaseControls.PrmLabel _labelZip;
        private cyviRix.Prm.Client.UI.BaseControls.PrmLabel _labelCity;
        private cyviRix.Prm.Client.UI.BaseControls.PrmLabel _labelState;
        private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textZip;
        private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textState;
        private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textCity;
        private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textAddress1;
        private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelAddress;
        private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelLastName;
        private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelFirstName;
        private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelMiddleName;
        private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textLastName;
        private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textMiddleName;
        private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textFirstName;
        private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textAddress2;
        private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelSuffix;
        private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textSuffix;
        private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textGender;
        private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelGender;
        private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textSocialSecurityNumber;
        private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelSocialSecurityNumber;
        private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textDLNumber;
        private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelDriverLicense;
        private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textDLState;
        private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelDLState;
        private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelDLNumber;
        private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textBirthdate;
        private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelBirthdate;
        private cyviRix.Prm.Client.UI.BaseControls.ControlGraphicNoteInk inkPhoto;
        private cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton radioNoPhoto;
        private cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton radioUsePhoto;
        private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labBarcodeRead;
    }
}
