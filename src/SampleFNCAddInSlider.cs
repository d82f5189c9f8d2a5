#if FN
using System;
using System.Windows.Forms;
using System.Text;

using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.BusinessObject;

namespace cyviRix.Prm.AddIns
{
	public class SampleFNCAddInSlider : IAddInSlider
	{
        protected Patient patient;
        protected Visit visit = null;
        protected Appointment appointment = null;

        public string Html
        {
            get
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append("Patient: ");
                sb.Append(patient.Person.FullName);

                if (patient.Person.PersonEmployerPerson.Count > 0)
                {
                    PersonEmployer personEmp = patient.Person.PersonEmployerPerson[0];
                    sb.Append("<br>");
                    sb.Append("Employer: ");
                    sb.Append(personEmp.Employer.Corporation.Name);
                }
                if (appointment != null)
                {
                    sb.Append("<br>");
                    sb.Append("Appointment: ");
                    if (appointment.AppointmentTypeUid != Guid.Empty)
                    {
                        sb.Append(appointment.AppointmentType.Name).Append(" ");
                    }

                    sb.Append(appointment.StartDateTime.ToShortDateString());

                    sb.Append("<br>");

                    if (appointment.AccountUid != Guid.Empty)
                    {
                        sb.Append("Account: ");
                        sb.Append(appointment.Account.Name);
                    }
                }

                if (visit != null
                    && visit.AppointmentUid != Guid.Empty)
                {
                    sb.Append("<br>");

                    sb.Append("Appointment: ");
                    if (visit.Appointment.AppointmentTypeUid != Guid.Empty)
                    {
                        sb.Append(visit.Appointment.AppointmentType.Name);
                        sb.Append(" ");
                    }
                    sb.Append(visit.Appointment.StartDateTime.ToShortDateString());

                    sb.Append("<br>");

                    if (visit.AccountUid != Guid.Empty)
                    {
                        sb.Append("Account: ");
                        sb.Append(visit.Account.Name);
                    }
                }

                return sb.ToString();
            }
        }
        #region IAddIn Members

        public void Init(ListAddIn addIn, IWin32Window parent)
        {
           
        }

        #endregion

        #region IAddInPatient Members

        public Patient Patient
        {
            set
            {
                patient = value;
            }
            get
            {
                return patient;
            }
        }

        #endregion

        #region IAddInAppointment Members

        public Appointment Appointment
        {
            set
            {
                appointment = value;
                if (appointment != null)
                {
                    patient = appointment.Patient;
                }
            }
            get
            {
                return appointment;
            }
        }

        #endregion

        #region IAddInVisit Members

        public Visit Visit
        {
            set
            {
                visit = value;
                if (visit != null)
                {
                    patient = visit.Patient;
                    appointment = visit.Appointment;
                }
            }
            get
            {
                return visit;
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
#endif
