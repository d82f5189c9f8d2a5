/*
 * Lets a user edit an add-in's configuration as one string by hosting this control, which holds a
 * "Test Environment" check box, in a modal edit form. Callers set ConfigurationData first so that
 * LoadData can fill the check box from it. After ShowDialog returns OK, they read
 * ConfigurationData back.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;


namespace cyviRix.Prm.AddIns.Configuration
{
	public partial class ControlBeaconPDSConfiguration : PrmDOUserControl, IAddInConfiguration
    {
		#region Protected Variables
		protected IWin32Window parent;
		protected string data;
		#endregion Protected Variables

		#region Private Variables
		private cyviRix.Prm.Client.UI.BaseControls.FormEdit oFormEdit;
		#endregion Private Variables

		#region Constructors
		public ControlBeaconPDSConfiguration()
			: base()
		{
			InitializeComponent();
		}
		#endregion Constructors

		#region Public Methods
		public override void LoadData()
		{
			try
			{
				// Spreads the stored string over the child controls, so ConfigurationData has to
				// be set before this runs.
				DOControlUtility.LoadDataString(this.Controls, data, true);
			}
			catch (Exception ex)
			{
				// A failure is shown to the user instead of thrown, and base.LoadData still runs
				// afterwards.
				ExceptionUI.DisplayException(ex);
			}

			base.LoadData();
		}

		#endregion Public Methods

		#region Public Properties
		public string ConfigurationData { get { return data; } set { data = value; } }
		#endregion Public Properties

		#region Private Methods
		public DialogResult ShowDialog(IWin32Window owner)
		{
			using (FormEdit form = new FormEdit("Beacon Configuration", Guid.Empty, this))
			{
				oFormEdit = form;
				form.ClosingBeforeSave += new CancelEventHandler(_formEdit_ClosingBeforeSave);
				// Only Cancel skips saving and leaves data unchanged; any other result is saved
				// and reported as OK.
				if (form.ShowDialog(owner) == DialogResult.Cancel) return DialogResult.Cancel;
				// Writes the child controls' current values back into data, which
				// ConfigurationData then returns.
				DOControlUtility.SaveDataString(this.Controls, ref data);
				return DialogResult.OK;
			}
		}

		private void _formEdit_ClosingBeforeSave(object sender, CancelEventArgs e)
		{
			if (oFormEdit.DialogResult == DialogResult.OK)
			{
			}
		}
		#endregion Private Methods

		#region IAddInConfiguration Members

		public void Init(ListAddIn addIn, IWin32Window parent)
		{
			this.parent = parent;
		}

		#endregion IAddInConfiguration Members
	}
}
