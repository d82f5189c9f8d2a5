// Stand-in for the EHR client's data layer as the Midmark add-ins use it (Neo.Core fetch specifications
// and qualifiers, the attachment tables and views, patient history, product parameters, practice
// settings, vital signs), in memory like the rest of stubs/Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using cyviRix.Prm.BusinessObject;
using Neo.Core.Qualifiers;

namespace Neo.Core {
	public enum GetObjectsRules { Filter_RefreshIfModified, FindOrCreate }

	public partial class PropertyComparer {
		public PropertyComparer(string property, SortDirection direction) { Property = property; Direction = direction; }
		public string Property { get; }
		public SortDirection Direction { get; }
	}

	/// <summary>What to fetch: the rows of a type that satisfy the qualifier, sorted, at most FetchLimit.</summary>
	public partial class FetchSpecification {
		public FetchSpecification() { }
		public FetchSpecification(Type entityType) { EntityType = entityType; }
		public Type EntityType { get; set; }
		public Qualifier Qualifier { get; set; }
		public int FetchLimit { get; set; }
		public PropertyComparer[] SortOrderings { get; set; }

		public EntityObjectList<T> Apply<T>(IEnumerable<T> rows) {
			IEnumerable<T> result = rows.Where(r => Qualifier == null || Qualifier.Matches(r));
			foreach (PropertyComparer order in (SortOrderings ?? new PropertyComparer[0]).Reverse())
				result = order.Direction == SortDirection.Descending ? result.OrderByDescending(r => Qualifier.Value(r, order.Property)) : result.OrderBy(r => Qualifier.Value(r, order.Property));
			if (FetchLimit > 0) result = result.Take(FetchLimit);
			return new EntityObjectList<T>(result);
		}
	}

	public partial interface IEntityObject {
		bool IsDBNullValue(string column);
		object GetProperty(string column);
	}

	public partial class EntityObject {
		public bool IsDBNullValue(string column) { return GetProperty(column) == null; }
		public object GetProperty(string column) { return GetType().GetProperty(column)?.GetValue(this, null); }
	}

	public partial class ObjectContext {
		/// <summary>The rows a fetch specification selects; raw attachments are read through their attachments.</summary>
		public object GetObjects(FetchSpecification fetch, bool refresh, GetObjectsRules rules, int timeout) {
			if (fetch.EntityType == typeof(RawAttachment)) return fetch.Apply(All<Attachment>().Select(a => new RawAttachment { Attachment = a, Context = this }));
			MethodInfo all = typeof(ObjectContext).GetMethod("All").MakeGenericMethod(fetch.EntityType);
			MethodInfo apply = typeof(FetchSpecification).GetMethod("Apply").MakeGenericMethod(fetch.EntityType);
			return apply.Invoke(fetch, new[] { all.Invoke(this, null) });
		}

		public object GetObject(FetchSpecification fetch, GetObjectsRules rules) {
			return ((IEnumerable)GetObjects(fetch, false, rules, -1)).Cast<object>().FirstOrDefault();
		}

		/// <summary>A stored procedure: LoadViewPatientHistory with its @filter XML (patient, history group, question).</summary>
		public object GetObjects(string procedure, string parameter, string value) {
			if (procedure != "LoadViewPatientHistory") throw new NotSupportedException(procedure);
			XElement filters = XElement.Parse(value);
			Func<string, Guid> filter = name => Guid.Parse((string)filters.Elements("filter").First(f => (string)f.Attribute("name") == name).Attribute("value"));
			return new EntityObjectList<ViewPatientHistory>(All<PatientHistory>()
				.Where(h => h.PatientUid == filter("PatientUid") && h.HistoryGroupUid == filter("HistoryGroupUid"))
				.SelectMany(h => h.Details).Where(d => d.QuestionUid == filter("QuestionUid"))
				.Select(d => new ViewPatientHistory { AnswerName = d.AnswerName }));
		}

