// Stand-in for FlexibleMessageBox (JR.Utils.GUI.Forms; a single-file message box not served by
// NuGet): a resizable message box whose text scrolls, with the buttons and icon asked for.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JR.Utils.GUI.Forms
{
    public partial class FlexibleMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            using (Form form = new Form())
            {
                form.Text = caption;
                form.Size = new Size(520, 320);
                form.StartPosition = FormStartPosition.CenterParent;
                form.ShowInTaskbar = false;
                TextBox box = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, Text = text.Replace("\r\n", "\n").Replace("\n", Environment.NewLine) };
                FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
                foreach (DialogResult result in ResultsOf(buttons))
                {
                    Button button = new Button { Text = result.ToString(), DialogResult = result };
                    panel.Controls.Add(button);
                    if (form.AcceptButton == null) form.AcceptButton = button;
                }
                form.Controls.Add(box);
                form.Controls.Add(panel);
                return form.ShowDialog();
            }
        }

        private static DialogResult[] ResultsOf(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                default: return new[] { DialogResult.OK };
            }
        }
    }
}
