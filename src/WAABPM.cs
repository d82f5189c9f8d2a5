/*
 * Links the practice application to an external ABPM recording program. Import checks the license,
 * reads credentials and paths from Filepath.xml and logs into the MDW COM object. It then selects
 * or creates the current patient there, starts a recording, waits, and returns the matching report
 * file from a configured folder as an attachment. The Patient, Visit and Appointment setters fill
 * the shared patient field that Import reads, and Init supplies the add-in and owner window used
 * by the license check. Constructing with an ABPClass test instead loads that test's details into
 * the string properties through LoadValues.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Collections;
using System.Windows.Forms;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.XPath;

using Microsoft.Win32;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.Interfaces;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;

using CcBase;
using CcTFL;
using CcProtocol;
using CcAbp;
using CCMDW;


namespace cyviRix.Prm.AddIns
{
	/// <summary>
	/// The host is expected to call Init and set Patient, Visit or Appointment before Import,
	/// because Import reads addIn, patient and patient.Person directly.
	/// </summary>
	public class WAABPM: IAddInAttachment, IAddInVisit, IAddInAppointment, IAddInPatient, IDisposable
	{
		/// <summary>
		/// Both COM objects are created only by the parameterless constructor; Import checks just
		/// mdwobj and returns false when it is null.
		/// </summary>
		private TFLFileFormat fileFormat;      
		private MDW mdwobj;

		private Control parent;
		private BusinessObject.Patient patient;
		private Visit visit;
		private ListAddIn addIn;
		/// <summary>
		/// Rebuilt at the start of each Import's try block; FileAttach appends every matching
		/// report to it.
		/// </summary>
		private ArrayList attachmentList;

		/// <summary>
		/// These values are filled by LoadValues from a test object and exposed through the
		/// properties below; Import does not use them.
		/// </summary>
		private string m_ImageFile="";
		private string m_TestID="";
		private string m_TestType="";
		private DateTime m_Recorded;
		private string m_RecordedBy="";
		private string m_Location="";
		private string m_Comment="";
		private string m_Interpretation="";
		private bool m_Confirmed;
		private ABPClass m_T;
		private ABPTestClass m_ABP;

		/// <summary>
		/// Defaults that Import replaces with the USERNAME and PASSWORD nodes of Filepath.xml when
		/// those nodes exist.
		/// </summary>
		private string m_username="ccguest";
        private string m_password="";
        

		/// <summary>
		/// If creating any COM object throws, a message is shown and the remaining fields stay
		/// null, so Import later returns false.
		/// </summary>
		public WAABPM()
		{
			try
			{
				mdwobj = new MDWClass();  
				fileFormat = new TFLFileFormatClass();  
				m_T = new ABPClass();
			}
            catch (System.Exception )
			{
				MessageBox.Show("Welch Allyn CardioPerfect Workstation is not installed.");
			}
		}

		public WAABPM( ABPClass t ) : this(t, "")
		{
		}

		/// <summary>
		/// This path never creates mdwobj, so such an instance only reports test values and its
		/// Import returns false after the license check.
		/// </summary>
		public WAABPM( ABPClass t, string imagefile )
		{
			m_T = t;			
			m_ImageFile = imagefile;
			LoadValues();
		}

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Drops the test and file-format references whatever the flag is; mdwobj is left as it is.
        /// </summary>
        public void Dispose(bool disposing)
        {
            m_T = null;
            fileFormat = null;
        }

		public string ImageFile
		{
			get { return m_ImageFile; }
			set { m_ImageFile = value; }
		}
		public string TestID
		{
			get { return m_TestID; }
			set { m_TestID = value; }
		}
		public string TestType
		{
			get { return m_TestType; }
			set { m_TestType = value; }
		}
		public DateTime Recorded
		{
			get { return m_Recorded; }
			set { m_Recorded = value; }
		}
		public string RecordedBy
		{
			get { return m_RecordedBy; }
			set { m_RecordedBy = value; }
		}
		public string Location
		{
			get { return m_Location; }
			set { m_Location = value; }
		}
		public string Comment
		{
			get { return m_Comment; }
			set { m_Comment = value; }
		}
		public string Interpretation
		{
			get { return m_Interpretation; }
			set { m_Interpretation = value; }
		}
		public bool Confirmed
		{
			get { return m_Confirmed; }
			set { m_Confirmed = value; }
		}
		/// <summary>
		/// Set by LoadValues only for ABPM tests, so it stays null for other test types unless
		/// assigned.
		/// </summary>
		public ABPTestClass ABP
		{
			get { return m_ABP; }
			set { m_ABP = value; }
		}

		#region S4.IAddIn Members

		/// <summary>
		/// parent becomes null when the window is not a Control; it is only passed as the owner for
		/// the license prompt.
		/// </summary>
		public void Init(ListAddIn addIn, System.Windows.Forms.IWin32Window parent)
		{
			this.addIn = addIn; 
			this.parent = (parent as Control); 
		}
		#endregion

		#region S4.IAddInPatient Members

		public BusinessObject.Patient Patient
		{
			get { return patient; }
			set { patient = value; }
		}
		#endregion

		#region S4.IAddInAppointment Members

        /// <summary>
        /// The getter always returns null; the setter only copies the appointment's patient and
        /// leaves visit unchanged.
        /// </summary>
        public BusinessObject.Appointment Appointment
		{
			get { return null; }
            set { if (value != null) patient = value.Patient; }
		}
		#endregion

		#region S4.IAddInVisit Members

		public Visit Visit
		{
			get { return visit; }
			set 
			{ 
				visit = value; 
				// A null visit keeps whatever patient was set before.
				if ( visit != null ) patient = visit.Patient;
			}
		}
		#endregion

		#region S4.IAddInAttachment Members

		/// <summary>
		/// The out values are reset first so every early false return leaves them empty; true is
		/// returned only when FileAttach attached at least one file.
		/// </summary>
		public bool Import(out IAddIn_AttachmentInfo[] attachmentInfos, ref Guid attachmentTypeUid, out bool includeInSummary, out System.Collections.Generic.Dictionary<string, object> structuredData)
		{
			attachmentInfos = null;
			attachmentTypeUid = Guid.Empty;
			includeInSummary = false;
            structuredData = null;

            if (!PrmApplication.ApplicationContext.CurrentUser.ValidateLicense("WAABPM", parent, addIn.Name, "your reseller", false))
			{
				return false;
			}

			if( mdwobj == null )
			{
				return false;
			}


			// Snapshot of processes named mdw taken before anything is launched; the finally block
			// kills the first of these if it is still running.
			Process[] arrProcesses = Process.GetProcessesByName("mdw");
            // The file is opened relative to the current working directory, and a null XmlResolver
            // stops external entities being fetched; load errors here occur outside the try and
            // reach the caller.
            XmlTextReader textReader = new XmlTextReader("Filepath.xml");
            textReader.XmlResolver = null;
			XmlDocument xmldoc = new XmlDocument();       
			xmldoc.Load(textReader);
			textReader.Close();
			XmlElement  docElement= xmldoc.DocumentElement;   
			XmlNode node= docElement.SelectSingleNode ("//welch/USERNAME");
			XmlNode node1= docElement.SelectSingleNode ("//welch/PASSWORD");
			
            if (node != null)
            {
                m_username = node.InnerText;
            }

            if (node1 != null)
            {
                m_password = node1.InnerText;
            }

		
			mdwobj.Login(m_username, m_password);
			XmlNode      xmlnode2  = docElement.SelectSingleNode ("//welch/CPFILEPATH");
			
			// The program named in CPFILEPATH is started only when that node has text; the finally
			// block kills it if it has not exited.
			Process process = null;
			if (xmlnode2.FirstChild != null)
			{
				process = Process.Start( xmlnode2.FirstChild.Value );
			}
				
			try
			{
                CcBase.PatientClass p = new PatientClass();  
                Person patientPerson = patient.Person;

				//Reading the Values
				attachmentList = new ArrayList();
				IAddIn_AttachmentInfo attachmentInfo = new IAddIn_AttachmentInfo();

				if (visit != null && visit.Vital != null)
				{
                    int heightFeet;
                    int heightInches;
                    visit.Vital.Height(out heightFeet, out heightInches);

                    int weightPounds;
                    int weightOunces;
                    visit.Vital.Weight(out weightPounds, out weightOunces);
				}

				//Login
				mdwobj.Login(m_username, m_password);
                
				//Add an Existing Patient
				if (mdwobj.PatientExists(patient.ExternalID.ToString()))
				{
					// The patient is matched by ExternalID as a string; an existing record is only
					// selected, and its demographics are not updated.
					mdwobj.SelectPatient(patient.ExternalID.ToString()); 
				}   
				else  //Add New Patient
				{
					p.Number = patient.ExternalID.ToString();  
					p.Name.Last = patientPerson.LastName; 
					p.Name.First = patientPerson.FirstName; 
					p.Name.Middle = patientPerson.MiddleName; 
					p.Birthdate = (DateTime)patientPerson.Birthdate; 
					if ( patientPerson.Gender != null )
					{
						// Only the exact names Male and Female map across; any other name or a
						// missing gender becomes Unknown.
						if (patientPerson.Gender.Name == "Male") p.Gender = Gender.Male; 
						else if (patientPerson.Gender.Name == "Female") p.Gender = Gender.Female; 
						else  p.Gender = Gender.Unknown;
					}
					else
					{
						p.Gender = Gender.Unknown;
					}
					if ( patientPerson.Address1 != null )
					{
						// Both address lines are joined with one space, so lines A and empty give
						// "A " with a trailing space.
						string str = String.IsNullOrEmpty(patientPerson.Address1.Address1)? "":patientPerson.Address1.Address1; 
						str += " ";
						str += String.IsNullOrEmpty(patientPerson.Address1.Address2) ? "" : patientPerson.Address1.Address2;
						p.Address.Street = str;
						p.Address.City = patientPerson.Address1.City; 
						p.Address.State = patientPerson.Address1.State; 
						p.Address.ZipCode = patientPerson.Address1.Zip; 
						p.Address.Country = patientPerson.Address1.Country; 
					}
					if ( patientPerson.Phone1 != null )
					{
						p.ContactInfo.Phone1 = patientPerson.Phone1.PhoneNumber; 
					}

                    p.ContactInfo.Email = patient.Person.Email1;

                    if ( patient.Person.PrimaryRace !=null )
					{
						// Race maps by exact name; any unlisted name or a missing race gives
						// Unknown.
						if (patient.Person.PrimaryRace.Name=="American-Indian") p.Race = EthnicCode.AmericanIndian;
						else if (patient.Person.PrimaryRace.Name=="Asian") p.Race = EthnicCode.Asian;
						else if (patient.Person.PrimaryRace.Name=="Black") p.Race = EthnicCode.Black;
						else p.Race = EthnicCode.Unknown;						
					}
					else
					{
						p.Race = EthnicCode.Unknown;
					}

					mdwobj.Login(m_username, m_password);
					mdwobj.AddPatient(p); 
					// The new record is selected by the same number so RecordTest below applies to
					// it.
					mdwobj.SelectPatient (patient.ExternalID.ToString()); 
				}
				
				try
				{
					// A failure here is shown but does not stop Import; the report folder is still
					// scanned.
					mdwobj.RecordTest(CcBase.TestType.ABPM);
				}
				catch ( System.Exception e )
				{
					ExceptionUI.DisplayException( e );
				}
				

                xmlnode2 = docElement.SelectSingleNode("//welch/WAPATH");
				DirectoryInfo dir = new DirectoryInfo(	xmlnode2.FirstChild.Value);						
				// Create does nothing when the folder already exists and otherwise makes it, so
				// the later GetFiles call finds a directory.
				dir.Create();

				string fileExtension;
				xmlnode2 = docElement.SelectSingleNode("//welch/FILEEXTENSION");
				if (xmlnode2 != null && xmlnode2.FirstChild != null && !String.IsNullOrEmpty(xmlnode2.FirstChild.Value))
				{
					fileExtension = xmlnode2.FirstChild.Value;
				}
				else
				{
					// The extension serves both as the search pattern and, with a leading dot, as
					// the attachment content type.
					fileExtension = "TIF";
				}
				string reportFilename = FileAttach(ref attachmentInfos, ref attachmentInfo, dir, fileExtension);
			}
			catch(System.Exception ex)
			{
				ExceptionUI.DisplayException( ex );
				return false;
			}
			finally
			{
				// Runs on success and on failure, so the external programs are closed whenever the
				// try block was entered.
				if (arrProcesses.Length != 0 && !arrProcesses[0].HasExited)
				{
					arrProcesses[0].Kill();
				}
				if (process != null && !process.HasExited)
				{
					process.Kill();
				}
			}
			// attachmentInfos stays null when no file matched, giving false.
			return attachmentInfos != null;
		}

		#endregion

		#region S4.IAddInAttachment Members

		/// <summary>
		/// After a fixed ten-second wait, scans the folder for files whose name contains an
		/// underscore, the patient's ExternalID, another underscore and the current test time as a
		/// 14-digit yyyyMMddHHmmss stamp; for ID 42 that is "_42_" followed by the stamp. The
		/// return value is the last name scanned, whether or not it matched.
		/// </summary>
		private string FileAttach(ref IAddIn_AttachmentInfo[] attachmentInfos, ref IAddIn_AttachmentInfo attachmentInfo,DirectoryInfo dir,string fileExtension)
		{
		    string fileName;

			fileName = "";

			System.Threading.Thread.Sleep(TimeSpan.FromSeconds(10));
			FileInfo[] fi =dir.GetFiles("*."+fileExtension);
			foreach(FileInfo info in fi)
			{
				fileName =info.Name;
				string sdate = mdwobj.CurrentTest().DateTime.ToString("yyyyMMddHHmmss");
				if(fileName.IndexOf("_"+patient.ExternalID+"_"+sdate) >-1)
				{
					// The stored name is built from the ID and stamp, not from the file on disk.
					attachmentInfo.filename = string.Format("ABPM_{0}_{1}", patient.ExternalID, sdate);
					attachmentInfo.contentType = "." + fileExtension;
					long numBytes = info.Length;
					FileStream fStream = new FileStream(info.FullName, FileMode.Open, FileAccess.Read);
					BinaryReader br = new BinaryReader(fStream);
					byte[] data = br.ReadBytes((int)numBytes);
					attachmentInfo.buffer = data;
					attachmentList.Add(attachmentInfo);
					// The array is rebuilt after every add, so it holds all matches found so far.
					attachmentInfos = (IAddIn_AttachmentInfo[])attachmentList.ToArray(typeof(IAddIn_AttachmentInfo));
					
					
                    fStream.Close();
					// The file is deleted after being read so a later Import cannot attach it
					// again.
					info.Delete();
				}
			}
			return fileName;
		}

		/// <summary>
		/// Viewing attachments is not supported and always throws.
		/// </summary>
		public void Display(ref IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified)
		{
			throw new NotImplementedException("The Display method has not been implemented for " + GetType(), null);
		}

		#endregion

		#region Load Methods
		/// <summary>
		/// Copies the test's ID, time, user, location, comment, latest interpretation and
		/// confirmation state into the fields; nothing changes when m_T is null.
		/// </summary>
		private void LoadValues()
		{
			if( m_T != null )
			{
				IPersistent2 iP = (IPersistent2) m_T;
				m_TestID = iP.GetIdAsString();
				m_Recorded = m_T.DateTime;

				if( m_T.RecordedBy != null )
					m_RecordedBy = ((IUser) m_T.RecordedBy).UserName;
				
				if( m_T.Location != null )
					m_Location = ((ILocation) m_T.Location).Name;
				
				m_Comment = m_T.Comment;
				
				// The last entry in the list is taken as the current interpretation; an empty list
				// leaves the field empty.
				if( m_T.Interpretations.Count > 0 )
					m_Interpretation = ((IInterpretation) m_T.Interpretations[m_T.Interpretations.Count - 1]).Text;

				
				m_Confirmed = m_T.Confirmed();

				CcBase.TestType cTestType = m_T.TestType;
				
				if( cTestType == CcBase.TestType.ABPM )
				{
					m_TestType = "ABP";
					// Only ABPM tests are rewrapped as the ABP-specific COM type and given to
					// ABPTestClass; others get the type "UNK" and no ABP value.
					m_ABP = new ABPTestClass( (CcAbp.ABPClass) Marshal.CreateWrapperOfType( m_T, typeof(CcAbp.ABPClass) ) );
				}
				else
				{
					m_TestType = "UNK";
				}
			}
		}
		#endregion
		/// <summary>
		/// Returns nullval unchanged, otherwise integer division truncating toward zero: Scale(125,
		/// 10, -1) gives 12 and Scale(-1, 10, -1) gives -1; a factor of zero throws unless val
		/// equals nullval.
		/// </summary>
		private int Scale(int val,int factor,int nullval)
		{
			int tmp = nullval;
			if( val != nullval )
			{
				tmp = val/factor;
			}
			return tmp;
		}
		
		private String SplitJoinDateForm(String sDate)
		{
			// Empty, null or MinValue-looking text gives ""; otherwise the parsed date is shifted
			// by GetDayLightTime and written as yyyyMMdd, padding month 3 and day 7 to 03 and 07.
			if(sDate!="" && sDate!=null && sDate.IndexOf("1/1/0001")==-1)
			{

				DateTime rawDate = GetDayLightTime(DateTime.Parse(sDate));
				string sFinal;
				string sYear = rawDate.Year.ToString();
				string sMonth = rawDate.Month.ToString();
				if(sMonth.Length==1)
					sMonth ="0"+sMonth;
				string sDay = rawDate.Day.ToString();
				if(sDay.Length == 1)
					sDay = "0"+sDay;
				sFinal = sYear + sMonth + sDay;
				return sFinal;
			}
			else
			{
				return "";
			}
				
			
		}
		
		/// <summary>
		/// Adds the local UTC offset for RawDate, then adds one hour when now is in daylight time
		/// and RawDate is not, or subtracts one hour in the reverse case, with both judged by the
		/// fixed rule in GetDayLightDateRange; when both match, the offset alone is added, so an
		/// offset of -5 hours moves RawDate back 5 hours.
		/// </summary>
		private DateTime GetDayLightTime(DateTime RawDate)
		{
			DateTime oReturnDate;
			DateTime[] myDaylightDateRange = GetDayLightDateRange(System.DateTime.Now.Year);
			DaylightTime TodayDaylightTime = new DaylightTime(myDaylightDateRange[0], myDaylightDateRange[1], new TimeSpan(1, 0, 0));
			myDaylightDateRange = GetDayLightDateRange(RawDate.Year);
			DaylightTime oRawDaylightTime = new DaylightTime(myDaylightDateRange[0], myDaylightDateRange[1], new TimeSpan(1, 0, 0));
			if (TimeZone.IsDaylightSavingTime(System.DateTime.Now, TodayDaylightTime))
			{
				if (TimeZone.IsDaylightSavingTime(RawDate, oRawDaylightTime))
				{
					oReturnDate = RawDate.Add(TimeZone.CurrentTimeZone.GetUtcOffset(RawDate));
				}
				else
				{
					oReturnDate = RawDate.Add(TimeZone.CurrentTimeZone.GetUtcOffset(RawDate) + new TimeSpan(1, 0, 0));
				}
			}
			else if (TimeZone.IsDaylightSavingTime(RawDate, oRawDaylightTime))
			{
				oReturnDate = RawDate.Add(TimeZone.CurrentTimeZone.GetUtcOffset(RawDate) - new TimeSpan(1, 0, 0));
			}
			else
			{
				oReturnDate = RawDate.Add(TimeZone.CurrentTimeZone.GetUtcOffset(RawDate));
			}
			
			return oReturnDate;
		}
		
		/// <summary>
		/// Returns the start and end Sundays at midnight, each found in at most six one-day steps,
		/// as the range the caller wraps in a one-hour DaylightTime.
		/// </summary>
		public DateTime[] GetDayLightDateRange(int iYear)
		{
			// Find the start of DST: the first Sunday of April
			DateTime oDSTStartDate = new DateTime(iYear, 4, 1);
			while (oDSTStartDate.DayOfWeek != DayOfWeek.Sunday)
			{
				oDSTStartDate = oDSTStartDate.Add(new TimeSpan(1, 0, 0, 0));
			}
			// Find the end of DST: the last Sunday of October
			DateTime oDSTEndDate = new DateTime(iYear, 10, 31);
			while (oDSTEndDate.DayOfWeek != DayOfWeek.Sunday)
			{
				oDSTEndDate = oDSTEndDate.Subtract(new TimeSpan(1, 0, 0, 0));
			}
			return new DateTime[] { oDSTStartDate, oDSTEndDate };
		} 
    }                 
}
