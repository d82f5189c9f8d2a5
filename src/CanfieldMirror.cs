/*
 * Links the current patient to the Canfield Mirror SDK. Import and Display each build a new SDK
 * helper, open the SDK, build a one-row patient table, and find or create the matching Canfield
 * patient through an HL7 id map before the chart opens. Import then writes a small text file and
 * returns its bytes as one attachment that names the Canfield id. The patient arrives through the
 * Patient, Visit or Appointment setter and must be set first. InitDb, AssignCanFieldPatient,
 * FindORCreateCanFieldPatient and OpenCanFieldEditor share the table and dataRowPatient and must
 * run in that order.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Data;

using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;

using cyviRix.Prm.AddIns.CanfieldSdkApp;

using Neo.Core;

using cyviRix.Framework.Interfaces;

using cyviRix.Prm.Client.Data;

namespace cyviRix.Prm.AddIns
{
	public class CanfieldMirror : cyviRix.Prm.AddIns.CanfieldSdkApp.CanfieldSdkHelper, IAddInAttachment, IAddInVisit, IAddInAppointment, IAddInPatient
	{
		/// <summary>
		/// Set through the Patient, Visit or Appointment setters; AssignCanFieldPatient reads it
		/// and FindORCreateCanFieldPatient uses its PersonUid.
		/// </summary>
		private cyviRix.Prm.BusinessObject.Patient patient=null;
		private cyviRix.Prm.BusinessObject.Visit visit=null;

		/// <summary>
		/// The row in the Canfield layout; it is made from table but never added to its Rows.
		/// </summary>
		private System.Data.DataRow dataRowPatient = null;
		private System.Data.DataTable table = null;
		
		/// <summary>
		/// Recreated on every Import and Display call; all SDK calls except TryLoadCanfieldPatient
		/// go through it.
		/// </summary>
		private cyviRix.Prm.AddIns.CanfieldSdkApp.CanfieldSdkHelper sdkHelper = null;

		private string canfieldPatientID=string.Empty;
		private ArrayList attachmentInfos_local;

		private DirectoryInfo _dirInfo;
		private bool isSDKOpen = false;

		public CanfieldMirror()  : base ("Dralano", "V.1.0")
		{
		}

		#region IAddInAttachment Members

		/// <summary>
		/// Returns true with a single attachment only when the SDK opens. It returns false after a
		/// dialog when the SDK is unavailable or fails to start, or when any later step throws.
		/// </summary>
		public bool Import(out IAddIn_AttachmentInfo[] attachmentInfos,ref Guid attachmentTypeUid,out bool includeInSummary,out System.Collections.Generic.Dictionary<string, object> structuredData)
		{

			attachmentInfos=null;
			includeInSummary = false;
			structuredData = null;
			attachmentInfos_local = new ArrayList();

			try
			{
				// A new helper each call means no SDK state carries over from an earlier Import or
				// Display.
				sdkHelper = new cyviRix.Prm.AddIns.CanfieldSdkApp.CanfieldSdkHelper("TestApp", "1.0.0");
				isSDKOpen = OpenCanFieldSDK();
				if (isSDKOpen)
				{
					//initialize the canfied patient database
					InitDb();

					//assign our values to the canfield database
					AssignCanFieldPatient(patient);

					//Check to see if he already exists in canfield, create him if he does not
					//This has to be called before OpenCanFieldEditor
					FindORCreateCanFieldPatient();

					//Open up the canfield mirror chart
					OpenCanFieldEditor();

					//Need to make a dump thing
					CreateDummyFile();
					byte[] data = ReadDummyFile();

					IAddIn_AttachmentInfo attachment = new IAddIn_AttachmentInfo();
					// CanfieldId is read back from the row; if no HL7 partner named Canfield
					// exists it stays DBNull, and the name becomes "CanfieldMirror - " with
					// nothing after it.
					attachment.filename = "CanfieldMirror - " + dataRowPatient["CanfieldId"].ToString();
					// The buffer holds only the text file's bytes, so the attachment works as a
					// pointer to the Canfield patient rather than holding chart data.
					attachment.contentType = "Canfield";
					attachment.buffer = data;
					attachmentInfos_local.Add(attachment);
					// ToArray with the element type gives a typed array, here of length one.
					attachmentInfos = (IAddIn_AttachmentInfo[])attachmentInfos_local.ToArray(typeof(IAddIn_AttachmentInfo));
					return true;
				}
				else
				{
					// Reached when CanfieldSdkAvailable is false or opening raised
					// SdkInitializeException.
					MessageBox.Show("Not able to start Canfield - Mirror  application.  Please make sure you have installed their software.");
					return false;
				}
			}
			catch(Exception Ex)
			{
				// Catches everything else, for example a NullReferenceException in
				// AssignCanFieldPatient when no patient was set, or a missing file in
				// ReadDummyFile.
				MessageBox.Show("Not able to start Canfield - Mirror  application.  Please make sure you have installed their software." + Environment.NewLine + Ex.Message);
				return false;
			}

		}

		/// <summary>
		/// Runs the same open sequence as Import without its try block, so exceptions other than
		/// the SDK's handled ones reach the caller. It ignores the attachment buffer and readOnly,
		/// and always reports modified as false.
		/// </summary>
		public void Display(ref IAddIn_AttachmentInfo attachmentInfo,bool readOnly,out bool modified)
		{
			modified=false;

			sdkHelper = new cyviRix.Prm.AddIns.CanfieldSdkApp.CanfieldSdkHelper("TestApp", "1.0.0");
			isSDKOpen = OpenCanFieldSDK();
			if(isSDKOpen)
			{
				//initialize the canfied patient database
				InitDb();

				//assign our values to the canfield database
				AssignCanFieldPatient(patient);

				//Check to see if he already exists in canfield, create him if he does not
				//This has to be called before OpenCanFieldEditor
				FindORCreateCanFieldPatient();

				//Open up the canfield mirror chart
				OpenCanFieldEditor();
			}

		}

		//Find the canfield patient, or create him if we can not find him.
		private void FindORCreateCanFieldPatient()
		{
			// A separate object context is used, so the only change it saves is the new HL7 id
			// map.
			using(ObjectContext context
					   = cyviRix.Framework.NeoWrapper.ObjectContextFactory.CreateDefaultObjectContext(PrmApplication.RuntimeContext.Server,
							   null))
			{		

				HL7PartnerFactory hl7Factory = new HL7PartnerFactory(context);
				// The Canfield partner record is what ties patients to Canfield ids; if none
				// exists, the row gets no id and nothing is created or saved.
				HL7Partner hl7Partner = hl7Factory.FindFirst("ExternalId = {0}",new object[]{"Canfield"});
				HL7IdMap hl7Map = null;

				if(hl7Partner != null)
				{
					//Lets find the patient
					HL7IdMapFactory hl7MapFactory = new HL7IdMapFactory(context);
					// The map is keyed by the patient's PersonUid together with the partner uid,
					// so a patient has at most one lookup per partner here.
					hl7Map = hl7MapFactory.FindFirst("InternalUid = {0} AND HL7PartnerUid = {1}",new object[]{this.patient.PersonUid,hl7Partner.HL7PartnerUid});
					if(hl7Map != null)
					{
						//patient exists
						//Sync the data with canField so we have all the required items for the canfield editor
						dataRowPatient["CanfieldId"] = hl7Map.ExternalId;
						dataRowPatient["CanfieldDb"] = hl7Map.MapType;

						// Loads the Canfield patient with the filled row through the inherited
						// helper base rather than through sdkHelper.
						CANFIELDSDKLib.CanfieldSDKPatient canfieldPatient = TryLoadCanfieldPatient(this.dataRowPatient);
					}
					else
					{
						//the patient is not in the canfield database.  Lets create him.
						if(!CreateCanFieldPatient())
						{
							// Creation failed and its dialog has already been shown, so no map is
							// saved and the next call tries to create the patient again.
							return;
						}

						//Form the new relationship
						hl7Map = hl7MapFactory.CreateObject();
						hl7Map.HL7Partner = hl7Partner;
						hl7Map.InternalUid = patient.PersonUid;
						// The id and database are read from the row after AddCanfieldPatient,
						// which received the row by ref.
						hl7Map.MapType = this.dataRowPatient["CanfieldDb"].ToString();
						hl7Map.ExternalId =this.dataRowPatient["CanfieldId"].ToString();

						// Saving the map lets later calls take the lookup branch instead of
						// creating a duplicate Canfield patient.
						context.SaveChanges();
					}
				}	
			}
		}

		//Read our dummy file
		private byte[] ReadDummyFile()
		{
			// The path uses the current directory at call time, so it must match the directory
			// CreateDummyFile used just before.
			string sPath = Directory.GetCurrentDirectory();
			_dirInfo = new DirectoryInfo(sPath);

			//Pull in the File
			byte[] fileContents = new byte[0];
			// FileShare.ReadWrite lets the file open even while another handle still has it open.
			FileStream fileStream = new System.IO.FileStream(string.Format(@"{0}\Canfield\CanfieldTest.TXT", _dirInfo.FullName),System.IO.FileMode.Open,System.IO.FileAccess.Read,System.IO.FileShare.ReadWrite);
			fileContents = new byte[fileStream.Length];
			// The whole file is read in one call; with the line CreateDummyFile writes, this is 15
			// bytes ("Canfield TEST" plus CR LF, UTF-8 without a BOM).
			fileStream.Read(fileContents,0,(int) fileStream.Length);
			fileStream.Close();

			return fileContents;
		}

		//Create a dummy file
		private void CreateDummyFile()
		{
			string sPath = Directory.GetCurrentDirectory();
			_dirInfo = new DirectoryInfo(sPath);
			DirectoryInfo dirInfo2 = null;

			//Check if we have ever created this file
			if(!System.IO.Directory.Exists(_dirInfo?.ToString() + "\\Canfield"))
			{
				//Create a new file
				dirInfo2 = _dirInfo.CreateSubdirectory(@"Canfield");
			}

			//Save the file
			FileStream fileStream = new System.IO.FileStream(string.Format(@"{0}\Canfield\CanfieldTest.TXT", _dirInfo.FullName),System.IO.FileMode.Create,System.IO.FileAccess.Write);
			StreamWriter streamWriter = new StreamWriter(fileStream);
			streamWriter.WriteLine("Canfield TEST");
			streamWriter.Close();
			fileStream.Close();		
		}

		
		private void OpenCanFieldEditor()
		{
			// The chart opens only for a row the helper accepts. Otherwise nothing happens and no
			// message is shown.
			if(sdkHelper.IsValidCanfieldPatient(this.dataRowPatient))
			{
				try
				{
					sdkHelper.OpenCanfieldChart(this.dataRowPatient);
				}
				catch(CanfieldSdkHelper.SdkException ex)
				{
					// Only SdkException is caught; other exceptions go up to Import's handler or
					// to Display's caller.
					MessageBox.Show(ex.Message, "Integration Error");
				}
			}
		}

		/// <summary>
		/// Returns false when the SDK is unavailable or its start throws SdkInitializeException.
		/// Any other exception from OpenCanfieldSdk propagates.
		/// </summary>
		private bool OpenCanFieldSDK()
		{
			bool returnValue;
			if(sdkHelper.CanfieldSdkAvailable)
			{
				try
				{
					sdkHelper.OpenCanfieldSdk();
					Console.WriteLine(@"SDK opened successfully");
					returnValue = true;
				}
				catch(CanfieldSdkHelper.SdkInitializeException k)
				{
					Console.WriteLine("Integration Error " + k.Message);
					returnValue = false;
				}
			}
			else
			{
				return false;
			}

			return returnValue;

		}

		//Initialize our Database.  The same set up is used for the initializing the canfield 
		private void InitDb()
		{
			// Each call builds a fresh 17-column schema, and these names are the keys
			// AssignCanFieldPatient and FindORCreateCanFieldPatient write to. DOB is the only
			// DateTime column; all the others are strings.
			table = new DataTable();

			DataColumn dtField = new DataColumn();
			dtField.DataType = typeof(System.String);
			dtField.ColumnName = "CanfieldId";
			table.Columns.Add(dtField);

			//This is dralano
			dtField = new DataColumn();
			dtField.DataType = typeof(System.String);
			dtField.ColumnName = "CanfieldDb";
			table.Columns.Add(dtField);

			dtField = new DataColumn();
			dtField.DataType = typeof(System.String);
			dtField.ColumnName = "LastName";
			table.Columns.Add(dtField);

			dtField = new DataColumn();
			dtField.DataType = typeof(System.String);
			dtField.ColumnName = "FirstName";
			table.Columns.Add(dtField);

			dtField = new DataColumn();
			dtField.DataType = typeof(System.String);
			dtField.ColumnName = "Middle";
			table.Columns.Add(dtField);

			dtField = new DataColumn();
			dtField.DataType = typeof(System.String);
			dtField.ColumnName = "MRN";
			table.Columns.Add(dtField);

			dtField = new DataColumn();
			dtField.DataType = typeof(System.DateTime);
			dtField.ColumnName = "DOB";
			table.Columns.Add(dtField);


			dtField = new DataColumn();
			dtField.DataType = typeof(System.String);
			dtField.ColumnName = "Race";
			table.Columns.Add(dtField);

			dtField = new DataColumn();
			dtField.DataType = typeof(System.String);
			dtField.ColumnName = "Address1";
			table.Columns.Add(dtField);

			dtField = new DataColumn();
			dtField.DataType = typeof(System.String);
			dtField.ColumnName = "Address2";
			table.Columns.Add(dtField);

			dtField = new DataColumn();
			dtField.DataType = typeof(System.String);
			dtField.ColumnName = "City";
			table.Columns.Add(dtField);

			dtField = new DataColumn();
			dtField.DataType = typeof(System.String);
			dtField.ColumnName = "State";
			table.Columns.Add(dtField);

			dtField = new DataColumn();
			dtField.DataType = typeof(System.String);
			dtField.ColumnName = "PostalCode";
			table.Columns.Add(dtField);

			dtField = new DataColumn();
			dtField.DataType = typeof(System.String);
			dtField.ColumnName = "Phone";
			table.Columns.Add(dtField);

			dtField = new DataColumn();
			dtField.DataType = typeof(System.String);
			dtField.ColumnName = "Phone2";
			table.Columns.Add(dtField);

			dtField = new DataColumn();
			dtField.DataType = typeof(System.String);
			dtField.ColumnName = "SSN";
			table.Columns.Add(dtField);

			dtField = new DataColumn();
			dtField.DataType = typeof(System.String);
			dtField.ColumnName = "Gender";
			table.Columns.Add(dtField);

		}

		//Our canfield patient data
		//Map our patient information to the canfield databaes
		public void AssignCanFieldPatient(cyviRix.Prm.BusinessObject.Patient patient)
		{
			// Uses the parameter, not the field. Columns without a source value (race, address,
			// phones, gender, and both Canfield ids) stay DBNull.
			this.dataRowPatient = table.NewRow();
			this.dataRowPatient["LastName"] = patient.Person.LastName;
			this.dataRowPatient["FirstName"] = patient.Person.FirstName;
			this.dataRowPatient["Middle"] = patient.Person.MiddleName;
			this.dataRowPatient["MRN"] = patient.MedicalRecordNumber;
			this.dataRowPatient["DOB"] = patient.Person.Birthdate;
			this.dataRowPatient["SSN"] = patient.Person.SocialSecurityNumber;

			if(patient.Person.PrimaryRace != null)
			{
				this.dataRowPatient["Race"] = patient.Person.PrimaryRace.Name;
			}

			if(patient.Person.Address1 != null)
			{
				this.dataRowPatient["Address1"] = patient.Person.Address1.Address1; ;
				this.dataRowPatient["Address2"] = patient.Person.Address1.Address2;
				this.dataRowPatient["City"] = patient.Person.Address1.City;
				this.dataRowPatient["State"] = patient.Person.Address1.State;
				this.dataRowPatient["PostalCode"] = patient.Person.Address1.Zip;
			}

			if(patient.Person.Phone1 != null)
			{
				this.dataRowPatient["Phone"] = patient.Person.Phone1.PhoneNumber;
				// Phone2 is copied only when Phone1 exists, so a patient with only a second phone
				// gets neither column filled.
				if(patient.Person.Phone2 != null)
				{
					this.dataRowPatient["Phone2"] = patient.Person.Phone2.PhoneNumber;
				}
			}

			if(patient.Person.Gender != null)
			{
				this.dataRowPatient["Gender"] = patient.Person.Gender.Name;
			}

		}


		private bool CreateCanFieldPatient()
		{
			try
			{
				// The field is passed by ref, so the helper can fill or replace the row that
				// FindORCreateCanFieldPatient reads afterwards.
				sdkHelper.AddCanfieldPatient(ref dataRowPatient);
				return true;
			}
			catch(CanfieldSdkHelper.SdkDataUpdateException ex)
			{
				MessageBox.Show(ex.Message, "Integration Error");
				return false;
			}
		}
		#endregion

		#region IAddInVisit Members

		public cyviRix.Prm.BusinessObject.Visit Visit
		{
			get{ return this.visit; }
			set
			{ 
				// Setting a visit also sets the patient from it; setting null clears the visit but
				// keeps the current patient.
				this.visit=value;
				if(this.visit!=null)
				{
					this.patient = this.visit.Patient;
				}
			}
		}

		#endregion

		#region IAddInAppointment Members

		public cyviRix.Prm.BusinessObject.Appointment Appointment
		{
			// The getter always returns null; the setter is kept only for the patient it carries.
			get{ return null; }
			set
			{
				if(value!=null)
				{
					// A null appointment leaves the current patient unchanged.
					this.patient = value.Patient;
				}
			}
		}

		#endregion

		#region IAddInPatient Members

		public cyviRix.Prm.BusinessObject.Patient Patient
		{
			get { return this.patient; }
			set { this.patient=value; }
		}
		#endregion

		#region IAddIn Members

		public void Init(cyviRix.Prm.BusinessObject.ListAddIn addIn,System.Windows.Forms.IWin32Window parent)
		{

		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
		}

		#endregion


	}
}
