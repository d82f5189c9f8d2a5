// Stand-in for the CardioPerfect recorded-test COM classes: ABPM (CcAbp), resting ECG (CcEcg) and spirometry
// (SpiroRevisited). Each reads its measurements from the test file named by WA_TEST_FILE (see CcBase.TestFile):
//   header:  id= date= recordedby= location= comment= interpretation= (repeatable) confirmed=true|false
//   ABPM:    device= protocol= day=07:00-22:00 (awake period)
//            measurement=<time>,<systolic>,<diastolic>,<heart rate>[,manual][,<comment>]   (repeatable, mmHg, bpm)
//            event=<time>,<AbpEventType>,<AbpMeasurementCode>,<comment>                   (repeatable)
//   ECG:     hr= p= pq= qrs= qt= (ms)  axis=<P>,<QRS>,<T> (degrees)  leadqt=<ms per lead, T end>  leadqtpeak=<ms per lead, T peak>
//   Spiro:   prediction=<name>  predicted=<Parameter>:<value>,...
//            effort=<EffortType>,<StageType>,<Parameter>:<value>,...                        (repeatable, in recording order)
// A value that was not measured is reported as the SDK's "no value" marker.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CcBase;

namespace CcAbp
{
    public interface IABPDevice { string DeviceName { get; } }
    public enum AbpMeasurementCode { Ok, Retry, Artifact, Error }
    public enum AbpEventType { Note, Activity, Medication, Sleep, Wake }

    public class ABPMeasurementClass
    {
        public DateTime DateTime { get; set; }
        public int Systolic { get; set; }
        public int Diastolic { get; set; }
        public int HeartRate { get; set; }
        public int MAP { get { return (int)Math.Round(Diastolic + (Systolic - Diastolic) / 3.0); } }
        public int PulsePressure { get { return Systolic - Diastolic; } }
        public int RPP { get { return Systolic * HeartRate; } }
        public string Comment { get; set; }
        public bool Awake { get; set; }
        public bool IsManual { get; set; }
    }

    public class ABPEventClass
    {
        public DateTime DateTime { get; set; }
        public AbpMeasurementCode Code { get; set; }
        public AbpEventType EventType { get; set; }
        public string Comment { get; set; }
    }

    class Device : IABPDevice { public string DeviceName { get; set; } }

    public class ABPClass : TestClass
    {
        public override TestType TestType { get { return TestType.ABPM; } }
        public object Device { get { string d = Data.Get("device"); return d == null ? null : new Device { DeviceName = d }; } }
        public string ProtocolName { get { return Data.Get("protocol", ""); } }

        public List<ABPMeasurementClass> Measurements
        {
            get
            {
                string[] day = Data.Get("day", "07:00-22:00").Split('-');
                TimeSpan wake = TimeSpan.Parse(day[0]), sleep = TimeSpan.Parse(day[1]);
                var list = new List<ABPMeasurementClass>();
                foreach (string line in Data.All("measurement"))
                {
                    string[] f = line.Split(new[] { ',' }, 6);
                    var m = new ABPMeasurementClass { DateTime = TestFile.Time(f[0]), Systolic = int.Parse(f[1]), Diastolic = int.Parse(f[2]), HeartRate = int.Parse(f[3]) };
                    m.IsManual = f.Length > 4 && f[4].Trim() == "manual";
                    m.Comment = f.Length > (m.IsManual ? 5 : 4) ? string.Join(",", f, m.IsManual ? 5 : 4, f.Length - (m.IsManual ? 5 : 4)) : "";
                    m.Awake = m.DateTime.TimeOfDay >= wake && m.DateTime.TimeOfDay < sleep;
                    list.Add(m);
                }
                return list;
            }
        }

        public List<ABPEventClass> Events
        {
            get
            {
                return Data.All("event").Select(line => line.Split(new[] { ',' }, 4)).Select(f => new ABPEventClass
                {
                    DateTime = TestFile.Time(f[0]),
                    EventType = (AbpEventType)Enum.Parse(typeof(AbpEventType), f[1], true),
                    Code = (AbpMeasurementCode)Enum.Parse(typeof(AbpMeasurementCode), f[2], true),
                    Comment = f.Length > 3 ? f[3] : ""
                }).ToList();
            }
        }
    }
}

namespace CcEcg
{
    public enum QTcMethod { Bazett, Fridericia, Framingham, Hodges }
    public enum QTdReferencePoint { TEnd, TPeak }

    public class Wave { public int Axis { get; set; } }

    // Durations in microseconds, NoValue when not measured.
    public class ECGClass : TestClass
    {
        const int NoValue = -999;
        public override TestType TestType { get { return TestType.ECG; } }
        public int HeartRate { get { return (int)Ms("hr", 1); } }

        double Ms(string key, int factor) { string v = Data.Get(key); return v == null ? NoValue : TestFile.Number(v) * factor; }
        public int PDuration() { return (int)Ms("p", 1000); }
        public int PQDuration() { return (int)Ms("pq", 1000); }
        public int QRSDuration() { return (int)Ms("qrs", 1000); }
        public int QTDuration() { return (int)Ms("qt", 1000); }

        public int QTcDuration(QTcMethod method)
        {
            double qt = Ms("qt", 1), hr = Ms("hr", 1);
            if (qt == NoValue || hr == NoValue || hr <= 0) return NoValue;
            double rr = 60.0 / hr; // seconds
            switch (method)
            {
                case QTcMethod.Fridericia: qt /= Math.Pow(rr, 1.0 / 3); break;
                case QTcMethod.Framingham: qt += 154 * (1 - rr); break;
                case QTcMethod.Hodges: qt += 1.75 * (hr - 60); break;
                default: qt /= Math.Sqrt(rr); break;
            }
            return (int)Math.Round(qt * 1000);
        }

