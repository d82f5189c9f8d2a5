/*
 * Checks a license, then posts the current patient and visit provider data as JSON form fields to
 * an ordering web page shown in an embedded browser. The host calls Init and sets Patient, Visit
 * or Appointment before Show. The Visit and Appointment setters also replace the patient, so the
 * last setter called decides who is sent. Show runs OpenOrderSite, which builds two JSON texts by
 * hand, URL-encodes them and navigates a FormBrowserCloseNet with a POST body. Outside debug mode
 * the browser is modal, and fb_WebBrowserNavigatingEvent captures a signed-document download,
 * stores it as an approved attachment on the patient, and closes the browser.
 */
using Neo.Core;
using Neo.Framework;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.BaseControls.Window;
using cyviRix.Prm.Client.UI.Utilities;
using cyviRix.Prm.BusinessObject;
using System;
using System.Net;
using System.Text;
using System.Web;
using System.Windows.Forms;


namespace cyviRix.Prm.AddIns
{
    public class DMEHub : IAddInForm, IAddInPatient, IAddIn, IDisposable, IAddInVisit, IAddInAppointment
    {
        /// <summary>
        /// Owner window for the license prompt and the browser form. It is null when the host
        /// passes an IWin32Window that is not a Control, because Init uses an "as" cast.
        /// </summary>
        private System.Windows.Forms.Control parent;

        private Patient patient = null;
        /// <summary>
        /// Optional. When it is null, the provider JSON stays empty, secondary insurance is looked
        /// up for today, and a captured attachment is dated today with no visit link.
        /// </summary>
        private Visit visit = null;

        /// <summary>
        /// Set by Init and needed before Show. Its Data picks the target address or the debug mode,
        /// and its AttachmentTypeUid picks the type of a captured attachment.
        /// </summary>
        private ListAddIn addIn = null;

        #region Constructor

        public DMEHub()
        {
        }

        #endregion

        public void Show(Guid fromAddInTypeUid)
        {
            // A failed license check ends Show without opening anything.
            if (!PrmApplication.ApplicationContext.CurrentUser.ValidateLicense("DMEHub", parent, "DME Hub", "your reseller", false)) return;

            OpenOrderSite();
        }

