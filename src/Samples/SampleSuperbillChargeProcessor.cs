/*
 * Sample superbill charge processor that rewrites procedure lines of the assigned Superbill. A
 * 99214 line triggers an extra 99204 line when none is present, and a 99215 line is switched to
 * 99205. ProcessCharges reports whether it changed anything. The Superbill property must be set
 * first, because the method reads it directly.
 */
using System;
using System.Windows.Forms;
using cyviRix.Framework.Reporting;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using Neo.Core;

namespace cyviRix.Prm.AddIns.Samples
{
    public class SampleSuperbillChargeProcessor : IAddInSuperbillChargeProcessor
    {
        protected Superbill superbill;

        public Superbill Superbill
        {
            get { return superbill; }
            set { superbill = value; }
        }

        public bool ProcessCharges(bool supressMessages = false, WorkflowLog workflowLog = null)
        {
            
            var chargesApplied = false;
            for (var i = 0; i < superbill.SuperbillProcedureSuperbill.Count; i++)
            {
                var superbillProcedure = (SuperbillProcedure)superbill.SuperbillProcedureSuperbill[i];
                // Lines with no procedure chosen are skipped before Procedure.Code is read.
                if (superbillProcedure.ProcedureUid == Guid.Empty)
                    continue;
                
                if (superbillProcedure.Procedure.Code == "99214")
                {
                    // A null result means no 99204 line is on the superbill yet, so only then is a
                    // new line created.
                    if (superbill.SuperbillProcedureSuperbill.FindFirst("Procedure.Code={0}", "99204") == null)
                    {
                        var newSuperbillProcedure = superbill.Context.CreateObject<SuperbillProcedure>();
                        newSuperbillProcedure.SuperbillUid = superbill.SuperbillUid;
                        newSuperbillProcedure.Procedure = new ListProcedureFactory(superbill.Context).FindFirst("Code={0}", "99204");
                        newSuperbillProcedure.ProcedureServiceDateStart = superbillProcedure.ProcedureServiceDateStart;
                        newSuperbillProcedure.ProcedureServiceDateEnd = superbillProcedure.ProcedureServiceDateEnd;
                        // Equals the number of existing lines; for example, three lines give
                        // DisplayOrder 3, which places the new line after them.
                        newSuperbillProcedure.DisplayOrder = superbill.SuperbillProcedureSuperbill.Count;
                        newSuperbillProcedure.Units = 1;
                        chargesApplied = true;
                    }
                }

                if (superbillProcedure.Procedure.Code == "99215")
                {
                    // Changes the procedure on the existing line in place instead of adding a
                    // line, so its dates and units stay as they were.
                    superbillProcedure.Procedure = new ListProcedureFactory(superbill.Context).FindFirst("Code={0}", "99205");
                    chargesApplied = true;
                }
               
            }

            return chargesApplied;

        }

        /// <summary>
        /// Nothing is kept from the add-in or the parent window.
        /// </summary>
        public void Init(ListAddIn addIn, IWin32Window parent)
        {
        }

        public void Dispose()
        {
        }
    }
}
