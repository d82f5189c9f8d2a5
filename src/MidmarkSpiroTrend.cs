/*
 * Loads a patient's selected spirometry attachments into the Midmark trend ActiveX control and
 * shows a trend report built from the best pre- or post-bronchodilator tests. Init must run first
 * to store the add-in record and parent window. The Patient must also be set, either directly or
 * through the Appointment or Visit setters, because Show uses all three without checking them.
 * Show creates the control, adds it to the parent, feeds it each attachment and then asks it to
 * display the report. Dispose takes the control back out of the parent.
 */
using Midmark.IQconnect;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using Neo.Core;
using Neo.Core.Qualifiers;
using AxSPIROTRENDXLib;
using cyviRix.Prm.Client.UI;

namespace cyviRix.Prm.AddIns
{
    /// <summary>
    /// Launches Midmark's Spirometry, returning results in a report.
    /// </summary>
    public class MidmarkSpiroTrend : IAddInForm, IAddInPatient, IAddIn, IDisposable
    {
        AxSpiroTrendX spiroTrend;
        Control parent;
        Patient patient;
        ListAddIn addIn;

        public MidmarkSpiroTrend()
        {

        }

        #region IAddInForm Members

        public void Show(Guid fromAddInTypeUid)
        {
            // The license check comes before any control is created, so a failed check leaves the
            // parent untouched.
            if (!PrmApplication.ApplicationContext.CurrentUser.ValidateLicense("MIDMARKSPIRO", parent, addIn.Name, "your reseller"))
                return;

            // Load the Spirometry object
            try
            {
                // Creating the ActiveX wrapper throws when the vendor component is not installed,
                // and the catch turns that into a message and an early return.
                spiroTrend = new AxSpiroTrendX();
                parent.Controls.Add(spiroTrend);
            }
            catch (Exception)
            {
                MessageBox.Show(parent, "The Midmark Spirometry Trend control could not be created.  Please make sure you have installed their software.");
                return;
            }

            // Yes becomes 1 and No becomes 0 in the DisplayTrendReport call below; Cancel stops
            // before any attachment is loaded.
            DialogResult result = MessageBox.Show(parent, "Select YES if trended values are to be taken from the best Pre-Bronchodilator tests of the session.  Select NO if trended values are to be taken from the best Post-Bronchodilator tests of the session.", "Midmark Spiro Trend", MessageBoxButtons.YesNoCancel);
            if (result == DialogResult.Cancel)
                return;
            
            using (ObjectContext ctx = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                Guid[] attachUids;
                // When selection returns false, Show ends with the control already added but no
                // reports loaded.
                if (!MidmarkUtil.SelectAttachments(Guid.Empty, ctx, patient.PersonUid, ".midmark_spiro", out attachUids, true))
                    return;

                FetchSpecification fetch = new FetchSpecification(typeof(RawAttachment));
                DynamicQualifier dq = new DynamicQualifier();
                // One OR condition covers every selected uid, so a single fetch loads all chosen
                // attachments.
                dq.AppendMultipleOrCondition("AttachmentUid", attachUids);
                fetch.Qualifier = dq.Qualifer;
                IEntityObjectList<RawAttachment> atts = ctx.GetObjects(fetch, false, GetObjectsRules.Filter_RefreshIfModified, -1) as IEntityObjectList<RawAttachment>;

                // Each report is added in the order the fetch returns them, and a nonzero result
                // is handed to MidmarkException with the call's name.
                foreach (RawAttachment att in atts)
                {
                    // Add the report, and
                    // Display the Partial Curve Control for this spirometry report
                    int retVal = spiroTrend.AddSpiroReportFromMemory(att.AttachmentContent);
                    if (retVal != 0)
                        MidmarkUtil.MidmarkException(retVal, "AddSpiroReportFromMemory");
                }
            }

            int hresult = spiroTrend.DisplayTrendReport(result == DialogResult.Yes ? 1 : 0); //  1 = best PreBD, #0 = best postBD
            if (hresult != 0)
                MidmarkUtil.MidmarkException(hresult, "DisplayTrendReport");
        }

        public bool Modal
        {
            get { return false; }
        }

        public void Init(ListAddIn addIn, System.Windows.Forms.IWin32Window parent)
        {
            this.addIn = addIn;

            // Cast the control property.  If failure, use form.
            this.parent = parent as Control;
            PrmForm prmForm = parent as PrmForm;
            if (prmForm == null)
            {
                if (parent is PrmUserControl)
                    prmForm = ((PrmUserControl)parent).ParentForm;
            }
        }
        #endregion

        #region IAddInPatient Members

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

        #endregion

        #region IAddIn Members

        public Appointment Appointment
        {
            get
            {
                return null;
            }
            set
            {
                // Both the Appointment and Visit setters only copy across the patient, and a null
                // value leaves the current patient unchanged.
                if (value != null)
                    patient = value.Patient;
            }
        }

        public Visit Visit
        {
            get
            {
                return null;
            }
            set
            {
                if (value != null)
                    patient = value.Patient;
            }
        }

        public void Dispose()
        {
            // spiroTrend is set only once Show has passed the license check, so in other cases
            // Dispose does nothing.
            if (spiroTrend != null)
            {
                parent.Controls.Remove(spiroTrend); // otherwise it stays around
                spiroTrend.Dispose();
            }
        }

        #endregion

    }
}
