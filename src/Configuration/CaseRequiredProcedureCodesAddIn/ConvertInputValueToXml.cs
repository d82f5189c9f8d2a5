#region

using System.Security;
using System.Text;

using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.BaseControls.Spread;

#endregion

namespace cyviRix.Prm.AddIns.Configuration.CaseRequiredProcedureCodesAddIn
{
    /// <summary>
    /// Helper class created to serialize user input into xml
    /// </summary>
    public class ConvertInputValueToXml
    {
        /// <summary>
        /// Produces XML out of a single spread's cell, which is spread tag extension control FindTextControl.
        /// For unconfigured FTC, no attributes are generated. Example below when FTC is configured.
        /// <CaseType FindTableName="cyviRix.CaseType" SelectedItem="1" />
        /// </summary>
        /// <param name="fcv"></param>
        /// <param name="findTableName">Name of the table the FindText control is supposed to access</param>
        /// <param name="elementName">Name of the Xml attribute to be generated</param>
        /// <returns></returns>
        public string GetCellFindControlValueAsXml(PrmCellFindControlValue fcv, string findTableName, string elementName)
        {
            StringBuilder xml = new StringBuilder();
            if (fcv == null)
            {
                return null;
            }
            
            FindTextControl ftc = new FindTextControl { FindTableName = findTableName};
            
            if (fcv.SelectedGuid != System.Guid.Empty && fcv.SelectedItems != null
                && fcv.SelectedItems.Count > 0)
            {
                ftc.SetSelectedItemsCollection(fcv.SelectedItems);
            }

            xml.Append("<" + elementName + " ");
            string xmlCell;
            ftc.SaveDataString(true, out xmlCell);
            xml.Append(xmlCell);
            xml.Append(" />");
            return xml.ToString();
        }

        /// <summary>
        /// Produces XML out of any object that has a ToString method.
        /// The ToString method result is embedded in the attribute valued with the element name delineating the type of thing that was outputted.
        /// For a string with the value "myString", the output would look like this: <"ElementName" Value="myString" />
        /// </summary>
        /// <param name="value">The object whose ToString is to be produced as a part and xml</param>
        /// <param name="elementName">The name of the attribute, that would describe the contents of this part of xml</param>
        /// <returns></returns>
        public string GetStringValueAsXml(object value, string elementName)
        {
            if (value == null)
            {
                return null;
            }

            StringBuilder xml = new StringBuilder();
            xml.Append("<" + elementName + " ");
            xml.Append("Value=\"" + (value != null ? SecurityElement.Escape(value.ToString()) : null) + "\"");
            xml.Append(" />");
            return xml.ToString();
        }
    }
}
