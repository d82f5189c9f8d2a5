// Stand-in for the Welch Allyn Connectivity SDK (WAConnSDKATLLib) with a Spot Vital Signs monitor. The monitor is not
// rebuilt: Connect() reports its arrival when WA_SPOT_VITALS_FILE names a data file (unset or missing = no monitor),
// and each Request() reads the current value from that file, in the SDK's units:
//   temperature=<Kelvin>  respiration=<breaths/min>  spo2=<%>  pulse=<bpm>  systolic=<mmHg x 100>  diastolic=<mmHg x 100>
//   nibphr=<bpm>  height=<mm>  weight=<g>
// A value missing from the file has no data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace WAConnSDKATLLib
{
    public enum WASDKObjectID { ITemp, IResp, ISpO2, INIBP, IHeight, IWeight }
    public enum DataStatus { psOkay, psOldData, psNoData }

    public delegate void _IDevicesEvents_DeviceArrivalEventHandler(string bszDeviceId, WADeviceData pDevice);
    public delegate void _IDevicesEvents_DeviceRemovalEventHandler(string bszDeviceId);

    public abstract class WAData
    {
        internal string File;
        readonly string[] keys;
        protected readonly Dictionary<string, double> Values = new Dictionary<string, double>();
        protected WAData(params string[] keys) { this.keys = keys; }
        public DataStatus Status { get; private set; }

        public void Request(object options)
        {
            var read = new Dictionary<string, double>();
            if (System.IO.File.Exists(File))
                foreach (string line in System.IO.File.ReadAllLines(File))
                {
                    string[] kv = line.Split('=');
                    if (kv.Length == 2) read[kv[0].Trim().ToLowerInvariant()] = double.Parse(kv[1], CultureInfo.InvariantCulture);
                }
            Status = DataStatus.psOkay;
            foreach (string key in keys)
            {
                if (!read.ContainsKey(key)) { Status = DataStatus.psNoData; return; }
                Values[key] = read[key];
            }
        }

        protected int Int(string key) { return (int)Math.Round(Values[key]); }
    }

    public class ITempData : WAData { public ITempData() : base("temperature") { } public double TEMPERATURE { get { return Values["temperature"]; } } }
    public class IRespData : WAData { public IRespData() : base("respiration") { } public int Respiration { get { return Int("respiration"); } } }
    public class ISpO2Data : WAData { public ISpO2Data() : base("spo2", "pulse") { } public int Sat { get { return Int("spo2"); } } public int HR { get { return Int("pulse"); } } }
    public class INIBPData : WAData
    {
        public INIBPData() : base("systolic", "diastolic", "nibphr") { }
        public int Systolic { get { return Int("systolic"); } }
        public int Diastolic { get { return Int("diastolic"); } }
        public int HR { get { return Int("nibphr"); } }
    }
    public class IHeightData : WAData { public IHeightData() : base("height") { } public int HEIGHT { get { return Int("height"); } } }
    public class IWeightData : WAData { public IWeightData() : base("weight") { } public int WEIGHT { get { return Int("weight"); } } }

    public class WADatum
    {
        readonly string file;
        internal WADatum(string file) { this.file = file; }

        public object Item(WASDKObjectID id)
        {
            WAData data;
            switch (id)
            {
                case WASDKObjectID.ITemp: data = new ITempData(); break;
                case WASDKObjectID.IResp: data = new IRespData(); break;
                case WASDKObjectID.ISpO2: data = new ISpO2Data(); break;
                case WASDKObjectID.INIBP: data = new INIBPData(); break;
                case WASDKObjectID.IHeight: data = new IHeightData(); break;
                default: data = new IWeightData(); break;
            }
            data.File = file;
            return data;
        }
    }

    public class WADeviceData
    {
        readonly string file;
        internal WADeviceData(string file) { this.file = file; }
        public WADatum GetDatum() { return new WADatum(file); }
    }

    public class WADevices
    {
        public event _IDevicesEvents_DeviceArrivalEventHandler DeviceArrival;
        public event _IDevicesEvents_DeviceRemovalEventHandler DeviceRemoval;
        internal void Arrive(string id, WADeviceData device) { var h = DeviceArrival; if (h != null) h(id, device); }
        internal void Remove(string id) { var h = DeviceRemoval; if (h != null) h(id); }
    }

    public class WAConnectivityATL
    {
        const string DeviceId = "SpotVitalSigns";
        readonly WADevices devices = new WADevices();
        bool connected, present;

        public WADevices Devices { get { return devices; } }

        // Starts listening for monitors; a connected monitor arrives from the SDK's own thread.
        public void Connect()
        {
            connected = true;
            string file = Environment.GetEnvironmentVariable("WA_SPOT_VITALS_FILE");
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) return;
            present = true;
            ThreadPool.QueueUserWorkItem(_ => devices.Arrive(DeviceId, new WADeviceData(file)));
        }

        public bool IsConnected() { return connected; }

        public void Disconnect()
        {
            connected = false;
            if (present) { present = false; devices.Remove(DeviceId); }
        }
    }
}
