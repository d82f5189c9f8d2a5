// Stand-in for the QRS Diagnostic card COM component (QRSCOM2: SpiroCard / OxiCard / SpirOxCard). The card is not
// rebuilt: it is "inserted" when QRS_CARD_FILE names a data file (unset or missing = no card), with lines
//   card=0|1|2                (0 SpiroCard, 1 OxiCard, 2 SpirOxCard)
//   reading=<SpO2>,<pulse>,<status>   (one line per oximeter reading, taken in order)
//   zero=100|103              (zeroing result: 100 done, 103 timeout; default 100)
//   volume=<v1>,<v2>,...      (maneuver volume samples)
//   results=<r1>,...,<r12>    (the maneuver's twelve results: FVC, PEF, FEV0.5, FEV1, FEV3, FEF25, FEF50, FEF75,
//                              FEF25-75, FIVC, PIF, extrapolated volume; default: FVC the largest volume, the rest 0)
using System;
using System.Collections.Generic;
using System.IO;

namespace QRSCOM2
{
    public class CQRSComponent
    {
        readonly Dictionary<string, string> card = new Dictionary<string, string>();
        readonly List<short[]> readings = new List<short[]>();
        readonly List<short> volumes = new List<short>();
        int reading, sample;
        bool oximeterOpen, spirometerOpen;

        public CQRSComponent()
        {
            string path = Environment.GetEnvironmentVariable("QRS_CARD_FILE");
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq < 0) continue;
                string key = line.Substring(0, eq).Trim().ToLowerInvariant(), value = line.Substring(eq + 1).Trim();
                if (key == "reading") readings.Add(Array.ConvertAll(value.Split(','), s => short.Parse(s.Trim())));
                else if (key == "volume") foreach (string v in value.Split(',')) volumes.Add(short.Parse(v.Trim()));
                else card[key] = value;
            }
            card["inserted"] = "1";
        }

        bool Inserted { get { return card.ContainsKey("inserted"); } }
        int Setting(string key, int def) { string v; return card.TryGetValue(key, out v) ? int.Parse(v) : def; }

        public int GetCardType() { return Inserted ? Setting("card", 2) : -1; }

        #region oximeter
        public bool OpenOximeter() { return oximeterOpen = Inserted && GetCardType() != 0; }
        public void CloseOximeter() { oximeterOpen = false; }

        public bool GetPlethBuffer(ref short firstSample, ref uint sampleCount)
        {
            if (!oximeterOpen || readings.Count == 0) return false;
            firstSample = readings[0][0];
            sampleCount = (uint)readings.Count;
            return true;
        }

        short Reading(int column) { return oximeterOpen && reading < readings.Count ? readings[reading][column] : (short)-1; }
        public short GetSPO2() { return Reading(0); }
        public short GetPulse() { return Reading(1); }
        // The status is read last for a reading: the next call reads the next one.
        public short GetStatus() { short s = Reading(2); if (reading < readings.Count - 1) reading++; return s; }
        #endregion

        #region spirometer
        public int Open_Spirometer() { spirometerOpen = Inserted && GetCardType() != 1; return spirometerOpen ? 0 : 1; }
        public void Close_Spirometer() { spirometerOpen = false; }
        public void ApplyBTPSCorrection(short temperatureF) { }
        public bool set_mpce_number(uint mouthpiece) { return spirometerOpen; }
        public bool startZero() { return spirometerOpen; }
        public void zeroDone(ref short status) { status = (short)Setting("zero", 100); }
        public bool startManeuver(short maneuver) { sample = 0; return spirometerOpen && volumes.Count > 0; }

        public void maneuverVolume(ref short volume, ref uint index)
        {
            if (sample < volumes.Count) { volume = volumes[sample]; index = (uint)sample++; }
        }

        // 0 while the maneuver runs.
        public int maneuverOn() { return sample < volumes.Count ? 0 : 1; }
        public void GetFlowBuffer(ref short index, ref uint count) { index = 0; count = (uint)Math.Max(volumes.Count - 1, 0); }
        public void GetVolumeBuffer(ref short index, ref uint count) { index = 0; count = (uint)volumes.Count; }

        // Writes the twelve results into the caller's buffer of twelve values, which starts at first, as the card does.
        public unsafe void get_results(short maneuver, out short first)
        {
            short[] results = new short[12];
            foreach (short v in volumes) results[0] = Math.Max(results[0], v);
            string given;
            if (card.TryGetValue("results", out given)) results = Array.ConvertAll(given.Split(','), s => short.Parse(s.Trim()));
            first = 0;
            fixed (short* buffer = &first)
                for (int i = 0; i < 12; i++) buffer[i] = results[i];
        }
        #endregion
    }

    public class CQRSComponentClass : CQRSComponent
    {
    }
}
