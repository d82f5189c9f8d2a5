/*
 * Posts a server-generated SAML response for the current patient to the URL stored in the add-in's
 * Data field, opening it in a new browser window. The host calls Init to supply the add-in record
 * and parent window, then sets the patient directly or through Visit or Appointment, then calls
 * Show. Show reads the customer number from the product parameter table and builds token
 * parameters from the user login and patient demographics. It has the server produce the base64
 * response and passes it to OpenBrowserWindow, which sends it as a form-encoded POST body.
 */
namespace cyviRix.Prm.AddIns
{
    using cyviRix.Prm.BusinessObject;
    using cyviRix.Prm.Client.Data;
    using cyviRix.Prm.Client.Interfaces;
    using Neo.Core;
    using System;
    using System.Web;
    using System.Windows.Forms;

    public class ChartCaptureLauncher : IAddInForm, IAddInPatient, IAddIn, IDisposable, IAddInVisit, IAddInAppointment
    {
        /// <summary>
        /// Set by Show from the first RegistrationCustomerNumber parameter row; if that row is
        /// missing or empty it keeps its previous value, which is null before the first successful
        /// read.
        /// </summary>
        private string customerNumber;
        /// <summary>
        /// Passed to the token as its expiration, in minutes.
        /// </summary>
        private int expireInMinutes = 20;
        private ListAddIn addIn;
        private Control parent;
        private Patient patient;
        public WebBrowser webBrowser1;
        /// <summary>
        /// Read once when the instance is constructed, so every token from this instance carries
        /// that login.
        /// </summary>
        private string userLogin = PrmApplication.ApplicationContext.CurrentUser.Login;

        public void Dispose()
        {
        }

        private void OpenBrowserWindow(string base64SAMLResponse)
        {
            // Base64 text can contain '+', '/' and '=', which would be misread in a form body
            // unless URL-encoded.
            string postData = "SAMLResponse=" + HttpUtility.UrlEncode(base64SAMLResponse);
            // Each header line passed to Navigate ends with a line break, which is why the newline
            // is appended.
            string additionalHeaders = "Content-Type: application/x-www-form-urlencoded" + Environment.NewLine;
            this.webBrowser1 = new WebBrowser();
            // The Data field is the destination URL, and the "_blank" target opens the POST in a
            // separate window; the control itself is never placed on a form.
            this.webBrowser1.Navigate(this.addIn.Data, "_blank", System.Text.Encoding.UTF8.GetBytes(postData), additionalHeaders);
        }

        public void Show(Guid fromAddInTypeUid)
        {
            // Without Data there is no URL to post to, so the user is told to fill it in and
            // nothing else runs.
            if (string.IsNullOrEmpty(this.addIn.Data))
            {
                MessageBox.Show(this.parent, "You must fill in the Data field of the Chart Capture Launcher Add In with the desired data points.");
            }
            else
            {
                using (ObjectContext context = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                {
                    IEntityObjectList<ListProductParameter> list = new ListProductParameterFactory(context).Find("ParameterName={0}", new object[] { "RegistrationCustomerNumber" });
                    // Only the first matching parameter row is used, and only when its string
                    // value is non-empty.
                    if ((list != null) && ((list.Count > 0) && !string.IsNullOrEmpty(list[0].StringValue)))
                    {
                        this.customerNumber = list[0].StringValue;
                    }
                    // With no patient set, no token is requested and no window opens, and no
                    // message is shown.
                    if (this.patient != null)
                    {
                        FrameworkBO.Util.SAML.TokenParameters args = new FrameworkBO.Util.SAML.TokenParameters {
                            expiration = this.expireInMinutes,
                            login = this.userLogin,
                            lastName = this.patient.Person.LastName,
                            firstName = this.patient.Person.FirstName,
                            DOB = this.patient.Person.Birthdate.ToString(),
                            customerNum = this.customerNumber,
                            patientMRN = this.patient.MedicalRecordNumber
                        };
                        // The server invokes GenerateSAMLResponse by name with args as its single
                        // argument, so the method name string must match the server-side method.
                        string base64SAMLResponse = Framework.Service.SyncTaskManagerClient.StartSyncTaskWithMethod<string>(((Framework.Context.IPRMServerPairContext)PrmApplication.RuntimeContext).Server, typeof(FrameworkBO.Util.SAML), "GenerateSAMLResponse", new object[] { args });
                        this.OpenBrowserWindow(base64SAMLResponse);
                    }
                }
            }
        }

        /// <summary>
        /// The getter always returns null; the setter only takes the appointment's patient and
        /// ignores null, leaving any earlier patient in place.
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
                    this.patient = value.Patient;
                }
            }
        }

        public void Init(ListAddIn addIn, IWin32Window parent)
        {
            this.addIn = addIn;
            // Parent is null when the window is not a Control, and MessageBox.Show then has no
            // owner.
            this.parent = parent as Control;
        }

        public bool Modal
        {
            get
            {
                return false;
            }
        }

        public Patient Patient
        {
            get
            {
                return this.patient;
            }
            set
            {
                this.patient = value;
            }
        }

        /// <summary>
        /// Like Appointment, this only feeds the patient; a null visit keeps the current patient.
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
                    this.patient = value.Patient;
                }
            }
        }
    }
}
