using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Prm.AddIns;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using Xunit;

namespace AddIns.Tests {
	public class WebcamTests {
		[Fact]
		public void Explore() {
			Environment.SetEnvironmentVariable("WEBCAM_IMAGE", "/tmp/issue3-run/desk.png");
			Webcam cam = new Webcam();
			cam.Init(null, null);
			Exception inside = null;
			Ui.WhenShown<FormEdit>(f => {
				FindTextControl find = (FindTextControl)f.Controls.Find("findWebcam", true)[0];
				inside = Record.Exception(() => find.LoadData(null, "desk"));
				Console.WriteLine("LoadData: " + inside);
				f.DialogResult = DialogResult.OK;
			});
			Guid type = Guid.Empty;
			Exception outside = Record.Exception(() => cam.Import(out IAddIn_AttachmentInfo[] infos, ref type, out bool s, out Dictionary<string, object> d));
			Console.WriteLine("Import: " + outside);
		}
	}
}
