/*
 * Reads a medical insurance card from the scanned side images through the medical card SDK.
 * Initialize starts the SDK once the scanner base succeeds, and ParseDocument processes the card
 * and finds the front side. ExtractData reformats the images and copies member, plan, claims
 * address and copay fields into structuredData. The "imageonly" property skips card processing and
 * keeps only the images, and Dispose shuts the SDK down before the base releases the scanner
 * libraries.
 */
using System;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Prm.AddIns;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UtilityLibrary;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.InterfaceHub;
using cyviRix.Prm.Client.Data;
using NetMedicSdkCOM;
using NetScanW;
using NetScanWex;

namespace cyviRix.Prm.AddIns
{
    class CSSNTwainInterfaceMedical : CSSNTwainInterfaceBase
    {
        protected MedClass med;

        public CSSNTwainInterfaceMedical(string deviceName) : base(deviceName)
        {
        }

        public override int Initialize(PrmForm parent, CSSNAddInData addInData)
        {

            int returnValue = base.Initialize(parent, addInData);
            if (returnValue >= 0)
            {

                med = new NetMedicSdkCOM.MedClass();
                // The SDK starts only when the scanner initialized; otherwise med stays null and
                // Dispose skips UnInitSdk.
                med.InitSdk(CSSNCore.LicenseKey);

            }
            return returnValue;
        }

        /// <summary>
        /// Image-only returns 0 with faceDown true. Otherwise it returns the ProcessMedical result,
        /// and faceDown is true when the SDK reports front side 0. A negative result is reported to
        /// the user.
        /// </summary>
        public override int ParseDocument()
        {
            int returnValue = -1;
            UpdateStatus("Parsing document...");
            if (addInData.GetProperty("imageonly").Equals("true") == true)
            {
                returnValue = 0;
                this.faceDown = true;
            }
            else
            {
                returnValue = med.ProcessMedical("", "", 0);
                this.faceDown = med.PropFrontSide == 0 ? true : false;
            }
            if (returnValue < 0) Message("Cannot parse document.  Error code: " + returnValue.ToString());
            return returnValue;
        }

        public override int ExtractData()
        {
            UpdateStatus("Extracing data...");
            int returnValue;
            int addressItems = med.propAddressTotalItems;
            int webItems = med.propWebTotalItems;
            int emailItems = med.propEmailTotalItems;
            int telItems = med.propTelTotalItems;
            int deductItems = med.PropDeductibleTotalItems;
            int plancode = med.propPlanCodeTotalItems;

            // faceDown is read from the SDK again before ReformatImages uses it.
            this.faceDown = med.PropFrontSide == 0 ? true : false;

            ReformatImages();
            // Fields are added only when the property is exactly "false". When it is absent,
            // GetProperty returns "", so ParseDocument still processes the card but no fields are
            // added here. AttachmentFile is added in every case, and the method always returns 1.
            if (addInData.GetProperty("imageonly").Equals("false") == true)
            {

                structuredData.Add("FirstName", Uty.AutoCaps(FirstName));
                structuredData.Add("LastName", Uty.AutoCaps(LastName));
                structuredData.Add("MiddleName", Uty.AutoCaps(MiddleName));
                structuredData.Add("Insurance_Provider", PayorPlan);
                // Claims_POBOX is added only when the street line holds one of the PO box
                // spellings.
                if (POBoxNumber != null) structuredData.Add("Claims_POBOX", POBoxNumber);
                structuredData.Add("Claims_City", Uty.AutoCaps(City));
                structuredData.Add("Claims_State", State);
                structuredData.Add("Claims_ZipCode", Zip);
                structuredData.Add("Subscriber_Name", Uty.AutoCaps(Subscriber));
                structuredData.Add("ID_Number", MemberID);
                structuredData.Add("Group_Number", GroupID);
                structuredData.Add("Office_Copay", CopayPrimary);
                structuredData.Add("Specialist_Copay", CopaySpecialist);
                structuredData.Add("Other_Copay", CopayOther);
            }
            structuredData.Add("AttachmentFile", ImageSideABFile);
            returnValue = 1;
            return returnValue;
        }

