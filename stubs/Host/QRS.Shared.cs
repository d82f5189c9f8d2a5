// Stand-in for two host members the spot-vitals control uses that the card-scan area (CSSN) declares as well:
// the client's logger (cyviRix.Framework.Util.Logging.MyLogger) and the text box's input formatting.
namespace cyviRix.Framework.Util {
	public static partial class Logging {
		public static readonly log4net.ILog MyLogger = log4net.LogManager.GetLogger("cyviRix");
	}
}

namespace cyviRix.Prm.Client.UI.BaseControls {
	public enum InputDataFormattingType { None, DecimalOnly }

	public partial class PrmTextBox { public InputDataFormattingType InputDataFormatting { get; set; } }
}
