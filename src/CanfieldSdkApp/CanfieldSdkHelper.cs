/*
 * Wraps a COM imaging SDK and maps practice patient DataRows to its patient records, using the
 * CanfieldId and CanfieldDb columns as the link. The shared sdkApp field is set once an
 * initialization succeeds (OpenCanfieldSdk retries it until then), and the program is opened only when it reports
 * it is not already open. The public patient operations reach that point through OpenCanfieldSdk
 * or GetActiveCanfieldDatabase(true). A row is acted on only when its stored database name equals
 * the active database. COM failures are either logged to the trace listener and turned into a
 * false, empty or null result, or rethrown as the nested SdkException types.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Runtime.InteropServices;
using CANFIELDSDKLib;

namespace cyviRix.Prm.AddIns.CanfieldSdkApp
{
    public class CanfieldSdkHelper
    {
        protected const int CanfieldAppId = 1;
        /// <summary>
        /// CheckCanfieldVersion compares the installed SDK against these two values, so 7.3 is the
        /// lowest version InitCanfieldSdk accepts.
        /// </summary>
        protected const int CanfieldMinVersionMajor = 7;
        protected const int CanfieldMinVersionMinor = 3;
        /// <summary>
        /// These four values are the license arguments passed to Initialize, together with AppName
        /// and AppVersion.
        /// </summary>
        protected const string AppKey = "{APP-KEY-PLACEHOLDER}";
        protected const string AppVendor = "Integrator's Company Name Here";
        protected String AppName;
        protected String AppVersion;

        /// <summary>
        /// Stays null until InitCanfieldSdk succeeds; FindCanFieldPatient and OpenCanfieldChart use it
        /// directly, so it must be set before they run.
        /// </summary>
        protected CanfieldSDKApp sdkApp;

        /// <summary>
        /// DefaultTraceListener.WriteLine sends the logged COM errors to the debugger output.
        /// </summary>
        protected DefaultTraceListener logger = new DefaultTraceListener();

        /// <summary>
        /// Only stores the name and version; no COM object is created until the SDK is first
        /// opened.
        /// </summary>
        public CanfieldSdkHelper(String appName, String appVersion)
        {
            AppName = appName;
            AppVersion = appVersion;
        }

        /// <summary>
        /// Sets AppID, then calls Initialize, then rejects versions below 7.3. The
        /// unsupported-version exception is not a COMException, so it leaves unwrapped.
        /// </summary>
        protected void InitCanfieldSdk()
        {
            try
            {
                CanfieldSDKApp app = new CanfieldSDKApp();
                app.AppID = CanfieldAppId;
                app.Initialize(AppKey, AppName, AppVendor, AppVersion);

                if (CheckCanfieldVersion() < 0)
                {
                    throw new SdkInitializeException("The installed Canfield software is an unsupported version.");
                }
                sdkApp = app;
            }
            catch (COMException e)
            {
                this.logger.WriteLine("COM Exception in CanfieldSDKHelper.InitCanfieldSdk: " + e.Message + " (HRESULT=" + e.ErrorCode + ")");
                // The extra text is empty, so the message is the fixed base text followed by one
                // trailing space.
                throw new SdkInitializeException("", e);
            }
        }

        /// <summary>
        /// Can be called repeatedly: it initializes only while sdkApp is null and opens only when
        /// IsOpen is false. An SdkInitializeException from InitCanfieldSdk passes through, and COM
        /// errors from IsOpen or Open are wrapped here.
        /// </summary>
        public void OpenCanfieldSdk()
        {
            try
            {
                if (this.sdkApp == null)
                {
                    InitCanfieldSdk();
                }

                if (!this.sdkApp.IsOpen())
                {
                    this.sdkApp.Open();   
                }
            }
            catch (COMException e)
            {
                this.logger.WriteLine("COM Exception in CanfieldSDKHelper.OpenCanfieldSdk: " + e.Message + " (HRESULT=" + e.ErrorCode + ")");
                throw new SdkInitializeException("Unable to open the Canfield software.", e);
            }
        }

        /// <summary>
        /// Creates a new SDK object on every read and needs no prior initialize or open. Any
        /// COMException, including failure to create the COM object, is logged and gives false;
        /// exceptions of other types propagate.
        /// </summary>
        public bool CanfieldSdkAvailable
        {
            get {
                try
                {
                    if (CheckCanfieldVersion() >= 0)
                    {
                        return true;
                    }
                }
                catch (COMException e)
                {
                    this.logger.WriteLine("COM Exception in CanfieldSDKHelper.getCanfieldSdkAvailable: " + e.Message + " (HRESULT=" + e.ErrorCode + ")");
                }

                return false;
            }
        }

        /// <summary>
        /// Returns -1 below the minimum version, 0 exactly at it and 1 above it.
        /// </summary>
        protected int CheckCanfieldVersion()
        {
            // We create an extra instance of the CanfieldSDK just to avoid
            // (unforeseen) errors on the primary SDK App instance.
            CanfieldSDK sdk = new CanfieldSDK();
            // Examples: 7.2 or 6.9 gives -1; 7.3 gives 0; 7.4 or 8.0 gives 1 because the major
            // number is higher.
            if (sdk.SDKVersionMajor < CanfieldMinVersionMajor || (sdk.SDKVersionMajor == CanfieldMinVersionMajor && sdk.SDKVersionMinor < CanfieldMinVersionMinor))
            {
                return -1;
            }
            else if (sdk.SDKVersionMajor == CanfieldMinVersionMajor && sdk.SDKVersionMinor == CanfieldMinVersionMinor)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// With openSdk false and no earlier open, sdkApp is null and the result is an empty
        /// string. A COM error or a null database also gives an empty string, while an
        /// SdkInitializeException from opening propagates.
        /// </summary>
        public String GetActiveCanfieldDatabase(bool openSdk)
        {
            try
            {
                if (openSdk)
                {
                    OpenCanfieldSdk();
                }
                if (this.sdkApp != null)
                {
                    // A null argument asks for the currently selected database.
                    CanfieldSDKDatabase activeDatabase = (CanfieldSDKDatabase)sdkApp.GetDatabase(null);
                    if (activeDatabase != null)
                    {
                        return activeDatabase.Name;
                    }
                }
            }
            catch (COMException e)
            {
                this.logger.WriteLine("COM Exception in CanfieldSDKHelper.getActiveCanfieldDatabase: " + e.Message + " (HRESULT=" + e.ErrorCode + ")");
            }

            return String.Empty;
        }

        /// <summary>
        /// Returns true only when both link columns are filled, the active database matches and the
        /// lookup finds the record. Calling it opens the program.
        /// </summary>
        public bool IsValidCanfieldPatient(DataRow patient)
        {
            return (TryLoadCanfieldPatient(patient) != null);
        }

        protected CanfieldSDKPatient TryLoadCanfieldPatient(DataRow patient)
        {
            // Return null if there is no patient record
            if (patient == null)
            {
                return null;
            }

            // A DBNull value turns into null through the as cast, so it counts as not populated. A
            // missing column makes the DataRow indexer throw ArgumentException.
            String canfieldId = patient["CanfieldId"] as String;
            String canfieldDb = patient["CanfieldDb"] as String;

            // Return null immediately if canfieldId or canfieldDb are not populated
            if (String.IsNullOrEmpty(canfieldId) || String.IsNullOrEmpty(canfieldDb))
            {
                return null;
            }


            // Be sure we're actually connected to the correct database
            string activeDb = GetActiveCanfieldDatabase(true);
            // The comparison is ordinal and case-sensitive, and an empty active name never matches
            // the non-empty stored name, so a failed open also gives null here.
            if (activeDb != canfieldDb)
            {
                return null;
            }

            // Return the patient if it's there
            return FindCanFieldPatient(canfieldId);
        }

        // If the Canfield record exists, it will be returned
        public CanfieldSDKPatient FindCanFieldPatient(String canfieldId)
        {
            // Returns null when the record is missing, when the item is not a patient object or
            // when the SDK raises a COMException. Call it only after the SDK has been opened.
            CanfieldSDKPatient cfPatient = null;
            try
            {
                cfPatient = ((CanfieldSDKPatientList)sdkApp.GetPatientList()).GetAt(canfieldId) as CanfieldSDKPatient;
            }
            catch (COMException)
            {
                // Don't kill execution.  Just return null
            }
            return cfPatient;
        }

        // If the Canfield record exists, it will be returned
        protected CanfieldSDKPatient LoadCanfieldPatient(DataRow patient)
        {
            // Throw an exception if there is no patient record
            if (patient == null)
            {
                throw new ArgumentNullException("patient", "LoadCanfieldPatient requires a valid patient record.");
            }

           String canfieldId = patient["CanfieldId"] as String;

            // Throw an exception immediately if canfieldId is not populated.
            if (String.IsNullOrEmpty(canfieldId))
            {
                throw new ArgumentException("LoadCanfieldPatient requires a patient record with a valid CanfieldId value.");
            }

            String canfieldDb = patient["CanfieldDb"] as String;
            // Throw an exception immediately if canfieldDb is not populated.
            if (String.IsNullOrEmpty(canfieldDb))
            {
                throw new ArgumentException("LoadCanfieldPatient requires a patient record with a valid CanfieldDb value.");
            }

            // Be sure we're actually connected to the correct database
            string activeDb = GetActiveCanfieldDatabase(true);
            if (activeDb != canfieldDb)
            {
                // When opening failed silently the active name in this message is empty.
                throw new SdkException("Canfield patient record '" + canfieldId + "' cannot be retrieved from database '" + canfieldDb + "' because the active database is '" + activeDb + "'.");
            }

            try
            {
                CanfieldSDKPatient cfPatient = null;
                cfPatient = ((CanfieldSDKPatientList)sdkApp.GetPatientList()).GetAt(canfieldId) as CanfieldSDKPatient;
                if (cfPatient != null)
                {
                    return cfPatient;
                }
                // This SdkException is not a COMException, so the catch below does not rewrap it.
                throw new SdkException("Unable to retrieve patient record '" + canfieldId + "' from database '" + canfieldDb + "'.");
            }
            catch (COMException e)
            {
                throw new SdkException("An error occurred while attempting to retrieve patient record '" + canfieldId + "' from database '" + canfieldDb + "'.", e);
            }
        }

        // Preconditions: patient is a valid DataRow object
        // Postconditions: A Canfield record will exist, and the "CanfieldId" and "CanfieldDb" fields of the patient DataRow will contain
        //                 the unique Canfield ID and database name for the new record.
        //
        // Exceptions thrown: ArgumentNullException, ArgumentException, SdkDataUpdateException, SdkException
        public void AddCanfieldPatient(ref DataRow patient)
        {
            if (patient == null)
            {
                throw new ArgumentNullException("patient", "AddCanfieldPatient() requires a valid patient record");
            }

            String lastName = patient["LastName"] as String;
            // LastName is the only required argument of CreatePatient, so a row without it is
            // rejected before the SDK is opened.
            if (String.IsNullOrEmpty(lastName))
            {
                throw new ArgumentException("AddCanfieldPatient requires the supplied patient record to have a value for LastName", "patient['LastName']");
            }

            this.OpenCanfieldSdk();
            CanfieldSDKPatient cfPatient;
            try
            {
                // First name and middle initial are left empty here; UpdateCanfieldPatient writes
                // all demographics right after creation. COM access-denied failures surface as
                // UnauthorizedAccessException, and other COM errors propagate unwrapped.
                cfPatient = (CanfieldSDKPatient)sdkApp.CreatePatient(lastName, null, null);
            }
            catch(UnauthorizedAccessException e)
            {
                throw new SdkDataUpdateException(String.Format("Failed to properly create new patient record with LastName={0}. Is the Canfield SDK license properly authorized?", lastName), e);
            }

            if (cfPatient != null && !String.IsNullOrEmpty(cfPatient.ID))
            {
                // Both link columns must be written before UpdateCanfieldPatient, because
                // LoadCanfieldPatient reads them back from the row to find the new record.
                patient["CanfieldId"] = cfPatient.ID;
                patient["CanfieldDb"] = GetActiveCanfieldDatabase(true);
                UpdateCanfieldPatient(patient);
            }
            else
            {
                throw new SdkDataUpdateException("Failed to properly create new patient record with LastName=" + lastName);
            }

        }

        // Preconditions: patient is a valid DataRow object; patient["CanfieldId"] and patient["CanfieldDb"] must have valid values.
        //                The active Canfield database must exist, and the patient with the specified ID must exist in that database.
        // Postconditions: The Canfield record will hold the demographic values of the patient DataRow.
        //
        // Exceptions thrown: ArgumentException, SdkException
        public void UpdateCanfieldPatient(DataRow patient)
        {
            // This method will throw an exception on any error, so we don't bother checking for a return value from LoadCanfieldPatient()

            CanfieldSDKPatient cfPatient = LoadCanfieldPatient(patient);

            // Every column read below must exist in the row; DBNull text values become null in the
            // SDK record.
            cfPatient.LastName = patient["LastName"] as String;
            cfPatient.FirstName = patient["FirstName"] as String;
            cfPatient.MI = patient["Middle"] as String;
            cfPatient.AltID = patient["MRN"] as String;
            // A null reference gives DateTime.MinValue, a DBNull throws InvalidCastException, and
            // a string is parsed with the current culture.
            cfPatient.DOB = Convert.ToDateTime(patient["DOB"]);
            cfPatient.Race = patient["Race"] as String;
            cfPatient.Address1 = patient["Address1"] as String;
            cfPatient.Address2 = patient["Address2"] as String;
            cfPatient.City = patient["City"] as String;
            cfPatient.State = patient["State"] as String;
            cfPatient.PostalCode = patient["PostalCode"] as String;
            cfPatient.Phone = patient["Phone"] as String;
            cfPatient.Phone2 = patient["Phone2"] as String;
            cfPatient.SSN = patient["SSN"] as String;
            cfPatient.Gender = patient["Gender"] as String;
            // Repeats the open check just before saving; it opens the program only if IsOpen
            // reports false.
            OpenCanfieldSdk();
            cfPatient.Save();
        }

        // Preconditions: patient is a valid DataRow object; patient["CanfieldId"] and patient["CanfieldDb"] must have valid values
        //                The active Canfield database must exist, and the patient with the specified ID must exist in that database.
        // Postconditions: the patient's chart will be opened in the Canfield window
        //
        // Exceptions thrown: ArgumentException, SdkException        
        public void OpenCanfieldChart(DataRow patient)
        {
            // Throw ArgumentException if the patient is not a valid Canfield patient.
            if (!IsValidCanfieldPatient(patient))
            {
                throw new ArgumentException("OpenCanfieldChart requires a patient record with valid CanfieldId and CanfieldDb values.");
            }

            try
            {
                // The second argument must be false, as the interface requires; the returned chart
                // object is ignored.
                sdkApp.OpenChart(patient["CanfieldId"] as String, false);
            }
            catch (COMException e)
            {
                throw new SdkException("SDK Exception in CanfieldSdkHelper.OpenCanfieldChart: " + e.Message, e);
            }
        }

        public int GetCanfieldImageCount(DataRow patient)
        {
            // LoadCanfieldPatient's exceptions propagate, and a COM error reading ThumbnailCount
            // is not wrapped.
            CanfieldSDKPatient cfPatient = LoadCanfieldPatient(patient);
            return cfPatient.ThumbnailCount;
        }


        /// <summary>
        /// Base of the two exceptions below, so catching SdkException covers initialize, update and
        /// lookup failures.
        /// </summary>
        public class SdkException : Exception
        {
            public SdkException() { }
            public SdkException(string message) : base(message) { }
            public SdkException(string message, Exception inner) : base(message, inner) { }
            protected SdkException(
                System.Runtime.Serialization.SerializationInfo info,
                System.Runtime.Serialization.StreamingContext context) { }
        }

        public class SdkInitializeException : SdkException
        {
            private const String message = "Unable to initialize the Canfield SDK.";

            public SdkInitializeException() : base(message) { }
            /// <summary>
            /// The fixed text and the extra text are joined by one space, for example "Unable to
            /// initialize the Canfield SDK. The installed Canfield software is an unsupported
            /// version."
            /// </summary>
            public SdkInitializeException(string auxMessage) : base(String.Format("{0} {1}", message, auxMessage)) { }
            public SdkInitializeException(string auxMessage, Exception inner) : base(String.Format("{0} {1}", message, auxMessage), inner) { }
            protected SdkInitializeException(
                System.Runtime.Serialization.SerializationInfo info,
                System.Runtime.Serialization.StreamingContext context) { }
        }

        public class SdkDataUpdateException : SdkException
        {
            private const String message = "Unable to properly update the Canfield Database.";

            public SdkDataUpdateException() : base(message) { }
            /// <summary>
            /// Works like SdkInitializeException with its own fixed text, for example "Unable to
            /// properly update the Canfield Database. Failed to properly create new patient record
            /// with LastName=Smith".
            /// </summary>
            public SdkDataUpdateException(string auxMessage) : base(String.Format("{0} {1}", message, auxMessage)) { }
            public SdkDataUpdateException(string auxMessage, Exception inner) : base(String.Format("{0} {1}", message, auxMessage), inner) { }
            protected SdkDataUpdateException(
                System.Runtime.Serialization.SerializationInfo info,
                System.Runtime.Serialization.StreamingContext context) { }
        }

    }
}
