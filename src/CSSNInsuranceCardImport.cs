/*
 * Derives from CSSNScanner and only calls its parameterless base constructor.
 */
using System.Windows.Forms;

namespace cyviRix.Prm.AddIns
{
	public class CSSNInsuranceCardImport : CSSNScanner
	{

		public CSSNInsuranceCardImport() : base() { }

	}
}
