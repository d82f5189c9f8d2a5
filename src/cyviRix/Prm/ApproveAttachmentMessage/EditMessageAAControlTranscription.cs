using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using Neo.Core;
using cyviRix.Prm.BusinessObject.EditSetting;
using cyviRix.Prm.BusinessObject.Administration;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Misc.Voice;
using cyviRix.Prm.Client.UI.PrmGeneralControls.NoteManagement;
using Neo.Framework;
using Neo.Framework.TableNames;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.PrmGeneralControls.FNC;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Misc;
using cyviRix.Prm.Client.UI.Encounter;
using cyviRix.Prm.Client.UI.PrmGeneralControls.MeansOfProduction;

namespace cyviRix.Prm.ApproveAttachmentMessage
{
    /// <summary>
    /// EditMessageAAControlTranscription
    /// </summary>
    
    public class EditMessageAAControlTranscription : PrmDOUserControl
    {
        MessageAA messageAA;
        private PrmCheckBox prmCheckBoxApprove;
        private PrmCheckBox prmCheckBoxReject;
        private ControlEditTranscriptedInNote _controlEditTranscriptedInNote;
        private PrmCheckBox prmCheckBoxComplete;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Creates an instance of the EditMessageAAControlTranscription control
        /// </summary>
        public EditMessageAAControlTranscription()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.prmCheckBoxApprove = new cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox();
            this.prmCheckBoxReject = new cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox();
            this._controlEditTranscriptedInNote = new cyviRix.Prm.Client.UI.PrmGeneralControls.Misc.Voice.ControlEditTranscriptedInNote();
            this.prmCheckBoxComplete = new cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox();
            this.SuspendLayout();
            // 
            // prmCheckBoxApprove
            // 
            this.prmCheckBoxApprove.ColumnName = "MessageAAMessage.Approved";
            this.prmCheckBoxApprove.ControlContextKey = "Approved";
            this.prmCheckBoxApprove.Location = new System.Drawing.Point(4, 4);
            this.prmCheckBoxApprove.Name = "prmCheckBoxApprove";
            this.prmCheckBoxApprove.Size = new System.Drawing.Size(128, 16);
            this.prmCheckBoxApprove.TabIndex = 0;
            this.prmCheckBoxApprove.Text = "Approve Attachments";
            this.prmCheckBoxApprove.CheckedChanged += new System.EventHandler(this.prmCheckBoxApprove_CheckedChanged);
            // 
            // prmCheckBoxReject
            // 
            this.prmCheckBoxReject.ColumnName = "MessageAAMessage.Rejected";
            this.prmCheckBoxReject.ControlContextKey = "Rejected";
            this.prmCheckBoxReject.Location = new System.Drawing.Point(160, 4);
            this.prmCheckBoxReject.Name = "prmCheckBoxReject";
            this.prmCheckBoxReject.Size = new System.Drawing.Size(136, 16);
            this.prmCheckBoxReject.TabIndex = 1;
            this.prmCheckBoxReject.Text = "Reject Attachments";
            this.prmCheckBoxReject.CheckedChanged += new System.EventHandler(this.prmCheckBoxReject_CheckedChanged);
            // 
            // _controlEditTranscriptedInNote
            // 
            this._controlEditTranscriptedInNote.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._controlEditTranscriptedInNote.ColumnName = null;
            this._controlEditTranscriptedInNote.ControlContextKey = null;
            this._controlEditTranscriptedInNote.Location = new System.Drawing.Point(4, 24);
            this._controlEditTranscriptedInNote.Name = "_controlEditTranscriptedInNote";
            this._controlEditTranscriptedInNote.ReadOnly = false;
            this._controlEditTranscriptedInNote.Size = new System.Drawing.Size(427, 182);
            this._controlEditTranscriptedInNote.TabIndex = 5;
            this._controlEditTranscriptedInNote.VoiceAttachment = null;
            // 
            // prmCheckBoxComplete
            // 
            this.prmCheckBoxComplete.Location = new System.Drawing.Point(294, 4);
            this.prmCheckBoxComplete.Name = "prmCheckBoxComplete";
            this.prmCheckBoxComplete.Size = new System.Drawing.Size(128, 16);
            this.prmCheckBoxComplete.TabIndex = 6;
            this.prmCheckBoxComplete.Text = "Complete Note";
            // 
            // EditMessageAAControlTranscription
            // 
            this.Controls.Add(this.prmCheckBoxComplete);
            this.Controls.Add(this.prmCheckBoxReject);
            this.Controls.Add(this.prmCheckBoxApprove);
            this.Controls.Add(this._controlEditTranscriptedInNote);
            this.Name = "EditMessageAAControlTranscription";
            this.Size = new System.Drawing.Size(434, 209);
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Populates the edit control with information.
        /// </summary>
        /// <param name="dataObjectParm">The data object.  It is expected to hold a message.</param>
        public override void InitDOControl(PrmDataObject dataObjectParm)
        {
            base.InitDOControl(dataObjectParm);
            Message message = (Message)DataObject.GO;
            messageAA = (MessageAA)message.MessageType.ImplementationFactory.GetMessageTypeEO(message);
            if (messageAA.Approved || messageAA.Rejected)
            {
                prmCheckBoxApprove.Enabled = false;
                prmCheckBoxReject.Enabled = false;
            }
            prmCheckBoxComplete.Enabled = false;
            LoadAttachment();
        }

