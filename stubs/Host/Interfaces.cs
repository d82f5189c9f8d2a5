// Stand-in for the EHR client's add-in contract (cyviRix.Prm.Client.Interfaces): the interfaces the
// client calls its add-ins through, and the attachment record they hand back.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;

namespace cyviRix.Prm.Client.Interfaces {
	public partial interface IAddIn : IDisposable {
		void Init(ListAddIn addIn, IWin32Window parent);
	}

	public partial interface IAddInAttachment : IAddIn {
		bool Import(out IAddIn_AttachmentInfo[] attachmentInfos, ref Guid attachmentTypeUid, out bool includeInSummary, out Dictionary<string, object> structuredData);
		void Display(ref IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified);
	}

	public partial interface IAddInPatient { Patient Patient { get; set; } }
	public partial interface IAddInVisit { Visit Visit { get; set; } }
	public partial interface IAddInAppointment { Appointment Appointment { get; set; } }

	public partial interface IAddInForm : IAddIn {
		void Show(Guid fromAddInTypeUid);
		bool Modal { get; }
	}

	public partial interface IAddInVitals : IAddIn {
		bool Import(out VitalInfo vitalInfo);
	}

	/// <summary>An add-in the client starts with no patient context (menu entry).</summary>
	public partial interface IAddInGeneral : IAddIn {
	}

	/// <summary>A keyboard-wedge card reader: the client feeds it each typed character.</summary>
	public partial interface IAddInCardReader : IDisposable {
		bool readCard(string ch, object obj);
		void reset();
		bool Done { get; set; }
		string LastName { get; set; }
		string FirstName { get; set; }
		string AccountNo { get; set; }
		string ExpirationDate { get; set; }
		string ExpirationYear { get; set; }
		string ExpirationMonth { get; set; }
		string Track1 { get; set; }
		string Track2 { get; set; }
	}

	public partial interface IAddInSignatureCapture : IAddIn {
		bool InitializePad(string type, string title);
		DialogResult SignatureAccepted();
		Bitmap GetSignature();
		void HidePermanentSignature();
		bool IsPermanentSignature { get; set; }
	}

	public partial interface IAddInConfiguration : IAddIn {
		string ConfigurationData { get; set; }
		DialogResult ShowDialog(IWin32Window owner);
	}

	public partial interface IZipAddIn {
		string ZipFileName { get; set; }
		string ZipPassword { get; set; }
	}

	public partial interface IAddInChartDocument {
		bool GenerateOnly { get; set; }
		string SelectedSections { set; }
	}

	/// <summary>One attachment an add-in hands to the client.</summary>
	public partial struct IAddIn_AttachmentInfo {
		public string filename;
		public string contentType;
		public byte[] buffer;
		public byte[] thumbnailBuffer;
		public string thumbnailContentType;
		public Guid graphicNoteUid;
		public Guid attachmentUid;
	}
}
