/*
 * Edits the results note processor's settings, kept as a serialized ResultsProcessorConfiguration
 * in ConfigurationData. LoadConfigurationData deserializes that XML into _config and fills the CPT
 * check box, the include/exclude radio buttons, the insurance plan picker and a multi-select LOINC
 * picker. SaveConfigurationData writes those controls back into the loaded object and serializes
 * it again. Load has to come first, since _config is assigned only there. The inherited ICD check
 * box is hidden because neither method reads or writes an ICD flag.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AppService.Core.Models.AddIn;
using AppService.Core.Models.Lists;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.AddIns.NoteProcessor
{
    public class ControlResultsProcessorConfiguration : ControlNoteProcessorConfiguration<ResultsProcessorConfiguration>
    {

        /// <summary>
        /// Keeps the object from the last load, and Save updates it in place, so settings not shown
        /// in this control are kept on save.
        /// </summary>
        private ResultsProcessorConfiguration _config;

        private System.Xml.Serialization.XmlSerializer _serializer;

        private System.ComponentModel.IContainer components;

        public ControlResultsProcessorConfiguration()
        {
            InitializeComponent();
            _serializer = new System.Xml.Serialization.XmlSerializer(typeof(ResultsProcessorConfiguration));
            // Hidden because this control stores no ICD setting.
            checkboxAssignICD.Visible = false;
        }

        public override void LoadConfigurationData()
        {
            using (var reader = new System.IO.StringReader(ConfigurationData))
            {
                _config = (ResultsProcessorConfiguration)_serializer.Deserialize(reader);
            }
            checkboxAssignCPT.Checked = _config.EnableCpt;
            // IsExclude drives both radio buttons so exactly one of them ends up checked.
            radioButtonInclude.Checked = !_config.IsExclude;
            radioButtonExclude.Checked = _config.IsExclude;
            // Each list is loaded only when present, and a null list leaves that picker's
            // selection unchanged.
            if (_config.InsurancePlans != null)
            {
                var collect = new SelectedItemsCollection();
                collect.AddRange(_config.InsurancePlans.Select(p => new SelectedItem() { GuidKey = p.Id, Name = p.Name }));
                _findTextInsurancePayerPlan.SetSelectedItemsCollection(collect);
            }
            if (_config.ResultLOINCList != null)
            {
                var collect = new SelectedItemsCollection();
                // LOINC entries map to picker items as LOINCUid to GuidKey, Name to Name and Code
                // to ExternalId, and Save reverses this mapping field for field.
                collect.AddRange(_config.ResultLOINCList.Select(loinc => new SelectedItem() { GuidKey = loinc.LOINCUid, Name = loinc.Name, ExternalId = loinc.Code }));
                _findLOINC.SetSelectedItemsCollection(collect);
            }
        }

        public override void SaveConfigurationData()
        {
            using (var writer = new System.IO.StringWriter())
            {
                using (var xmlWriter = System.Xml.XmlWriter.Create(writer))
                {
                    _config.EnableCpt = checkboxAssignCPT.Checked;
                    // Only the exclude button is read, and Include is implied whenever it is not
                    // checked.
                    _config.IsExclude = radioButtonExclude.Checked;
                    _config.InsurancePlans = new List<InsurancePlanDto>();
                    foreach (SelectedItem item in _findTextInsurancePayerPlan.SelectedItems)
                    {
                        _config.InsurancePlans.Add(new InsurancePlanDto() { Id = item.GuidKey, Name = item.Name });
                    }
                    // Rebuilt from the picker on each save, so entries removed in the UI drop out
                    // and an empty selection saves an empty list rather than null.
                    _config.ResultLOINCList = new List<ResultLOINC>();
                    foreach (SelectedItem item in _findLOINC.SelectedItems)
                    {
                        var loinc = new ResultLOINC()
                        {
                            LOINCUid = item.GuidKey,
                            Name = item.Name,
                            Code = item.ExternalId
                        };
                        _config.ResultLOINCList.Add(loinc);
                    }
                    _serializer.Serialize(xmlWriter, _config);
                }
                // Taken only after the XmlWriter has been disposed and has flushed its output into
                // the StringWriter.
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
            this._findLOINC = new cyviRix.Prm.Client.UI.BaseControls.FindTextControl();
            this._labelFindLOINC = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            ((System.ComponentModel.ISupportInitialize)(this._findTextInsurancePayerPlan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._findLOINC)).BeginInit();
            this.SuspendLayout();
            // 
            // _findLOINC
            // 
            this._findLOINC.BackColor = System.Drawing.SystemColors.Control;
            this._findLOINC.Location = new System.Drawing.Point(4, 131);
            this._findLOINC.Margin = new System.Windows.Forms.Padding(20, 20, 20, 20);
            this._findLOINC.Name = "_findLOINC";
            this._findLOINC.Size = new System.Drawing.Size(421, 23);
            this._findLOINC.TabIndex = 8;
            this._findLOINC.ToolTipText = "";
            this._findLOINC.ColumnName = "ListLOINC.LOINCUid";
            this._findLOINC.ControlContextKey = "ListLOINC.LOINCUid";
            this._findLOINC.FindTableName = "ListLOINC";
            this._findLOINC.MultiSelect = true;
            this._findLOINC.NameColumnName = "ListLOINC.Name";
            this._findLOINC.SaveWhenModified = true;
            // 
            // _labelFindLOINC
            // 
            this._labelFindLOINC.Location = new System.Drawing.Point(4, 114);
            this._labelFindLOINC.Name = "_labelFindLOINC";
            this._labelFindLOINC.Size = new System.Drawing.Size(100, 16);
            this._labelFindLOINC.TabIndex = 9;
            this._labelFindLOINC.Text = "Valid Result LOINC Code(s)";
            this._labelFindLOINC.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ControlResultsProcessorConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.Controls.Add(this._findLOINC);
            this.Controls.Add(this._labelFindLOINC);
            this.Name = "ControlResultsProcessorConfiguration";
            this.Size = new System.Drawing.Size(429, 161);
            this.Controls.SetChildIndex(this._labelFindLOINC, 0);
            this.Controls.SetChildIndex(this._findLOINC, 0);
            this.Controls.SetChildIndex(this.radioButtonExclude, 0);
            this.Controls.SetChildIndex(this.radioButtonInclude, 0);
            this.Controls.SetChildIndex(this.checkboxAssignICD, 0);
            this.Controls.SetChildIndex(this.checkboxAssignCPT, 0);
            this.Controls.SetChildIndex(this.labelInsurance, 0);
            this.Controls.SetChildIndex(this._findTextInsurancePayerPlan, 0);
            ((System.ComponentModel.ISupportInitialize)(this._findTextInsurancePayerPlan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._findLOINC)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Multi-select lookup over ListLOINC, whose selected items carry the key, name and code
        /// that Save turns into ResultLOINC entries.
        /// </summary>
        private cyviRix.Prm.Client.UI.BaseControls.FindTextControl _findLOINC;
        private cyviRix.Prm.Client.UI.BaseControls.PrmLabel _labelFindLOINC;
    }
}
