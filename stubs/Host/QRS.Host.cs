// Stand-in for the parts of the EHR client that the QRS, Welch Allyn, ndd and spot-vitals add-ins use beyond the
// core: the patient's age, the race's Melvoria code, the entity-object column access, the client's logger,
// its date-time type and the COM registration helper.
using System;
using System.Reflection;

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
	public partial interface IEntityObject {
		bool IsDBNullValue(string column);
		object GetProperty(string column);
	}

	public partial class EntityObject {
		/// <summary>The value of a column (a property of the row); null when it has none.</summary>
		public object GetProperty(string column) {
			PropertyInfo property = GetType().GetProperty(column);
			if (property == null) throw new ArgumentException("No column " + column, nameof(column));
			return property.GetValue(this, null);
		}

		public bool IsDBNullValue(string column) {
			object value = GetProperty(column);
			return value == null || value is NeoDate date && !date.HasValue;
		}
	}
}

namespace cyviRix.Framework.Util {
	/// <summary>The client's loggers.</summary>
	public static partial class Logging {
		public static log4net.ILog MyLogger { get; } = log4net.LogManager.GetLogger("cyviRix.Prm");
	}
}

namespace cyviRix.Framework.Types {
	/// <summary>A date-time value as the client's business objects carry it.</summary>
	public partial class PrmDateTime {
		public PrmDateTime(DateTime value) { Value = value; }
		public DateTime Value { get; }
		public override string ToString() => Value.ToString("o");
	}
}

namespace Framework.Activation {
	/// <summary>Registers a COM server for the process while it lives (registration-free here: nothing to do).</summary>
	public partial class RegisterCOM : IDisposable {
		public void Dispose() { }
	}
}
