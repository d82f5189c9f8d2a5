/*
 * Lists the TWAIN scanners installed on the machine in a find control so one can be picked.
 * TwainFindDBAccess opens the TWAIN device manager on every search and fills
 * EntityObjectResultList with ItemStructure values whose product names start with the typed text.
 * A chosen entry is handed to a SelectedItem with its list index as the Tag. ControlFindTwain
 * shows those structs in a single-sheet spread by routing each cell value through GetProperty.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Find;
using Neo.Core;
using Neo.Core.Qualifiers;
using Vintasoft.Twain;

namespace cyviRix.Prm.AddIns
{
    #region - ControlFindTwain Class -
    public class ControlFindTwain : cyviRix.Prm.Client.UI.PrmGeneralControls.Find.ControlFindGeneric
    {
        public ControlFindTwain(FindDBAccess findDBAccess)
            : base(findDBAccess)
        {
        }

        public override void Init(PrmSpreadSingleSheetData spread)
        {
            base.Init(spread);
            // From here on the spread asks GetProperty for every cell value instead of reading an
            // entity object, which is what lets plain ItemStructure values be displayed.
            spread.GetDataObjectValueMethod = new PrmSpreadSingleSheetData.GetDataObjectValueDelegate(this.GetProperty);
        }

        /// <summary>
        /// The cast throws for anything but an ItemStructure. Handled is set to true for every
        /// column, so unknown columns show null. Uid is matched case-sensitively and yields the
        /// empty GUID text, while Name is matched ignoring case.
        /// </summary>
        public object GetProperty(object o, string name, string datatype, ref bool handled)
        {
            TwainFindDBAccess.ItemStructure itemstructure = (TwainFindDBAccess.ItemStructure)o;
            handled = true;

            if (name == "Uid")
            {
                return Guid.Empty.ToString();
            }
            else if (string.Compare(name, "Name", true) == 0)
            {
                return itemstructure.Name;
            }

            return null;
        }

        public override bool SetSelectedItem(SelectedItem item, Guid guid, Cells cells, int row)
        {
            base.SetSelectedItem(item, guid, cells, row);
            // Row is stored as text, so row 3 gives a Tag of "3".
            item.Tag = row.ToString();
            return true;
        }

        public override Type SpreadType
        {
            get
            {
                return typeof(PrmSpreadSingleSheetDataTemplate<cyviRix.Prm.AddIns.TwainFindDBAccess.ItemStructure>);
            }
        }
    }
    #endregion

    #region - TwainFindDBAccess Class -
    public class TwainFindDBAccess : FindDBAccess
    {
        internal struct ItemStructure
        {
            public string Name;
            public int Index;
        }

        public TwainFindDBAccess(ObjectContext objectContext, SelectedItemsCollection selectedItemsCollection, string findTableName, ReadXmlFindAttributes xmlFindAttributes)
            : base(objectContext, selectedItemsCollection, findTableName, xmlFindAttributes)
        {
        }

        /// <summary>
        /// Keeps devices whose product name starts with name, ignoring case; a null or empty name
        /// keeps every device. A case-sensitive full match discards what was collected and ends the
        /// scan with that device alone. For example, with devices "Scanner" then "Scan", name
        /// "Scan" leaves only "Scan", while "sca" keeps both.
        /// </summary>
        protected void Search(string name)
        {
            int nameLength = 0;
            EntityObjectResultList.Clear();

            if (!cyviRix.Prm.Client.UtilityLibrary.Uty.IsStringEmpty(name))
                nameLength = name.Length;

            Vintasoft.Twain.DeviceManager deviceManager = new Vintasoft.Twain.DeviceManager();
            try
            {
                deviceManager.Open();
                int index = 0;
                
                foreach (Device device in deviceManager.Devices)
                {
                    string productName = device.Info.ProductName;
                    // The length test guards Substring, which would throw for a product name
                    // shorter than the typed text.
                    if (string.IsNullOrEmpty(name) || productName.Length >= nameLength && string.Compare(name, productName.Substring(0, nameLength), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        if (!string.IsNullOrEmpty(name) && name == productName) // perfect match - do not return any other results
                        {
                            EntityObjectResultList.Clear();

                            ItemStructure itemStructure = new ItemStructure();
                            itemStructure.Name = productName;
                            itemStructure.Index = index;
                            EntityObjectResultList.Add(itemStructure);
                            return;
                        }
                        else
                        {
                            ItemStructure itemStructure = new ItemStructure();
                            itemStructure.Name = productName;
                            // Index counts the devices added so far, not every device enumerated.
                            itemStructure.Index = index++;
                            EntityObjectResultList.Add(itemStructure);
                        }
                    }
                }
            }
            finally
            {
                // Also runs on the early return after a full match, so the manager is closed and
                // disposed either way.
                deviceManager.Close();
                deviceManager.Dispose();
            }
        }

        protected override void Find(Guid guid)
        {
            throw new MissingMethodException("Finding a Twain source by GUID is not supported", (Exception)null);
        }

        protected override void Find(string externalId, string name, Guid guid, string tag)
        {
            Search(name);
        }

        public override void Find(DynamicQualifier qualifier, object[] udfParameters, bool ignoreAddIn)
        {
            // Only the parameter named "name" is read, with its % wildcards stripped, so "Sca%"
            // searches for the prefix "Sca". Without such a parameter, name stays null and every
            // device is listed.
            ArrayList parameterNames = ConvertQualifierToArray(qualifier.QualifierFormat);
            string name = null;

            for (int i = 0; i < parameterNames.Count; i++)
            {
                if ((string)parameterNames[i] == "name") name = ((string)((object[])qualifier.Parameters)[i]).Replace("%", "");
            }

            Search(name);
        }

        public override void SetSelectedItem(SelectedItem item, object o)
        {
            ItemStructure itemStructure = (ItemStructure)o;

            item.GuidKey = Guid.Empty;
            item.Name = itemStructure.Name;
            item.ExternalId = null;
            item.Tag = itemStructure.Index.ToString();
        }

        public override void Prepopulate()
        {
            // A null name means no filter, so the list opens with every installed device.
            this.Find((string)null, (string)null, Guid.Empty, (string)null);
        }
    }
    #endregion
}
