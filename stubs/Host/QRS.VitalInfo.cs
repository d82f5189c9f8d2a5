// Stand-in for the client's VitalInfo (cyviRix.Prm.BusinessObject): the derived Fahrenheit temperature, the "valid"
// flags and the unit conversions the QRS, Welch Allyn, ndd and spot-vitals add-ins call.
using System;

namespace cyviRix.Prm.BusinessObject {
	public partial class VitalInfo {
		public double TemperatureF => TemperatureC * 9 / 5 + 32;
		public bool ValidTemperature { get; set; }
		public bool ValidRespiration { get; set; }
		public bool ValidHeartRate { get; set; }
		public bool ValidSaturation { get; set; }
		public bool ValidBP { get; set; }
		public bool ValidHeight { get; set; }
		public bool ValidWeight { get; set; }

		/// <summary>The height in centimetres.</summary>
		public void Height(ref double centimeters) { centimeters = HeightCms; }

		/// <summary>The height in whole feet and inches (rounded to the inch).</summary>
		public void Height(out int feet, out int inches) {
			int total = (int)Math.Round(HeightCms / 2.54);
			feet = total / 12;
			inches = total % 12;
		}

		/// <summary>The weight in kilograms.</summary>
		public void Weight(out double kilograms) { kilograms = WeightKgs; }

		/// <summary>The weight in whole pounds and ounces (rounded to the ounce).</summary>
		public void Weight(out int pounds, out int ounces) {
			int total = (int)Math.Round(WeightKgs / 0.028349523125);
			pounds = total / 16;
			ounces = total % 16;
		}
	}
}
