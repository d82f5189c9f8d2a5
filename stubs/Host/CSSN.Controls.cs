// Stand-in for the EHR client's base controls (cyviRix.Prm.Client.UI.BaseControls): the members the
// card-scan add-ins use beyond the core ones, and the graphic-note ink box that shows a picture.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls {
	public enum InputDataFormattingType { None, DecimalOnly }

	public partial class PrmTextBox { public InputDataFormattingType InputDataFormatting { get; set; } }
	public partial class PrmCheckBox { public string ToolTipText { get; set; } }
	public partial class PrmRadioButton { public string ToolTipText { get; set; } }
	public partial class PrmNumericUpDown { public string ToolTipText { get; set; } }
	public partial class PrmButton {
		public string ToolTipText { get; set; }
		public bool IsDefault { get; set; }
	}

	public partial class PrmDOFormEditControl {
		public virtual PrmTextBox NameTextBox => null;
		public virtual PrmCheckBox UserDefinedCheckBox => null;
	}

	/// <summary>The base of the client's attachment viewers: how a picture is fitted.</summary>
	public partial class AttachmentBase : UserControl {
		public enum ViewModes { Normal, ZoomFit }
	}

	/// <summary>A graphic-note ink box: shows an image (fitted to the box when zoomed) and gives it as JPEG bytes.</summary>
	public partial class ControlGraphicNoteInk : AttachmentBase {
		readonly PictureBox box = new PictureBox { Dock = DockStyle.Fill };

		public ControlGraphicNoteInk() { Controls.Add(box); }

		public ViewModes ViewMode { get; set; }
		public PictureBoxSizeMode SizeMode { get => box.SizeMode; set => box.SizeMode = value; }
		public Image image {
			get => box.Image;
			set { box.Image = value; if (ViewMode == ViewModes.ZoomFit) box.SizeMode = PictureBoxSizeMode.Zoom; }
		}

		public byte[] ImageContext {
			get {
				if (box.Image == null) return null;
				using (Bitmap copy = new Bitmap(box.Image))
				using (MemoryStream stream = new MemoryStream()) {
					copy.Save(stream, ImageFormat.Jpeg);
					return stream.ToArray();
				}
			}
		}
	}
}

namespace cyviRix.Prm.Client.UI.BaseControls {
	public partial class FindTextControl { public string DisplayOrderColumn { get; set; } }
}
