// Stand-in for the EHR client's add-in interfaces and business objects that the sample add-ins use
// (cyviRix.Prm.Client.Interfaces, cyviRix.Prm.BusinessObject): the appointment-type filter, slider,
// services and superbill-processor contracts, the visit note and assessment form, the superbill and
// its lines, procedures, appointments with their type and account, employers. Plain and in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using cyviRix.Framework.Reporting;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.Interfaces;
using Neo.Core;

namespace cyviRix.Prm.Client.Interfaces
{
    public partial interface IAddInAppointmentTypeFilter : IAddIn, IAddInAppointment, IAddInPatient
    {
        string[] AppointmentTypeIDs { get; }
    }

    /// <summary>A panel of HTML the client shows beside the open patient, appointment or visit.</summary>
    public partial interface IAddInSlider : IAddIn, IAddInPatient, IAddInAppointment, IAddInVisit
    {
        string Html { get; }
    }

    /// <summary>The services performed and ordered lists the client offers for the open visit.</summary>
    public partial interface IAddInSOSP : IAddIn, IAddInPatient, IAddInAppointment, IAddInVisit
    {
        string[] ServicesPerformed { get; }
        string[] ServicesOrdered { get; }
    }

    public partial interface IAddInSuperbillChargeProcessor : IAddIn
    {
        Superbill Superbill { get; set; }
        bool ProcessCharges(bool supressMessages = false, WorkflowLog workflowLog = null);
    }

    /// <summary>A form the visit note shows for an assessment; it saves into a VisitAssessmentForm.</summary>
    public partial interface IAssessmentForm
    {
        void InitParams(IVisitNote visitNote, ObjectContext readOnlyContext, string formLayoutData);
        void LoadData(IVisitAssessmentForm vaf);
        bool SaveData(bool bBypassRequiredCheck, VisitAssessmentForm vaf);
        bool ReadOnly { get; set; }
        void LoadAddendum(XmlElement addendum);
    }

    public partial interface IControl
    {
        string Name { get; set; }
    }

    public partial interface IVisitNote
    {
        Patient Patient { get; }
    }
}

namespace cyviRix.Prm.BusinessObject.Interfaces
{
    public partial interface IVisitAssessmentForm
    {
        XmlDocument XmlData { get; }
    }
}

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>The note of a visit, as the client hands it to assessment forms.</summary>
    public partial class VisitNote : EntityObject, cyviRix.Prm.Client.Interfaces.IVisitNote
    {
        public Visit Visit { get; set; }
        public Patient Patient { get { return Visit == null ? null : Visit.Patient; } }
    }

    /// <summary>An assessment form's saved data (XML) and its text for the note.</summary>
    public partial class VisitAssessmentForm : EntityObject, IVisitAssessmentForm
    {
        public string Data { get; set; }
        public string Text { get; set; }

        public XmlDocument XmlData
        {
            get
            {
                XmlDocument doc = new XmlDocument();
                if (!string.IsNullOrEmpty(Data)) doc.LoadXml(Data);
                return doc;
            }
        }
    }

    public partial class ListProcedure : EntityObject
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }

    public partial class ListProcedureFactory : EntityFactory<ListProcedure>
    {
        public ListProcedureFactory(ObjectContext context) : base(context) { }
    }

    public partial class Superbill : EntityObject
    {
        public Guid SuperbillUid { get { return RowUid; } set { RowUid = value; } }

        /// <summary>The superbill's lines: the SuperbillProcedure rows of its context that carry its uid.</summary>
        public EntityRelation<SuperbillProcedure> SuperbillProcedureSuperbill
        {
            get { return new EntityRelation<SuperbillProcedure>(Context.All<SuperbillProcedure>().Where(p => p.SuperbillUid == SuperbillUid)); }
        }
    }

    public partial class SuperbillProcedure : EntityObject
    {
        public Guid SuperbillUid { get; set; }
        public ListProcedure Procedure { get; set; }
        public Guid ProcedureUid { get { return Procedure == null ? Guid.Empty : Procedure.RowUid; } }
        public NeoDate ProcedureServiceDateStart { get; set; }
        public NeoDate ProcedureServiceDateEnd { get; set; }
        public int DisplayOrder { get; set; }
        public decimal Units { get; set; }
    }

    public partial class AppointmentType : EntityObject { public string Name { get; set; } }
    public partial class Corporation : EntityObject { public string Name { get; set; } }
    public partial class Employer : EntityObject { public Corporation Corporation { get; set; } }
    public partial class PersonEmployer : EntityObject { public Employer Employer { get; set; } }

    public partial class Person
    {
        public List<PersonEmployer> PersonEmployerPerson { get; } = new List<PersonEmployer>();
    }

    public partial class Appointment
    {
        public AppointmentType AppointmentType { get; set; }
        public Guid AppointmentTypeUid { get { return AppointmentType == null ? Guid.Empty : AppointmentType.RowUid; } }
        public DateTime StartDateTime { get; set; }
        public Account Account { get; set; }
        public Guid AccountUid { get { return Account == null ? Guid.Empty : Account.RowUid; } }
    }

    public partial class Visit
    {
        public Guid AppointmentUid { get { return Appointment == null ? Guid.Empty : Appointment.RowUid; } }
        public Guid AccountUid { get { return Account == null ? Guid.Empty : Account.RowUid; } }
    }

    public static partial class SystemGuid
    {
        public static readonly Guid ListGenderMale = new Guid("6a1f3c52-0000-4000-8000-000000000801");
        public static readonly Guid ListGenderFemale = new Guid("6a1f3c52-0000-4000-8000-000000000802");
    }
}

namespace Neo.Core
{
    /// <summary>The rows of a relation, findable by a Neo condition such as "Procedure.Code={0}".</summary>
    public partial class EntityRelation<T> : EntityObjectList<T> where T : EntityObject
    {
        public EntityRelation(IEnumerable<T> rows) : base(rows) { }

        public T FindFirst(string where, params object[] args)
        {
            return this.FirstOrDefault(row => Condition.Matches(row, where, args));
        }
    }

    public partial class ObjectContext
    {
        public T CreateObject<T>() where T : EntityObject, new() { return CreateObject<T>(Guid.Empty); }

        public object CreateObject(Type type, Guid uid)
        {
            EntityObject row = (EntityObject)Activator.CreateInstance(type);
            row.RowUid = uid == Guid.Empty ? Guid.NewGuid() : uid;
            return Add(row);
        }

        /// <summary>Rows written to the in-memory tables are already saved; the count of saves is kept.</summary>
        public int SaveCount { get; private set; }
        public void SaveChanges(bool validate, int timeout) { SaveCount++; }

        /// <summary>Forgets the cached rows of a type so they are read again (nothing is cached here).</summary>
        public void UnMarkAsLoaded(Type type) { }
    }

    public partial interface IEntityObject
    {
        void Delete();
    }

}
