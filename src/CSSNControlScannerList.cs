/*
 * Edits the settings of a scanner add-in record. The constructor parses the record's Data string
 * into a working CSSNAddInData and a second, untouched copy. LoadData then normalizes every
 * setting, mirrors it into the radio buttons, check boxes and numeric boxes, and only after that
 * hooks the change handlers. Each handler writes one key into AddInData and calls the matching
 * parameterless Set method, which re-reads the key, falls back to a default when it is empty or
 * unknown, updates the controls and writes the value back. Scan orientation drives card size and
 * the TWAIN option, image only and black-and-white toggle each other, and the chosen device
 * decides which CSSN-only options are enabled.
 */
namespace cyviRix.Prm.AddIns {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;
    using cyviRix.Framework;
    using cyviRix.Framework.Xml;
    using cyviRix.Prm.Client.Data;
    using cyviRix.Prm.BusinessObject;
    using cyviRix.Prm.Client.Interfaces;
    using Neo.Core;

    using cyviRix.Prm.Client.UI.BaseControls;
    using cyviRix.Prm.Client.UI.BaseControls.Standard;
    using Neo.ApplicationFramework.Interfaces;
    using cyviRix.Framework.Util;

    /// <summary>
    /// Settings live as string key/value pairs in AddInData, and the controls act only as a view of
    /// them, so every change has to go through AddInData to be kept.
    /// </summary>
    internal class CSSNControlScannerList : PrmDOFormEditControl {
        private FindTextControl findAttachmentType;
        private PrmLabel labelAttachmentType;
        private FindTextControl findDevice;
        private System.ComponentModel.IContainer components;
        private PrmLabel labelDevice;
        private PrmRadioButton rbScanOrientationHorizontal;
        private PrmRadioButton rbScanOrientationVertical;
        private PrmGroupBox groupBoxOrientaion;
        private PrmRadioButton rbCardSizeCustom;
        private PrmGroupBox groupBoxCardSize;
        private PrmRadioButton rbCardSizeFoldOutHorizontal;
        private PrmLabel prmLabel2;
        private PrmLabel prmLabel1;
        /// <summary>
        /// Parsed from the same Data string as AddInData but as a separate object; no handler
        /// writes to it, so it keeps the values as loaded.
        /// </summary>
        private CSSNAddInData origAddInConfig;
        private string scannerName;
        private PrmGroupBox groupBoxResolution;
        private PrmRadioButton rbResolutionMedium;
        private PrmNumericUpDown nudCardSizeVertical;
        private PrmNumericUpDown nudCardSizeHorizontal;
        private PrmPanel panelConfig;
        /// <summary>
        /// Key of the ListAddIn record; GetListAddIn and SaveConfigData each look the record up by
        /// it in their own fresh object context.
        /// </summary>
        private Guid listAddInGuid;

        private PrmRadioButton rbResolutionHigh;
        private PrmRadioButton rbResolutionLow;
        private PrmRadioButton rbCardSizeDefault;
        private PrmGroupBox groupBoxSave;
        private PrmRadioButton rbSaveOrientationHorizontal;
        private PrmRadioButton rbSaveOrientationVertical;
        private PrmCheckBox cbCloud;
        private PrmCheckBox cbForceTwain;
        private PrmRadioButton rbConfigDefault;
        private PrmRadioButton rbConfigCustom;
        private PrmGroupBox groupBoxConfig;
        private PrmSplitContainer splitContainer;
        /// <summary>
        /// True when the add-in's name contains "license" in any letter case; it disables the
        /// fold-out card sizes and selects the Image Only tooltip.
        /// </summary>
        private bool isDriverLicense;
        /// <summary>
        /// Set by SetConfig to whether the stored "config" value was exactly "default" before it
        /// was normalized.
        /// </summary>
        private bool defaultConfig;
        /// <summary>
        /// Layout measures captured once in OnLoad; ShowPanel uses parentFormHeight and
        /// panel2Height to grow and shrink the host form when the options panel is shown or hidden.
        /// </summary>
        private int heightDelta;
        private int parentFormHeight;
        private int panel2Height;
        private PrmRadioButton rbCardSizeFoldOutVertical;
        private PrmCheckBox cbImageOnly;
        private PrmRadioButton rbScanOrientationAutoDetect;
        /// <summary>
        /// Name of the per-user XML document opened by GetDeviceXml, also used as the section name
        /// in GetDeviceName.
        /// </summary>
        private string xmlFileName = "CSSNControlScannerList";
        private PrmCheckBox cbAutoCrop;
        private PrmCheckBox cbBlackWhite;
        private int splitContainerHeight;
        /// <summary>
        /// Created in LoadData rather than by the designer, so it is not added to components and
        /// Dispose handles it on its own.
        /// </summary>
        private System.Windows.Forms.Timer statusTimer;

