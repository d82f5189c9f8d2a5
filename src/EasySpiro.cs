/*
 * Hands the current patient to an external spirometry program and brings back the PDF report it
 * writes as one attachment. Import reads folder, executable and wait settings from Filepath.xml.
 * It then writes a command-and-patient XML file into that folder, starts the program and waits for
 * it to exit. Last, it reads the named PDF through FileAttach and deletes it. The patient comes
 * from the Visit, Appointment or Patient setter, so one of them must run before Import.
 */
using System;
using System.Xml;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Globalization;
using System.Threading;

using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using System.Collections.Generic;

namespace cyviRix.Prm.AddIns {
	public class EasySpiro : IAddInAttachment, IAddInVisit, IAddInAppointment, IAddInPatient {
		private string sFilePath = "";
		private string sEasyWareProExePath = "";
		private Patient patient;
		private Visit visit;
		ArrayList attachmentList;
		int timeOut;

		public bool Import(out IAddIn_AttachmentInfo[] attachmentInfos, ref Guid attachmentTypeUid, out bool includeInSummary, out Dictionary<string, object> structuredData) {
			attachmentInfos = null;
			attachmentTypeUid = new Guid();
			includeInSummary = false;
			structuredData = null;
			string strPatExternalID, strPatLastName, strPatFirstName, strPatFileName;
			// These settings are read before the try below, so a missing file or element throws
			// out of Import instead of showing the message box.
			XmlTextReader xmlReader = new XmlTextReader("Filepath.xml");
			xmlReader.XmlResolver = null;
			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.Load(xmlReader);
			xmlReader.Close();
			XmlNode rootPath = XmlDoc.DocumentElement.LastChild;
			// A path starting with "//" searches from the document root, so the LastChild context
			// node does not narrow these lookups.
			sFilePath = rootPath.SelectSingleNode("//EasyWarePro/FILEPATH").InnerText;
			sEasyWareProExePath = rootPath.SelectSingleNode("//EasyWarePro/EXEPATH").InnerText;
			// The value is used as milliseconds by Thread.Sleep below.
			timeOut = Convert.ToInt32(rootPath.SelectSingleNode("//EasyWarePro/TIMEOUT").InnerText);
			try {
				attachmentList = new ArrayList();
				IAddIn_AttachmentInfo attachmentInfo = new IAddIn_AttachmentInfo();
				StringBuilder XMLSb = new StringBuilder();
				StringWriter XMLSw = new StringWriter(XMLSb, CultureInfo.InvariantCulture);
				using (XmlTextWriter xmlWriter = new XmlTextWriter(XMLSw)) {
					xmlWriter.WriteStartDocument();
					xmlWriter.WriteStartElement("ndd");
					strPatExternalID = patient.ExternalID.ToString();
					strPatLastName = patient.Person.LastName;
					strPatFirstName = patient.Person.FirstName;
					// The report name joins ID, first and last name with no separator; ID 42,
					// first "X", last "Y" gives "42XY.pdf".
					strPatFileName = strPatExternalID + strPatFirstName + strPatLastName + ".pdf";
					if (!sFilePath.EndsWith("\\"))
						sFilePath += "\\";
					// The resulting document is ndd, holding a Command element and then a Patients
					// element that wraps one Patient.
					AddCommand("PerformTest", xmlWriter, "Attachment", sFilePath + strPatFileName);
					xmlWriter.WriteStartElement("Patients");
					AddGuiPatient(xmlWriter);
					xmlWriter.WriteEndElement();
					xmlWriter.WriteEndElement();
					xmlWriter.WriteEndDocument();
					xmlWriter.Flush();
					xmlWriter.Close();
					XmlDocument xmldoc = new XmlDocument();
					xmldoc.LoadXml(XMLSb.ToString());
					// Any earlier input file is deleted first, so the program only ever sees this
					// patient's data.
					string strPatFile = sFilePath + "DralanoIn.xml";
					if (File.Exists(strPatFile))
						File.Delete(strPatFile);
					xmldoc.Save(strPatFile);
				}
				using (Process proc = new Process()) {
					proc.StartInfo.ErrorDialog = true;
					proc.StartInfo.FileName = sEasyWareProExePath;
					proc.Start();
					// Responding is checked only after the configured wait. If it is false,
					// nothing is attached, attachmentInfos stays null and Import returns false.
					Thread.Sleep(timeOut);
					if (proc.Responding) {
						// Blocks the caller until the external program closes, so the PDF is read
						// only after it is finished.
						proc.WaitForExit();
						proc.Close();
						FileInfo fileInfo = null;
						FileAttach(ref attachmentInfos, ref attachmentInfo, ref fileInfo, strPatFileName, sFilePath + strPatFileName);
						// The report is deleted once its bytes are in the buffer, so a later
						// import cannot pick up an old file.
						if (File.Exists(sFilePath + strPatFileName)) {
							File.Delete(sFilePath + strPatFileName);
						}
					}
				}
				return attachmentInfos != null;
			} catch (Exception exc) {
				MessageBox.Show("Not able to start EasyOnPc Spirometry application.  Please make sure you have installed their software." + Environment.NewLine + exc.Message);
				return false;
			}
		}
		/// <summary>
		/// Writes Command with a Type attribute, holding one Parameter with a Name attribute and
		/// the value as text.
		/// </summary>
		private static void AddCommand(string strCommand, XmlTextWriter xmlWriter, string strParamName, string strParamValue) {
			xmlWriter.WriteStartElement("Command");
			xmlWriter.WriteAttributeString("Type", strCommand);
			xmlWriter.WriteStartElement("Parameter");
			xmlWriter.WriteAttributeString("Name", strParamName);
			xmlWriter.WriteValue(strParamValue);
			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndElement();
		}
		/// <summary>
		/// Needs patient to be set. Height and weight stay 0 when there is no visit or vital
		/// record.
		/// </summary>
		public void AddGuiPatient(XmlWriter xmlWriter) {
			string extId, lName, fName, gender, eth;
			DateTime bdate;
			Person per = patient.Person;
			extId = patient.ExternalID.ToString();
			lName = patient.Person.LastName;
			fName = patient.Person.FirstName;
			gender = patient.Person.Gender.Name;
			eth = "";
			bdate = (DateTime)patient.Person.Birthdate;
			double ht = 0;
			double wt = 0;
			if (visit != null) {
				VitalInfo vinfo = visit.Vital;
				if (vinfo != null) {
					vinfo.Height(ref ht);
					vinfo.Weight(out wt);
				}
			}
			// Height is divided by 100, so 175 becomes 1.75.
			ht = ht / 100.0;
			xmlWriter.WriteStartElement("Patient");
			if (!String.IsNullOrEmpty(extId))
				xmlWriter.WriteAttributeString("ID", extId);
			if (!String.IsNullOrEmpty(lName))
				xmlWriter.WriteElementString("LastName", lName);
			if (!String.IsNullOrEmpty(fName))
				xmlWriter.WriteElementString("FirstName", fName);
			xmlWriter.WriteStartElement("PatientDataAtPresent");
			// A DateTime or double always formats to a non-empty string, so DateOfBirth, Height
			// and Weight are always written, even when the value is 0. Ethnicity is never written
			// because eth is empty.
			if (!String.IsNullOrEmpty(bdate.ToString())) {
				xmlWriter.WriteElementString("DateOfBirth", bdate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
			}
			if (!String.IsNullOrEmpty(gender))
				xmlWriter.WriteElementString("Gender", gender);
			if (!String.IsNullOrEmpty(ht.ToString()))
				xmlWriter.WriteElementString("Height", ht.ToString(CultureInfo.InvariantCulture));
			if (!String.IsNullOrEmpty(wt.ToString()))
				xmlWriter.WriteElementString("Weight", wt.ToString(CultureInfo.InvariantCulture));
			if (!String.IsNullOrEmpty(eth))
				xmlWriter.WriteElementString("Ethnicity", eth);
			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndElement();
		}
		/// <summary>
		/// Reads the whole file in one Read call into the buffer. It appends the attachment to
		/// attachmentList and rebuilds attachmentInfos from that list. On failure it shows a
		/// message and leaves attachmentInfos unchanged, null here.
		/// </summary>
		private void FileAttach(ref IAddIn_AttachmentInfo[] attachmentInfos, ref IAddIn_AttachmentInfo attachmentInfo, ref FileInfo fileInfo, string fileName, string fullPath) {
			Byte[] buffer = new byte[0];
			try {
				attachmentInfo.filename = fileName;
				attachmentInfo.contentType = ".pdf";
			// Create a file stream to read in the docs.
				FileStream filestream = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				buffer = new byte[filestream.Length];
				filestream.Read(buffer, 0, (int)filestream.Length);
				attachmentInfo.buffer = buffer;
				attachmentList.Add(attachmentInfo);
				attachmentInfos = (IAddIn_AttachmentInfo[])attachmentList.ToArray(typeof(IAddIn_AttachmentInfo));
				filestream.Close();
			} catch (Exception exception) {
				string message = "File Attachment failure - " + exception.Message;
				MessageBox.Show(message);
			}
		}

		/// <remarks>
		/// readOnly is currently not used in this implementation. IAddInAttachment.readOnly
		/// will always be false.
		/// </remarks>
		public void Display(ref IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified) {
			throw new NotImplementedException("The Display method has not been implemented for " + GetType().ToString());
		}

		public Visit Visit {
			get { return visit; }
			// Setting a visit also sets the patient, unless the visit is null.
			set {
				visit = value;
				if (value != null)
					patient = value.Patient;
			}
		}
		public Appointment Appointment {
			// The getter always returns null, but the setter still takes the appointment's
			// patient.
			get { return null; }

			set {
				if (value != null)
					patient = value.Patient;
			}
		}
		public Patient Patient {
			get { return patient; }
			set { patient = value; }
		}
		public void Init(ListAddIn addIn, IWin32Window parent) {
		}
		public void Dispose() {
		}
	}
}
