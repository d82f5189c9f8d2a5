// Stand-in for the EHR client's app-service models and framework pieces that the configuration
// editors read and write: the FHIR client configuration and its predefined launch fields, the
// note-processor configurations, the case-required procedure codes rows and their loader (it reads
// exactly what ControlCaseRequiredProcedureCodesConfiguration writes) and WorkflowLog. Plain classes
// that XmlSerializer can write.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using cyviRix.Framework.Context;
using cyviRix.Prm.BusinessObject;
using Neo.Core;

namespace AppService.Core.Models.AddIn
{
    public partial class FHIRClientConfiguration
    {
        public string ClientUrl { get; set; }
        public bool PatientContext { get; set; }
        public bool VisitContext { get; set; }
        public bool AllowPatientBanner { get; set; }
        public Guid UId { get; set; }
        public string Name { get; set; }
        public List<FHIRClientConfigurationItem> Items { get; set; } = new List<FHIRClientConfigurationItem>();
    }

    public partial class FHIRClientConfigurationItem
    {
        public string RowId { get; set; }
        public string CustomKey { get; set; }
        public string PredefinedKeyId { get; set; }
        public string Value { get; set; }
        public bool IsLaunchContext { get; set; }
    }

    /// <summary>Settings of a note processor: whether it assigns CPT/ICD codes and for which payer plans.</summary>
    public partial class NoteProcessorConfiguration
    {
        public bool EnableCpt { get; set; }
        public bool EnableIcd { get; set; }
        public bool IsExclude { get; set; }
        public List<InsurancePlanDto> InsurancePlans { get; set; }
    }

    public partial class BmiProcessorConfiguration : NoteProcessorConfiguration
    {
        public bool UseDefaultCpt { get; set; }
    }

    public partial class ResultsProcessorConfiguration : NoteProcessorConfiguration
    {
        public List<ResultLOINC> ResultLOINCList { get; set; }
    }

    public partial class InsurancePlanDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public partial class ResultLOINC
    {
        public Guid LOINCUid { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
    }
}

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>A predefined FHIR launch parameter (a patient or visit field the client fills in).</summary>
    public partial class ListFhirLaunchParameterField : EntityObject
    {
        public Guid FhirLaunchParameterFieldUid { get { return RowUid; } set { RowUid = value; } }
        public string Name { get; set; }
        public string ContextType { get; set; }
        public bool Inactive { get; set; }

        public static List<ListFhirLaunchParameterField> GetListFhirLaunchParameterFields(ObjectContext context, bool includeInactive)
        {
            return context.All<ListFhirLaunchParameterField>().Where(f => includeInactive || !f.Inactive).ToList();
        }
    }

    /// <summary>Find-table rows the case-required rules pick from.</summary>
    public partial class CaseType : EntityObject { public string Name { get; set; } }
    public partial class AccountType : EntityObject { public string Name { get; set; } }
    public partial class ListClinicalNoteType : EntityObject { public string Name { get; set; } }
    public partial class ViewPayerPlan : EntityObject { public string Name { get; set; } }
    public partial class ListLOINC : EntityObject { public string Name { get; set; } public string Code { get; set; } }
}

namespace cyviRix.Framework.Reporting
{
    /// <summary>The log a workflow step writes its messages to.</summary>
    public partial class WorkflowLog
    {
        public List<string> Entries { get; } = new List<string>();
        public void Add(string entry) { Entries.Add(entry); }
    }
}

namespace cyviRix.FrameworkBO.AddIns.FncCompleteNoteValidator.CaseRequiredProcedureCodes
{
    /// <summary>One case-required procedure codes rule as the note validator reads it.</summary>
    public partial class CaseRequiredProcedureCodeAddInData
    {
        public partial class GuidData
        {
            public Guid Uid { get; set; }
            public string Name { get; set; }
        }

        public GuidData CaseType { get; set; } = new GuidData();
        public List<GuidData> AccountTypeUids { get; set; } = new List<GuidData>();
        public List<GuidData> ClinicalNoteTypeUids { get; set; } = new List<GuidData>();
        public List<GuidData> ProcedureCodeUids { get; set; } = new List<GuidData>();
        public string VisitNumbersAsString { get; set; }
        public string MatchFailedMessage { get; set; }
        public int OnMatchOption { get; set; }
    }

    /// <summary>
    /// Reads &lt;CaseRequiredProcedureCodesRows&gt;: one row per &lt;CaseRequiredProcedureCodesRow DisplayOrder="n"&gt;;
    /// find-control elements carry UidN/NameN attribute pairs, the others a Value attribute.
    /// </summary>
    public partial class CaseRequiredProcedureCodesAddInCofigurationDataLoader
    {
        public SortedList<int, CaseRequiredProcedureCodeAddInData> LoadDataFromXml(string xml)
        {
            SortedList<int, CaseRequiredProcedureCodeAddInData> rows = new SortedList<int, CaseRequiredProcedureCodeAddInData>();
            if (string.IsNullOrEmpty(xml)) return rows;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            foreach (XmlElement row in doc.DocumentElement.SelectNodes("CaseRequiredProcedureCodesRow"))
            {
                CaseRequiredProcedureCodeAddInData data = new CaseRequiredProcedureCodeAddInData();
                data.CaseType = Items(row["CaseType"]).FirstOrDefault() ?? data.CaseType;
                data.AccountTypeUids = Items(row["AccountType"]);
                data.ClinicalNoteTypeUids = Items(row["ClinicalNoteType"]);
                data.ProcedureCodeUids = Items(row["ProcedureCode"]);
                data.VisitNumbersAsString = Value(row["VisitNumber"]);
                data.MatchFailedMessage = Value(row["MatchFailedMessage"]);
                int onMatch;
                data.OnMatchOption = int.TryParse(Value(row["OnMatch"]), out onMatch) ? onMatch : 1;
                rows.Add(int.Parse(row.GetAttribute("DisplayOrder")), data);
            }
            return rows;
        }

        private static List<CaseRequiredProcedureCodeAddInData.GuidData> Items(XmlElement element)
        {
            List<CaseRequiredProcedureCodeAddInData.GuidData> items = new List<CaseRequiredProcedureCodeAddInData.GuidData>();
            int count;
            if (element == null || !int.TryParse(element.GetAttribute("SelectedItem"), out count)) return items;
            for (int i = 0; i < count; i++)
                items.Add(new CaseRequiredProcedureCodeAddInData.GuidData { Uid = new Guid(element.GetAttribute("Uid" + i)), Name = element.GetAttribute("Name" + i) });
            return items;
        }

        private static string Value(XmlElement element)
        {
            return element == null ? null : element.GetAttribute("Value");
        }
    }
}
