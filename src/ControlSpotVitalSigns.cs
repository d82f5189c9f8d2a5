/*
 * Reads vital signs from a connected monitor through the WAConnSDKATLLib COM library, shows them
 * in read-only text boxes and stores them on a VitalInfo object. OnLoad creates the VitalInfo and
 * a one-second timer, and hooks device arrival and removal on a shared connection. Arrival keeps
 * the device and starts the timer; removal stops the timer and clears the device. Each tick reads
 * SpO2 and heart rate again, retries each other reading until it has come back with an okay
 * status, and enables the parent form's accept button once any reading has been obtained.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using cyviRix.Framework;
using cyviRix.Framework.Util;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.BusinessObject;
using Framework.Activation;
using WAConnSDKATLLib;
using Math = System.Math;

namespace cyviRix.Prm.AddIns
{
	public class ControlSpotVitalSigns : PrmDOFormEditControl
	{
		#region device related
		protected WADeviceData Device;
		/// <summary>
		/// Static, so every instance of this control shares one connection; it is created by the
		/// first OnLoad and reused after that.
		/// </summary>
		static protected WAConnectivityATL Connection;
		/// <summary>
		/// Kept in fields so the same delegate instances can be re-posted through BeginInvoke and
		/// later unsubscribed in Dispose.
		/// </summary>
		protected _IDevicesEvents_DeviceArrivalEventHandler ArrivalEventHandler;
		protected _IDevicesEvents_DeviceRemovalEventHandler RemovalEventHandler;
		protected Timer Timer;
		protected WADevices Devices;
		protected RegisterCOM RegisterCom;

		/// <summary>
		/// Requests the temperature item. On an exception it logs and returns without setting the
		/// flag, so the next tick tries again. Old data is displayed, but only an okay status sets
		/// the flag, so polling goes on until a fresh reading arrives.
		/// </summary>
		protected void GetTemperature()
		{
			ITempData data;

			var d = Device.GetDatum();
			try
			{
				data = d.Item(WASDKObjectID.ITemp) as ITempData;
				data.Request(null);
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
				return;
			}

			if (data.Status != DataStatus.psOkay && data.Status != DataStatus.psOldData)
				return;

			using (new DeviceStatus(textStatus, "Retrieving Temperature"))
			{
				// The device value is in kelvin; for example 310.15 - 273.15 gives 37.0, shown as
				// "37.0".
				var temp = data.TEMPERATURE - 273.15;
				VitalInfo.TemperatureC = temp;
				VitalInfo.ValidTemperature = true;

				textTemperatureC.Text = temp.ToString("0.0");
				textTemperatureF.Text = VitalInfo.TemperatureF.ToString("0.0");

				_gotTemperature = data.Status == DataStatus.psOkay;
			}
		}

		/// <summary>
		/// Unlike temperature, a failed request sets _gotRespiration, so later ticks stop asking
		/// for respiration.
		/// </summary>
		protected void GetRespiration()
		{
			IRespData data;

			var d = Device.GetDatum();
			try
			{
				data = d.Item(WASDKObjectID.IResp) as IRespData;
				data.Request(null);
			}
			catch (Exception ex)
			{
				_gotRespiration = true;
				Logger.Error(ex);
				return;
			}

			if (data.Status != DataStatus.psOkay && data.Status != DataStatus.psOldData)
				return;

			using (new DeviceStatus(textStatus, "Retrieving Respiration"))
			{
				// Convert.ToInt32 rounds a fractional rate to the nearest integer instead of
				// truncating it.
				VitalInfo.Respiration = Convert.ToInt32(data.Respiration);
				VitalInfo.ValidRespiration = true;

				textRespiration.Text = VitalInfo.Respiration.ToString();

				_gotRespiration = data.Status == DataStatus.psOkay;
			}
		}

		/// <summary>
		/// Called on every tick whatever _gotSpO2Hr holds, so saturation and heart rate keep
		/// refreshing while a device is connected.
		/// </summary>
		protected void GetSpO2()
		{
			ISpO2Data data;

			var d = Device.GetDatum();
			try
			{
				data = d.Item(WASDKObjectID.ISpO2) as ISpO2Data;
				data.Request(null);
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
				return;
			}

			if (data.Status != DataStatus.psOkay && data.Status != DataStatus.psOldData)
				return;

			using (new DeviceStatus(textStatus, "Retrieving SPO2 and Heartrate"))
			{
				VitalInfo.HeartRate = data.HR;
				VitalInfo.Saturation = data.Sat;
				VitalInfo.ValidHeartRate = true;
				VitalInfo.ValidSaturation = true;

				textSPO2.Text = VitalInfo.Saturation.ToString();
				// textHeartrate is shared with GetPressure, which runs later in the same tick
				// while blood pressure is still pending and so overwrites this value.
				textHeartrate.Text = data.HR.ToString();

				_gotSpO2Hr = data.Status == DataStatus.psOkay;
			}
		}

		protected void GetPressure()
		{
			INIBPData data;

			var d = Device.GetDatum();
			try
			{
				data = d.Item(WASDKObjectID.INIBP) as INIBPData;
				data.Request(null);
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
				return;
			}

			if (data.Status != DataStatus.psOkay && data.Status != DataStatus.psOldData)
				return;

			using (new DeviceStatus(textStatus, "Retrieving Blood Pressure"))
			{
				// Raw values are hundredths; Math.Round uses round-half-to-even, so 12050 becomes
				// 120.5 and then 120, while 12150 becomes 121.5 and then 122.
				VitalInfo.Systolic = (int) Math.Round(data.Systolic / 100.0, 0);
				VitalInfo.Diastolic = (int) Math.Round(data.Diastolic / 100.0, 0);
				VitalInfo.ValidBP = true;
				VitalInfo.HeartRate = data.HR;
				VitalInfo.ValidHeartRate = true;

				textSystolic.Text = VitalInfo.Systolic.ToString();
				textDiastolic.Text = VitalInfo.Diastolic.ToString();
				textHeartrate.Text = VitalInfo.HeartRate.ToString();

				_gotNibp = data.Status == DataStatus.psOkay;
			}
		}

		/// <summary>
		/// A failed request sets _gotHeight, so the tick stops retrying height.
		/// </summary>
		protected void GetHeight()
		{
			IHeightData data;

			var d = Device.GetDatum();
			try
			{
				data = d.Item(WASDKObjectID.IHeight) as IHeightData;
				data.Request(null);
			}
			catch (Exception ex)
			{
				_gotHeight = true;
				Logger.Error(ex);
				return;
			}

			if (data.Status != DataStatus.psOkay && data.Status != DataStatus.psOldData)
				return;

			using (new DeviceStatus(textStatus, "Retrieving Height"))
			{
				// The raw value is divided by ten to give centimetres, for example 1753 becomes
				// 175.3 cm, which the "0" format displays as "175".
				VitalInfo.HeightCms = data.HEIGHT/10.0;
				VitalInfo.ValidHeight = true;

				int ft, inches;
				VitalInfo.Height(out ft, out inches);

				textHeightFt.Text = ft.ToString();
				textHeightInches.Text = inches.ToString();
				textHeightCM.Text = VitalInfo.HeightCms.ToString("0");

				_gotHeight = data.Status == DataStatus.psOkay;
			}
		}

		/// <summary>
		/// A failed request sets _gotWeight, so the tick stops retrying weight.
		/// </summary>
		protected void GetWeight()
		{
			IWeightData data;

			var d = Device.GetDatum();
			try
			{
				data = d.Item(WASDKObjectID.IWeight) as IWeightData;
				data.Request(null);
			}
			catch (Exception ex)
			{
				_gotWeight = true;
				Logger.Error(ex);
				return;
			}

			if (data.Status != DataStatus.psOkay && data.Status != DataStatus.psOldData)
				return;

			using (new DeviceStatus(textStatus, "Retrieving Weight"))
			{
				// The raw value is divided by a thousand to give kilograms, for example 72500
				// becomes 72.5.
				VitalInfo.WeightKgs = data.WEIGHT/1000.0;
				VitalInfo.ValidWeight = true;

				int lbs, ounces;
				VitalInfo.Weight(out lbs, out ounces);

				double kgs;
				VitalInfo.Weight(out kgs);

				textWeightLbs.Text = lbs.ToString();
				textWeightOz.Text = ounces.ToString();
				textWeightKg.Text = kgs.ToString("0");

				_gotWeight = data.Status == DataStatus.psOkay;
			}
		}

		/// <summary>
		/// Each flag turns true when its reading returns an okay status, or for height, weight and
		/// respiration when the request throws. Once a flag is true, timer_Tick skips that reading.
		/// </summary>
		private bool _gotTemperature;
		private bool _gotSpO2Hr;
		private bool _gotNibp;
		private bool _gotHeight;
		private bool _gotWeight;
		private bool _gotRespiration;
		private bool _enabledOk;

		/// <summary>
		/// Device calls run only while a device is attached. The check that enables the accept
		/// button still runs on every tick, even without one.
		/// </summary>
		private void timer_Tick(object sender, EventArgs e)
		{
			if (Device != null)
			{
				GetSpO2();

				if (!_gotTemperature)
					GetTemperature();
				if (!_gotNibp)
					GetPressure();
				if (!_gotHeight)
					GetHeight();
				if (!_gotWeight)
					GetWeight();
				if (!_gotRespiration)
					GetRespiration();
			}

			if (!_enabledOk)
			{
				if (_gotTemperature || _gotSpO2Hr || _gotNibp || _gotRespiration || _gotHeight || _gotWeight)
				{
					// AcceptButton is cast to PrmButton, so the parent form's accept button must
					// be of that type.
					if (ParentForm.AcceptButton != null)
						((PrmButton) ParentForm.AcceptButton).Enabled = true;
				}
			}
		}

		/// <summary>
		/// If the event arrives on another thread, the same handler is posted to the control's
		/// thread and this call returns, so the status text and timer change only there.
		/// </summary>
		private void devices_DeviceRemoval(string bszDeviceId)
		{
			if (InvokeRequired)
			{
				BeginInvoke(RemovalEventHandler, new object[] {bszDeviceId});
				return;
			}

			textStatus.Text = "Disconnected from Spot Vital Signs";
			Timer.Stop();
			// With Device null the tick skips all reads. The flags are not reset, so readings
			// already taken are not repeated after a device reconnects.
			Device = null;
		}

		private void devices_DeviceArrival(string bszDeviceId, WADeviceData pDevice)
		{
			if (InvokeRequired)
			{
				BeginInvoke(ArrivalEventHandler, new object[] {bszDeviceId, pDevice});
				return;
			}

			// Starting the timer resumes polling; readings whose flags are still false are
			// requested again.
			textStatus.Text = "Connected to Spot Vital Signs";
			Timer.Start();
			Device = pDevice;
		}
		#endregion

		#region Control Code

		/// <summary>
		/// This control supplies no name text box or user-defined check box to its base edit
		/// control.
		/// </summary>
		public override PrmTextBox NameTextBox
		{
			get { return null; }
		}

		public override PrmCheckBox UserDefinedCheckBox
		{
			get { return null; }
		}

		public VitalInfo VitalInfo { get; private set; }

		/// <summary>
		/// The OK button starts disabled, and timer_Tick enables it once any reading has been
		/// obtained.
		/// </summary>
		public override bool OKButtonInitEnabled
		{
			get { return false; }
		}

		#endregion

		#region Control Events

		protected static log4net.ILog Logger = Logging.MyLogger;
		#endregion

		public ControlSpotVitalSigns()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Handlers are assigned before they are subscribed, and both events are subscribed before
		/// Connect, so an arrival raised while connecting is handled.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			VitalInfo = new VitalInfo();
			Timer = new Timer(components) {Interval = 1000};
			Timer.Tick += timer_Tick;
			ArrivalEventHandler = devices_DeviceArrival;
			RemovalEventHandler = devices_DeviceRemoval;
			if (Connection == null)
				Connection = new WAConnectivityATL();
			Devices = Connection.Devices;
			Devices.DeviceArrival += ArrivalEventHandler;
			Devices.DeviceRemoval += RemovalEventHandler;
			Connection.Connect();
		}

		/// <summary>
		/// Disposing components also disposes the timer, which was created in that container.
		/// Because Connection is static, disconnecting here disconnects it for any other instance
		/// using it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			if (disposing)
			{
				if (Device != null)
					Device = null;

				if (Devices != null)
				{
					Devices.DeviceArrival -= ArrivalEventHandler;
					Devices.DeviceRemoval -= RemovalEventHandler;
				}

				bool bIsConnected = false;
				if (Connection != null)
					bIsConnected = Connection.IsConnected();

				if (bIsConnected)
					Connection.Disconnect();

				if (RegisterCom != null)
					RegisterCom.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Owns the polling timer created in OnLoad, so disposing it stops and releases the timer.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private cyviRix.Prm.Client.UI.BaseControls.PrmLabel prmLabel6;
		private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textDiastolic;
		private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelDiastolic;
		private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textSystolic;
		private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelSystolic;
		private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textSPO2;
		private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelSPO2;
		private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textHeartrate;
		private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelHeartrate;
		private cyviRix.Prm.Client.UI.BaseControls.PrmLabel prmLabel3;
		private cyviRix.Prm.Client.UI.BaseControls.PrmLabel prmLabel4;
		private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textTemperatureC;
		private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelTemperature;
		private cyviRix.Prm.Client.UI.BaseControls.PrmLabel prmLabel2;
		private cyviRix.Prm.Client.UI.BaseControls.PrmLabel prmLabel1;
		private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textTemperatureF;
		private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelStatus;
		private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textStatus;
		private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textHeightFt;
		private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelHeight;
		private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelFeet;
		private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelInches;
		private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textHeightInches;
		private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textHeightCM;
		private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelCM;
		private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelWeight;
		private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelKg;
		private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textWeightKg;
		private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelOz;
		private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textWeightOz;
		private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelLbs;
		private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textWeightLbs;
		private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox textRespiration;
		private cyviRix.Prm.Client.UI.BaseControls.PrmLabel labelRespiration;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.prmLabel6 = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.textDiastolic = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.labelDiastolic = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.textSystolic = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.labelSystolic = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.textSPO2 = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.labelSPO2 = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.textHeartrate = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.labelHeartrate = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.prmLabel3 = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.prmLabel4 = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.textTemperatureC = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.labelTemperature = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.prmLabel2 = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.prmLabel1 = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.textTemperatureF = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.labelStatus = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.textStatus = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.textHeightFt = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.labelHeight = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.labelFeet = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.labelInches = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.textHeightInches = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.textHeightCM = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.labelCM = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.labelWeight = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.labelKg = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.textWeightKg = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.labelOz = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.textWeightOz = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.labelLbs = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.textWeightLbs = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.textRespiration = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.labelRespiration = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            ((System.ComponentModel.ISupportInitialize)(this.textDiastolic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textSystolic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textSPO2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textHeartrate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textTemperatureC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textTemperatureF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textHeightFt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textHeightInches)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textHeightCM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textWeightKg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textWeightOz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textWeightLbs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textRespiration)).BeginInit();
            this.SuspendLayout();
            // 
            // prmLabel6
            // 
            this.prmLabel6.AllowModifiedEvent = false;
            this.prmLabel6.AllowStyleOverride = false;
            this.prmLabel6.AutoSize = true;
            this.prmLabel6.AutoUseParentDataObject = true;
            this.prmLabel6.ColumnName = null;
            this.prmLabel6.ControlContextKey = null;
            this.prmLabel6.Location = new System.Drawing.Point(153, 163);
            this.prmLabel6.Modified = false;
            this.prmLabel6.Name = "prmLabel6";
            this.prmLabel6.SaveWhenModified = false;
            this.prmLabel6.Size = new System.Drawing.Size(12, 13);
            this.prmLabel6.TabIndex = 31;
            this.prmLabel6.Text = "/";
            this.prmLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.prmLabel6.ToolTipText = "";
            // 
            // textDiastolic
            // 
            this.textDiastolic.AcceptsReturn = false;
            this.textDiastolic.AllowModifiedEvent = true;
            this.textDiastolic.AutoSize = true;
            this.textDiastolic.AutoTrimText = true;
            this.textDiastolic.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.textDiastolic.CharacterCasing = cyviRix.Prm.Client.UI.BaseControls.CharacterCasing.None;
            this.textDiastolic.ColumnName = null;
            this.textDiastolic.ControlContextKey = null;
            this.textDiastolic.HideSelection = true;
            this.textDiastolic.InputDataFormatting = cyviRix.Prm.Client.UI.BaseControls.InputDataFormattingType.None;
            this.textDiastolic.Label = this.labelDiastolic;
            this.textDiastolic.Location = new System.Drawing.Point(246, 163);
            this.textDiastolic.Mask = null;
            this.textDiastolic.MaxLength = 32767;
            this.textDiastolic.Modified = false;
            this.textDiastolic.Multiline = false;
            this.textDiastolic.Name = "textDiastolic";
            this.textDiastolic.OnEnterValue = null;
            this.textDiastolic.PasswordChar = '\0';
            this.textDiastolic.ReadOnly = true;
            this.textDiastolic.Required = false;
            this.textDiastolic.SaveWhenModified = false;
            this.textDiastolic.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.textDiastolic.SelectedText = "";
            this.textDiastolic.SelectionLength = 0;
            this.textDiastolic.SelectionStart = 0;
            this.textDiastolic.Size = new System.Drawing.Size(61, 20);
            this.textDiastolic.TabIndex = 30;
            this.textDiastolic.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.textDiastolic.ToolTipText = "";
            this.textDiastolic.WordWrap = true;
            // 
            // labelDiastolic
            // 
            this.labelDiastolic.AllowModifiedEvent = false;
            this.labelDiastolic.AllowStyleOverride = false;
            this.labelDiastolic.AutoSize = true;
            this.labelDiastolic.AutoUseParentDataObject = true;
            this.labelDiastolic.ColumnName = null;
            this.labelDiastolic.ControlContextKey = null;
            this.labelDiastolic.Location = new System.Drawing.Point(173, 163);
            this.labelDiastolic.Modified = false;
            this.labelDiastolic.Name = "labelDiastolic";
            this.labelDiastolic.SaveWhenModified = false;
            this.labelDiastolic.Size = new System.Drawing.Size(47, 13);
            this.labelDiastolic.TabIndex = 29;
            this.labelDiastolic.Text = "Diastolic";
            this.labelDiastolic.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelDiastolic.ToolTipText = "";
            // 
            // textSystolic
            // 
            this.textSystolic.AcceptsReturn = false;
            this.textSystolic.AllowModifiedEvent = true;
            this.textSystolic.AutoSize = true;
            this.textSystolic.AutoTrimText = true;
            this.textSystolic.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.textSystolic.CharacterCasing = cyviRix.Prm.Client.UI.BaseControls.CharacterCasing.None;
            this.textSystolic.ColumnName = null;
            this.textSystolic.ControlContextKey = null;
            this.textSystolic.HideSelection = true;
            this.textSystolic.InputDataFormatting = cyviRix.Prm.Client.UI.BaseControls.InputDataFormattingType.None;
            this.textSystolic.Label = this.labelSystolic;
            this.textSystolic.Location = new System.Drawing.Point(84, 163);
            this.textSystolic.Mask = null;
            this.textSystolic.MaxLength = 32767;
            this.textSystolic.Modified = false;
            this.textSystolic.Multiline = false;
            this.textSystolic.Name = "textSystolic";
            this.textSystolic.OnEnterValue = null;
            this.textSystolic.PasswordChar = '\0';
            this.textSystolic.ReadOnly = true;
            this.textSystolic.Required = false;
            this.textSystolic.SaveWhenModified = false;
            this.textSystolic.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.textSystolic.SelectedText = "";
            this.textSystolic.SelectionLength = 0;
            this.textSystolic.SelectionStart = 0;
            this.textSystolic.Size = new System.Drawing.Size(61, 20);
            this.textSystolic.TabIndex = 28;
            this.textSystolic.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.textSystolic.ToolTipText = "";
            this.textSystolic.WordWrap = true;
            // 
            // labelSystolic
            // 
            this.labelSystolic.AllowModifiedEvent = false;
            this.labelSystolic.AllowStyleOverride = false;
            this.labelSystolic.AutoSize = true;
            this.labelSystolic.AutoUseParentDataObject = true;
            this.labelSystolic.ColumnName = null;
            this.labelSystolic.ControlContextKey = null;
            this.labelSystolic.Location = new System.Drawing.Point(11, 163);
            this.labelSystolic.Modified = false;
            this.labelSystolic.Name = "labelSystolic";
            this.labelSystolic.SaveWhenModified = false;
            this.labelSystolic.Size = new System.Drawing.Size(43, 13);
            this.labelSystolic.TabIndex = 27;
            this.labelSystolic.Text = "Systolic";
            this.labelSystolic.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelSystolic.ToolTipText = "";
            // 
            // textSPO2
            // 
            this.textSPO2.AcceptsReturn = false;
            this.textSPO2.AllowModifiedEvent = true;
            this.textSPO2.AutoSize = true;
            this.textSPO2.AutoTrimText = true;
            this.textSPO2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.textSPO2.CharacterCasing = cyviRix.Prm.Client.UI.BaseControls.CharacterCasing.None;
            this.textSPO2.ColumnName = null;
            this.textSPO2.ControlContextKey = null;
            this.textSPO2.HideSelection = true;
            this.textSPO2.InputDataFormatting = cyviRix.Prm.Client.UI.BaseControls.InputDataFormattingType.None;
            this.textSPO2.Label = this.labelSPO2;
            this.textSPO2.Location = new System.Drawing.Point(84, 111);
            this.textSPO2.Mask = null;
            this.textSPO2.MaxLength = 32767;
            this.textSPO2.Modified = false;
            this.textSPO2.Multiline = false;
            this.textSPO2.Name = "textSPO2";
            this.textSPO2.OnEnterValue = null;
            this.textSPO2.PasswordChar = '\0';
            this.textSPO2.ReadOnly = true;
            this.textSPO2.Required = false;
            this.textSPO2.SaveWhenModified = false;
            this.textSPO2.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.textSPO2.SelectedText = "";
            this.textSPO2.SelectionLength = 0;
            this.textSPO2.SelectionStart = 0;
            this.textSPO2.Size = new System.Drawing.Size(61, 20);
            this.textSPO2.TabIndex = 26;
            this.textSPO2.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.textSPO2.ToolTipText = "";
            this.textSPO2.WordWrap = true;
            // 
            // labelSPO2
            // 
            this.labelSPO2.AllowModifiedEvent = false;
            this.labelSPO2.AllowStyleOverride = false;
            this.labelSPO2.AutoSize = true;
            this.labelSPO2.AutoUseParentDataObject = true;
            this.labelSPO2.ColumnName = null;
            this.labelSPO2.ControlContextKey = null;
            this.labelSPO2.Location = new System.Drawing.Point(11, 111);
            this.labelSPO2.Modified = false;
            this.labelSPO2.Name = "labelSPO2";
            this.labelSPO2.SaveWhenModified = false;
            this.labelSPO2.Size = new System.Drawing.Size(35, 13);
            this.labelSPO2.TabIndex = 25;
            this.labelSPO2.Text = "SPO2";
            this.labelSPO2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelSPO2.ToolTipText = "";
            // 
            // textHeartrate
            // 
            this.textHeartrate.AcceptsReturn = false;
            this.textHeartrate.AllowModifiedEvent = true;
            this.textHeartrate.AutoSize = true;
            this.textHeartrate.AutoTrimText = true;
            this.textHeartrate.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.textHeartrate.CharacterCasing = cyviRix.Prm.Client.UI.BaseControls.CharacterCasing.None;
            this.textHeartrate.ColumnName = null;
            this.textHeartrate.ControlContextKey = null;
            this.textHeartrate.HideSelection = true;
            this.textHeartrate.InputDataFormatting = cyviRix.Prm.Client.UI.BaseControls.InputDataFormattingType.None;
            this.textHeartrate.Label = this.labelHeartrate;
            this.textHeartrate.Location = new System.Drawing.Point(84, 137);
            this.textHeartrate.Mask = null;
            this.textHeartrate.MaxLength = 32767;
            this.textHeartrate.Modified = false;
            this.textHeartrate.Multiline = false;
            this.textHeartrate.Name = "textHeartrate";
            this.textHeartrate.OnEnterValue = null;
            this.textHeartrate.PasswordChar = '\0';
            this.textHeartrate.ReadOnly = true;
            this.textHeartrate.Required = false;
            this.textHeartrate.SaveWhenModified = false;
            this.textHeartrate.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.textHeartrate.SelectedText = "";
            this.textHeartrate.SelectionLength = 0;
            this.textHeartrate.SelectionStart = 0;
            this.textHeartrate.Size = new System.Drawing.Size(61, 20);
            this.textHeartrate.TabIndex = 24;
            this.textHeartrate.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.textHeartrate.ToolTipText = "";
            this.textHeartrate.WordWrap = true;
            // 
            // labelHeartrate
            // 
            this.labelHeartrate.AllowModifiedEvent = false;
            this.labelHeartrate.AllowStyleOverride = false;
            this.labelHeartrate.AutoSize = true;
            this.labelHeartrate.AutoUseParentDataObject = true;
            this.labelHeartrate.ColumnName = null;
            this.labelHeartrate.ControlContextKey = null;
            this.labelHeartrate.Location = new System.Drawing.Point(11, 137);
            this.labelHeartrate.Modified = false;
            this.labelHeartrate.Name = "labelHeartrate";
            this.labelHeartrate.SaveWhenModified = false;
            this.labelHeartrate.Size = new System.Drawing.Size(51, 13);
            this.labelHeartrate.TabIndex = 23;
            this.labelHeartrate.Text = "Heartrate";
            this.labelHeartrate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelHeartrate.ToolTipText = "";
            // 
            // prmLabel3
            // 
            this.prmLabel3.AllowModifiedEvent = false;
            this.prmLabel3.AllowStyleOverride = false;
            this.prmLabel3.AutoSize = true;
            this.prmLabel3.AutoUseParentDataObject = true;
            this.prmLabel3.ColumnName = null;
            this.prmLabel3.ControlContextKey = null;
            this.prmLabel3.Location = new System.Drawing.Point(312, 70);
            this.prmLabel3.Modified = false;
            this.prmLabel3.Name = "prmLabel3";
            this.prmLabel3.SaveWhenModified = false;
            this.prmLabel3.Size = new System.Drawing.Size(13, 13);
            this.prmLabel3.TabIndex = 22;
            this.prmLabel3.Text = "o";
            this.prmLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.prmLabel3.ToolTipText = "";
            // 
            // prmLabel4
            // 
            this.prmLabel4.AllowModifiedEvent = false;
            this.prmLabel4.AllowStyleOverride = false;
            this.prmLabel4.AutoSize = true;
            this.prmLabel4.AutoUseParentDataObject = true;
            this.prmLabel4.ColumnName = null;
            this.prmLabel4.ControlContextKey = null;
            this.prmLabel4.Location = new System.Drawing.Point(323, 81);
            this.prmLabel4.Modified = false;
            this.prmLabel4.Name = "prmLabel4";
            this.prmLabel4.SaveWhenModified = false;
            this.prmLabel4.Size = new System.Drawing.Size(14, 13);
            this.prmLabel4.TabIndex = 21;
            this.prmLabel4.Text = "C";
            this.prmLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.prmLabel4.ToolTipText = "";
            // 
            // textTemperatureC
            // 
            this.textTemperatureC.AcceptsReturn = false;
            this.textTemperatureC.AllowModifiedEvent = true;
            this.textTemperatureC.AutoSize = true;
            this.textTemperatureC.AutoTrimText = true;
            this.textTemperatureC.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.textTemperatureC.CharacterCasing = cyviRix.Prm.Client.UI.BaseControls.CharacterCasing.None;
            this.textTemperatureC.ColumnName = null;
            this.textTemperatureC.ControlContextKey = null;
            this.textTemperatureC.HideSelection = true;
            this.textTemperatureC.InputDataFormatting = cyviRix.Prm.Client.UI.BaseControls.InputDataFormattingType.None;
            this.textTemperatureC.Label = this.labelTemperature;
            this.textTemperatureC.Location = new System.Drawing.Point(246, 74);
            this.textTemperatureC.Mask = null;
            this.textTemperatureC.MaxLength = 32767;
            this.textTemperatureC.Modified = false;
            this.textTemperatureC.Multiline = false;
            this.textTemperatureC.Name = "textTemperatureC";
            this.textTemperatureC.OnEnterValue = null;
            this.textTemperatureC.PasswordChar = '\0';
            this.textTemperatureC.ReadOnly = true;
            this.textTemperatureC.Required = false;
            this.textTemperatureC.SaveWhenModified = false;
            this.textTemperatureC.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.textTemperatureC.SelectedText = "";
            this.textTemperatureC.SelectionLength = 0;
            this.textTemperatureC.SelectionStart = 0;
            this.textTemperatureC.Size = new System.Drawing.Size(61, 20);
            this.textTemperatureC.TabIndex = 20;
            this.textTemperatureC.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.textTemperatureC.ToolTipText = "";
            this.textTemperatureC.WordWrap = true;
            // 
            // labelTemperature
            // 
            this.labelTemperature.AllowModifiedEvent = false;
            this.labelTemperature.AllowStyleOverride = false;
            this.labelTemperature.AutoSize = true;
            this.labelTemperature.AutoUseParentDataObject = true;
            this.labelTemperature.ColumnName = null;
            this.labelTemperature.ControlContextKey = null;
            this.labelTemperature.Location = new System.Drawing.Point(11, 74);
            this.labelTemperature.Modified = false;
            this.labelTemperature.Name = "labelTemperature";
            this.labelTemperature.SaveWhenModified = false;
            this.labelTemperature.Size = new System.Drawing.Size(67, 13);
            this.labelTemperature.TabIndex = 16;
            this.labelTemperature.Text = "Temperature";
            this.labelTemperature.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelTemperature.ToolTipText = "";
            // 
            // prmLabel2
            // 
            this.prmLabel2.AllowModifiedEvent = false;
            this.prmLabel2.AllowStyleOverride = false;
            this.prmLabel2.AutoSize = true;
            this.prmLabel2.AutoUseParentDataObject = true;
            this.prmLabel2.ColumnName = null;
            this.prmLabel2.ControlContextKey = null;
            this.prmLabel2.Location = new System.Drawing.Point(151, 63);
            this.prmLabel2.Modified = false;
            this.prmLabel2.Name = "prmLabel2";
            this.prmLabel2.SaveWhenModified = false;
            this.prmLabel2.Size = new System.Drawing.Size(13, 13);
            this.prmLabel2.TabIndex = 19;
            this.prmLabel2.Text = "o";
            this.prmLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.prmLabel2.ToolTipText = "";
            // 
            // prmLabel1
            // 
            this.prmLabel1.AllowModifiedEvent = false;
            this.prmLabel1.AllowStyleOverride = false;
            this.prmLabel1.AutoSize = true;
            this.prmLabel1.AutoUseParentDataObject = true;
            this.prmLabel1.ColumnName = null;
            this.prmLabel1.ControlContextKey = null;
            this.prmLabel1.Location = new System.Drawing.Point(162, 74);
            this.prmLabel1.Modified = false;
            this.prmLabel1.Name = "prmLabel1";
            this.prmLabel1.SaveWhenModified = false;
            this.prmLabel1.Size = new System.Drawing.Size(13, 13);
            this.prmLabel1.TabIndex = 18;
            this.prmLabel1.Text = "F";
            this.prmLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.prmLabel1.ToolTipText = "";
            // 
            // textTemperatureF
            // 
            this.textTemperatureF.AcceptsReturn = false;
            this.textTemperatureF.AllowModifiedEvent = true;
            this.textTemperatureF.AutoSize = true;
            this.textTemperatureF.AutoTrimText = true;
            this.textTemperatureF.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.textTemperatureF.CharacterCasing = cyviRix.Prm.Client.UI.BaseControls.CharacterCasing.None;
            this.textTemperatureF.ColumnName = null;
            this.textTemperatureF.ControlContextKey = null;
            this.textTemperatureF.HideSelection = true;
            this.textTemperatureF.InputDataFormatting = cyviRix.Prm.Client.UI.BaseControls.InputDataFormattingType.None;
            this.textTemperatureF.Label = this.labelTemperature;
            this.textTemperatureF.Location = new System.Drawing.Point(84, 74);
            this.textTemperatureF.Mask = null;
            this.textTemperatureF.MaxLength = 32767;
            this.textTemperatureF.Modified = false;
            this.textTemperatureF.Multiline = false;
            this.textTemperatureF.Name = "textTemperatureF";
            this.textTemperatureF.OnEnterValue = null;
            this.textTemperatureF.PasswordChar = '\0';
            this.textTemperatureF.ReadOnly = true;
            this.textTemperatureF.Required = false;
            this.textTemperatureF.SaveWhenModified = false;
            this.textTemperatureF.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.textTemperatureF.SelectedText = "";
            this.textTemperatureF.SelectionLength = 0;
            this.textTemperatureF.SelectionStart = 0;
            this.textTemperatureF.Size = new System.Drawing.Size(61, 20);
            this.textTemperatureF.TabIndex = 17;
            this.textTemperatureF.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.textTemperatureF.ToolTipText = "";
            this.textTemperatureF.WordWrap = true;
            // 
            // labelStatus
            // 
            this.labelStatus.AllowModifiedEvent = false;
            this.labelStatus.AllowStyleOverride = false;
            this.labelStatus.AutoSize = true;
            this.labelStatus.AutoUseParentDataObject = true;
            this.labelStatus.ColumnName = null;
            this.labelStatus.ControlContextKey = null;
            this.labelStatus.Location = new System.Drawing.Point(11, 201);
            this.labelStatus.Modified = false;
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.SaveWhenModified = false;
            this.labelStatus.Size = new System.Drawing.Size(37, 13);
            this.labelStatus.TabIndex = 32;
            this.labelStatus.Text = "Status";
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelStatus.ToolTipText = "";
            // 
            // textStatus
            // 
            this.textStatus.AcceptsReturn = false;
            this.textStatus.AllowModifiedEvent = true;
            this.textStatus.AutoSize = true;
            this.textStatus.AutoTrimText = true;
            this.textStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.textStatus.CharacterCasing = cyviRix.Prm.Client.UI.BaseControls.CharacterCasing.None;
            this.textStatus.ColumnName = null;
            this.textStatus.ControlContextKey = null;
            this.textStatus.HideSelection = true;
            this.textStatus.InputDataFormatting = cyviRix.Prm.Client.UI.BaseControls.InputDataFormattingType.None;
            this.textStatus.Label = this.labelSystolic;
            this.textStatus.Location = new System.Drawing.Point(84, 201);
            this.textStatus.Mask = null;
            this.textStatus.MaxLength = 32767;
            this.textStatus.Modified = false;
            this.textStatus.Multiline = false;
            this.textStatus.Name = "textStatus";
            this.textStatus.OnEnterValue = null;
            this.textStatus.PasswordChar = '\0';
            this.textStatus.ReadOnly = true;
            this.textStatus.Required = false;
            this.textStatus.SaveWhenModified = false;
            this.textStatus.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.textStatus.SelectedText = "";
            this.textStatus.SelectionLength = 0;
            this.textStatus.SelectionStart = 0;
            this.textStatus.Size = new System.Drawing.Size(253, 20);
            this.textStatus.TabIndex = 33;
            this.textStatus.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.textStatus.ToolTipText = "";
            this.textStatus.WordWrap = true;
            // 
            // textHeightFt
            // 
            this.textHeightFt.AcceptsReturn = false;
            this.textHeightFt.AllowModifiedEvent = true;
            this.textHeightFt.AutoSize = true;
            this.textHeightFt.AutoTrimText = true;
            this.textHeightFt.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.textHeightFt.CharacterCasing = cyviRix.Prm.Client.UI.BaseControls.CharacterCasing.None;
            this.textHeightFt.ColumnName = null;
            this.textHeightFt.ControlContextKey = null;
            this.textHeightFt.HideSelection = true;
            this.textHeightFt.InputDataFormatting = cyviRix.Prm.Client.UI.BaseControls.InputDataFormattingType.None;
            this.textHeightFt.Label = this.labelHeight;
            this.textHeightFt.Location = new System.Drawing.Point(84, 14);
            this.textHeightFt.Mask = null;
            this.textHeightFt.MaxLength = 32767;
            this.textHeightFt.Modified = false;
            this.textHeightFt.Multiline = false;
            this.textHeightFt.Name = "textHeightFt";
            this.textHeightFt.OnEnterValue = null;
            this.textHeightFt.PasswordChar = '\0';
            this.textHeightFt.ReadOnly = true;
            this.textHeightFt.Required = false;
            this.textHeightFt.SaveWhenModified = false;
            this.textHeightFt.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.textHeightFt.SelectedText = "";
            this.textHeightFt.SelectionLength = 0;
            this.textHeightFt.SelectionStart = 0;
            this.textHeightFt.Size = new System.Drawing.Size(27, 20);
            this.textHeightFt.TabIndex = 35;
            this.textHeightFt.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.textHeightFt.ToolTipText = "";
            this.textHeightFt.WordWrap = true;
            // 
            // labelHeight
            // 
            this.labelHeight.AllowModifiedEvent = false;
            this.labelHeight.AllowStyleOverride = false;
            this.labelHeight.AutoSize = true;
            this.labelHeight.AutoUseParentDataObject = true;
            this.labelHeight.ColumnName = null;
            this.labelHeight.ControlContextKey = null;
            this.labelHeight.Location = new System.Drawing.Point(11, 14);
            this.labelHeight.Modified = false;
            this.labelHeight.Name = "labelHeight";
            this.labelHeight.SaveWhenModified = false;
            this.labelHeight.Size = new System.Drawing.Size(38, 13);
            this.labelHeight.TabIndex = 34;
            this.labelHeight.Text = "Height";
            this.labelHeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelHeight.ToolTipText = "";
            // 
            // labelFeet
            // 
            this.labelFeet.AllowModifiedEvent = false;
            this.labelFeet.AllowStyleOverride = false;
            this.labelFeet.AutoSize = true;
            this.labelFeet.AutoUseParentDataObject = true;
            this.labelFeet.ColumnName = null;
            this.labelFeet.ControlContextKey = null;
            this.labelFeet.Location = new System.Drawing.Point(117, 14);
            this.labelFeet.Modified = false;
            this.labelFeet.Name = "labelFeet";
            this.labelFeet.SaveWhenModified = false;
            this.labelFeet.Size = new System.Drawing.Size(16, 13);
            this.labelFeet.TabIndex = 36;
            this.labelFeet.Text = "Ft";
            this.labelFeet.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelFeet.ToolTipText = "";
            // 
            // labelInches
            // 
            this.labelInches.AllowModifiedEvent = false;
            this.labelInches.AllowStyleOverride = false;
            this.labelInches.AutoSize = true;
            this.labelInches.AutoUseParentDataObject = true;
            this.labelInches.ColumnName = null;
            this.labelInches.ControlContextKey = null;
            this.labelInches.Location = new System.Drawing.Point(184, 14);
            this.labelInches.Modified = false;
            this.labelInches.Name = "labelInches";
            this.labelInches.SaveWhenModified = false;
            this.labelInches.Size = new System.Drawing.Size(16, 13);
            this.labelInches.TabIndex = 38;
            this.labelInches.Text = "In";
            this.labelInches.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelInches.ToolTipText = "";
            // 
            // textHeightInches
            // 
            this.textHeightInches.AcceptsReturn = false;
            this.textHeightInches.AllowModifiedEvent = true;
            this.textHeightInches.AutoSize = true;
            this.textHeightInches.AutoTrimText = true;
            this.textHeightInches.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.textHeightInches.CharacterCasing = cyviRix.Prm.Client.UI.BaseControls.CharacterCasing.None;
            this.textHeightInches.ColumnName = null;
            this.textHeightInches.ControlContextKey = null;
            this.textHeightInches.HideSelection = true;
            this.textHeightInches.InputDataFormatting = cyviRix.Prm.Client.UI.BaseControls.InputDataFormattingType.None;
            this.textHeightInches.Label = this.labelHeight;
            this.textHeightInches.Location = new System.Drawing.Point(151, 14);
            this.textHeightInches.Mask = null;
            this.textHeightInches.MaxLength = 32767;
            this.textHeightInches.Modified = false;
            this.textHeightInches.Multiline = false;
            this.textHeightInches.Name = "textHeightInches";
            this.textHeightInches.OnEnterValue = null;
            this.textHeightInches.PasswordChar = '\0';
            this.textHeightInches.ReadOnly = true;
            this.textHeightInches.Required = false;
            this.textHeightInches.SaveWhenModified = false;
            this.textHeightInches.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.textHeightInches.SelectedText = "";
            this.textHeightInches.SelectionLength = 0;
            this.textHeightInches.SelectionStart = 0;
            this.textHeightInches.Size = new System.Drawing.Size(27, 20);
            this.textHeightInches.TabIndex = 37;
            this.textHeightInches.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.textHeightInches.ToolTipText = "";
            this.textHeightInches.WordWrap = true;
            // 
            // textHeightCM
            // 
            this.textHeightCM.AcceptsReturn = false;
            this.textHeightCM.AllowModifiedEvent = true;
            this.textHeightCM.AutoSize = true;
            this.textHeightCM.AutoTrimText = true;
            this.textHeightCM.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.textHeightCM.CharacterCasing = cyviRix.Prm.Client.UI.BaseControls.CharacterCasing.None;
            this.textHeightCM.ColumnName = null;
            this.textHeightCM.ControlContextKey = null;
            this.textHeightCM.HideSelection = true;
            this.textHeightCM.InputDataFormatting = cyviRix.Prm.Client.UI.BaseControls.InputDataFormattingType.None;
            this.textHeightCM.Label = this.labelHeight;
            this.textHeightCM.Location = new System.Drawing.Point(246, 14);
            this.textHeightCM.Mask = null;
            this.textHeightCM.MaxLength = 32767;
            this.textHeightCM.Modified = false;
            this.textHeightCM.Multiline = false;
            this.textHeightCM.Name = "textHeightCM";
            this.textHeightCM.OnEnterValue = null;
            this.textHeightCM.PasswordChar = '\0';
            this.textHeightCM.ReadOnly = true;
            this.textHeightCM.Required = false;
            this.textHeightCM.SaveWhenModified = false;
            this.textHeightCM.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.textHeightCM.SelectedText = "";
            this.textHeightCM.SelectionLength = 0;
            this.textHeightCM.SelectionStart = 0;
            this.textHeightCM.Size = new System.Drawing.Size(61, 20);
            this.textHeightCM.TabIndex = 39;
            this.textHeightCM.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.textHeightCM.ToolTipText = "";
            this.textHeightCM.WordWrap = true;
            // 
            // labelCM
            // 
            this.labelCM.AllowModifiedEvent = false;
            this.labelCM.AllowStyleOverride = false;
            this.labelCM.AutoSize = true;
            this.labelCM.AutoUseParentDataObject = true;
            this.labelCM.ColumnName = null;
            this.labelCM.ControlContextKey = null;
            this.labelCM.Location = new System.Drawing.Point(312, 14);
            this.labelCM.Modified = false;
            this.labelCM.Name = "labelCM";
            this.labelCM.SaveWhenModified = false;
            this.labelCM.Size = new System.Drawing.Size(21, 13);
            this.labelCM.TabIndex = 40;
            this.labelCM.Text = "cm";
            this.labelCM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelCM.ToolTipText = "";
            // 
            // labelWeight
            // 
            this.labelWeight.AllowModifiedEvent = false;
            this.labelWeight.AllowStyleOverride = false;
            this.labelWeight.AutoSize = true;
            this.labelWeight.AutoUseParentDataObject = true;
            this.labelWeight.ColumnName = null;
            this.labelWeight.ControlContextKey = null;
            this.labelWeight.Location = new System.Drawing.Point(11, 40);
            this.labelWeight.Modified = false;
            this.labelWeight.Name = "labelWeight";
            this.labelWeight.SaveWhenModified = false;
            this.labelWeight.Size = new System.Drawing.Size(41, 13);
            this.labelWeight.TabIndex = 41;
            this.labelWeight.Text = "Weight";
            this.labelWeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelWeight.ToolTipText = "";
            // 
            // labelKg
            // 
            this.labelKg.AllowModifiedEvent = false;
            this.labelKg.AllowStyleOverride = false;
            this.labelKg.AutoSize = true;
            this.labelKg.AutoUseParentDataObject = true;
            this.labelKg.ColumnName = null;
            this.labelKg.ControlContextKey = null;
            this.labelKg.Location = new System.Drawing.Point(312, 40);
            this.labelKg.Modified = false;
            this.labelKg.Name = "labelKg";
            this.labelKg.SaveWhenModified = false;
            this.labelKg.Size = new System.Drawing.Size(19, 13);
            this.labelKg.TabIndex = 47;
            this.labelKg.Text = "kg";
            this.labelKg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelKg.ToolTipText = "";
            // 
            // textWeightKg
            // 
            this.textWeightKg.AcceptsReturn = false;
            this.textWeightKg.AllowModifiedEvent = true;
            this.textWeightKg.AutoSize = true;
            this.textWeightKg.AutoTrimText = true;
            this.textWeightKg.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.textWeightKg.CharacterCasing = cyviRix.Prm.Client.UI.BaseControls.CharacterCasing.None;
            this.textWeightKg.ColumnName = null;
            this.textWeightKg.ControlContextKey = null;
            this.textWeightKg.HideSelection = true;
            this.textWeightKg.InputDataFormatting = cyviRix.Prm.Client.UI.BaseControls.InputDataFormattingType.None;
            this.textWeightKg.Label = this.labelHeight;
            this.textWeightKg.Location = new System.Drawing.Point(246, 40);
            this.textWeightKg.Mask = null;
            this.textWeightKg.MaxLength = 32767;
            this.textWeightKg.Modified = false;
            this.textWeightKg.Multiline = false;
            this.textWeightKg.Name = "textWeightKg";
            this.textWeightKg.OnEnterValue = null;
            this.textWeightKg.PasswordChar = '\0';
            this.textWeightKg.ReadOnly = true;
            this.textWeightKg.Required = false;
            this.textWeightKg.SaveWhenModified = false;
            this.textWeightKg.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.textWeightKg.SelectedText = "";
            this.textWeightKg.SelectionLength = 0;
            this.textWeightKg.SelectionStart = 0;
            this.textWeightKg.Size = new System.Drawing.Size(61, 20);
            this.textWeightKg.TabIndex = 46;
            this.textWeightKg.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.textWeightKg.ToolTipText = "";
            this.textWeightKg.WordWrap = true;
            // 
            // labelOz
            // 
            this.labelOz.AllowModifiedEvent = false;
            this.labelOz.AllowStyleOverride = false;
            this.labelOz.AutoSize = true;
            this.labelOz.AutoUseParentDataObject = true;
            this.labelOz.ColumnName = null;
            this.labelOz.ControlContextKey = null;
            this.labelOz.Location = new System.Drawing.Point(184, 40);
            this.labelOz.Modified = false;
            this.labelOz.Name = "labelOz";
            this.labelOz.SaveWhenModified = false;
            this.labelOz.Size = new System.Drawing.Size(20, 13);
            this.labelOz.TabIndex = 45;
            this.labelOz.Text = "Oz";
            this.labelOz.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelOz.ToolTipText = "";
            // 
            // textWeightOz
            // 
            this.textWeightOz.AcceptsReturn = false;
            this.textWeightOz.AllowModifiedEvent = true;
            this.textWeightOz.AutoSize = true;
            this.textWeightOz.AutoTrimText = true;
            this.textWeightOz.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.textWeightOz.CharacterCasing = cyviRix.Prm.Client.UI.BaseControls.CharacterCasing.None;
            this.textWeightOz.ColumnName = null;
            this.textWeightOz.ControlContextKey = null;
            this.textWeightOz.HideSelection = true;
            this.textWeightOz.InputDataFormatting = cyviRix.Prm.Client.UI.BaseControls.InputDataFormattingType.None;
            this.textWeightOz.Label = this.labelHeight;
            this.textWeightOz.Location = new System.Drawing.Point(151, 40);
            this.textWeightOz.Mask = null;
            this.textWeightOz.MaxLength = 32767;
            this.textWeightOz.Modified = false;
            this.textWeightOz.Multiline = false;
            this.textWeightOz.Name = "textWeightOz";
            this.textWeightOz.OnEnterValue = null;
            this.textWeightOz.PasswordChar = '\0';
            this.textWeightOz.ReadOnly = true;
            this.textWeightOz.Required = false;
            this.textWeightOz.SaveWhenModified = false;
            this.textWeightOz.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.textWeightOz.SelectedText = "";
            this.textWeightOz.SelectionLength = 0;
            this.textWeightOz.SelectionStart = 0;
            this.textWeightOz.Size = new System.Drawing.Size(27, 20);
            this.textWeightOz.TabIndex = 44;
            this.textWeightOz.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.textWeightOz.ToolTipText = "";
            this.textWeightOz.WordWrap = true;
            // 
            // labelLbs
            // 
            this.labelLbs.AllowModifiedEvent = false;
            this.labelLbs.AllowStyleOverride = false;
            this.labelLbs.AutoSize = true;
            this.labelLbs.AutoUseParentDataObject = true;
            this.labelLbs.ColumnName = null;
            this.labelLbs.ControlContextKey = null;
            this.labelLbs.Location = new System.Drawing.Point(117, 40);
            this.labelLbs.Modified = false;
            this.labelLbs.Name = "labelLbs";
            this.labelLbs.SaveWhenModified = false;
            this.labelLbs.Size = new System.Drawing.Size(24, 13);
            this.labelLbs.TabIndex = 43;
            this.labelLbs.Text = "Lbs";
            this.labelLbs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelLbs.ToolTipText = "";
            // 
            // textWeightLbs
            // 
            this.textWeightLbs.AcceptsReturn = false;
            this.textWeightLbs.AllowModifiedEvent = true;
            this.textWeightLbs.AutoSize = true;
            this.textWeightLbs.AutoTrimText = true;
            this.textWeightLbs.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.textWeightLbs.CharacterCasing = cyviRix.Prm.Client.UI.BaseControls.CharacterCasing.None;
            this.textWeightLbs.ColumnName = null;
            this.textWeightLbs.ControlContextKey = null;
            this.textWeightLbs.HideSelection = true;
            this.textWeightLbs.InputDataFormatting = cyviRix.Prm.Client.UI.BaseControls.InputDataFormattingType.None;
            this.textWeightLbs.Label = this.labelWeight;
            this.textWeightLbs.Location = new System.Drawing.Point(84, 40);
            this.textWeightLbs.Mask = null;
            this.textWeightLbs.MaxLength = 32767;
            this.textWeightLbs.Modified = false;
            this.textWeightLbs.Multiline = false;
            this.textWeightLbs.Name = "textWeightLbs";
            this.textWeightLbs.OnEnterValue = null;
            this.textWeightLbs.PasswordChar = '\0';
            this.textWeightLbs.ReadOnly = true;
            this.textWeightLbs.Required = false;
            this.textWeightLbs.SaveWhenModified = false;
            this.textWeightLbs.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.textWeightLbs.SelectedText = "";
            this.textWeightLbs.SelectionLength = 0;
            this.textWeightLbs.SelectionStart = 0;
            this.textWeightLbs.Size = new System.Drawing.Size(27, 20);
            this.textWeightLbs.TabIndex = 42;
            this.textWeightLbs.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.textWeightLbs.ToolTipText = "";
            this.textWeightLbs.WordWrap = true;
            // 
            // textRespiration
            // 
            this.textRespiration.AcceptsReturn = false;
            this.textRespiration.AllowModifiedEvent = true;
            this.textRespiration.AutoSize = true;
            this.textRespiration.AutoTrimText = true;
            this.textRespiration.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.textRespiration.CharacterCasing = cyviRix.Prm.Client.UI.BaseControls.CharacterCasing.None;
            this.textRespiration.ColumnName = null;
            this.textRespiration.ControlContextKey = null;
            this.textRespiration.HideSelection = true;
            this.textRespiration.InputDataFormatting = cyviRix.Prm.Client.UI.BaseControls.InputDataFormattingType.None;
            this.textRespiration.Label = this.labelRespiration;
            this.textRespiration.Location = new System.Drawing.Point(246, 104);
            this.textRespiration.Mask = null;
            this.textRespiration.MaxLength = 32767;
            this.textRespiration.Modified = false;
            this.textRespiration.Multiline = false;
            this.textRespiration.Name = "textRespiration";
            this.textRespiration.OnEnterValue = null;
            this.textRespiration.PasswordChar = '\0';
            this.textRespiration.ReadOnly = true;
            this.textRespiration.Required = false;
            this.textRespiration.SaveWhenModified = false;
            this.textRespiration.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.textRespiration.SelectedText = "";
            this.textRespiration.SelectionLength = 0;
            this.textRespiration.SelectionStart = 0;
            this.textRespiration.Size = new System.Drawing.Size(61, 20);
            this.textRespiration.TabIndex = 49;
            this.textRespiration.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.textRespiration.ToolTipText = "";
            this.textRespiration.WordWrap = true;
            // 
            // labelRespiration
            // 
            this.labelRespiration.AllowModifiedEvent = false;
            this.labelRespiration.AllowStyleOverride = false;
            this.labelRespiration.AutoSize = true;
            this.labelRespiration.AutoUseParentDataObject = true;
            this.labelRespiration.ColumnName = null;
            this.labelRespiration.ControlContextKey = null;
            this.labelRespiration.Location = new System.Drawing.Point(169, 111);
            this.labelRespiration.Modified = false;
            this.labelRespiration.Name = "labelRespiration";
            this.labelRespiration.SaveWhenModified = false;
            this.labelRespiration.Size = new System.Drawing.Size(60, 13);
            this.labelRespiration.TabIndex = 48;
            this.labelRespiration.Text = "Respiration";
            this.labelRespiration.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelRespiration.ToolTipText = "";
            // 
            // ControlSpotVitalSigns
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textRespiration);
            this.Controls.Add(this.labelRespiration);
            this.Controls.Add(this.labelKg);
            this.Controls.Add(this.textWeightKg);
            this.Controls.Add(this.labelOz);
            this.Controls.Add(this.textWeightOz);
            this.Controls.Add(this.labelLbs);
            this.Controls.Add(this.textWeightLbs);
            this.Controls.Add(this.labelWeight);
            this.Controls.Add(this.labelCM);
            this.Controls.Add(this.textHeightCM);
            this.Controls.Add(this.labelInches);
            this.Controls.Add(this.textHeightInches);
            this.Controls.Add(this.labelFeet);
            this.Controls.Add(this.textHeightFt);
            this.Controls.Add(this.labelHeight);
            this.Controls.Add(this.textStatus);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.prmLabel6);
            this.Controls.Add(this.textDiastolic);
            this.Controls.Add(this.labelDiastolic);
            this.Controls.Add(this.textSystolic);
            this.Controls.Add(this.labelSystolic);
            this.Controls.Add(this.textSPO2);
            this.Controls.Add(this.labelSPO2);
            this.Controls.Add(this.textHeartrate);
            this.Controls.Add(this.labelHeartrate);
            this.Controls.Add(this.prmLabel3);
            this.Controls.Add(this.prmLabel4);
            this.Controls.Add(this.textTemperatureC);
            this.Controls.Add(this.prmLabel2);
            this.Controls.Add(this.prmLabel1);
            this.Controls.Add(this.textTemperatureF);
            this.Controls.Add(this.labelTemperature);
            this.Name = "ControlSpotVitalSigns";
            this.Size = new System.Drawing.Size(348, 233);
            ((System.ComponentModel.ISupportInitialize)(this.textDiastolic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textSystolic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textSPO2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textHeartrate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textTemperatureC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textTemperatureF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textHeightFt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textHeightInches)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textHeightCM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textWeightKg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textWeightOz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textWeightLbs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textRespiration)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