        private void OpenOrderSite()
        {
            string address;
            // Data chooses the address. When it is empty, the default order page is used. The
            // values "test" and "debug" are matched case-insensitively, because the third argument
            // of string.Compare is ignoreCase. Any other value is used as the whole address.
            if (string.IsNullOrEmpty(addIn.Data))
            {
                address = "https://order.dmehub.com/patientInfo.php?type=dralano";
            }
            else if (string.Compare(addIn.Data, "test", true) == 0)
            {
                address = "https://order.dmehub.com/patientInfo.php?type=dralano&test=true";
            }
            else if (string.Compare(addIn.Data, "debug", true) == 0)
            {
                address = "https://order.dmehub.com/testsubmit.php?test=true";
            }
            else
            {
                // A custom address is lowercased in full, including its path and query.
                address = addIn.Data.ToLower();
            }

            // The service-site id is appended with "&", so it extends an existing query string
            // such as those of the built-in addresses.
            if (visit != null && visit.ServiceSiteUid != Guid.Empty)
            {
                // Guid.ToString() gives the hyphenated 36-character form.
                address += string.Format("&sid={0}", visit.ServiceSiteUid.ToString());
            }
            // Reused for the patient phone lookups and later for the fax lookup.
            Phone phone;

            #region Patient Info

            // Stays empty when there is no patient, so patientjson is posted as an empty value.
            StringBuilder patientInfoString = new StringBuilder();

            if (patient != null)
            {
                // The JSON is assembled by hand. Each value goes through JsonText, and the newline
                // after each comma is valid JSON whitespace.
                patientInfoString.Append("{");

                // patient
                patientInfoString.AppendFormat("\"fname\":\"{0}\"", JsonText(patient.Person.FirstName)).AppendLine(",");
                patientInfoString.AppendFormat("\"lname\":\"{0}\"", JsonText(patient.Person.LastName)).AppendLine(",");
                patientInfoString.AppendFormat("\"ssn\":\"{0}\"", JsonText(patient.Person.SocialSecurityNumber)).AppendLine(",");
                // A phone typed "home" is preferred. Otherwise Phone1 is used, and if Phone1 is
                // null the "?." gives null, which JsonText turns into "". Work phone follows the
                // same pattern with Phone2.
                phone = patient.Person.GetPhoneByType("home");
                if (phone!=null)
                {
                    patientInfoString.AppendFormat("\"homePhone\":\"{0}\"", JsonText(phone.PhoneNumber)).AppendLine(",");
                }
                else
                {
                    patientInfoString.AppendFormat("\"homePhone\":\"{0}\"", JsonText(patient.Person.Phone1?.PhoneNumber)).AppendLine(",");
                }
                phone = patient.Person.GetPhoneByType("work");
                if (phone != null)
                {
                    patientInfoString.AppendFormat("\"workPhone\":\"{0}\"", JsonText(phone.PhoneNumber)).AppendLine(",");
                }
                else
                {
                    patientInfoString.AppendFormat("\"workPhone\":\"{0}\"", JsonText(patient.Person.Phone2?.PhoneNumber)).AppendLine(",");
                }
                // Nested address object. zipCode is its last key and has no trailing comma, and
                // "}," lets the email key follow.
                patientInfoString.Append("\"address\":{");
                patientInfoString.AppendFormat("\"country\":\"{0}\"", JsonText(patient.Person.Address1.Country)).AppendLine(",");
                patientInfoString.AppendFormat("\"street1\":\"{0}\"", JsonText(patient.Person.Address1.Address1)).AppendLine(",");
                patientInfoString.AppendFormat("\"street2\":\"{0}\"", JsonText(patient.Person.Address1.Address2)).AppendLine(",");
                patientInfoString.AppendFormat("\"city\":\"{0}\"", JsonText(patient.Person.Address1.City)).AppendLine(",");
                patientInfoString.AppendFormat("\"state\":\"{0}\"", JsonText(patient.Person.Address1.State)).AppendLine(",");
                patientInfoString.AppendFormat("\"zipCode\":\"{0}\"", JsonText(patient.Person.Address1.Zip)).AppendLine();
                patientInfoString.AppendLine("},");
                patientInfoString.AppendFormat("\"email\":\"{0}\"", JsonText(patient.Person.Email1)).AppendLine(",");
                patientInfoString.AppendFormat("\"notes\":\"{0}\"", JsonText(patient.Person.Notes)).AppendLine(",");
                // Without a birthdate, the dob key is left out entirely rather than sent empty.
                if (patient.Person.Birthdate.HasValue)
                {
                    patientInfoString.AppendFormat("\"dob\":\"{0}\"", JsonText(patient.Person.Birthdate.ToShortDateString())).AppendLine(",");
                }
                patientInfoString.AppendFormat("\"sex\":\"{0}\"", JsonText(patient.Person.Gender.ANSICode)).AppendLine(",");

                ViewPrimaryInsurance vpi=null;
                // Insurance comes from the visit's account when there is a visit, otherwise from
                // the person's main account.
                Account account = (visit != null) ? visit.Account : patient.Person.MainAccount;
                if (account != null)
                {
                    vpi = account.ViewPrimaryInsurance;               
                }
                // The insurance object is written only when a primary insurance view exists. Its
                // phone key has no trailing comma, so the secondary block starts by adding one.
                // planId is always sent empty.
                if (vpi != null)
                {
                    patientInfoString.Append("\"insurance\":{");
                    patientInfoString.AppendFormat("\"provider\":\"{0}\"", JsonText(vpi.InsuranceCarrierName)).AppendLine(",");
                    patientInfoString.AppendFormat("\"policyNumber\":\"{0}\"", JsonText(vpi.PlanMemberID)).AppendLine(",");
                    patientInfoString.AppendFormat("\"policyHolder\":\"{0}\"", JsonText(vpi.InsuredName)).AppendLine(",");
                    patientInfoString.AppendFormat("\"policyRelation\":\"{0}\"", JsonText(vpi.InsuredRelation)).AppendLine(",");
                    patientInfoString.AppendFormat("\"planId\":\"{0}\"", "").AppendLine(",");
                    patientInfoString.AppendFormat("\"planName\":\"{0}\"", JsonText(vpi.InsurancePlanName)).AppendLine(",");
                    patientInfoString.AppendFormat("\"groupNumber\":\"{0}\"", JsonText(vpi.PlanGroupID)).AppendLine(",");
                    patientInfoString.AppendFormat("\"phone\":\"{0}\"", JsonText(vpi.InsurancePhoneNumber));

                    // Secondary insurance is looked up by date and rank 2, using the visit date or
                    // today. Its keys carry a "sec_" prefix and read differently named properties
                    // than the primary view.
                    ViewPersonInsurance vpi2 = account.GetInsurance((visit != null) ? visit.VisitDate : NeoDate.Today, 2);
                    if (vpi2 != null)
                    {
                        patientInfoString.AppendLine(",");
                        patientInfoString.AppendFormat("\"sec_provider\":\"{0}\"", JsonText(vpi2.InsuranceCarrier)).AppendLine(",");
                        patientInfoString.AppendFormat("\"sec_policyNumber\":\"{0}\"", JsonText(vpi2.PlanMemberID)).AppendLine(",");
                        patientInfoString.AppendFormat("\"sec_policyHolder\":\"{0}\"", JsonText(vpi2.InsuredName)).AppendLine(",");
                        patientInfoString.AppendFormat("\"sec_policyRelation\":\"{0}\"", JsonText(vpi2.InsuredRelationship)).AppendLine(",");
                        patientInfoString.AppendFormat("\"sec_planId\":\"{0}\"", "").AppendLine(",");
                        patientInfoString.AppendFormat("\"sec_planName\":\"{0}\"", JsonText(vpi2.InsurancePlan)).AppendLine(",");
                        patientInfoString.AppendFormat("\"sec_groupNumber\":\"{0}\"", JsonText(vpi2.PlanGroupID)).AppendLine(",");
                        patientInfoString.AppendFormat("\"sec_phone\":\"{0}\"", JsonText(vpi2.PhoneNumber));
                    }
                    // The closing "}," expects the ICD9 key, which is always written next.
                    patientInfoString.AppendLine("},");

                }

                // Diagnosis codes are sent as an array in ascending DisplayOrder. For example,
                // codes A and B give ["A", newline "B"]. With no visit or no diagnoses, ICD9 is an
                // empty string instead of an array.
                if (visit != null && visit.VisitDiagnosisVisit.Count > 0)
                {
                    patientInfoString.Append("\"ICD9\":[");
                    bool first = true;
                    foreach (VisitDiagnosis vd in visit.VisitDiagnosisVisit.GetSortedList("DisplayOrder",SortDirection.Asc))
                    {
                        // The first flag puts a comma between elements but not before the first
                        // one.
                        if (!first) { patientInfoString.AppendLine(","); } else { first = false; }
                        patientInfoString.AppendFormat("\"{0}\"", JsonText(vd.Code));
                    }
                    patientInfoString.Append("]");
                }
                else
                {
                    patientInfoString.Append("\"ICD9\":\"\"");
                }


                // ICD9 is the last key, so no comma comes before the closing brace.
                patientInfoString.Append("}");
            }

            #endregion

            #region Rendering Provider

            // Written only for a visit. Without one, providerjson is posted empty.
            StringBuilder providerInfoString = new StringBuilder();
            if (visit != null)
            {
                providerInfoString.Append("{");

                providerInfoString.AppendFormat("\"npi\":\"{0}\"", JsonText(visit.Provider.NPI)).AppendLine(",");
                providerInfoString.AppendFormat("\"name\":\"{0}\"", JsonText(visit.Provider.Person.FullName)).AppendLine(",");
                providerInfoString.AppendFormat("\"email\":\"{0}\"", JsonText(visit.Provider.Person.Email1)).AppendLine(",");
                providerInfoString.AppendFormat("\"contactName\":\"{0}\"", JsonText(visit.Provider.Person.FullName)).AppendLine(",");

                // Fax, address and phone keys exist only when the visit has a service site.
                if (visit.ServiceSiteUid != Guid.Empty)
                {
                    // The fax is taken from the site's "fax" phone, then the provider's "fax"
                    // phone, then the site's Phone2.
                    phone = visit.ServiceSite.GetPhoneByType("fax");

                    if (phone == null)
                    {
                        phone = visit.Provider.Person.GetPhoneByType("fax");
                    }
                    if (phone != null)
                    {
                        providerInfoString.AppendFormat("\"fax\":\"{0}\"", JsonText(phone.PhoneNumber)).AppendLine(",");
                    }
                    else
                    {
                        providerInfoString.AppendFormat("\"fax\":\"{0}\"", JsonText(visit.ServiceSite.Phone2.PhoneNumber)).AppendLine(",");
                    }
                    providerInfoString.Append("\"address\":{");
                    providerInfoString.AppendFormat("\"country\":\"{0}\"", JsonText(visit.ServiceSite.Address.Country)).AppendLine(",");
                    providerInfoString.AppendFormat("\"street1\":\"{0}\"", JsonText(visit.ServiceSite.Address.Address1)).AppendLine(",");
                    providerInfoString.AppendFormat("\"street2\":\"{0}\"", JsonText(visit.ServiceSite.Address.Address2)).AppendLine(",");
                    providerInfoString.AppendFormat("\"city\":\"{0}\"", JsonText(visit.ServiceSite.Address.City)).AppendLine(",");
                    providerInfoString.AppendFormat("\"state\":\"{0}\"", JsonText(visit.ServiceSite.Address.State)).AppendLine(",");
                    providerInfoString.AppendFormat("\"zipCode\":\"{0}\"", JsonText(visit.ServiceSite.Address.Zip)).AppendLine();
                    providerInfoString.AppendLine("},");
                    providerInfoString.AppendFormat("\"phone\":\"{0}\"", JsonText(visit.ServiceSite.Phone1.PhoneNumber)).AppendLine(",");
                }
                // contactPhone is the last key, always from the provider's Phone1, with no
                // trailing comma.
                providerInfoString.AppendFormat("\"contactPhone\":\"{0}\"", JsonText(visit.Provider.Person.Phone1.PhoneNumber)).AppendLine();

                providerInfoString.Append("}");
            }

            #endregion

            // Encode the strings before sending
            string patientJson = HttpUtility.UrlEncode(patientInfoString.ToString());
            // URL-encoding lets braces, quotes, ampersands and newlines travel inside form values.
            // Spaces become "+", which form decoding reads back as spaces.
            string providerJson = HttpUtility.UrlEncode(providerInfoString.ToString());

            // Form body with two fields, matching the urlencoded content type given to Navigate.
            string postData = string.Format("patientjson={0}&providerjson={1}", patientJson, providerJson);

            // Debug mode opens a modeless browser with no navigation handler, so no document is
            // captured and the form stays open after Show returns.
            if (string.Compare(addIn.Data, "debug", true) == 0)
            {
                FormBrowserCloseNet fb = new FormBrowserCloseNet();
                {
                    fb.WebBrowser.Navigate(address, "_target", Encoding.UTF8.GetBytes(postData), "Content-Type: application/x-www-form-urlencoded");
                    fb.Show(parent);
                };
            }
            else
            {
                // Modal mode attaches the handler before navigating and detaches it once
                // ShowDialog returns. The handler's fb.Close() is what ends the dialog after a
                // capture.
                using (FormBrowserCloseNet fb = new FormBrowserCloseNet())
                {
                    fb.WebBrowserNavigatingEvent += new WebBrowserNavigatingEventHandler(fb_WebBrowserNavigatingEvent);
                    // Navigate with a byte body and header sends a POST of postData to the
                    // address.
                    fb.WebBrowser.Navigate(address, "", Encoding.UTF8.GetBytes(postData), "Content-Type: application/x-www-form-urlencoded");
                    fb.ShowDialog(parent);
                    fb.WebBrowserNavigatingEvent -= new WebBrowserNavigatingEventHandler(fb_WebBrowserNavigatingEvent);
                };
            }
        }

