// Stand-in for the EHR client's business objects that the launchers and DME Hub read and write
// (cyviRix.Prm.BusinessObject): visit billing and provider data, insurance views, the user view,
// product parameters, and attachment groups with their approvals. Plain in-memory rows.
using System;
using System.Collections.Generic;
using System.Linq;
using Neo.Core;

namespace Neo.Core {
	public enum SortDirection { Asc, Desc, Ascending = Asc, Descending = Desc }
}

namespace cyviRix.Prm.BusinessObject {
	public partial class Visit {
		public Guid ServiceSiteUid => ServiceSite?.RowUid ?? Guid.Empty;
		public ListServiceSite ServiceSite { get; set; }
		public Provider Provider { get; set; }
		public Account Account { get; set; }
		public VisitDiagnosisList VisitDiagnosisVisit { get; } = new VisitDiagnosisList();
	}

	public partial class Person {
		public Account MainAccount { get; set; }
	}

	public partial class ListServiceSite : EntityObject {
		public string Name { get; set; }
		public string ExternalID { get; set; }
		public Address Address { get; set; }
		public Phone Phone1 { get; set; }
		public Phone Phone2 { get; set; }
		public List<Phone> Phones { get; } = new List<Phone>();

		public Phone GetPhoneByType(string type) {
			return Phones.FirstOrDefault(p => string.Equals(p.PhoneType, type, StringComparison.OrdinalIgnoreCase));
		}
	}

	public partial class Provider : EntityObject {
		public Guid ProviderUid { get => RowUid; set => RowUid = value; }
		public Person Person { get; set; }
		public string NPI { get; set; }
		public string ExternalID { get; set; }
		public ListServiceSite DefaultServiceSite { get; set; }
	}

	public partial class VisitDiagnosis : EntityObject {
		public string Code { get; set; }
		public int DisplayOrder { get; set; }
	}

	public partial class VisitDiagnosisList : List<VisitDiagnosis> {
		/// <summary>The diagnoses ordered by the named property.</summary>
		public IEnumerable<VisitDiagnosis> GetSortedList(string property, SortDirection direction) {
			Func<VisitDiagnosis, object> key = d => typeof(VisitDiagnosis).GetProperty(property).GetValue(d, null);
			return direction == SortDirection.Asc ? this.OrderBy(key).ToList() : this.OrderByDescending(key).ToList();
		}
	}

	/// <summary>The patient's billing account with its insurances by rank (1 primary, 2 secondary).</summary>
	public partial class Account : EntityObject {
		public string Name { get; set; }
		public List<ViewPersonInsurance> Insurances { get; } = new List<ViewPersonInsurance>();

		public ViewPrimaryInsurance ViewPrimaryInsurance {
			get {
				ViewPersonInsurance i = GetInsurance(NeoDate.Today, 1);
				return i == null ? null : new ViewPrimaryInsurance {
					InsuranceCarrierName = i.InsuranceCarrier, PlanMemberID = i.PlanMemberID, InsuredName = i.InsuredName,
					InsuredRelation = i.InsuredRelationship, InsurancePlanName = i.InsurancePlan, PlanGroupID = i.PlanGroupID, InsurancePhoneNumber = i.PhoneNumber
				};
			}
		}

		/// <summary>The insurance of that rank in force on the date.</summary>
		public ViewPersonInsurance GetInsurance(NeoDate date, int rank) {
			DateTime day = date.HasValue ? (DateTime)date : DateTime.Today;
			return Insurances.FirstOrDefault(i => i.Rank == rank && (!i.EffectiveDate.HasValue || (DateTime)i.EffectiveDate <= day) && (!i.ExpirationDate.HasValue || (DateTime)i.ExpirationDate >= day));
		}
	}

	public partial class ViewPrimaryInsurance {
		public string InsuranceCarrierName { get; set; }
		public string PlanMemberID { get; set; }
		public string InsuredName { get; set; }
		public string InsuredRelation { get; set; }
		public string InsurancePlanName { get; set; }
		public string PlanGroupID { get; set; }
		public string InsurancePhoneNumber { get; set; }
	}

