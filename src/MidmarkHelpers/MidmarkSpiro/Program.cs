// MidmarkSpiro.exe <map name> <Test|Display>: runs or reviews a spirometry session for SpiroHelper.
using System;

namespace cyviRix.Prm.AddIns.MidmarkHelpers {
	static class Program {
		static readonly Guid SpiroId = new Guid("6b85ad3b-787f-48b3-a1a9-978c9aee1434");

		[STAThread]
		static int Main(string[] args) {
			return MidmarkChild.Serve(args, (mode, reader) => {
				switch (mode) {
					case "Test": return MidmarkChild.Test(reader);
					case "Display": return MidmarkChild.Review(reader, SpiroId);
					default: throw new ArgumentException("unknown mode " + mode);
				}
			});
		}
	}
}