        /// <summary>
        /// The designer controls must exist before GetListAddIn runs, and AddInData must be filled
        /// here so LoadData can read it; no change handlers are attached yet.
        /// </summary>
        public CSSNControlScannerList(Guid guid) : base() {
            InitializeComponent();
            listAddInGuid = guid;
            GetListAddIn();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Managed cleanup runs only when called from Dispose(); the timer's handler is removed
            // and the reference dropped because components does not own the timer.
            if(disposing) {
                if(components != null) {
                    components.Dispose();
                }
                if(statusTimer != null) {
                    statusTimer.Tick -= new EventHandler(statusTimer_Tick);
                    statusTimer = null;
                }
            }
            // Removes the handlers that LoadData attached, one for one; any handler added there
            // needs its matching removal here.
            findDevice.SelectionChanged -= new EventHandler(findDevice_SelectionChanged);
            rbConfigDefault.CheckedChanged -= new System.EventHandler(this.rbConfigDefault_CheckedChanged);
            rbConfigCustom.CheckedChanged -= new System.EventHandler(this.rbConfigCustom_CheckedChanged);
            rbScanOrientationHorizontal.CheckedChanged -= new System.EventHandler(this.rbScanOrientationHorizontal_CheckedChanged);
            rbScanOrientationVertical.CheckedChanged -= new System.EventHandler(this.rbScanOrientationVertical_CheckedChanged);
            rbScanOrientationAutoDetect.CheckedChanged -= new System.EventHandler(this.rbScanOrientationAutoDetect_CheckedChanged);
            rbCardSizeDefault.CheckedChanged -= new System.EventHandler(this.rbCardSizeDefault_CheckedChanged);
            rbCardSizeFoldOutHorizontal.CheckedChanged -= new System.EventHandler(this.rbCardSizeFoldOutHorizontal_CheckedChanged);
            rbCardSizeFoldOutVertical.CheckedChanged -= new System.EventHandler(this.rbCardSizeFoldOutVertical_CheckedChanged);
            rbCardSizeCustom.CheckedChanged -= new System.EventHandler(this.rbCardSizeCustom_CheckedChanged);
            nudCardSizeHorizontal.Leave -= new System.EventHandler(this.nudCardSizeHorizontal_Leave);
            nudCardSizeVertical.Leave -= new System.EventHandler(this.nudCardSizeVertical_Leave);
            rbResolutionLow.CheckedChanged -= new System.EventHandler(this.rbResolutionLow_CheckedChanged);
            rbResolutionMedium.CheckedChanged -= new System.EventHandler(this.rbResolutionMedium_CheckedChanged);
            rbResolutionHigh.CheckedChanged -= new System.EventHandler(this.rbResolutionHigh_CheckedChanged);
            rbSaveOrientationHorizontal.CheckedChanged -= new System.EventHandler(this.rbSaveOrientationHorizontal_CheckedChanged);
            rbSaveOrientationVertical.CheckedChanged -= new System.EventHandler(this.rbSaveOrientationVertical_CheckedChanged);
            cbImageOnly.CheckedChanged -= new System.EventHandler(this.cbImageOnly_CheckedChanged);
            cbForceTwain.CheckedChanged -= new System.EventHandler(this.cbForceTwain_CheckedChanged);
            cbAutoCrop.CheckedChanged -= new System.EventHandler(this.cbAutoCrop_CheckedChanged);
            cbCloud.CheckedChanged -= new System.EventHandler(this.cbCloud_CheckedChanged);
            cbBlackWhite.CheckedChanged -= new System.EventHandler(this.cbBlackWhite_CheckedChanged);
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.findAttachmentType = new cyviRix.Prm.Client.UI.BaseControls.FindTextControl();
            this.labelAttachmentType = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.findDevice = new cyviRix.Prm.Client.UI.BaseControls.FindTextControl();
            this.labelDevice = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.rbScanOrientationHorizontal = new cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton();
            this.rbScanOrientationVertical = new cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton();
            this.groupBoxOrientaion = new cyviRix.Prm.Client.UI.BaseControls.PrmGroupBox(this.components);
            this.rbScanOrientationAutoDetect = new cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton();
            this.rbCardSizeCustom = new cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton();
            this.groupBoxCardSize = new cyviRix.Prm.Client.UI.BaseControls.PrmGroupBox(this.components);
            this.rbCardSizeFoldOutVertical = new cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton();
            this.nudCardSizeVertical = new cyviRix.Prm.Client.UI.BaseControls.PrmNumericUpDown();
            this.nudCardSizeHorizontal = new cyviRix.Prm.Client.UI.BaseControls.PrmNumericUpDown();
            this.rbCardSizeFoldOutHorizontal = new cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton();
            this.prmLabel2 = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.prmLabel1 = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.rbCardSizeDefault = new cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton();
            this.groupBoxResolution = new cyviRix.Prm.Client.UI.BaseControls.PrmGroupBox(this.components);
            this.rbResolutionLow = new cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton();
            this.rbResolutionHigh = new cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton();
            this.rbResolutionMedium = new cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton();
            this.panelConfig = new cyviRix.Prm.Client.UI.BaseControls.PrmPanel(this.components);
            this.cbBlackWhite = new cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox();
            this.cbAutoCrop = new cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox();
            this.cbImageOnly = new cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox();
            this.groupBoxSave = new cyviRix.Prm.Client.UI.BaseControls.PrmGroupBox(this.components);
            this.rbSaveOrientationHorizontal = new cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton();
            this.rbSaveOrientationVertical = new cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton();
            this.cbCloud = new cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox();
            this.cbForceTwain = new cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox();
            this.rbConfigDefault = new cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton();
            this.rbConfigCustom = new cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton();
            this.groupBoxConfig = new cyviRix.Prm.Client.UI.BaseControls.PrmGroupBox(this.components);
            this.splitContainer = new cyviRix.Prm.Client.UI.BaseControls.Standard.PrmSplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.findAttachmentType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.findDevice)).BeginInit();
            this.groupBoxOrientaion.SuspendLayout();
            this.groupBoxCardSize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCardSizeVertical)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCardSizeHorizontal)).BeginInit();
            this.groupBoxResolution.SuspendLayout();
            this.panelConfig.SuspendLayout();
            this.groupBoxSave.SuspendLayout();
            this.groupBoxConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // findAttachmentType
            // 
            this.findAttachmentType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.findAttachmentType.BackColor = System.Drawing.SystemColors.Control;
            this.findAttachmentType.DisplayOrderColumn = null;
            this.findAttachmentType.FindTableName = "ListAttachmentType";
            this.findAttachmentType.Label = this.labelAttachmentType;
            this.findAttachmentType.Location = new System.Drawing.Point(101, 38);
            this.findAttachmentType.Name = "findAttachmentType";
            this.findAttachmentType.Size = new System.Drawing.Size(452, 20);
            this.findAttachmentType.TabIndex = 44;
            this.findAttachmentType.ToolTipText = "";
            // 
            // labelAttachmentType
            // 
            this.labelAttachmentType.Location = new System.Drawing.Point(3, 38);
            this.labelAttachmentType.Name = "labelAttachmentType";
            this.labelAttachmentType.Size = new System.Drawing.Size(92, 20);
            this.labelAttachmentType.TabIndex = 43;
            this.labelAttachmentType.Text = "Attachment Type";
            this.labelAttachmentType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // findDevice
            // 
            this.findDevice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.findDevice.BackColor = System.Drawing.SystemColors.Control;
            this.findDevice.ColumnName = "name";
            this.findDevice.ControlContextKey = "name";
            this.findDevice.DisplayOrderColumn = null;
            this.findDevice.FindTableName = "CSSNScanner";
            this.findDevice.Label = this.labelDevice;
            this.findDevice.Location = new System.Drawing.Point(100, 9);
            this.findDevice.Name = "findDevice";
            this.findDevice.Required = true;
            this.findDevice.Size = new System.Drawing.Size(453, 20);
            this.findDevice.TabIndex = 42;
            this.findDevice.ToolTipText = "";
            // 
            // labelDevice
            // 
            this.labelDevice.Location = new System.Drawing.Point(2, 9);
            this.labelDevice.Name = "labelDevice";
            this.labelDevice.Size = new System.Drawing.Size(92, 20);
            this.labelDevice.TabIndex = 41;
            this.labelDevice.Text = "Device";
            this.labelDevice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // rbScanOrientationHorizontal
            // 
            this.rbScanOrientationHorizontal.AutoSize = true;
            this.rbScanOrientationHorizontal.AutoUseParentDataObject = false;
            this.rbScanOrientationHorizontal.Location = new System.Drawing.Point(10, 18);
            this.rbScanOrientationHorizontal.Name = "rbScanOrientationHorizontal";
            this.rbScanOrientationHorizontal.Size = new System.Drawing.Size(78, 18);
            this.rbScanOrientationHorizontal.TabIndex = 51;
            this.rbScanOrientationHorizontal.TabStop = true;
            this.rbScanOrientationHorizontal.Text = "Horizontal";
            this.rbScanOrientationHorizontal.ToolTipText = "Use long side of card.";
            this.rbScanOrientationHorizontal.UseVisualStyleBackColor = true;
            // 
            // rbScanOrientationVertical
            // 
            this.rbScanOrientationVertical.AutoSize = true;
            this.rbScanOrientationVertical.AutoUseParentDataObject = false;
            this.rbScanOrientationVertical.Location = new System.Drawing.Point(10, 42);
            this.rbScanOrientationVertical.Name = "rbScanOrientationVertical";
            this.rbScanOrientationVertical.Size = new System.Drawing.Size(66, 18);
            this.rbScanOrientationVertical.TabIndex = 52;
            this.rbScanOrientationVertical.TabStop = true;
            this.rbScanOrientationVertical.Text = "Vertical";
            this.rbScanOrientationVertical.ToolTipText = "Use short side of card.";
            this.rbScanOrientationVertical.UseVisualStyleBackColor = true;
            // 
            // groupBoxOrientaion
            // 
            this.groupBoxOrientaion.Controls.Add(this.rbScanOrientationAutoDetect);
            this.groupBoxOrientaion.Controls.Add(this.rbScanOrientationHorizontal);
            this.groupBoxOrientaion.Controls.Add(this.rbScanOrientationVertical);
            this.groupBoxOrientaion.Location = new System.Drawing.Point(3, 3);
            this.groupBoxOrientaion.Name = "groupBoxOrientaion";
            this.groupBoxOrientaion.Size = new System.Drawing.Size(100, 111);
            this.groupBoxOrientaion.TabIndex = 54;
            this.groupBoxOrientaion.TabStop = false;
            this.groupBoxOrientaion.Text = "Scan Orientation";
            // 
            // rbScanOrientationAutoDetect
            // 
            this.rbScanOrientationAutoDetect.AutoSize = true;
            this.rbScanOrientationAutoDetect.AutoUseParentDataObject = false;
            this.rbScanOrientationAutoDetect.Location = new System.Drawing.Point(10, 66);
            this.rbScanOrientationAutoDetect.Name = "rbScanOrientationAutoDetect";
            this.rbScanOrientationAutoDetect.Size = new System.Drawing.Size(88, 18);
            this.rbScanOrientationAutoDetect.TabIndex = 53;
            this.rbScanOrientationAutoDetect.TabStop = true;
            this.rbScanOrientationAutoDetect.Text = "Auto Detect";
            this.rbScanOrientationAutoDetect.ToolTipText = "Card size will be automatically detected.";
            this.rbScanOrientationAutoDetect.UseVisualStyleBackColor = true;
            // 
            // rbCardSizeCustom
            // 
            this.rbCardSizeCustom.AutoSize = true;
            this.rbCardSizeCustom.AutoUseParentDataObject = false;
            this.rbCardSizeCustom.Location = new System.Drawing.Point(9, 87);
            this.rbCardSizeCustom.Name = "rbCardSizeCustom";
            this.rbCardSizeCustom.Size = new System.Drawing.Size(66, 18);
            this.rbCardSizeCustom.TabIndex = 58;
            this.rbCardSizeCustom.TabStop = true;
            this.rbCardSizeCustom.Text = "Custom";
            this.rbCardSizeCustom.ToolTipText = "Use with caution.";
            this.rbCardSizeCustom.UseVisualStyleBackColor = true;
            // 
            // groupBoxCardSize
            // 
            this.groupBoxCardSize.Controls.Add(this.rbCardSizeFoldOutVertical);
            this.groupBoxCardSize.Controls.Add(this.nudCardSizeVertical);
            this.groupBoxCardSize.Controls.Add(this.nudCardSizeHorizontal);
            this.groupBoxCardSize.Controls.Add(this.rbCardSizeFoldOutHorizontal);
            this.groupBoxCardSize.Controls.Add(this.prmLabel2);
            this.groupBoxCardSize.Controls.Add(this.prmLabel1);
            this.groupBoxCardSize.Controls.Add(this.rbCardSizeDefault);
            this.groupBoxCardSize.Controls.Add(this.rbCardSizeCustom);
            this.groupBoxCardSize.Location = new System.Drawing.Point(109, 3);
            this.groupBoxCardSize.Name = "groupBoxCardSize";
            this.groupBoxCardSize.Size = new System.Drawing.Size(308, 111);
            this.groupBoxCardSize.TabIndex = 59;
            this.groupBoxCardSize.TabStop = false;
            this.groupBoxCardSize.Text = "Card Size";
            // 
            // rbCardSizeFoldOutVertical
            // 
            this.rbCardSizeFoldOutVertical.AutoSize = true;
            this.rbCardSizeFoldOutVertical.AutoUseParentDataObject = false;
            this.rbCardSizeFoldOutVertical.Location = new System.Drawing.Point(9, 63);
            this.rbCardSizeFoldOutVertical.Name = "rbCardSizeFoldOutVertical";
            this.rbCardSizeFoldOutVertical.Size = new System.Drawing.Size(109, 18);
            this.rbCardSizeFoldOutVertical.TabIndex = 64;
            this.rbCardSizeFoldOutVertical.TabStop = true;
            this.rbCardSizeFoldOutVertical.Text = "Fold Out Vertical";
            this.rbCardSizeFoldOutVertical.ToolTipText = "Fold out top to bottom.";
            this.rbCardSizeFoldOutVertical.UseVisualStyleBackColor = true;
            // 
            // nudCardSizeVertical
            // 
            this.nudCardSizeVertical.Location = new System.Drawing.Point(246, 85);
            this.nudCardSizeVertical.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.nudCardSizeVertical.Minimum = new decimal(new int[] {
            220,
            0,
            0,
            0});
            this.nudCardSizeVertical.Name = "nudCardSizeVertical";
            this.nudCardSizeVertical.Size = new System.Drawing.Size(53, 20);
            this.nudCardSizeVertical.TabIndex = 63;
            this.nudCardSizeVertical.ToolTipText = "Enter the vertical length in DPI. Minimum size is 220.";
            this.nudCardSizeVertical.Value = new decimal(new int[] {
            220,
            0,
            0,
            0});
            // 
            // nudCardSizeHorizontal
            // 
            this.nudCardSizeHorizontal.Location = new System.Drawing.Point(139, 85);
            this.nudCardSizeHorizontal.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.nudCardSizeHorizontal.Minimum = new decimal(new int[] {
            220,
            0,
            0,
            0});
            this.nudCardSizeHorizontal.Name = "nudCardSizeHorizontal";
            this.nudCardSizeHorizontal.Size = new System.Drawing.Size(53, 20);
            this.nudCardSizeHorizontal.TabIndex = 62;
            this.nudCardSizeHorizontal.ToolTipText = "Enter the horizontal length in DPI. Minimum size is 220.";
            this.nudCardSizeHorizontal.Value = new decimal(new int[] {
            220,
            0,
            0,
            0});
            // 
            // rbCardSizeFoldOutHorizontal
            // 
            this.rbCardSizeFoldOutHorizontal.AutoSize = true;
            this.rbCardSizeFoldOutHorizontal.AutoUseParentDataObject = false;
            this.rbCardSizeFoldOutHorizontal.Location = new System.Drawing.Point(9, 40);
            this.rbCardSizeFoldOutHorizontal.Name = "rbCardSizeFoldOutHorizontal";
            this.rbCardSizeFoldOutHorizontal.Size = new System.Drawing.Size(121, 18);
            this.rbCardSizeFoldOutHorizontal.TabIndex = 62;
            this.rbCardSizeFoldOutHorizontal.TabStop = true;
            this.rbCardSizeFoldOutHorizontal.Text = "Fold Out Horizontal";
            this.rbCardSizeFoldOutHorizontal.ToolTipText = "Fold out right to left.";
            this.rbCardSizeFoldOutHorizontal.UseVisualStyleBackColor = true;
            // 
            // prmLabel2
            // 
            this.prmLabel2.Location = new System.Drawing.Point(198, 87);
            this.prmLabel2.Name = "prmLabel2";
            this.prmLabel2.Size = new System.Drawing.Size(45, 20);
            this.prmLabel2.TabIndex = 61;
            this.prmLabel2.Text = "Vertical";
            this.prmLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // prmLabel1
            // 
            this.prmLabel1.Location = new System.Drawing.Point(81, 85);
            this.prmLabel1.Name = "prmLabel1";
            this.prmLabel1.Size = new System.Drawing.Size(58, 20);
            this.prmLabel1.TabIndex = 60;
            this.prmLabel1.Text = "Horizontal";
            this.prmLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // rbCardSizeDefault
            // 
            this.rbCardSizeDefault.AutoSize = true;
            this.rbCardSizeDefault.AutoUseParentDataObject = false;
            this.rbCardSizeDefault.Location = new System.Drawing.Point(9, 18);
            this.rbCardSizeDefault.Name = "rbCardSizeDefault";
            this.rbCardSizeDefault.Size = new System.Drawing.Size(65, 18);
            this.rbCardSizeDefault.TabIndex = 57;
            this.rbCardSizeDefault.TabStop = true;
            this.rbCardSizeDefault.Text = "Default";
            this.rbCardSizeDefault.ToolTipText = "320 x 220 or 220 x 320";
            this.rbCardSizeDefault.UseVisualStyleBackColor = true;
            // 
            // groupBoxResolution
            // 
            this.groupBoxResolution.Controls.Add(this.rbResolutionLow);
            this.groupBoxResolution.Controls.Add(this.rbResolutionHigh);
            this.groupBoxResolution.Controls.Add(this.rbResolutionMedium);
            this.groupBoxResolution.Location = new System.Drawing.Point(3, 120);
            this.groupBoxResolution.Name = "groupBoxResolution";
            this.groupBoxResolution.Size = new System.Drawing.Size(100, 98);
            this.groupBoxResolution.TabIndex = 55;
            this.groupBoxResolution.TabStop = false;
            this.groupBoxResolution.Text = "Resolution";
            // 
            // rbResolutionLow
            // 
            this.rbResolutionLow.AutoSize = true;
            this.rbResolutionLow.AutoUseParentDataObject = false;
            this.rbResolutionLow.Enabled = false;
            this.rbResolutionLow.Location = new System.Drawing.Point(10, 19);
            this.rbResolutionLow.Name = "rbResolutionLow";
            this.rbResolutionLow.Size = new System.Drawing.Size(51, 18);
            this.rbResolutionLow.TabIndex = 54;
            this.rbResolutionLow.TabStop = true;
            this.rbResolutionLow.Text = "Low";
            this.rbResolutionLow.UseVisualStyleBackColor = true;
            // 
            // rbResolutionHigh
            // 
            this.rbResolutionHigh.AutoSize = true;
            this.rbResolutionHigh.AutoUseParentDataObject = false;
            this.rbResolutionHigh.Location = new System.Drawing.Point(10, 67);
            this.rbResolutionHigh.Name = "rbResolutionHigh";
            this.rbResolutionHigh.Size = new System.Drawing.Size(53, 18);
            this.rbResolutionHigh.TabIndex = 53;
            this.rbResolutionHigh.TabStop = true;
            this.rbResolutionHigh.Text = "High";
            this.rbResolutionHigh.UseVisualStyleBackColor = true;
            // 
            // rbResolutionMedium
            // 
            this.rbResolutionMedium.AutoSize = true;
            this.rbResolutionMedium.AutoUseParentDataObject = false;
            this.rbResolutionMedium.Location = new System.Drawing.Point(10, 43);
            this.rbResolutionMedium.Name = "rbResolutionMedium";
            this.rbResolutionMedium.Size = new System.Drawing.Size(68, 18);
            this.rbResolutionMedium.TabIndex = 52;
            this.rbResolutionMedium.TabStop = true;
            this.rbResolutionMedium.Text = "Medium";
            this.rbResolutionMedium.UseVisualStyleBackColor = true;
            // 
            // panelConfig
            // 
            this.panelConfig.Controls.Add(this.cbBlackWhite);
            this.panelConfig.Controls.Add(this.cbAutoCrop);
            this.panelConfig.Controls.Add(this.cbImageOnly);
            this.panelConfig.Controls.Add(this.groupBoxSave);
            this.panelConfig.Controls.Add(this.cbCloud);
            this.panelConfig.Controls.Add(this.cbForceTwain);
            this.panelConfig.Controls.Add(this.groupBoxOrientaion);
            this.panelConfig.Controls.Add(this.groupBoxResolution);
            this.panelConfig.Controls.Add(this.groupBoxCardSize);
            this.panelConfig.Location = new System.Drawing.Point(0, 0);
            this.panelConfig.Name = "panelConfig";
            this.panelConfig.Size = new System.Drawing.Size(555, 225);
            this.panelConfig.TabIndex = 61;
            // 
            // cbBlackWhite
            // 
            this.cbBlackWhite.AutoSize = true;
            this.cbBlackWhite.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.cbBlackWhite.Location = new System.Drawing.Point(441, 145);
            this.cbBlackWhite.Name = "cbBlackWhite";
            this.cbBlackWhite.Size = new System.Drawing.Size(105, 17);
            this.cbBlackWhite.TabIndex = 64;
            this.cbBlackWhite.Text = "Black and White";
            this.cbBlackWhite.ToolTipText = "Check to scan in black and white";
            this.cbBlackWhite.UseVisualStyleBackColor = true;
            // 
            // cbAutoCrop
            // 
            this.cbAutoCrop.AutoSize = true;
            this.cbAutoCrop.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.cbAutoCrop.Location = new System.Drawing.Point(441, 168);
            this.cbAutoCrop.Name = "cbAutoCrop";
            this.cbAutoCrop.Size = new System.Drawing.Size(73, 17);
            this.cbAutoCrop.TabIndex = 63;
            this.cbAutoCrop.Text = "Auto Crop";
            this.cbAutoCrop.ToolTipText = "Remove extra long background";
            this.cbAutoCrop.UseVisualStyleBackColor = true;
            // 
            // cbImageOnly
            // 
            this.cbImageOnly.AutoSize = true;
            this.cbImageOnly.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.cbImageOnly.Location = new System.Drawing.Point(310, 145);
            this.cbImageOnly.Name = "cbImageOnly";
            this.cbImageOnly.Size = new System.Drawing.Size(79, 17);
            this.cbImageOnly.TabIndex = 62;
            this.cbImageOnly.Text = "Image Only";
            this.cbImageOnly.UseVisualStyleBackColor = true;
            // 
            // groupBoxSave
            // 
            this.groupBoxSave.Controls.Add(this.rbSaveOrientationHorizontal);
            this.groupBoxSave.Controls.Add(this.rbSaveOrientationVertical);
            this.groupBoxSave.Location = new System.Drawing.Point(109, 122);
            this.groupBoxSave.Name = "groupBoxSave";
            this.groupBoxSave.Size = new System.Drawing.Size(180, 95);
            this.groupBoxSave.TabIndex = 56;
            this.groupBoxSave.TabStop = false;
            this.groupBoxSave.Text = "Save Orientation";
            // 
            // rbSaveOrientationHorizontal
            // 
            this.rbSaveOrientationHorizontal.AutoSize = true;
            this.rbSaveOrientationHorizontal.AutoUseParentDataObject = false;
            this.rbSaveOrientationHorizontal.Location = new System.Drawing.Point(10, 19);
            this.rbSaveOrientationHorizontal.Name = "rbSaveOrientationHorizontal";
            this.rbSaveOrientationHorizontal.Size = new System.Drawing.Size(140, 18);
            this.rbSaveOrientationHorizontal.TabIndex = 54;
            this.rbSaveOrientationHorizontal.TabStop = true;
            this.rbSaveOrientationHorizontal.Text = "Horizontal (side to side)";
            this.rbSaveOrientationHorizontal.ToolTipText = "Image will be saved side by side.";
            this.rbSaveOrientationHorizontal.UseVisualStyleBackColor = true;
            // 
            // rbSaveOrientationVertical
            // 
            this.rbSaveOrientationVertical.AutoSize = true;
            this.rbSaveOrientationVertical.AutoUseParentDataObject = false;
            this.rbSaveOrientationVertical.Location = new System.Drawing.Point(10, 43);
            this.rbSaveOrientationVertical.Name = "rbSaveOrientationVertical";
            this.rbSaveOrientationVertical.Size = new System.Drawing.Size(137, 18);
            this.rbSaveOrientationVertical.TabIndex = 52;
            this.rbSaveOrientationVertical.TabStop = true;
            this.rbSaveOrientationVertical.Text = "Vertical (top to bottom)";
            this.rbSaveOrientationVertical.ToolTipText = "Image will be saved top to bottom.";
            this.rbSaveOrientationVertical.UseVisualStyleBackColor = true;
            // 
            // cbCloud
            // 
            this.cbCloud.AutoSize = true;
            this.cbCloud.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.cbCloud.Location = new System.Drawing.Point(310, 122);
            this.cbCloud.Name = "cbCloud";
            this.cbCloud.Size = new System.Drawing.Size(75, 17);
            this.cbCloud.TabIndex = 61;
            this.cbCloud.Text = "Use Cloud";
            this.cbCloud.ToolTipText = "Remot image processing.";
            this.cbCloud.UseVisualStyleBackColor = true;
            this.cbCloud.Visible = false;
            // 
            // cbForceTwain
            // 
            this.cbForceTwain.AutoSize = true;
            this.cbForceTwain.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.cbForceTwain.Location = new System.Drawing.Point(310, 168);
            this.cbForceTwain.Name = "cbForceTwain";
            this.cbForceTwain.Size = new System.Drawing.Size(122, 17);
            this.cbForceTwain.TabIndex = 60;
            this.cbForceTwain.Text = "Force TWAIN Mode";
            this.cbForceTwain.ToolTipText = "Put CSSN scanner in TWAIN mode.";
            this.cbForceTwain.UseVisualStyleBackColor = true;
            // 
            // rbConfigDefault
            // 
            this.rbConfigDefault.AutoSize = true;
            this.rbConfigDefault.AutoUseParentDataObject = false;
            this.rbConfigDefault.Location = new System.Drawing.Point(9, 19);
            this.rbConfigDefault.Name = "rbConfigDefault";
            this.rbConfigDefault.Size = new System.Drawing.Size(65, 18);
            this.rbConfigDefault.TabIndex = 63;
            this.rbConfigDefault.TabStop = true;
            this.rbConfigDefault.Text = "Default";
            this.rbConfigDefault.UseVisualStyleBackColor = true;
            // 
            // rbConfigCustom
            // 
            this.rbConfigCustom.AutoSize = true;
            this.rbConfigCustom.AutoUseParentDataObject = false;
            this.rbConfigCustom.Location = new System.Drawing.Point(80, 19);
            this.rbConfigCustom.Name = "rbConfigCustom";
            this.rbConfigCustom.Size = new System.Drawing.Size(66, 18);
            this.rbConfigCustom.TabIndex = 64;
            this.rbConfigCustom.TabStop = true;
            this.rbConfigCustom.Text = "Custom";
            this.rbConfigCustom.ToolTipText = "Expert configuration.";
            this.rbConfigCustom.UseVisualStyleBackColor = true;
            // 
            // groupBoxConfig
            // 
            this.groupBoxConfig.Controls.Add(this.rbConfigDefault);
            this.groupBoxConfig.Controls.Add(this.rbConfigCustom);
            this.groupBoxConfig.Location = new System.Drawing.Point(6, 78);
            this.groupBoxConfig.Name = "groupBoxConfig";
            this.groupBoxConfig.Size = new System.Drawing.Size(148, 46);
            this.groupBoxConfig.TabIndex = 65;
            this.groupBoxConfig.TabStop = false;
            this.groupBoxConfig.Text = "Configuration";
            // 
            // splitContainer
            // 
            this.splitContainer.AnimationDelay = 20;
            this.splitContainer.AnimationStep = 20;
            this.splitContainer.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
            this.splitContainer.Cursor = System.Windows.Forms.Cursors.Default;
            this.splitContainer.ExpandParentForm = false;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.IsSplitterFixed = true;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.groupBoxConfig);
            this.splitContainer.Panel1.Controls.Add(this.findAttachmentType);
            this.splitContainer.Panel1.Controls.Add(this.labelDevice);
            this.splitContainer.Panel1.Controls.Add(this.findDevice);
            this.splitContainer.Panel1.Controls.Add(this.labelAttachmentType);
            this.splitContainer.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.splitContainer.Panel1MinSize = 0;
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.panelConfig);
            this.splitContainer.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.splitContainer.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.splitContainer.Size = new System.Drawing.Size(556, 356);
            this.splitContainer.SplitterDistance = 130;
            this.splitContainer.SplitterWidth = 1;
            this.splitContainer.TabIndex = 66;
            this.splitContainer.UseAnimations = false;
            this.splitContainer.VisualStyle = cyviRix.Prm.Client.UI.BaseControls.PrmSplitter.VisualStyles.Standard;
            // 
            // CSSNControlScannerList
            // 
            this.Controls.Add(this.splitContainer);
            this.Name = "CSSNControlScannerList";
            this.Size = new System.Drawing.Size(556, 356);
            ((System.ComponentModel.ISupportInitialize)(this.findAttachmentType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.findDevice)).EndInit();
            this.groupBoxOrientaion.ResumeLayout(false);
            this.groupBoxOrientaion.PerformLayout();
            this.groupBoxCardSize.ResumeLayout(false);
            this.groupBoxCardSize.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCardSizeVertical)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCardSizeHorizontal)).EndInit();
            this.groupBoxResolution.ResumeLayout(false);
            this.groupBoxResolution.PerformLayout();
            this.panelConfig.ResumeLayout(false);
            this.panelConfig.PerformLayout();
            this.groupBoxSave.ResumeLayout(false);
            this.groupBoxSave.PerformLayout();
            this.groupBoxConfig.ResumeLayout(false);
            this.groupBoxConfig.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// ShowPanel reads the parentFormHeight and panel2Height captured here, so these fields
        /// hold zero until OnLoad has run.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            Point panelPosition = PointToScreen(panelConfig.Location);
            heightDelta = panelPosition.Y;
            // Requires the control to sit on a form, since ParentForm is null otherwise.
            parentFormHeight = ParentForm.Size.Height;
            panel2Height = splitContainer.Panel2.Height;
            splitContainerHeight = splitContainer.Size.Height;
        }

        /// <summary>
        /// Order matters here. The scanner selection is restored and the settings are normalized
        /// and written through SetControls. Only afterwards are the change handlers attached, so
        /// the many Checked assignments made during setup do not run the handlers and write keys a
        /// second time.
        /// </summary>
        public override void LoadData() {
            base.LoadData();
            ((FormEdit)ParentForm).IsResizable = true;
            // The scanner is stored under a key suffixed with the machine name, e.g. "scanneruid"
            // + "PC01" gives "scanneruidPC01", so each workstation keeps its own device in the
            // shared record; new Guid throws if the stored text is not a GUID.
            string uid = AddInData.GetProperty("scanneruid" + Environment.MachineName);
            if(!string.IsNullOrEmpty(uid)) {
                findDevice.SelectedGuid = new Guid(uid);
            }
            // With no "config" key, the stored data is wiped, so SetConfig falls back to "default"
            // and SetConfigDefault rewrites every key.
            if (string.IsNullOrEmpty(AddInData.GetProperty("config")))
            {
                AddInData.Clear();
            }
            // The wait value is forced to 3 on every load, the same number DefaultWait returns.
            AddInData.SetProperty("wait", "3");
            SetControls();
            // Flags the control as modified, since the normalization above may have changed the
            // stored properties.
            Modified = true;
            
            // No Interval is set, so the WinForms timer ticks at its 100 ms default and clears the
            // host form's status text each time.
            statusTimer = new System.Windows.Forms.Timer();
            statusTimer.Tick += new EventHandler(statusTimer_Tick);
            statusTimer.Enabled = true;
            
            findDevice.SelectionChanged += new EventHandler(findDevice_SelectionChanged);
            rbConfigDefault.CheckedChanged += new System.EventHandler(this.rbConfigDefault_CheckedChanged);
            rbConfigCustom.CheckedChanged += new System.EventHandler(this.rbConfigCustom_CheckedChanged);
            rbScanOrientationHorizontal.CheckedChanged += new System.EventHandler(this.rbScanOrientationHorizontal_CheckedChanged);
            rbScanOrientationVertical.CheckedChanged += new System.EventHandler(this.rbScanOrientationVertical_CheckedChanged);
            rbScanOrientationAutoDetect.CheckedChanged += new System.EventHandler(this.rbScanOrientationAutoDetect_CheckedChanged);
            rbCardSizeDefault.CheckedChanged += new System.EventHandler(this.rbCardSizeDefault_CheckedChanged);
            rbCardSizeFoldOutHorizontal.CheckedChanged += new System.EventHandler(this.rbCardSizeFoldOutHorizontal_CheckedChanged);
            rbCardSizeFoldOutVertical.CheckedChanged += new System.EventHandler(this.rbCardSizeFoldOutVertical_CheckedChanged);
            rbCardSizeCustom.CheckedChanged += new System.EventHandler(this.rbCardSizeCustom_CheckedChanged);
            nudCardSizeHorizontal.Leave += new System.EventHandler(this.nudCardSizeHorizontal_Leave);
            nudCardSizeVertical.Leave += new System.EventHandler(this.nudCardSizeVertical_Leave);
            rbResolutionLow.CheckedChanged += new System.EventHandler(this.rbResolutionLow_CheckedChanged);
            rbResolutionMedium.CheckedChanged += new System.EventHandler(this.rbResolutionMedium_CheckedChanged);
            rbResolutionHigh.CheckedChanged += new System.EventHandler(this.rbResolutionHigh_CheckedChanged);
            rbSaveOrientationHorizontal.CheckedChanged += new System.EventHandler(this.rbSaveOrientationHorizontal_CheckedChanged);
            rbSaveOrientationVertical.CheckedChanged += new System.EventHandler(this.rbSaveOrientationVertical_CheckedChanged);
            cbImageOnly.CheckedChanged += new System.EventHandler(this.cbImageOnly_CheckedChanged);
            cbForceTwain.CheckedChanged += new System.EventHandler(this.cbForceTwain_CheckedChanged);
            cbAutoCrop.CheckedChanged += new System.EventHandler(this.cbAutoCrop_CheckedChanged);
            cbCloud.CheckedChanged += new System.EventHandler(this.cbCloud_CheckedChanged);
            cbBlackWhite.CheckedChanged += new System.EventHandler(this.cbBlackWhite_CheckedChanged);
        }

        /// <summary>
        /// Reads the ListAddIn record and parses its Data string twice, once into the working copy
        /// and once into the untouched copy; the object context is disposed when the using block
        /// ends.
        /// </summary>
        private bool GetListAddIn() {
            bool result = false;
            using(ObjectContext objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext()) {
                ListAddIn listAddIn = new ListAddInFactory(objectContext).FindObject(listAddInGuid);
                AddInData = new CSSNAddInData(listAddIn.Data);
                origAddInConfig = new CSSNAddInData(listAddIn.Data);
                // Case-insensitive name match, e.g. a name such as "Driver License Scanner" sets
                // the flag.
                isDriverLicense = listAddIn.Name.ToLower().Contains("license");
                listAddIn = null;
            }
            return result;
        }

        /// <summary>
        /// Stores the selected scanner under the machine-specific key that LoadData reads, then
        /// delegates to the base save with the bypass flag unchanged.
        /// </summary>
        public override bool SaveData(bool bBypassRequiredCheck) {
            AddInData.SetProperty("scanneruid" + Environment.MachineName, findDevice.SelectedGuid.ToString());
            return base.SaveData(bBypassRequiredCheck);
        }

        /// <summary>
        /// Working settings; every Set method and handler reads and writes here, and its
        /// GetPropertiesString output is what Data and SaveConfigData return and persist.
        /// </summary>
        public CSSNAddInData AddInData { get; private set; }

        /// <summary>
        /// The getter reads the device finder's current selection; the setter only stores the value
        /// in scannerName and leaves the selection as it is.
        /// </summary>
        public string ScannerName {
            get {
                return findDevice.SelectedName;
            }
            set {
                scannerName = value;
            }
        }

        /// <summary>
        /// The setter loads the given GUID into the attachment-type finder, and the getter returns
        /// whatever the finder currently has selected.
        /// </summary>
        public Guid AttachmentTypeUid {
            get {
                return findAttachmentType.SelectedGuid;
            }
            set {
                findAttachmentType.LoadData(value);
            }
        }

        /// <summary>
        /// Returns null, so this control supplies no name text box to the base control.
        /// </summary>
        public override PrmTextBox NameTextBox {
            get {
                return null;
            }
        }

        public override PrmCheckBox UserDefinedCheckBox {
            get {
                return null;
            }
        }

        /// <summary>
        /// Matches the "wait" value that LoadData writes into AddInData.
        /// </summary>
        public int DefaultWait {
            get {
                return 3;
            }
        }

        public string GetProperty(string key) {
            return AddInData.GetProperty(key);
        }

        /// <summary>
        /// Serialized form of the working settings, the same string that SaveConfigData writes to
        /// the record.
        /// </summary>
        public string Data() {
            return AddInData.GetPropertiesString();
        }

        /// <summary>
        /// Writes the current settings into the ListAddIn's Data field through a fresh object
        /// context and saves at once; the string is taken before the context opens, so it reflects
        /// AddInData at call time.
        /// </summary>
        public bool SaveConfigData() {
            bool result = false;
            string data = AddInData.GetPropertiesString();
            using (ObjectContext objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext()) {
                ListAddIn listAddIn = new ListAddInFactory(objectContext).FindObject(listAddInGuid);
                listAddIn.Data = data;
                objectContext.SaveChanges(true, 30, null, null);
                listAddIn = null;
            }
            return result;
        }

        /// <summary>
        /// Reads the "Device" setting under the xmlFileName section; if opening the file failed,
        /// the lookup runs against the empty document that GetDeviceXml returns.
        /// </summary>
        protected string GetDeviceName() {
            XmlDoc deviceXml = GetDeviceXml();
            return deviceXml.GetSetting(xmlFileName, "Device");
        }


        /// <summary>
        /// Failures are shown to the user and swallowed, and an empty document is returned in place
        /// of the exception.
        /// </summary>
        protected XmlDoc GetDeviceXml() {
            try {
                return PersonalStorageLib.OpenXml(xmlFileName);
            } catch(Exception exc) {
                ExceptionUI.DisplayException(exc);
                return new XmlDoc(new XmlDocument());
            }
        }

        /// <summary>
        /// Re-applies every setting from AddInData in a fixed order. Config comes first because it
        /// may reset all keys to defaults. Scan orientation comes before card size and force TWAIN
        /// because both read the stored orientation. This runs at load and again whenever the
        /// selected device changes.
        /// </summary>
        private void SetControls() {
            SetConfig();
            SetScanOrientation();
            SetCardSize();
            SetResolution();
            SetSaveOrientation();
            SetImageOnly();
            SetForceTwain();
            SetAutoCrop();
            SetCloud();
            SetColor();
            cbImageOnly.ToolTipText = isDriverLicense ? "Image will be partially parsed to extract user photo." : "Image will not be parsed to speed scanning process.";
        }
        
        /// <summary>
        /// Writes each default and then calls the matching Set method so the controls follow. Scan
        /// orientation goes first so card size is computed for it; for example, a CSSN scanner gets
        /// autodetect, which forces card size to default and the numeric boxes to 999.
        /// </summary>
        private void SetConfigDefault() {
            AddInData.SetProperty("scanorientation", IsCSSNScanner() ? "autodetect" : "horizontal");
            SetScanOrientation();
            AddInData.SetProperty("cardsize", "default");
            SetCardSize();
            AddInData.SetProperty("resolution", "medium");
            SetResolution();
            AddInData.SetProperty("saveorientation", "horizontal");
            SetSaveOrientation();
            AddInData.SetProperty("imageonly", "false");
            SetImageOnly();
            AddInData.SetProperty("forcetwain", "false");
            SetForceTwain();
            AddInData.SetProperty("autocrop", "true");
            SetAutoCrop();
            AddInData.SetProperty("cloud", "false");
            SetCloud();
            AddInData.SetProperty("color", "true");
            SetColor();
        }
        
        /// <summary>
        /// Restores the controls from the stored custom settings without resetting them.
        /// Convert.ToInt16 gives 0 for a null string, and NumericUpDown throws for a value outside
        /// 220..9999, so the dimension keys read here must hold numbers in that range.
        /// </summary>
        private void SetConfigCustom() {
            string scanorientation = AddInData.GetProperty("scanorientationa");
            rbCardSizeDefault.Checked = AddInData.GetProperty("cardsize").Equals("default");
            rbCardSizeFoldOutHorizontal.Checked = AddInData.GetProperty("cardsize").Equals("foldouthorizontal");
            rbCardSizeFoldOutVertical.Checked = AddInData.GetProperty("cardsize").Equals("foldoutvertical");
            rbCardSizeCustom.Checked = AddInData.GetProperty("cardsize").Equals("custom");
            string cardSizeHorizontal, cardSizeVertical;
            if(rbCardSizeCustom.Checked) {
                cardSizeHorizontal = AddInData.GetProperty("cardsizecustomhorizontal");
                cardSizeVertical = AddInData.GetProperty("cardsizecustomvertical");
            } else {
                cardSizeHorizontal = AddInData.GetProperty("cardsizehorizontal");
                cardSizeVertical = AddInData.GetProperty("cardsizevertical");
            }
            nudCardSizeHorizontal.Value = Convert.ToInt16(cardSizeHorizontal);
            nudCardSizeVertical.Value = Convert.ToInt16(cardSizeVertical);
            // Scan orientation is re-applied last so autodetect can still override the card size
            // set just above.
            SetScanOrientation();
        }
        /// <summary>
        /// Any value that is empty or not a substring of "default custom" is stored as "default".
        /// The radios are set after the matching Set routine has run, and the options panel is
        /// shown only for custom.
        /// </summary>
        private void SetConfig() {
            string config = AddInData.GetProperty("config");
            string scanOrientation = AddInData.GetProperty("scanorientation");
            defaultConfig = config.Equals("default");
            if(string.IsNullOrEmpty(config) || !"default custom".Contains(config)) {
                config = "default";
                SetConfig(config);
            }
            if(config.Equals("default")) {
                SetConfigDefault();
            } else if(config.Equals("custom")) {
                SetConfigCustom();
            }
            rbConfigDefault.Checked = config.Equals("default");
            rbConfigCustom.Checked = config.Equals("custom");
            ShowPanel(config.Equals("custom"));
        }

        /// <summary>
        /// Hiding collapses Panel2, shortens the host form by the panel's load-time height, and
        /// sets the minimum size to the top panel width plus 20 by that height. Showing restores
        /// the load-time form height. For example, with a 500-high form and a 226-high panel at
        /// load, hiding from 500 gives 274 and showing returns to 500.
        /// </summary>
        private void ShowPanel(bool show) {
            splitContainer.Panel2Collapsed = !show;
            if(show) {
                ParentForm.MinimumSize = new Size(splitContainer.Panel1.Width + 20, parentFormHeight);
                ParentForm.Height = parentFormHeight;
            } else {
                ParentForm.MinimumSize = new Size(splitContainer.Panel1.Width + 20, panel2Height);
                ParentForm.Height = ParentForm.Height - panel2Height;
            }
        }
        private void SetConfig(string config) {
            AddInData.SetProperty("config", config);
        }
        /// <summary>
        /// Decided from the selected device's name by CSSNUtilities; autodetect, force TWAIN, auto
        /// crop and cloud are enabled only when this is true.
        /// </summary>
        private bool IsCSSNScanner() {
            return CSSNUtilities.IsCSSNScanner(findDevice.SelectedName);
        }

        /// <summary>
        /// Autodetect excludes TWAIN mode, so the box is cleared and disabled. Otherwise it is
        /// enabled only for CSSN scanners and keeps its checked state. Clearing a checked box fires
        /// cbForceTwain_CheckedChanged once the handlers are attached, which stores "false".
        /// </summary>
        private void CheckForceTwain() {
            string scanOrientation = AddInData.GetProperty("scanorientation");
            if(scanOrientation.Equals("autodetect")) {
                cbForceTwain.Checked = false;
                cbForceTwain.Enabled = false;
                return;
            }
            cbForceTwain.Enabled = IsCSSNScanner();
        }
        
        /// <summary>
        /// An empty or unknown orientation becomes autodetect for a CSSN scanner and horizontal
        /// otherwise. Autodetect is offered only for CSSN scanners; when it is unavailable and
        /// neither other radio is checked, the same fallback applies. The card size group is
        /// disabled under autodetect, and the result is written back through the overload.
        /// </summary>
        private void SetScanOrientation() {
            string orientation = AddInData.GetProperty("scanorientation");
            if(string.IsNullOrEmpty(orientation) || !"horizontal vertical autodetect".Contains(orientation)) {
                orientation = IsCSSNScanner() ? "autodetect" : "horizontal";
            }
            rbScanOrientationAutoDetect.Enabled = IsCSSNScanner();
            if(!rbScanOrientationAutoDetect.Enabled && !rbScanOrientationHorizontal.Checked && !rbScanOrientationVertical.Checked) {
                orientation = IsCSSNScanner() ? "autodetect" : "horizontal";
            }
            groupBoxCardSize.Enabled = !orientation.Equals("autodetect");
            rbScanOrientationHorizontal.Checked = orientation.Equals("horizontal");
            rbScanOrientationVertical.Checked = orientation.Equals("vertical");
            rbScanOrientationAutoDetect.Checked = orientation.Equals("autodetect");
            CheckForceTwain();
            SetScanOrientation(orientation);
        }
        /// <summary>
        /// Storing autodetect also forces the card size back to default; SetCardSize runs first, so
        /// the 999 written into both numeric boxes afterwards replaces the values it put there.
        /// </summary>
        private void SetScanOrientation(string orientation) {
            AddInData.SetProperty("scanorientation", orientation);
            if(orientation.Equals("autodetect")) {
                AddInData.SetProperty("cardsize", "default");
                SetCardSize();
                nudCardSizeHorizontal.Value = 999;
                nudCardSizeVertical.Value = 999;
            }
        }
        
        /// <summary>
        /// Maps a card size name and the stored scan orientation to width and height strings.
        /// Default gives 360 x 220 for horizontal and 220 x 360 otherwise. Fold out horizontal
        /// gives 720 x 220 or 220 x 720. Fold out vertical tests for vertical instead, giving 360 x
        /// 440 when vertical and 440 x 360 otherwise, autodetect included. Any other name returns
        /// the stored custom dimensions.
        /// </summary>
        private void GetCardSize(string cardSize, out string cardSizeHorizontal, out string cardSizeVertical) {
            string scanorientation = AddInData.GetProperty("scanorientation");
            if(cardSize.Equals("default")) {
                if(scanorientation.Equals("horizontal")) {
                    cardSizeHorizontal = (360).ToString();
                    cardSizeVertical = (220).ToString();
                } else {
                    cardSizeHorizontal = (220).ToString();
                    cardSizeVertical = (360).ToString();
                }
            } else if(cardSize.Equals("foldouthorizontal")) {
                if(scanorientation.Equals("horizontal")) {
                    cardSizeHorizontal = (720).ToString();
                    cardSizeVertical = (220).ToString();
                } else {
                    cardSizeHorizontal = (220).ToString();
                    cardSizeVertical = (720).ToString();
                }
            } else if(cardSize.Equals("foldoutvertical")) {
                if(scanorientation.Equals("vertical")) {
                    cardSizeHorizontal = (360).ToString();
                    cardSizeVertical = (440).ToString();
                } else {
                    cardSizeHorizontal = (440).ToString();
                    cardSizeVertical = (360).ToString();
                }
            } else {
                cardSizeHorizontal = AddInData.GetProperty("cardsizecustomhorizontal");
                cardSizeVertical = AddInData.GetProperty("cardsizecustomvertical");
            }
        }
        
        /// <summary>
        /// An empty or unknown name becomes default, and driver-license add-ins lose the fold-out
        /// sizes, which also fall back to default. Fixed sizes come from GetCardSize, while custom
        /// uses the stored custom dimensions. Empty custom dimensions are seeded from the computed
        /// values; for example, a first run with default and horizontal stores 360 and 220 as the
        /// custom size.
        /// </summary>
        private void SetCardSize() {
            string scanorientation = AddInData.GetProperty("scanorientation");
            string cardSize = AddInData.GetProperty("cardsize");
            string cardSizeHorizontal = AddInData.GetProperty("cardsizecustomhorizontal");
            string cardSizeVertical = AddInData.GetProperty("cardsizecustomvertical");
            if(string.IsNullOrEmpty(cardSize) || !"default foldouthorizontal foldoutvertical custom".Contains(cardSize)) {
                cardSize = "default";
            }
            if(isDriverLicense) {
                rbCardSizeFoldOutHorizontal.Enabled = false;
                rbCardSizeFoldOutVertical.Enabled = false;
                if("foldouthorizontal foldoutvertical".Contains(cardSize)) {
                    cardSize = "default";
                }
            }
            string sCardSizeHorizontal, sCardSizeVertical;
            // Once LoadData has attached the handlers, checking a radio that was not already
            // checked fires its CheckedChanged handler, which writes the card size again.
            if(cardSize.Equals("default")) {
                rbCardSizeDefault.Checked = true;
                GetCardSize(cardSize, out sCardSizeHorizontal, out sCardSizeVertical);
            } else if(cardSize.Equals("foldouthorizontal")) {
                rbCardSizeFoldOutHorizontal.Checked = true;
                GetCardSize(cardSize, out sCardSizeHorizontal, out sCardSizeVertical);
            } else if(cardSize.Equals("foldoutvertical")) {
                rbCardSizeFoldOutVertical.Checked = true;
                GetCardSize(cardSize, out sCardSizeHorizontal, out sCardSizeVertical);
            } else {
                rbCardSizeCustom.Checked = true;
                sCardSizeHorizontal = cardSizeHorizontal;
                sCardSizeVertical = cardSizeVertical;
            }
            if(string.IsNullOrEmpty(cardSizeHorizontal)) {
                cardSizeHorizontal = sCardSizeHorizontal;
                AddInData.SetProperty("cardsizecustomhorizontal", cardSizeHorizontal);
            }
            if(string.IsNullOrEmpty(cardSizeVertical)) {
                cardSizeVertical = sCardSizeVertical;
                AddInData.SetProperty("cardsizecustomvertical", cardSizeVertical);
            }
            // Only the custom size can be edited; the boxes then show the chosen dimensions, which
            // must parse as Int16 and lie within 220..9999.
            nudCardSizeHorizontal.Enabled = rbCardSizeCustom.Checked;
            nudCardSizeVertical.Enabled = rbCardSizeCustom.Checked;
            nudCardSizeHorizontal.Value = Convert.ToInt16(sCardSizeHorizontal);
            nudCardSizeVertical.Value = Convert.ToInt16(sCardSizeVertical);
            SetCardSize(cardSize, sCardSizeHorizontal, sCardSizeVertical);
        }
        /// <summary>
        /// Stores the size name, and writes both working dimensions only when cardSizeHorizontal is
        /// non-empty. The custom handler passes nulls, so only the name changes and the last
        /// dimensions stay stored.
        /// </summary>
        private void SetCardSize(string cardsize, string cardSizeHorizontal, string cardSizeVertical) {
            AddInData.SetProperty("cardsize", cardsize);
            if(!string.IsNullOrEmpty(cardSizeHorizontal)) {
                AddInData.SetProperty("cardsizehorizontal", cardSizeHorizontal);
            }
            if(!string.IsNullOrEmpty(cardSizeHorizontal)) {
                AddInData.SetProperty("cardsizevertical", cardSizeVertical);
            }
        }
        
        /// <summary>
        /// Maps the resolution name to dpi: low is 150, medium is 300 and high is 600. An empty
        /// config or an empty or unknown resolution falls back to medium. The radios are then
        /// synchronized and both keys are stored.
        /// </summary>
        private void SetResolution() {
            string config = AddInData.GetProperty("config");
            string resolution = AddInData.GetProperty("resolution");
            if(string.IsNullOrEmpty(config) || string.IsNullOrEmpty(resolution) || !"low medium high".Contains(resolution)) {
                resolution = "medium";
            }
            string dpi;
            if(resolution.Equals("low")) {
                dpi = isDriverLicense ? (150).ToString() : (150).ToString();
            } else if(resolution.Equals("medium")) {
                dpi = isDriverLicense ? (300).ToString() : (300).ToString();
            } else{
                dpi = isDriverLicense ? (600).ToString() : (600).ToString();
            }
            rbResolutionLow.Checked = resolution.Equals("low");
            rbResolutionMedium.Checked = resolution.Equals("medium");
            rbResolutionHigh.Checked = resolution.Equals("high");
            SetResolution(resolution, dpi);
        }
        private void SetResolution(string resolution, string dpi) {
            AddInData.SetProperty("resolution", resolution);
            if(!string.IsNullOrEmpty(dpi)) {
                AddInData.SetProperty("dpi", dpi);
            }
        }
        
        /// <summary>
        /// Empty or unknown values become horizontal; the radios follow the value, and the value is
        /// written back.
        /// </summary>
        private void SetSaveOrientation() {
            string orientation = AddInData.GetProperty("saveorientation");
            if(string.IsNullOrEmpty(orientation) || !"horizontal vertical".Contains(orientation)) {
                orientation = "horizontal";
            }
            rbSaveOrientationHorizontal.Checked = orientation.Equals("horizontal");
            rbSaveOrientationVertical.Checked = orientation.Equals("vertical");
            SetSaveOrientation(orientation);
        }
        private void SetSaveOrientation(string orientation) {
            AddInData.SetProperty("saveorientation", orientation);
        }

        /// <summary>
        /// Besides syncing the check box, this switches resolution: checked selects Low and
        /// unchecked selects Medium. Once the handlers are attached, that radio change runs the
        /// resolution handler, which updates "resolution" and "dpi". Low is disabled for the user
        /// in the designer but can still be checked from code, as here.
        /// </summary>
        private void SetImageOnly() {
            string value = AddInData.GetProperty("imageonly");
            if(string.IsNullOrEmpty(value) || !"true false".Contains(value)) {
                value = "false";
            }
            cbImageOnly.Checked = value.Equals("true");
            SetImageOnly(value);
            if(cbImageOnly.Checked) {
                rbResolutionLow.Checked = true;
            } else {
                rbResolutionMedium.Checked = true;
            }
        }
        private void SetImageOnly(string value) {
            AddInData.SetProperty("imageonly", value);
        }

        /// <summary>
        /// Enabled only for a CSSN scanner whose stored orientation is not autodetect, the same
        /// rule CheckForceTwain applies.
        /// </summary>
        private void SetForceTwain() {
            string scanorientation = AddInData.GetProperty("scanorientation");
            string value = AddInData.GetProperty("forcetwain");
            if(string.IsNullOrEmpty(value) || !"true false".Contains(value)) {
                value = "false";
            }
            cbForceTwain.Checked = value.Equals("true");
            cbForceTwain.Enabled = IsCSSNScanner() && !scanorientation.Equals("autodetect");
            SetForceTwain(value);
        }
        private void SetForceTwain(string value) {
            AddInData.SetProperty("forcetwain", value);
        }

        /// <summary>
        /// Defaults to true when missing or unknown; the box can be edited only for CSSN scanners.
        /// </summary>
        private void SetAutoCrop() {
            string value = AddInData.GetProperty("autocrop");
            if(string.IsNullOrEmpty(value) || !"true false".Contains(value)) {
                value = "true";
            }
            cbAutoCrop.Checked = value.Equals("true");
            cbAutoCrop.Enabled = IsCSSNScanner();
            SetAutoCrop(value);
        }
        private void SetAutoCrop(string value) {
            AddInData.SetProperty("autocrop", value);
        }

        /// <summary>
        /// Defaults to false. The box is hidden in the designer but still tracks the value, and is
        /// enabled only for CSSN scanners.
        /// </summary>
        private void SetCloud() {
            string value = AddInData.GetProperty("cloud");
            if(string.IsNullOrEmpty(value) || !"true false".Contains(value)) {
                value = "false";
            }
            cbCloud.Checked = value.Equals("true");
            cbCloud.Enabled = IsCSSNScanner();
            SetCloud(value);
        }
        private void SetCloud(string value) {
            AddInData.SetProperty("cloud", value);
        }

        /// <summary>
        /// The box shows the inverse of the stored value: "color" set to "false" means Black and
        /// White is checked. Missing or unknown values default to color.
        /// </summary>
        private void SetColor() {
            string value = AddInData.GetProperty("color");
            if(string.IsNullOrEmpty(value) || !"true false".Contains(value)) {
                value = "true";
            }
            cbBlackWhite.Checked = value.Equals("false");
            SetColor(value);
        }
        private void SetColor(string value) {
            AddInData.SetProperty("color", value);
        }

        /// <summary>
        /// Re-runs the whole normalization, because the availability of autodetect, force TWAIN,
        /// auto crop and cloud depends on whether the device is a CSSN scanner.
        /// </summary>
        private void findDevice_SelectionChanged(object sender, EventArgs e) {
            SetControls();
        }

        /// <summary>
        /// Switching to default collapses the options panel and overwrites every setting with its
        /// default, so custom choices are lost.
        /// </summary>
        private void rbConfigDefault_CheckedChanged(object sender, System.EventArgs e) {
            if(rbConfigDefault.Checked) {
                ShowPanel(false);
                AddInData.SetProperty("config", "default");
                SetConfigDefault();
            }
        }

        /// <summary>
        /// Switching to custom shows the panel and restores the controls from the values currently
        /// stored; right after a default switch, those are the defaults.
        /// </summary>
        private void rbConfigCustom_CheckedChanged(object sender, System.EventArgs e) {
            if(rbConfigCustom.Checked) {
                ShowPanel(true);
                AddInData.SetProperty("config", "custom");
                SetConfigCustom();
            }
        }
        /// <summary>
        /// After the orientation is stored, the handler for the checked fixed card size runs again
        /// so its dimensions are recomputed, e.g. default flips from 220 x 360 to 360 x 220; a
        /// custom size is left unchanged.
        /// </summary>
        private void rbScanOrientationHorizontal_CheckedChanged(object sender, System.EventArgs e) {
            if(rbScanOrientationHorizontal.Checked) {
                AddInData.SetProperty("scanorientation", "horizontal");
                SetScanOrientation();
                if(rbCardSizeDefault.Checked) {
                    rbCardSizeDefault_CheckedChanged(this, EventArgs.Empty);
                } else if(rbCardSizeFoldOutHorizontal.Checked) {
                    rbCardSizeFoldOutHorizontal_CheckedChanged(this, EventArgs.Empty);
                } else if(rbCardSizeFoldOutVertical.Checked) {
                    rbCardSizeFoldOutVertical_CheckedChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Same as the horizontal handler, with the dimensions recomputed for vertical.
        /// </summary>
        private void rbScanOrientationVertical_CheckedChanged(object sender, System.EventArgs e) {
            if(rbScanOrientationVertical.Checked) {
                AddInData.SetProperty("scanorientation", "vertical");
                SetScanOrientation();
                if(rbCardSizeDefault.Checked) {
                    rbCardSizeDefault_CheckedChanged(this, EventArgs.Empty);
                } else if(rbCardSizeFoldOutHorizontal.Checked) {
                    rbCardSizeFoldOutHorizontal_CheckedChanged(this, EventArgs.Empty);
                } else if(rbCardSizeFoldOutVertical.Checked) {
                    rbCardSizeFoldOutVertical_CheckedChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Leaving autodetect puts the stored custom dimensions back into the numeric boxes,
        /// replacing the 999 shown while autodetect was active.
        /// </summary>
        private void rbScanOrientationAutoDetect_CheckedChanged(object sender, System.EventArgs e) {
            groupBoxCardSize.Enabled = !rbScanOrientationAutoDetect.Checked;
            if(rbScanOrientationAutoDetect.Checked) {
                AddInData.SetProperty("scanorientation", "autodetect");
                SetScanOrientation();
            } else {
                string cardSizeHorizontal = AddInData.GetProperty("cardsizecustomhorizontal");
                string cardSizeVertical = AddInData.GetProperty("cardsizecustomvertical");
                nudCardSizeHorizontal.Value = Convert.ToInt16(cardSizeHorizontal);
                nudCardSizeVertical.Value = Convert.ToInt16(cardSizeVertical);
            }
        }



        /// <summary>
        /// Computes the default size inline with the same numbers as GetCardSize and stores them;
        /// here the numeric boxes are only disabled, not updated.
        /// </summary>
        private void rbCardSizeDefault_CheckedChanged(object sender, System.EventArgs e) {
            if(rbCardSizeDefault.Checked) {
                string scanorientation = AddInData.GetProperty("scanorientation");
                string cardSizeHorizontal, cardSizeVertical;
                if(scanorientation.Equals("horizontal")) {
                    cardSizeHorizontal = (360).ToString();
                    cardSizeVertical = (220).ToString();
                } else {
                    cardSizeHorizontal = (220).ToString();
                    cardSizeVertical = (360).ToString();
                }
                nudCardSizeHorizontal.Enabled = false;
                nudCardSizeVertical.Enabled = false;
                SetCardSize("default", cardSizeHorizontal, cardSizeVertical);
            }
        }

        /// <summary>
        /// Fold-out sizes come from GetCardSize for the current orientation and are shown read-only
        /// in the numeric boxes.
        /// </summary>
        private void rbCardSizeFoldOutHorizontal_CheckedChanged(object sender, System.EventArgs e) {
            if(rbCardSizeFoldOutHorizontal.Checked) {
                string scanorientation = AddInData.GetProperty("scanorientation");
                string cardSizeHorizontal, cardSizeVertical;
                GetCardSize("foldouthorizontal", out cardSizeHorizontal, out cardSizeVertical);
                nudCardSizeHorizontal.Value = Convert.ToInt16(cardSizeHorizontal);
                nudCardSizeVertical.Value = Convert.ToInt16(cardSizeVertical);
                nudCardSizeHorizontal.Enabled = false;
                nudCardSizeVertical.Enabled = false;
                SetCardSize("foldouthorizontal", cardSizeHorizontal, cardSizeVertical);
            }
        }

        /// <summary>
        /// Same as the horizontal fold-out handler, for the vertical fold-out size.
        /// </summary>
        private void rbCardSizeFoldOutVertical_CheckedChanged(object sender, System.EventArgs e) {
            if(rbCardSizeFoldOutVertical.Checked) {
                string scanorientation = AddInData.GetProperty("scanorientation");
                string cardSizeHorizontal, cardSizeVertical;
                GetCardSize("foldoutvertical", out cardSizeHorizontal, out cardSizeVertical);
                nudCardSizeHorizontal.Value = Convert.ToInt16(cardSizeHorizontal);
                nudCardSizeVertical.Value = Convert.ToInt16(cardSizeVertical);
                nudCardSizeHorizontal.Enabled = false;
                nudCardSizeVertical.Enabled = false;
                SetCardSize("foldoutvertical", cardSizeHorizontal, cardSizeVertical);
            }
        }

        /// <summary>
        /// Loads the last stored custom dimensions into the now editable boxes; the dimensions
        /// themselves are written only when a box loses focus, through the Leave handlers.
        /// </summary>
        private void rbCardSizeCustom_CheckedChanged(object sender, System.EventArgs e) {
            if(rbCardSizeCustom.Checked) {
                string cardSizeHorizontal = AddInData.GetProperty("cardsizecustomhorizontal");
                string cardSizeVertical = AddInData.GetProperty("cardsizecustomvertical");
                nudCardSizeHorizontal.Enabled = true;
                nudCardSizeVertical.Enabled = true;
                nudCardSizeHorizontal.Value = Convert.ToInt16(cardSizeHorizontal);
                nudCardSizeVertical.Value = Convert.ToInt16(cardSizeVertical);
                SetCardSize("custom", null, null);
            }
        }

        /// <summary>
        /// Each resolution handler stores the name and lets SetResolution derive and store the dpi.
        /// </summary>
        private void rbResolutionLow_CheckedChanged(object sender, System.EventArgs e) {
            if(rbResolutionLow.Checked) {
                AddInData.SetProperty("resolution", "low");
                SetResolution();
            }
        }

        private void rbResolutionMedium_CheckedChanged(object sender, System.EventArgs e) {
            if(rbResolutionMedium.Checked) {
                AddInData.SetProperty("resolution", "medium");
                SetResolution();
            }
        }

        private void rbResolutionHigh_CheckedChanged(object sender, System.EventArgs e) {
            if(rbResolutionHigh.Checked) {
                AddInData.SetProperty("resolution", "high");
                SetResolution();
            }
        }

        /// <summary>
        /// Each save orientation handler stores the value and lets SetSaveOrientation sync the
        /// radios.
        /// </summary>
        private void rbSaveOrientationHorizontal_CheckedChanged(object sender, System.EventArgs e) {
            if(rbSaveOrientationHorizontal.Checked) {
                AddInData.SetProperty("saveorientation", "horizontal");
                SetSaveOrientation();
            }
        }

        private void rbSaveOrientationVertical_CheckedChanged(object sender, System.EventArgs e) {
            if(rbSaveOrientationVertical.Checked) {
                AddInData.SetProperty("saveorientation", "vertical");
                SetSaveOrientation();
            }
        }

        /// <summary>
        /// Image only and black-and-white are coupled: clearing Image Only also clears Black and
        /// White, whose own handler then stores color as true.
        /// </summary>
        private void cbImageOnly_CheckedChanged(object sender, System.EventArgs e) {
            AddInData.SetProperty("imageonly", cbImageOnly.Checked ? "true" : "false");
            SetImageOnly();
            if(!cbImageOnly.Checked) {
                cbBlackWhite.Checked = false;
            }
        }

        /// <summary>
        /// SetForceTwain re-reads the stored value, so the check box and the stored key stay in
        /// step.
        /// </summary>
        private void cbForceTwain_CheckedChanged(object sender, System.EventArgs e) {
            AddInData.SetProperty("forcetwain", cbForceTwain.Checked ? "true" : "false");
            SetForceTwain();
        }

        private void cbAutoCrop_CheckedChanged(object sender, System.EventArgs e) {
            AddInData.SetProperty("autocrop", cbAutoCrop.Checked ? "true" : "false");
            SetAutoCrop();
        }

        private void cbCloud_CheckedChanged(object sender, System.EventArgs e) {
            AddInData.SetProperty("cloud", cbCloud.Checked ? "true" : "false");
            SetCloud();
        }

        /// <summary>
        /// Black and white requires image only, so checking it also checks Image Only, which in
        /// turn selects Low resolution through SetImageOnly.
        /// </summary>
        private void cbBlackWhite_CheckedChanged(object sender, System.EventArgs e) {
            AddInData.SetProperty("color", cbBlackWhite.Checked ? "false" : "true");
            SetColor();
            if(cbBlackWhite.Checked) {
                cbImageOnly.Checked = true;
            }
        }

		/// <summary>
		/// Blanks the host form's status text on every tick.
		/// </summary>
		private void statusTimer_Tick(object sender, System.EventArgs e) {
			ParentForm.SetStatusText("");
        }

        private void ParentForm_LostFocus(object sender, System.EventArgs e) {
			ParentForm.SetStatusText("");
        }

        /// <summary>
        /// On leaving the box, its text is stored both as the working horizontal size and as the
        /// remembered custom size, so a later switch back to Custom restores it.
        /// </summary>
        private void nudCardSizeHorizontal_Leave(object sender, System.EventArgs e) {
			AddInData.SetProperty("cardsizehorizontal", nudCardSizeHorizontal.Text);
			AddInData.SetProperty("cardsizecustomhorizontal", nudCardSizeHorizontal.Text);
        }

        /// <summary>
        /// Same as the horizontal box, for the vertical dimension.
        /// </summary>
        private void nudCardSizeVertical_Leave(object sender, System.EventArgs e) {
			AddInData.SetProperty("cardsizevertical", nudCardSizeVertical.Text);
			AddInData.SetProperty("cardsizecustomvertical", nudCardSizeVertical.Text);
        }
    }
}
