/*
 * Acts as an attachment add-in that declares a single dictation attachment with content type "wav"
 * and file name "voice". Import does no capture of its own; it only fills in the attachment
 * description and type. The patient, appointment and visit properties ignore assigned values and
 * always return null, and Init and Dispose do nothing.
 */
using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using System.Collections.Generic;

namespace cyviRix.Prm.AddIns
{
  /// <summary>
  /// Attachment AddIn that creates a voice dictation attachment
  /// </summary>
  public class VoiceCapture : IAddInAttachment, IAddInVisit, IAddInAppointment, IAddInPatient
  {
    #region IAddInAttachment Members

    public VoiceCapture()
    {
    }
    /// <summary>
    /// Always returns true and overwrites attachmentTypeUid with the dictation type, whatever value
    /// the caller passed in.
    /// </summary>
    public bool Import(out IAddIn_AttachmentInfo[] attachmentInfos, ref Guid attachmentTypeUid, out bool includeInSummary, out Dictionary<string,object> structuredData)
    {
      // Init
      includeInSummary = false;
      // A null structuredData means no structured values accompany the attachment.
      structuredData = null;

      // Create the attachment
      attachmentInfos = new IAddIn_AttachmentInfo[1];
      attachmentTypeUid = SystemGuid.AttachmentType_Dictation;
      // The single element's fields are assigned in place, without creating the element first.
      attachmentInfos[0].contentType = "wav";
      attachmentInfos[0].filename = "voice";

      return true;
    }
    public void Display(ref IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified)
    {
      throw new NotImplementedException("The Display method has not been implemented for " + this.GetType().ToString(), null);
    }
    #endregion
    #region IAddIn Members
    public void Dispose()
    {
    }
    public void Init(ListAddIn addIn, IWin32Window parent)
    {
      // Nothing to do
    }
    #endregion
    #region IAddInPatient Members

    /// <summary>
    /// The setter discards the value, so the getter returns null even after a patient is assigned.
    /// </summary>
    public Patient Patient
    {
      get
      {
        return null;
      }
      set
      {
      }
    }
    #endregion
    #region IAddInAppointment Members

    public Appointment Appointment
    {
      get
      {
        return null;
      }
      set
      {
      }
    }
    #endregion
    #region IAddInVisit Members

    public Visit Visit
    {
      get
      {
        return null;
      }
      set
      {
      }
    }

    #endregion
  }
}
