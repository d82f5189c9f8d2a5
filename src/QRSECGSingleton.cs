/*
 * Holds one process-wide ECG object in a static field. CreateInstance initializes the library,
 * builds the object and loads its option files from the current directory, but only while the
 * field is null. DisposeObject clears reports, releases the library and nulls the field so the
 * next CreateInstance starts over.
 */
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using ECG;
using cyviRix.Prm.Client.Data;

namespace cyviRix.Prm.AddIns
{
	public class QRSECGSingleton
	{
		/// <summary>
		/// Building this instance calls CreateInstance when the type is initialized.
		/// </summary>
		private static readonly QRSECGSingleton instance = new QRSECGSingleton();
		static ECG.CMECGInterface ecg = null;
		// Explicit static constructor to tell C# compiler
		// not to mark type as beforefieldinit
		static QRSECGSingleton()
		{
			
		}

		QRSECGSingleton()
		{
			CreateInstance();
		}
		public static void CreateInstance()
		{
			if (ecg == null)
			{
				ECG.CMECGInterface.Initialize();
				ecg = new ECG.CMECGInterface();
				ecg.ReadOptions(@".\QRSECGoptions.xml");
				ecg.ReadPrintOptions(@".\QRSECGprintoptions.xml");
			}
		}
		public static void ClearReports()
		{
			if (ecg != null)
			{
				ecg.ClearReports();
			}
		}
		public static ECG.CMECGInterface QRSECGInstance
		{
			get
			{
				return ecg;
			}
		}

		public static void DisposeObject()
		{
			if (ecg != null) 
			{
				ecg.ClearReports();
			}
			ECG.CMECGInterface.Release();
			ecg = null;
		}
    }
}
