// Stand-in for the Canfield Mirror imaging program's COM SDK classes (CANFIELDSDKLib:
// CanfieldSDKApp, CanfieldSDK, CanfieldSDKDatabase, CanfieldSDKPatientList, CanfieldSDKPatient).
// The imaging program is not rebuilt: this plain in-memory stand-in keeps one database of
// patients for the process. No application key is registered with it, so Initialize refuses
// every key (the project's placeholder AppKey included) the way the SDK answers an invalid key:
// with a COMException. Failures are COMExceptions, as from the COM server. With the environment
// variable CANFIELD_READONLY set the database is read-only and creating a patient is refused.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace CANFIELDSDKLib
{
    internal static class MirrorProgram
    {
        internal const string DatabaseName = "MirrorData";
        internal static readonly List<CanfieldSDKPatient> Patients = new List<CanfieldSDKPatient>();
        internal static bool Running;
        internal static int NextId = 1000;

        internal static CanfieldSDKPatient Find(string id)
        {
            return Patients.Find(p => p.ID == id);
        }

        internal static COMException Error(string message, uint hresult)
        {
            return new COMException(message, unchecked((int)hresult));
        }
    }

    /// <summary>The application object of the installed program.</summary>
    public class CanfieldSDKApp
    {
        public int AppID { get; set; }

        public void Initialize(object varAppKey, object varAppName, object varAppVendor, object varAppVersion)
        {
            string key = varAppKey as string;
            if (string.IsNullOrEmpty(key))
            {
                throw MirrorProgram.Error("An application license key is required.", 0x80070057);
            }
            // No key is registered with this stand-in: every key is refused.
            throw MirrorProgram.Error(string.Format("The application license key is not valid for '{0}' by '{1}'.", varAppName, varAppVendor), 0x80070005);
        }

        public bool IsOpen()
        {
            return MirrorProgram.Running;
        }

        public void Open()
        {
            MirrorProgram.Running = true;
        }

        public object GetDatabase(object varNameOrIndex)
        {
            if (varNameOrIndex == null || Equals(varNameOrIndex, 0) || Equals(varNameOrIndex, MirrorProgram.DatabaseName))
            {
                return new CanfieldSDKDatabase(MirrorProgram.DatabaseName);
            }
            throw MirrorProgram.Error("No database " + varNameOrIndex + " in the database list.", 0x8002000B);
        }

        public object GetPatientList()
        {
            // The SDK returns null for an empty database.
            if (MirrorProgram.Patients.Count == 0)
            {
                return null;
            }
            return new CanfieldSDKPatientList(MirrorProgram.Patients.ToArray());
        }

        public object CreatePatient(string bstrLName, object varFName = null, object varMI = null)
        {
            if (!MirrorProgram.Running)
            {
                throw MirrorProgram.Error("The system is not open.", 0x8000FFFF);
            }
            if (string.IsNullOrEmpty(bstrLName))
            {
                throw MirrorProgram.Error("A last name is required.", 0x80070057);
            }
            // CANFIELD_READONLY set: the database is read-only. COM interop turns the SDK's
            // E_ACCESSDENIED into an UnauthorizedAccessException.
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("CANFIELD_READONLY")))
            {
                throw new UnauthorizedAccessException("Access is denied: the database is read-only.");
            }
            CanfieldSDKPatient patient = new CanfieldSDKPatient((MirrorProgram.NextId++).ToString());
            patient.LastName = bstrLName;
            patient.FirstName = varFName as string;
            patient.MI = varMI as string;
            MirrorProgram.Patients.Add(patient);
            return patient;
        }

        public object OpenChart(string bstrPatientID, bool bDoModal)
        {
            if (bDoModal)
            {
                throw MirrorProgram.Error("Charts cannot be opened modally.", 0x80070057);
            }
            if (!MirrorProgram.Running)
            {
                throw MirrorProgram.Error("The system is not open.", 0x8000FFFF);
            }
            CanfieldSDKPatient patient = string.IsNullOrEmpty(bstrPatientID) ? null : MirrorProgram.Find(bstrPatientID);
            if (!string.IsNullOrEmpty(bstrPatientID) && patient == null)
            {
                throw MirrorProgram.Error("No patient with ID " + bstrPatientID + ".", 0x8002000B);
            }
            Console.WriteLine("Canfield Mirror: chart opened for patient " + (patient == null ? "(new)" : patient.ID));
            return patient;
        }
    }

    /// <summary>Version information of the installed program.</summary>
    public class CanfieldSDK
    {
        public int SDKVersionMajor { get { return 7; } }
        public int SDKVersionMinor { get { return 3; } }
    }

    public class CanfieldSDKDatabase
    {
        internal CanfieldSDKDatabase(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class CanfieldSDKPatientList
    {
        private readonly CanfieldSDKPatient[] patients;

        internal CanfieldSDKPatientList(CanfieldSDKPatient[] patients)
        {
            this.patients = patients;
        }

        public int Count { get { return patients.Length; } }

        /// <summary>Returns the patient with the given ID (string) or at the given index (number).</summary>
        public object GetAt(object varIDOrIndex)
        {
            if (varIDOrIndex is int)
            {
                int index = (int)varIDOrIndex;
                if (index >= 0 && index < patients.Length)
                {
                    return patients[index];
                }
            }
            else
            {
                foreach (CanfieldSDKPatient patient in patients)
                {
                    if (patient.ID == Convert.ToString(varIDOrIndex))
                    {
                        return patient;
                    }
                }
            }
            throw MirrorProgram.Error("No patient " + varIDOrIndex + " in the list.", 0x8002000B);
        }
    }

    public class CanfieldSDKPatient
    {
        internal CanfieldSDKPatient(string id)
        {
            ID = id;
        }

        public string ID { get; private set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string MI { get; set; }
        public string AltID { get; set; }
        public DateTime DOB { get; set; }
        public string Race { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string Phone { get; set; }
        public string Phone2 { get; set; }
        public string SSN { get; set; }
        public string Gender { get; set; }

        /// <summary>The number of images of the patient; the stand-in stores none.</summary>
        public int ThumbnailCount { get { return 0; } }

        public void Save()
        {
            if (string.IsNullOrEmpty(LastName))
            {
                throw MirrorProgram.Error("A last name is required.", 0x80070057);
            }
            if (!MirrorProgram.Running)
            {
                throw MirrorProgram.Error("The system is not open.", 0x8000FFFF);
            }
        }
    }
}
