// Stand-in for the VintaSoft TWAIN .NET SDK (namespace Vintasoft.Twain), which no registry serves.
// The TWAIN data-source manager is present when TWAIN_PAGES is set: a list of image files, separated by
// the path separator (':' here, ';' on Windows), that every source delivers as its scanned pages, in order.
// TWAIN_SOURCES names the sources (separated by ';'); unset, there is one source named "File Scanner".
// TwainGlobalSettings.Register refuses every registration, as the SDK answers an invalid key.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Vintasoft.Twain.ImageEncoders;

namespace Vintasoft.Twain
{
    public class TwainLicenseException : Exception
    {
        public TwainLicenseException(string message) : base(message) { }
    }

    public class TwainGlobalSettings
    {
        public void Register(string user, string email, string registrationCode)
        {
            throw new TwainLicenseException(string.Format("The registration of '{0}' ({1}) is not valid.", user, email));
        }
    }

    public enum AcquireModalState
    {
        ImageAcquired,
        ImageAcquiringFailed,
        ScanFinished
    }

    public class DeviceManager : IDisposable
    {
        const string PagesVariable = "TWAIN_PAGES";
        const string SourcesVariable = "TWAIN_SOURCES";

        DeviceCollection devices;

        public bool IsTwain2Compatible { get; set; }

        public bool IsTwainAvailable
        {
            get { return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable(PagesVariable)); }
        }

        public DeviceCollection Devices
        {
            get
            {
                if (devices == null) throw new InvalidOperationException("Device manager is not open.");
                return devices;
            }
        }

        public void Open()
        {
            if (!IsTwainAvailable) throw new InvalidOperationException("TWAIN device manager is not found.");
            string[] pages = Environment.GetEnvironmentVariable(PagesVariable).Split(new[] { Path.PathSeparator }, StringSplitOptions.RemoveEmptyEntries);
            string sources = Environment.GetEnvironmentVariable(SourcesVariable) ?? "File Scanner";
            devices = new DeviceCollection();
            foreach (string name in sources.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                devices.Add(new Device(name.Trim(), pages));
        }

        public void Close()
        {
            devices = null;
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class DeviceCollection : IEnumerable<Device>
    {
        readonly List<Device> list = new List<Device>();

        internal void Add(Device device) { list.Add(device); }

        public int Count { get { return list.Count; } }

        public IEnumerator<Device> GetEnumerator() { return list.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }

    public class DeviceInfo
    {
        internal DeviceInfo(string productName) { ProductName = productName; }

        public string ProductName { get; private set; }
    }

    public class Device : IDisposable
    {
        readonly string[] pages;
        int next;

        internal Device(string productName, string[] pages)
        {
            Info = new DeviceInfo(productName);
            this.pages = pages;
        }

        public DeviceInfo Info { get; private set; }
        public bool ShowUI { get; set; }
        public bool ShowIndicators { get; set; }
        public bool DisableAfterAcquire { get; set; }
        public bool CloseAfterModalAcquire { get; set; }
        public AcquiredImage AcquiredImage { get; private set; }
        public string ErrorString { get; private set; }

        // Each call delivers the next page; after the last page the scan is finished and the source starts over.
        public AcquireModalState AcquireModal()
        {
            if (next >= pages.Length)
            {
                Close();
                return AcquireModalState.ScanFinished;
            }
            string file = pages[next++];
            try
            {
                using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(file)))
                using (Image image = Image.FromStream(ms))
                    AcquiredImage = new AcquiredImage(new Bitmap(image));
                ErrorString = null;
                return AcquireModalState.ImageAcquired;
            }
            catch (Exception e)
            {
                AcquiredImage = null;
                ErrorString = string.Format("Page {0} ({1}): {2}", next, file, e.Message);
                return AcquireModalState.ImageAcquiringFailed;
            }
        }

        public void Close()
        {
            next = 0;
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class AcquiredImage : IDisposable
    {
        Bitmap bitmap;

        internal AcquiredImage(Bitmap bitmap) { this.bitmap = bitmap; }

        public MemoryStream GetAsStream(TwainImageEncoderSettings encoderSettings)
        {
            MemoryStream ms = new MemoryStream();
            encoderSettings.Save(bitmap, ms);
            ms.Position = 0;
            return ms;
        }

        public void SaveToStream(Stream stream, TwainImageEncoderSettings encoderSettings)
        {
            encoderSettings.Save(bitmap, stream);
        }

        public void Dispose()
        {
            if (bitmap != null) bitmap.Dispose();
            bitmap = null;
        }
    }
}
