using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.Administration;
using Neo.Core;
using Neo.Framework;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.Messaging;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.Name;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.FileCommunication;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Messages.MessagePropertyEditControls;
using cyviRix.Prm.BusinessObject.Firm;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit;

namespace cyviRix.Prm.ApproveAttachmentMessage
{
    /// <summary>
    /// The ControlMessageAA message type control class is the type of control that shows in the right area of both the New message and the Forward message dialog boxes.
    /// It has events that display all the necessary controls on each form.  
    /// </summary>
    public class ControlMessageAA : ControlMessage
    {
        private IContainer components = null;
        private PrmLabel _labelPhone;
        private ControlPhone controlPhonePrimary;

        /// <summary>
        /// The Class Constructor.
        /// </summary>
        public ControlMessageAA()
        {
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

      #region Load data & events

        /// <summary>
        /// Overrides the default load.  For a direct mail message with attachment and no patient selected, locks the patient once the form disables patient changes.
        /// </summary>
        public override void LoadData()
        {
            base.LoadData();
            if (_message.MessageSubTypeUid == SystemGuid.DirectMailWithAttachmentMessageSubType && _findTextPatient.SelectedGuid == System.Guid.Empty)
            {
                FormMessage form = this.ParentForm as FormMessage;
                if (form != null)
                {
                    form.PatientChangeDisabled += new FormMessage.PatientChangeDisabledHandler(PatientChangeDisabledHandler);
                }
            }
        }

        private void PatientChangeDisabledHandler(object sender, EventArgs e)
        {
            if (!_findTextPatient.ReadOnly)
                _findTextPatient.ReadOnly = true;

            FormMessage form = this.ParentForm as FormMessage;
            if (form != null)
            {
                form.PatientChangeDisabled -= new FormMessage.PatientChangeDisabledHandler(PatientChangeDisabledHandler);
            }
        }

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._labelPhone = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.controlPhonePrimary = new cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.ControlPhone();
            ((System.ComponentModel.ISupportInitialize)(this._findViewUserPrmUserGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._textBoxReason)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._findMessageSubType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._findUrgency)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._findTextPatient)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._textPracticeProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // _findViewUserPrmUserGroup
            // 
            this._findViewUserPrmUserGroup.FindTableName = "ViewFindUserAndUserGroupAndFacilityPortalGroup";
            // 
            // _textBoxReason
            // 
            this._textBoxReason.ColumnName = "MessageAAMessage.Notes";
            this._textBoxReason.ControlContextKey = "MessageAAMessage.Notes";
            // 
            // _textPracticeProvider
            // 
            this._textPracticeProvider.Location = new System.Drawing.Point(325, 4);
            this._textPracticeProvider.Size = new System.Drawing.Size(166, 22);
            // 
            // _labelPhone
            // 
            this._labelPhone.Location = new System.Drawing.Point(506, 4);
            this._labelPhone.Name = "_labelPhone";
            this._labelPhone.Size = new System.Drawing.Size(41, 20);
            this._labelPhone.TabIndex = 35;
            this._labelPhone.Text = "Phone";
            this._labelPhone.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // controlPhonePrimary
            // 
            this.controlPhonePrimary.BackColor = System.Drawing.Color.White;
            this.controlPhonePrimary.ColumnName = "MessageAAMessage.Phone";
            this.controlPhonePrimary.ControlContextKey = "Phone1";
            this.controlPhonePrimary.Location = new System.Drawing.Point(553, 3);
            this.controlPhonePrimary.Name = "controlPhonePrimary";
            this.controlPhonePrimary.NeverShowInkButton = false;
            this.controlPhonePrimary.RequireBothPhoneTextAndType = true;
            this.controlPhonePrimary.Required = false;
            this.controlPhonePrimary.Size = new System.Drawing.Size(285, 26);
            this.controlPhonePrimary.TabIndex = 36;
            // 
            // ControlMessageAA
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.Controls.Add(this._labelPhone);
            this.Controls.Add(this.controlPhonePrimary);
            this.Name = "ControlMessageAA";
            this.Size = new System.Drawing.Size(859, 136);
            this.Controls.SetChildIndex(this._labelPracticeProvider, 0);
            this.Controls.SetChildIndex(this._textPracticeProvider, 0);
            this.Controls.SetChildIndex(this._findMessageSubType, 0);
            this.Controls.SetChildIndex(this._findViewUserPrmUserGroup, 0);
            this.Controls.SetChildIndex(this._findUrgency, 0);
            this.Controls.SetChildIndex(this._textBoxReason, 0);
            this.Controls.SetChildIndex(this._findTextPatient, 0);
            this.Controls.SetChildIndex(this._labelDueDate, 0);
            this.Controls.SetChildIndex(this._findDueDate, 0);
            this.Controls.SetChildIndex(this.controlPhonePrimary, 0);
            this.Controls.SetChildIndex(this._labelPhone, 0);
            ((System.ComponentModel.ISupportInitialize)(this._findViewUserPrmUserGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._textBoxReason)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._findMessageSubType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._findUrgency)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._findTextPatient)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._textPracticeProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
