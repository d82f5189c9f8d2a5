// Stand-in for the Midmark vital-signs monitor control (MDG.VsmCtrl). The monitor is not rebuilt: its
// readings come from the text file named by MIDMARK_VSM, one reading a line:
//   bp SYSTOLIC DIASTOLIC MAP PULSE | spo2 SPO2 PULSE | temperature VALUE F|C | weight VALUE lb|kg
//   height VALUE in|cm | resp RATE | pain LEVEL
// With the variable unset no monitor answers. The readings arrive while the control panel is open.
using System;
using System.Globalization;
using System.IO;

namespace MDG.VsmCtrl {
	public delegate void VoidDelegate();
	public delegate void NewBpDelegate(int Systolic, int Diastolic, int Map, int Pulse);
	public delegate void NewSpO2Delegate(int SpO2, int Pulse);
	public delegate void NewTemperatureDelegate(double TempDeg, TemperatureUnits Units);
	public delegate void NewWeightDelegate(double Weight, WeightUnits Units);
	public delegate void NewHeightDelegate(double Height, HeightUnits Units);
	public delegate void NewRespRateDelegate(int RespRate);
	public delegate void NewPainLevelDelegate(short PainLevel);

	public enum TemperatureUnits { Fahrenheit, Celsius, Centigrade = Celsius }
	public enum WeightUnits { Lbs, Kilograms }
	public enum HeightUnits { Inches, Centimeters, Cms = Centimeters }

	public class VsmCtrl {
		bool connected;

		public event VoidDelegate VsmConnected, VsmDisconnected, SettingsChanged;
		public event NewBpDelegate NewBp;
		public event NewSpO2Delegate NewSpO2;
		public event NewTemperatureDelegate NewTemperature;
		public event NewWeightDelegate NewWeight;
		public event NewHeightDelegate NewHeight;
		public event NewRespRateDelegate NewRespRate;
		public event NewPainLevelDelegate NewPainLevel;

		public bool IsDemoMode => false;

		static string DataFile => Environment.GetEnvironmentVariable("MIDMARK_VSM");

		public void ConnectToVsm() {
			if (string.IsNullOrEmpty(DataFile) || !File.Exists(DataFile)) return;
			connected = true;
			VsmConnected?.Invoke();
		}

		public void Disconnect() {
			if (!connected) return;
			connected = false;
			VsmDisconnected?.Invoke();
		}

		/// <summary>The monitor's control panel: while it is open the connected monitor sends its readings.</summary>
		public void DisplayControlPanel() {
			if (!connected) return;
			foreach (string line in File.ReadAllLines(DataFile)) {
				string[] f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (f.Length < 2) continue;
				string unit = f.Length > 2 ? f[2].ToLowerInvariant() : "";
				switch (f[0].ToLowerInvariant()) {
					case "bp": NewBp?.Invoke(Int(f[1]), Int(f[2]), Int(f[3]), Int(f[4])); break;
					case "spo2": NewSpO2?.Invoke(Int(f[1]), Int(f[2])); break;
					case "temperature": NewTemperature?.Invoke(Num(f[1]), unit == "c" ? TemperatureUnits.Celsius : TemperatureUnits.Fahrenheit); break;
					case "weight": NewWeight?.Invoke(Num(f[1]), unit == "kg" ? WeightUnits.Kilograms : WeightUnits.Lbs); break;
					case "height": NewHeight?.Invoke(Num(f[1]), unit == "cm" ? HeightUnits.Centimeters : HeightUnits.Inches); break;
					case "resp": NewRespRate?.Invoke(Int(f[1])); break;
					case "pain": NewPainLevel?.Invoke((short)Int(f[1])); break;
				}
			}
		}

		static int Int(string s) { return int.Parse(s, CultureInfo.InvariantCulture); }
		static double Num(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }
	}
}
