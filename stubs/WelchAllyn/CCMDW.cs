// Stand-in for the Welch Allyn CardioPerfect workstation COM server (CCMDW.MDW). The workstation is not rebuilt:
// it keeps its patients in memory, and RecordTest "records" the test the code asks for from the recording named by
// WA_CARDIOPERFECT_FILE (unset or missing = no device connected), exporting it the way FileLink would, as
// "<ABPM|ECG|SPIRO>_<patient number>_<yyyyMMddHHmmss>.<extension of the recording>" into the folder WA_EXPORT_DIR.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using CcBase;

namespace CCMDW
{
    public interface MDW
    {
        void Login(string user, string password);
        bool PatientExists(string number);
        void SelectPatient(string number);
        void AddPatient(CcBase.Patient p);
        void RecordTest(TestType type);
        ITest CurrentTest();
        void BringToFront();
        CcBase.Patient Patient { get; }
    }

    public class MDWClass : MDW
    {
        static readonly Dictionary<string, CcBase.Patient> patients = new Dictionary<string, CcBase.Patient>();
        string user;
        CcBase.Patient selected;
        Recorded current;

        class Recorded : ITest
        {
            public DateTime DateTime { get; set; }
            public TestType TestType { get; set; }
        }

        public void Login(string user, string password) { this.user = user; }

        void CheckLogin() { if (user == null) throw new COMException("Not logged in to CardioPerfect"); }

        public bool PatientExists(string number) { CheckLogin(); lock (patients) return patients.ContainsKey(number); }

        public void SelectPatient(string number)
        {
            CheckLogin();
            lock (patients)
                if (!patients.TryGetValue(number, out selected)) throw new COMException("No patient " + number);
        }

        public void AddPatient(CcBase.Patient p)
        {
            CheckLogin();
            if (string.IsNullOrEmpty(p.Number)) throw new COMException("The patient has no number");
            lock (patients) patients[p.Number] = p;
        }

        public CcBase.Patient Patient { get { return selected; } }
        public ITest CurrentTest() { return current; }
        public void BringToFront() { }

        public void RecordTest(TestType type)
        {
            CheckLogin();
            if (selected == null) throw new COMException("No patient selected");
            string input = Environment.GetEnvironmentVariable("WA_CARDIOPERFECT_FILE");
            if (string.IsNullOrEmpty(input) || !File.Exists(input)) throw new COMException("No " + type + " device connected");
            string dir = Environment.GetEnvironmentVariable("WA_EXPORT_DIR");
            if (string.IsNullOrEmpty(dir)) throw new COMException("FileLink has no export folder (WA_EXPORT_DIR)");
            DateTime now = DateTime.Now;
            current = new Recorded { DateTime = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond)), TestType = type };
            string prefix = type == TestType.ABPM ? "ABPM" : type == TestType.ECG ? "ECG" : "SPIRO";
            string export = Path.Combine(dir, string.Format("{0}_{1}_{2:yyyyMMddHHmmss}{3}", prefix, selected.Number, current.DateTime, Path.GetExtension(input)));
            Directory.CreateDirectory(dir);
            File.Copy(input, export, true);
            CcBase.Patient p = selected;
            Console.Error.WriteLine("[CardioPerfect] {0} recorded for {1} {2}, {3} {4} born {5:yyyy-MM-dd} {6} {7}{8}{9} -> {10}", type, p.Number,
                p.Name.Last, p.Name.First, p.Name.Middle, p.Birthdate, p.Gender, p.Race,
                p.Height != null ? ", " + p.Height.Centimeter + " cm" : "", p.Weight != null ? ", " + p.Weight.Kilogram + " kg" : "", export);
        }
    }
}
