/*
 * Imports one vitals reading from a Midmark device into the host as a VitalInfo. Import checks the
 * license, then the detected SDK version, and only the Version10 path continues: it subscribes to
 * EMRSDK events, starts a test and waits until either event handler sets done. The report handler
 * maps the device report into _vital, which Import then returns. The Visit, Appointment and
 * Patient setters all write the shared patient field, and Init must run before Import because
 * Import reads _addIn.Name.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using Midmark.IQconnect;
using Midmark.IQconnect.Models;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.Data;

namespace cyviRix.Prm.AddIns
{
	public class MidmarkSpotVitals : IAddInVitals, IAddInVisit, IAddInAppointment, IAddInPatient
	{
		protected Visit visit;
		protected Patient patient;

		private ListAddIn _addIn;
		private IWin32Window _parent;

		private VitalInfo _vital;
		/// <summary>
		/// Either SDK event handler sets this, and the wait loop in ver10_Import exits once it is
		/// true.
		/// </summary>
		private bool done;

		#region IAddInVitals Members
		public bool Import(out VitalInfo vitalInfo)
		{
			// If the license check fails, Import returns false with a null result before touching
			// the SDK.
			if (!PrmApplication.ApplicationContext.CurrentUser.ValidateLicense("MIDMARKSVS", _parent, _addIn.Name, "your reseller", false))
			{
				vitalInfo = null;
				return false;
			}

			if (MidmarkUtil.Version == MidmarkUtil.MidmarkVersion.Version8)
			{
				MessageBox.Show("Midmark SDK Version 10 is required for vitals. Please contact support to install Version 10.");
				vitalInfo = null;
				return false;
			}
			else if (MidmarkUtil.Version == MidmarkUtil.MidmarkVersion.Version10)
			{
				return ver10_Import(out vitalInfo);
			}
			else
			{
				MessageBox.Show("The Midmark Spot Vitals control could not be created.  Please make sure you have installed their software.");
				vitalInfo = null;
				return false;
			}
		}

		private bool ver10_Import(out VitalInfo vitalInfo)
		{
			EMRSDK.PlugInsFolder = MidmarkUtil.PluginsDir;

			var devices = EMRSDK.GetInstalledDevices(false).Select(d => d.DeviceId);
			if (!devices.Contains(MidmarkUtil.vitalsId))
			{
				MessageBox.Show("The Midmark Spot Vitals control could not be created.  Please make sure you have installed their plugin.");
				vitalInfo = null;
				return false;
			}

			try
			{
				// A fresh VitalInfo means a test that ends without a report returns an empty
				// result rather than an earlier one.
				_vital = new VitalInfo();
				EMRSDK.evReportReady += new EMRSDK.ReportReady(VitalsReportReady);
				EMRSDK.evEndTest += new EMRSDK.EndTest(VitalsEndTest);

				done = false;
				EMRSDK.StartTest(MidmarkUtil.vitalsId, (PatientInfo)null, (ReportInfo)null, null);
				// This loop blocks with no timeout; Application.DoEvents keeps the window
				// processing messages while it waits.
				while (!done) { Application.DoEvents(); }

				vitalInfo = _vital;
				return true;
			}
			catch (Exception ex)
			{
				ExceptionUI.DisplayException(ex);
				vitalInfo = null;
				return false;
			}
			finally
			{
				// This runs on both success and exception. A new delegate for the same method and
				// target still removes the earlier subscription, so handlers do not pile up across
				// imports.
				EMRSDK.evReportReady -= new EMRSDK.ReportReady(VitalsReportReady);
				EMRSDK.evEndTest -= new EMRSDK.EndTest(VitalsEndTest);
			}
		}

		private void VitalsReportReady(DeviceReport devRpt)
		{
			VitalInfoDtoMapper mapper = new VitalInfoDtoMapper();
			_vital = mapper.Map(devRpt);
			done = true;
		}

		private void VitalsEndTest()
		{
			// Ending the test without a report still lets Import return true, with the empty
			// placeholder.
			done = true;
		}
		#endregion

		#region IAddInVisit Members
		public Visit Visit
		{
			get
			{
				return visit;
			}
			set
			{
				visit = value;
				// A null visit clears visit but keeps the previous patient.
				if (visit != null)
					patient = visit.Patient;
			}
		}
		#endregion
		#region IAddInAppointment Members
		public Appointment Appointment
		{
			get
			{
				// The appointment itself is never stored; its setter only updates patient.
				return null;
			}
			set
			{
				if (value != null)
					patient = value.Patient;
			}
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
		#region IAddIn Members
		public void Init(ListAddIn addIn, IWin32Window parent)
		{
			_addIn = addIn;
			_parent = parent;
		}

		public void Dispose()
		{
			GC.Collect();
		}
		#endregion
	}
}
