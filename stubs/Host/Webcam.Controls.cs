// Stand-in for EHR client UI pieces the webcam, DICOM and DME Hub add-ins use: the split container
// (BaseControls.Standard), the browser window that closes on navigation (BaseControls.Window), the
// DICOM viewer window (UI.Attachments) and the communication-retry dialog (BaseControls).
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;

namespace Neo.Core.Util {
	/// <summary>Raised when a server call failed and may be retried.</summary>
	public partial class RetryEventArgs : EventArgs {
		public Exception Exception { get; set; }
		public bool Retry { get; set; }
	}
}

namespace cyviRix.Prm.Client.UI.BaseControls {
	public partial class PrmSplitter {
		public enum VisualStyles { Standard, Mozilla, XP, Win9x, DoubleDots, Lines }
	}

	public static partial class ControlUtility {
		/// <summary>Asks whether to retry a failed server call.</summary>
		public static void CommunicationRetryDialog(Control owner, Neo.Core.Util.RetryEventArgs e) {
			string message = "The server could not be reached" + (e.Exception != null ? ": " + e.Exception.Message : ".");
			e.Retry = MessageBox.Show(owner, message, "Communication Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Retry;
		}
	}
}

namespace cyviRix.Prm.Client.UI.BaseControls.Standard {
	/// <summary>The client's split container: a SplitContainer with its look settings (kept, not drawn).</summary>
	public partial class PrmSplitContainer : SplitContainer {
		public int AnimationDelay { get; set; }
		public int AnimationStep { get; set; }
		public Border3DStyle BorderStyle3D { get; set; }
		public bool ExpandParentForm { get; set; }
		public bool UseAnimations { get; set; }
		public PrmSplitter.VisualStyles VisualStyle { get; set; }
	}
}

namespace cyviRix.Prm.Client.UI.BaseControls.Window {
	/// <summary>
	/// The client's browser window. There is no web engine here: the page (http, https or file) is
	/// fetched and shown as text, and the address bar navigates. Every navigation, the first one
	/// and each typed one, is announced first through WebBrowserNavigatingEvent with the window as
	/// sender; a handler may cancel it.
	/// </summary>
	public partial class FormBrowserCloseNet : Form {
		readonly TextBox address = new TextBox { Dock = DockStyle.Fill };
		readonly TextBox page = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };

		public FormBrowserCloseNet() {
			Text = "Browser";
			ClientSize = new Size(800, 600);
			StartPosition = FormStartPosition.CenterParent;
			WebBrowser = new Browser(this);
			Panel bar = new Panel { Dock = DockStyle.Top, Height = 24 };
			Button go = new Button { Text = "Go", Dock = DockStyle.Right, Width = 50 };
			go.Click += (s, e) => WebBrowser.Navigate(address.Text);
			bar.Controls.Add(address);
			bar.Controls.Add(go);
			Controls.Add(page);
			Controls.Add(bar);
			AcceptButton = go;
		}

		public event WebBrowserNavigatingEventHandler WebBrowserNavigatingEvent;

		public Browser WebBrowser { get; }

		public partial class Browser {
			readonly FormBrowserCloseNet form;
			internal Browser(FormBrowserCloseNet form) { this.form = form; }

			public Uri Url { get; private set; }
			/// <summary>The body of the last POST (null for a GET).</summary>
			public byte[] PostData { get; private set; }
			public string DocumentText { get; private set; }

			public void Navigate(string url) { Navigate(url, "", null, null); }

			public void Navigate(string url, string targetFrameName, byte[] postData, string additionalHeaders) {
				Uri uri = new Uri(url);
				WebBrowserNavigatingEventArgs e = new WebBrowserNavigatingEventArgs(uri, targetFrameName);
				form.WebBrowserNavigatingEvent?.Invoke(form, e);
				if (e.Cancel || form.IsDisposed) return;
				Url = uri;
				PostData = postData;
				form.address.Text = url;
				DocumentText = Fetch(uri, postData, additionalHeaders);
				form.page.Text = DocumentText;
			}

			static string Fetch(Uri uri, byte[] postData, string headers) {
				try {
					WebRequest request = WebRequest.Create(uri);
					if (postData != null && !uri.IsFile) {
						request.Method = "POST";
						foreach (string line in (headers ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)) {
							int colon = line.IndexOf(':');
							if (colon <= 0) continue;
							string name = line.Substring(0, colon).Trim();
							if (string.Equals(name, "Content-Type", StringComparison.OrdinalIgnoreCase)) request.ContentType = line.Substring(colon + 1).Trim();
							else request.Headers[name] = line.Substring(colon + 1).Trim();
						}
						using (Stream body = request.GetRequestStream()) body.Write(postData, 0, postData.Length);
					}
					using (WebResponse response = request.GetResponse())
					using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8)) return reader.ReadToEnd();
				} catch (Exception ex) {
					return "The page could not be loaded: " + ex.Message;
				}
			}
		}
	}
}

namespace cyviRix.Prm.Client.UI.Attachments {
	/// <summary>
	/// The client's DICOM viewer window (not rebuilt: no PACS, no images). It opens for the patient
	/// and visit it is given and names them.
	/// </summary>
	public partial class FormDICOMViewer : Form {
		public FormDICOMViewer(Patient patient, Visit visit) {
			Patient = patient;
			Visit = visit;
			Person person = patient?.Person;
			Text = "DICOM Viewer";
			ClientSize = new Size(500, 300);
			Controls.Add(new Label {
				Dock = DockStyle.Fill,
				TextAlign = ContentAlignment.MiddleCenter,
				Text = (person != null ? person.FullName + " (MRN " + patient.MedicalRecordNumber + ")" : "No patient")
					+ (visit != null ? Environment.NewLine + "Visit of " + visit.VisitDate.ToShortDateString() : "")
			});
		}

		public Patient Patient { get; }
		public Visit Visit { get; }
	}
}
