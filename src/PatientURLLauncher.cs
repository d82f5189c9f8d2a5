/*
 * Opens a URL built from the add-in's Data field, which acts as a template with brace
 * placeholders. Placeholders are filled with URL-escaped values from the patient, the current user
 * and the current provider. Any of the Patient, Visit or Appointment setters can supply the
 * patient. Without a patient, the template is opened unchanged. The finished text is passed to
 * Process.Start as the file name to open, and Init must be called before Show.
 */
using Neo.Framework;
using Neo.Core;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.BaseControls.Window;
using cyviRix.Prm.Client.UI.Utilities;
using cyviRix.Prm.BusinessObject;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace cyviRix.Prm.AddIns
{
    public class PatientURLLauncher : IAddInForm, IAddInPatient, IAddIn, IDisposable, IAddInVisit, IAddInAppointment
    {
        private System.Windows.Forms.Control parent;

        #region Member Variables

        /// <summary>
        /// Holds whichever patient was last set through any of the three setters.
        /// </summary>
        private Patient patient = null;
        private ListAddIn addIn = null;

        #endregion

        public void Show(Guid fromAddInTypeUid)
        {
            // An empty Data field shows a message and stops, since there is no URL to open.
            if (string.IsNullOrEmpty(addIn.Data)) { MessageBox.Show(parent, "You must fill in the Data field of the Patient URL Launcher Add In with the desired URL."); return; }

            string url = addIn.Data;

            // Without a patient, every placeholder remains in the URL as literal text.
            if (patient != null)
            {
                // Matching is case-sensitive, and Replace substitutes every occurrence. For
                // example, "?id={mrn}" with MRN "A 1" becomes "?id=A%201".
                int i = url.IndexOf("{externalid}", 0);
                if (i >= 0)
                {
                    url = url.Replace("{externalid}", EncodeValue(patient.ExternalID));
                }
                if (url.IndexOf("{patientid}", 0) >= 0)
                {
                    // {patientid} is filled with ExternalID, the same value as {externalid}.
                    url = url.Replace("{patientid}", EncodeValue(patient.ExternalID));
                }
                i = url.IndexOf("{mrn}", 0);
                if (i >= 0)
                {
                    url = url.Replace("{mrn}", EncodeValue(patient.MedicalRecordNumber));
                }
                i = url.IndexOf("{name}", 0);
                if (i >= 0)
                {
                    url = url.Replace("{name}", EncodeValue(patient.Person.Name));
                }
                // {dob} uses the short date string. {dob1} uses MMddyyyy, so 3 July 1980 gives
                // "07031980". With no birthdate, both placeholders are removed.
                if (patient.Person.Birthdate.HasValue)
                {
                    if (url.IndexOf("{dob}", 0) >= 0)
                    {
                        url = url.Replace("{dob}", EncodeValue(patient.Person.Birthdate.ToShortDateString()));
                    }
                    if (url.IndexOf("{dob1}", 0) >= 0)
                    {
                        url = url.Replace("{dob1}", EncodeValue(patient.Person.Birthdate.ToString("MMddyyyy")));
                    }

                }
                else
                {
                    url = url.Replace("{dob}", "");
                    url = url.Replace("{dob1}", "");
                }
                i = url.IndexOf("{phone}", 0);
                if (i >= 0)
                {
                    url = url.Replace("{phone}", EncodeValue(patient.Person.Phone1.PhoneNumber));
                }
                i = url.IndexOf("{firstname}", 0);
                if (i >= 0)
                {
                    url = url.Replace("{firstname}", EncodeValue(patient.Person.FirstName));
                }
                i = url.IndexOf("{lastname}", 0);
                if (i >= 0)
                {
                    url = url.Replace("{lastname}", EncodeValue(patient.Person.LastName));
                }
                if (url.IndexOf("{middlename}", 0) >= 0)
                {
                    url = url.Replace("{middlename}", EncodeValue(patient.Person.MiddleName));
                }
                if (url.IndexOf("{middleinitial}", 0) >= 0)
                {
                    // Only the first character of the middle name is used, and an empty middle
                    // name gives "".
                    url = url.Replace("{middleinitial}", string.IsNullOrEmpty(patient.Person.MiddleName) ? "" : EncodeValue(patient.Person.MiddleName.Substring(0, 1)));
                }
                i = url.IndexOf("{username}", 0);
                if (i >= 0)
                {
                    // Looks up the current user by guid through the patient's context, to get the
                    // full name. {userid} repeats the same lookup to get the ExternalID.
                    ViewFindUser vfu = patient.Context.GetObjectFromTable<ViewFindUser>(PrmApplication.RuntimeContext.CurrentUserGuid, ObjectContext.LoadRules.TableAndView);
                    url = url.Replace("{username}", EncodeValue(vfu.FullName));
                }
                i = url.IndexOf("{userid}", 0);
                if (i >= 0)
                {
                    ViewFindUser vfu = patient.Context.GetObjectFromTable<ViewFindUser>(PrmApplication.RuntimeContext.CurrentUserGuid, ObjectContext.LoadRules.TableAndView);
                    url = url.Replace("{userid}", EncodeValue(vfu.ExternalID));
                }
                // The current provider is loaded once if either placeholder appears. If no
                // provider is found, both placeholders stay literal.
                if (url.IndexOf("{providerid}") >= 0 || url.IndexOf("{servicesiteid}") >= 0)
                {
                    Provider provider = patient.Context.GetObjectFromTable<Provider>(PrmApplication.RuntimeContext.CurrentProviderGuid, ObjectContext.LoadRules.TableAndView);

                    if (provider != null)
                    {
                        if (url.IndexOf("{providerid}") >= 0)
                        {
                            url = url.Replace("{providerid}", EncodeValue(provider.ExternalID));
                        }
                        ListServiceSite listServiceSite = provider.DefaultServiceSite;
                        // {servicesiteid} is replaced only when the provider has a default service
                        // site.
                        if (listServiceSite != null && url.IndexOf("{servicesiteid}") >= 0)
                        {
                            url = url.Replace("{servicesiteid}", EncodeValue(listServiceSite.ExternalID));
                        }
                    }
                }
                if (url.IndexOf("{practiceSettingsUid}") >= 0)
                {
                    Guid practiceSettingsUid = cyviRix.Prm.Client.Data.PrmApplication.ApplicationContext.CurrentUser.GetPracticeSetting<Guid>("PracticeSettingsUid");
                    // No escaping is applied here, because a Guid's text holds only hex digits and
                    // hyphens.
                    url = url.Replace("{practiceSettingsUid}", practiceSettingsUid.ToString());
                }
            }
            // Disposing the Process object releases only its handle and does not close whatever
            // was opened.
            using (Process process = new Process())
            {
                process.StartInfo.ErrorDialog = true;
                process.StartInfo.FileName = url;
                process.Start();
            }
        }

        private static string EncodeValue(string value)
        {
            // Null or empty values become "". Other values are percent-encoded by
            // Uri.EscapeDataString, for example "A B&C" becomes "A%20B%26C".
            return string.IsNullOrEmpty(value) ? "" : Uri.EscapeDataString(value);
        }

        #region IAddIn Members

        public bool Modal
        {
            // Always false.
            get { return false; }
        }

        public void Init(ListAddIn addIn, System.Windows.Forms.IWin32Window parent)
        {
            this.addIn = addIn;
            this.parent = parent as System.Windows.Forms.Control;
        }

        #endregion

        #region IAddInPatient Members

        public Patient Patient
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

        #region IAddInAppointment Members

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

        #region IAddInVisit Members

        /// <summary>
        /// The getter always returns null, and no visit is stored. The setter only takes the
        /// visit's patient and ignores null.
        /// </summary>
        public Visit Visit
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

        #region IDisposable Members

        public void Dispose()
        {
        }
        #endregion
    }
}