	public partial class ViewPersonInsurance {
		public int Rank { get; set; }
		public NeoDate EffectiveDate { get; set; }
		public NeoDate ExpirationDate { get; set; }
		public string InsuranceCarrier { get; set; }
		public string PlanMemberID { get; set; }
		public string InsuredName { get; set; }
		public string InsuredRelationship { get; set; }
		public string InsurancePlan { get; set; }
		public string PlanGroupID { get; set; }
		public string PhoneNumber { get; set; }
	}

	/// <summary>The user list's view row; its uid is the user's.</summary>
	public partial class ViewFindUser : EntityObject {
		public string FullName { get; set; }
		public string ExternalID { get; set; }
		public string Login { get; set; }
	}

	public partial class ListProductParameter : EntityObject {
		public string ParameterName { get; set; }
		public string StringValue { get; set; }
	}

	public partial class ListProductParameterFactory : EntityFactory<ListProductParameter> {
		public ListProductParameterFactory(ObjectContext context) : base(context) { }
	}

	public static partial class SystemGuid {
		public static readonly Guid AttachmentTypeAssessmentForms = new Guid("6a1f3c52-0000-4000-8000-000000000002");
	}

	/// <summary>A stored file.</summary>
	public partial class Attachment : EntityObject {
		public Guid AttachmentUid { get => RowUid; set => RowUid = value; }
		public string FileName { get; set; }
		public byte[] Data { get; set; }
	}

	public partial class AttachmentAttachmentGroup : EntityObject {
		public Guid AttachmentUid => Attachment.AttachmentUid;
		public Attachment Attachment { get; set; }
	}

	public partial class AttachmentGroup : EntityObject {
		public Guid AttachmentGroupUid { get => RowUid; set => RowUid = value; }
		public string Description { get; set; }
		public Guid AttachmentTypeUid { get; set; }
		public List<AttachmentAttachmentGroup> AttachmentAttachmentGroup { get; } = new List<AttachmentAttachmentGroup>();
	}

	/// <summary>Links an attachment group to a person and, optionally, a visit.</summary>
	public partial class RelAttachmentGroup : EntityObject {
		public Guid RelAttachmentGroupUid { get => RowUid; set => RowUid = value; }
		public AttachmentGroup AttachmentGroup { get; set; }
		public Guid PersonUid { get; set; }
		public Guid VisitUid { get; set; }
		public bool Completed { get; private set; }

		/// <summary>A new group holding one attachment with the data, in the context.</summary>
		public static RelAttachmentGroup CreateAttachment(ObjectContext context, string description, string fileName, Guid attachmentTypeUid, byte[] data) {
			Attachment attachment = context.Add(new Attachment { FileName = fileName, Data = data });
			AttachmentGroup group = context.Add(new AttachmentGroup { Description = description, AttachmentTypeUid = attachmentTypeUid });
			group.AttachmentAttachmentGroup.Add(context.Add(new AttachmentAttachmentGroup { Attachment = attachment }));
			return context.Add(new RelAttachmentGroup { AttachmentGroup = group });
		}

		/// <summary>Ends the update: the rows are saved.</summary>
		public void UpdateCompleted(object updateContext) {
			Context.SaveChanges();
			Completed = true;
		}
	}

	/// <summary>The user-defined fields of an attachment group.</summary>
	public partial class UDFAttachmentGroup : EntityObject {
		public RelAttachmentGroup RelAttachmentGroup { get; set; }
		public bool Completed { get; private set; }

		public static UDFAttachmentGroup CreateUpdateFromRelAttachmentGroup(RelAttachmentGroup relAttachmentGroup) {
			return relAttachmentGroup.Context.Add(new UDFAttachmentGroup { RelAttachmentGroup = relAttachmentGroup });
		}

		public void UpdateCompleted(object updateContext) {
			Context.SaveChanges();
			Completed = true;
		}
	}

	/// <summary>Who approved an attachment and when; its uid is the attachment's.</summary>
	public partial class AttachmentApproval : EntityObject {
		public Guid AttachmentUid => RowUid;
		public Guid ApprovedByUserPRMUid { get; set; }
		public NeoDate ApprovedDate { get; set; }
	}
}