		/// <summary>A named object graph: the first row of that type (LoadPracticeSettings: the practice's settings).</summary>
		public T FetchObjectGraph<T>(string name) where T : EntityObject { return All<T>().FirstOrDefault(); }
	}
}

namespace Neo.Core.Qualifiers {
	/// <summary>A Neo condition with its parameters ("A = {0} AND B != {1}"; a null parameter means "is null"), and columns that must lie in a set of values.</summary>
	public partial class Qualifier {
		string format;
		object[] parameters;
		readonly List<Tuple<string, object[]>> sets = new List<Tuple<string, object[]>>();

		public static Qualifier Format(string format, object[] parameters) { return new Qualifier { format = format, parameters = parameters }; }

		internal void AddSet(string column, object[] values) { sets.Add(Tuple.Create(column, values)); }

		public bool Matches(object row) {
			if (!Neo.Core.Condition.Matches(row, format, parameters)) return false;
			foreach (var set in sets) {
				string value = Text(Value(row, set.Item1));
				if (!set.Item2.Any(v => v == null ? value == null : string.Equals(value, Text(v), StringComparison.OrdinalIgnoreCase))) return false;
			}
			return true;
		}

		internal static object Value(object row, string column) { return row.GetType().GetProperty(column)?.GetValue(row, null); }
		static string Text(object o) { return o == null ? null : Convert.ToString(o, CultureInfo.InvariantCulture); }
	}

	public partial class DynamicQualifier {
		readonly List<Tuple<string, object[]>> sets = new List<Tuple<string, object[]>>();

		public void AppendInCondition(string column, IEnumerable values) { sets.Add(Tuple.Create(column, values.Cast<object>().ToArray())); }
		public void AppendMultipleOrCondition(string column, IEnumerable values) { AppendInCondition(column, values); }

		/// <summary>The conditions appended so far, as one qualifier (the spelling is the client's).</summary>
		public Qualifier Qualifer {
			get {
				Qualifier q = Qualifier.Format(QualifierFormat, values.ToArray());
				foreach (var set in sets) q.AddSet(set.Item1, set.Item2);
				return q;
			}
		}
	}
}

namespace cyviRix.Prm.BusinessObject {
	/// <summary>A stored attachment of a person (the attachment table); its content is Data.</summary>
	public partial class Attachment {
		public Guid PersonUid { get; set; }
		public string FileExtension { get; set; }
		public string AttachmentContentType { get; set; }
		public byte[] AttachmentData { get => Data; set => Data = value; }
		public DateTime FileDate { get; set; }
		public string IntermediateData { get; set; }
	}

	public partial class AttachmentFactory : Neo.Core.EntityFactory<Attachment> {
		public AttachmentFactory(Neo.Core.ObjectContext context) : base(context) { }
		public Neo.Core.IEntityObjectList<Attachment> Find(Neo.Core.FetchSpecification fetch) { return fetch.Apply(context.All<Attachment>()); }
	}

	/// <summary>An attachment with its content (a view over the attachment table).</summary>
	public partial class RawAttachment : Neo.Core.EntityObject {
		public Attachment Attachment { get; set; }
		public Guid AttachmentUid => Attachment.AttachmentUid;
		public byte[] AttachmentContent => Attachment.AttachmentData;
	}

	/// <summary>The attachment find view: one row per attachment.</summary>
	public partial class ViewFindAttachments : Neo.Core.EntityObject {
		public Guid AttachmentUid { get; set; }
		public Guid PersonUid { get; set; }
		public string Name { get; set; }
		public string FileExtension { get; set; }
		public DateTime Date { get; set; }
	}

	public partial class ViewFindAttachmentsFactory {
		readonly Neo.Core.ObjectContext context;
		public ViewFindAttachmentsFactory(Neo.Core.ObjectContext context) { this.context = context; }
		public Neo.Core.IEntityObjectList<ViewFindAttachments> Find(Neo.Core.FetchSpecification fetch) {
			return fetch.Apply(context.All<Attachment>().Select(a => new ViewFindAttachments { AttachmentUid = a.AttachmentUid, PersonUid = a.PersonUid, Name = a.FileName, FileExtension = a.FileExtension, Date = a.FileDate, Context = context }));
		}
	}

