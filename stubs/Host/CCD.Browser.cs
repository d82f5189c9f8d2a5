// Stand-in for the EHR client's clinical-document viewer (FormCCDBrowser) and its warning strip
// (PrmControlWarning). There is no web engine here: an HTML page is shown as text, one table row a
// line with its cells separated by " | ", and a clinical document as indented XML. OK and Cancel
// close the dialog with their result.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using cyviRix.Prm.BusinessObject;
using FrameworkBO.Util.ChartDocParsing;

namespace cyviRix.Prm.Client.UI.BaseControls {
	/// <summary>A strip listing the warnings added to its list.</summary>
	public partial class PrmControlWarning : Label {
		public PrmControlWarning() {
			WarningList = new PrmWarningList(this);
			Dock = DockStyle.Top;
			AutoSize = false;
			Height = 40;
			ForeColor = Color.DarkRed;
			Visible = false;
		}

		public PrmWarningList WarningList { get; }
	}

	public partial class PrmWarningList {
		readonly PrmControlWarning owner;
		readonly Dictionary<string, string> warnings = new Dictionary<string, string>();
		internal PrmWarningList(PrmControlWarning owner) { this.owner = owner; }

		public int Count => warnings.Count;

		public void AddWarning(string key, string text) {
			warnings[key] = text;
			owner.Text = string.Join(Environment.NewLine, warnings.Values);
			owner.Visible = true;
		}
	}
}

namespace cyviRix.Prm.Client.UI {
	using cyviRix.Prm.Client.UI.BaseControls;

	public partial class FormCCDBrowser : Form {
		public Button buttonOK;
		public Button buttonCancel;
		public PrmControlWarning prmControlWarning1;
		readonly TextBox textContent;
		readonly Patient patient;

		public FormCCDBrowser() : this(null) { }

		public FormCCDBrowser(Patient patient) {
			this.patient = patient;
			Text = "Continuity of Care Document";
			Size = new Size(700, 500);
			textContent = new TextBox { Name = "textContent", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9) };
			prmControlWarning1 = new PrmControlWarning { Name = "prmControlWarning1" };
			Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
			buttonOK = new Button { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(530, 4), Size = new Size(75, 22) };
			buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(610, 4), Size = new Size(75, 22) };
			buttons.Controls.Add(buttonOK);
			buttons.Controls.Add(buttonCancel);
			Controls.Add(textContent);
			Controls.Add(prmControlWarning1);
			Controls.Add(buttons);
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
		}

		public void SetCaption(string caption, string subCaption = null) {
			Text = string.IsNullOrEmpty(subCaption) ? caption : caption + " - " + subCaption;
		}

		/// <summary>Shows an HTML page (<paramref name="html"/> true) or plain text.</summary>
		public void display(StringBuilder content, bool html) {
			textContent.Text = html ? HtmlToText(content.ToString()) : content.ToString();
		}

		/// <summary>Shows a clinical document of the given kind as indented XML.</summary>
		public void display(StringBuilder content, XMLChartDocumentType type) {
			XmlDocument doc = new XmlDocument { XmlResolver = null };
			StringBuilder text = new StringBuilder();
			try {
				doc.LoadXml(content.ToString());
				using (XmlWriter w = XmlWriter.Create(text, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true, NewLineChars = Environment.NewLine })) doc.Save(w);
			} catch (XmlException) {
				text.Clear().Append(content);
			}
			textContent.Text = type + Environment.NewLine + text;
		}

		static string HtmlToText(string html) {
			string text = Regex.Replace(html, @"</tr>|<br\s*/?>|</p>|</h\d>", Environment.NewLine, RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"</t[dh]>\s*(?=<t[dh])", " | ", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "<[^>]*>", "");
			return WebUtility.HtmlDecode(text).Trim();
		}
	}
}
