/*
 * Keeps the database's scanner list in step with the TWAIN sources installed on this computer, and
 * limits find queries to this computer's scanners. The constructor that takes FindDBAccess runs
 * the sync once. A static flag guards it and is shared by every instance, so later instances skip
 * the sync until RefrshScannerList clears the flag. The sync reads source names through the SLibEx
 * SDK object, deletes stale ListScanner rows, creates missing ones and saves everything in one
 * object context.
 */
using Framework.ExceptionBoundary;
using cyviRix.Framework.UII;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Find;
using cyviRix.Prm.Client.UtilityLibrary;
using Microsoft.Win32;
using Neo.Core;
using Neo.Core.DynamicObject;
using Neo.Core.Qualifiers;
using Neo.Core.Types;
using Neo.Framework;
using NetScanWex;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Management;
using System.Windows.Forms;

namespace cyviRix.Prm.AddIns
{
    public partial class ControlFindScanner : ControlFindGeneric
    {
		#region Declaration Section
		/// <summary>
		/// Static, so once any instance has synced, later instances in the process skip the sync; a
		/// sync that throws leaves it false.
		/// </summary>
		private static Boolean initialized = false;
		public ControlFindScanner()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Find Constructor for the base generic control.
        /// </summary>
        /// <param name="findDBAccess">List of options to control how to find data.</param>
        public ControlFindScanner(FindDBAccess findDBAccess)
            : base(findDBAccess)
        {
            InitializeComponent();
            // Any exception from the SDK or the save escapes this constructor, so creating the
            // control fails when the SDK object cannot be created.
            InitializeScannerList();
        }
        #endregion

        #region Foundation Section

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Either returns a new SDK object or throws an error that wraps the original message with
        /// a note that the SDK is missing or misconfigured.
        /// </summary>
        private SLibExClass GetSLibEx()
        {
            try
            {
                // Create an SLibEx object. 
                return new SLibExClass();
            }
            catch (System.Exception e)
            {
                // Handle the exception here
                throw new System.Exception(Environment.NewLine + "ERROR: CSSN SDK is not installed or not configured properly" + Environment.NewLine + Environment.NewLine + e.Message);
            }
        }

		/// <summary>
		/// Get list of Installed Scanner from SLibEx components
		/// </summary>
		public Boolean RefrshScannerList()
		{
			initialized = false;
			return InitializeScannerList();
		}


        /// <summary>
        /// Get list of Installed Scanner from SLibEx components
        /// </summary>
        private Boolean InitializeScannerList()
        {
            Boolean rtn = true;

            if (!initialized)
            {
                String scannerName = "";
                List<String> installedScanners = new List<String>();

                // Create an SLibEx object. 
                SLibExClass objNetScan = GetSLibEx();
                rtn = (objNetScan != null);


                if (objNetScan != null)
                {
                    // Sources are read as an enumeration that ends at the return code -205. If the
                    // first call already returns -205, only its name (if any) is kept. Otherwise
                    // the loop keeps each distinct non-empty name and stops at the call that
                    // returns -205, whose name is not added.
                    int iResult = objNetScan.GetFirstTwainSource(out scannerName);
                    if (iResult == -205)
                    {
                        if (!String.IsNullOrEmpty(scannerName))
                            installedScanners.Add(scannerName);
                    }
                    else
                    {
                        while (iResult != -205)
                        {
                            if (!String.IsNullOrEmpty(scannerName) && !installedScanners.Contains(scannerName))
                                installedScanners.Add(scannerName);

                            iResult = objNetScan.GetNextTwainSource(out scannerName);
                        }
                    }

                    using (ObjectContext objContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                    {
                        ListScannerFactory scannerFactory = new ListScannerFactory(objContext);

                        IEnumerable<ListScanner> scanners = (IEnumerable<ListScanner>)scannerFactory.FindAllObjects();

                        // Rows with no machine name are deleted, as are rows for this computer
                        // whose name is no longer an installed source; rows for other machines are
                        // left alone.
                        foreach (ListScanner scanner in scanners)
                            if (String.IsNullOrEmpty(scanner.MachineName) || (!installedScanners.Contains(scanner.Name) && scanner.MachineName.Equals(Environment.MachineName)))
                                ((GeneralObject)scanner).Delete();

						foreach (String installedName in installedScanners)
						{
							// A row is created only when none exists for this name and machine, so
							// repeated syncs add no duplicates.
							ListScanner sc = scannerFactory.FindFirst("Name={0} and MachineName={1}", installedName, Environment.MachineName);
							if (sc == null)
							{
								sc = scannerFactory.CreateObject();
								sc.Name = installedName;
								sc.MachineName = Environment.MachineName;
							}
						}

                        // Deletes and inserts are committed together; the flag is set only after
                        // the save, so a failed save lets a later constructor retry.
                        objContext.SaveChanges();
						initialized = true;
						rtn = true;
                    }
                }
            }
            return rtn;
        }

        #endregion

        #region Appended Query if any

        protected override void AppendFindQualifier(DynamicQualifier qualifier, ArrayList udfParameters)
        {
            base.AppendFindQualifier(qualifier, udfParameters);
        }

        /// <summary>
        /// Appended logic to Backend objects
        /// </summary>
        public static void AppendFindQualifierContext(bool fromControlFindBase, ControlContext controlContext, DynamicQualifier qualifier, ArrayList udfParameters)
        {
            // This static entry ignores its other arguments and keeps only rows whose MachineName
            // equals this computer's name, the same rows the sync maintains.
            qualifier.AppendCondition("MachineName", Environment.MachineName);
        }

        #endregion
    }
}
