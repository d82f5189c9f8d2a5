/*
 * Edits the case required procedure codes add-in configuration as grid rows and turns it back into
 * XML. LoadSpread parses ConfigurationData through the loader, and AddRowToSpread fills one row
 * per entry. InitSpread resolves the column indexes that the other methods use and wires each
 * editor's change event. Every one of those events funnels into RowChanged, which tags the active
 * row as holding data and defaults On Match to 1. Only tagged rows are validated by
 * OkToCloseDialog and serialized by SaveConfigurationDataAsXml. The per-column fragments for that
 * serialization come from ConvertInputValueToXml.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using FarPoint.Win.Spread;

using cyviRix.Framework.Util;
using cyviRix.FrameworkBO.AddIns.FncCompleteNoteValidator.CaseRequiredProcedureCodes;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.BaseControls.Spread;

using JR.Utils.GUI.Forms;

#endregion

namespace cyviRix.Prm.AddIns.Configuration.CaseRequiredProcedureCodesAddIn
{
    /// <summary>
    /// Configuration control for the case required procedure codes add-in.
    /// </summary>
    public class ControlCaseRequiredProcedureCodesConfiguration : ControlAddInSpreadWithRowReorderBase
    {
        private const string ControlTitle = "Case Required Procedure Codes";
        private const string XmlRowElementName = "CaseRequiredProcedureCodesRow";
        private const string XmlRootName = "CaseRequiredProcedureCodesRows";

        /// <summary>
        /// Column indexes stay -1 until InitSpread looks them up by name. AddRowToSpread loops from
        /// caseTypeCol to matchFailedMessageCol, so it relies on these two being the lowest and
        /// highest of the indexes.
        /// </summary>
        private int caseTypeCol = -1;
        private int accountTypeCol = -1;
        private int visitNumberCol = -1;
        private int clinicalNoteTypeCol = -1;
        private int procedureCodeCol = -1;
        private int onMatchCol = -1;
        private int matchFailedMessageCol = -1;

        public ControlCaseRequiredProcedureCodesConfiguration()
        {
            DialogTitle = ControlTitle;
        }

        protected override void LoadSpread()
        {
            // Starts from one row. With no stored XML, the grid stays at that single blank row.
            Spread.RowCount = 1;
            if (string.IsNullOrEmpty(ConfigurationData))
            {
                return;
            }

            Spread.Clear();
            SortedList<int, CaseRequiredProcedureCodeAddInData> dataRows =
                new CaseRequiredProcedureCodesAddInCofigurationDataLoader().LoadDataFromXml(ConfigurationData);
            if (dataRows == null || !dataRows.Any())
            {
                return;
            }

            // Rows are laid out in the sorted list's ascending key order and renumbered from 0, so
            // gaps between keys leave no empty rows.
            int rowIndex = 0;
            foreach (KeyValuePair<int, CaseRequiredProcedureCodeAddInData> dataRow in dataRows)
            {
                AddRowToSpread(rowIndex, dataRow.Value);
                rowIndex++;
            }
        }

        protected override void SaveConfigurationDataAsXml()
        {
            StringBuilder xml = new StringBuilder();
            // Only rows tagged by MarkRowAsHavingData are saved. DisplayOrder is the row's current
            // grid index.
            foreach (Row row in Spread.Rows.Cast<Row>().Where(r => Spread.Rows[r.Index].Tag != null))
            {
                bool hasData = false;
                StringBuilder rowXml = new StringBuilder();
                rowXml.Append("<" + XmlRowElementName + " DisplayOrder=\"" + row.Index.ToString() + "\">");
                // Every column is offered to GetColumnAsXml. Unmapped columns and empty cells
                // yield null and are skipped, and a row that produces no fragment at all is
                // dropped.
                foreach (string ctrlData in Spread.Columns.Cast<Column>()
                    .Select(col => GetColumnAsXml(row.Index, col.Index))
                    .Where(data => data != null))
                {
                    rowXml.Append(ctrlData);
                    hasData = true;
                }

                rowXml.Append("</" + XmlRowElementName + ">");
                if (hasData)
                {
                    xml.Append(rowXml);
                }
            }

            // For example, two rows with data give a CaseRequiredProcedureCodesRows root holding
            // rows with DisplayOrder 0 and 1. With no data rows, ConfigurationData becomes an
            // empty string, and LoadSpread then returns early.
            if (xml.Length > 0)
            {
                ConfigurationData = "<" + XmlRootName + ">" + xml.ToString() + "</" + XmlRootName + ">";
                return;
            }

            ConfigurationData = "";
        }

        protected override string SpreadColumnDefinitionName
        {
            get
            {
                return "CaseRequiredProcedureCodes";
            }
        }

        protected override void InitSpread()
        {
            base.InitSpread();
            // The casts here and below assume each column's cell type; a column of another type
            // throws InvalidCastException.
            caseTypeCol = HookFindColumn("CaseType", CaseType_SelectionChanged);
            accountTypeCol = HookFindColumn("AccountType", AccountType_SelectionChanged);
            clinicalNoteTypeCol = HookFindColumn("ClinicalNoteType", ClinicalNoteType_SelectionChanged);
            procedureCodeCol = HookFindColumn("ProcedureCode", ProcedureCode_SelectionChanged);
            visitNumberCol = Spread.GetColumnIndex("VisitNumber");
            ((PrmColumnTextBox)Spread.Columns[visitNumberCol].CellType).EditingStopped += VisitNumber_EditingStopped;
            matchFailedMessageCol = Spread.GetColumnIndex("MatchFailedMessage");
            ((PrmColumnTextBox)Spread.Columns[matchFailedMessageCol].CellType).EditingStopped += MatchFailedMessage_EditingStopped;
            onMatchCol = Spread.GetColumnIndex("OnMatch");
            ((PrmColumnComboBox)Spread.Columns[onMatchCol].CellType).EditorValueChanged += OnMatch_EditorValueChanged;
        }

        /// <summary>
        /// Looks up a find-control column by name, subscribes the handler to its FindTextControl's
        /// SelectionChanged, and returns the index for the column field.
        /// </summary>
        private int HookFindColumn(string columnName, EventHandler selectionChanged)
        {
            int colIndex = Spread.GetColumnIndex(columnName);
            ((FindTextControl)((PrmColumnFindControl)Spread.Columns[colIndex].CellType).FindControl).SelectionChanged += selectionChanged;
            return colIndex;
        }

        protected override void NewRowAdded(int rowIndex)
        {
            // New rows default On Match to 1, the same value RowChanged fills in when the cell is
            // empty.
            Spread.Cells[rowIndex, onMatchCol].Value = 1;
        }

        protected override bool OkToCloseDialog()
        {
            // Errors are collected per row index, so all problems appear in one message rather
            // than stopping at the first. The dialog closes only when no tagged row has any error.
            Dictionary<int, string> validationErrors = new Dictionary<int, string>();
            foreach (Row row in Spread.Rows.Cast<Row>().Where(r => Spread.Rows[r.Index].Tag != null))
            {
                StringBuilder errors = new StringBuilder();
                if (!HasCaseTypeBeenSelected(row.Index))
                {
                    errors.Append(GetErrorTextForCaseTypeRequiredError(row.Index));
                }

                if (!HasMessageTextBeenEntered(row.Index))
                {
                    errors.Append(GetErrorTextForMessageRequiredError(row.Index));
                }

                if (!HasProcedureCodeBeenSelected(row.Index))
                {
                    errors.Append(GetErrorTextForProcedureCodeRequiredError(row.Index));
                }

                // A visit number counts toward the one-of rule only when it parses as a valid
                // range. For example, an unparsable visit number with no account or note type adds
                // both the range error and the one-of error.
                bool validVisitNumber = false;
                if (HasVisitNumberBeenEntered(row.Index))
                {
                    string errorText;
                    if (!IsVisitNumberValid(row.Index, out errorText))
                    {
                        errors.Append(GetErrorTextForInvalidVisitNumberRange(row.Index, errorText));
                    }
                    else
                    {
                        validVisitNumber = true;
                    }
                }

                // For example, a row holding only the valid visit number 1-10 passes this check,
                // while a row with no account type, no clinical note type and no valid visit
                // number fails it.
                if (!HasAccountTypeBeenSelected(row.Index) && !HasClinicalNoteTypeBeenSelected(row.Index) && !validVisitNumber)
                {
                    errors.Append(GetErrorTextForOneOfRequiredError(row.Index));
                }

                if (!HasOnMatchBeenSelected(row.Index))
                {
                    errors.Append(GetErrorTextForOnMatchRequiredError(row.Index));
                }

                if (errors.Length != 0)
                {
                    validationErrors.Add(row.Index, errors.ToString());
                }
            }

            if (validationErrors.Count == 0)
            {
                return true;
            }

            ShowValidationErrors(validationErrors);
            return false;
        }

        protected override void RowChanged()
        {
            // Every edit event lands here for the active row and tags it, so validation and saving
            // include the row from then on.
            if (Spread.Rows[Spread.ActiveRowIndex].Tag == null)
            {
                MarkRowAsHavingData(Spread.ActiveRowIndex);
            }

            // Filling the default keeps HasOnMatchBeenSelected passing for rows whose On Match
            // cell was never set.
            if (Spread.Cells[Spread.ActiveRowIndex, onMatchCol].Value == null)
            {
                Spread.Cells[Spread.ActiveRowIndex, onMatchCol].Value = 1;
            }

            base.RowChanged();
        }

        private void MarkRowAsHavingData(int rowIndex)
        {
            Spread.Rows[rowIndex].Tag = true;
        }

        /// <summary>
        /// Each editor handler only forwards to RowChanged. Find columns fire on selection, text
        /// columns when editing stops, and On Match on every value change.
        /// </summary>
        private void CaseType_SelectionChanged(object sender, EventArgs e)
        {
            RowChanged();
        }

        private void AccountType_SelectionChanged(object sender, EventArgs e)
        {
            RowChanged();
        }

        private void ClinicalNoteType_SelectionChanged(object sender, EventArgs e)
        {
            RowChanged();
        }

        private void ProcedureCode_SelectionChanged(object sender, EventArgs e)
        {
            RowChanged();
        }

        private void MatchFailedMessage_EditingStopped(object sender, EventArgs e)
        {
            RowChanged();
        }

        private void VisitNumber_EditingStopped(object sender, EventArgs e)
        {
            RowChanged();
        }

        private void OnMatch_EditorValueChanged(object sender, EventArgs e)
        {
            RowChanged();
        }

        /// <summary>
        /// Maps a column index to its XML fragment. Unmapped columns return null, so
        /// SaveConfigurationDataAsXml skips them.
        /// </summary>
        private string GetColumnAsXml(int rowIndex, int colIndex)
        {
            if (colIndex == caseTypeCol)
            {
                return GetCaseTypeAsXml(rowIndex);
            }

            if (colIndex == accountTypeCol)
            {
                return GetAccountTypeAsXml(rowIndex);
            }

            if (colIndex == visitNumberCol)
            {
                return GetVisitNumberAsXml(rowIndex);
            }

            if (colIndex == clinicalNoteTypeCol)
            {
                return GetClinicalNoteTypeAsXml(rowIndex);
            }

            if (colIndex == procedureCodeCol)
            {
                return GetProcedureCodeAsXml(rowIndex);
            }

            if (colIndex == onMatchCol)
            {
                return GetOnMatchAsXml(rowIndex);
            }

            if (colIndex == matchFailedMessageCol)
            {
                return GetMatchFailedMessageAsXml(rowIndex);
            }

            return null;
        }

        private string GetFindControlColumnAsXml(int rowIndex, int colIndex, string elementName)
        {
            // The find table name comes from the column's editor control and the selection from
            // the cell value. A null cell value yields null.
            PrmColumnFindControl columnFindControl = (PrmColumnFindControl)Spread.Columns[colIndex].CellType;
            return new ConvertInputValueToXml().GetCellFindControlValueAsXml(
                (PrmCellFindControlValue)Spread.Cells[rowIndex, colIndex].Value,
                ((FindTextControl)columnFindControl.FindControl).FindTableName,
                elementName);
        }

        private string GetCaseTypeAsXml(int rowIndex)
        {
            return GetFindControlColumnAsXml(rowIndex, caseTypeCol, "CaseType");
        }

        private string GetAccountTypeAsXml(int rowIndex)
        {
            return GetFindControlColumnAsXml(rowIndex, accountTypeCol, "AccountType");
        }

        private string GetVisitNumberAsXml(int rowIndex)
        {
            return new ConvertInputValueToXml().GetStringValueAsXml(Spread.Cells[rowIndex, visitNumberCol].Value, "VisitNumber");
        }

        private string GetClinicalNoteTypeAsXml(int rowIndex)
        {
            return GetFindControlColumnAsXml(rowIndex, clinicalNoteTypeCol, "ClinicalNoteType");
        }

        private string GetProcedureCodeAsXml(int rowIndex)
        {
            return GetFindControlColumnAsXml(rowIndex, procedureCodeCol, "ProcedureCode");
        }

        private string GetOnMatchAsXml(int rowIndex)
        {
            return new ConvertInputValueToXml().GetStringValueAsXml(Spread.Cells[rowIndex, onMatchCol].Value, "OnMatch");
        }

        private string GetMatchFailedMessageAsXml(int rowIndex)
        {
            return new ConvertInputValueToXml().GetStringValueAsXml(Spread.Cells[rowIndex, matchFailedMessageCol].Value, "MatchFailedMessage");
        }

        private void AddRowToSpread(int rowIndex, CaseRequiredProcedureCodeAddInData addInDataRow)
        {
            // When RowCount starts at 1, each filled row adds one more, leaving a blank row below
            // the data: after two entries RowCount is 3 and row 2 is blank. Past the last row,
            // only the On Match default is set and a row is added, and the entry's values are not
            // written.
            if (rowIndex > Spread.RowCount - 1)
            {
                Spread.Cells[rowIndex, onMatchCol].Value = 1;
                Spread.RowCount++;
                return;
            }

            // Walks each column index between the two bounds and acts only where the index equals
            // one of the known columns.
            for (int colIndex = caseTypeCol; colIndex <= matchFailedMessageCol; colIndex++)
            {
                PrmCellFindControlValue cellValue = null;
                if (colIndex == caseTypeCol)
                {
                    // Case type holds a single entry, so it is wrapped in a one-item list to reuse
                    // CreateCellFindControl.
                    cellValue = CreateCellFindControl("CaseType", new List<CaseRequiredProcedureCodeAddInData.GuidData> { addInDataRow.CaseType });
                }

                if (colIndex == clinicalNoteTypeCol)
                {
                    cellValue = CreateCellFindControl("ClinicalNoteType", addInDataRow.ClinicalNoteTypeUids);
                }

                if (colIndex == accountTypeCol)
                {
                    cellValue = CreateCellFindControl("AccountType", addInDataRow.AccountTypeUids);
                }

                if (colIndex == procedureCodeCol)
                {
                    cellValue = CreateCellFindControl("ProcedureCode", addInDataRow.ProcedureCodeUids);
                }

                // An empty id list yields null, which leaves the cell untouched instead of writing
                // a blank selection.
                if (cellValue != null)
                {
                    Spread.Cells[rowIndex, colIndex].Value = cellValue;
                }

                if (colIndex == visitNumberCol)
                {
                    SetVisitNumberValue(rowIndex, addInDataRow.VisitNumbersAsString);
                }

                if (colIndex == matchFailedMessageCol)
                {
                    SetMatchFailedMessage(rowIndex, addInDataRow.MatchFailedMessage);
                }

                if (colIndex == onMatchCol)
                {
                    SetOnMatchOption(rowIndex, addInDataRow.OnMatchOption);
                }
            }

            // Tagging makes a loaded row count as having data, so it is saved and validated even
            // if never edited.
            MarkRowAsHavingData(rowIndex);
            Spread.RowCount++;
        }

        /// <summary>
        /// With one id, that item is both the selection and the whole collection. With several ids,
        /// each becomes an item and the first supplies the selected GUID. The display text is
        /// always the first entry's name, so ids A and B give display A.Name, selected A and a
        /// two-item collection. An empty list returns null.
        /// </summary>
        private PrmCellFindControlValue CreateCellFindControl(string name, List<CaseRequiredProcedureCodeAddInData.GuidData> uids)
        {
            if (uids.Count == 0)
            {
                return null;
            }

            SelectedItemsCollection selectedItems;
            SelectedItem selectedItem = new SelectedItem();
            if (uids.Count > 1)
            {
                selectedItems = new SelectedItemsCollection();
                foreach (CaseRequiredProcedureCodeAddInData.GuidData uid in uids)
                {
                    SelectedItem item = new SelectedItem { GuidKey = uid.Uid, Name = uid.Name };
                    selectedItems.Add(item);
                }

                if (selectedItems.Count > 0)
                {
                    selectedItem = selectedItems.Item(0);
                }
            }
            else
            {
                selectedItem.GuidKey = uids[0].Uid;
                selectedItem.Name = uids[0].Name;
                selectedItems = new SelectedItemsCollection { selectedItem };
            }

            return new PrmCellFindControlValue(uids[0].Name, selectedItem.GuidKey, selectedItems);
        }

        private void SetVisitNumberValue(int rowIndex, string visitNumbersAsString)
        {
            if (string.IsNullOrEmpty(visitNumbersAsString))
            {
                return;
            }

            Spread.Cells[rowIndex, visitNumberCol].Value = visitNumbersAsString;
        }

        private void SetMatchFailedMessage(int rowIndex, string matchFailedMessage)
        {
            if (string.IsNullOrEmpty(matchFailedMessage))
            {
                return;
            }

            Spread.Cells[rowIndex, matchFailedMessageCol].Value = matchFailedMessage;
        }

        /// <summary>
        /// Any nonzero stored option is normalized to 1, so 5 becomes 1 while 0 stays 0.
        /// </summary>
        private void SetOnMatchOption(int rowIndex, int onMatchOption)
        {
            Spread.Cells[rowIndex, onMatchCol].Value = onMatchOption == 0 ? 0 : 1;
        }

        /// <summary>
        /// A find cell counts as selected only when it has a value, a non-empty selected GUID and
        /// at least one selected item.
        /// </summary>
        private bool HasFindControlValueBeenSelected(int rowIndex, int colIndex)
        {
            PrmCellFindControlValue value = (PrmCellFindControlValue)Spread.Cells[rowIndex, colIndex].Value;
            return value != null && value.SelectedGuid != Guid.Empty && value.SelectedItems != null && value.SelectedItems.Count > 0;
        }

        private bool HasCaseTypeBeenSelected(int rowIndex)
        {
            return HasFindControlValueBeenSelected(rowIndex, caseTypeCol);
        }

        private bool HasMessageTextBeenEntered(int rowIndex)
        {
            string message = (string)Spread.Cells[rowIndex, matchFailedMessageCol].Value;
            return !string.IsNullOrEmpty(message);
        }

        private bool HasProcedureCodeBeenSelected(int rowIndex)
        {
            return HasFindControlValueBeenSelected(rowIndex, procedureCodeCol);
        }

        private bool HasAccountTypeBeenSelected(int rowIndex)
        {
            return HasFindControlValueBeenSelected(rowIndex, accountTypeCol);
        }

        private bool HasClinicalNoteTypeBeenSelected(int rowIndex)
        {
            return HasFindControlValueBeenSelected(rowIndex, clinicalNoteTypeCol);
        }

        private bool HasVisitNumberBeenEntered(int rowIndex)
        {
            // Only null counts as absent. The text itself is checked by IsVisitNumberValid.
            return Spread.Cells[rowIndex, visitNumberCol].Value != null;
        }

        private bool IsVisitNumberValid(int rowIndex, out string errorText)
        {
            errorText = "";
            if (!HasVisitNumberBeenEntered(rowIndex))
            {
                return false;
            }

            string visitNumbers = (string)Spread.Cells[rowIndex, visitNumberCol].Value;
            // NumericRangeUtil fills errorText with the reason when the text fails.
            // OkToCloseDialog passes that reason into GetErrorTextForInvalidVisitNumberRange.
            return new NumericRangeUtil().IsNumberRangeValid(visitNumbers, ref errorText);
        }

        private bool HasOnMatchBeenSelected(int rowIndex)
        {
            // Null means the option was never set. Any other value is cast to int, and only 0 or 1
            // is accepted.
            if (Spread.Cells[rowIndex, onMatchCol].Value == null)
            {
                return false;
            }

            int onMatch = (int)Spread.Cells[rowIndex, onMatchCol].Value;
            return onMatch == 0 || onMatch == 1;
        }

        private string GetErrorTextForCaseTypeRequiredError(int rowIndex)
        {
            // Row numbers in messages are 1-based, so grid row 0 is reported as Row 1.
            return string.Format("Row {0}: Case Type must be specified.", rowIndex + 1) + Environment.NewLine;
        }

        private string GetErrorTextForMessageRequiredError(int rowIndex)
        {
            return string.Format("Row {0}: Message text is required.", rowIndex + 1) + Environment.NewLine;
        }

        private string GetErrorTextForProcedureCodeRequiredError(int rowIndex)
        {
            return string.Format("Row {0}: At least one procedure code must be specified.", rowIndex + 1) + Environment.NewLine;
        }

        private string GetErrorTextForOneOfRequiredError(int rowIndex)
        {
            return string.Format("Row {0}: At least one of Case Account Type, Control Note Type or Visit Number must be specified.", rowIndex + 1) + Environment.NewLine;
        }

        private string GetErrorTextForOnMatchRequiredError(int rowIndex)
        {
            return string.Format("Row {0}: On Match - Continue or Stop must be specified.", rowIndex + 1) + Environment.NewLine;
        }

        private string GetErrorTextForInvalidVisitNumberRange(int rowIndex, string errorText)
        {
            return string.Format("Row {0}: Visit Number - {1} Enter number or number ranges as '1-10' separated by ';'", rowIndex + 1, errorText) + Environment.NewLine;
        }

        private void ShowValidationErrors(Dictionary<int, string> validationErrors)
        {
            // Each row's combined error text is appended after a newline below the heading line,
            // one block per row with errors.
            StringBuilder message = new StringBuilder();
            message.Append("One or more errors were detected during validation. \n");
            foreach (KeyValuePair<int, string> validationError in validationErrors)
            {
                message.Append("\n" + validationError.Value);
            }

            FlexibleMessageBox.Show(message.ToString(), "Case Required Procedure Codes - Validation Errors", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
    }
}
