/*
 * Abstract base for add-in settings editors that show their rows in a single-sheet spread. A
 * subclass supplies the column definition, fills the rows and writes them back as XML. LoadData
 * assigns Spread, InitSpread sets up one row and a delete-button last column, LoadSpread fills the
 * rows, and Modified is then cleared. The sheet keeps an empty trailing row: AddNewRow appends one
 * when the active row is the last, and the move buttons never swap it. ShowDialog calls
 * SaveConfigurationDataAsXml only when the dialog is not cancelled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;

namespace cyviRix.Prm.AddIns.Configuration
{
    public abstract class ControlAddInSpreadWithRowReorderBase : PrmDOUserControl, IAddInConfiguration
    {
        private IContainer components;
        private PrmPanel prmPanel1;
        private PrmButton buttonDown;
        private PrmButton buttonUp;
        private PrmPanel prmPanelSpread;
        private PrmSpreadSingleSheet prmSpreadSingleSheet1;

        private enum MoveDirection
        {
            Up = 1,
            Down
        }   
     
        protected ControlAddInSpreadWithRowReorderBase()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        #region abstract
        protected abstract void LoadSpread();
        protected abstract void SaveConfigurationDataAsXml();
        protected abstract string SpreadColumnDefinitionName { get; }
        /// <summary>
        /// Called with the index of the row just appended, so the subclass can set up that row's
        /// cells.
        /// </summary>
        protected abstract void NewRowAdded(int rowIndex);
        #endregion

        /// <summary>
        /// Null until LoadData assigns it, so every member that uses Spread needs LoadData to have
        /// run first.
        /// </summary>
        protected PrmSpreadSingleSheet Spread { get; private set; }
        protected string DialogTitle { get; set; }
        protected IWin32Window ParentWindow { get; set; }

        public string ConfigurationData {get;set;}

        public DialogResult ShowDialog(IWin32Window owner)
        {
            using (FormEdit dlg = new FormEdit(DialogTitle, Guid.Empty, this))
            {
                if (dlg.ShowDialog(owner) == DialogResult.Cancel)
                {
                    return DialogResult.Cancel;
                }
                SaveConfigurationDataAsXml();
                return DialogResult.OK;
            }
        }

        public void Init(ListAddIn addIn, IWin32Window parentWin)
        {
            ParentWindow = parentWin;
        }

        public override void LoadData()
        {
            base.LoadData();

            // Must be set before InitSpread and LoadSpread, because both work through Spread.
            Spread = prmSpreadSingleSheet1;

            InitSpread();

            LoadSpread();

            // Cleared last, so setting up and filling the rows does not leave the control marked
            // as changed.
            Modified = false;
        }

        public override bool SaveData(bool bBypassRequiredCheck)
        {   
            // When OkToCloseDialog returns false, the base save is skipped and false is returned.
            return OkToCloseDialog()
                    && base.SaveData(bBypassRequiredCheck);
        }

        protected virtual void AddNewRow()
        {
            // if modified row is not the last row, we don't want
            // to add another row
            // Note: last row should be an EMPTY row
            if (Spread.ActiveRowIndex != Spread.RowCount - 1)
            {
                return;
            }
            // otherwise, add a row
            Spread.RowCount++;
            // For example, with RowCount 3 and active row 2, RowCount becomes 4 and NewRowAdded
            // receives 3.
            NewRowAdded(Spread.RowCount - 1);
        }

        protected virtual void InitSpread()
        {
            Spread.ColumnDefinitionName = SpreadColumnDefinitionName;

            Spread.Columns[Spread.Columns.Count - 1].Locked = true;

            Spread.EditModePermanent = true;

            Spread.AutoScroll = true;

            // Leaves one row, the empty trailing row, before LoadSpread adds data.
            Spread.RowCount = 1;
            
            // last column will be our delete button
            ButtonCellType oButton = new ButtonCellType();
            oButton.Text = "X";
            
            // Clicks in this column are handled by prmSpreadSingleSheet1_CellClick as row deletes.
            Spread.Columns[Spread.ColumnCount - 1].CellType = oButton;
            Spread.Columns[Spread.ColumnCount - 1].Locked = true;

            Spread.CellClick += new CellClickEventHandler(prmSpreadSingleSheet1_CellClick);
        }

        protected virtual bool OkToCloseDialog()
        {
            return true;
        }

        protected virtual void RowChanged()
        {
            // Marks the edit, and when the edited row is the trailing one, appends a new empty row
            // after it.
            Modified = true;
            AddNewRow();
        }

        private void prmSpreadSingleSheet1_CellClick(object sender, CellClickEventArgs e)
        {
            // Ok for a user to click the null row in last column, because it will not
            // be saved
            if (e.Column == Spread.Columns.Count - 1 && Spread.RowCount > 1)
            {
                // Deletion needs at least two rows, so with RowCount 1 the click is ignored and
                // the sheet always keeps a row.
                Spread.Rows[e.Row].Remove();
                Modified = true;
            } 
        }

        private void buttonUp_Click(object sender, EventArgs e)
        {
            MoveRow(Spread.ActiveRowIndex, MoveDirection.Up);
        }

        private void buttonDown_Click(object sender, EventArgs e)
        {
            MoveRow(Spread.ActiveRowIndex, MoveDirection.Down);
        }

        private void MoveRow(int rowToMove, MoveDirection dir)
        {
            switch (dir)
            {
                case MoveDirection.Up:
                    {
                        // Row 0 has nothing above it, so it stays where it is, and the empty
                        // trailing row stays at the bottom.
                        if (rowToMove > 0 && rowToMove < Spread.Spread.ActiveSheet.RowCount - 1)
                        {
                            MoveRowUp(rowToMove);
                        }
                        break;
                    }
                case MoveDirection.Down:
                    {
                        // RowCount minus 2 keeps the empty trailing row at the bottom. With
                        // RowCount 4, rows 0 and 1 can move down, but row 2, the last data row,
                        // cannot swap with row 3.
                        if (rowToMove < Spread.Spread.ActiveSheet.RowCount - 2)
                        {
                            MoveRowDown(rowToMove);
                        }
                        break;
                    }
            }
        }

        private void MoveRowUp(int rowToMove)
        {
            int oldActiveColumnIndex = Spread.ActiveColumnIndex;

            // just some arbitrary column that we can place the cursor on
            // for the move up
            Spread.ActiveColumnIndex = Spread.ColumnCount - 1;

            // Moves the row above into rowToMove's place, so the two rows swap and the chosen row
            // ends one higher.
            Spread.Sheet.MoveRow(rowToMove - 1, rowToMove, true);

            Spread.ActiveRowIndex = rowToMove - 1;

            // Returns the user to the column they were in before the move.
            Spread.ActiveColumnIndex = oldActiveColumnIndex;

            OnModifiedChanged(EventArgs.Empty);
        }

        private void MoveRowDown(int rowToMove)
        {
            int oldActiveColumnIndex = Spread.ActiveColumnIndex;

            // just some arbitrary column that we can place the cursor on
            // for the move down
            Spread.ActiveColumnIndex = Spread.ColumnCount - 1;

            // Moves rowToMove below its neighbour, so the chosen row ends one lower and the
            // selection follows it.
            Spread.Sheet.MoveRow(rowToMove, rowToMove + 1, true);

            Spread.ActiveRowIndex = rowToMove + 1;

            Spread.ActiveColumnIndex = oldActiveColumnIndex;

            OnModifiedChanged(EventArgs.Empty);
        }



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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlAddInSpreadWithRowReorderBase));
            this.prmPanel1 = new PrmPanel(components);
            this.buttonDown = new PrmButton(components);
            this.buttonUp = new PrmButton(components);
            this.prmPanelSpread = new PrmPanel(components);
            this.prmSpreadSingleSheet1 = new PrmSpreadSingleSheet();
            this.prmPanel1.SuspendLayout();
            this.prmPanelSpread.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.prmSpreadSingleSheet1)).BeginInit();
            this.SuspendLayout();
            // 
            // prmPanel1
            // 
            this.prmPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.prmPanel1.Controls.Add(this.buttonDown);
            this.prmPanel1.Controls.Add(this.buttonUp);
            this.prmPanel1.Controls.Add(this.prmPanelSpread);
            this.prmPanel1.Location = new System.Drawing.Point(7, 6);
            this.prmPanel1.Name = "prmPanel1";
            this.prmPanel1.Size = new System.Drawing.Size(778, 330);
            this.prmPanel1.TabIndex = 23;
            // 
            // buttonDown
            // 
            this.buttonDown.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonDown.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.buttonDown.Image = ((System.Drawing.Image)(resources.GetObject("buttonDown.Image")));
            this.buttonDown.Location = new System.Drawing.Point(708, 146);
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.Size = new System.Drawing.Size(24, 24);
            this.buttonDown.TabIndex = 20;
            this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
            // 
            // buttonUp
            // 
            this.buttonUp.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonUp.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.buttonUp.Image = ((System.Drawing.Image)(resources.GetObject("buttonUp.Image")));
            this.buttonUp.Location = new System.Drawing.Point(708, 110);
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Size = new System.Drawing.Size(24, 24);
            this.buttonUp.TabIndex = 19;
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // 
            // prmPanelSpread
            // 
            this.prmPanelSpread.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.prmPanelSpread.Controls.Add(this.prmSpreadSingleSheet1);
            this.prmPanelSpread.Location = new System.Drawing.Point(2, 3);
            this.prmPanelSpread.Name = "prmPanelSpread";
            this.prmPanelSpread.Size = new System.Drawing.Size(686, 324);
            this.prmPanelSpread.TabIndex = 11;
            // 
            // prmSpreadSingleSheet1
            // 
            this.prmSpreadSingleSheet1.AutoScroll = true;
            this.prmSpreadSingleSheet1.ColumnDefinitionName = null;
            this.prmSpreadSingleSheet1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.prmSpreadSingleSheet1.EditModePermanent = false;
            this.prmSpreadSingleSheet1.EnableDeleteItem = true;
            this.prmSpreadSingleSheet1.Location = new System.Drawing.Point(0, 0);
            this.prmSpreadSingleSheet1.Name = "prmSpreadSingleSheet1";
            this.prmSpreadSingleSheet1.RowCount = 1;
            this.prmSpreadSingleSheet1.Size = new System.Drawing.Size(686, 324);
            this.prmSpreadSingleSheet1.TabIndex = 1;
            this.prmSpreadSingleSheet1.TextTipPolicy = FarPoint.Win.Spread.TextTipPolicy.Floating;
            // 
            // ControlAddInSpreadWithRowReorderBase
            // 
            this.Controls.Add(this.prmPanel1);
            this.IsFormResizable = true;
            this.Name = "ControlAddInSpreadWithRowReorderBase";
            this.Size = new System.Drawing.Size(790, 380);
            this.prmPanel1.ResumeLayout(false);
            this.prmPanelSpread.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.prmSpreadSingleSheet1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
