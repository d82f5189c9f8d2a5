using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using cyviRix.Prm.Shared;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.Data;
using Microsoft.Win32;

namespace cyviRix.Prm.AddIns {
	public class QRSSpirometry : IAddInAttachment, IAddInVisit, IAddInAppointment, IAddInPatient {
		private System.Windows.Forms.Control parent;
		
		public QRSSpirometry() {
		}

		public void Dispose() {
			Dispose(true);
		}

		public void Dispose(bool disposing) {
		}		

		#region Handle Visit and Patient events from the client and update internal Visit/Patient objects.
		Visit visit;
		public Visit Visit {
			get { return visit; }
			set { visit = value; if (value != null) patient = value.Patient; }
		}

		public Appointment Appointment {
			get { return null; }
			set { if (value != null) patient = value.Patient; }
		}

		Patient patient;
		public Patient Patient {
			get { return patient; }
			set { patient = value; }
		}
		#endregion

		ListAddIn addIn;
		public void Init(cyviRix.Prm.BusinessObject.ListAddIn addIn, System.Windows.Forms.IWin32Window parent) {
			
			this.parent = (System.Windows.Forms.Control)parent;
			this.addIn = addIn;
		}

		ArrayList attachmentInfos;

        public bool Import(out IAddIn_AttachmentInfo[] attachmentInfos, ref Guid attachmentTypeUid, out bool includeInSummary, out Dictionary<string, object> structuredData)
		{
			attachmentInfos = null;
			attachmentTypeUid = Guid.Empty; 
            includeInSummary = false;
            structuredData = null;
			this.attachmentInfos = new ArrayList();

			if (patient == null) 
				return false;

			if (!PrmApplication.ApplicationContext.CurrentUser.ValidateLicense("QRSSPIRO", parent, addIn.Name, "your reseller", false))
				return false;

			if (!QRSUtility.CheckQRSRegistryValues(Environment.GetFolderPath(Environment.SpecialFolder.Personal)+@"\Diagnostic Test Data")) 
			{
				MessageBox.Show(parent, "The QRS Spirometry control could not be created.  Please make sure you have installed QRS Office Medic software.");
				return false;
			}

			// get the height and weight of the patient
			double height = 0.0;
			double weight = 0.0;
			if (visit != null) 
			{
				VitalInfo vitals  = visit.Vital;
			    if (vitals != null) {
			    	vitals.Height(ref height);
			    	vitals.Weight(out weight);
			    }
			}

			// There are 3 steps
			//   1. Open a particular test and definition of QRS.
			//	 2. Run a test and wait for it to complete
			//   3. Export  a report to a file so we collect (cut and paste) it like we do now.
			Microsoft.Win32.RegistryKey LM = QRSUtility.GetLocalMachineRegistryKey(@"Software\Wow6432Node", false);
			if (LM == null)
				LM = QRSUtility.GetLocalMachineRegistryKey(@"Software", false);
			Microsoft.Win32.RegistryKey registryKey = QRSUtility.GetCurrentUserRegistryKey(@"Software\Wow6432Node\QRS_Diagnostic_OEM", false);
			if (registryKey == null)
				registryKey = QRSUtility.GetCurrentUserRegistryKey(@"Software\QRS_Diagnostic_OEM", false);

			
            string command_filename = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Diagnostic Test Data\command.txt"; 
            string session_filename = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Diagnostic Test Data\Spiro\Session.txt"; 
			string report_filename = Application.StartupPath + @"\" + string.Format("{0}_SPIRO_REPORT_{1:MM_dd_yyyy}.pdf", patient.ExternalID, System.DateTime.Now);
			string office_medic_path = LM.OpenSubKey(@"QRS Diagnostic\Cardioview 32").GetValue("ApplicationLocation").ToString() + @"\Office Medic.exe";
			DateTime final_time = new DateTime();	// the final time of the measure

			// first, delete any previous reports because we don't want to accidentally pick it up if the test is unsuccessful
			if (File.Exists(report_filename))
				File.Delete(report_filename);

			// next, remember the time of the old session so we can monitor when the test is done
			if (File.Exists(session_filename))
			{
				final_time = File.GetLastWriteTime(session_filename);
			}

			// convert the weight to pounds unless metric units are set
			if (registryKey.OpenSubKey("Office_Medic").GetValue("metric") == null || registryKey.OpenSubKey("Office_Medic").GetValue("metric").ToString() == "0")
			{
				VitalInfo vitals = new VitalInfo();
				vitals.WeightKgs = weight;
				int weight_lb_part = 0;
				int weight_oz_part = 0;
				vitals.Weight(out weight_lb_part, out weight_oz_part);
				weight = weight_lb_part;	// qrs measues in pounds, so we just want whole pounds (part) here.
			}

			// close the keys, no need for them any more
			registryKey.Close();
			LM.Close();

            // patient data -- patient_name, sex, id, date of birth, island of origin (doesn't apply to us),
            //                 date of last test (not sure this applies to us)
            string birthday = QRSUtility.GetDate(patient.Person, "Birthdate");
            string sex = QRSUtility.GetSex(patient.Person.Gender);
            string race = QRSUtility.GetRace(patient.Person.PrimaryRace);
             QRSUtility.PrepareTestCommand(command_filename, patient.ExternalID, patient.Person.FirstName, patient.Person.LastName, birthday, sex, race,
                String.Format("{0:#}", height), String.Format("{0:#}", weight), "0");
           

	
			// Well, the general theory is to ask QRS to display our client, and then go back and look for the reports.

			QRSUtility.ExecuteQRS(office_medic_path);

			// now wait for this to complete and then collect the report -- we should only try to collect a report
			// if it has been generated after we opened the application in this session; otherwise we risk slurping in old reports

			string session_time = "";

			if (QRSUtility.GetSessionTime(session_filename, final_time, out session_time))
			{
				// good we got our report!
				QRSUtility.PrepareExportCommand(command_filename, session_time, patient.ExternalID, patient.Person.FirstName, patient.Person.LastName, report_filename);

				// load the commands file again
				QRSUtility.ExecuteQRS(office_medic_path);
				
				IAddIn_AttachmentInfo AttachmentInfo = new IAddIn_AttachmentInfo();
				AttachmentInfo.filename =  "Spiro Report";

				AttachmentInfo.contentType = "PDF";

				QRSUtility.GenerateThumbnail(QRSUtility.ImageIndex.SPIRO, out AttachmentInfo.thumbnailBuffer, out AttachmentInfo.thumbnailContentType);

				FileInfo reportFile = new FileInfo(report_filename);
				if (reportFile.Exists)
				{
					long newFileLength = reportFile.Length;
					using (FileStream m_fileStream = new FileStream(report_filename, FileMode.Open, FileAccess.Read))
					{
                        using (BinaryReader m_binaryReader = new BinaryReader(m_fileStream))
                        {
                            byte[] theBytes = m_binaryReader.ReadBytes((int)newFileLength);
                            AttachmentInfo.buffer = theBytes;
                        }
                        m_fileStream.Close();
					}
					reportFile.Delete();
					reportFile = null;
				}
				else
				{
					return false;
				}
				
				this.attachmentInfos.Add(AttachmentInfo);
        
				attachmentInfos = (IAddIn_AttachmentInfo[])this.attachmentInfos.ToArray(typeof(IAddIn_AttachmentInfo));

                return true;
			}

            return false;
		}

		/// <summary>
		/// This is an AddIn Method
		/// </summary>
		public void Display(ref cyviRix.Prm.Client.Interfaces.IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified) {
			throw new NotSupportedException();
		}
	}
}
