/*
 * A WinForms control for an approval message: a top panel of Approve, Reject and Complete
 * checkboxes with Link to Order and Send Document buttons, above a docked attachment viewer.
 * InitDOControl resolves the MessageAA from the bound Message and decides whether editing is
 * allowed. It then loads the attachment group into the viewer and subscribes to the parent
 * FormMessage's events. SaveData saves the base data first, then branches on the approved,
 * rejected or deleted state, can mark the linked visit complete, and creates a MessageNote
 * describing the outcome. The messageAA field is set in InitDOControl and read by nearly every
 * handler, so those handlers rely on it having run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.Interfaces;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.Attachments;
using cyviRix.Prm.Client.UI.BaseControls;

using Neo.Core;
using Neo.Core.Util;
using System.Linq;
using cyviRix.Prm.Client.UI.Messaging;
using cyviRix.Prm.Client.UI.PrmGeneralControls.FNC;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Misc.DocumentLinking;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Misc.SendDocuments.Domain;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Misc.SendDocuments.Infrastructure;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Misc.SendDocuments.Service;
using Neo.Core.Interfaces;

namespace cyviRix.Prm.ApproveAttachmentMessage
{
	/// <summary>
	/// View of MessageAA business object.  Shows header information followed
	/// by attachments.
	/// </summary>
	public class EditMessageAAControl :PrmDOUserControl
	{

		/// <summary>
		/// Set once in InitDOControl from the message type's implementation factory; SaveData, the
		/// checkbox and button handlers and both form event handlers all dereference it.
		/// </summary>
		private MessageAA messageAA;
		private cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox prmCheckBoxApprove;
		private cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox prmCheckBoxReject;
		private cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox prmCheckBoxComplete;
		/// <summary>
		/// Uses the nested subclass so that FormMsg_PersonChanged can call
		/// ReloadAttachmentAfterUpdate.
		/// </summary>
		private ControlApprovalAttachmentViewer controlAttachmentViewer;
		private cyviRix.Prm.Client.UI.BaseControls.PrmPanel panelApprovals;
		private cyviRix.Prm.Client.UI.BaseControls.PrmButton prmButtonAttachToOutstandingOrder;
		private cyviRix.Prm.Client.UI.BaseControls.PrmLabel prmLabelLinkedToType;
		private cyviRix.Prm.Client.UI.BaseControls.PrmButton prmButtonSendDocument;

		public EditMessageAAControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}


		protected override void
			Dispose( bool disposing )
		{
			// The viewer's layout is saved under the key "ApprovalMessage" only on the disposing
			// path, before the designer components are released.
			if ( disposing )
			{
				if (controlAttachmentViewer != null)
				{
					controlAttachmentViewer.SaveConfiguration("ApprovalMessage");
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private  System.ComponentModel.IContainer components;
		/// <summary>
		/// The parent form, cast in InitDOControl; its PatientChanged and AttachmentReconciled
		/// events drive the two FormMsg handlers.
		/// </summary>
		private FormMessage formMessage;

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.prmCheckBoxApprove = new cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox();
            this.prmCheckBoxReject = new cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox();
            this.prmCheckBoxComplete = new cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox();
            this.panelApprovals = new cyviRix.Prm.Client.UI.BaseControls.PrmPanel(this.components);
            this.prmButtonSendDocument = new cyviRix.Prm.Client.UI.BaseControls.PrmButton(this.components);
            this.prmLabelLinkedToType = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.prmButtonAttachToOutstandingOrder = new cyviRix.Prm.Client.UI.BaseControls.PrmButton(this.components);
            this.controlAttachmentViewer = new cyviRix.Prm.ApproveAttachmentMessage.EditMessageAAControl.ControlApprovalAttachmentViewer();
            this.panelApprovals.SuspendLayout();
            this.SuspendLayout();
            // 
            // prmCheckBoxApprove
            // 
            this.prmCheckBoxApprove.Actions = null;
            this.prmCheckBoxApprove.AutoSize = true;
            this.prmCheckBoxApprove.ColumnName = "MessageAAMessage.Approved";
            this.prmCheckBoxApprove.ControlContextKey = "Approved";
            this.prmCheckBoxApprove.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.prmCheckBoxApprove.Location = new System.Drawing.Point(3, 6);
            this.prmCheckBoxApprove.Name = "prmCheckBoxApprove";
            this.prmCheckBoxApprove.Size = new System.Drawing.Size(165, 21);
            this.prmCheckBoxApprove.TabIndex = 0;
            this.prmCheckBoxApprove.Text = "Approve Attachments";
            this.prmCheckBoxApprove.CheckedChanged += new System.EventHandler(this.prmCheckBoxApprove_CheckedChanged);
            // 
            // prmCheckBoxReject
            // 
            this.prmCheckBoxReject.Actions = null;
            this.prmCheckBoxReject.AutoSize = true;
            this.prmCheckBoxReject.ColumnName = "MessageAAMessage.Rejected";
            this.prmCheckBoxReject.ControlContextKey = "Rejected";
            this.prmCheckBoxReject.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.prmCheckBoxReject.Location = new System.Drawing.Point(171, 6);
            this.prmCheckBoxReject.Name = "prmCheckBoxReject";
            this.prmCheckBoxReject.Size = new System.Drawing.Size(152, 21);
            this.prmCheckBoxReject.TabIndex = 1;
            this.prmCheckBoxReject.Text = "Reject Attachments";
            this.prmCheckBoxReject.CheckedChanged += new System.EventHandler(this.prmCheckBoxReject_CheckedChanged);
            // 
            // prmCheckBoxComplete
            // 
            this.prmCheckBoxComplete.Actions = null;
            this.prmCheckBoxComplete.AutoSize = true;
            this.prmCheckBoxComplete.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.prmCheckBoxComplete.Location = new System.Drawing.Point(326, 6);
            this.prmCheckBoxComplete.Name = "prmCheckBoxComplete";
            this.prmCheckBoxComplete.Size = new System.Drawing.Size(123, 21);
            this.prmCheckBoxComplete.TabIndex = 2;
            this.prmCheckBoxComplete.Text = "Complete Note";

            // 
            // panelApprovals
            // 
            this.panelApprovals.Controls.Add(this.prmButtonSendDocument);
            this.panelApprovals.Controls.Add(this.prmLabelLinkedToType);
            this.panelApprovals.Controls.Add(this.prmButtonAttachToOutstandingOrder);
            this.panelApprovals.Controls.Add(this.prmCheckBoxApprove);
            this.panelApprovals.Controls.Add(this.prmCheckBoxReject);
            this.panelApprovals.Controls.Add(this.prmCheckBoxComplete);
            this.panelApprovals.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelApprovals.Location = new System.Drawing.Point(0, 0);
            this.panelApprovals.Name = "panelApprovals";
            this.panelApprovals.Size = new System.Drawing.Size(899, 31);
            this.panelApprovals.TabIndex = 4;
            // 
            // prmButtonSendDocument
            // 
            this.prmButtonSendDocument.Cursor = System.Windows.Forms.Cursors.Hand;
            this.prmButtonSendDocument.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.prmButtonSendDocument.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.prmButtonSendDocument.Image = null;
            this.prmButtonSendDocument.Location = new System.Drawing.Point(466, 2);
            this.prmButtonSendDocument.Name = "prmButtonSendDocument";
            this.prmButtonSendDocument.Size = new System.Drawing.Size(91, 27);
            this.prmButtonSendDocument.TabIndex = 6;
            this.prmButtonSendDocument.Text = "Send Document";
            this.prmButtonSendDocument.UseVisualStyleBackColor = true;
            this.prmButtonSendDocument.Click += new System.EventHandler(this.prmButtonSendDocument_Click);
            // 
            // prmLabelLinkedToType
            // 
            this.prmLabelLinkedToType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.prmLabelLinkedToType.AutoSize = true;
            this.prmLabelLinkedToType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.prmLabelLinkedToType.Location = new System.Drawing.Point(582, 6);
            this.prmLabelLinkedToType.Name = "prmLabelLinkedToType";
            this.prmLabelLinkedToType.Size = new System.Drawing.Size(220, 17);
            this.prmLabelLinkedToType.TabIndex = 5;
            this.prmLabelLinkedToType.Text = "Patient/Provider Relationship";
            this.prmLabelLinkedToType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.prmLabelLinkedToType.Visible = false;
            // 
            // prmButtonAttachToOutstandingOrder
            // 
            this.prmButtonAttachToOutstandingOrder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.prmButtonAttachToOutstandingOrder.Cursor = System.Windows.Forms.Cursors.Hand;
            this.prmButtonAttachToOutstandingOrder.Enabled = false;
            this.prmButtonAttachToOutstandingOrder.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.prmButtonAttachToOutstandingOrder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.prmButtonAttachToOutstandingOrder.Image = null;
            this.prmButtonAttachToOutstandingOrder.Location = new System.Drawing.Point(790, 2);
            this.prmButtonAttachToOutstandingOrder.Name = "prmButtonAttachToOutstandingOrder";
            this.prmButtonAttachToOutstandingOrder.Size = new System.Drawing.Size(96, 27);
            this.prmButtonAttachToOutstandingOrder.TabIndex = 3;
            this.prmButtonAttachToOutstandingOrder.Text = "Link to Order";
            this.prmButtonAttachToOutstandingOrder.UseVisualStyleBackColor = true;
            this.prmButtonAttachToOutstandingOrder.Click += new System.EventHandler(this.prmButtonAttachToOutstandingOrder_Click);
            // 
            // controlAttachmentViewer
            // 
            this.controlAttachmentViewer.BackColor = System.Drawing.Color.White;
            this.controlAttachmentViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlAttachmentViewer.Location = new System.Drawing.Point(0, 31);
            this.controlAttachmentViewer.Margin = new System.Windows.Forms.Padding(4);
            this.controlAttachmentViewer.MinimumSize = new System.Drawing.Size(10, 10);
            this.controlAttachmentViewer.Name = "controlAttachmentViewer";
            this.controlAttachmentViewer.SaveWhenModified = false;
            this.controlAttachmentViewer.Size = new System.Drawing.Size(899, 363);
            this.controlAttachmentViewer.TabIndex = 3;
            // 
            // EditMessageAAControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.controlAttachmentViewer);
            this.Controls.Add(this.panelApprovals);
            this.Name = "EditMessageAAControl";
            this.Size = new System.Drawing.Size(899, 394);
            this.panelApprovals.ResumeLayout(false);
            this.panelApprovals.PerformLayout();
            this.ResumeLayout(false);

		}

		public override void InitDOControl(PrmDataObject dataObjectParm)
		{
			// The base call runs first so that DataObject is bound before DataObject.GO is read
			// below.
			base.InitDOControl(dataObjectParm);

            formMessage = ParentForm as FormMessage;

			//the message maa
			Message message = (Message)DataObject.GO;
			messageAA = (MessageAA)message.MessageType.ImplementationFactory.GetMessageTypeEO(message);

			// Three states: already decided makes the viewer read-only; a group whose attachments
			// are all approved is read-only with a warning; otherwise the viewer is editable and
			// PatientSelected runs the outstanding-order check.
			if (messageAA.Approved || messageAA.Rejected) //if the message has been approved or rejected already, then not allow edit.
			{
				prmCheckBoxApprove.Enabled = false;
				prmCheckBoxReject.Enabled = false;
				controlAttachmentViewer.IsReadOnly = true;
			}
			else if (messageAA.RelAttachmentGroupUid != Guid.Empty && AllAttachmentApproved(messageAA.RelAttachmentGroup))
			{
				prmCheckBoxApprove.Enabled = false;
				prmCheckBoxReject.Enabled = false;
				controlAttachmentViewer.IsReadOnly = true;
				controlAttachmentViewer.AddToWarning("Approval", "Attachment(s) have already been approved.");
			}
			else
			{
				controlAttachmentViewer.IsReadOnly = false;
				PatientSelected(); //if the message has no person linked, then direct user select one.
			}

			// Runs in every branch; in the editable branch PatientSelected has already called it,
			// which only rewrites the same label.
			setLinkToType(messageAA.RelAttachmentGroup);
			// Complete always starts disabled here; only prmCheckBoxApprove_CheckedChanged can
			// enable it.
			prmCheckBoxComplete.Enabled = false;

			//load control attachment class. 
			//Note: must be called after the control is initialized to get control context key, since this control is
			//dynamically loaded.
			LoadAttachment();

			//hook up event handler to get patient changed event from parent form.
            formMessage.PatientChanged += FormMsg_PersonChanged;

            //hook up event handler to get attachment reconciled event from parent form.
            if (messageAA.HasClinicalDocument)
            {
                // Reconciliation events are subscribed only when the message carries a clinical
                // document, which is also when FormMsg_PersonChanged sets
                // ElectronicSummaryOfCareReceived.
                formMessage.AttachmentReconciled += FormMsg_AttachmentReconciled;
            }

        }

		/// <summary>
		/// check if all attachments in the RelAttachmentGroup are approved
		/// </summary>
		/// <param name="relAttachmentGroup"></param>
		protected bool AllAttachmentApproved(RelAttachmentGroup relAttachmentGroup)
		{
			// A null group counts as fully approved. A group with no attachments also returns
			// true, while three attachments with one unapproved return false at the first
			// unapproved one.
			if (relAttachmentGroup == null)
			{
				return true;
			}

			foreach (Attachment att in relAttachmentGroup.AttachmentGroup.AttachmentAttachmentGroup)
			{
				if (att.Approved == false)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// This method is called when the message hasn't been approved or rejected and a patient is not set.
		/// </summary>
		protected void PatientSelected()
		{
			// The button is disabled first and re-enabled below only when the attach-to type is a
			// patient or patient-result attachment.
			prmButtonAttachToOutstandingOrder.Enabled = false;
			if (DocumentLinkingDetail.GetDocumentLinkingAttachToType(messageAA.RelAttachmentGroup) == DocumentLinkingAttachToType.PatientAttachment ||
				DocumentLinkingDetail.GetDocumentLinkingAttachToType(messageAA.RelAttachmentGroup) == DocumentLinkingAttachToType.PatientResultAttachment)
			{
				// Finds rows for the group's person whose ForeignKeyIndex is at most 2; rows with
				// index 1 must also have an OrderDate no later than today.
				IEntityObjectList<ViewOutstandingOrders> vooList = new ViewOutstandingOrdersFactory(messageAA.Context).Find("PatientUid = {0} and ForeignKeyIndex <= 2 and (ForeignKeyIndex !=1 or OrderDate <= {1})", messageAA.RelAttachmentGroup.PersonUid, NeoDate.Today);
				if (vooList.Count > 0)
				{
					prmButtonAttachToOutstandingOrder.Enabled = true;
					// The warning is keyed "OutstandingOrder" so
					// prmButtonAttachToOutstandingOrder_Click can clear it by writing an empty
					// text under the same key.
					controlAttachmentViewer.AddToWarning("OutstandingOrder", "Patient has an outstanding order. If this is an order or referral result, then use the \"Link to order\" button to associate it with the order.");
				}
			}
			setLinkToType(messageAA.RelAttachmentGroup);
		}
		private void setLinkToType(RelAttachmentGroup rag)
		{
			// With no group, the label and button are left as they are.
			if (rag == null)
			{
				return;
			}
			// Maps the attach-to type to the label text. Only PatientAttachment and
			// PatientResultAttachment enable the order button. The other cases leave the button
			// alone, and any type not listed leaves the label unchanged.
			switch (DocumentLinkingDetail.GetDocumentLinkingAttachToType(rag))
			{
				case DocumentLinkingAttachToType.None:
					prmLabelLinkedToType.Text = String.Empty;
					prmLabelLinkedToType.Visible = false;
					break;
				case DocumentLinkingAttachToType.PatientAttachment:
					prmLabelLinkedToType.Text = "Patient Attachment";
					prmButtonAttachToOutstandingOrder.Enabled = true;
					prmLabelLinkedToType.Visible = true;
					break;
				case DocumentLinkingAttachToType.PatientResultAttachment:
					prmLabelLinkedToType.Text = "Patient Result Attachment";
					prmButtonAttachToOutstandingOrder.Enabled = true;
					prmLabelLinkedToType.Visible = true;
					break;
				case DocumentLinkingAttachToType.PatientProfileImage:
					prmLabelLinkedToType.Text = "Patient Photo";
					prmLabelLinkedToType.Visible = true;
					break;
				case DocumentLinkingAttachToType.VisitAttachment:
					prmLabelLinkedToType.Text = "Visit Attachment";
					prmLabelLinkedToType.Visible = true;
					break;
				case DocumentLinkingAttachToType.OrderAttachment:
					prmLabelLinkedToType.Text = "Order Attachment";
					prmLabelLinkedToType.Visible = true;
					break;
				case DocumentLinkingAttachToType.ReferralAttachment:
					prmLabelLinkedToType.Text = "Referral Attachment";
					prmLabelLinkedToType.Visible = true;
					break;
				case DocumentLinkingAttachToType.ProviderPatientAttachment:
					prmLabelLinkedToType.Text = "Patient/Provider Relationship";
					prmLabelLinkedToType.Visible = true;
					break;
			}
		}

		/// <summary>
		/// on save: if has approved, return error; otherwise save it.
		/// </summary>
		/// <returns> true is success </returns>
		public override bool SaveData(bool bBypassRequiredCheck)
		{
			//save rag and attachments first
			bool bSuccess = base.SaveData(bBypassRequiredCheck);
            // If the base save fails, nothing below runs, so no note is created and the visit is
            // not touched.
            if (!bSuccess) return false;
            // Collects the outcome text; a non-empty value at the end produces a MessageNote.
            string sNoteText = string.Empty;

            //calling user has chosen to approve the attachment(s)
			if (messageAA.Approved)
			{
				// Need to enter person, which is required if saving
				if (messageAA.Message.PersonUid == Guid.Empty && ( messageAA.Message.MessageSubTypeUid == SystemGuid.DirectMailWithAttachmentMessageSubType ))
				{
				    // For the direct-mail-with-attachment subtype, approving without a patient
				    // stops the save with a message box and a false result.
				    MessageBox.Show("You must enter a Patient when approving?", @"Required Field Error", MessageBoxButtons.OK);
					return false;
				}

                
				// create approved message note and save it
				if (prmCheckBoxApprove.Enabled)
				{
					// Approve is enabled only when InitDOControl found the message undecided, so
					// saving an already approved message adds no second approval note.
					sNoteText = "The attachment was approved.";
				}
					// mark note complete or incomplete based on checkbox state
				if (prmCheckBoxComplete.Enabled && prmCheckBoxComplete.Checked && controlAttachmentViewer.RelAttachmentGroup.Visit != null)
				{
					// Completion is offered only for a visit that is not yet completed, and only
					// when the Complete checkbox is both enabled and checked.
					Visit attVisit = controlAttachmentViewer.RelAttachmentGroup.Visit;
					if (!attVisit.IsCompleted)
					{
						// RelVisitMedication is passed as the type for ObjectContextUnloadType on
						// the visit's context, which stays in effect while the checkout dialog
						// runs.
						using (new ObjectContextUnloadType(attVisit.Context, new Type[] { typeof(RelVisitMedication) }))
						{
							DialogResult dr = ControlVisitCheckout.OKToMarkCompleted(this, attVisit, true, true);
							if (dr == DialogResult.Yes)
							{
								// The visit is completed only when the user answers Yes; an
								// existing CompletedDate is kept, and only a database-null one is
								// set to now.
								attVisit.IsCompleted = true;
								if (attVisit.IsDBNullValue("CompletedDate"))
								{
									attVisit.CompletedDate = DateTime.Now;
								}

							}
						} 
					}
				}
			}

            //attachments need to be rejected.
            if (messageAA.Rejected)
			{
                // Appends with +=, so the rejection text follows any text already set by the
                // approval branch.
                sNoteText += "The attachment was rejected.";
				if (controlAttachmentViewer != null)
				{
				    // Passes this control, the data context and the uid of the viewer's current
				    // attachment to MoveAttachmentToRejected.
				    DocumentLinkingDetail documentLinkingDetail =
				        new MoveAttachmentToRejected(this, DataObject.Context,
				            controlAttachmentViewer.CurrentAttachment.AttachmentUid);
                
				    PrmDOForm frm = this.FindForm() as PrmDOForm;
				    if (frm != null)
				    {
				        // Once the parent form closes after saving, frm_ClosingAfterSave
				        // broadcasts an update so other views of unlinked documents can refresh.
				        frm.ClosingAfterSave += frm_ClosingAfterSave;
				    }
				}

			}
			else if (messageAA.RelAttachmentGroup == null) //attachment is deleted
			{
				// A missing group is recorded as a deletion, and the viewer is not saved.
				sNoteText = "The attachment was deleted.";
			}
			//the control is not shown if the message is already approved or rejected.
			else
			{ //save control attachment.
                if (controlAttachmentViewer != null)
				{
                    
					// A failed viewer save aborts the whole save before CheckIfNoAttachments and
					// before any note is created.
					if ( controlAttachmentViewer.SaveData(false) == false ) 
						return false;

                    controlAttachmentViewer.CheckIfNoAttachments();

                }

			}

			if (!string.IsNullOrEmpty(sNoteText))
			{
                // The note is only created and filled in DataObject.Context; this method does not
                // save that context itself.
                MessageNoteFactory factory = new MessageNoteFactory(DataObject.Context);
                MessageNote messageNote = factory.CreateObject();
                messageNote.MessageUid = DataObject.GetGuid("MessageUid");
                messageNote.CreatedByUid = PrmApplication.RuntimeContext.CurrentUserGuid;
                messageNote.Note = sNoteText;
			}

			return true;
		}

		/// <summary>
		/// this method is called to add one attachment control (ControlAttachmentViewer) into this panel.
		/// </summary>
		private void LoadAttachment()
		{
			// The viewer is attached to the parent form before loading. AllowApproval is then
			// turned off, so approval goes only through this control's checkboxes.
			controlAttachmentViewer.AttachControlsToForm(ParentForm as IPrmForm);

			controlAttachmentViewer.AllowApproval = false;

			// Loads by group uid, then fetches the data model through the parent form's
			// ObjectContext and binds the viewer to it as an entity object.
			controlAttachmentViewer.LoadAttachment(ControlAttachmentViewer.LoadUidType.RelAttachmentGroupUid, messageAA.RelAttachmentGroupUid);

			object objDataModel;
			controlAttachmentViewer.LoadDataFromAppServer(this.ParentDOForm.ObjectContext, out objDataModel);
			controlAttachmentViewer.InitEntityObject(objDataModel as IEntityObject);
		}

		/// <summary>
		/// called after the parent form is saved. This is called to notify other forms a new object is created.
		/// Note: this event handler has to be removed before this control is disposed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void frm_ClosingAfterSave(object sender, EventArgs e)
		{
			// Notifies the application that UnlinkedDocumentLinkingLock objects changed.
			PrmApplication.ApplicationContext.ApplicationNotificationFactory.NotifyBusinessObjectUpdate(typeof(UnlinkedDocumentLinkingLock));
		}

		private void prmCheckBoxApprove_CheckedChanged(object sender, EventArgs e)
		{
			// Checking Approve clears Reject, which makes the Reject handler restore the viewer's
			// required fields.
			if (prmCheckBoxApprove.Checked)
			{
				prmCheckBoxReject.Checked = false;
				if (messageAA.Approved || messageAA.Rejected) //if the message has been approved or rejected already, then not allow edit.
				{
					prmCheckBoxComplete.Enabled = false;
				}
				else if (controlAttachmentViewer.RelAttachmentGroup.Visit != null)
				{
					#region Method for getting auto check note complete flag
					ProviderFactory providerFactory = new ProviderFactory(DataObject.Context);
					Provider providerEO = null;
					providerEO = providerFactory.FindObject(PrmApplication.RuntimeContext.CurrentUserGuid);

					if (providerEO != null)
					{
						if (providerEO.AutoCheckNoteComplete)
						{
							prmCheckBoxComplete.Enabled = !controlAttachmentViewer.RelAttachmentGroup.Visit.IsCompleted;
						}
						else
						{
							prmCheckBoxComplete.Enabled = false;
						}
					}
					else
					{
						prmCheckBoxComplete.Enabled = false;
					}
					#endregion
					// The checkmark mirrors the visit's current completion state whether or not
					// the box is enabled.
					prmCheckBoxComplete.Checked = controlAttachmentViewer.RelAttachmentGroup.Visit.IsCompleted;
				}
			}
			else
			{
				// Unchecking Approve always disables Complete; when a visit exists, its checkmark
				// still mirrors that visit's completion.
				prmCheckBoxComplete.Enabled = false;
				if (controlAttachmentViewer.RelAttachmentGroup.Visit != null)
					prmCheckBoxComplete.Checked = controlAttachmentViewer.RelAttachmentGroup.Visit.IsCompleted;
			}
		}

		private void prmCheckBoxReject_CheckedChanged(object sender, EventArgs e)
		{
			// Rejecting clears Approve and Complete and drops the viewer's required name and type
			// rules, which are not needed for a rejected attachment; unchecking restores them.
			if (prmCheckBoxReject.Checked)
			{
				prmCheckBoxApprove.Checked = false;
				prmCheckBoxComplete.Enabled = false;
				prmCheckBoxComplete.Checked = false;
				controlAttachmentViewer.SetTextNameRequired = false;
				controlAttachmentViewer.SetFindAttachmentTypeRequired = false;
			}
			else
			{
				controlAttachmentViewer.SetTextNameRequired = true;
				controlAttachmentViewer.SetFindAttachmentTypeRequired = true;
			}
		}

		private void prmButtonAttachToOutstandingOrder_Click(object sender, EventArgs e)
		{
			// Nothing changes unless MoveLinkToAttachment reports success. On success the warning
			// is cleared, the label is refreshed and Modified is set so the move is saved.
			if (ControlAttachmentViewer.MoveLinkToAttachment(ParentForm, messageAA.RelAttachmentGroup, null, null))
			{
				prmButtonAttachToOutstandingOrder.Enabled = false;
				this.controlAttachmentViewer.AddToWarning("OutstandingOrder", string.Empty);
				setLinkToType(messageAA.RelAttachmentGroup);
				Modified = true;
			}
		}

        private void prmButtonSendDocument_Click(object sender, EventArgs e)
        {
            // Pending changes are saved first, so the ViewDocumentManagement query for this
            // attachment group reads current rows.
            messageAA.Context.SaveChanges(true, 30);
            var vdmFactory = new ViewDocumentManagementFactory(messageAA.Context);
            var selectedItems = vdmFactory.Find("RelAttachmentGroupUid={0}", messageAA.RelAttachmentGroupUid);
            ProcessSendDocument(selectedItems);
        }

        private void ProcessSendDocument(IList selectedItems)
        {
            // A null or empty result sends nothing.
            if (selectedItems == null || selectedItems.Count == 0) return;

            SendDocumentManagementDocuments.SendDocument(SelectedItemsToIViewDocumentManagement(selectedItems), this.ParentForm,
                messageAA.RelAttachmentGroup.PersonUid, OnSendDocumentErrorCallback);
        }

        private static IEnumerable<IViewDocumentManagement> SelectedItemsToIViewDocumentManagement(IList selectedItems)
        {
            // Each item is cast directly, so an item that is not an IViewDocumentManagement throws
            // InvalidCastException; ToList materializes the result before sending.
            return selectedItems.Cast<Object>().Select(obj => (IViewDocumentManagement) obj).ToList();
        }

        protected virtual void OnSendDocumentErrorCallback(SendAttachmentErrorMessage e)
        {
            // The title also serves as the warning key. For example, FileName "a.pdf" with
            // ErrorText "timeout" gives the text "Send Document a.pdf: timeout".
            var title = e.SendType == SendType.SendDocument ? "Send Document " : e.SendType.AsText();
            var errorText = !string.IsNullOrEmpty(e.FileName) ? 
                string.Format("Send Document {0}: {1}", e.FileName, e.ErrorText) : e.ErrorText;

            controlAttachmentViewer.AddToWarning(title, errorText);
        }

        private void FormMsg_PersonChanged(object sender, EventArgs e)
		{
			// Only events for the message's current person are handled, and nothing happens when
			// the group already has that person.
			if (messageAA.Message.PersonUid != ((MessagePatientChangedEventArgs)e).PersonUid)
				return;

			if (messageAA.RelAttachmentGroup.PersonUid == messageAA.Message.PersonUid)
				return;

			//the change is from the patient search control. If the two conditions above are not met, it's the change of the
			//rag, since this control itself has changed the RAG.PersonUid when this.controlAttachmentViewer reloads attachment.
			//We don't want to reload the attachment to avoid the RAG is changed again.

			messageAA.RelAttachmentGroup.PersonUid = messageAA.Message.PersonUid;

			if (messageAA.HasClinicalDocument)
			{
				messageAA.ElectronicSummaryOfCareReceived = true;
			}

			PatientSelected();
			controlAttachmentViewer.ReloadAttachmentAfterUpdate();
        }

        private void FormMsg_AttachmentReconciled(object sender,AttachmentReconciledArgs e)
        {
            // Reconciliation dates are recorded only once an electronic summary of care has been
            // marked received.
            if (messageAA.ElectronicSummaryOfCareReceived == false) return;

            switch (e.Type)
            {
                case AttachmentReconciledArgs.ReconcileType.MedicationAllergy:
                    messageAA.SetMedicationAllergiesReconciledDateIfNotSet();
                    break;
                case AttachmentReconciledArgs.ReconcileType.Medication:
                    messageAA.SetMedicationsReconciledDateIfNotSet();
                    break;
                case AttachmentReconciledArgs.ReconcileType.Problem:
                    messageAA.SetProblemsReconciledDateIfNotSet();
                    break;
                default:
                    break;
            }

            // Modified is set for every handled event, including reconcile types that record no
            // date.
            Modified = true;
        }

        /// <summary>
        /// Exposes ReloadAttachment through a public method so that FormMsg_PersonChanged can
        /// reload the viewer.
        /// </summary>
        public class ControlApprovalAttachmentViewer : ControlAttachmentViewer
		{
			public void ReloadAttachmentAfterUpdate()
			{
				this.ReloadAttachment();
			}
		}
    }
}
