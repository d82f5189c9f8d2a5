/*
 * A WinForms control that receives vital-sign readings from a VsmCtrl device object through its
 * events, stores them in a VitalInfo and shows them in read-only text boxes. The constructor
 * builds the layout, creates the device object and the VitalInfo, and then subscribes the
 * handlers. LoadData connects to the device (except in demo mode) and shows its control panel.
 * Each handler converts units where needed, writes the values and sets the matching Valid flag, so
 * readers of the VitalInfo property can tell which readings have arrived. Dispose calls
 * DetachEvents, which disconnects, unsubscribes and drops the device object.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.Data;
using MDG.VsmCtrl;

namespace cyviRix.Prm.AddIns
{
    public class ControlIQVital : PrmDOFormEditControl
    {
        /// <summary>
        /// Latest readings, returned by the VitalInfo property; this class creates it once in the
        /// constructor and never replaces it.
        /// </summary>
        protected VitalInfo vitalInfo;
        /// <summary>
        /// Set to null by DetachEvents and Dispose, after which LoadData can no longer be called.
        /// </summary>
        private VsmCtrl vsmCtrl;

        public ControlIQVital()
        {
            InitializeComponent();
            // Both objects are created before AttachEvents, which only subscribes when vsmCtrl is
            // non-null.
            this.vsmCtrl = new VsmCtrl();
            this.vitalInfo = new VitalInfo();
            AttachEvents();
        }

        protected void AttachEvents()
        {
            if (this.vsmCtrl != null)
            {
                this.vsmCtrl.NewBp += new NewBpDelegate(vsmCtrl_NewBp);
                this.vsmCtrl.NewHeight += new NewHeightDelegate(vsmCtrl_NewHeight);
                this.vsmCtrl.NewRespRate += new NewRespRateDelegate(vsmCtrl_NewRespRate);
                this.vsmCtrl.NewSpO2 += new NewSpO2Delegate(vsmCtrl_NewSpO2);
                this.vsmCtrl.NewTemperature += new NewTemperatureDelegate(vsmCtrl_NewTemperature);
                this.vsmCtrl.NewWeight += new NewWeightDelegate(vsmCtrl_NewWeight);
            }
        }

        /// <summary>
        /// Disconnects before unsubscribing. Removing a freshly built delegate works because
        /// delegates compare equal by target and method. The field is nulled at the end, so a
        /// second call does nothing.
        /// </summary>
        protected void DetachEvents()
        {
            if (this.vsmCtrl != null)
            {
                this.vsmCtrl.Disconnect();

                this.vsmCtrl.NewBp -= new NewBpDelegate(vsmCtrl_NewBp);
                this.vsmCtrl.NewHeight -= new NewHeightDelegate(vsmCtrl_NewHeight);
                this.vsmCtrl.NewRespRate -= new NewRespRateDelegate(vsmCtrl_NewRespRate);
                this.vsmCtrl.NewSpO2 -= new NewSpO2Delegate(vsmCtrl_NewSpO2);
                this.vsmCtrl.NewTemperature -= new NewTemperatureDelegate(vsmCtrl_NewTemperature);
                this.vsmCtrl.NewWeight -= new NewWeightDelegate(vsmCtrl_NewWeight);
            }

            this.vsmCtrl = null;
        }

        /// <summary>
        /// Pounds are divided by 2.2, for example 154 lbs becomes 70.0 kg. Any other unit is taken
        /// as kilograms unchanged.
        /// </summary>
        private void vsmCtrl_NewWeight(double Weight, WeightUnits Units)
        {
            double dWeightInKgs;

            if (Units == WeightUnits.Lbs)
                dWeightInKgs = Weight / 2.2;
            else
                dWeightInKgs = Weight;

            this.vitalInfo.WeightKgs = dWeightInKgs;

            // WeightKgs is assigned before vitalInfo.Weight is called, so the pound and ounce
            // figures are read after the new value is stored.
            int nLbs, nOz;
            this.vitalInfo.Weight(out nLbs, out nOz);

            textWeightKg.Text = dWeightInKgs.ToString("0.0");
            textWeightLbs.Text = nLbs.ToString();
            textWeightOz.Text = nOz.ToString();
            this.vitalInfo.ValidWeight = true;
        }

        /// <summary>
        /// Temperature is always stored in Celsius. For example, 98.6 F gives (5/9)*66.6 = 37.0 C,
        /// and 37 C shows as 98.6 F. Units other than these two are ignored, and no flag is set.
        /// </summary>
        private void vsmCtrl_NewTemperature(double TempDeg, TemperatureUnits Units)
        {
            if (Units == TemperatureUnits.Fahrenheit)
            {
                double dTempC = (5.0 / 9.0) * (TempDeg - 32);
                this.vitalInfo.TemperatureC = dTempC;
                this.vitalInfo.ValidTemperature = true;

                textTemperatureF.Text = TempDeg.ToString("0.0");
                textTemperatureC.Text = dTempC.ToString("0.0");
            }
            else if (Units == TemperatureUnits.Centigrade)
            {
                double dTempF = (9.0 / 5.0) * TempDeg + 32;
                this.vitalInfo.TemperatureC = TempDeg;
                this.vitalInfo.ValidTemperature = true;
                textTemperatureC.Text = TempDeg.ToString("0.0");
                textTemperatureF.Text = dTempF.ToString("0.0");
            }
        }

        /// <summary>
        /// HeartRate is shared with the blood-pressure handler, so whichever event arrives last
        /// sets it. This handler stores the pulse but writes no pulse text box.
        /// </summary>
        private void vsmCtrl_NewSpO2(int SpO2, int Pulse)
        {
            textSPO2.Text = SpO2.ToString();
            this.vitalInfo.Saturation = SpO2;
            this.vitalInfo.HeartRate = Pulse;
            this.vitalInfo.ValidSaturation = true;
            this.vitalInfo.ValidHeartRate = true;
        }

        private void vsmCtrl_NewRespRate(int RespRate)
        {
            this.vitalInfo.ValidRespiration = true;
            this.vitalInfo.Respiration = RespRate;

            textRespiration.Text = RespRate.ToString();
        }

        /// <summary>
        /// Centimetres are stored as given and shown rounded by the "0" format.
        /// </summary>
        private void vsmCtrl_NewHeight(double Height, HeightUnits Units)
        {
            if (Units == HeightUnits.Cms)
                this.vitalInfo.HeightCms = Height;
            else
            {
                // Inches are rounded to whole centimetres through the "0" format, for example 70
                // in times 2.54 gives 177.8, then "178", then 178.
                int nHeightCMs = Convert.ToInt32((Height * 2.54).ToString("0"));
                this.vitalInfo.HeightCms = nHeightCMs;
            }

            int nFeet, nInches;
            this.vitalInfo.Height(out nFeet, out nInches);

            textHeightFt.Text = nFeet.ToString();
            textHeightInches.Text = nInches.ToString();
            textHeightCM.Text = this.vitalInfo.HeightCms.ToString("0");
            this.vitalInfo.ValidHeight = true;
        }

        /// <summary>
        /// Shows and stores systolic, diastolic and pulse, and marks both BP and heart rate as
        /// valid.
        /// </summary>
        private void vsmCtrl_NewBp(int Systolic, int Diastolic, int Map, int Pulse)
        {
            textSystolic.Text = Systolic.ToString();
            textDiastolic.Text = Diastolic.ToString();
            textHeartrate.Text = Pulse.ToString();
            this.vitalInfo.Systolic = Systolic;
            this.vitalInfo.Diastolic = Diastolic;
            this.vitalInfo.HeartRate = Pulse;
            this.vitalInfo.ValidBP = true;
            this.vitalInfo.ValidHeartRate = true;
        }

        public override void LoadData()
        {
            base.LoadData();

            // vsmCtrl is dereferenced without a null check, so this must run before DetachEvents
            // or Dispose.
            if (this.vsmCtrl.IsDemoMode == false)
                this.vsmCtrl.ConnectToVsm();

            this.Modified = true;
            this.vsmCtrl.DisplayControlPanel();
        }

        public VitalInfo VitalInfo
        {
            get { return this.vitalInfo; }
        }

        #region PrmDOFormEditControl Members

        /// <summary>
        /// This editor has no name text box or user-defined check box, so both properties return
        /// null.
        /// </summary>
        public override PrmTextBox NameTextBox
        {
            get { return null; }
        }

        public override PrmCheckBox UserDefinedCheckBox
        {
            get { return null; }
        }

        #endregion

        #region BroDOFormEditControl Members
        /// <summary>
        /// Releases the device connection and its event subscriptions through DetachEvents, then
        /// forces a full garbage collection before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();

                // Dispose of vsm
                if (this.vsmCtrl != null)
                    DetachEvents();

                this.vsmCtrl = null;

                System.GC.Collect();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Components
        private System.ComponentModel.IContainer components;
        private PrmLabel prmLabel6;
        private PrmTextBox textDiastolic;
        private PrmLabel labelDiastolic;
        private PrmTextBox textSystolic;
        private PrmLabel labelSystolic;
        private PrmTextBox textSPO2;
        private PrmLabel labelSPO2;
        private PrmTextBox textHeartrate;
        private PrmLabel labelHeartrate;
        private PrmLabel prmLabel3;
        private PrmLabel prmLabel4;
        private PrmTextBox textTemperatureC;
        private PrmLabel labelTemperature;
        private PrmLabel prmLabel2;
        private PrmLabel prmLabel1;
        private PrmTextBox textTemperatureF;
        private PrmLabel labelStatus;
        private PrmTextBox textStatus;
        private PrmTextBox textHeightFt;
        private PrmLabel labelHeight;
        private PrmLabel labelFeet;
        private PrmLabel labelInches;
        private PrmTextBox textHeightInches;
        private PrmTextBox textHeightCM;
        private PrmLabel labelCM;
        private PrmLabel labelWeight;
        private PrmLabel labelKg;
        private PrmTextBox textWeightKg;
        private PrmLabel labelOz;
        private PrmTextBox textWeightOz;
        private PrmLabel labelLbs;
        private PrmTextBox textWeightLbs;
        private PrmTextBox textRespiration;
        private PrmLabel labelRespiration;

        /// <summary>
        /// Builds the layout. Every text box is ReadOnly, so values appear only through the device
        /// handlers. BeginInit/EndInit and SuspendLayout/ResumeLayout bracket the property setup.
        /// </summary>
        private void InitializeComponent()
        {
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
            this.prmLabel6.AutoSize = true;
            this.prmLabel6.Location = new System.Drawing.Point(153, 163);
            this.prmLabel6.Name = "prmLabel6";
            this.prmLabel6.Size = new System.Drawing.Size(12, 13);
            this.prmLabel6.TabIndex = 31;
            this.prmLabel6.Text = "/";
            this.prmLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textDiastolic
            // 
            this.textDiastolic.ColumnName = null;
            this.textDiastolic.ControlContextKey = null;
            this.textDiastolic.Label = this.labelDiastolic;
            this.textDiastolic.Location = new System.Drawing.Point(246, 163);
            this.textDiastolic.Mask = null;
            this.textDiastolic.Name = "textDiastolic";
            this.textDiastolic.OnEnterValue = null;
            this.textDiastolic.ReadOnly = true;
            this.textDiastolic.Size = new System.Drawing.Size(61, 20);
            this.textDiastolic.TabIndex = 30;
            // 
            // labelDiastolic
            // 
            this.labelDiastolic.AutoSize = true;
            this.labelDiastolic.Location = new System.Drawing.Point(173, 163);
            this.labelDiastolic.Name = "labelDiastolic";
            this.labelDiastolic.Size = new System.Drawing.Size(47, 13);
            this.labelDiastolic.TabIndex = 29;
            this.labelDiastolic.Text = "Diastolic";
            this.labelDiastolic.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textSystolic
            // 
            this.textSystolic.ColumnName = null;
            this.textSystolic.ControlContextKey = null;
            this.textSystolic.Label = this.labelSystolic;
            this.textSystolic.Location = new System.Drawing.Point(84, 163);
            this.textSystolic.Mask = null;
            this.textSystolic.Name = "textSystolic";
            this.textSystolic.OnEnterValue = null;
            this.textSystolic.ReadOnly = true;
            this.textSystolic.Size = new System.Drawing.Size(61, 20);
            this.textSystolic.TabIndex = 28;
            // 
            // labelSystolic
            // 
            this.labelSystolic.AutoSize = true;
            this.labelSystolic.Location = new System.Drawing.Point(11, 163);
            this.labelSystolic.Name = "labelSystolic";
            this.labelSystolic.Size = new System.Drawing.Size(43, 13);
            this.labelSystolic.TabIndex = 27;
            this.labelSystolic.Text = "Systolic";
            this.labelSystolic.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textSPO2
            // 
            this.textSPO2.ColumnName = null;
            this.textSPO2.ControlContextKey = null;
            this.textSPO2.Label = this.labelSPO2;
            this.textSPO2.Location = new System.Drawing.Point(84, 111);
            this.textSPO2.Mask = null;
            this.textSPO2.Name = "textSPO2";
            this.textSPO2.OnEnterValue = null;
            this.textSPO2.ReadOnly = true;
            this.textSPO2.Size = new System.Drawing.Size(61, 20);
            this.textSPO2.TabIndex = 26;
            // 
            // labelSPO2
            // 
            this.labelSPO2.AutoSize = true;
            this.labelSPO2.Location = new System.Drawing.Point(11, 111);
            this.labelSPO2.Name = "labelSPO2";
            this.labelSPO2.Size = new System.Drawing.Size(35, 13);
            this.labelSPO2.TabIndex = 25;
            this.labelSPO2.Text = "SPO2";
            this.labelSPO2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textHeartrate
            // 
            this.textHeartrate.ColumnName = null;
            this.textHeartrate.ControlContextKey = null;
            this.textHeartrate.Label = this.labelHeartrate;
            this.textHeartrate.Location = new System.Drawing.Point(84, 137);
            this.textHeartrate.Mask = null;
            this.textHeartrate.Name = "textHeartrate";
            this.textHeartrate.OnEnterValue = null;
            this.textHeartrate.ReadOnly = true;
            this.textHeartrate.Size = new System.Drawing.Size(61, 20);
            this.textHeartrate.TabIndex = 24;
            // 
            // labelHeartrate
            // 
            this.labelHeartrate.AutoSize = true;
            this.labelHeartrate.Location = new System.Drawing.Point(11, 137);
            this.labelHeartrate.Name = "labelHeartrate";
            this.labelHeartrate.Size = new System.Drawing.Size(51, 13);
            this.labelHeartrate.TabIndex = 23;
            this.labelHeartrate.Text = "Heartrate";
            this.labelHeartrate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // prmLabel3
            // 
            this.prmLabel3.AutoSize = true;
            this.prmLabel3.Location = new System.Drawing.Point(312, 70);
            this.prmLabel3.Name = "prmLabel3";
            this.prmLabel3.Size = new System.Drawing.Size(13, 13);
            this.prmLabel3.TabIndex = 22;
            this.prmLabel3.Text = "o";
            this.prmLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // prmLabel4
            // 
            this.prmLabel4.AutoSize = true;
            this.prmLabel4.Location = new System.Drawing.Point(323, 81);
            this.prmLabel4.Name = "prmLabel4";
            this.prmLabel4.Size = new System.Drawing.Size(14, 13);
            this.prmLabel4.TabIndex = 21;
            this.prmLabel4.Text = "C";
            this.prmLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textTemperatureC
            // 
            this.textTemperatureC.ColumnName = null;
            this.textTemperatureC.ControlContextKey = null;
            this.textTemperatureC.Label = this.labelTemperature;
            this.textTemperatureC.Location = new System.Drawing.Point(246, 74);
            this.textTemperatureC.Mask = null;
            this.textTemperatureC.Name = "textTemperatureC";
            this.textTemperatureC.OnEnterValue = null;
            this.textTemperatureC.ReadOnly = true;
            this.textTemperatureC.Size = new System.Drawing.Size(61, 20);
            this.textTemperatureC.TabIndex = 20;
            // 
            // labelTemperature
            // 
            this.labelTemperature.AutoSize = true;
            this.labelTemperature.Location = new System.Drawing.Point(11, 74);
            this.labelTemperature.Name = "labelTemperature";
            this.labelTemperature.Size = new System.Drawing.Size(67, 13);
            this.labelTemperature.TabIndex = 16;
            this.labelTemperature.Text = "Temperature";
            this.labelTemperature.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // prmLabel2
            // 
            this.prmLabel2.AutoSize = true;
            this.prmLabel2.Location = new System.Drawing.Point(151, 63);
            this.prmLabel2.Name = "prmLabel2";
            this.prmLabel2.Size = new System.Drawing.Size(13, 13);
            this.prmLabel2.TabIndex = 19;
            this.prmLabel2.Text = "o";
            this.prmLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // prmLabel1
            // 
            this.prmLabel1.AutoSize = true;
            this.prmLabel1.Location = new System.Drawing.Point(162, 74);
            this.prmLabel1.Name = "prmLabel1";
            this.prmLabel1.Size = new System.Drawing.Size(13, 13);
            this.prmLabel1.TabIndex = 18;
            this.prmLabel1.Text = "F";
            this.prmLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textTemperatureF
            // 
            this.textTemperatureF.ColumnName = null;
            this.textTemperatureF.ControlContextKey = null;
            this.textTemperatureF.Label = this.labelTemperature;
            this.textTemperatureF.Location = new System.Drawing.Point(84, 74);
            this.textTemperatureF.Mask = null;
            this.textTemperatureF.Name = "textTemperatureF";
            this.textTemperatureF.OnEnterValue = null;
            this.textTemperatureF.ReadOnly = true;
            this.textTemperatureF.Size = new System.Drawing.Size(61, 20);
            this.textTemperatureF.TabIndex = 17;
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new System.Drawing.Point(11, 201);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(37, 13);
            this.labelStatus.TabIndex = 32;
            this.labelStatus.Text = "Status";
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textStatus
            // 
            this.textStatus.ColumnName = null;
            this.textStatus.ControlContextKey = null;
            this.textStatus.Label = this.labelSystolic;
            this.textStatus.Location = new System.Drawing.Point(84, 201);
            this.textStatus.Mask = null;
            this.textStatus.Name = "textStatus";
            this.textStatus.OnEnterValue = null;
            this.textStatus.ReadOnly = true;
            this.textStatus.Size = new System.Drawing.Size(253, 20);
            this.textStatus.TabIndex = 33;
            // 
            // textHeightFt
            // 
            this.textHeightFt.ColumnName = null;
            this.textHeightFt.ControlContextKey = null;
            this.textHeightFt.Label = this.labelHeight;
            this.textHeightFt.Location = new System.Drawing.Point(84, 14);
            this.textHeightFt.Mask = null;
            this.textHeightFt.Name = "textHeightFt";
            this.textHeightFt.OnEnterValue = null;
            this.textHeightFt.ReadOnly = true;
            this.textHeightFt.Size = new System.Drawing.Size(27, 20);
            this.textHeightFt.TabIndex = 35;
            // 
            // labelHeight
            // 
            this.labelHeight.AutoSize = true;
            this.labelHeight.Location = new System.Drawing.Point(11, 14);
            this.labelHeight.Name = "labelHeight";
            this.labelHeight.Size = new System.Drawing.Size(38, 13);
            this.labelHeight.TabIndex = 34;
            this.labelHeight.Text = "Height";
            this.labelHeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelFeet
            // 
            this.labelFeet.AutoSize = true;
            this.labelFeet.Location = new System.Drawing.Point(117, 14);
            this.labelFeet.Name = "labelFeet";
            this.labelFeet.Size = new System.Drawing.Size(16, 13);
            this.labelFeet.TabIndex = 36;
            this.labelFeet.Text = "Ft";
            this.labelFeet.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelInches
            // 
            this.labelInches.AutoSize = true;
            this.labelInches.Location = new System.Drawing.Point(184, 14);
            this.labelInches.Name = "labelInches";
            this.labelInches.Size = new System.Drawing.Size(16, 13);
            this.labelInches.TabIndex = 38;
            this.labelInches.Text = "In";
            this.labelInches.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textHeightInches
            // 
            this.textHeightInches.ColumnName = null;
            this.textHeightInches.ControlContextKey = null;
            this.textHeightInches.Label = this.labelHeight;
            this.textHeightInches.Location = new System.Drawing.Point(151, 14);
            this.textHeightInches.Mask = null;
            this.textHeightInches.Name = "textHeightInches";
            this.textHeightInches.OnEnterValue = null;
            this.textHeightInches.ReadOnly = true;
            this.textHeightInches.Size = new System.Drawing.Size(27, 20);
            this.textHeightInches.TabIndex = 37;
            // 
            // textHeightCM
            // 
            this.textHeightCM.ColumnName = null;
            this.textHeightCM.ControlContextKey = null;
            this.textHeightCM.Label = this.labelHeight;
            this.textHeightCM.Location = new System.Drawing.Point(246, 14);
            this.textHeightCM.Mask = null;
            this.textHeightCM.Name = "textHeightCM";
            this.textHeightCM.OnEnterValue = null;
            this.textHeightCM.ReadOnly = true;
            this.textHeightCM.Size = new System.Drawing.Size(61, 20);
            this.textHeightCM.TabIndex = 39;
            // 
            // labelCM
            // 
            this.labelCM.AutoSize = true;
            this.labelCM.Location = new System.Drawing.Point(312, 14);
            this.labelCM.Name = "labelCM";
            this.labelCM.Size = new System.Drawing.Size(21, 13);
            this.labelCM.TabIndex = 40;
            this.labelCM.Text = "cm";
            this.labelCM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelWeight
            // 
            this.labelWeight.AutoSize = true;
            this.labelWeight.Location = new System.Drawing.Point(11, 40);
            this.labelWeight.Name = "labelWeight";
            this.labelWeight.Size = new System.Drawing.Size(41, 13);
            this.labelWeight.TabIndex = 41;
            this.labelWeight.Text = "Weight";
            this.labelWeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelKg
            // 
            this.labelKg.AutoSize = true;
            this.labelKg.Location = new System.Drawing.Point(312, 40);
            this.labelKg.Name = "labelKg";
            this.labelKg.Size = new System.Drawing.Size(19, 13);
            this.labelKg.TabIndex = 47;
            this.labelKg.Text = "kg";
            this.labelKg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textWeightKg
            // 
            this.textWeightKg.ColumnName = null;
            this.textWeightKg.ControlContextKey = null;
            this.textWeightKg.Label = this.labelHeight;
            this.textWeightKg.Location = new System.Drawing.Point(246, 40);
            this.textWeightKg.Mask = null;
            this.textWeightKg.Name = "textWeightKg";
            this.textWeightKg.OnEnterValue = null;
            this.textWeightKg.ReadOnly = true;
            this.textWeightKg.Size = new System.Drawing.Size(61, 20);
            this.textWeightKg.TabIndex = 46;
            // 
            // labelOz
            // 
            this.labelOz.AutoSize = true;
            this.labelOz.Location = new System.Drawing.Point(184, 40);
            this.labelOz.Name = "labelOz";
            this.labelOz.Size = new System.Drawing.Size(20, 13);
            this.labelOz.TabIndex = 45;
            this.labelOz.Text = "Oz";
            this.labelOz.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textWeightOz
            // 
            this.textWeightOz.ColumnName = null;
            this.textWeightOz.ControlContextKey = null;
            this.textWeightOz.Label = this.labelHeight;
            this.textWeightOz.Location = new System.Drawing.Point(151, 40);
            this.textWeightOz.Mask = null;
            this.textWeightOz.Name = "textWeightOz";
            this.textWeightOz.OnEnterValue = null;
            this.textWeightOz.ReadOnly = true;
            this.textWeightOz.Size = new System.Drawing.Size(27, 20);
            this.textWeightOz.TabIndex = 44;
            // 
            // labelLbs
            // 
            this.labelLbs.AutoSize = true;
            this.labelLbs.Location = new System.Drawing.Point(117, 40);
            this.labelLbs.Name = "labelLbs";
            this.labelLbs.Size = new System.Drawing.Size(24, 13);
            this.labelLbs.TabIndex = 43;
            this.labelLbs.Text = "Lbs";
            this.labelLbs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textWeightLbs
            // 
            this.textWeightLbs.ColumnName = null;
            this.textWeightLbs.ControlContextKey = null;
            this.textWeightLbs.Label = this.labelWeight;
            this.textWeightLbs.Location = new System.Drawing.Point(84, 40);
            this.textWeightLbs.Mask = null;
            this.textWeightLbs.Name = "textWeightLbs";
            this.textWeightLbs.OnEnterValue = null;
            this.textWeightLbs.ReadOnly = true;
            this.textWeightLbs.Size = new System.Drawing.Size(27, 20);
            this.textWeightLbs.TabIndex = 42;
            // 
            // textRespiration
            // 
            this.textRespiration.ColumnName = null;
            this.textRespiration.ControlContextKey = null;
            this.textRespiration.Label = this.labelRespiration;
            this.textRespiration.Location = new System.Drawing.Point(246, 104);
            this.textRespiration.Mask = null;
            this.textRespiration.Name = "textRespiration";
            this.textRespiration.OnEnterValue = null;
            this.textRespiration.ReadOnly = true;
            this.textRespiration.Size = new System.Drawing.Size(61, 20);
            this.textRespiration.TabIndex = 49;
            // 
            // labelRespiration
            // 
            this.labelRespiration.AutoSize = true;
            this.labelRespiration.Location = new System.Drawing.Point(169, 111);
            this.labelRespiration.Name = "labelRespiration";
            this.labelRespiration.Size = new System.Drawing.Size(60, 13);
            this.labelRespiration.TabIndex = 48;
            this.labelRespiration.Text = "Respiration";
            this.labelRespiration.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ControlIQVitals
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
            this.Name = "ControlIQVitals";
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
