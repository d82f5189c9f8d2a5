// Stand-in for the Welch Allyn CardioPerfect workstation's base COM types (namespaces CcBase, CcTFL, CcProtocol):
// patient record, enums and the header common to recorded tests. A recorded test's data come from the test file
// named by WA_TEST_FILE (key=value lines, see TestFile); the workstation itself is not rebuilt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace CcBase
{
    public enum Gender { Male, Female, Unknown, Undefined }
    public enum EthnicCode { AmericanIndian, NatAmIndian, Asian, AsianPacificIslander, Black, White, Hispanic, Unknown, Other }
    public enum TestType { ABPM, ECG, Aspirometry }
    public enum NameOrder { FirstLast, LastFirst }
    public enum TitlePlacement { BeforeName, AfterName }
    public enum LeadID { I, II, III, aVR, aVL, aVF, V1, V2, V3, V4, V5, V6 }
    public enum STPoint { J, J20, J40, J60, J80 }

    public interface IPersistent2 { string GetIdAsString(); }
    public interface IUser { string UserName { get; } }
    public interface ILocation { string Name { get; } }
    public interface IInterpretation { string Text { get; } }
    public interface ITest { DateTime DateTime { get; } TestType TestType { get; } }

    public class PersonName { public string Last { get; set; } public string First { get; set; } public string Middle { get; set; } }
    public class AddressInfo { public string Street { get; set; } public string City { get; set; } public string State { get; set; } public string ZipCode { get; set; } public string Country { get; set; } }
    public class ContactInfoClass { public string Phone1 { get; set; } public string Email { get; set; } }
    public class WeightClass { public double Kilogram { get; set; } }
    public class HeightClass { public int Centimeter { get; set; } }

    public interface Patient
    {
        string Number { get; set; }
        PersonName Name { get; }
        DateTime Birthdate { get; set; }
        Gender Gender { get; set; }
        AddressInfo Address { get; }
        ContactInfoClass ContactInfo { get; }
        EthnicCode Race { get; set; }
        WeightClass Weight { get; set; }
        HeightClass Height { get; set; }
    }

    public class PatientClass : Patient
    {
        public PatientClass() { Name = new PersonName(); Address = new AddressInfo(); ContactInfo = new ContactInfoClass(); }
        public string Number { get; set; }
        public PersonName Name { get; private set; }
        public DateTime Birthdate { get; set; }
        public Gender Gender { get; set; }
        public AddressInfo Address { get; private set; }
        public ContactInfoClass ContactInfo { get; private set; }
        public EthnicCode Race { get; set; }
        public WeightClass Weight { get; set; }
        public HeightClass Height { get; set; }
    }

    class Named : IUser, ILocation, IInterpretation
    {
        readonly string value;
        public Named(string value) { this.value = value; }
        public string UserName { get { return value; } }
        public string Name { get { return value; } }
        public string Text { get { return value; } }
    }

    // key=value lines; a key may repeat (one measurement, event, effort... per line). Values with ',' are lists.
    public class TestFile
    {
        readonly Dictionary<string, List<string>> values = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        public static TestFile FromEnvironment()
        {
            var file = new TestFile();
            string path = Environment.GetEnvironmentVariable("WA_TEST_FILE");
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return file;
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq <= 0 || line.TrimStart().StartsWith("#")) continue;
                string key = line.Substring(0, eq).Trim();
                if (!file.values.ContainsKey(key)) file.values[key] = new List<string>();
                file.values[key].Add(line.Substring(eq + 1).Trim());
            }
            return file;
        }

        public string Get(string key, string def = null) { List<string> v; return values.TryGetValue(key, out v) ? v[0] : def; }
        public List<string> All(string key) { List<string> v; return values.TryGetValue(key, out v) ? v : new List<string>(); }
        public static double Number(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }
        public static DateTime Time(string s) { return DateTime.Parse(s, CultureInfo.InvariantCulture); }
    }

    // The header every recorded test has: id, time, who recorded it where, comment, interpretations, confirmation.
    public abstract class TestClass : IPersistent2, ITest
    {
        protected readonly TestFile Data = TestFile.FromEnvironment();
        readonly List<IInterpretation> interpretations = new List<IInterpretation>();

        protected TestClass()
        {
            foreach (string text in Data.All("interpretation")) interpretations.Add(new Named(text));
        }

        public string GetIdAsString() { return Data.Get("id", ""); }
        public DateTime DateTime { get { string t = Data.Get("date"); return t == null ? DateTime.MinValue : TestFile.Time(t); } }
        public IUser RecordedBy { get { string u = Data.Get("recordedby"); return u == null ? null : new Named(u); } }
        public ILocation Location { get { string l = Data.Get("location"); return l == null ? null : new Named(l); } }
        public string Comment { get { return Data.Get("comment", ""); } }
        public List<IInterpretation> Interpretations { get { return interpretations; } }
        public bool Confirmed() { return string.Equals(Data.Get("confirmed"), "true", StringComparison.OrdinalIgnoreCase); }
        public abstract TestType TestType { get; }
    }
}

namespace CcTFL
{
    public interface TFLFileFormat { }
    public class TFLFileFormatClass : TFLFileFormat { }
}

namespace CcProtocol
{
    public enum PhaseType { Pretest, Exercise, Recovery }
}
