using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.AddIns
{
    /// <summary>
    /// IDisposable to help handle temporarily sets and resetting the device status.  Sample usage:
    ///
    /// using(new DeviceStatus(txtStatus, "my status"))
    ///     DoSomething();
    /// </summary>
    internal class DeviceStatus : IDisposable
    {
        private readonly PrmTextBox _textStatus;
        private readonly string _oldStatus;

        public DeviceStatus(PrmTextBox textStatus, string status)
        {
            _textStatus = textStatus;
            _oldStatus = textStatus.Text;
            textStatus.Text = status;
        }

        public void Dispose()
        {
            _textStatus.Text = _oldStatus;
        }
    }
}
