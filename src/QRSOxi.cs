/*
 * Runs a pulse-oximetry test through a COM component and returns a plain-text report as an
 * attachment. Import walks the user through message boxes: it reports the card type, asks whether
 * to start, opens the oximeter and checks that a pleth buffer can be read. It then lets Oxivalues
 * poll SpO2, pulse and status until a plausible reading arrives or the user stops. Oxivalues
 * writes the report to a temp file, reads it back into the attachment, adds it to the shared
 * attachmentList and deletes the file. The date helpers turn a date string into yyyyMMdd after a
 * daylight-saving adjustment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using System.IO;
using QRSCOM2;

namespace cyviRix.Prm.AddIns
{
	public class QRSOxi : IAddInAttachment, IAddInVisit, IAddInAppointment, IAddInPatient
	{
		private Control parent;
		/// <summary>
		/// Created anew on each Import.
		/// </summary>
		CQRSComponent QRSOxiObj;
		Patient patient = null;
		Visit visit = null;
		/// <summary>
		/// Reset by Import and filled by Oxivalues, which links the two calls.
		/// </summary>
		ArrayList attachmentList;

		public QRSOxi()
		{
		}
		/// <summary>
		/// Dispose(true) runs only when a component exists; it sets the reference to null, and the
		/// disposing flag is not read.
		/// </summary>
		public void  Dispose()
		{
			if (QRSOxiObj != null)
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}
		public void Dispose(bool disposing)
		{
		QRSOxiObj = null;

		}
		public void Init(ListAddIn addIn, IWin32Window parent)
		{
			this.parent = (Control)parent;
		}
		#region IAddInPatient members
		public Patient Patient
		{
			get
			{
				return patient;
			}
			set
			{
				patient = value;
			}
		}
		#endregion
		#region IAddInAppointment members
		public Appointment Appointment
		{
			get
			{
					return null;
			}
			set
			{
				if (value != null)
				{
					patient = value.Patient;
				}
			}
		}
		#endregion
		#region IAddInVisit members
		public Visit Visit
		{
			get
			{
				return visit;
			}
			set
			{
				visit = value;
				if (value != null)
				{
					patient = value.Patient;
				}
			}
		}
		#endregion

		#region IAddInAttachment Members

		/// <summary>
		/// Returns true exactly when attachmentInfos was assigned. That happens after any
		/// successful pleth read, even if Oxivalues added nothing and the array is empty. The other
		/// out values are always reset to empty ones.
		/// </summary>
		public bool Import(out IAddIn_AttachmentInfo[] attachmentInfos, ref Guid attachmentTypeUid, out bool includeInSummary, out System.Collections.Generic.Dictionary<string, object> structuredData)
		{
			IAddIn_AttachmentInfo attachmentInfo = new IAddIn_AttachmentInfo();

			attachmentInfos = null;
			attachmentTypeUid = Guid.Empty;
			includeInSummary = false;
			structuredData = null;
			attachmentList = new ArrayList();
			string answer;
			short[] retrieveSamples = null;

			if (visit != null)
			{ 
				VitalInfo vit = visit.Vital;
			}
			QRSOxiObj = new CQRSComponent();
			retrieveSamples = new short[1800];
				MessageBox.Show("Starting application", "Status", MessageBoxButtons.OK);
				// GetCardType is called again for each comparison; 0 and 1 get their own message
				// and every other value gets the third.
				if (QRSOxiObj.GetCardType() == 0)
				{
					MessageBox.Show("Its a SpiroCard", "Status", MessageBoxButtons.OK);
				}
				else if (QRSOxiObj.GetCardType() == 1)
				{
					MessageBox.Show("Its a OxiCard", "Status", MessageBoxButtons.OK);
				}
				else
				{
					MessageBox.Show("Its a SpirOXCard", "Status", MessageBoxButtons.OK);
				}
				answer = MessageBox.Show("Start OXI Test", "Status", MessageBoxButtons.YesNo).ToString();
				// DialogResult.ToString gives Yes or No for a YesNo box, so this string test picks
				// the Yes button.
				if (answer == "Yes")
				{
					if (QRSOxiObj.OpenOximeter())
					{ 
						MessageBox.Show("Please complete the test using finger clip Press OK when ready Wait for results"
							, "Status", MessageBoxButtons.OK);
						// After a successful open, the oximeter is closed whether or not a reading
						// was taken.
						if (PlethBuffer() == true)
						{
							Oxivalues(attachmentInfo);
							attachmentInfos = (IAddIn_AttachmentInfo[])(attachmentList.ToArray(typeof(IAddIn_AttachmentInfo)));
						}
						MessageBox.Show("Closing Oxi test", "Status", MessageBoxButtons.OK);
						QRSOxiObj.CloseOximeter();
					}
					else
					{
						MessageBox.Show("Card not inserted", "Status", MessageBoxButtons.OK);
					}
				}
				MessageBox.Show("Closing Application", "Status", MessageBoxButtons.OK);
			return attachmentInfos != null;
		}
		/// <summary>
		/// The result is only the success flag of GetPlethBuffer, which receives a reference to
		/// element 10 of a 250-element array and a sample count.
		/// </summary>
		private bool PlethBuffer()
			
		{
			uint sampleNumber = 0;
			short[] oxi_retrieveSamples = new short[250];
			bool oxi_retSample;
			oxi_retSample = QRSOxiObj.GetPlethBuffer(ref oxi_retrieveSamples[10], ref sampleNumber);
			if (oxi_retSample == false)
			{
				return false;
			}
			uint sample = sampleNumber;
			short o = oxi_retrieveSamples[0];
			short d = oxi_retrieveSamples[1];
			short c = oxi_retrieveSamples[2];
			return true;
			}
		/// <summary>
		/// patient must be set, since name, number and age are read from it without a null check;
		/// missing gender or race become empty strings.
		/// </summary>
		private bool Oxivalues(IAddIn_AttachmentInfo attachmentInfo)
		{
			string name, number, gender, race, age;
			Person personobj = patient.Person;
			// A null middle name concatenates as empty, leaving two spaces between first and last
			// name.
			name = patient.Person.FirstName + " " + patient.Person.MiddleName + " " + patient.Person.LastName;
			number = (patient.ExternalID).ToString();
			age = patient.Age.ToString();
				if (patient.Person.Gender != null)
				{
					gender = (patient.Person.Gender.Name).ToString();
				}
				else
				{
					gender = "";
				}
				if (patient.Person.PrimaryRace != null)
				{
					race = (patient.Person.PrimaryRace.Name).ToString();
				}
				else
				{
					race = "";
				}
			short Int_Obj_Oxi_spo2 = 0;
			short Int_Obj_Oxi_pulse = 0;
			short Int_Obj_Oxi_Status = 0;
			string answer = "";
			do
			{
				// A value of -1 from any of the three getters ends polling with false.
				if ((Int_Obj_Oxi_spo2 = Convert.ToInt16(QRSOxiObj.GetSPO2())) == -1)
					return false;

				if ((Int_Obj_Oxi_pulse = Convert.ToInt16(QRSOxiObj.GetPulse())) == -1)
					return false;

				if ((Int_Obj_Oxi_Status = Convert.ToInt16(QRSOxiObj.GetStatus())) == -1)
					return false;

				// A reading is accepted when SpO2 is 1 to 100, pulse is 1 to 300 and status is
				// positive; for example 98, 72 and 1 pass, while SpO2 0 leads to the prompt.
				if ((Int_Obj_Oxi_spo2 > 0 && Int_Obj_Oxi_spo2 <= 100)
						&& (Int_Obj_Oxi_pulse < 301 && Int_Obj_Oxi_pulse > 0) && (Int_Obj_Oxi_Status > 0)) 
				{
							break;
				}
						
				Int_Obj_Oxi_spo2 = -1;
				Int_Obj_Oxi_pulse = -1;
						
				// The loop repeats until the user answers No; an accepted reading leaves through
				// break with answer still empty.
				DialogResult dlg = MessageBox.Show("Waiting for valid oxi pulse buffer data." +
					"This generally takes 10-15 seconds." +
					"Continue?", "Status", MessageBoxButtons.YesNo);
				answer = dlg.ToString();
			}while(answer != "No");
			// Tells the user's No apart from the break, since both leave the do-while.
			if (answer == "No")
					return false;
			// The single reading that passed the check is written under the average labels.
			int Avg_Spo2 = Int_Obj_Oxi_spo2;
			int pulse_Status = Int_Obj_Oxi_Status;
			int Avg_Pulse_Rate = Int_Obj_Oxi_pulse;
			// FileMode.Create overwrites any oximeter.txt left in the temp folder by an earlier
			// run.
			FileStream fs = new FileStream(Path.Combine(Path.GetTempPath(), "oximeter.txt"), FileMode.Create, FileAccess.Write);
			StreamWriter m_streamWriter = new StreamWriter(fs);
			m_streamWriter.Write("Pulse Oximetry ");
			m_streamWriter.WriteLine("Report.");
			m_streamWriter.WriteLine("---------------------------");
			m_streamWriter.Write("Session date & Time         : ");
			m_streamWriter.WriteLine(System.DateTime.Now);
					m_streamWriter.Write("Name         :");
					m_streamWriter.WriteLine(name);
					m_streamWriter.Write("Number         :");
					m_streamWriter.WriteLine(number);
					m_streamWriter.Write("Gender         :");
					m_streamWriter.WriteLine(gender);
					m_streamWriter.Write("Race         :");
					m_streamWriter.WriteLine(race);
					m_streamWriter.Write("Age         :");
					m_streamWriter.WriteLine(age);
			m_streamWriter.WriteLine("--------------------------");
			m_streamWriter.Write("Avg%SpO2         :");
			m_streamWriter.WriteLine(Avg_Spo2);
			m_streamWriter.Write("AvgPulserate         :");
			m_streamWriter.WriteLine(Avg_Pulse_Rate);
			m_streamWriter.Close();
			fs.Close();
			attachmentInfo.filename = "Oxi_Report";
			attachmentInfo.contentType = "QRS_Oxi";
			
			// The report is read back from disk to fill the buffer, then the temp file is deleted.
			FileInfo f = new FileInfo(Path.Combine(Path.GetTempPath(), "oximeter.txt"));
			long filesize = f.Length;
			FileStream fs1 = new FileStream(Path.Combine(Path.GetTempPath(), "oximeter.txt"), FileMode.Open, FileAccess.Read);
			BinaryReader br = new BinaryReader(fs1);
			byte[] arraybuffer= br.ReadBytes((int)filesize);
			attachmentInfo.buffer = arraybuffer;
			// The attachmentInfo object created in Import is filled and added here.
			attachmentList.Add(attachmentInfo);
			fs1.Close();
			f.Delete();
			return true;
			}
		/// <summary>
		/// Returns an empty string for null, empty or any text containing 1/1/0001. Otherwise the
		/// date parsed with the current culture is shifted by GetDayLightTime and joined as year,
		/// month and day; month 3 and day 5 become 03 and 05 after the four-digit year.
		/// </summary>
		private string SplitJoinDateForm(string sDate)
            {
                if ((sDate != "") && (sDate != null) && (sDate.IndexOf("1/1/0001") == -1))
                {
                    DateTime dt = GetDayLightTime(DateTime.Parse(sDate));
                    string strDateFormatted;
                    string strDate1 = dt.Year.ToString();
                    string strmonth = dt.Month.ToString();
                    if (strmonth.Length == 1)
                        strmonth = "0" + strmonth;
                    string strDate3 = dt.Day.ToString();
                    if (strDate3.Length == 1)
                        strDate3 = "0" + strDate3;
                    strDateFormatted = strDate1 + strmonth + strDate3;
                    return strDateFormatted;
                }
                else
                    return "";
            }
        /// <summary>
        /// Adds the machine's UTC offset for RawDate and corrects by one hour when the current
        /// moment and RawDate fall on different sides of the ranges from GetDayLightDateRange. For
        /// example, with an offset of -5 hours, now inside the range and RawDate outside it, 10:00
        /// becomes 05:00 plus one hour, 06:00.
        /// </summary>
        private DateTime GetDayLightTime(DateTime RawDate)
            {
                DateTime AdjDate;
                //Updates done to consider Daylight savings dynamically as per standard
                DateTime[] Dates = GetDayLightDateRange(System.DateTime.Now.Year);
                // Ranges are built separately for the current year and for RawDate's year, so each
                // moment is checked against its own year.
                DaylightTime dtCurrent = new DaylightTime(Dates[0], Dates[1], new TimeSpan(1, 0, 0));

                Dates = GetDayLightDateRange(RawDate.Year);
                DaylightTime dtRaw = new DaylightTime(Dates[0], Dates[1], new TimeSpan(1, 0, 0));

                if (TimeZone.IsDaylightSavingTime(System.DateTime.Now, dtCurrent))
                {
                    if (TimeZone.IsDaylightSavingTime(RawDate, dtRaw))
                        AdjDate = RawDate.Add(TimeZone.CurrentTimeZone.GetUtcOffset(RawDate));
                    else
                        AdjDate = RawDate.Add(TimeZone.CurrentTimeZone.GetUtcOffset(RawDate)).Add(new TimeSpan(1, 0, 0));
                }
                else
                {
                    if (TimeZone.IsDaylightSavingTime(RawDate, dtRaw))
                        AdjDate = RawDate.Add(TimeZone.CurrentTimeZone.GetUtcOffset(RawDate)).Subtract(new TimeSpan(1, 0, 0));
                    else
                        AdjDate = RawDate.Add(TimeZone.CurrentTimeZone.GetUtcOffset(RawDate));
                }

                return AdjDate;
            }
        /// <summary>
        /// Steps forward from April 1 to the first Sunday on or after it, and back from October 31
        /// to the last Sunday on or before it; a Sunday start date stays unchanged. Both results
        /// fall at midnight.
        /// </summary>
        public DateTime[] GetDayLightDateRange(int iYear)
            {
                //First Sunday of April is Start of Daylight Saving Time
                DateTime StartDate = new DateTime(iYear, 4, 1);
                while (StartDate.DayOfWeek != DayOfWeek.Sunday)
                {
                    StartDate = StartDate.Add(new TimeSpan(1, 0, 0, 0));
                }

                //Last Sunday of October is End of Daylight Saving Time
                DateTime EndDate = new DateTime(iYear, 10, 31);
                while (EndDate.DayOfWeek != DayOfWeek.Sunday)
                {
                    EndDate = EndDate.Subtract(new TimeSpan(1, 0, 0, 0));
                }

                return new DateTime[] { StartDate, EndDate };
            }

		public void  Display(ref IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified)
		{
			// Viewing a stored oximetry report is not supported; calling this always throws.
			throw new System.NotImplementedException("The Display method has not been implemented for " + this.GetType().ToString(), null);
		}

		#endregion
}
}