        /// <summary>
        /// In the processed path each side file is reformatted in place, with SetMainImage called
        /// after each reformat. FaceDown then picks which file becomes imageSideA. Both paths
        /// finish with grayscale, optional crop and join.
        /// </summary>
        public override void ReformatImages()
        {
            bool imageOnly = addInData.GetProperty("imageonly").Equals("true");
            if (imageOnly == true)
            {
                this.imageSideA = new Bitmap(GetImageFromFile(imageSideAFile));
                this.imageSideB = new Bitmap(GetImageFromFile(imageSideBFile));
            }
            else
            {
                image.ReformatImage("", 0, 0, imageSideAFile);
                imageEx.SetMainImage(2);
                image.ReformatImage("", 0, 0, imageSideBFile);
                imageEx.SetMainImage(0);

                this.imageSideA = new Bitmap(GetImageFromFile((FaceDown() ? imageSideAFile : imageSideBFile)));
                this.imageSideB = new Bitmap(GetImageFromFile((FaceDown() ? imageSideBFile : imageSideAFile)));
            }
            ConvertToGrayScale();
            if (ImageSizeError()) TempFixCropImage();
            JoinImageSideAB();
        }

        public override void Dispose()
        {
            if(med != null)
                med.UnInitSdk();
            base.Dispose();
        }

        public string FirstName
        {
            get
            {
                return med.propNameFirst;
            }
        }
        public string MiddleName
        {
            get
            {
                return med.propNameMiddle;
            }
        }
        public string LastName
        {
            get
            {
                return med.propNameLast;
            }
        }
        public string Payor
        {
            get
            {
                return med.propPlanProvider;
            }
        }
        public string PayorPlan
        {
            get
            {
                return med.propPlanProvider + "/" + med.propPlanType;
            }
        }
        /// <summary>
        /// Every address part uses entry 0 of the SDK's address list.
        /// </summary>
        public string Address
        {
            get
            {
                return CleanString(med.get_propAddressStreet(0));
            }
        }
        public string City
        {
            get
            {
                return med.get_propAddressCity(0);
            }
        }
        public string State
        {
            get
            {
                return med.get_propAddressState(0);
            }
        }
        public string Zip
        {
            get
            {
                return med.get_propAddressZip(0);
            }
        }
        /// <summary>
        /// Formats "Last, First Middle" and trims; for example, last "L", first "F" and no middle
        /// give "L, F".
        /// </summary>
        public string Subscriber
        {
            get
            {
                return (LastName + ", " + FirstName + " " + MiddleName).Trim();
            }
        }
        public string MemberID
        {
            get
            {
                return med.propMemberID;
            }
        }
        public string GroupID
        {
            get
            {
                return med.propGroupNumber;
            }
        }
        public string CopayPrimary
        {
            get
            {
                return med.propCopayOV;
            }
        }
        public string CopaySpecialist
        {
            get
            {
                return med.propCopaySP;
            }
        }
        public string CopayOther
        {
            get
            {
                return med.propCopayUC;
            }
        }
        /// <summary>
        /// Uppercases and cleans the street line. If it contains one of four PO box spellings,
        /// returns the last space-separated token, so "PO BOX 1234" gives "1234". Returns null when
        /// no spelling matches.
        /// </summary>
        public string POBoxNumber
        {
            get
            {
                string returnValue = null;
                string tempString = CleanString(Address.ToUpper());
                if (tempString.Contains("PO BOX") || tempString.Contains("P.O. BOX") || tempString.Contains("P O BOX") || tempString.Contains("P. O. BOX"))
                {
                    string[] split = tempString.Split();
                    returnValue = split[split.Length - 1];
                }
                return returnValue;
            }
        }
    }
}