        // QT dispersion: longest less shortest QT over the first leads.
        public int QTdDuration(int leads, QTdReferencePoint point)
        {
            string list = Data.Get(point == QTdReferencePoint.TPeak ? "leadqtpeak" : "leadqt");
            if (list == null) return NoValue;
            double[] qt = list.Split(',').Select(TestFile.Number).Take(leads).ToArray();
            return qt.Length < 2 ? NoValue : (int)Math.Round((qt.Max() - qt.Min()) * 1000);
        }

        int Axis(int i) { string a = Data.Get("axis"); return a == null || a.Split(',').Length <= i ? NoValue : int.Parse(a.Split(',')[i].Trim()); }
        public Wave P { get { return new Wave { Axis = Axis(0) }; } }
        public Wave QRS { get { return new Wave { Axis = Axis(1) }; } }
        public Wave T { get { return new Wave { Axis = Axis(2) }; } }
    }
}

namespace SpiroRevisited
{
    public enum ParameterType
    {
        FVC, FEV1, FEV1p, FEV_05, FEV_05p, FEV_075, FEV_075p, FEV2, FEV3, FEV6, FEV_1075, FEV_1075p, FEVa, FEVap,
        PEF, FEF_25, FEF_25p, FEF_50, FEF_50p, FEF_75, FEF_75p, FEF_2575, FEF_2575p, FEF_1575, FEF_0212, MEF25, MEF50, MEF75,
        FET, EOT, VPEF, FIVC, FIV1, FIV1p, FIV05, FIV_05, FIV_05p, PIF, FIF_25, FIF_50, FIF_75, MVV, MINV, MAXV, RR, VT, TV
    }
    public enum EffortType { FVC, SVC, MVV }
    public enum StageType { Pre, Post }

    public interface Effort
    {
        int EffIndex { get; }
        StageType Stage { get; }
        EffortType EffortType { get; }
        double GetParameter(ParameterType parameter);
    }

    static class Values
    {
        public const double NoValue = -999999;

        public static Dictionary<ParameterType, double> Parse(IEnumerable<string> pairs)
        {
            var values = new Dictionary<ParameterType, double>();
            foreach (string pair in pairs)
            {
                string[] kv = pair.Split(':');
                values[(ParameterType)Enum.Parse(typeof(ParameterType), kv[0].Trim(), true)] = TestFile.Number(kv[1].Trim());
            }
            return values;
        }

        public static double Get(Dictionary<ParameterType, double> values, ParameterType p) { double v; return values.TryGetValue(p, out v) ? v : NoValue; }
    }

    public class EffortClass : Effort
    {
        internal Dictionary<ParameterType, double> Values;
        public int EffIndex { get; internal set; }
        public StageType Stage { get; internal set; }
        public EffortType EffortType { get; internal set; }
        public double GetParameter(ParameterType parameter) { return SpiroRevisited.Values.Get(Values, parameter); }
    }

    public class PredictedValuesClass
    {
        internal Dictionary<ParameterType, double> Values;
        public string PredictionName { get; internal set; }
        public double GetParameter(ParameterType parameter) { return SpiroRevisited.Values.Get(Values, parameter); }
    }

    public class EffortList : IEnumerable<Effort>
    {
        readonly List<EffortClass> efforts;
        internal EffortList(List<EffortClass> efforts) { this.efforts = efforts; }

        public void ReversSort() { efforts.Reverse(); }

        // Best composite: each parameter's largest value over the FVC efforts; otherwise the values of the best
        // FVC effort, the one with the largest FVC + FEV1.
        public double GetFinalResult(ParameterType parameter, bool bestComposite)
        {
            var fvc = efforts.Where(e => e.EffortType == EffortType.FVC).ToList();
            var all = parameter >= ParameterType.MVV ? efforts.Where(e => e.EffortType == EffortType.MVV).ToList()
                : fvc.Any(e => e.GetParameter(parameter) != Values.NoValue) ? fvc : efforts.Where(e => e.EffortType == EffortType.SVC).ToList();
            if (all.Count == 0) return Values.NoValue;
            if (bestComposite) return all.Max(e => e.GetParameter(parameter));
            EffortClass best = all.OrderByDescending(e => Math.Max(e.GetParameter(ParameterType.FVC), 0) + Math.Max(e.GetParameter(ParameterType.FEV1), 0)).First();
            return best.GetParameter(parameter);
        }

        public IEnumerator<Effort> GetEnumerator() { return efforts.Cast<Effort>().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class SpiroClass : TestClass
    {
        public override TestType TestType { get { return TestType.Aspirometry; } }

        public PredictedValuesClass PredictedValues
        {
            get { return new PredictedValuesClass { PredictionName = Data.Get("prediction", ""), Values = Values.Parse(Data.All("predicted").SelectMany(l => l.Split(','))) }; }
        }

        List<EffortClass> efforts;
        public EffortList Efforts
        {
            get
            {
                if (efforts == null)
                {
                    efforts = new List<EffortClass>();
                    foreach (string line in Data.All("effort"))
                    {
                        string[] f = line.Split(',');
                        efforts.Add(new EffortClass
                        {
                            EffIndex = efforts.Count + 1,
                            EffortType = (EffortType)Enum.Parse(typeof(EffortType), f[0].Trim(), true),
                            Stage = (StageType)Enum.Parse(typeof(StageType), f[1].Trim(), true),
                            Values = Values.Parse(f.Skip(2))
                        });
                    }
                }
                return new EffortList(efforts);
            }
        }
    }
}
