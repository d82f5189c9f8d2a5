/*
 * Declares the COM interop view of the imaging SDK's application object. It covers licensing
 * setup, starting the program, database and patient lookup, patient creation and chart display.
 * Loosely typed and optional arguments are passed as object marshalled as VARIANT, and patient ids
 * and names as BSTR. Every SDK object comes back as an IDispatch-wrapped object that callers must
 * cast to the interface they expect.
 */
namespace CANFIELDSDKLib
{


    /// <summary>
    /// The GUID is the interface id used in QueryInterface and must match the native interface.
    /// The interface declares only some of the native members, so calls go through IDispatch by
    /// their DispIds and the declaration order does not matter. A null object argument marshals
    /// as an empty VARIANT.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("8B749F38-9033-4CC6-8D20-5C8577A23A3D")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface ICanfieldSDKApp
    {
        // Summary:
        //     Returns a CSDKDatabase object for a database in the database list. A reference
        //     to the currently selected database is returned if the function is not supplied
        //     with a database name or index value.
        //
        // Parameters:
        //   varNameOrIndex:
        //     As Variant - Optional. Either the name (String) or the index (long) of the record
        //     to retrieve from the list.
        //
        // Returns:
        //     A CSDKDatabase object for the specified database.
        [System.Runtime.InteropServices.DispId(2)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        object GetDatabase(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            object varNameOrIndex);

        // Summary:
        //     Opens the chart for the supplied patient ID, or a new patient chart if no ID
        //     is supplied.
        //
        // Parameters:
        //   bstrPatientID:
        //     A string value that contains the system-generated unique ID for the patient.
        //
        //   bDoModal:
        //     As Bool - Optional. TRUE = Open chart modally. Currently this parameter
        //     must be FALSE.
        [System.Runtime.InteropServices.DispId(3)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        object OpenChart(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            string bstrPatientID,
            [System.Runtime.InteropServices.In()]
            bool bDoModal);

        // Summary:
        //     Gets or sets the application identifier, which is used to determine the image
        //     management properties.
        [System.Runtime.InteropServices.DispId(9)]
        int AppID { get; set; }

        // Summary:
        //     Creates a new patient and returns a CSDKPatient object that represents this patient.
        //
        // Parameters:
        //   bstrLName:
        //     A string value that specifies the last name of the patient.
        //
        //   varFName:
        //     As Variant - Optional. A string value that specifies the first name of the patient.
        //
        //   varMI:
        //     As Variant - Optional. A string value that specifies the middle initial of the
        //     patient.
        //
        // Returns:
        //     A CSDKPatient object.
        [System.Runtime.InteropServices.DispId(15)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        object CreatePatient(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            string bstrLName,
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            object varFName,
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            object varMI);

        // Summary:
        //     Gets a list of patients in the current database and returns a CSDKPatientList
        //     object.
        //
        // Returns:
        //     A CSDKPatientList object. This function returns NULL if the database is empty
        //     or if there are no records that match the filter criteria.
        [System.Runtime.InteropServices.DispId(16)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        object GetPatientList();

        // Summary:
        //     Opens the system using the current database.
        [System.Runtime.InteropServices.DispId(23)]
        void Open();

        // Summary:
        //     Checks whether the application is already open and running.
        //
        // Returns:
        //     TRUE if the system is running; FALSE if it is not.
        [System.Runtime.InteropServices.DispId(27)]
        bool IsOpen();

        // Summary:
        //     Initializes the Canfield SDK for the current launch. AppKey, AppName, AppCompany
        //     must be consistent with the license key.
        //
        // Parameters:
        //   varAppKey:
        //     Application License Key as a string.
        //
        //   varAppName:
        //     Application name as string.
        //
        //   varAppVendor:
        //     Application's Vendor name.
        //
        //   varAppVersion:
        //     Application's Version.
        [System.Runtime.InteropServices.DispId(29)]
        void Initialize(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            object varAppKey,
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            object varAppName,
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            object varAppVendor,
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            object varAppVersion);
    }
}
