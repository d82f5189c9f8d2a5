/*
 * Collects scan settings in a modal dialog: device, attachment type, file name and image format.
 * OnLoad restores the previous choices from the personal XML document "Form Scan", and OnClosing
 * writes them back, but only when the dialog closes with OK and all four required fields validate.
 * The Default Scan button also closes with OK and raises a flag that callers read through
 * DefaultScan. Callers read the chosen values through the public properties after the dialog
 * closes, and GetImageFormat turns the format text into a drawing ImageFormat.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;
using NetMedicSdkCOM;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UtilityLibrary;
using cyviRix.Prm.BusinessObject;
using cyviRix.Framework.Xml;
using cyviRix.Framework.Util;
using cyviRix.Framework;
using cyviRix.Prm.Client.Data;

namespace cyviRix.Prm.AddIns
{
  public class FormScan : PrmForm
  {
    private PrmButton _buttonCancel;
    private PrmButton _buttonOK;
    private FindTextControl findTwainDevice;
    private PrmLabel labelTwainDevice;
    private PrmTextBox textFileName;
    private PrmLabel labelFileName;
    private FindTextControl findAttachmentType;
    private PrmLabel labelAttachmentType;
    private FindTextControl findImageFormat;
    private PrmLabel labelImageFormat;
    private PrmButton buttonDefaultScan;
    private System.ComponentModel.IContainer components;

    // Set when the user chooses the default scan button
    bool defaultScan;

    public FormScan()
    {
      InitializeComponent();

      // Init
      defaultScan = false;

      // Dialog Title
      Text = "Select Device";
    }
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      this._buttonCancel = new PrmButton(components);
      this._buttonOK = new PrmButton(components);
      this.findTwainDevice = new FindTextControl();
      this.labelTwainDevice = new PrmLabel();
      this.textFileName = new PrmTextBox();
      this.labelFileName = new PrmLabel();
      this.findAttachmentType = new FindTextControl();
      this.labelAttachmentType = new PrmLabel();
      this.findImageFormat = new FindTextControl();
      this.labelImageFormat = new PrmLabel();
      this.buttonDefaultScan = new PrmButton(components);
      this.toolStripContainer.ContentPanel.SuspendLayout();
      this.toolStripContainer.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.findTwainDevice)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textFileName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.findAttachmentType)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.findImageFormat)).BeginInit();
      this.SuspendLayout();
      // 
      // toolStripContainer
      // 
      this.toolStripContainer.BottomToolStripPanelVisible = true;
      // 
      // toolStripContainer.ContentPanel
      // 
      this.toolStripContainer.ContentPanel.Controls.Add(this.findImageFormat);
      this.toolStripContainer.ContentPanel.Controls.Add(this.labelImageFormat);
      this.toolStripContainer.ContentPanel.Controls.Add(this.findAttachmentType);
      this.toolStripContainer.ContentPanel.Controls.Add(this.labelAttachmentType);
      this.toolStripContainer.ContentPanel.Controls.Add(this.buttonDefaultScan);
      this.toolStripContainer.ContentPanel.Controls.Add(this.textFileName);
      this.toolStripContainer.ContentPanel.Controls.Add(this.labelFileName);
      this.toolStripContainer.ContentPanel.Controls.Add(this.findTwainDevice);
      this.toolStripContainer.ContentPanel.Controls.Add(this.labelTwainDevice);
      this.toolStripContainer.ContentPanel.Controls.Add(this._buttonCancel);
      this.toolStripContainer.ContentPanel.Controls.Add(this._buttonOK);
      this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(515, 175);
      this.toolStripContainer.LeftToolStripPanelVisible = true;
      this.toolStripContainer.RightToolStripPanelVisible = true;
      this.toolStripContainer.Size = new System.Drawing.Size(515, 223);
      this.toolStripContainer.TopToolStripPanelVisible = true;
      // 
      // _buttonCancel
      // 
      this._buttonCancel.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
      this._buttonCancel.Cursor = System.Windows.Forms.Cursors.Hand;
      this._buttonCancel.DialogResult = DialogResult.Cancel;
      this._buttonCancel.FlatAppearance.BorderColor = System.Drawing.Color.White;
      this._buttonCancel.FlatStyle = FlatStyle.Flat;
      this._buttonCancel.Image = null;
      this._buttonCancel.Location = new System.Drawing.Point(443, 142);
      this._buttonCancel.Name = "_buttonCancel";
      this._buttonCancel.Size = new System.Drawing.Size(64, 27);
      this._buttonCancel.TabIndex = 5;
      this._buttonCancel.Text = "&Cancel";
      // 
      // _buttonOK
      // 
      this._buttonOK.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
      this._buttonOK.Cursor = System.Windows.Forms.Cursors.Hand;
      this._buttonOK.DialogResult = DialogResult.OK;
      this._buttonOK.FlatAppearance.BorderColor = System.Drawing.Color.White;
      this._buttonOK.FlatStyle = FlatStyle.Flat;
      this._buttonOK.Image = null;
      this._buttonOK.Location = new System.Drawing.Point(370, 142);
      this._buttonOK.Name = "_buttonOK";
      this._buttonOK.Size = new System.Drawing.Size(64, 27);
      this._buttonOK.TabIndex = 4;
      this._buttonOK.Text = "&OK";
      // 
      // findTwainDevice
      // 
      this.findTwainDevice.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
      this.findTwainDevice.BackColor = System.Drawing.Color.White;
      this.findTwainDevice.BorderStyle = BorderStyle.None;
      this.findTwainDevice.ColumnName = "";
      this.findTwainDevice.ControlContextKey = "";
      this.findTwainDevice.FindTableName = "TwainDevice";
      this.findTwainDevice.Label = this.labelTwainDevice;
      this.findTwainDevice.Location = new System.Drawing.Point(112, 8);
      this.findTwainDevice.Name = "findTwainDevice";
      this.findTwainDevice.NameColumnName = "";
      this.findTwainDevice.Required = true;
      this.findTwainDevice.Size = new System.Drawing.Size(393, 22);
      this.findTwainDevice.TabIndex = 36;
      this.findTwainDevice.ToolTipText = "";
      // 
      // labelTwainDevice
      // 
      this.labelTwainDevice.Location = new System.Drawing.Point(8, 8);
      this.labelTwainDevice.Name = "labelTwainDevice";
      this.labelTwainDevice.Size = new System.Drawing.Size(92, 20);
      this.labelTwainDevice.TabIndex = 35;
      this.labelTwainDevice.Text = "Device";
      this.labelTwainDevice.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // textFileName
      // 
      this.textFileName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
      this.textFileName.BackColor = System.Drawing.SystemColors.InactiveCaption;
      this.textFileName.ColumnName = "LongDescription";
      this.textFileName.ControlContextKey = "LongDescription";
      this.textFileName.Label = this.labelFileName;
      this.textFileName.Location = new System.Drawing.Point(112, 72);
      this.textFileName.Mask = null;
      this.textFileName.MaximumSize = new System.Drawing.Size(32000, 22);
      this.textFileName.Name = "textFileName";
      this.textFileName.OnEnterValue = null;
      this.textFileName.Padding = new System.Windows.Forms.Padding(4);
      this.textFileName.Required = true;
      this.textFileName.Size = new System.Drawing.Size(393, 22);
      this.textFileName.TabIndex = 38;
      // 
      // labelFileName
      // 
      this.labelFileName.Location = new System.Drawing.Point(8, 72);
      this.labelFileName.Name = "labelFileName";
      this.labelFileName.Size = new System.Drawing.Size(92, 20);
      this.labelFileName.TabIndex = 37;
      this.labelFileName.Text = "File Name";
      this.labelFileName.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // findAttachmentType
      // 
      this.findAttachmentType.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
      this.findAttachmentType.BackColor = System.Drawing.Color.White;
      this.findAttachmentType.BorderStyle = BorderStyle.None;
      this.findAttachmentType.ColumnName = "";
      this.findAttachmentType.ControlContextKey = "";
      this.findAttachmentType.FindTableName = "ListAttachmentType";
      this.findAttachmentType.Label = this.labelAttachmentType;
      this.findAttachmentType.Location = new System.Drawing.Point(112, 40);
      this.findAttachmentType.Name = "findAttachmentType";
      this.findAttachmentType.NameColumnName = "";
      this.findAttachmentType.Required = true;
      this.findAttachmentType.Size = new System.Drawing.Size(393, 22);
      this.findAttachmentType.TabIndex = 40;
      this.findAttachmentType.ToolTipText = "";
      this.findAttachmentType.SelectionChanged += new System.EventHandler(this.findAttachmentType_SelectionChanged);
      // 
      // labelAttachmentType
      // 
      this.labelAttachmentType.Location = new System.Drawing.Point(8, 40);
      this.labelAttachmentType.Name = "labelAttachmentType";
      this.labelAttachmentType.Size = new System.Drawing.Size(92, 20);
      this.labelAttachmentType.TabIndex = 39;
      this.labelAttachmentType.Text = "Attachment Type";
      this.labelAttachmentType.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // findImageFormat
      // 
      this.findImageFormat.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
      this.findImageFormat.BackColor = System.Drawing.Color.White;
      this.findImageFormat.BorderStyle = BorderStyle.None;
      this.findImageFormat.ColumnName = "";
      this.findImageFormat.ControlContextKey = "";
      this.findImageFormat.FindTableName = "ListMisc";
      this.findImageFormat.Label = this.labelImageFormat;
      this.findImageFormat.Location = new System.Drawing.Point(112, 104);
      this.findImageFormat.Name = "findImageFormat";
      this.findImageFormat.NameColumnName = "";
      this.findImageFormat.Required = true;
      this.findImageFormat.Size = new System.Drawing.Size(393, 22);
      this.findImageFormat.TabIndex = 42;
      this.findImageFormat.ToolTipText = "";
      // 
      // labelImageFormat
      // 
      this.labelImageFormat.Location = new System.Drawing.Point(8, 104);
      this.labelImageFormat.Name = "labelImageFormat";
      this.labelImageFormat.Size = new System.Drawing.Size(92, 20);
      this.labelImageFormat.TabIndex = 41;
      this.labelImageFormat.Text = "Image Format";
      this.labelImageFormat.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // buttonDefaultScan
      // 
      this.buttonDefaultScan.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
      this.buttonDefaultScan.Cursor = System.Windows.Forms.Cursors.Hand;
      this.buttonDefaultScan.DialogResult = DialogResult.OK;
      this.buttonDefaultScan.FlatAppearance.BorderColor = System.Drawing.Color.White;
      this.buttonDefaultScan.FlatStyle = FlatStyle.Flat;
      this.buttonDefaultScan.Image = null;
      this.buttonDefaultScan.Location = new System.Drawing.Point(7, 142);
      this.buttonDefaultScan.Name = "buttonDefaultScan";
      this.buttonDefaultScan.Size = new System.Drawing.Size(80, 27);
      this.buttonDefaultScan.TabIndex = 43;
      this.buttonDefaultScan.Text = "&Default Scan";
      this.buttonDefaultScan.Click += new System.EventHandler(this.buttonDefaultScan_Click);
      // 
      // FormScan
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(515, 223);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormScan";
      this.ShowInTaskbar = false;
      this.SizeGripStyle = SizeGripStyle.Hide;
      this.toolStripContainer.ContentPanel.ResumeLayout(false);
      this.toolStripContainer.ContentPanel.PerformLayout();
      this.toolStripContainer.ResumeLayout(false);
      this.toolStripContainer.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.findTwainDevice)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textFileName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.findAttachmentType)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.findImageFormat)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    #region Form-Members
    /// <summary>
    /// The user selected Filename
    /// </summary>
    public string Filename
    {
      get { return textFileName.Text; }
    }
    /// <summary>
    /// The user selected twain device
    /// </summary>
    public string TwainDevice
    {
      get
      {
        if (this.findTwainDevice.SelectedItems.Count > 0)
          return this.findTwainDevice.SelectedItems[0].Name;
        return null;
      }
    }
    public int TwainIndex
    {
      get
      {
        // Returns -1 when nothing is selected; a non-numeric Tag makes Convert.ToInt32 throw
        // FormatException, and a null Tag gives 0.
        if (this.findTwainDevice.SelectedItems.Count > 0)
          return Convert.ToInt32(this.findTwainDevice.SelectedItems[0].Tag);
        return -1;
      }
    }
    public Guid AttachmentTypeUid
    {
      get
      {
        return this.findAttachmentType.SelectedGuid;
      }
    }
    public string ImageFormat
    {
      get
      {
        // Yields the selected list item's tag text, the kind of value GetImageFormat expects.
        return this.findImageFormat.SelectedTag;
      }
    }
    /// <summary>
    /// Default Scan
    /// </summary>
    public bool DefaultScan
    {
      get
      {
        return defaultScan;
      }
    }
    /// <summary>
    /// A static mehtod to convert the image format into and image-format object
    /// </summary>
    public static System.Drawing.Imaging.ImageFormat GetImageFormat(string imageFormat)
    {
      // Comparison is exact and case-sensitive, so "JPG", "jpeg", "tif" or null all fall through
      // to MemoryBmp.
      if (imageFormat == "jpg")
        return System.Drawing.Imaging.ImageFormat.Jpeg;
      else if (imageFormat == "gif")
        return System.Drawing.Imaging.ImageFormat.Gif;
      else if (imageFormat == "bmp")
        return System.Drawing.Imaging.ImageFormat.Bmp;
      else if (imageFormat == "emf")
        return System.Drawing.Imaging.ImageFormat.Emf;
      else if (imageFormat == "ico")
        return System.Drawing.Imaging.ImageFormat.Icon;
      else if (imageFormat == "png")
        return System.Drawing.Imaging.ImageFormat.Png;
      else if (imageFormat == "tiff")
        return System.Drawing.Imaging.ImageFormat.Tiff;
      else if (imageFormat == "wmf")
        return System.Drawing.Imaging.ImageFormat.Wmf;
      else
        return System.Drawing.Imaging.ImageFormat.MemoryBmp;
    }
    /// <returns>The configuration document for the Form Scan</returns>
    protected XmlDoc GetConfiguration()
    {
      // OnLoad reads and OnClosing writes this same named document, which keeps the two in step.
      return PersonalStorageLib.OpenXml("Form Scan");
    }
    #endregion

    #region Form Overrides
    protected override void OnLoad(EventArgs e)
    {
      // Added before base.OnLoad and the LoadData calls below, so the context is in place when the
      // list loads.
      this.findImageFormat.ControlContext.Add("ListType", "ImageFormat");

      base.OnLoad(e);
      XmlDoc configDoc = GetConfiguration();
      string setting;

      // The device is stored by name and reloaded by name, while format and attachment type are
      // stored as Guid text.
      setting = configDoc.GetSetting("FormScan", "TwainDevice");
      if (!Uty.IsStringEmpty(setting))
        this.findTwainDevice.LoadData(null, setting);
      
      setting = configDoc.GetSetting("FormScan", "ImageFormat");
      if (!Uty.IsStringEmpty(setting))
      {
        // new Guid throws FormatException if the stored setting is not valid Guid text.
        Guid guidItem = new Guid(setting);
        this.findImageFormat.LoadData(guidItem);
      }

      setting = configDoc.GetSetting("FormScan", "AttachmentTypeUid");
      if (!Uty.IsStringEmpty(setting))
      {
        Guid guidItem = new Guid(setting);
        this.findAttachmentType.LoadData(guidItem);

        // The restored attachment type's name replaces whatever file name text is present.
        string filename = this.findAttachmentType.SelectedName;
        if (!Uty.IsStringEmpty(filename))
          this.textFileName.Text = filename;
      }
    }

    protected override void OnClosing(CancelEventArgs e)
    {
      // Both OK and Default Scan set DialogResult.OK, so either one triggers validation and
      // saving.
      if (DialogResult == System.Windows.Forms.DialogResult.OK)
      {
        // The || chain stops at the first field that fails, so only that field's check runs its
        // feedback.
        if (!findTwainDevice.ValidateRequired() ||
            !findImageFormat.ValidateRequired() ||
            !findAttachmentType.ValidateRequired() ||
            !textFileName.ValidateRequired())
        {
          e.Cancel = true;
          // The flag is cleared so a later plain OK after a failed Default Scan is not reported as
          // a default scan.
          defaultScan = false;
          return;
        }

        // Settings are saved only after every required field passes.
        XmlDoc configDoc = GetConfiguration();
        configDoc.SetSetting("FormScan", "TwainDevice", findTwainDevice.SelectedName);
        configDoc.SetSetting("FormScan", "ImageFormat", findImageFormat.SelectedGuid.ToString());
        configDoc.SetSetting("FormScan", "AttachmentTypeUid", findAttachmentType.SelectedGuid.ToString());

        PersonalStorageLib.SaveXml("Form Scan", configDoc);
      }
      base.OnClosing(e);
    }
    #endregion Form Overrides    
    #region Private methods
    private void findAttachmentType_SelectionChanged(object sender, EventArgs e)
    {
      // Fills the file name only while it is empty, so text the user typed is never replaced.
      if (Uty.IsStringEmpty(textFileName.Text) && findAttachmentType.SelectedItems.Count > 0)
        textFileName.Text = findAttachmentType.SelectedItems[0].Name;
    }
    private void buttonDefaultScan_Click(object sender, EventArgs e)
    {
      // Click runs before the OK result closes the form, so the flag is set by the time OnClosing
      // and the caller see it.
      this.defaultScan = true;
    }
    #endregion Private methods
  }
}
