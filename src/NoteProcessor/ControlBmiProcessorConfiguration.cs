/*
 * Edits the BMI note processor's settings, which are stored as XML in ConfigurationData.
 * LoadConfigurationData deserializes that XML into _config and pushes its flags and insurance
 * plans into the check boxes, radio buttons and plan picker. SaveConfigurationData copies the
 * controls back into the same object and serializes it again. Load must run before Save, because
 * _config is assigned only in Load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AppService.Core.Models.AddIn;
using AppService.Core.Models.Lists;
using cyviRix.Prm.Client.Data;


namespace cyviRix.Prm.AddIns.NoteProcessor
{
    public class ControlBmiProcessorConfiguration : ControlNoteProcessorConfiguration<BmiProcessorConfiguration>
    {

        /// <summary>
        /// Holds the object from the last load, and Save writes into it rather than a new instance,
        /// so any settings this control does not show survive a round trip.
        /// </summary>
        private BmiProcessorConfiguration _config;

        private System.Xml.Serialization.XmlSerializer _serializer;

        private System.ComponentModel.IContainer components;

        public ControlBmiProcessorConfiguration()
        {
            InitializeComponent();
            _serializer = new System.Xml.Serialization.XmlSerializer(typeof(BmiProcessorConfiguration));
            this.checkboxAssignCPT.CheckedChanged += OnAssignCptChecked;
        }

        protected void OnAssignCptChecked(object sender, EventArgs e)
        {
            // Greys out the default-CPT option whenever CPT assignment is off.
            checkBoxUseDefaultCpt.Enabled = checkboxAssignCPT.Checked;
            Modified = true;
        }

        public override void LoadConfigurationData()
        {
            using (var reader = new System.IO.StringReader(ConfigurationData))
            {
                _config = (BmiProcessorConfiguration)_serializer.Deserialize(reader);
            }
            checkboxAssignCPT.Checked = _config.EnableCpt;
            // Set explicitly because assigning Checked raises CheckedChanged only when the value
            // changes, so the handler would not run if the box already held the loaded value.
            checkBoxUseDefaultCpt.Enabled = checkboxAssignCPT.Checked;
            checkboxAssignICD.Checked = _config.EnableIcd;
            radioButtonInclude.Checked = !_config.IsExclude;
            radioButtonExclude.Checked = _config.IsExclude;
            checkBoxUseDefaultCpt.Checked = _config.UseDefaultCpt;
            // A null plan list leaves the picker's current selection as it was.
            if (_config.InsurancePlans != null)
            {
                var collect = new SelectedItemsCollection();
                collect.AddRange(_config.InsurancePlans.Select(p => new SelectedItem() { GuidKey = p.Id, Name = p.Name }));
                _findTextInsurancePayerPlan.SetSelectedItemsCollection(collect);
            }
        }

        public override void SaveConfigurationData()
        {
            using (var writer = new System.IO.StringWriter())
            {
                using (var xmlWriter = System.Xml.XmlWriter.Create(writer))
                {
                    _config.EnableCpt = checkboxAssignCPT.Checked;
                    _config.EnableIcd = checkboxAssignICD.Checked;
                    // Only the exclude button is read, so IsExclude is true exactly when Exclude
                    // is selected and false otherwise.
                    _config.IsExclude = radioButtonExclude.Checked;
                    // Saved even while the box is disabled, so with CPT assignment off
                    // UseDefaultCpt can still be stored as true.
                    _config.UseDefaultCpt = checkBoxUseDefaultCpt.Checked;
                    // Replaced on every save, so afterwards InsurancePlans is never null and
                    // matches the picker exactly; with nothing selected it is an empty list.
                    _config.InsurancePlans = new List<InsurancePlanDto>();
                    foreach (SelectedItem item in _findTextInsurancePayerPlan.SelectedItems)
                    {
                        _config.InsurancePlans.Add(new InsurancePlanDto() { Id = item.GuidKey, Name = item.Name });
                    }
                    _serializer.Serialize(xmlWriter, _config);
                }
                // Read only after the XmlWriter's using block has disposed it, which flushes the
                // serialized XML into the StringWriter.
                ConfigurationData = writer.ToString();
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBoxUseDefaultCpt = new cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox();
            ((System.ComponentModel.ISupportInitialize)(this._findTextInsurancePayerPlan)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxUseDefaultCpt
            // 
            this.checkBoxUseDefaultCpt.Actions = null;
            this.checkBoxUseDefaultCpt.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.checkBoxUseDefaultCpt.Location = new System.Drawing.Point(92, 30);
            this.checkBoxUseDefaultCpt.Name = "checkBoxUseDefaultCpt";
            this.checkBoxUseDefaultCpt.Size = new System.Drawing.Size(253, 20);
            this.checkBoxUseDefaultCpt.TabIndex = 7;
            this.checkBoxUseDefaultCpt.Text = "Use Default = G2181 Pt inelig bmi calculation";
            // 
            // ControlBmiProcessorConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.Controls.Add(this.checkBoxUseDefaultCpt);
            this.Name = "ControlBmiProcessorConfiguration";
            this.Controls.SetChildIndex(this.checkBoxUseDefaultCpt, 0);
            this.Controls.SetChildIndex(this.checkboxAssignICD, 0);
            this.Controls.SetChildIndex(this.checkboxAssignCPT, 0);
            this.Controls.SetChildIndex(this.radioButtonInclude, 0);
            this.Controls.SetChildIndex(this.radioButtonExclude, 0);
            this.Controls.SetChildIndex(this.labelInsurance, 0);
            this.Controls.SetChildIndex(this._findTextInsurancePayerPlan, 0);
            ((System.ComponentModel.ISupportInitialize)(this._findTextInsurancePayerPlan)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox checkBoxUseDefaultCpt;
    }
}
