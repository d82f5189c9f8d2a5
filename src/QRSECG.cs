/*
 * Wraps an ECG interface so the host can capture an ECG as a PDF attachment and reopen a stored
 * attachment in an external viewer. The host sets Patient, Visit or Appointment and calls Init
 * before Import, because Import reads the patient, the parent window for the license prompt and
 * the add-in name. Import fills the shared singleton's patient fields and passes an .scp path
 * through Test and AddReport. It then prints a PDF under the startup folder, reads the PDF into
 * the attachment and deletes both files. Display instead takes paths from an XML config, writes a
 * command file and the attachment bytes, and runs the configured executable until it exits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using ECG;
using cyviRix.Prm.Client.Data;

namespace cyviRix.Prm.AddIns
{
	public class QRSECG : IAddInAttachment, IAddInVisit, IAddInAppointment, IAddInPatient
	{
		/// <summary>
		/// Host window cast to Control; it is the owner window for the license prompt in Import.
		/// </summary>
		private Control parent;
		private CMECGInterface ecg = null;
		private Patient patient = null;
		private Visit visit = null;
		private ArrayList attachmentInfos = null;
		private ListAddIn addIn = null;
		/// <summary>
		/// Shared by Import, where it holds the .scp path, and Display, where it holds the review
		/// file path from the config; each method sets it before use.
		/// </summary>
		private string filename = null;
		private string commandFile = null;
		private string executablePath = null;
		
		#region constructors
		public QRSECG()
		{
		}
		#endregion

		#region IAddInAttachment Members
		/// <summary>
		/// Returns false with no attachments when the license check fails, no patient is set or no
		/// PDF was produced; on success it returns one PDF attachment. attachmentTypeUid,
		/// includeInSummary and structuredData are always reset to empty values.
		/// </summary>
		public bool Import(out IAddIn_AttachmentInfo[] attachmentInfos, ref Guid attachmentTypeUid, out bool includeInSummary, out System.Collections.Generic.Dictionary<string, object> structuredData) 
		{
			attachmentInfos = null;
			attachmentTypeUid = Guid.Empty;
			includeInSummary = false;
			structuredData = null;
            // addIn is set by Init, so Init must run before Import.
            if (!(((cyviRix.Prm.BusinessObject.Interfaces.ICurrentUserBase)PrmApplication.ApplicationContext.CurrentUser)).ValidateLicense("QRSECG", (IWin32Window)parent, addIn.Name, "your reseller", false))
                return false;
			// Builds the ECG object only on the first call or after Dispose released it; later
			// calls reuse the same instance.
			QRSECGSingleton.CreateInstance();
			ecg = QRSECGSingleton.QRSECGInstance;
			// The field, not the out parameter of the same name, collects attachments; it is
			// turned into the out array at the end.
			this.attachmentInfos = new ArrayList();
			
			if (patient == null)
				return false;

				SetPatientData();
				
				// Both file names embed the patient's ExternalID, so repeated imports for the same
				// patient reuse the same paths.
				filename = Application.StartupPath + @"\" + patient.ExternalID + "_QRS_ECG.scp";
				string pdffilename = Application.StartupPath + @"\" + patient.ExternalID + "_QRS_ECG_Result.PDF";
				
				ecg.Test(filename);
				// The ECG instance is shared and outlives each import, so ClearReports is called
				// before this file is added.
				ecg.ClearReports();
				ecg.AddReport(filename);
                
				ecg.PrintToFile(pdffilename);
				
				IAddIn_AttachmentInfo ainfo = new IAddIn_AttachmentInfo();
				ainfo.filename = "ECG Report";
				ainfo.contentType = "PDF";
                MidmarkUtil.GenerateThumbnail(MidmarkUtil.ImageIndex.ECG, out ainfo.thumbnailBuffer, out ainfo.thumbnailContentType);

				FileInfo f = new FileInfo(pdffilename);
                if (f.Exists)
                {
                    long filesize = f.Length;
                    using (FileStream fs = new FileStream(pdffilename, FileMode.Open, FileAccess.Read))
                    {
                        using (BinaryReader br = new BinaryReader(fs))
                        {
                            byte[] arraybuffer = br.ReadBytes((int)filesize);
                            ainfo.buffer = arraybuffer;
                        }
                        fs.Close();
                    }

                    // Both the PDF and the .scp file are deleted once the bytes are in memory; the
                    // .scp file is deleted only in this branch, where the PDF existed.
                    f.Delete();
                    f = null;
                    f = new FileInfo(filename);
                    if (f.Exists)
                    {
                        f.Delete();
                    }
                    f = null;
                }
                else
                {
                    // Without a PDF no attachment is returned, and the .scp file is left in place.
                    return false;
                }
                this.attachmentInfos.Add(ainfo);
			attachmentInfos = (IAddIn_AttachmentInfo[])(this.attachmentInfos.ToArray(typeof(IAddIn_AttachmentInfo)));

			return true;
		}

		/// <summary>
		/// modified is always false; any exception while reading the config, writing files or
		/// starting the process ends the method without a message.
		/// </summary>
		public void Display(ref IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified) 
		{
			modified = false;
			
			try
			{
			XmlDocument xdoc = new XmlDocument();
			// Relative path, so the file is looked up in the process's current directory.
			xdoc.Load("QRSECGConfig.xml");
				XmlNodeList xnlist = xdoc.DocumentElement.ChildNodes;
				for (int i = 0; i < xnlist.Count; i++)
			    {
			    	XmlNode xnode = xnlist.Item(i);
			    	// Element names are matched ignoring case and unknown elements are skipped; a
			    	// missing element leaves the field with its earlier value.
			    	if (xnlist[i].Name.Equals("ExecutableFilePath", StringComparison.InvariantCultureIgnoreCase))
						executablePath = xnlist[i].InnerText;
						
			    	else if (xnlist[i].Name.Equals("CommandFilePath", StringComparison.InvariantCultureIgnoreCase))
						commandFile = xnlist[i].InnerText;
						
			    	else if (xnlist[i].Name.Equals("ReviewResultFilePath", StringComparison.InvariantCultureIgnoreCase))
						filename = xnlist[i].InnerText;
			     }
			xdoc = null;
			xnlist = null;
			
			// append is false, so the command file is replaced by these two lines before the
			// viewer starts.
			using (StreamWriter sw = new StreamWriter(commandFile, false))
			{
					sw.WriteLine("SessionCommand:ReviewFromFile^"); 
					sw.WriteLine("SessionType:ECG^"); 
					
					sw.Close();
			}
			byte[] filebuffer=attachmentInfo.buffer;
			FileInfo f = new FileInfo(filename);
			if (f.Exists)
			{
				// The old file is removed first because FileMode.CreateNew throws when the file
				// already exists.
				f.Delete();
			}
			using (FileStream fs = new FileStream(filename, FileMode.CreateNew, FileAccess.Write))
			{
				BinaryWriter writer = new BinaryWriter(fs);
				writer.Write(filebuffer);
				writer.Close();
				fs.Close();
			}
			using (Process p = new Process())
			{
				p.StartInfo.ErrorDialog = true;
				p.StartInfo.FileName = executablePath;
				p.StartInfo.Arguments="-a";
				p.Start();
				// Blocks the calling thread until the viewer exits.
				p.WaitForExit();
			}
			}
			catch
			{}
		}

		#endregion

		#region IAddInVisit Members

		/// <summary>
		/// Setting a non-null visit also replaces the patient, and the visit's vitals supply height
		/// and weight in SetPatientData.
		/// </summary>
		public Visit Visit
		{
			get
			{
				return visit;
			}
			set
			{
				visit = value;
				if (value != null) patient = value.Patient;
			}
		}

		#endregion
		#region IAddInAppointment members
		/// <summary>
		/// Only the appointment's patient is kept; the getter always returns null.
		/// </summary>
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

		#region IAddInPatient members
		public  Patient Patient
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
		
		public void Init(ListAddIn addIn, IWin32Window parent)
		{
			this.parent = (Control)parent;
			this.addIn = addIn;
		}

		/// <summary>
		/// Releases the shared ECG object through the singleton, then drops this instance's
		/// references.
		/// </summary>
		public void Dispose() 
		{
			QRSECGSingleton.DisposeObject();
			parent = null;
			patient = null;
			visit = null;
			attachmentInfos = null;
			addIn = null;
		}


		/// <summary>
		/// Gender is 1 when its name equals male ignoring case, 2 for any other name and 0 when
		/// none is set. Birthdate parts are parsed from their formatted text, so dd 07 and MM 03
		/// give m_dob 7 and m_mob 3, and yyyy gives the four-digit year.
		/// </summary>
		private void SetPatientData()
		{
			if (patient != null)
			{
				Person p = patient.Person;
				ecg.m_patientId = patient.ExternalID;
				ecg.m_lastName = p.LastName;
				ecg.m_firstName = p.FirstName;
				if (p.Gender != null)
				{
					ecg.m_gender = (p.Gender.Name.Equals("male", StringComparison.InvariantCultureIgnoreCase)) ? 1 : 2;
				}
				else
				{
					ecg.m_gender = 0;
				}
				if (p.Birthdate != null)
				{
					ecg.m_dob = Convert.ToInt32(p.Birthdate.ToString("dd"));
					ecg.m_mob = Convert.ToInt32(p.Birthdate.ToString("MM"));
					ecg.m_yob = Convert.ToInt32(p.Birthdate.ToString("yyyy"));
				}
				// Without vitals, height and weight keep whatever the shared ECG object already
				// held; the same holds for the birthdate fields when no birthdate is set.
				if (visit != null && visit.Vital != null)
				{
					ecg.m_height = visit.Vital.HeightCms;
					ecg.m_weight = visit.Vital.WeightKgs;
				}
		}
        }
    }
}
