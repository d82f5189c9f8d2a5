// Stand-in for the client's VitalInfo (cyviRix.Prm.BusinessObject): the derived Fahrenheit temperature the spot-vitals
// control shows (the flags and unit conversions are in Midmark.Data.cs).
using System;

namespace cyviRix.Prm.BusinessObject {
	public partial class VitalInfo {
		public double TemperatureF => TemperatureC * 9 / 5 + 32;
	}
}
