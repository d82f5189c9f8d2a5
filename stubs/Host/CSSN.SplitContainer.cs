// Stand-in for the EHR client's split container (cyviRix.Prm.Client.UI.BaseControls.Standard
// PrmSplitContainer) and its splitter styles: a Windows Forms SplitContainer; the animation and
// style settings are kept and not drawn.
using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls {
	public partial class PrmSplitter {
		public enum VisualStyles { Default, Standard, Mozilla }
	}
}

namespace cyviRix.Prm.Client.UI.BaseControls.Standard {
	public partial class PrmSplitContainer : SplitContainer {
		public int AnimationDelay { get; set; }
		public int AnimationStep { get; set; }
		public Border3DStyle BorderStyle3D { get; set; }
		public bool ExpandParentForm { get; set; }
		public bool UseAnimations { get; set; }
		public PrmSplitter.VisualStyles VisualStyle { get; set; }
	}
}