        /// <summary>
        /// The value as the text of a JSON string: quotes, backslashes and control characters escaped.
        /// </summary>
        private static string JsonText(object value)
        {
            // Convert.ToString turns null into "", so missing values are sent as empty JSON
            // strings.
            return HttpUtility.JavaScriptStringEncode(Convert.ToString(value));
        }

        /// <summary>
        /// Runs before each navigation in the modal browser. Only URLs containing the
        /// signed-document path are handled, and all others load normally.
        /// </summary>
        void fb_WebBrowserNavigatingEvent(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (e.Url.ToString().Contains("dmehub.echosign.com/document/"))
            {
                // save attachment
                byte[] bytes = null;
                using (WebClient wc = new WebClient())
                {
                    // The document is downloaded synchronously on the UI thread from the same URL
                    // the browser was about to open.
                    bytes = wc.DownloadData(e.Url);

                    // The object context comes from the visit if there is one, otherwise from the
                    // patient.
                    ObjectContext context = (visit == null) ? patient.Context : visit.Context;
                    // The attachment is named from a fixed prefix plus the visit date or today,
                    // with a fixed PDF file name. When the add-in's attachment type is Guid.Empty,
                    // the assessment-forms type is used.
                    RelAttachmentGroup relAttachmentGroup = RelAttachmentGroup.CreateAttachment(context, "DME Order " + ((visit == null) ? NeoDate.Today : visit.VisitDate), "DMEOrder.pdf", (addIn.AttachmentTypeUid == Guid.Empty) ? SystemGuid.AttachmentTypeAssessmentForms : addIn.AttachmentTypeUid, bytes);
                    relAttachmentGroup.PersonUid = patient.PersonUid;
                    relAttachmentGroup.VisitUid = (visit == null) ? Guid.Empty : visit.VisitUid;

                    // An approval is created for the first attachment in the new group, recording
                    // the current user and today's date.
                    AttachmentApproval aa = context.CreateObject<AttachmentApproval>(relAttachmentGroup.AttachmentGroup.AttachmentAttachmentGroup[0].AttachmentUid);
                    aa.ApprovedByUserPRMUid = PrmApplication.RuntimeContext.CurrentUserGuid;
                    aa.ApprovedDate = NeoDate.Today;

                    // A UDF attachment group is derived from the relation group, and
                    // UpdateCompleted is called on it before the relation group's own
                    // UpdateCompleted.
                    UDFAttachmentGroup uag = UDFAttachmentGroup.CreateUpdateFromRelAttachmentGroup(relAttachmentGroup);
                    uag.UpdateCompleted(null);
                    relAttachmentGroup.UpdateCompleted(null);
                }

                // Cancelling stops the browser from loading the document itself. Closing the
                // sender form ends the modal dialog in OpenOrderSite.
                e.Cancel = true;
                FormBrowserCloseNet fb = sender as FormBrowserCloseNet;
                fb.Close();
            }
        }

        #region IAddIn Members

        public bool Modal
        {
            // Always true.
            get { return true; }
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

        /// <summary>
        /// The getter always returns null. The setter only takes the appointment's patient and
        /// ignores null.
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

        #region IAddInVisit Members

        /// <summary>
        /// Setting a non-null visit also replaces the patient with the visit's patient. Setting
        /// null clears the visit but keeps the current patient.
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
                if (visit != null)
                {
                    patient = visit.Patient;
                }
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// The class holds no disposable resources, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion
    }
}
