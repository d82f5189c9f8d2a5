/*
 * Runs a spirometry test through a COM component when the host asks for an import, and returns a
 * plain-text report as one attachment. The host sets Patient, Visit or Appointment before calling
 * Import, and each of these setters can store the patient. Import reads patient fields to fill the
 * report header, so a patient must be set before the call. Import takes the device through
 * opening, zeroing, a maneuver and result retrieval, showing a message box at each stage, then
 * writes a temporary text file, reads it back into a byte buffer and deletes it. The date helpers
 * at the end build a yyyyMMdd string after shifting a parsed date by the local UTC offset and a
 * fixed one-hour daylight rule.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using cyviRix.Prm.Shared;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.Data;

namespace cyviRix.Prm.AddIns {
	/// <summary>
	/// Implements four host add-in interfaces; only Import does real work, and Display throws
	/// NotSupportedException.
	/// </summary>
	public class QRSSpiro : IAddInAttachment, IAddInVisit, IAddInAppointment, IAddInPatient {
		private System.Windows.Forms.Control parent;

        /// <summary>
        /// Created anew on every Import call; Dispose only acts once one has been created.
        /// </summary>
        private QRSCOM2.CQRSComponentClass spiroCom;

        /// <summary>
        /// Rebuilt as an empty list at the start of each Import and holds at most one attachment.
        /// </summary>
        private ArrayList attachmentList;

		public QRSSpiro() {
		}

        /// <summary>
        /// GC.SuppressFinalize runs only when a component exists; otherwise Dispose does nothing.
        /// </summary>
        public void Dispose() {
            if (spiroCom != null)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
		}

        public void Dispose(bool disposing)
        {
            // Only drops the reference; Import itself calls Close_Spirometer on its open path.
            spiroCom = null;
        }

		public void Init(cyviRix.Prm.BusinessObject.ListAddIn addIn, System.Windows.Forms.IWin32Window parent) {
            // Casts the window handle to a Control; an IWin32Window that is not a Control makes
            // this throw InvalidCastException.
            this.parent = (System.Windows.Forms.Control)parent;
		}

        #region Handle Visit and Patient events from the client and update internal Visit/Patient objects.
        Patient patient;
        public Patient Patient {
            get { return patient; }
            set { patient = value; }
        }

        /// <summary>
        /// Always reads back null; setting it only copies the appointment's patient into the
        /// patient field and keeps no appointment.
        /// </summary>
        public Appointment Appointment {
            get { return null; }
            set { if (value != null) patient = value.Patient; }
        }

        Visit visit;
        public Visit Visit {
            get { return visit; }
            // A null visit clears the visit but leaves the previous patient in place.
            set { visit = value; if (value != null) patient = value.Patient; }
        }
		#endregion


		/// <summary>
        /// This is an AddIn Method
		/// </summary>
		public bool Import(out IAddIn_AttachmentInfo[] attachmentInfos, ref Guid attachmentTypeUid, out bool includeInSummary, out Dictionary<string,object> structuredData) {
			// All out parameters are assigned first so every exit path returns defined values;
			// attachmentInfos stays null unless a report is produced, and the final return tests
			// exactly that.
			attachmentInfos = null;
			attachmentTypeUid = Guid.Empty; 
            includeInSummary = false;
            structuredData = null;
            attachmentList = new ArrayList();
			IAddIn_AttachmentInfo AttachmentInfo = new IAddIn_AttachmentInfo();
			short btpsTemperature;
			UInt32 mouthpieceNumber;
			UInt32 sampleCount;
            string patname;
            string patnumber;
            string patgender;
            string patrace;
            string patage;
            // A null middle name still yields two spaces, for example "Ann  Lee", because string
            // concatenation treats null as empty.
            patname = patient.Person.FirstName + " " + patient.Person.MiddleName + " " + patient.Person.LastName;
            patnumber = patient.ExternalID.ToString();
            patage = patient.Age.ToString();
            // Gender and race may be null; the report then shows an empty value after the label.
            if (patient.Person.Gender != null)
            {
                patgender = patient.Person.Gender.Name;
            }
            else
            {
                patgender = "";
            }
            if (patient.Person.PrimaryRace != null)
            {
                patrace = patient.Person.PrimaryRace.Name;
            }
            else
            {
                patrace = "";
            }
            int fvc;
            int pef;
            int fev05;
            int fev1;
            int fev3;
            int fef25;
            int fef50;
            // Index order matters: slots 0 to 11 are copied in order into the twelve named values
            // below.
            short[] results = new short[12];
            int fef75;
            int fef25_75;
            int fivc;
            int pif;
            int extrapolatedVolume;
            short volume = 0;
            short flowIndex = 0;
            short volumeIndex = 0;
            short zeroStatus = 0;
            string answer;
            // Replaces any instance left in the field by an earlier Import call.
            spiroCom = new QRSCOM2.CQRSComponentClass();
            // Fixed values passed to ApplyBTPSCorrection and set_mpce_number below; sampleCount is
            // shared by reference with the maneuver and buffer calls.
            btpsTemperature = 72;
            mouthpieceNumber = 86262291;
            sampleCount = 0;
            MessageBox.Show("Starting application", "Status", MessageBoxButtons.OK);


            // GetCardType is called up to twice; any result other than 0 or 1 falls to the last
            // message.
            if (spiroCom.GetCardType()==0)
            {
                MessageBox.Show("Its a SpiroCard","Status", MessageBoxButtons.OK);
            }
            else if (spiroCom.GetCardType()==1)
            {
                MessageBox.Show("Its a OxiCard","Status", MessageBoxButtons.OK);
            }
            else
            {
                MessageBox.Show("Its a SpirOXCard","Status", MessageBoxButtons.OK);
            }
            // The DialogResult is compared by its enum name; any answer but Yes skips the test and
            // goes straight to the closing message, so Import returns false.
            answer = MessageBox.Show("Start Spiro Test","Status",MessageBoxButtons.YesNo).ToString();
            if (answer == "Yes")
            {
                // Open_Spirometer returning 0 is the success case; a nonzero result shows the
                // not-inserted message and Close_Spirometer is not called.
                if (spiroCom.Open_Spirometer() == 0)
                {
                    spiroCom.ApplyBTPSCorrection(btpsTemperature);
                    // If setting the mouthpiece number or starting zeroing fails, control falls
                    // through to the closing message and Close_Spirometer with no report.
                    if (spiroCom.set_mpce_number(mouthpieceNumber))
                    {
                        MessageBox.Show("About to Start zeoring", "Status", MessageBoxButtons.OK);
                        if (spiroCom.startZero())
                        {
                            MessageBox.Show("Checking whether zeoring is done or not", "Status", MessageBoxButtons.OK);
                            // Polls with no delay or limit until zeroStatus becomes 100 or 103;
                            // only 100 continues to the maneuver, and ending on 103 shows the
                            // timeout message.
                            do
                            {
                                spiroCom.zeroDone(ref zeroStatus);
                            }
                            while (zeroStatus != 100 && zeroStatus != 103);
                            if (zeroStatus == 100)
                            {
                                MessageBox.Show("Press OK and Complete the test using Mouthpiece.Waiting for result", "Status", MessageBoxButtons.OK);
                                // The same argument 3 is passed to startManeuver and get_results;
                                // if startManeuver returns false no report is made.
                                if (spiroCom.startManeuver(3))
                                {
                                    // Reads the live volume repeatedly while maneuverOn returns 0,
                                    // and the first nonzero return ends the loop; volume and
                                    // sampleCount are overwritten on each pass.
                                    do
                                    {
                                        spiroCom.maneuverVolume(ref volume, ref sampleCount);
                                    }
                                    while (spiroCom.maneuverOn() == 0);
                                    spiroCom.GetFlowBuffer(ref flowIndex, ref sampleCount);
                                    spiroCom.GetVolumeBuffer(ref volumeIndex, ref sampleCount);
                                    // Passes results[0] as the out argument; the twelve values
                                    // read below come from the array as it stands after this call,
                                    // and any slot not written keeps the 0 it got when the array
                                    // was created.
                                    spiroCom.get_results(3, out results[0]);
				                    fvc=results[0];
				                    pef=results[1];
				                    fev05=results[2];
				                    fev1=results[3];
				                    fev3=results[4];
				                    fef25=results[5];
				                    fef50=results[6];
				                    fef75=results[7];
				                    fef25_75=results[8];
				                    fivc=results[9];
				                    pif=results[10];
				                    extrapolatedVolume=results[11];
                                    //file creation

                                    FileStream fs = new FileStream(Path.Combine(Path.GetTempPath(), "Spirometer.txt"),FileMode.Create, FileAccess.Write);
                                    // The report goes to a fixed name in the temp folder, so
                                    // FileMode.Create overwrites any earlier file there; each line
                                    // is written as a Write of the label followed by a WriteLine
                                    // of the value.
                                    StreamWriter m_streamWriter = new StreamWriter(fs);
                                    m_streamWriter.Write("Pulmonary Function ");
                                    m_streamWriter.WriteLine("Report.");
                                   
                                    m_streamWriter.WriteLine("---------------------------");
                                    m_streamWriter.Write("Session date & Time : ");
                                    // DateTime.Now is written in the current culture's default
                                    // format.
                                    m_streamWriter.WriteLine(DateTime.Now);
                                    m_streamWriter.Write("Name         :");
                                    m_streamWriter.WriteLine(patname);
                                    m_streamWriter.Write("Number         :");
                                    m_streamWriter.WriteLine(patnumber);
                                    m_streamWriter.Write("Gender         :");
                                    m_streamWriter.WriteLine(patgender);
                                    m_streamWriter.Write("Race         :");
                                    m_streamWriter.WriteLine(patrace);
                                    m_streamWriter.Write("Age         :");
                                    m_streamWriter.WriteLine(patage);
                                    m_streamWriter.WriteLine("--------------------------");
                                    m_streamWriter.Write("FVC Pre test ");
                                    m_streamWriter.WriteLine("results");
                                    m_streamWriter.WriteLine("-------------------------");
                                    m_streamWriter.Write("FVC         :");
                                    m_streamWriter.WriteLine(fvc);
                                    m_streamWriter.Write("PEF         :");
                                    m_streamWriter.WriteLine(pef);
                                    m_streamWriter.Write("FEV05         :");
                                    m_streamWriter.WriteLine(fev05);
                                    m_streamWriter.Write("FEV1         :");
                                    m_streamWriter.WriteLine(fev1);
                                    m_streamWriter.Write("FEV3         :");
                                    m_streamWriter.WriteLine(fev3);
                                    m_streamWriter.Write("FEF25         :");
                                    m_streamWriter.WriteLine(fef25);
                                    m_streamWriter.Write("FEF50         :");
                                    m_streamWriter.WriteLine(fef50);
                                    m_streamWriter.Write("FEF75         :");
                                    m_streamWriter.WriteLine(fef75);
                                    m_streamWriter.Write("FEF25_75         :");
                                    m_streamWriter.WriteLine(fef25_75);
                                    m_streamWriter.Write("FIVC         :");
                                    m_streamWriter.WriteLine(fivc);
                                    m_streamWriter.Write("PIF         :");
                                    m_streamWriter.WriteLine(pif);
                                    m_streamWriter.Write("Extrapolatedvol         :");
                                    m_streamWriter.WriteLine(extrapolatedVolume);
                                    // Closing the writer flushes the text before the file is
                                    // reopened for reading below; it also closes fs, so fs.Close
                                    // is a second close of the same stream.
                                    m_streamWriter.Close();
                                    fs.Close();
                                    // filename and contentType are fixed labels and do not depend
                                    // on the temp file name.
                                    AttachmentInfo.filename = "Spiro_Report";
                                    AttachmentInfo.contentType = "QRS_Spiro";
                                    FileInfo reportFile = new FileInfo(Path.Combine(Path.GetTempPath(), "Spirometer.txt"));
                                    // The length is read once and cast to int for ReadBytes, which
                                    // returns fewer bytes only if the stream ends first.
                                    long newFileLength = reportFile.Length;
                                    FileStream m_fileStream = new FileStream(Path.Combine(Path.GetTempPath(), "Spirometer.txt"), FileMode.Open, FileAccess.Read);
                                    BinaryReader m_binaryReader = new BinaryReader(m_fileStream);
                                    byte[] theBytes = m_binaryReader.ReadBytes((int)newFileLength);
                                    AttachmentInfo.buffer = theBytes;
                                    attachmentList.Add(AttachmentInfo);
                                    // Converts the one-element list to the typed array the host
                                    // expects; a non-null array here is what makes Import return
                                    // true.
                                    attachmentInfos = (IAddIn_AttachmentInfo[])attachmentList.ToArray(typeof(IAddIn_AttachmentInfo));
                                    m_fileStream.Close();
                                    // The delete comes after the reader's stream is closed,
                                    // because an open handle without delete sharing would make the
                                    // delete fail on Windows.
                                    reportFile.Delete();
                                }
                            }
                            else
                            {
                                MessageBox.Show("Zeoring Timeout", "Status", MessageBoxButtons.OK);
                            }
                        }
                    }
                    MessageBox.Show("Closing Spiro Test","Status",MessageBoxButtons.OK);
                    // Reached on every non-throwing path after a successful open, whether or not a
                    // report was made.
                    spiroCom.Close_Spirometer();
                }
                else
                {
                    MessageBox.Show("Card not inserted","Status",MessageBoxButtons.OK);
                }
            }
            MessageBox.Show("Closing Application","Status",MessageBoxButtons.OK);
            // True only when the report branch ran to its end.
            return attachmentInfos != null;
        }

        /// <summary>
        /// Returns yyyyMMdd, or an empty string for null, empty, or any text containing 1/1/0001.
        /// For example, a parsed midnight in a zone five hours behind UTC with no daylight
        /// adjustment moves back to 19:00, so the day part drops by one.
        /// </summary>
        private string SplitJoinDateForm(string sDate)
        {
            // DateTime.Parse uses the current culture and throws FormatException on text it cannot
            // parse.
            if (sDate != "" && sDate != null && sDate.IndexOf("1/1/0001") == -1)
            {
                DateTime Temp = GetDayLightTime(DateTime.Parse(sDate));
                String d;
                string year = Temp.Year.ToString();
                string month = Temp.Month.ToString();
                // Single-digit months and days get a leading zero, so a four-digit year always
                // gives an eight-character result.
                if (month.Length == 1)
                {
                    month = "0" + month;
                }
                string day = Temp.Day.ToString();
                if (day.Length == 1)
                {
                    day = "0" + day;
                }
                d = year + month + day;

                return d;

            }

            return "";
        }
        /// <summary>
        /// Adds RawDate's local UTC offset, then adds one hour when today is inside the fixed
        /// daylight window and RawDate is not, or subtracts one hour in the reverse case; otherwise
        /// the offset alone is applied.
        /// </summary>
        private DateTime GetDayLightTime(DateTime RawDate)
        {
            DateTime actual_time;
            DateTime[] two_cutoff_date = GetDayLightDateRange(System.DateTime.Now.Year);
            // The window has a one-hour delta, and TimeZone.IsDaylightSavingTime tests a time
            // against these start and end points rather than the system's own rules.
            DaylightTime today_dlt = new DaylightTime(two_cutoff_date[0], two_cutoff_date[1], new TimeSpan(1, 0, 0));

            two_cutoff_date = GetDayLightDateRange(RawDate.Year);
            DaylightTime rawdate_dlt = new DaylightTime(two_cutoff_date[0], two_cutoff_date[1], new TimeSpan(1, 0, 0));

            if (TimeZone.IsDaylightSavingTime(System.DateTime.Now, today_dlt))
            {
                if (TimeZone.IsDaylightSavingTime(RawDate, rawdate_dlt))
                {
                    // GetUtcOffset follows the system zone's rules, independent of the fixed
                    // window used for the comparison.
                    actual_time = RawDate + TimeZone.CurrentTimeZone.GetUtcOffset(RawDate);
                }
                else
                {
                    actual_time = RawDate + TimeZone.CurrentTimeZone.GetUtcOffset(RawDate) + new TimeSpan(1, 0, 0);
                }
            }
            else
            {
                if (TimeZone.IsDaylightSavingTime(RawDate, rawdate_dlt))
                {
                    actual_time = RawDate + TimeZone.CurrentTimeZone.GetUtcOffset(RawDate) - new TimeSpan(1, 0, 0);
                }
                else
                {
                    actual_time = RawDate + TimeZone.CurrentTimeZone.GetUtcOffset(RawDate);
                }

            }

            return actual_time;
        }

        /// <summary>
        /// Start is the first Sunday on or after the first day of April, and end is the last Sunday
        /// on or before the last day of October, both at midnight in year iYear. If April opens on
        /// a Wednesday, the loop adds four days to reach the fifth.
        /// </summary>
        public DateTime[] GetDayLightDateRange(int iYear)
        {
            System.DateTime dtBeg;
            System.DateTime dtEnd;
            dtBeg = new DateTime(iYear, 4, 1);
            while (dtBeg.DayOfWeek != DayOfWeek.Sunday)
            {
                dtBeg = dtBeg.Add(new TimeSpan(1, 0, 0, 0));
            }
            dtEnd = new DateTime(iYear, 10, 31);
            while (dtEnd.DayOfWeek != DayOfWeek.Sunday)
            {
                dtEnd = dtEnd.Subtract(new TimeSpan(1, 0, 0, 0));
            }
            return (new DateTime[] { dtBeg, dtEnd });
        }

		/// <summary>
		/// This is an AddIn Method
		/// </summary>
		public void Display(ref cyviRix.Prm.Client.Interfaces.IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified) {
			// Always throws, so modified is never assigned and callers must be ready for
			// NotSupportedException.
			throw new NotSupportedException("The Display method has not been implemented for " + GetType().ToString(), null);
		}
	}
}
