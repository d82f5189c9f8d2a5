/*
 * Runs ECG sessions through the device SDK and turns the reports that come back into attachment
 * records. Each run method resets attachmentInfos and deviceReportList, makes sure a WPF
 * Application exists, and then does its work synchronously on that application's dispatcher
 * thread. The in-process methods call the SDK directly, get new reports through the report-ready
 * event and then read the report manager's list. The ...InNewProcess methods pass JSON through a
 * named memory-mapped file to a helper executable beside this assembly and read its results back
 * from the same mapping after it exits. Both paths send new reports to ECGReportReady, done marks
 * the end of a run, and CleanUp detaches the handlers and drops the lists.
 */
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace cyviRix.Prm.AddIns {
    /// <summary>
    /// Deriving from MarshalByRefObject lets code in another application domain call an instance
    /// through a proxy instead of getting a copy.
    /// </summary>
    class ECGHelper : MarshalByRefObject {
        /// <summary>
        /// Set to false when a session starts and to true by the end-test or review-ending handler,
        /// when the ECG device is not installed, or once a helper-process method finishes; it is
        /// public so callers can see when a run is over.
        /// </summary>
        public bool done = false;
        /// <summary>
        /// Holds one IAddIn_AttachmentInfo for each accepted ECG or Rhythm report, appended by
        /// ECGReportReady; every run method replaces it with a new empty list.
        /// </summary>
        public ArrayList attachmentInfos { get; set; }
        /// <summary>
        /// Reports read back after a run: from the report manager's list in-process, or
        /// deserialized from the helper's output in the new-process methods.
        /// </summary>
        public List<Midmark.IQconnect.Models.DeviceReport> deviceReportList { get; set; }

        /// <summary>
        /// Write-only. It sets a static SDK folder, so the value applies to every later SDK call in
        /// this application domain and not just to this instance.
        /// </summary>
        public string PluginsDir {
            set {
                Midmark.IQconnect.EMRSDK.PlugInsFolder = value;
            }
        }
        /// <summary>
        /// Same as PluginsDir, but for the SDK's report manager folder.
        /// </summary>
        public string ReportManagerDir {
            set {
                Midmark.IQconnect.EMRSDK.ReportManagersFolder = value;
            }
        }
        /// <summary>
        /// Runs an ECG test in this process. It checks that the ECG device is installed, loads the
        /// earlier reports into the native report manager, and starts the test with the handlers
        /// attached. It then copies every report the manager lists into deviceReportList and
        /// deletes the "list" data file.
        /// </summary>
        public void RunTest(Midmark.IQconnect.Models.PatientInfo patient, List<Midmark.IQconnect.Models.DeviceReport> historicalReports, Midmark.IQconnect.Models.ReportInfo rptInfo) {
            attachmentInfos = new ArrayList();
            deviceReportList = new List<Midmark.IQconnect.Models.DeviceReport>();
            // The dispatcher below comes from Application.Current, so a WPF Application is created
            // when the host has none; a new instance registers itself as Application.Current.
            if (Application.Current == null) {
                new Application();
            }
            // Dispatcher.Invoke runs the delegate synchronously on the dispatcher thread, so this
            // method returns only after the whole delegate has finished.
            Application.Current.Dispatcher.Invoke(delegate {
                var installedDevices = Midmark.IQconnect.EMRSDK.GetInstalledDevices().Select(d => d.DeviceId);
                // If the device is missing, the run ends at once with done set to true and both
                // lists left empty.
                if (!installedDevices.Contains(MidmarkUtil.ecgId)) {
                    System.Windows.Forms.MessageBox.Show("The Midmark ECG control could not be created.  Please make sure you have installed their plugin.");
                    done = true;
                    return;
                }

                Midmark.IQconnect.Models.ReportManager rManager = Midmark.IQconnect.EMRSDK.GetReportManager(Midmark.IQconnect.Models.ReportFormat.NATIVE);
                string reportId = "list";
                string newReportId = "";

                // Each earlier report is saved under the id "list". Its ReportData is then
                // replaced with the SDK's native export of that report, and it is saved again
                // through newReportId, which starts empty and is passed by reference into every
                // iteration.
                if (historicalReports.Any()) {
                    foreach (var h in historicalReports) {
                        rManager.SaveReport(h, ref reportId);
                        h.ReportData = Midmark.IQconnect.EMRSDK.ExportReport(h.ReportId, Midmark.IQconnect.Models.ReportFormat.NATIVE.ToString());

                        rManager.SaveReport(h, ref newReportId);
                    }
                }
                // The handlers are attached before StartTest so that reports and the end-test
                // signal raised during the test reach this instance; every call attaches them
                // again.
                Midmark.IQconnect.EMRSDK.evReportReady += ECGReportReady; // subscribe to the event (TestCompleted called when "Transfer to TrendVu Pro" is clicked)
                Midmark.IQconnect.EMRSDK.evEndTest += ECGEndTest; // subscribe to the event (TestCompleted called when "Transfer to TrendVu Pro" is clicked)

                done = false;
                Midmark.IQconnect.EMRSDK.StartTest(MidmarkUtil.ecgId, patient, rptInfo);
                // This query is lazy: GetReportList runs when ToList is called on the next line,
                // which is after StartTest has returned.
                var newReports = rManager.GetReportList().Select(r => r.ReportId);
                newReports.ToList().ForEach(r => deviceReportList.Add(rManager.GetReport(r, "NATIVE")));
                newReports.ToList().Clear();
                newReports = null;
                // Deletes the data file named "list", the id the earlier reports were first saved
                // under, once the listed reports have been copied out.
                rManager.DeleteDataFile("Clear List from Static Class", "list");
            });
        }

        /// <summary>
        /// Runs the ECG test in a helper process. The inputs are serialized to JSON and written
        /// into a named memory-mapped file, and the helper is started with that name and "Test".
        /// After it exits, its new report and report list are read back from the same mapping.
        /// </summary>
        public void RunTestInNewProcess(Midmark.IQconnect.Models.PatientInfo patient, List<Midmark.IQconnect.Models.DeviceReport> historicalReports, Midmark.IQconnect.Models.ReportInfo rptInfo) {
            attachmentInfos = new ArrayList();
            deviceReportList = new List<Midmark.IQconnect.Models.DeviceReport>();
            if (Application.Current == null) {
                new Application();
            }
            Application.Current.Dispatcher.Invoke(delegate {
                // A GUID in the name gives each call its own mapping, so CreateNew does not hit a
                // name that is already in use.
                var sharedMemoryId = "midmarkEcgMemFile_" + Guid.NewGuid().ToString();
                var serializedHistoricalReports = Newtonsoft.Json.JsonConvert.SerializeObject(historicalReports);
                // For a history that serializes to 10,000 UTF-8 bytes the capacity is 3072000 +
                // 20000 = 3,092,000 bytes; the mapping is released when this using block ends,
                // after the results are read.
                using (var file = System.IO.MemoryMappedFiles.MemoryMappedFile.CreateNew(sharedMemoryId, 3072000 + 2L * System.Text.Encoding.UTF8.GetByteCount(serializedHistoricalReports))) //Create a new memory file, with room for the earlier reports going and coming back
                {
                    done = false;
                    using (var stream = file.CreateViewStream()) //Map some memory
                    {
                        var binaryWriter = new System.IO.BinaryWriter(stream); //Create a binary writer
                        var serializedPatient = Newtonsoft.Json.JsonConvert.SerializeObject(patient);
                        var serializedRptInfo = Newtonsoft.Json.JsonConvert.SerializeObject(rptInfo);
                        var serializedMidmarkID = Newtonsoft.Json.JsonConvert.SerializeObject(MidmarkUtil.ecgId);
                        // Each Write(string) stores a length prefix followed by the UTF-8 text,
                        // and the strings go out in this order: history, patient, report info,
                        // device id.
                        binaryWriter.Write(serializedHistoricalReports);
                        binaryWriter.Write(serializedPatient);
                        binaryWriter.Write(serializedRptInfo);
                        binaryWriter.Write(serializedMidmarkID);
                        var newProcess = CreateProcess(sharedMemoryId, "Test"); //Create the new process                        
                        // If Start returns false nothing is read back, deviceReportList stays the
                        // empty list and done is still set to true.
                        var startstatus = newProcess.Start(); //Start the process
                        if (startstatus) {
                            // WaitForExit has no timeout, so the dispatcher thread and this call
                            // stay blocked until the helper exits.
                            newProcess.WaitForExit(); //Wait for the process to end
                            // The reader shares the view stream, whose position is just past the
                            // written inputs, so both results are read from there: first the new
                            // report, then the report list.
                            System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(stream); //Create a binary reader
                            string serializedNewReport = binaryReader.ReadString(); //Read the serialized data written by MidmarkECG.exe
                            string serializedReportData = binaryReader.ReadString(); //Read the serialized data written by MidmarkECG.exe
                            this.deviceReportList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Midmark.IQconnect.Models.DeviceReport>>(serializedReportData); //Deserialize the data into the class
                            // An empty first string means there is no new report; otherwise the
                            // report goes through ECGReportReady, the same filter the event path
                            // uses.
                            if (!string.IsNullOrEmpty(serializedNewReport)) {
                                Midmark.IQconnect.Models.DeviceReport testReport = Newtonsoft.Json.JsonConvert.DeserializeObject<Midmark.IQconnect.Models.DeviceReport>(serializedNewReport);
                                ECGReportReady(testReport);
                            }
                        }
                    }
                    done = true;
                }
            });
        }

        /// <summary>
        /// Opens an existing ECG report for review in this process. The flow is the same as
        /// RunTest, except that it calls ReportReview with the attachment's Uid and also ends the
        /// run on the review-ending event.
        /// </summary>
        public void runDisplay(ref IAddIn_AttachmentInfo attachmentInfo, List<Midmark.IQconnect.Models.DeviceReport> historicalReports, Midmark.IQconnect.Models.PatientInfo patientInfo) {
            attachmentInfos = new ArrayList();
            deviceReportList = new List<Midmark.IQconnect.Models.DeviceReport>();
            if (Application.Current == null) {
                new Application();
            }
            // Copied into a local because a ref parameter cannot be used inside the anonymous
            // delegate below.
            Guid ReportUid = attachmentInfo.attachmentUid;

            Application.Current.Dispatcher.Invoke(delegate {
                System.Collections.Generic.IEnumerable<System.Guid> installedDevices = from d in Midmark.IQconnect.EMRSDK.GetInstalledDevices() select d.DeviceId;
                if (!installedDevices.Contains(MidmarkUtil.ecgId)) {
                    System.Windows.Forms.MessageBox.Show("The Midmark ECG control could not be created.  Please make sure you have installed their plugin.");
                    done = true;
                    return;
                }
                Midmark.IQconnect.Models.ReportManager rManager = Midmark.IQconnect.EMRSDK.GetReportManager(Midmark.IQconnect.Models.ReportFormat.NATIVE);
                string reportId = "list";
                string newReportId = "";
                if (historicalReports.Any()) {
                    foreach (Midmark.IQconnect.Models.DeviceReport item in historicalReports) {
                        rManager.SaveReport(item, ref reportId);
                        item.ReportData = Midmark.IQconnect.EMRSDK.ExportReport(item.ReportId, Midmark.IQconnect.Models.ReportFormat.NATIVE.ToString());
                        rManager.SaveReport(item, ref newReportId);
                    }
                }
                Midmark.IQconnect.EMRSDK.evReportReady += ECGReportReady;
                // subscribe to the event (TestCompleted called when "Transfer to TrendVu Pro" is clicked)
                Midmark.IQconnect.EMRSDK.evReviewEnding += ECGEndTest;
                // subscribe to the event (TestCompleted called when the test completed)
                Midmark.IQconnect.EMRSDK.evEndTest += ECGEndTest;
                done = false;
                // ReportUid selects the report to open; either the review-ending handler or the
                // end-test handler sets done.
                Midmark.IQconnect.EMRSDK.ReportReview(patientInfo, ReportUid);
                var newReports = rManager.GetReportList().Select(r => r.ReportId);
                newReports.ToList().ForEach(r => deviceReportList.Add(rManager.GetReport(r, "NATIVE")));
                newReports.ToList().Clear();
                newReports = null;
                rManager.DeleteDataFile("Clearing Report Manager", "list");
            });
        }

        /// <summary>
        /// Review counterpart of RunTestInNewProcess: it writes the history, patient and report Uid
        /// as JSON and starts the helper in "Display" mode.
        /// </summary>
        public void runDisplayInNewProcess(ref IAddIn_AttachmentInfo attachmentInfo, List<Midmark.IQconnect.Models.DeviceReport> historicalReports, Midmark.IQconnect.Models.PatientInfo patientInfo) {
            attachmentInfos = new ArrayList();
            deviceReportList = new List<Midmark.IQconnect.Models.DeviceReport>();
            if (Application.Current == null) {
                new Application();
            }

            Guid ReportUid = attachmentInfo.attachmentUid;

            Application.Current.Dispatcher.Invoke(delegate {
                var serializedHistoricalReports = Newtonsoft.Json.JsonConvert.SerializeObject(historicalReports);
                // The mapping name is fixed here, so CreateNew throws if a mapping with this name
                // is still open, for example from a display or import that has not ended.
                using (var file = System.IO.MemoryMappedFiles.MemoryMappedFile.CreateNew("midmarkEcgMemFile", 3072000 + 2L * System.Text.Encoding.UTF8.GetByteCount(serializedHistoricalReports))) //Create a new memory file, with room for the earlier reports going and coming back
                {
                    done = false;
                    using (var stream = file.CreateViewStream()) //Map some memory
                    {
                        var binaryWriter = new System.IO.BinaryWriter(stream); //Create a binary writer
                        var serializedpatientInfo = Newtonsoft.Json.JsonConvert.SerializeObject(patientInfo);
                        // Json.NET writes a Guid as a quoted string, so this input has the same
                        // string form as the others.
                        var serializedReportUid = Newtonsoft.Json.JsonConvert.SerializeObject(ReportUid);
                        binaryWriter.Write(serializedHistoricalReports);
                        binaryWriter.Write(serializedpatientInfo);
                        binaryWriter.Write(serializedReportUid);
                        var newProcess = CreateProcess("midmarkEcgMemFile", "Display"); //Create the new process                        
                        var startstatus = newProcess.Start(); //Start the process
                        if (startstatus) {
                            newProcess.WaitForExit(); //Wait for the process to end
                            System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(stream); //Create a binary reader
                            string serializedNewReport = binaryReader.ReadString(); //Read the serialized data written by MidmarkECG.exe
                            string serializedReportData = binaryReader.ReadString(); //Read the serialized data written by MidmarkECG.exe
                            this.deviceReportList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Midmark.IQconnect.Models.DeviceReport>>(serializedReportData); //Deserialize the data into the class
                            if (!string.IsNullOrEmpty(serializedNewReport)) {
                                Midmark.IQconnect.Models.DeviceReport testReport = Newtonsoft.Json.JsonConvert.DeserializeObject<Midmark.IQconnect.Models.DeviceReport>(serializedNewReport);
                                ECGReportReady(testReport);
                            }
                        }
                    }
                    done = true;
                }
            });
        }

        /// <summary>
        /// Imports a raw attachment buffer through the helper in "ImportCar" mode;
        /// historicalReports and patientInfo are not sent to it.
        /// </summary>
        public void runImportCarInNewProcess(ref IAddIn_AttachmentInfo attachmentInfo, List<Midmark.IQconnect.Models.DeviceReport> historicalReports, Midmark.IQconnect.Models.PatientInfo patientInfo) {
            attachmentInfos = new ArrayList();
            deviceReportList = new List<Midmark.IQconnect.Models.DeviceReport>();
            if (Application.Current == null) {
                new Application();
            }
            // Copied for the same reason as ReportUid: the delegate cannot capture the ref
            // parameter.
            byte[] fileBuffer = attachmentInfo.buffer;
            Application.Current.Dispatcher.Invoke(delegate {
                // The capacity here is a fixed 3072000 bytes. The base64 text, about 4/3 of the
                // buffer size (a 3,000-byte buffer becomes 4,000 characters), and the helper's
                // results must fit in it together.
                using (var file = System.IO.MemoryMappedFiles.MemoryMappedFile.CreateNew("midmarkEcgMemFile", 3072000)) //Create a new memory file
                {
                    done = false;
                    using (var stream = file.CreateViewStream()) //Map some memory
                    {
                        var binaryWriter = new System.IO.BinaryWriter(stream); //Create a binary writer
                        var serializedBuffer = Convert.ToBase64String(fileBuffer);
                        binaryWriter.Write(serializedBuffer);
                        // Two false booleans, one byte each, follow the buffer string, so the
                        // results below are read from just after them.
                        binaryWriter.Write(false);
                        binaryWriter.Write(false);
                        var newProcess = CreateProcess("midmarkEcgMemFile", "ImportCar"); //Create the new process                        
                        var startstatus = newProcess.Start(); //Start the process
                        if (startstatus) {
                            newProcess.WaitForExit(); //Wait for the process to end
                            System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(stream); //Create a binary reader
                            string serializedNewReport = binaryReader.ReadString(); //Read the serialized data written by MidmarkECG.exe
                            string serializedReportData = binaryReader.ReadString(); //Read the serialized data written by MidmarkECG.exe
                            this.deviceReportList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Midmark.IQconnect.Models.DeviceReport>>(serializedReportData); //Deserialize the data into the class
                            if (!string.IsNullOrEmpty(serializedNewReport)) {
                                Midmark.IQconnect.Models.DeviceReport testReport = Newtonsoft.Json.JsonConvert.DeserializeObject<Midmark.IQconnect.Models.DeviceReport>(serializedNewReport);
                                ECGReportReady(testReport);
                            }
                        }
                    }
                    done = true;
                }
            });
        }

        /// <summary>
        /// Detaches the report-ready and end-test handlers and drops both lists. Afterwards
        /// attachmentInfos and deviceReportList stay null until a run method recreates them, so
        /// read them before calling this.
        /// </summary>
        public void CleanUp() {
            Midmark.IQconnect.EMRSDK.evReportReady -= ECGReportReady;
            Midmark.IQconnect.EMRSDK.evEndTest -= ECGEndTest;
            // With the null-conditional, a null list gives a null count, which does not compare as
            // greater than 0, so Clear is skipped.
            if (attachmentInfos?.Count > 0) {
                attachmentInfos.Clear();
            }
            if (deviceReportList?.Count > 0) {
                deviceReportList.Clear();
            }
            attachmentInfos = null;
            deviceReportList = null;
        }
        /// <summary>
        /// Turns one device report into an attachment record and appends it to attachmentInfos;
        /// reports with no data or of another type are ignored.
        /// </summary>
        private void ECGReportReady(Midmark.IQconnect.Models.DeviceReport devRpt) {
            if (devRpt?.ReportData == null || devRpt.ReportData.Length == 0) {
                return; // don't attach empty report data
            }

            // String != is ordinal and case-sensitive, so a report typed "ecg" is skipped.
            if ((devRpt.ReportType != "ECG") && (devRpt.ReportType != "Rhythm")) {
                return; // only attach ECG & Rhythm reports
            }

            cyviRix.Prm.Client.Interfaces.IAddIn_AttachmentInfo attachmentInfo = new cyviRix.Prm.Client.Interfaces.IAddIn_AttachmentInfo();
            attachmentInfo.contentType = ".midmark_ecg";
            // For example, an "ECG" report becomes "ECG Report" with the ECG device thumbnail, and
            // a "Rhythm" report becomes "RR Report" with the ERC thumbnail; both get the content
            // type set above.
            if (devRpt.ReportType == "ECG") {
                attachmentInfo.filename = "ECG Report";
                MidmarkUtil.GenerateThumbnail(MidmarkUtil.ImageIndex.ECG_DEVICE, out attachmentInfo.thumbnailBuffer, out attachmentInfo.thumbnailContentType);
            }
            else // implicitly Rhythm report
            {
                attachmentInfo.filename = "RR Report";
                MidmarkUtil.GenerateThumbnail(MidmarkUtil.ImageIndex.ERC, out attachmentInfo.thumbnailBuffer, out attachmentInfo.thumbnailContentType);
            }
            attachmentInfo.buffer = devRpt.ReportData;
            attachmentInfo.DiscreteData = devRpt.DiscreteData;

            attachmentInfos.Add(attachmentInfo);
        }

        /// <summary>
        /// Handler for the end-test event, and in runDisplay also for the review-ending event.
        /// </summary>
        private void ECGEndTest() {
            done = true;
        }

        /// <summary>
        /// Builds the helper process but does not start it. The helper is the executable beside
        /// this assembly, run with the mapping name and the mode as two space-separated arguments
        /// and no window; the generated mapping names contain no spaces.
        /// </summary>
        private System.Diagnostics.Process CreateProcess(string memfile, string processType) {
            // CodeBase is a file URI, so it is turned into a local path through Uri.LocalPath
            // before the directory is taken.
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            //This is the target wow64 executable that is placed in the same directory as this assembly.
            process.StartInfo.FileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath), "MidmarkECG.exe");

            //Pass the memory file name and the process type as arguments.
            process.StartInfo.Arguments = memfile + " " + processType;

            //Don't use the command prompt.
            process.StartInfo.UseShellExecute = false;
            // Output is not redirected, so the helper's console streams are not captured; results
            // come back only through the memory-mapped file.
            process.StartInfo.RedirectStandardOutput = false;
            process.StartInfo.RedirectStandardError = false;
            process.StartInfo.CreateNoWindow = true;
            // This lets the Exited event fire, although the callers here wait with WaitForExit
            // instead.
            process.EnableRaisingEvents = true;

            //Current directory is likely to be wrong, so make it explicit.
            process.StartInfo.WorkingDirectory = new System.IO.DirectoryInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).Parent.FullName;
            return process;
        }
    }
}
