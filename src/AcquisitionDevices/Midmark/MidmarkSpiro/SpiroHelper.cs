/*
 * Runs a spirometry test, or shows past results, in a separate MidmarkSpiro.exe process and
 * collects the reports it returns. Both run methods follow the same path. They serialize the
 * inputs to JSON and write them as length-prefixed strings into a new memory-mapped file. They
 * start the child with the map name and a mode word, block until it exits, then read two JSON
 * strings back from the same view. A returned report that carries data becomes an attachment in
 * attachmentInfos, and deviceReportList takes the returned list. Each run resets both collections
 * and CleanUp nulls them, so they are only meaningful after a run.
 */
namespace cyviRix.Prm.AddIns.AcquisitionDevices.Midmark.MidmarkSpiro
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;

    using Newtonsoft.Json;

    using cyviRix.Prm.AddIns.AcquisitionDevices.Midmark.Logger;
    using cyviRix.Prm.Client.Interfaces;
    using cyviRix.Prm.Client.UI.BaseControls;

    using global::Midmark.IQconnect;
    using global::Midmark.IQconnect.Models;

    /// <summary>
    /// Derives from MarshalByRefObject so that callers in another AppDomain reach this instance
    /// through a proxy instead of a serialized copy.
    /// </summary>
    public class SpiroHelper : MarshalByRefObject
	{
        /// <summary>
        /// Set to false once a run's mapped file is open and to true after the child's output is
        /// read or its start fails; an exception inside the run leaves it false.
        /// </summary>
        public bool done = false;
        public ArrayList attachmentInfos { get; set; }
        public List<DeviceReport> deviceReportList { get; set; }

		/// <summary>
		/// Write-only setters that forward to static EMRSDK settings, so the value is shared by
		/// everything in the process that uses EMRSDK.
		/// </summary>
		public string PluginsDir { set => EMRSDK.PlugInsFolder = value; }
		public string ReportManagerDir { set => EMRSDK.ReportManagersFolder = value; }

        /// <summary>
        /// The executable is taken from the folder this assembly was loaded from (its code base),
        /// the child's working directory is the folder holding the loaded assembly, and the child's
        /// output is not redirected, as nothing reads it. Arguments are the map name and the mode,
        /// e.g. "midmarkSpiroMemFile_&lt;guid&gt; Test".
        /// </summary>
        private System.Diagnostics.Process CreateProcess(string memfile, string processType)
        {
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.StartInfo.FileName = Path.Combine(Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath), "MidmarkSpiro.exe");
            process.StartInfo.Arguments = memfile + " " + processType;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = false;
            process.StartInfo.RedirectStandardError = false;
            process.StartInfo.CreateNoWindow = true;
            process.EnableRaisingEvents = true;
            process.StartInfo.WorkingDirectory = new DirectoryInfo((System.Reflection.Assembly.GetExecutingAssembly().Location)).Parent.FullName;
            return process;
        }

        public void RunTestInNewProcess(PatientInfo patient, List<DeviceReport> historicalReports, ReportInfo rptInfo)
        {
            attachmentInfos = new ArrayList();
            deviceReportList = new List<DeviceReport>();

            // Dispatcher.Invoke below needs an Application; constructing one registers it as
            // Application.Current.
            if (System.Windows.Application.Current == null)
            {
                new System.Windows.Application();
            }

            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // A new GUID per run gives each test its own map name.
                string memFile = "midmarkSpiroMemFile_" + Guid.NewGuid().ToString();
                string historicalDeviceReportStr = JsonConvert.SerializeObject(historicalReports);
                // 3 * 1024 * 1000 = 3,072,000 bytes hold the other inputs and the outputs, and the
                // earlier reports take room twice, as an input and again in the returned list. The
                // map exists only while this handle is open, so the using block must outlast
                // WaitForExit.
                using (var memoryMapped = System.IO.MemoryMappedFiles.MemoryMappedFile.CreateNew(memFile, 3 * 1024 * 1000 + 2L * System.Text.Encoding.UTF8.GetByteCount(historicalDeviceReportStr)))
                {
                    done = false;
                    using (var stream = memoryMapped.CreateViewStream())
                    {
                        var writer = new BinaryWriter(stream);
                        // this is what we are passing
                        MidmarkLogger.LogObject("historicalDeviceReport", historicalReports);

                        string patientinfoStr = JsonConvert.SerializeObject(patient);
                        string reportInfoStr = JsonConvert.SerializeObject(rptInfo);
                        string spiroidStr = JsonConvert.SerializeObject(MidmarkUtil.spiroId);

                        // Each string gets a length prefix and the order is fixed: history,
                        // patient, report info, spiro id; the child has to read them in this
                        // order.
                        writer.Write(historicalDeviceReportStr);
                        writer.Write(patientinfoStr);
                        writer.Write(reportInfoStr);
                        writer.Write(spiroidStr);

                        System.Diagnostics.Process prc = CreateProcess(memFile, "Test");

                        bool result = prc.Start();
                        if (result)
                        {
                            prc.WaitForExit();
                            // The reader continues from the stream's current position, just past
                            // the four inputs, so the child's report string and then its report
                            // list must follow them directly.
                            var reader = new BinaryReader(stream);
                            string devRptStr = reader.ReadString();
                            string deviceReportListStr = reader.ReadString();

                            // Replaces the list with the one the child returned; a new report, if
                            // any, is appended below.
                            deviceReportList = JsonConvert.DeserializeObject<List<DeviceReport>>(deviceReportListStr);

                            MidmarkLogger.LogMethodEntry("devRptStr", devRptStr);
                            MidmarkLogger.LogMethodEntry("deviceReportListStr", deviceReportListStr);
                            MidmarkLogger.LogObject("Device Report List", deviceReportList);

                            // An empty first string means no new report; then only the returned
                            // list is kept.
                            if (!string.IsNullOrEmpty(devRptStr))
                            {
                                var devRpt = JsonConvert.DeserializeObject<DeviceReport>(devRptStr);
                                MidmarkLogger.LogObject("Device Report", devRpt);
                                deviceReportList.Add(devRpt);
                                SpiroReportReady(devRpt);
                            }
                        }
                    }
                    done = true;
                }
            });
        }

        public void runDisplayInNewProcess(ref IAddIn_AttachmentInfo attachmentInfo, List<DeviceReport> historicalReports, PatientInfo patientInfo)
        {
            attachmentInfos = new ArrayList();
            deviceReportList = new List<DeviceReport>();

            if (System.Windows.Application.Current == null)
            {
                new System.Windows.Application();
            }

            // Only the attachment's uid is read from attachmentInfo; it goes to the child as a
            // quoted JSON string.
            Guid ReportUid = attachmentInfo.attachmentUid;

            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // Uses the fixed map name midmarkSpiroMemFile, which is also the child's first
                // argument. The inputs are history, patient and report uid, and the outputs are
                // read back from where the writer stopped. The earlier reports take room twice.
                string historicalDeviceReportStr = JsonConvert.SerializeObject(historicalReports);
                using (var memoryMapped = System.IO.MemoryMappedFiles.MemoryMappedFile.CreateNew("midmarkSpiroMemFile", 3 * 1024 * 1000 + 2L * System.Text.Encoding.UTF8.GetByteCount(historicalDeviceReportStr)))
                {
                    done = false;

                    using (var stream = memoryMapped.CreateViewStream())
                    {
                        var writer = new BinaryWriter(stream);

                        string patientinfoStr = JsonConvert.SerializeObject(patientInfo);
                        string reportUidStr = JsonConvert.SerializeObject(ReportUid);

                        writer.Write(historicalDeviceReportStr);
                        writer.Write(patientinfoStr);
                        writer.Write(reportUidStr);

                        System.Diagnostics.Process prc = CreateProcess("midmarkSpiroMemFile", "Display");

                        bool result = prc.Start();
                        if (result)
                        {
                            prc.WaitForExit();
                            var reader = new BinaryReader(stream);

                            string devRptStr = reader.ReadString();
                            string deviceReportListStr = reader.ReadString();

                            // A returned report becomes an attachment here, but unlike the test
                            // path it is not appended to deviceReportList.
                            deviceReportList = JsonConvert.DeserializeObject<List<DeviceReport>>(deviceReportListStr);

                            if (!string.IsNullOrEmpty(devRptStr))
                            {
                                var devRpt = JsonConvert.DeserializeObject<DeviceReport>(devRptStr);
                                SpiroReportReady(devRpt);
                            }
                        }
                    }
                    done = true;
                }
            });
        }

        /// <summary>
        /// Reports without ReportData are skipped. Otherwise one attachment gets a fixed name and
        /// content type, a spirometry thumbnail, the report bytes and discrete data. It is added to
        /// attachmentInfos, which a run method must have created first.
        /// </summary>
        private void SpiroReportReady(DeviceReport devRpt)
        {
            if (devRpt?.ReportData == null || devRpt.ReportData.Length == 0)
            {
                return;
            }

            IAddIn_AttachmentInfo attachmentInfo = new IAddIn_AttachmentInfo();

            attachmentInfo.filename = "Spiro Report";
            attachmentInfo.contentType = ".midmark_spiro";
            MidmarkUtil.GenerateThumbnail(MidmarkUtil.ImageIndex.SPIRO_DEVICE, out attachmentInfo.thumbnailBuffer, out attachmentInfo.thumbnailContentType);
            attachmentInfo.buffer = devRpt.ReportData;
            attachmentInfo.DiscreteData = devRpt.DiscreteData;

			attachmentInfos.Add(attachmentInfo);
        }
        private void SpiroEndTest()
        {
            done = true;
		}
		/// <summary>
		/// Removes the EMRSDK report-ready and end-test handlers, then empties and nulls both
		/// collections; they read as null until the next run.
		/// </summary>
		public void CleanUp()
		{
            EMRSDK.evReportReady -= new EMRSDK.ReportReady(SpiroReportReady);
            EMRSDK.evEndTest -= new EMRSDK.EndTest(SpiroEndTest);

            if (attachmentInfos?.Count > 0)
            {
                attachmentInfos.Clear();
            }
            if (deviceReportList?.Count > 0)
            {
                deviceReportList.Clear();
            }
            attachmentInfos = null;
            deviceReportList = null;
        }
	}
}
