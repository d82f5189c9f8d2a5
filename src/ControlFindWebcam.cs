/*
 * Provides a find control that lists webcam items in a spread grid and turns the chosen row into a
 * selection. Init registers GetProperty as the grid's cell-value lookup before the base setup
 * runs. SetSelectedItem lets the base fill the general fields, then stores the row's item index
 * and the item itself on the selection.
 */
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;
using FarPoint.Win.Spread;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Find;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.BusinessObject;
using System;
using cyviRix.Framework.Util;

namespace cyviRix.Prm.AddIns
{
  public class ControlFindWebcam : ControlFindGeneric
  {
    private System.ComponentModel.IContainer components;

    #region Constructor
    public ControlFindWebcam(FindDBAccess findDBAccess)
      : base(findDBAccess)
    {
    }

    public ControlFindWebcam()
    {
      InitializeComponent();
    }
    #endregion Constructor

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    private void InitializeComponent()
    {
      ((System.ComponentModel.ISupportInitialize)(this.textExternalId)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textName)).BeginInit();
      this.SuspendLayout();
      // 
      // ControlFindWebcam
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Name = "ControlFindWebcam";
      ((System.ComponentModel.ISupportInitialize)(this.textExternalId)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textName)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    #region FindDataSpread IntegrationMembers
    /// <summary>
    /// The method which handles the Items that are in the Grid currently
    /// </summary>
    public object GetProperty(object o, string name, string datatype, ref bool handled)
    {
      // The cast throws InvalidCastException if the grid hands over anything other than a
      // WebcamItem.
      WebcamFindDBAccess.WebcamItem webcam = (WebcamFindDBAccess.WebcamItem)o;

      // handled is set to true for every name, so unknown columns end up as null cells rather than
      // falling back to another lookup.
      handled = true;

      // "Uid" is matched case-sensitively and always yields the empty Guid text, while "Name" is
      // matched ignoring case.
      if (name == "Uid")
        return Guid.Empty.ToString();
      else if (string.Compare(name, "Name", true) == 0)
        return webcam.Name;
      return null;
    }

    public override bool SetSelectedItem(SelectedItem item, Guid guid, Cells cells, int row)
    {
      //Call Base method to fill in general fields, then we'll set something right after
      base.SetSelectedItem(item, guid, cells, row);

      WebcamFindDBAccess.WebcamItem webcam = this.Spread.GetDataObjectForRow<WebcamFindDBAccess.WebcamItem>(row);

      // The index is kept as text in Tag, so a reader must parse it back, and OtherObject carries
      // the full item for callers needing more.
      item.Tag = webcam.Index.ToString();
      item.OtherObject = webcam;

      return true;
    }

    public override Type SpreadType
    {
      // The generic argument matches the WebcamItem type that GetProperty and SetSelectedItem cast
      // rows to.
      get { return typeof(PrmSpreadSingleSheetDataTemplate<WebcamFindDBAccess.WebcamItem>); }
    }

    public override void Init(PrmSpreadSingleSheetData spread)
    {
      // Set before base.Init so the lookup is already attached when the base setup runs.
      spread.GetDataObjectValueMethod = GetProperty;
      base.Init(spread);
    }
    #endregion
  }
}
