// MidmarkVitals.exe <map name> Test: takes one spot vital-signs reading for VitalsHelper.
using System;

namespace cyviRix.Prm.AddIns.MidmarkHelpers {
	static class Program {
		[STAThread]
		static int Main(string[] args) {
			return MidmarkChild.Serve(args, (mode, reader) => {
				if (mode != "Test") throw new ArgumentException("unknown mode " + mode);
				return MidmarkChild.Vitals(reader);
			});
		}
	}
}
