// Stand-in for the EHR client's consent-document processing (cyviRix.Prm.Client.UI.Attachments):
// the chosen consent form, filled for the person, becomes the signed document's attachment.
using System;
using System.Text;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.Attachments {
	public static partial class SignatureConsentDocument {
		/// <summary>The consent form's text for the person, as one text attachment; null when the form or person is unknown.</summary>
		public static IAddIn_AttachmentInfo[] ProcessSignatureConsentDocument(IWin32Window parent, ObjectContext context, Guid consentFormUid, Guid personUid) {
			context = context ?? new ObjectContext();
			ListConsentForm form = context.GetObjectFromTable<ListConsentForm>(consentFormUid, ObjectContext.LoadRules.TableAndView);
			Person person = context.GetObjectFromTable<Person>(personUid, ObjectContext.LoadRules.TableAndView);
			if (form == null || person == null) return null;
			string text = form.Text + Environment.NewLine + Environment.NewLine + "Signed by " + person.FullName + " on " + DateTime.Today.ToShortDateString() + Environment.NewLine;
			IAddIn_AttachmentInfo info = new IAddIn_AttachmentInfo { filename = form.Name, contentType = ".txt", buffer = Encoding.UTF8.GetBytes(text) };
			return new[] { info };
		}
	}
}
