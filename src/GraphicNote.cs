using System;
using System.Windows.Forms;
using System.Collections.Generic;

using Neo.Core;
using Neo.Manager.Language;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UtilityLibrary;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.AddIns
{
	public class GraphicNote : IAddInAttachment, IAddInVisit, IAddInAppointment, IAddInPatient 
	{
		public GraphicNote() {
		}

		private IWin32Window parent;

		/// <summary>
		/// To select a graphic note to be attached
		/// with an appointment or a patient or a visit.
		/// </summary>
		/// <param name="attachmentInfos">
		/// class IAddIn_AttachmentInfo for file information
		/// </param>
		/// <param name="attachmentTypeUid">
		/// Attachment Type Uid.  The implementor may modify the content of this parameter.
		/// </param>
		/// <param name="includeInSummary">
		/// To condfirm that the attached file is to be included in the patient summary.  The
		/// implementor may modify the content of this parameter.
        /// </param>
        /// <param name="structuredData">
        /// Currently not used.  Always returns null.
        /// </param>
		/// <returns>
		/// True is successsed, otherwise false.
		/// </returns>
		public bool Import(out IAddIn_AttachmentInfo[] attachmentInfos ,ref Guid attachmentTypeUid, out bool includeInSummary, out Dictionary<string, object> structuredData) {
			attachmentInfos = null;
			attachmentTypeUid = Guid.Empty;
			includeInSummary = false;
            structuredData = null;

            using (ObjectContext context = PrmApplication.ApplicationContext.CreateDefaultObjectContext()) {
				using (FormFind form = new FormFind(context, "ListGraphicNote")) {
					if (form.ShowDialog(parent) == DialogResult.OK) {
						attachmentInfos = new IAddIn_AttachmentInfo[1];
						attachmentInfos[0].filename = form.ControlFind.SelectedName;
						attachmentInfos[0].graphicNoteUid = form.ControlFind.SelectedGuid;
						ListGraphicNote graphicNote = new ListGraphicNoteFactory(context).FindObject(form.ControlFind.SelectedGuid);
						attachmentInfos[0].contentType = graphicNote.AttachmentContentType;
						includeInSummary = Convert.ToBoolean(form.Tag);
					} else {
						return false;
					}
				}
				return true;
			}         
		}

		/// <remarks>
		/// readOnly is currently not used in this implementation. IAddInAttachment.readOnly
		/// will always be false.
		/// </remarks>
		public void Display(ref IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified) {
			throw new NotImplementedException("The Display method has not been implemented for " + GetType().ToString());
		}

		/// <remarks>
		/// The implementor may dereference non-managed objects.
		/// </remarks>
		public void Dispose() { 
		}
		
		public void Init(ListAddIn addIn, IWin32Window parent) {
			this.parent = parent;
		}

		public Appointment Appointment {
			get { return null;}
			set {}
		}

		public Visit Visit {
			get { return null;}
			set {}
		}

		public Patient Patient {
			get { return null;}
			set {}
		}

	}
}
