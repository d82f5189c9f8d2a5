// Stand-in for the EHR client's framework helpers (cyviRix.Framework.Util.Logging, the
// cyviRix.Framework.Exceptions.DeveloperException) and the utility library's AutoCaps.
using System;
using System.Globalization;

namespace cyviRix.Framework.Util {
	public static partial class Logging {
		public static readonly log4net.ILog MyLogger = log4net.LogManager.GetLogger("cyviRix");
	}
}

namespace cyviRix.Framework.Exceptions {
	/// <summary>An error that tells of a fault in the program rather than in the user's input.</summary>
	public partial class DeveloperException : Exception {
		public DeveloperException(string message) : base(message) { }
		public DeveloperException(string message, Exception inner) : base(message, inner) { }
	}
}

namespace cyviRix.Prm.Client.UtilityLibrary {
	public static partial class Uty {
		/// <summary>Text typed or read all in capitals (or all in small letters) as "Title Case"; mixed case is kept.</summary>
		public static string AutoCaps(string text) {
			if (string.IsNullOrEmpty(text) || (text != text.ToUpperInvariant() && text != text.ToLowerInvariant())) return text;
			return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text.ToLowerInvariant());
		}
	}
}
