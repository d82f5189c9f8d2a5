/*
 * Edits and stores one add-in's FHIR client settings: the client URL, the patient and visit
 * context flags, the patient banner flag, and a grid of launch parameters. LoadData deserializes
 * the XML held in ConfigurationData into the check boxes and text box, and rebuilds the grid rows
 * through SaveRow. ShowDialog hosts the control in an edit form. On OK it reads every grid row and
 * check box back into a configuration object and serializes that object into ConfigurationData.
 * Grid rows are edited through the name, value and combo inputs under the grid: selecting a row
 * copies it into those inputs, Save writes them back by row id, and the Del column removes a row.
 * Init must run before ShowDialog, because saving reads the add-in's uid and name.
 */
using AppService.Core.Models.AddIn;
using cyviRix.Framework.NeoWrapper;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using Neo.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace cyviRix.Prm.AddIns.Configuration
{
    public class ControlFHIRClientConfiguration : PrmDOUserControl, IAddInConfiguration
    {
        #region Fields
        protected IWin32Window _parent;
        protected ListAddIn _addIn;
        /// <summary>
        /// Backing store for ConfigurationData. It holds the XML that LoadData reads and that
        /// ShowDialog replaces after OK.
        /// </summary>
        protected string _data;
        /// <summary>
        /// Created once in the constructor and shared by LoadData and ShowDialog, so both read and
        /// write the same configuration type.
        /// </summary>
        private XmlSerializer _serializer;

        /// <summary>
        /// Fills cbPreconfiguredFields and maps between field ids, the combo text and row values.
        /// </summary>
        private PreconfiguredFieldsManager _preconfiguredFields;
        /// <summary>
        /// Created in the constructor only to load the predefined field list, and disposed in
        /// Dispose.
        /// </summary>
        private ObjectContext _objectContext;

        #region Data Grid Columns
        /// <summary>
        /// These column names are the keys used both to build the columns and to read cells back.
        /// The ROW_ID and FIELD_ID columns are hidden, so each row's identity and its predefined
        /// field link are not shown to the user.
        /// </summary>
        private const string ROW_ID = "rowId";
        private const string NAME = "name";
        private const string FIELD_ID = "fieldId";
        private const string VALUE = "value";
        private const string LAUNCH_CONTEXT = "launchContext";
        private const string DELETE = "delete";
        #endregion

        #endregion

        #region Constructors
        public ControlFHIRClientConfiguration()
        {
            InitializeComponent();
            // The combo box exists only after InitializeComponent, so the manager is built here.
            // It must be assigned before SelectedIndex is set, because that raises
            // cbPreconfiguredFields_SelectedIndexChanged, which reads _preconfiguredFields.
            _objectContext = ObjectContextFactory.CreateDefaultObjectContext(PrmApplication.RuntimeContext.Server, null);
            _preconfiguredFields = new PreconfiguredFieldsManager(_objectContext, cbPreconfiguredFields);
            // Index 0 is the custom entry that LoadFields always adds first, so the editor starts
            // in custom mode with the value box shown.
            cbPreconfiguredFields.SelectedIndex = 0;
            _serializer = new XmlSerializer(typeof(AppService.Core.Models.AddIn.FHIRClientConfiguration));
            txtCustomName.Required = true;

            #region Grid Setup
            dgFields.RowHeadersVisible = false;
            dgFields.BackgroundColor = System.Drawing.Color.White;
            // Rows are only created by SaveRow. This keeps out the blank placeholder row, whose
            // empty cells the ShowDialog loop would otherwise read.
            dgFields.AllowUserToAddRows = false;
            dgFields.AllowUserToResizeRows = false;
            dgFields.AllowUserToOrderColumns = false;
            dgFields.AllowUserToResizeColumns = false;
            dgFields.AllowUserToDeleteRows = false;
            dgFields.Columns.Add(new DataGridViewTextBoxColumn() { Name = ROW_ID, HeaderText = "", ReadOnly = true, Visible = false });
            dgFields.Columns.Add(new DataGridViewTextBoxColumn() { Name = NAME, HeaderText = "Name", Width = 120, ReadOnly = true });
            dgFields.Columns.Add(new DataGridViewTextBoxColumn() { Name = FIELD_ID, HeaderText = "", ReadOnly = true, Visible = false });
            dgFields.Columns.Add(new DataGridViewTextBoxColumn() { Name = VALUE, HeaderText = "Value", Width = 120, ReadOnly = true });
            // SaveRow writes the strings "True" or "False" into this column. ShowDialog and the
            // selection handler turn them back into a bool with bool.TryParse.
            dgFields.Columns.Add(new DataGridViewCheckBoxColumn() { Name = LAUNCH_CONTEXT, HeaderText = "Launch Context", Width = 95, ReadOnly = true });
            // Clicks on this button column are handled in dgFields_CellClick, which removes the
            // row.
            dgFields.Columns.Add(new DataGridViewButtonColumn() { Name = DELETE, HeaderText = "", Width = 40, Text = "Del", UseColumnTextForButtonValue = true });
            #endregion
        }
        #endregion

        /// <summary>
        /// Visit context implies patient context, so checking Visit also checks Patient. Unchecking
        /// Visit leaves Patient as it is.
        /// </summary>
        private void chkVisitContext_CheckedChanged(object sender, EventArgs e)
        {
            if (chkVisitContext.Checked)
            {
                chkPatientContext.Checked = true;
            }
        }


        #region PrmDOUserControl
        public override bool OKButtonInitEnabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// A null ConfigurationData leaves the designer defaults in place. Any deserialization
        /// failure is shown to the user, and base.LoadData still runs afterward.
        /// </summary>
        public override void LoadData()
        {
            try
            {
                if (ConfigurationData != null)
                {
                    using (StringReader r = new StringReader(ConfigurationData))
                    {
                        AppService.Core.Models.AddIn.FHIRClientConfiguration c = ((AppService.Core.Models.AddIn.FHIRClientConfiguration)_serializer.Deserialize(r));
                        txtClientUrl.Text = c.ClientUrl;
                        chkVisitContext.Checked = c.VisitContext;
                        // The OR keeps the stored pair consistent even if Patient was saved
                        // unchecked while Visit was checked.
                        chkPatientContext.Checked = c.PatientContext || c.VisitContext;
                        chkAllowPatientBanner.Checked = c.AllowPatientBanner;
                        c.Items.ForEach(item =>
                        {
                            // The grid is empty while loading, so no stored RowId matches a row
                            // and each item gets a new Guid. If an item's PredefinedKeyId resolves
                            // to a field, SaveRow also replaces the stored Value with that field's
                            // formatted text.
                            SaveRow(item.RowId, item.CustomKey, item.PredefinedKeyId, item.Value, item.IsLaunchContext);
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionUI.DisplayException(ex);
            }
            base.LoadData();
        }
        #endregion

        #region IModuleBase Interface

        /// <summary>
        /// The add-in stored here supplies UId and Name when ShowDialog saves.
        /// </summary>
        public void Init(ListAddIn addIn, IWin32Window parent)
        {
            _addIn = addIn;
        }
        #endregion

        #region IPluginConfiguration
        public string ConfigurationData
        {
            get { return _data; }
            set { _data = value; }
        }


        /// <summary>
        /// Cancel returns without touching ConfigurationData. On OK the grid rows are written out
        /// in their display order and the XML replaces the previous data.
        /// </summary>
        public DialogResult ShowDialog(IWin32Window owner)
        {
            using (var form = new FormEdit("FHIR Client Configuration", Guid.Empty, this))
            {
                using (StringWriter sr = new StringWriter())
                {
                    using (XmlWriter w = XmlWriter.Create(sr))
                    {
                        if (form.ShowDialog(owner) == DialogResult.Cancel)
                        {
                            return DialogResult.Cancel;
                        }

                        List<FHIRClientConfigurationItem> items = new List<FHIRClientConfigurationItem>();

                        foreach (DataGridViewRow row in dgFields.Rows)
                        {
                            FHIRClientConfigurationItem item = new FHIRClientConfigurationItem();
                            bool isLaunchContext;
                            // The cell holds "True" or "False" from SaveRow. Any other text parses
                            // to false.
                            bool.TryParse(row.Cells[LAUNCH_CONTEXT].Value.ToString(), out isLaunchContext);
                            item.RowId = row.Cells[ROW_ID].Value.ToString();
                            item.CustomKey = row.Cells[NAME].Value.ToString();
                            item.PredefinedKeyId = row.Cells[FIELD_ID].Value.ToString();
                            item.Value = row.Cells[VALUE].Value.ToString();
                            item.IsLaunchContext = isLaunchContext;
                            items.Add(item);
                        }
                        // UId and Name come from _addIn, which is set by Init.
                        AppService.Core.Models.AddIn.FHIRClientConfiguration config = new AppService.Core.Models.AddIn.FHIRClientConfiguration()
                        {
                            PatientContext = chkPatientContext.Checked,
                            VisitContext = chkVisitContext.Checked,
                            ClientUrl = txtClientUrl.Text,
                            UId = _addIn.AddInUid,
                            Name = _addIn.Name,
                            AllowPatientBanner = chkAllowPatientBanner.Checked,
                            Items = items
                        };

                        // save
                        _serializer.Serialize(w, config);
                        ConfigurationData = sr.ToString();
                        return DialogResult.OK;
                    }
                }
            }
        }
        #endregion

        #region UI Events

        #region Data Grid
        /// <summary>
        /// Copying the selected row into the editors puts its id in txtRowId, so the next Save
        /// updates that row instead of adding a new one.
        /// </summary>
        private void dgFields_SelectionChanged(object sender, EventArgs e)
        {
            if (dgFields.SelectedCells.Count == 0)
            {
                return;
            }

            DataGridViewCell c = dgFields.SelectedCells[0];
            DataGridViewRow row = dgFields.Rows[c.RowIndex];

            // Skips a row whose cells are not yet filled, such as the row SaveRow has just added
            // and not yet populated.
            if (row.Cells[LAUNCH_CONTEXT].Value == null)
            {
                return;
            }

            bool isLaunch;
            bool.TryParse(row.Cells[LAUNCH_CONTEXT].Value.ToString(), out isLaunch);

            txtRowId.Text = row.Cells[ROW_ID].Value.ToString();
            txtCustomName.Text = row.Cells[NAME].Value.ToString();
            txtCustomValue.Text = row.Cells[VALUE].Value.ToString();
            // If the row's field id matches no predefined field, the combo falls back to the
            // custom entry.
            _preconfiguredFields.SetSelectedById(row.Cells[FIELD_ID].Value.ToString());
            txtCustomName.Focus();
            chkLaunchContext.Checked = isLaunch;
        }

        /// <summary>
        /// Only a non-blank name is required. An empty txtRowId produces a new row, and a known id
        /// updates the existing row. The editors are cleared afterward so the next Save starts a
        /// new row.
        /// </summary>
        private void btnCustom_Click(object sender, EventArgs e)
        {
            if (!ValidateCustomRow())
            {
                return;
            }

            // SelectedId is an empty string when the custom entry is selected. In that case
            // SaveRow falls back to the typed value.
            SaveRow(txtRowId.Text, txtCustomName.Text, _preconfiguredFields.SelectedId, txtCustomValue.Text, chkLaunchContext.Checked);

            txtRowId.Clear();
            txtCustomName.Clear();
            txtCustomValue.Clear();
            _preconfiguredFields.Clear();
            chkLaunchContext.ClearData();
        }
        #endregion

        #region Preconfigured Fields
        /// <summary>
        /// The value box is shown only for the custom entry. A predefined field supplies its own
        /// value through SaveRow.
        /// </summary>
        private void cbPreconfiguredFields_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(_preconfiguredFields.SelectedId))
            {
                txtCustomValue.Visible = true;
            }
            else
            {
                txtCustomValue.Visible = false;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Upserts one grid row keyed by rowId. For example, if fieldId resolves to a field with
        /// Name "A" and ContextType "B", the stored value becomes " {{ A - B }} " and valueText is
        /// ignored. If no field matches, valueText is stored.
        /// </summary>
        private void SaveRow(string rowId, string name, string fieldId, string valueText, bool isLaunch)
        {
            string value = _preconfiguredFields.GetSelectedValueById(fieldId);
            if (string.IsNullOrWhiteSpace(value))
            {
                value = valueText;
            }

            // Rows without an id are skipped. A rowId that matches no row, including an empty one,
            // leads to a new row.
            DataGridViewRow dgRow = dgFields.Rows.Cast<DataGridViewRow>().Where(r => r.Cells[ROW_ID].Value != null && r.Cells[ROW_ID].Value.ToString().Equals(rowId)).FirstOrDefault();
            if (dgRow == null)
            {
                int index = dgFields.Rows.Add();
                dgRow = dgFields.Rows[index];
                // A new row always gets a fresh Guid, and the caller's rowId is discarded.
                rowId = Guid.NewGuid().ToString();
            }
            dgRow.Cells[ROW_ID].Value = rowId;
            dgRow.Cells[NAME].Value = name;
            dgRow.Cells[FIELD_ID].Value = fieldId;
            dgRow.Cells[VALUE].Value = value;
            // Stored as text so it matches the string parsing done in ShowDialog and
            // dgFields_SelectionChanged.
            dgRow.Cells[LAUNCH_CONTEXT].Value = isLaunch.ToString();
        }

        private bool ValidateCustomRow()
        {
            return !string.IsNullOrWhiteSpace(txtCustomName.Text);
        }
        #endregion

        #endregion

        /// <summary>
        /// Header clicks (row index -1) and clicks in any column other than Del are ignored. After
        /// removal the editors are cleared so they no longer show the deleted row's data or id.
        /// </summary>
        private void dgFields_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex != dgFields.Columns[DELETE].Index)
            {
                return;
            }

            dgFields.Rows.RemoveAt(e.RowIndex);

            txtRowId.Clear();
            txtCustomName.Clear();
            txtCustomValue.Clear();
            _preconfiguredFields.Clear();
            chkLaunchContext.ClearData();
        }
        /// <summary>
        /// The object context is disposed on every call, whether or not disposing is true, before
        /// the designer components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _objectContext.Dispose();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Preconfigured Fields Manager
        /// <summary>
        /// The combo items are display strings only. Ids are mapped by formatting each field and
        /// comparing that text with the selected item.
        /// </summary>
        private class PreconfiguredFieldsManager
        {
            /// <summary>
            /// The first combo entry. It stands for a custom parameter and never equals a formatted
            /// field unless a field formats to the same text.
            /// </summary>
            private const string CUSTOM_ITEM = " {{ CUSTOM }} ";

            private List<ListFhirLaunchParameterField> _fields;
            private PrmComboBox _preconfiguredFields;

            public PreconfiguredFieldsManager(ObjectContext context, PrmComboBox preconfiguredFields)
            {
                // A null result is treated as an empty list, which leaves the combo with only the
                // custom entry.
                _fields = ListFhirLaunchParameterField.GetListFhirLaunchParameterFields(context, false);
                if (_fields == null)
                {
                    _fields = new List<ListFhirLaunchParameterField>();
                }

                _preconfiguredFields = preconfiguredFields;
                LoadFields();
            }

            public string SelectedItem
            {
                get
                {
                    return _preconfiguredFields.SelectedItem.ToString();
                }
            }
            /// <summary>
            /// Returns the selected field's uid as a string, or an empty string when the selection
            /// matches no field, as with the custom entry.
            /// </summary>
            public string SelectedId
            {
                get
                {
                    string selectedId = "";
                    ListFhirLaunchParameterField selectedField = FindBySelectedText();
                    if (selectedField != null)
                    {
                        selectedId = selectedField.FhirLaunchParameterFieldUid.ToString();
                    }
                    return selectedId;
                }
            }

            public void Clear()
            {
                SetSelectedById("");
            }
            /// <summary>
            /// Any id that matches no field selects the custom entry, which is how Clear resets the
            /// combo.
            /// </summary>
            public void SetSelectedById(string fhirLaunchParameterFieldUid)
            {
                ListFhirLaunchParameterField field = GetFieldById(fhirLaunchParameterFieldUid);
                if (field != null)
                {
                    _preconfiguredFields.SelectedItem = FormatField(field);
                }
                else
                {
                    _preconfiguredFields.SelectedItem = CUSTOM_ITEM;
                }
            }

            /// <summary>
            /// The formatted field text returned here becomes the row's stored value. An empty
            /// string tells SaveRow to use the typed value instead.
            /// </summary>
            public string GetSelectedValueById(string fhirLaunchParameterFieldUid)
            {
                ListFhirLaunchParameterField field = GetFieldById(fhirLaunchParameterFieldUid);
                if (field != null)
                {
                    return FormatField(field);
                }
                return "";
            }

            private void LoadFields()
            {
                _preconfiguredFields.Items.Add(CUSTOM_ITEM);
                _fields.ToList().ForEach((f) =>
                {
                    _preconfiguredFields.Items.Add(FormatField(f));
                });
            }

            /// <summary>
            /// The string id is parsed into a Guid and matched against the loaded fields. Only the
            /// first match is returned.
            /// </summary>
            private ListFhirLaunchParameterField GetFieldById(string fhirLaunchParameterFieldUid)
            {
                Guid fhirLaunchParameterFieldUidGuid;
                Guid.TryParse(fhirLaunchParameterFieldUid, out fhirLaunchParameterFieldUidGuid);
                return _fields.Where(f => f.FhirLaunchParameterFieldUid == fhirLaunchParameterFieldUidGuid).FirstOrDefault();
            }

            /// <summary>
            /// For example, Name "A" and ContextType "B" produce " {{ A - B }} ". Two fields with
            /// the same name and context type give identical text, so text lookups return the first
            /// of them.
            /// </summary>
            private string FormatField(ListFhirLaunchParameterField field)
            {
                return " {{ " + field.Name + " - " + field.ContextType + " }} ";
            }

            private ListFhirLaunchParameterField FindBySelectedText()
            {
                string selected = _preconfiguredFields.SelectedItem.ToString();
                // Matching on display text means the selected item resolves to the first field
                // whose formatted text is equal to it.
                return _fields.Where(f => FormatField(f) == selected).FirstOrDefault();
            }
        }
        #endregion
        /// <summary>
        /// Builds the layout and wires the handlers for the Visit check box, the grid's cell click
        /// and selection change, the combo's index change and the Save button.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.prmLabel1 = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.txtUrl = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.chkPatientContext = new cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox();
            this.chkVisitContext = new cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox();
            this.chkAllowPatientBanner = new cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox();
            this.gbCustomFields = new cyviRix.Prm.Client.UI.BaseControls.PrmGroupBox(this.components);
            this.dgFields = new System.Windows.Forms.DataGridView();
            this.txtRowId = new System.Windows.Forms.TextBox();
            this.chkLaunchContext = new cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox();
            this.txtCustomName = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.txtCustomValue = new cyviRix.Prm.Client.UI.BaseControls.PrmTextBox();
            this.cbPreconfiguredFields = new cyviRix.Prm.Client.UI.BaseControls.PrmComboBox();
            this.btnCustom = new cyviRix.Prm.Client.UI.BaseControls.PrmButton(this.components);
            this.prmLabel3 = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.prmLabel2 = new cyviRix.Prm.Client.UI.BaseControls.PrmLabel();
            this.txtClientUrl = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtUrl)).BeginInit();
            this.gbCustomFields.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgFields)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCustomName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCustomValue)).BeginInit();
            this.SuspendLayout();
            // 
            // prmLabel1
            // 
            this.prmLabel1.AutoSize = true;
            this.prmLabel1.Location = new System.Drawing.Point(3, 20);
            this.prmLabel1.Name = "prmLabel1";
            this.prmLabel1.Size = new System.Drawing.Size(86, 13);
            this.prmLabel1.TabIndex = 0;
            this.prmLabel1.Text = "FHIR Client URL";
            this.prmLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtUrl
            // 
            this.txtUrl.Location = new System.Drawing.Point(111, 20);
            this.txtUrl.MaximumSize = new System.Drawing.Size(32000, 22);
            this.txtUrl.Name = "txtUrl";
            this.txtUrl.Padding = new System.Windows.Forms.Padding(4);
            this.txtUrl.Size = new System.Drawing.Size(347, 22);
            this.txtUrl.TabIndex = 1;
            // 
            // chkPatientContext
            // 
            this.chkPatientContext.Actions = null;
            this.chkPatientContext.AutoSize = true;
            this.chkPatientContext.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.chkPatientContext.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightCyan;
            this.chkPatientContext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkPatientContext.Location = new System.Drawing.Point(95, 43);
            this.chkPatientContext.Name = "chkPatientContext";
            this.chkPatientContext.Size = new System.Drawing.Size(95, 17);
            this.chkPatientContext.TabIndex = 2;
            this.chkPatientContext.Text = "Patient Context";
            this.chkPatientContext.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkPatientContext.ThreeState = false;
            this.chkPatientContext.UseVisualStyleBackColor = true;
            // 
            // chkVisitContext
            // 
            this.chkVisitContext.Actions = null;
            this.chkVisitContext.AutoSize = true;
            this.chkVisitContext.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.chkVisitContext.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightCyan;
            this.chkVisitContext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkVisitContext.Location = new System.Drawing.Point(226, 43);
            this.chkVisitContext.Name = "chkVisitContext";
            this.chkVisitContext.Size = new System.Drawing.Size(81, 17);
            this.chkVisitContext.TabIndex = 3;
            this.chkVisitContext.Text = "Visit Context";
            this.chkVisitContext.UseVisualStyleBackColor = true;
            this.chkVisitContext.CheckedChanged += new System.EventHandler(this.chkVisitContext_CheckedChanged);
            // 
            // chkAllowPatientBanner
            // 
            this.chkAllowPatientBanner.Actions = null;
            this.chkAllowPatientBanner.AutoSize = true;
            this.chkAllowPatientBanner.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.chkAllowPatientBanner.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightCyan;
            this.chkAllowPatientBanner.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkAllowPatientBanner.Location = new System.Drawing.Point(337, 43);
            this.chkAllowPatientBanner.Name = "chkAllowPatientBanner";
            this.chkAllowPatientBanner.Size = new System.Drawing.Size(121, 17);
            this.chkAllowPatientBanner.TabIndex = 6;
            this.chkAllowPatientBanner.Text = "Allow Patient Banner";
            this.chkAllowPatientBanner.UseVisualStyleBackColor = true;
            // 
            // gbCustomFields
            // 
            this.gbCustomFields.Controls.Add(this.dgFields);
            this.gbCustomFields.Controls.Add(this.txtRowId);
            this.gbCustomFields.Controls.Add(this.chkLaunchContext);
            this.gbCustomFields.Controls.Add(this.txtCustomName);
            this.gbCustomFields.Controls.Add(this.txtCustomValue);
            this.gbCustomFields.Controls.Add(this.cbPreconfiguredFields);
            this.gbCustomFields.Controls.Add(this.btnCustom);
            this.gbCustomFields.Controls.Add(this.prmLabel3);
            this.gbCustomFields.Controls.Add(this.prmLabel2);
            this.gbCustomFields.Location = new System.Drawing.Point(6, 66);
            this.gbCustomFields.Name = "gbCustomFields";
            this.gbCustomFields.Size = new System.Drawing.Size(452, 182);
            this.gbCustomFields.TabIndex = 14;
            this.gbCustomFields.TabStop = false;
            this.gbCustomFields.Text = "Custom Fields";
            // 
            // dgFields
            // 
            this.dgFields.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgFields.Location = new System.Drawing.Point(6, 17);
            this.dgFields.Name = "dgFields";
            this.dgFields.Size = new System.Drawing.Size(439, 94);
            this.dgFields.TabIndex = 25;
            this.dgFields.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgFields_CellClick);
            this.dgFields.SelectionChanged += new System.EventHandler(this.dgFields_SelectionChanged);
            // 
            // txtRowId
            // 
            this.txtRowId.Location = new System.Drawing.Point(372, 144);
            this.txtRowId.Name = "txtRowId";
            this.txtRowId.Size = new System.Drawing.Size(10, 20);
            this.txtRowId.TabIndex = 24;
            this.txtRowId.Visible = false;
            // 
            // chkLaunchContext
            // 
            this.chkLaunchContext.Actions = null;
            this.chkLaunchContext.AutoSize = true;
            this.chkLaunchContext.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.chkLaunchContext.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightCyan;
            this.chkLaunchContext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkLaunchContext.Location = new System.Drawing.Point(211, 117);
            this.chkLaunchContext.Name = "chkLaunchContext";
            this.chkLaunchContext.Size = new System.Drawing.Size(109, 17);
            this.chkLaunchContext.TabIndex = 23;
            this.chkLaunchContext.Text = "Is Launch Context";
            this.chkLaunchContext.UseVisualStyleBackColor = true;
            // 
            // txtCustomName
            // 
            this.txtCustomName.Location = new System.Drawing.Point(44, 117);
            this.txtCustomName.MaximumSize = new System.Drawing.Size(32000, 22);
            this.txtCustomName.Name = "txtCustomName";
            this.txtCustomName.Padding = new System.Windows.Forms.Padding(4);
            this.txtCustomName.Size = new System.Drawing.Size(161, 22);
            this.txtCustomName.TabIndex = 22;
            // 
            // txtCustomValue
            // 
            this.txtCustomValue.Location = new System.Drawing.Point(211, 143);
            this.txtCustomValue.MaximumSize = new System.Drawing.Size(32000, 22);
            this.txtCustomValue.Name = "txtCustomValue";
            this.txtCustomValue.Padding = new System.Windows.Forms.Padding(4);
            this.txtCustomValue.Size = new System.Drawing.Size(129, 22);
            this.txtCustomValue.TabIndex = 21;
            this.txtCustomValue.Visible = false;
            // 
            // cbPreconfiguredFields
            // 
            this.cbPreconfiguredFields.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbPreconfiguredFields.FormattingEnabled = true;
            this.cbPreconfiguredFields.Label = null;
            this.cbPreconfiguredFields.Location = new System.Drawing.Point(44, 143);
            this.cbPreconfiguredFields.Modified = true;
            this.cbPreconfiguredFields.Name = "cbPreconfiguredFields";
            this.cbPreconfiguredFields.Size = new System.Drawing.Size(161, 21);
            this.cbPreconfiguredFields.TabIndex = 20;
            this.cbPreconfiguredFields.SelectedIndexChanged += new System.EventHandler(this.cbPreconfiguredFields_SelectedIndexChanged);
            // 
            // btnCustom
            // 
            this.btnCustom.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCustom.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnCustom.FlatAppearance.BorderSize = 0;
            this.btnCustom.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightCyan;
            this.btnCustom.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCustom.Image = null;
            this.btnCustom.Location = new System.Drawing.Point(403, 144);
            this.btnCustom.Name = "btnCustom";
            this.btnCustom.Size = new System.Drawing.Size(43, 24);
            this.btnCustom.TabIndex = 19;
            this.btnCustom.Text = "Save";
            this.btnCustom.UseVisualStyleBackColor = true;
            this.btnCustom.Click += new System.EventHandler(this.btnCustom_Click);
            // 
            // prmLabel3
            // 
            this.prmLabel3.AutoSize = true;
            this.prmLabel3.Location = new System.Drawing.Point(6, 147);
            this.prmLabel3.Name = "prmLabel3";
            this.prmLabel3.Size = new System.Drawing.Size(34, 13);
            this.prmLabel3.TabIndex = 16;
            this.prmLabel3.Text = "Value";
            this.prmLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // prmLabel2
            // 
            this.prmLabel2.AutoSize = true;
            this.prmLabel2.Location = new System.Drawing.Point(3, 119);
            this.prmLabel2.Name = "prmLabel2";
            this.prmLabel2.Size = new System.Drawing.Size(35, 13);
            this.prmLabel2.TabIndex = 15;
            this.prmLabel2.Text = "Name";
            this.prmLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtClientUrl
            // 
            this.txtClientUrl.Location = new System.Drawing.Point(95, 17);
            this.txtClientUrl.Name = "txtClientUrl";
            this.txtClientUrl.Size = new System.Drawing.Size(363, 20);
            this.txtClientUrl.TabIndex = 15;
            // 
            // ControlFHIRClientConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtClientUrl);
            this.Controls.Add(this.gbCustomFields);
            this.Controls.Add(this.chkAllowPatientBanner);
            this.Controls.Add(this.prmLabel1);
            this.Controls.Add(this.chkPatientContext);
            this.Controls.Add(this.chkVisitContext);
            this.Name = "ControlFHIRClientConfiguration";
            this.Size = new System.Drawing.Size(474, 251);
            ((System.ComponentModel.ISupportInitialize)(this.txtUrl)).EndInit();
            this.gbCustomFields.ResumeLayout(false);
            this.gbCustomFields.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgFields)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCustomName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCustomValue)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private cyviRix.Prm.Client.UI.BaseControls.PrmLabel prmLabel1;
        private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox txtUrl;
        private cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox chkPatientContext;
        private cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox chkVisitContext;
        private cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox chkAllowPatientBanner;
        private cyviRix.Prm.Client.UI.BaseControls.PrmGroupBox gbCustomFields;
        private cyviRix.Prm.Client.UI.BaseControls.PrmButton btnCustom;
        private cyviRix.Prm.Client.UI.BaseControls.PrmLabel prmLabel3;
        private cyviRix.Prm.Client.UI.BaseControls.PrmLabel prmLabel2;
        private System.Windows.Forms.TextBox txtClientUrl;
        private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox txtCustomName;
        private cyviRix.Prm.Client.UI.BaseControls.PrmTextBox txtCustomValue;
        private cyviRix.Prm.Client.UI.BaseControls.PrmComboBox cbPreconfiguredFields;
        private cyviRix.Prm.Client.UI.BaseControls.PrmCheckBox chkLaunchContext;
        private System.Windows.Forms.TextBox txtRowId;
        private System.Windows.Forms.DataGridView dgFields;
    }
}
