/*
 * Declares the contract a dockable text-recognition data control exposes to its host, including
 * its caption, structured data and image-only mode.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace cyviRix.Prm.AddIns
{
    public interface IOCRDataControl
    {
        DockStyle Dock { get; set; }
        Control Control { get; }
        void SetCurrentControlText(Client.UI.BaseControls.PrmTextBox textBox, string text);
        Dictionary<string, object> StructuredData { get; set; }
        bool ImageOnly { get; set; }
        string Caption { get; }
    }
}
