// MidmarkECG.exe <map name> <Test|Display|ImportCar>: records, reviews or imports a resting ECG for ECGHelper.
using System;

namespace cyviRix.Prm.AddIns.MidmarkHelpers {
	static class Program {
		static readonly Guid EcgId = new Guid("d459851c-049b-4a94-a22a-57c17517b533");

		[STAThread]
		static int Main(string[] args) {
			return MidmarkChild.Serve(args, (mode, reader) => {
				switch (mode) {
					case "Test": return MidmarkChild.Test(reader);
					case "Display": return MidmarkChild.Review(reader, EcgId);
					case "ImportCar": return MidmarkChild.ImportCar(reader, EcgId);
					default: throw new ArgumentException("unknown mode " + mode);
				}
			});
		}
	}
}
