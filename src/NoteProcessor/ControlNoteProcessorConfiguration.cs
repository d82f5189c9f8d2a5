/*
 * Edits note-processing settings held as XML text in ConfigurationData, read into a T by one
 * XmlSerializer built for T. LoadData fills the check boxes, the include/exclude radio buttons and
 * the multi-select payer-plan finder from that object. When the dialog in ShowDialog is not
 * cancelled, the control values are written back into the same object and serialized again.
 * LoadConfigurationData must therefore run before SaveConfigurationData.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.BusinessObject;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using AppService.Core.Models.AddIn;
using AppService.Core.Models.Lists;
using System.Linq;
using cyviRix.Prm.Client.Data;

namespace cyviRix.Prm.AddIns.NoteProcessor
{
    public class ControlNoteProcessorConfiguration<T> : PrmDOUserControl, IAddInConfiguration where T : NoteProcessorConfiguration
    {
        private XmlSerializer _serializer;
        /// <summary>
        /// Set by LoadConfigurationData and reused by SaveConfigurationData, so properties of T
        /// that no control edits keep their loaded values through a save.
        /// </summary>
        private T _config;
        private string _data;
        private IContainer components;
        public PrmCheckBox checkboxAssignICD;
        public PrmCheckBox checkboxAssignCPT;
        public FindTextControl _findTextInsurancePayerPlan;
        public PrmRadioButton radioButtonInclude;
        public PrmRadioButton radioButtonExclude;
        public Label labelInsurance;

        public virtual IWin32Window ParentWindow { get; set; }

        public virtual string ConfigurationData {
            get { return _data; }
            set {
                _data = value;
            }
        }

        public ControlNoteProcessorConfiguration()
        {
            InitializeComponent();
            _serializer = new XmlSerializer(typeof(T));
        }

        public override void LoadData()
        {
            LoadConfigurationData();

            base.LoadData();
        }

        public virtual void LoadConfigurationData() {
            // ConfigurationData must already hold XML for T: StringReader rejects null, and
            // Deserialize throws on text that does not match T.
            using (var sr = new StringReader(ConfigurationData)) {
                _config = (T)_serializer.Deserialize(sr);

                checkboxAssignCPT.Checked = _config.EnableCpt;
                checkboxAssignICD.Checked = _config.EnableIcd;
                // Both radio buttons come from IsExclude, so exactly one is checked: false checks
                // Include, true checks Exclude.
                radioButtonInclude.Checked = !_config.IsExclude;
                radioButtonExclude.Checked = _config.IsExclude;
                // When the XML has no plan list, the finder keeps whatever selection it already
                // had.
                if (_config.InsurancePlans != null) {
                    var selectedItemsCollection = new SelectedItemsCollection();
                    // Each stored plan becomes a finder item keyed by its Id and shown by its
                    // Name, so SaveConfigurationData can rebuild the same Id and Name pairs.
                    selectedItemsCollection.AddRange(_config.InsurancePlans.Select(p => new SelectedItem { GuidKey = p.Id, Name = p.Name }));
                    _findTextInsurancePayerPlan.SetSelectedItemsCollection(selectedItemsCollection);
                }
            }
        }

        public virtual void SaveConfigurationData() {
            using (var sr = new StringWriter()) {
                using (var writer = XmlWriter.Create(sr)) {
                    _config.EnableCpt = checkboxAssignCPT.Checked;
                    _config.EnableIcd = checkboxAssignICD.Checked;
                    _config.IsExclude = radioButtonExclude.Checked;
                    // The plan list is replaced, not merged; with nothing selected an empty list
                    // is saved, not null.
                    _config.InsurancePlans = new System.Collections.Generic.List<InsurancePlanDto>();
                    foreach (SelectedItem item in _findTextInsurancePayerPlan.SelectedItems) {
                        _config.InsurancePlans.Add(new InsurancePlanDto { Id = item.GuidKey, Name = item.Name });
                    }
                    _serializer.Serialize(writer, _config);
                }
                // Read after the writer's using block has closed, which flushes the XML into the
                // StringWriter.
                ConfigurationData = sr.ToString();
            }
        }

        public DialogResult ShowDialog(IWin32Window owner) {

            using (FormEdit dlg = new FormEdit("Vital Configuration", Guid.Empty, this)) {
                // On Cancel nothing is saved and ConfigurationData keeps its old XML.
                if (dlg.ShowDialog(owner) == DialogResult.Cancel) {
                    return DialogResult.Cancel;
                }
                SaveConfigurationData();
                return DialogResult.OK;
            }
        }

        public void Init(ListAddIn addIn, IWin32Window parent) {
            ParentWindow = parent;
        }

        /// <summary>
        /// InitializeComponent wires both check boxes to this handler, so toggling either one marks
        /// the control modified.
        /// </summary>
        protected void checkboxAssign_CheckedChanged(object sender, EventArgs e) {
            Modified = true;
        }

        protected void checkboxAssignICD_CheckedChanged(object sender, EventArgs e) {
            Modified = true;
        }

        protected void checkboxAssignCPT_CheckedChanged(object sender, EventArgs e) {
            Modified = true;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            checkboxAssignICD = new cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox();
            checkboxAssignCPT = new cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox();
            radioButtonInclude = new cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton();
            radioButtonExclude = new cyviRix.Prm.Client.UI.BaseControls.PrmRadioButton();
            _findTextInsurancePayerPlan = new cyviRix.Prm.Client.UI.BaseControls.FindTextControl();
            labelInsurance = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._findTextInsurancePayerPlan)).BeginInit();

            this.SuspendLayout();
            // 
            // checkboxAssignICD
            // 
            this.checkboxAssignICD.Actions = null;
            this.checkboxAssignICD.AutoSize = true;
            this.checkboxAssignICD.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.checkboxAssignICD.Location = new System.Drawing.Point(4, 4);
            this.checkboxAssignICD.Margin = new System.Windows.Forms.Padding(4);
            this.checkboxAssignICD.Name = "checkboxAssignICD";
            this.checkboxAssignICD.Size = new System.Drawing.Size(78, 17);
            this.checkboxAssignICD.TabIndex = 0;
            this.checkboxAssignICD.Text = "Assign ICD";
            this.checkboxAssignICD.UseVisualStyleBackColor = true;
            this.checkboxAssignICD.CheckedChanged += new System.EventHandler(this.checkboxAssign_CheckedChanged);
            // 
            // checkboxAssignCPT
            // 
            this.checkboxAssignCPT.Actions = null;
            this.checkboxAssignCPT.AutoSize = true;
            this.checkboxAssignCPT.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.checkboxAssignCPT.Location = new System.Drawing.Point(4, 32);
            this.checkboxAssignCPT.Margin = new System.Windows.Forms.Padding(4);
            this.checkboxAssignCPT.Name = "checkboxAssignCPT";
            this.checkboxAssignCPT.Size = new System.Drawing.Size(81, 17);
            this.checkboxAssignCPT.TabIndex = 1;
            this.checkboxAssignCPT.Text = "Assign CPT";
            this.checkboxAssignCPT.UseVisualStyleBackColor = true;
            this.checkboxAssignCPT.CheckedChanged += new System.EventHandler(this.checkboxAssign_CheckedChanged);
            // 
            // radioButtonInclude
            // 
            this.radioButtonInclude.Actions = null;
            this.radioButtonInclude.AutoUseParentDataObject = false;
            this.radioButtonInclude.Location = new System.Drawing.Point(182, 55);
            this.radioButtonInclude.Name = "radioButtonInclude";
            this.radioButtonInclude.Size = new System.Drawing.Size(59, 24);
            this.radioButtonInclude.TabIndex = 6;
            this.radioButtonInclude.Text = "Include";
            // 
            // radioButtonExclude
            // 
            this.radioButtonExclude.Actions = null;
            this.radioButtonExclude.AutoUseParentDataObject = false;
            this.radioButtonExclude.Location = new System.Drawing.Point(259, 55);
            this.radioButtonExclude.Name = "radioButtonExclude";
            this.radioButtonExclude.Size = new System.Drawing.Size(60, 24);
            this.radioButtonExclude.TabIndex = 7;
            this.radioButtonExclude.Text = "Exclude";
            // 
            // _findTextInsurancePayerPlan
            // 
            this._findTextInsurancePayerPlan.BackColor = System.Drawing.SystemColors.Control;
            this._findTextInsurancePayerPlan.ColumnName = "PersonInsurancePlan.InsurancePlanUid";
            this._findTextInsurancePayerPlan.ControlContextKey = "PersonInsurancePlan.InsurancePlanUid";
            this._findTextInsurancePayerPlan.FindTableName = "ViewPayerPlan";
            this._findTextInsurancePayerPlan.Location = new System.Drawing.Point(4, 77);
            this._findTextInsurancePayerPlan.Margin = new System.Windows.Forms.Padding(4);
            this._findTextInsurancePayerPlan.MultiSelect = true;
            this._findTextInsurancePayerPlan.Name = "_findTextInsurancePayerPlan";
            this._findTextInsurancePayerPlan.NameColumnName = "PersonInsurancePlan.InsurancePlan.PayerPlanName";
            this._findTextInsurancePayerPlan.SaveWhenModified = true;
            this._findTextInsurancePayerPlan.Size = new System.Drawing.Size(421, 23);
            this._findTextInsurancePayerPlan.TabIndex = 5;
            this._findTextInsurancePayerPlan.ToolTipText = "";
            // 
            // labelInsurance
            // 
            this.labelInsurance.AutoSize = true;
            this.labelInsurance.Location = new System.Drawing.Point(4, 60);
            this.labelInsurance.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelInsurance.Name = "labelInsurance";
            this.labelInsurance.Size = new System.Drawing.Size(141, 13);
            this.labelInsurance.TabIndex = 2;
            this.labelInsurance.Text = "Insurance Payer/Plan Name";

            // 
            // ControlNoteProcessorConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this._findTextInsurancePayerPlan);
            this.Controls.Add(this.labelInsurance);
            this.Controls.Add(this.checkboxAssignCPT);
            this.Controls.Add(this.checkboxAssignICD);
            this.Controls.Add(this.radioButtonInclude);
            this.Controls.Add(this.radioButtonExclude);
            this.Name = "ControlNoteProcessorConfiguration";
            this.Size = new System.Drawing.Size(429, 104);
            ((System.ComponentModel.ISupportInitialize)(this._findTextInsurancePayerPlan)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
