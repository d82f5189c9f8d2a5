// Stand-in for the EHR client's business objects (cyviRix.Prm.BusinessObject): plain in-memory rows
// of the Neo stand-in, holding the members the add-ins read.
using System;
using System.Collections.Generic;
using System.Linq;
using cyviRix.Framework.Context;
using cyviRix.Prm.Client.Data;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject {
	/// <summary>The client's application object: its context (current user, object contexts) and the run-time session.</summary>
	public static partial class PrmApplication {
		public static PrmApplicationContext ApplicationContext { get; } = new PrmApplicationContext();
		public static PrmRuntimeContext RuntimeContext { get; } = new PrmRuntimeContext();
	}

	/// <summary>The configured add-in row: its class, data string and attachment type.</summary>
	public partial class ListAddIn : EntityObject {
		public Guid AddInUid { get => RowUid; set => RowUid = value; }
		public string Name { get; set; }
		public string Data { get; set; }
		public Guid AttachmentTypeUid { get; set; }
	}

	public partial class ListAddInFactory : EntityFactory<ListAddIn> {
		public ListAddInFactory(ObjectContext context) : base(context) { }
	}

	public partial class ListGender : EntityObject {
		public string Name { get; set; }
		public string ANSICode { get; set; }
	}

	public partial class ListRace : EntityObject {
		public string Name { get; set; }
		public string ANSICode { get; set; }
	}

	public partial class Phone : EntityObject {
		public string PhoneType { get; set; }
		public string PhoneNumber { get; set; }
	}

	public partial class Address : EntityObject {
		public string Address1 { get; set; }
		public string Address2 { get; set; }
		public string City { get; set; }
		public string State { get; set; }
		public string Zip { get; set; }
		public string Country { get; set; }
	}

	public partial class Person : EntityObject {
		public Guid PersonUid { get => RowUid; set => RowUid = value; }
		public string FirstName { get; set; }
		public string MiddleName { get; set; }
		public string LastName { get; set; }
		public string Name => LastName + ", " + FirstName;
		public string FullName => string.Join(" ", new[] { FirstName, MiddleName, LastName }.Where(s => !string.IsNullOrEmpty(s)));
		public NeoDate Birthdate { get; set; }
		public ListGender Gender { get; set; }
		public Guid GenderUid => Gender?.RowUid ?? Guid.Empty;
		public ListRace PrimaryRace { get; set; }
		public string SocialSecurityNumber { get; set; }
		public string Email1 { get; set; }
		public string Notes { get; set; }
		public Address Address1 { get; set; }
		public Phone Phone1 { get; set; }
		public Phone Phone2 { get; set; }
		public List<Phone> Phones { get; } = new List<Phone>();

		public Phone GetPhoneByType(string type) {
			return Phones.FirstOrDefault(p => string.Equals(p.PhoneType, type, StringComparison.OrdinalIgnoreCase));
		}
	}

	public partial class Patient : EntityObject {
		public Guid PatientUid { get => RowUid; set => RowUid = value; }
		public Person Person { get; set; }
		public Guid PersonUid => Person?.PersonUid ?? Guid.Empty;
		public string ExternalID { get; set; }
		public string MedicalRecordNumber { get; set; }
	}

	public partial class Appointment : EntityObject {
		public Guid AppointmentUid { get => RowUid; set => RowUid = value; }
		public Patient Patient { get; set; }
	}

	public partial class Visit : EntityObject {
		public Guid VisitUid { get => RowUid; set => RowUid = value; }
		public Patient Patient { get; set; }
		public Appointment Appointment { get; set; }
		public DateTime VisitDate { get; set; } = DateTime.Today;
		public VitalInfo Vital { get; set; } = new VitalInfo();
	}

	/// <summary>A set of vital signs, as the client stores them for a visit.</summary>
	public partial class VitalInfo {
		public int Systolic { get; set; }
		public int Diastolic { get; set; }
		public int HeartRate { get; set; }
		public int Saturation { get; set; }
		public int Respiration { get; set; }
		public double TemperatureC { get; set; }
		public double WeightKgs { get; set; }
		public double HeightCms { get; set; }
	}

	/// <summary>A graphic-note template the user can attach.</summary>
	public partial class ListGraphicNote : EntityObject {
		public string Name { get; set; }
		public string AttachmentContentType { get; set; }
	}

	public partial class ListGraphicNoteFactory : EntityFactory<ListGraphicNote> {
		public ListGraphicNoteFactory(ObjectContext context) : base(context) { }
	}

	/// <summary>A consent-form template the patient signs.</summary>
	public partial class ListConsentForm : EntityObject {
		public string Name { get; set; }
		public string Text { get; set; }
	}

	/// <summary>Fixed uids of the client's system rows.</summary>
	public static partial class SystemGuid {
		public static readonly Guid AttachmentType_Dictation = new Guid("6a1f3c52-0000-4000-8000-000000000001");
	}
}

namespace cyviRix.Prm.BusinessObject.Interfaces {
	public partial interface ICurrentUserBase {
		bool ValidateLicense(string licenseCode, System.Windows.Forms.IWin32Window owner, string addInName, string resellerName, bool flag = false);
		int GetLicenseCount(string licenseCode);
	}
}
