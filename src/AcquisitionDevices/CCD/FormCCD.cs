/*
 * Handles the continuity-of-care dialog. OK and Cancel only close it, and each button's
 * DialogResult sets the result. The purpose label and box follow the generate option.
 */
using System;
using System.Windows.Forms;

namespace cyviRix.Prm.AddIns.AcquisitionDevices.CCD
{
    public partial class FormCCD : cyviRix.Prm.Client.UI.BaseControls.PrmDOForm
    {
        public FormCCD()
        {
            InitializeComponent();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void radioGenerate_CheckedChanged(object sender, EventArgs e)
        {
            // Choosing the other option unchecks generate, which disables the purpose fields.
            lblPurpose.Enabled = radioGenerate.Checked;
            txtPurpose.Enabled = radioGenerate.Checked;
        }

        private void radioConsume_CheckedChanged(object sender, EventArgs e)
        {
        }
    }
}
