/*
 * Runs a Midmark vitals capture in a separate MidmarkVitals.exe process and turns its result into
 * a VitalInfo. RunProcess passes the vitals id to the process and receives the device report back
 * through a named memory-mapped file. Callers can poll the public done flag, which is set true
 * when the run ends, including after an exception. The two folder properties write straight into
 * the SDK's static settings.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Reflection;
using System.Windows;
using cyviRix.Prm.BusinessObject;
using Midmark.IQconnect.Models;
using Newtonsoft.Json;

namespace cyviRix.Prm.AddIns.AcquisitionDevices.Midmark.MidmarkVitals
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets another AppDomain hold a proxy to this object and read
    /// done and vital through it.
    /// </summary>
    public class VitalsHelper : MarshalByRefObject
    {
        public bool                 done;

        public string               PluginsDir { set => global::Midmark.IQconnect.EMRSDK.PlugInsFolder = value; }
        public string               ReportManagerDir { set => global::Midmark.IQconnect.EMRSDK.ReportManagersFolder = value; }
        /// <summary>
        /// Starts as an empty VitalInfo and is replaced only when the process returns a non-empty
        /// report.
        /// </summary>
        public VitalInfo            vital { get; set; } = new VitalInfo();

        private Process CreateProcess(string memfile, string processType)
        {
            Process p = new System.Diagnostics.Process();
            // The executable is located next to this assembly through its CodeBase path; the map
            // name and the word Test are passed as its arguments.
            p.StartInfo.FileName = Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath), "MidmarkVitals.exe");
            p.StartInfo.Arguments = memfile + " " + processType;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardOutput = false;
            p.StartInfo.RedirectStandardError = false;
            p.StartInfo.CreateNoWindow = true;
            p.EnableRaisingEvents = true;
            var assemblyPath = Assembly.GetExecutingAssembly().Location;
            DirectoryInfo dirInfo = new DirectoryInfo(assemblyPath).Parent;
            p.StartInfo.WorkingDirectory = dirInfo.FullName;
            return p;
        }

        public void RunProcess()
        {
            // Creating a WPF Application sets Application.Current, which provides the dispatcher
            // the capture runs on.
            if (System.Windows.Application.Current == null)
            {
                new System.Windows.Application();
            }

            try
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    string unique = "midmarkVitalsMemFile_" + Guid.NewGuid().ToString();
                    // Naming the map with a new GUID keeps concurrent runs apart; the map holds
                    // 3,072,000 bytes and is released when the using block ends.
                    using (MemoryMappedFile memFile = MemoryMappedFile.CreateNew(unique, 1024 * 1000 * 3))
                    {
                        done = false;
                        using (MemoryMappedViewStream stream = memFile.CreateViewStream())
                        {
                            BinaryWriter writer = new BinaryWriter(stream);
                            string vitalGuid = JsonConvert.SerializeObject(MidmarkUtil.vitalsId);
                            writer.Write(vitalGuid);
                            Process proc = CreateProcess(unique, "Test");
                            bool start = proc.Start();
                            if (start == true)
                            {
                                // Blocks until the child exits, so its output is complete before
                                // the report is read.
                                proc.WaitForExit();

                                // Reads a length-prefixed string from the stream's current
                                // position, which is right after the id written above.
                                BinaryReader reader = new BinaryReader(stream);
                                string report = reader.ReadString();
                                if (!string.IsNullOrEmpty(report))
                                {
                                    DeviceReport deserializedReport = JsonConvert.DeserializeObject<DeviceReport>(report);

                                    VitalInfoDtoMapper mapper = new VitalInfoDtoMapper();
                                    vital = mapper.Map(deserializedReport);
                                }
                            };
                        }
                        done = true;
                    }
                }
                );
            }
            catch
            {
                // Any failure still sets done, so a caller polling the flag stops waiting; vital
                // keeps its previous value.
                done = true;
            }
        }


    }
}