        /// <summary>
        /// Saves the Data
        /// </summary>
        /// <param name="bBypassRequiredCheck">if <c>true</c> [bypass required check].</param>
        /// <returns>true if the record was saved</returns>
        public override bool SaveData(bool bBypassRequiredCheck)
        {
            bool b = base.SaveData(bBypassRequiredCheck);
            if (b)
            {
                string message = string.Empty;
                if (messageAA.Approved)
                {
                    if (_controlEditTranscriptedInNote.MergeAndApprove(false, false))
                    {
                        message = "The attachment was merged and approved.";
                        if (prmCheckBoxComplete.Enabled && prmCheckBoxComplete.Checked && _controlEditTranscriptedInNote.VoiceAttachment.VisitVoiceAttachment.Count > 0)
                        {
                            Visit visit = _controlEditTranscriptedInNote.VoiceAttachment.VisitVoiceAttachment[0];
                            if (!visit.IsCompleted)
                            {
                                visit.Context.UnMarkAsLoaded(typeof(RelVisitMedication));
                                if (ControlVisitCheckout.OKToMarkCompleted(this, visit, true, true) == DialogResult.Yes)
                                {
                                    visit.IsCompleted = true;
                                    if (visit.IsDBNullValue("CompletedDate"))
                                        visit.CompletedDate = DateTime.Now;
                                }
                            }
                        }
                    }
                    else
                    {
                        message = "Unable to merge and approve attacment; the visit was locked by another user.";
                    }
                }
                if (messageAA.Rejected)
                {
                    message = "The attachment was rejected.";
                }
                if (messageAA.VoiceAttachment == null)
                {
                    message = "The attachment was deleted.";
                }

                if (!string.IsNullOrEmpty(message))
                {

                    MessageNoteFactory mnf = new MessageNoteFactory(DataObject.Context);
                    MessageNote mn = mnf.CreateObject();
                    mn.MessageUid = DataObject.GetGuid("MessageUid");
                    mn.CreatedByUid = PrmApplication.RuntimeContext.CurrentUserGuid;
                    mn.Note = message;
                }
            }
            return b;
        }

        /// <summary>
        /// Loads the attachment.
        /// </summary>
        private void LoadAttachment()
        {
            DataObject.Context.UnMarkAsLoaded(typeof(Person));
            DataObject.Context.UnMarkAsLoaded(typeof(Patient));
            _controlEditTranscriptedInNote.VoiceAttachment = messageAA.VoiceAttachment;
            prmCheckBoxApprove.Text = "Approve and Merge";
            if (_controlEditTranscriptedInNote.ReadOnly)
            {
                prmCheckBoxApprove.Enabled = false;
                prmCheckBoxReject.Enabled = false;
                prmCheckBoxComplete.Enabled = false;
                prmCheckBoxComplete.Checked = false;
            }
        }

        private void prmCheckBoxApprove_CheckedChanged(object sender, EventArgs e)
        {
            if (prmCheckBoxApprove.Checked == true)
            {
                prmCheckBoxReject.Checked = false;
                if (_controlEditTranscriptedInNote.ReadOnly == false && _controlEditTranscriptedInNote.VoiceAttachment.VisitVoiceAttachment.Count > 0)
                {
                    System.Guid guidEMRAuthorizingProv = _controlEditTranscriptedInNote.VoiceAttachment.VisitVoiceAttachment[0].RenderingProviderUid;
                    if (guidEMRAuthorizingProv == System.Guid.Empty)
                        guidEMRAuthorizingProv = _controlEditTranscriptedInNote.VoiceAttachment.VisitVoiceAttachment[0].ProviderUid;
                    bool canComplete = ClinicalDelegateSecurity.CanCompleteNoteAsEmrProvider(guidEMRAuthorizingProv);
                    if (canComplete)
                    {
                        prmCheckBoxComplete.Enabled = !_controlEditTranscriptedInNote.VoiceAttachment.VisitVoiceAttachment[0].IsCompleted;
                    }
                    ProviderFactory fac = new ProviderFactory(this.DataObject.Context);
                    Provider provider = null;
                    provider = fac.FindObject(PrmApplication.RuntimeContext.CurrentUserGuid);
                    if (provider != null)
                    {
                        prmCheckBoxComplete.Checked = provider.AutoCheckNoteComplete;
                    }
                    else
                    {
                        prmCheckBoxComplete.Checked = false;
                    }
                }
            }
            else
            {
                prmCheckBoxComplete.Enabled = false;
                prmCheckBoxComplete.Checked = false;
            }
        }

        private void prmCheckBoxReject_CheckedChanged(object sender, EventArgs e)
        {
            if (prmCheckBoxReject.Checked == true)
            {
                prmCheckBoxApprove.Checked = false;
                prmCheckBoxComplete.Enabled = false;
                prmCheckBoxComplete.Checked = false;
            }
        }
    }
}
