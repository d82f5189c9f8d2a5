// Stand-in for the QRS Diagnostic PC-ECG SDK (namespace ECG, class CMECGInterface). The ECG device is not rebuilt:
// Test() takes the recording from the file named by QRS_ECG_FILE (unset or missing = no device connected, nothing is
// recorded) and stores it as the SCP file; PrintToFile() prints the added recordings with the patient data to a PDF.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ECG
{
    public class CMECGInterface
    {
        static bool initialized;
        readonly List<string> reports = new List<string>();

        public string m_patientId, m_lastName, m_firstName;
        public int m_gender, m_dob, m_mob, m_yob;
        public double m_height, m_weight;

        public static void Initialize() { initialized = true; }
        public static void Release() { initialized = false; }

        public int ReadOptions(string path) { return File.Exists(path) ? 0 : 1; }
        public int ReadPrintOptions(string path) { return File.Exists(path) ? 0 : 1; }

        // Acquires an ECG into the SCP file; returns 0 on success.
        public int Test(string scpFileName)
        {
            string input = Environment.GetEnvironmentVariable("QRS_ECG_FILE");
            if (!initialized || string.IsNullOrEmpty(input) || !File.Exists(input)) return 1;
            var scp = new StringBuilder();
            scp.AppendLine("Patient: " + m_patientId + " " + m_lastName + ", " + m_firstName);
            scp.AppendLine("Sex: " + (m_gender == 1 ? "M" : m_gender == 2 ? "F" : "-") + "  Born: " + m_yob.ToString("0000") + "-" + m_mob.ToString("00") + "-" + m_dob.ToString("00"));
            scp.AppendLine("Height: " + m_height + " cm  Weight: " + m_weight + " kg");
            scp.AppendLine("Recorded: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            scp.Append(File.ReadAllText(input));
            File.WriteAllText(scpFileName, scp.ToString());
            return 0;
        }

        public void ClearReports() { reports.Clear(); }
        public void AddReport(string scpFileName) { if (File.Exists(scpFileName)) reports.Add(scpFileName); }

        // Writes the added recordings as a one-page-per-recording PDF; returns 0 on success.
        public int PrintToFile(string pdfFileName)
        {
            if (reports.Count == 0) return 1;
            var pages = new List<string[]>();
            foreach (string r in reports) pages.Add(File.ReadAllLines(r));
            File.WriteAllBytes(pdfFileName, Pdf(pages));
            return 0;
        }

        // A minimal PDF: one Helvetica text page per list of lines.
        static byte[] Pdf(List<string[]> pages)
        {
            var objs = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>" };
            var kids = new StringBuilder();
            foreach (string[] lines in pages)
            {
                var text = new StringBuilder("BT /F1 11 Tf 50 780 Td 14 TL");
                foreach (string l in lines) text.Append(" (" + l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") '");
                text.Append(" ET");
                objs.Add("<< /Length " + text.Length + " >>\nstream\n" + text + "\nendstream");
                objs.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (objs.Count) + " 0 R >>");
                kids.Append(objs.Count + " 0 R ");
            }
            objs[1] = "<< /Type /Pages /Kids [" + kids + "] /Count " + pages.Count + " >>";
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objs.Count; i++)
            {
                offsets.Add(Encoding.ASCII.GetByteCount(pdf.ToString()));
                pdf.Append((i + 1) + " 0 obj\n" + objs[i] + "\nendobj\n");
            }
            int xref = Encoding.ASCII.GetByteCount(pdf.ToString());
            pdf.Append("xref\n0 " + (objs.Count + 1) + "\n0000000000 65535 f \n");
            foreach (int o in offsets) pdf.Append(o.ToString("0000000000") + " 00000 n \n");
            pdf.Append("trailer\n<< /Size " + (objs.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }
    }
}