	public partial class ListProductParameter {
		public string XMLValue { get; set; }
		public int Inactive { get; set; }
	}

	public partial class PracticeSettings : Neo.Core.EntityObject {
		public string Name { get; set; }
		public Address MainAddress { get; set; }
	}

	public partial class ListRace {
		public int MidmarkCode { get; set; }
	}

	/// <summary>One answered questionnaire of a patient (a history group), with its answers; PatientUid is the patient's person uid.</summary>
	public partial class PatientHistory : Neo.Core.EntityObject {
		public Guid PatientUid { get; set; }
		public Guid HistoryGroupUid { get; set; }
		public DateTime ActiveDate { get; set; }
		public DateTime? InactiveDate { get; set; }
		public List<PatientHistoryDetail> Details { get; } = new List<PatientHistoryDetail>();
		public PatientHistoryDetailRelation PatientHistoryDetailPatientHistory => new PatientHistoryDetailRelation(this);
	}

	public partial class PatientHistoryDetail : Neo.Core.EntityObject {
		public Guid QuestionUid { get; set; }
		public string AnswerName { get; set; }
	}

	public partial class ViewPatientHistory : Neo.Core.EntityObject {
		public string AnswerName { get; set; }
	}

	public partial class PatientHistoryDetailRelation {
		readonly PatientHistory history;
		public PatientHistoryDetailRelation(PatientHistory history) { this.history = history; }
		/// <summary>The answers to one question: "QuestionUid = {0}".</summary>
		public Neo.Core.IEntityObjectList<PatientHistoryDetail> Find(string where, params object[] args) {
			return new Neo.Core.EntityObjectList<PatientHistoryDetail>(history.Details.Where(d => d.QuestionUid == (Guid)args[0]));
		}
	}

	/// <summary>A patient's histories.</summary>
	public partial class PatientHistoryRelation {
		readonly Patient patient;
		public PatientHistoryRelation(Patient patient) { this.patient = patient; }
		/// <summary>"HistoryGroupUid = {0} and ActiveDate &lt;= {1} and (InactiveDate = {2} or InactiveDate &gt; {3})".</summary>
		public Neo.Core.IEntityObjectList<PatientHistory> Find(string where, params object[] args) {
			DateTime activeBy = (DateTime)args[1], inactiveAfter = (DateTime)args[3];
			return new Neo.Core.EntityObjectList<PatientHistory>((patient.Context ?? new Neo.Core.ObjectContext()).All<PatientHistory>()
				.Where(h => h.PatientUid == patient.PersonUid && h.HistoryGroupUid == (Guid)args[0] && h.ActiveDate <= activeBy && (h.InactiveDate == null || h.InactiveDate > inactiveAfter)));
		}
	}

	public partial class Patient {
		public PatientHistoryRelation PatientHistoryPatient => new PatientHistoryRelation(this);
	}

	[Serializable]
	public partial class VitalInfo {
		public bool ValidBP { get; set; }
		public bool ValidHeartRate { get; set; }
		public bool ValidSaturation { get; set; }
		public bool ValidTemperature { get; set; }
		public bool ValidWeight { get; set; }
		public bool ValidHeight { get; set; }
		public bool ValidRespiration { get; set; }

		public void Height(out int feet, out int inches) {
			int total = (int)Math.Round(HeightCms / 2.54);
			feet = total / 12;
			inches = total % 12;
		}

		public void Height(ref double cm) { cm = HeightCms; }

		public void Weight(out int pounds, out int ounces) {
			int total = (int)Math.Round(WeightKgs * 2.2046226218 * 16);
			pounds = total / 16;
			ounces = total % 16;
		}

		public void Weight(out double kg) { kg = WeightKgs; }
	}
}
