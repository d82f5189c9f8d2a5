// Stand-in for the Midmark devices themselves (IQecg, IQspiro, IQholter, IQvitals and their v8 ActiveX
// counterparts): what a device would capture, read from the XML file named by MIDMARK_REPORTS:
//   <MidmarkDevices>
//     <Report Device="ECG|Spiro|Holter|Vitals" Type="ECG|Rhythm|Spiro|Holter|Vitals" File="report.bin" Text="...">
//       <DiscreteData>...one XML element...</DiscreteData>
//     </Report>
//     <Review>text a reviewer adds to a report</Review>
//     <Request>the viewer's request the reviewer makes: RequestSerialCompare, RequestSpiroTrending, DoSpiroPost or ReturnToSpiroTest</Request>
//   </MidmarkDevices>
// File (relative to the XML file) or Text gives the report's bytes. Unset variable: no device is there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Midmark.IQconnect.Models;

namespace Midmark.IQconnect {
	internal class DeviceData {
		public static readonly Dictionary<string, Guid> DeviceIds = new Dictionary<string, Guid> {
			{ "ECG", new Guid("d459851c-049b-4a94-a22a-57c17517b533") },
			{ "Spiro", new Guid("6b85ad3b-787f-48b3-a1a9-978c9aee1434") },
			{ "Vitals", new Guid("983e71b7-5091-4f7f-a43e-27c51b611654") },
			{ "Holter", new Guid("33dcc67c-37a0-4cc5-8800-43f5734115e9") },
		};

		readonly XElement root;
		readonly string folder;

		DeviceData(string file) {
			root = XElement.Load(file);
			folder = Path.GetDirectoryName(Path.GetFullPath(file));
		}

		/// <summary>The device data, or null when MIDMARK_REPORTS is unset.</summary>
		public static DeviceData Load() {
			string file = Environment.GetEnvironmentVariable("MIDMARK_REPORTS");
			return string.IsNullOrEmpty(file) ? null : new DeviceData(file);
		}

		public IEnumerable<string> Devices => root.Elements("Report").Select(r => (string)r.Attribute("Device")).Where(DeviceIds.ContainsKey).Distinct();

		public string ReviewText => (string)root.Element("Review");

		public string Request => (string)root.Element("Request");

		/// <summary>The reports one device captures in a test, each with a new id.</summary>
		public List<DeviceReport> Reports(string device) {
			return root.Elements("Report").Where(r => (string)r.Attribute("Device") == device).Select(r => new DeviceReport {
				ReportId = Guid.NewGuid().ToString(),
				ReportType = (string)r.Attribute("Type") ?? device,
				DeviceId = DeviceIds[device],
				CreateDate = DateTime.Now,
				ReportFormat = ReportFormat.Native,
				ReportData = r.Attribute("File") != null ? File.ReadAllBytes(Path.Combine(folder, (string)r.Attribute("File"))) : Encoding.UTF8.GetBytes((string)r.Attribute("Text") ?? ""),
				DiscreteData = r.Element("DiscreteData")?.Elements().FirstOrDefault()?.ToString(),
			}).ToList();
		}

		/// <summary>A report after review: the reviewer's text follows the report's bytes.</summary>
		public static byte[] Review(byte[] report, string text) {
			if (string.IsNullOrEmpty(text)) return report;
			return (report ?? new byte[0]).Concat(Encoding.UTF8.GetBytes(Environment.NewLine + text)).ToArray();
		}

		/// <summary>The first report of that device, or null.</summary>
		public static DeviceReport First(string device, string type = null) {
			return Load()?.Reports(device).FirstOrDefault(r => type == null || r.ReportType == type);
		}
	}
}
