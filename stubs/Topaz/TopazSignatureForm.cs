// Stand-in for the host's Topaz SigPlus signature-pad form and the pad behind it. The pad counts as
// connected when the environment variable TOPAZ_PAD is set (to the pad's port, e.g. "HID1");
// otherwise InitializePad fails as it does with no pad attached. The pen is the mouse: the
// signature is drawn with the left button held down in the white pad area of the window.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls
{
	public partial class TopazSignatureForm : Form
	{
		public const string Variable = "TOPAZ_PAD";

		private readonly List<List<Point>> strokes = new List<List<Point>>();
		private readonly Panel pad;
		private readonly Label labelType;
		private readonly CheckBox checkPermanent;
		private readonly Button buttonClear, buttonOK, buttonCancel;

		public TopazSignatureForm()
		{
			Text = "Signature";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = false;
			ClientSize = new Size(520, 230);

			labelType = new Label { Location = new Point(10, 8), AutoSize = true };
			pad = new DoubleBufferedPanel { Location = new Point(10, 30), Size = new Size(500, 150), BackColor = Color.White, BorderStyle = BorderStyle.FixedSingle, Cursor = Cursors.Cross };
			pad.MouseDown += (s, e) => { if (e.Button == MouseButtons.Left) { strokes.Add(new List<Point> { e.Location }); pad.Invalidate(); } };
			pad.MouseMove += (s, e) => { if (e.Button == MouseButtons.Left && strokes.Count > 0) { strokes[strokes.Count - 1].Add(e.Location); pad.Invalidate(); } };
			pad.Paint += (s, e) => Draw(e.Graphics);
			checkPermanent = new CheckBox { Text = "Permanent signature", Location = new Point(10, 192), AutoSize = true };
			buttonClear = new Button { Text = "Clear", Location = new Point(270, 190), Size = new Size(75, 25) };
			buttonClear.Click += (s, e) => { strokes.Clear(); pad.Invalidate(); };
			buttonOK = new Button { Text = "OK", Location = new Point(352, 190), Size = new Size(75, 25), DialogResult = DialogResult.OK };
			buttonCancel = new Button { Text = "Cancel", Location = new Point(435, 190), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
			Controls.AddRange(new Control[] { labelType, pad, checkPermanent, buttonClear, buttonOK, buttonCancel });
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
		}

		/// <summary>Opens the pad for one signature. False when no pad is connected.</summary>
		public bool InitializePad(string type, string title)
		{
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(Variable)))
			{
				return false;
			}
			Text = string.IsNullOrEmpty(title) ? "Signature" : title;
			labelType.Text = type;
			strokes.Clear();
			return true;
		}

		public void HidePermanentCheckbox()
		{
			checkPermanent.Visible = false;
		}

		public bool IsPermanentSignature
		{
			get { return checkPermanent.Checked; }
			set { checkPermanent.Checked = value; }
		}

		/// <summary>The drawn signature, black on white at the pad's size; null when nothing was drawn.</summary>
		public Bitmap GetSignature()
		{
			if (strokes.Count == 0)
			{
				return null;
			}
			Bitmap bitmap = new Bitmap(pad.ClientSize.Width, pad.ClientSize.Height);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.White);
				Draw(g);
			}
			return bitmap;
		}

		private void Draw(Graphics g)
		{
			g.SmoothingMode = SmoothingMode.AntiAlias;
			using (Pen pen = new Pen(Color.Black, 2))
			{
				foreach (List<Point> stroke in strokes)
				{
					if (stroke.Count == 1) g.FillEllipse(Brushes.Black, stroke[0].X - 1, stroke[0].Y - 1, 3, 3);
					else g.DrawLines(pen, stroke.ToArray());
				}
			}
		}

		private class DoubleBufferedPanel : Panel
		{
			public DoubleBufferedPanel() { DoubleBuffered = true; }
		}
	}
}
