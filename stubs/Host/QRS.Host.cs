// Stand-in for the parts of the EHR client that the QRS, Welch Allyn, ndd and spot-vitals add-ins use beyond the
// core: the patient's age, the race's Melvoria code, the comparison of a date with null and the COM registration helper.
using System;

namespace cyviRix.Prm.BusinessObject {
	public partial class Patient {
		/// <summary>Age in whole years on today's date.</summary>
		public int Age {
			get {
				if (Person == null || !Person.Birthdate.HasValue) return 0;
				DateTime born = Person.Birthdate.Value, today = DateTime.Today;
				return today.Year - born.Year - (today < born.AddYears(today.Year - born.Year) ? 1 : 0);
			}
		}
	}

	public partial class ListRace {
		/// <summary>The race code of the Melvoria coding (0 unknown, 1 white, 2 black, 3 asian, 4 american-indian, 5 hispanic).</summary>
		public short MelvoriaCode { get; set; }
	}
}

namespace Neo.Core {
	public partial struct NeoDate {
		/// <summary>Equal dates, or both empty: "date != null" asks whether the date has a value.</summary>
		public static bool operator ==(NeoDate a, NeoDate b) => a.value == b.value;
		public static bool operator !=(NeoDate a, NeoDate b) => a.value != b.value;
	}
}

namespace Framework.Activation {
	/// <summary>Registers a COM server for the process while it lives (registration-free here: nothing to do).</summary>
	public partial class RegisterCOM : IDisposable {
		public void Dispose() { }
	}
}
