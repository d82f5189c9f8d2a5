// Stand-in for the EHR client's base controls under their other brand name (the Jalderia* controls
// of cyviRix.Jalderia.Client.*): each is the host's Prm* control of the same kind, and the scanner
// side enum of the client's scanner component.
using System.ComponentModel;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.BaseControls.Standard;

namespace cyviRix.Jalderia.Client.UI.BaseControls {
	public partial class JalderiaForm : PrmForm { }
	public partial class JalderiaButton : PrmButton { public JalderiaButton(IContainer container) : base(container) { } }
	public partial class JalderiaPanel : PrmPanel { public JalderiaPanel(IContainer container) : base(container) { } }
	public partial class JalderiaCheckBox : PrmCheckBox { }
	public partial class JalderiaRadioButton : PrmRadioButton { }
	public partial class JalderiaSplitter : PrmSplitter {
		public new enum VisualStyles { Default, Standard, Mozilla }
	}

	public partial class JalderiaLinkLabel : LinkLabel {
		public JalderiaLinkLabel(IContainer container) { container?.Add(this); }
		public string ToolTipText { get; set; }
	}
}

namespace cyviRix.Jalderia.Client.UI.BaseControls.Standard {
	public partial class JalderiaSplitContainer : PrmSplitContainer {
		public new cyviRix.Jalderia.Client.UI.BaseControls.JalderiaSplitter.VisualStyles VisualStyle { get; set; }
	}
}

namespace cyviRix.Jalderia.Client.Components.Scanner {
	/// <summary>The side of a scanned card: the front is the first image.</summary>
	public enum RotateSide { Front = 0, Back = 1 }
}
