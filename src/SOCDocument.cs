/*
 * Either produces a clinical summary document for the current patient or imports one from disk,
 * returns it to the host as a single attachment, and displays stored attachments. Import drives
 * the flow. GenerateDocument asks GeneratePatientAttachments for the text through a fresh object
 * context. ConsumeDocument has matchPatient compare the file's demographics with the assigned
 * patient in an HTML table, then DisplayDocument shows the document before the file is read. The
 * patient field, filled by the Patient, Visit or Appointment setters, is shared by all these
 * paths, and matchPatient records messageType and DocType, which later captions and warnings
 * depend on.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Net;

using cyviRix.Prm.Client.Data.PrmApplication;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.SQL;
using cyviRix.Prm.AddIns.AcquisitionDevices.CCD;

using Neo.ApplicationFramework.Interfaces;
using Neo.Core;

using AppLogger = cyviRix.Prm.Client.Data.PrmApplication.PrmApplicationLogger;
using cyviRix.Prm.Client.UI.Report;

using System.Runtime.InteropServices;
using cyviRix.Prm.Client.Data;
using Framework.Util;
using cyviRix.Prm.Client.UI;
using System.IO;
using FrameworkBO.Util;
using FrameworkBO.Util.ChartDocParsing;
using System.Data;
using cyviRix.Prm.Client.UI.ImportStructConsumer;
using cyviRix.Prm.Client.UI.ImportStructConsumer.Adapters;
using FrameworkBO.Util.Cat1Config;

namespace cyviRix.Prm.AddIns
{
    public class SOCDocument : IAddInAttachment, IAddInVisit, IAddInAppointment, IAddInPatient, IAddIn, IDisposable, IZipAddIn, IAddInChartDocument
    {
        /// <summary>
        /// Label for the loaded file's format. It starts as CCD, matchPatient overwrites it with
        /// CCD or CCR, and it appears in the comparison table header and in the mismatch warning.
        /// </summary>
        protected string DocType = "CCD";
        /// <summary>
        /// Patient used for the comparison and for dialog captions. matchPatient, ConsumeDocument
        /// and GenerateDocument dereference it without a null check, so it has to be assigned
        /// before those paths run; DisplayDocument falls back to unknown.
        /// </summary>
        private Patient patient;
        private Visit visit;
        private readonly ObjectContext objectContext = null;
        /// <summary>
        /// Root element name of the last file read by matchPatient, for example ClinicalDocument or
        /// ContinuityOfCareRecord. It stays null until a file is read, and in that case
        /// DisplayDocument relies on its text check instead.
        /// </summary>
        private String messageType;
        /// <summary>
        /// Recreated on every Import call, so only the one new attachment is returned.
        /// </summary>
        private ArrayList attachmentInfos_local;
        public string ZipFileName { get; set; }
        public string ZipPassword { get; set; }
        /// <summary>
        /// Text the user typed in the FormCCD dialog. With GenerateOnly it keeps whatever an
        /// earlier dialog set, or null if there was none.
        /// </summary>
        private String purpose;
        protected String selectedSections;
        protected const string STANDARD_DATE_FORMAT = "yyyyMMddHHmmss";
        /// <summary>
        /// Used by CreateDateOfBirthRow so that both birth dates compare as plain digits, for
        /// example 19800115, ignoring any time part.
        /// </summary>
        protected const string STANDARD_DATE_ONLY_FORMAT = "yyyyMMdd";

        /// <summary>
        /// Key of the ListCDASection row that GenerateCcd loads and passes to the generator.
        /// </summary>
        protected Guid CdaSectionUid { get; set; }
        public string SelectedSections
        {
            set
            {
                selectedSections = value;
            }
        }

        /// <summary>
        /// Returns false when no document text was produced: a cancelled dialog, generation errors,
        /// or a rejected or invalid import. Otherwise it returns true with exactly one attachment.
        /// attachmentTypeUid is overwritten with Guid.Empty on every call, and includeInSummary and
        /// structuredData come back false and null whatever happens.
        /// </summary>
        public virtual bool Import(out IAddIn_AttachmentInfo[] attachmentInfos, ref Guid attachmentTypeUid, out bool includeInSummary, out Dictionary<string, Object> structuredData)
        {
            attachmentInfos = null;
            attachmentTypeUid = Guid.Empty;
            includeInSummary = false;
            structuredData = null;

            string strDocument = null;
            attachmentInfos_local = new ArrayList();
            // GenerateOnly bypasses the FormCCD choice, so purpose is not refreshed on this path.
            if (GenerateOnly)
            {
                strDocument = GenerateDocument();
            }
            else
            {
                using (FormCCD dialog = new FormCCD())
                {
                    // Any result other than OK leaves strDocument null, which ends in a false
                    // return below.
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        if (dialog.radioGenerate.Checked)
                        {
                            purpose = dialog.txtPurpose.Text;
                            strDocument = GenerateDocument();
                        }
                        else
                        {
                            strDocument = ConsumeDocument();
                        }
                    }
                }
            }
            // Covers both null from a cancelled import and the empty string GenerateDocument
            // returns after showing errors.
            if (string.IsNullOrEmpty(strDocument)) return false;

            // if zip file name and password present, encrypt the file in a zip folder as CCD.XML and save it to specified path
            if (!string.IsNullOrEmpty(this.ZipFileName) && !string.IsNullOrEmpty(this.ZipPassword))
            {
                // A zip failure is only reported in a message box; the attachment is still built
                // and returned below.
                try
                {
                    Framework.Util.EncryptHashLib.MakeZip("CCD.XML", strDocument, this.ZipPassword, this.ZipFileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Unable to save encrypted CCD " + ex.Message, "CCD error");
                }
            }
            IAddIn_AttachmentInfo info = default(IAddIn_AttachmentInfo);
            info.filename = "Continuity of Care Document";
            info.contentType = ".CCD";
            // UTF8Encoding(false) writes no byte order mark, so the buffer starts directly with
            // the document's first character. Display decodes it back with UTF-8.
            UTF8Encoding encoding = new UTF8Encoding(false);
            info.buffer = encoding.GetBytes(strDocument);
            attachmentInfos_local.Add(info);
            // ToArray with the element type turns the untyped ArrayList into the typed array the
            // interface expects; here it holds a single entry.
            attachmentInfos = (IAddIn_AttachmentInfo[])attachmentInfos_local.ToArray(typeof(IAddIn_AttachmentInfo));
            return true;
        }

        /// <summary>
        /// Returns the chosen file's text only after two confirmations: the demographic comparison
        /// and the document view. Returns null when the file dialog is cancelled, when matchPatient
        /// rejects the file, or when either later dialog is not confirmed.
        /// </summary>
        private string ConsumeDocument()
        {
            string strFileContent = null;
            using (PrmOpenFileDialog fd = new PrmOpenFileDialog())
            {
                // FilterIndex 1 selects the first pair, so XML files are listed by default.
                fd.Filter = "XML Files (*.XML)|*.XML|CCD Files(*.ccd)|*.ccd";
                fd.FilterIndex = 1;
                fd.RestoreDirectory = true;
                fd.Multiselect = false;

                if (fd.ShowDialog() == DialogResult.OK)
                {
                    {
                        StringBuilder message = matchPatient(fd.FileName);
                        // matchPatient returns an empty builder for unreadable or unsupported
                        // files after showing its own message, so nothing more is displayed here.
                        if (!string.IsNullOrEmpty(message.ToString()))
                        {
                            FormCCDBrowser CCDbrowser = new FormCCDBrowser();
                            // messageType was just set by matchPatient for this file, so the
                            // confirmation caption follows this file's root element.
                            if (string.Compare(messageType, "ClinicalDocument", true) == 0)
                            {
                                CCDbrowser.SetCaption(string.Format("Confirmation: Continuity of Care Document - {0}", patient.Person.FullName), null);
                            }
                            else if (string.Compare(messageType, "ContinuityOfCareRecord", true) == 0)
                            {
                                CCDbrowser.SetCaption(string.Format("Confirmation: Continuity of Care Record - {0}", patient.Person.FullName), null);
                            }
                            CCDbrowser.display(message, true);
                            CCDbrowser.buttonOK.Text = "Import";
                            // Any row marked Error in the table, such as an ExternalID mismatch,
                            // adds this warning; the user can still choose Import.
                            if (message.ToString().Contains("Error"))
                            {
                                CCDbrowser.prmControlWarning1.WarningList.AddWarning("display", string.Format("Some of the patient records not matched with the {0} document. If you want to proceed, Click on Import button.", DocType));
                            }
                            // The && short-circuits, so the full document is shown only after the
                            // comparison is accepted. A Cancel from DisplayDocument, including for
                            // an unsupported type, leaves strFileContent null.
                            if ((CCDbrowser.ShowDialog() == DialogResult.OK) && (DisplayDocument(fd.FileName) == DialogResult.OK))
                            {
                                // read the saved document file, if message display is OK
                                System.IO.StreamReader sr = new System.IO.StreamReader(fd.FileName);
                                strFileContent = sr.ReadToEnd();
                                sr.Close();
                            }
                            return strFileContent;
                        }
                    }
                }
            }
            return strFileContent;
        }

        /// <summary>
        /// Builds an HTML table comparing the file's patient identifier, names, birth date and
        /// address with the assigned patient, marking each row Ok or Error. Elements missing from
        /// the file leave their value as the empty string. After showing a message, returns an
        /// empty builder when the file cannot be loaded or its root is not one of the two expected
        /// names.
        /// </summary>
        private StringBuilder matchPatient(String path)
        {
            string xmlPatientId = "";
            StringBuilder htmlContent = new StringBuilder();
            string xmlFirstName = "";
            string xmlLastName = "";
            string xmlBirthDate = "";
            string xmlAddress1 = "";
            string xmlAddress2 = "";
            string xmlCity = "";
            string xmlState = "";
            string xmlZip = "";
            XmlNamespaceManager nsmgr = null;
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched
            // while loading.
            xmlDoc.XmlResolver = null;
            try
            {
                // Load the XmlDocument with the XML.
                xmlDoc.Load(path);
                nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);

                // A root without an xmlns attribute makes this lookup throw, and the catch below
                // turns that into the invalid-document message. Both namespaces are bound to the
                // same HL7 prefix, so every later XPath can use it for either format.
                if (string.Compare(xmlDoc.DocumentElement.Attributes["xmlns"].Value, "urn:hl7-org:v3", true) == 0)
                {
                    nsmgr.AddNamespace("HL7", "urn:hl7-org:v3");
                }
                else if (string.Compare(xmlDoc.DocumentElement.Attributes["xmlns"].Value, "urn:astm-org:CCR", true) == 0)
                {
                    nsmgr.AddNamespace("HL7", "urn:astm-org:CCR");
                }
            }
            catch
            {
                MessageBox.Show("Selected document is not a valid HITSP/C32(CCD) or CCR document. Please choose a valid document.");
                return new StringBuilder("");
            }
            if (xmlDoc.DocumentElement != null) // Check to see if values are not null
            {
                // Name includes any namespace prefix, so only an unprefixed root element matches
                // the two names below.
                messageType = xmlDoc.DocumentElement.Name;

                if (string.Compare(messageType, "ClinicalDocument", true) == 0)
                {
                    DocType = "CCD";
                    // Select the Patient IDs in the XmlDocument.

                    XmlNode referenceNode = xmlDoc.SelectSingleNode("//HL7:recordTarget/HL7:patientRole/HL7:id", nsmgr);
                    // Only the extension attribute is read. An id without one leaves the
                    // identifier empty, and its row shows Error unless the PRM ExternalID is also
                    // an empty string.
                    if (referenceNode != null && referenceNode.Attributes["extension"] != null)
                    {
                        xmlPatientId = referenceNode.Attributes["extension"].Value;
                    }

                    XmlNode nodeAddress = xmlDoc.SelectSingleNode("//HL7:recordTarget/HL7:patientRole/HL7:addr", nsmgr);
                    if (nodeAddress != null)
                    {
                        XmlNodeList addrLines = nodeAddress.SelectNodes("HL7:streetAddressLine", nsmgr);
                        // The XmlNodeList indexer yields null for an index past the end, so
                        // addresses with one street line or none are handled without an exception.
                        if (addrLines[0] != null)
                        {
                            xmlAddress1 = addrLines[0].InnerText;
                        }
                        if (addrLines[1] != null)
                        {
                            xmlAddress2 = addrLines[1].InnerText;
                        }
                        XmlNode nodeCity = nodeAddress.SelectSingleNode("HL7:city", nsmgr);
                        if (nodeCity != null)
                        {
                            xmlCity = nodeCity.InnerText;
                        }
                        XmlNode nodeState = nodeAddress.SelectSingleNode("HL7:state", nsmgr);
                        if (nodeState != null)
                        {
                            xmlState = nodeState.InnerText;
                        }
                        XmlNode nodeZip = nodeAddress.SelectSingleNode("HL7:postalCode", nsmgr);
                        if (nodeZip != null)
                        {
                            xmlZip = nodeZip.InnerText;
                        }
                    }

                    XmlNode nodePatient = xmlDoc.SelectSingleNode("//HL7:recordTarget/HL7:patientRole/HL7:patient", nsmgr);
                    if (nodePatient != null)
                    {
                        XmlNode nodeFirstName = nodePatient.SelectSingleNode("HL7:name/HL7:given", nsmgr);
                        if (nodeFirstName != null)
                        {
                            xmlFirstName = nodeFirstName.InnerText;
                        }

                        XmlNode nodeLastName = nodePatient.SelectSingleNode("HL7:name/HL7:family", nsmgr);
                        if (nodeLastName != null)
                        {
                            xmlLastName = nodeLastName.InnerText;
                        }

                        XmlNode nodeDateOfBirth = nodePatient.SelectSingleNode("HL7:birthTime", nsmgr);
                        if (nodeDateOfBirth != null && nodeDateOfBirth.Attributes["value"] != null)
                        {
                            // Two inserted slashes turn an HL7 timestamp into a parseable date.
                            // For example, 19800115123000 becomes 1980/0115123000, then
                            // 1980/01/15123000, and the cut to ten characters leaves 1980/01/15.
                            xmlBirthDate = nodeDateOfBirth.Attributes["value"].Value.Insert(4, "/").Insert(7, "/");
                            if (xmlBirthDate.Length > 10)
                            {
                                xmlBirthDate = xmlBirthDate.Substring(0, 10);
                            }
                        }
                    }
                }
                else if (string.Compare(messageType, "ContinuityOfCareRecord", true) == 0)
                {
                    DocType = "CCR";
                    // CCR refers to the patient by an ActorID; the demographics sit in the Actor
                    // whose ActorObjectID has the same text.
                    XmlNode referenceNode = xmlDoc.SelectSingleNode("//HL7:Patient/HL7:ActorID", nsmgr);
                    if (referenceNode != null)
                    {
                        xmlPatientId = referenceNode.InnerText;
                    }

                    // find actor element for patient demographics.
                    XmlNodeList nodeListActors = xmlDoc.SelectNodes("//HL7:Actors/HL7:Actor", nsmgr);
                    foreach (XmlNode nodeActor in nodeListActors)
                    {
                        // This comparison is case-sensitive, unlike the table checks. If several
                        // actors match, the last one's values win.
                        if (string.Compare(nodeActor.SelectSingleNode("HL7:ActorObjectID", nsmgr).InnerText, xmlPatientId) == 0)
                        {
                            // CurrentName takes precedence; BirthName is used only when there is
                            // no current family name.
                            if (nodeActor.SelectSingleNode(".//HL7:Person/HL7:Name/HL7:CurrentName/HL7:Family", nsmgr) != null)
                            {
                                xmlLastName = nodeActor.SelectSingleNode(".//HL7:Person/HL7:Name/HL7:CurrentName/HL7:Family", nsmgr).InnerText;
                                xmlFirstName = nodeActor.SelectSingleNode(".//HL7:Person/HL7:Name/HL7:CurrentName/HL7:Given", nsmgr).InnerText;
                            }
                            else if (nodeActor.SelectSingleNode(".//HL7:Person/HL7:Name/HL7:BirthName/HL7:Family", nsmgr) != null)
                            {
                                xmlLastName = nodeActor.SelectSingleNode(".//HL7:Person/HL7:Name/HL7:BirthName/HL7:Family", nsmgr).InnerText;
                                xmlFirstName = nodeActor.SelectSingleNode(".//HL7:Person/HL7:Name/HL7:BirthName/HL7:Given", nsmgr).InnerText;
                            }
                            if (nodeActor.SelectSingleNode(".//HL7:Person/HL7:DateOfBirth", nsmgr) != null)
                            {
                                // The first ten characters keep the date part of a value such as
                                // 1980-01-15T00:00:00, giving 1980-01-15.
                                xmlBirthDate = nodeActor.SelectSingleNode(".//HL7:Person/HL7:DateOfBirth", nsmgr).InnerText.Substring(0, 10);
                            }
                            if (nodeActor.SelectSingleNode(".//HL7:Address/HL7:Line1", nsmgr) != null)
                            {
                                xmlAddress1 = nodeActor.SelectSingleNode(".//HL7:Address/HL7:Line1", nsmgr).InnerText;
                            }
                            if (nodeActor.SelectSingleNode(".//HL7:Address/HL7:Line2", nsmgr) != null)
                            {
                                xmlAddress2 = nodeActor.SelectSingleNode(".//HL7:Address/HL7:Line2", nsmgr).InnerText;
                            }
                            if (nodeActor.SelectSingleNode(".//HL7:Address/HL7:City", nsmgr) != null)
                            {
                                xmlCity = nodeActor.SelectSingleNode(".//HL7:Address/HL7:City", nsmgr).InnerText;
                            }
                            if (nodeActor.SelectSingleNode(".//HL7:Address/HL7:State", nsmgr) != null)
                            {
                                xmlState = nodeActor.SelectSingleNode(".//HL7:Address/HL7:State", nsmgr).InnerText;
                            }
                            if (nodeActor.SelectSingleNode(".//HL7:Address/HL7:PostalCode", nsmgr) != null)
                            {
                                xmlZip = nodeActor.SelectSingleNode(".//HL7:Address/HL7:PostalCode", nsmgr).InnerText;
                            }
                        }
                    }
                }
                else
                {
                    // Any other root name is rejected with the same message as an unreadable file.
                    MessageBox.Show("Selected document is not a valid HITSP/C32(CCD) or CCR document. Please choose a valid document.");
                    return new StringBuilder("");
                }
            }
            // Highlight color for rows whose values differ; matching rows stay white.
            string notClear = "Gold";
            htmlContent.Append("<html><body><br><table width='600px' border='0' cellpadding='0' cellspacing='1' bgcolor='#999999'>");
            htmlContent.Append(string.Format("<tr><th bgcolor='#90b0d7'>Field</th><th bgcolor='#90b0d7'>{0} Data</th><th bgcolor='#90b0d7'>PRM Data</th><th bgcolor='#90b0d7'>Verification Status</th></tr>", this.DocType));

            // Both sides are HTML-encoded before insertion, so markup in the file or record shows
            // as text. The identifier and name checks ignore case but pass the PRM value as is, so
            // an empty document value against a null PRM value counts as Error.
            htmlContent.AppendFormat("<tr bgcolor='{3}'><td halign='left'>ExternalID</td><td>{0}</td><td>{1}</td><td>{2}</td></tr>", EncodeHtml(xmlPatientId), EncodeHtml(patient.ExternalID), string.Compare(xmlPatientId, patient.ExternalID, true) != 0 ? "Error" : "Ok", string.Compare(xmlPatientId, patient.ExternalID, true) != 0 ? notClear : "#FFFFFF");
            htmlContent.AppendFormat("<tr bgcolor='{3}'><td halign='left'>Last Name</td><td>{0}</td><td>{1}</td><td>{2}</td></tr>", EncodeHtml(xmlLastName), EncodeHtml(patient.Person.LastName), string.Compare(xmlLastName, patient.Person.LastName, true) != 0 ? "Error" : "Ok", string.Compare(xmlLastName, patient.Person.LastName, true) != 0 ? notClear : "#FFFFFF");
            htmlContent.AppendFormat("<tr bgcolor='{3}'><td halign='left'>First Name</td><td>{0}</td><td>{1}</td><td>{2}</td></tr>", EncodeHtml(xmlFirstName), EncodeHtml(patient.Person.FirstName), string.Compare(xmlFirstName, patient.Person.FirstName, true) != 0 ? "Error" : "Ok", string.Compare(xmlFirstName, patient.Person.FirstName, true) != 0 ? notClear : "#FFFFFF");

            htmlContent.Append(CreateDateOfBirthRow(xmlBirthDate, patient.Person.Birthdate, notClear));

            // Address checks replace a null PRM value with an empty string, so a field missing
            // from both the document and the record is Ok. For example, no Address2 anywhere gives
            // Ok on a white row.
            htmlContent.AppendFormat("<tr bgcolor='{3}'><td halign='left'>Address1</td><td>{0}</td><td>{1}</td><td>{2}</td></tr>", EncodeHtml(xmlAddress1), EncodeHtml(patient.Person.Address1.Address1), string.Compare(xmlAddress1, patient.Person.Address1.Address1 == null ? "" : patient.Person.Address1.Address1, true) != 0 ? "Error" : "Ok", string.Compare(xmlAddress1, patient.Person.Address1.Address1 == null ? "" : patient.Person.Address1.Address1, true) != 0 ? notClear : "#FFFFFF");
            htmlContent.AppendFormat("<tr bgcolor='{3}'><td halign='left'>Address2</td><td>{0}</td><td>{1}</td><td>{2}</td></tr>", EncodeHtml(xmlAddress2), EncodeHtml(patient.Person.Address1.Address2), string.Compare(xmlAddress2, patient.Person.Address1.Address2 == null ? "" : patient.Person.Address1.Address2, true) != 0 ? "Error" : "Ok", string.Compare(xmlAddress2, patient.Person.Address1.Address2 == null ? "" : patient.Person.Address1.Address2, true) != 0 ? notClear : "#FFFFFF");
            htmlContent.AppendFormat("<tr bgcolor='{3}'><td halign='left'>City</td><td>{0}</td><td>{1}</td><td>{2}</td></tr>", EncodeHtml(xmlCity), EncodeHtml(patient.Person.Address1.City), string.Compare(xmlCity, patient.Person.Address1.City == null ? "" : patient.Person.Address1.City, true) != 0 ? "Error" : "Ok", string.Compare(xmlCity, patient.Person.Address1.City == null ? "" : patient.Person.Address1.City, true) != 0 ? notClear : "#FFFFFF");
            htmlContent.AppendFormat("<tr bgcolor='{3}'><td halign='left'>State</td><td>{0}</td><td>{1}</td><td>{2}</td></tr>", EncodeHtml(xmlState), EncodeHtml(patient.Person.Address1.State), string.Compare(xmlState, patient.Person.Address1.State == null ? "" : patient.Person.Address1.State, true) != 0 ? "Error" : "Ok", string.Compare(xmlState, patient.Person.Address1.State == null ? "" : patient.Person.Address1.State, true) != 0 ? notClear : "#FFFFFF");
            htmlContent.AppendFormat("<tr bgcolor='{3}'><td halign='left'>Zip</td><td>{0}</td><td>{1}</td><td>{2}</td></tr>", EncodeHtml(xmlZip), EncodeHtml(patient.Person.Address1.Zip), string.Compare(xmlZip, patient.Person.Address1.Zip == null ? "" : patient.Person.Address1.Zip, true) != 0 ? "Error" : "Ok", string.Compare(xmlZip, patient.Person.Address1.Zip == null ? "" : patient.Person.Address1.Zip, true) != 0 ? notClear : "#FFFFFF");
            htmlContent.Append("</table></body></html>");
            return htmlContent;
        }

        /// <summary>
        /// Escapes characters such as &lt; and &amp; so that values land in the table as text
        /// rather than markup.
        /// </summary>
        private static string EncodeHtml(string value)
        {
            return WebUtility.HtmlEncode(value);
        }

        /// <summary>
        /// Parses the document date with DateTime.TryParse under the current culture and shows both
        /// dates as MM/dd/yyyy. The status is Ok only when both dates exist and their yyyyMMdd
        /// forms match. An unparseable document date, or a patient without a birth date, yields
        /// Error.
        /// </summary>
        private string CreateDateOfBirthRow(string dateOfBirth, Neo.Core.NeoDate patientPersonBirthdate, string warningColor)
        {
            DateTime valueOfImportBirthdate;
            var isBirthDateParsable = DateTime.TryParse(dateOfBirth, out valueOfImportBirthdate);
            var isPatientBirthDateHasValue = patientPersonBirthdate.HasValue;

            var importDateOfBirthDisplayingStr = isBirthDateParsable ? valueOfImportBirthdate.ToString("MM/dd/yyyy") : "";
            var patientDateOfBirthDisplayingStr = isPatientBirthDateHasValue ? patientPersonBirthdate.ToString("MM/dd/yyyy") : "";
            var rowVerificationStatus = isBirthDateParsable && isPatientBirthDateHasValue
                ? (string.Compare(valueOfImportBirthdate.ToString(STANDARD_DATE_ONLY_FORMAT), patientPersonBirthdate.ToString(STANDARD_DATE_ONLY_FORMAT), StringComparison.OrdinalIgnoreCase) != 0 ? "Error" : "Ok")
                : "Error";
            // When the patient has no birth date, the color check compares against an empty
            // string, so a parsed document date still differs and gets warningColor, in line with
            // the Error status. For example, 1980/01/15 parses to 19800115 and, against a patient
            // born that day, gives Ok on white.
            var rowColor = isBirthDateParsable
                ? (string.Compare(valueOfImportBirthdate.ToString(STANDARD_DATE_ONLY_FORMAT), isPatientBirthDateHasValue ? patientPersonBirthdate.ToString(STANDARD_DATE_ONLY_FORMAT) : "", StringComparison.OrdinalIgnoreCase) != 0 ? warningColor : "#FFFFFF")
                : warningColor;

            var bdRow = new StringBuilder();
            bdRow.AppendFormat("<tr bgcolor='{3}'><td halign='left'>Birth Date</td><td>{0}</td><td>{1}</td><td>{2}</td></tr>",
                importDateOfBirthDisplayingStr,
                patientDateOfBirthDisplayingStr,
                rowVerificationStatus,
                rowColor);
            return bdRow.ToString();
        }

        /// <summary>
        /// Returns the generated text. When the generator reports errors, it shows them in a
        /// browser dialog and returns an empty string, so Import returns false.
        /// </summary>
        private string GenerateDocument()
        {
            var cat1DocumentGenerationResult = GenerateCcd();

            var errorsString = cat1DocumentGenerationResult.Errors;

            if (string.IsNullOrEmpty(errorsString))
            {
                return cat1DocumentGenerationResult.Document;
            }
            StringBuilder message = new StringBuilder(errorsString);
            FormCCDBrowser CCDbrowser = new FormCCDBrowser();
            CCDbrowser.SetCaption(string.Format("Error: Continuity of Care Document - {0}", patient.Person.FullName), null);
            CCDbrowser.display(message, true);
            CCDbrowser.ShowDialog();
            return "";
        }

        /// <summary>
        /// Opens its own object context for this call and disposes it on return. It passes the
        /// patient's PersonUid and the visit's VisitUid, or Guid.Empty when either is unset.
        /// </summary>
        private Cat1GeneratedDocument GenerateCcd()
        {
            using (ObjectContext databaseContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                // Loaded by CdaSectionUid using the Optimistic load rule.
                var ccdSection = databaseContext.GetObjectFromTable<ListCDASection>(CdaSectionUid, ObjectContext.LoadRules.Optimistic);
                return GeneratePatientAttachments.GenerateCcd(null, databaseContext, purpose, ccdSection, (Patient != null ? Patient.PersonUid : Guid.Empty), (Visit != null ? Visit.VisitUid : Guid.Empty), Guid.Empty, Guid.Empty, (Neo.Core.NeoDate)(DateTime?)null, (Neo.Core.NeoDate)(DateTime?)null, false, true);
            }
        }
        // Display the CCD Message
        public void Display(ref cyviRix.Prm.Client.Interfaces.IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified)
        {
            modified = false;

            // Decodes with UTF-8, the same encoding Import uses. The dialog result is not
            // consulted, so modified is always returned as false.
            Encoding encoding = Encoding.UTF8;
            DisplayDocument(new StringBuilder(encoding.GetString(attachmentInfo.buffer)));
        }

        /// <summary>
        /// Reads the whole file and hands the text to the StringBuilder overload; ConsumeDocument
        /// acts on the DialogResult returned.
        /// </summary>
        private DialogResult DisplayDocument(string filePath)
        {
            System.IO.StreamReader sr = new System.IO.StreamReader(filePath);
            StringBuilder CCDmessage = new StringBuilder();
            CCDmessage.Append(sr.ReadToEnd());
            sr.Close();
            return DisplayDocument(CCDmessage);
        }

        private DialogResult DisplayDocument(StringBuilder CCDmessage)
        {
            // The patient is handed to the browser; captions show unknown when it is null.
            using (FormCCDBrowser CCDbrowser = new FormCCDBrowser(patient))
            {
                // The lowercase check with a trailing space matches an opening tag followed by
                // attributes, such as <ContinuityOfCareRecord xmlns=..., so stored CCR attachments
                // are recognised even when messageType is unset.
                if (string.Compare(messageType, "ContinuityOfCareRecord", true) == 0 || CCDmessage.ToString().ToLower().Contains("continuityofcarerecord "))
                {
                    CCDbrowser.SetCaption(string.Format("Continuity of Care Record - {0}", (patient == null ? "unknown" : patient.Person.FullName)), null);
                    CCDbrowser.display(CCDmessage, XMLChartDocumentType.COC);
                }
                else
                {
                    var xmlContent = new XmlDocument();
                    xmlContent.XmlResolver = null;
                    var sContent = CCDmessage.ToString();
                    // Throws XmlException for malformed text before the browser is shown.
                    xmlContent.LoadXml(sContent);
                    // The document type is decided from the raw text, not from the parsed
                    // document.
                    var docType = Cat1Config.ClinicalDocumentType.DetermineDocumentTypeFromXml(sContent);
                    #region docType Validation
                    // Returning Cancel here makes ConsumeDocument skip reading the file.
                    if (docType == XMLChartDocumentType.UnspecifiedNotSupported)
                    {
                        MessageBox.Show("Selected document is not a supported Clinical Document type. Please choose a valid document.");
                        return DialogResult.Cancel;
                    }

                    switch (docType)
                    {
                        case XMLChartDocumentType.CCD:
                            CCDbrowser.SetCaption(string.Format("Continuity of Care Document (CCD) - {0}", patient == null ? "unknown" : patient.Person.FullName), null);
                            break;

                        case XMLChartDocumentType.C32:
                            CCDbrowser.SetCaption(string.Format("C32 HITSP Continuity of Care Document (C32 CCD)- {0}", patient == null ? "unknown" : patient.Person.FullName), null);
                            break;

                        case XMLChartDocumentType.CDA:
                            CCDbrowser.SetCaption(string.Format("Clinical Document Architecture (CDA R2)  - {0}", patient == null ? "unknown" : patient.Person.FullName), null);
                            break;

                        case XMLChartDocumentType.QRDA:
                            CCDbrowser.SetCaption(string.Format("Quality Reporting Document Architecture (QRDA) - {0}", patient == null ? "unknown" : patient.Person.FullName), null);
                            break;

                        // Any other recognised type keeps the browser's default caption.
                        default:
                            break;
                    }

                    CCDbrowser.display(CCDmessage, docType);
                    #endregion
                }
                // The dialog result goes back to the caller; the form is disposed when the using
                // block exits.
                return CCDbrowser.ShowDialog();
            }
        }

        #region IAddInVisit Members

        /// <summary>
        /// Setting a visit also switches the patient to that visit's patient. A null visit clears
        /// the visit but leaves the patient unchanged.
        /// </summary>
        public Visit Visit
        {
            get
            {
                return this.visit;
            }
            set
            {
                this.visit = value;
                if (value != null)
                {
                    this.patient = value.Patient;
                }
            }
        }

        #endregion

        #region IAddInAppointment Members

        /// <summary>
        /// No appointment is stored: the getter returns null, and the setter only takes over the
        /// appointment's patient when one is given.
        /// </summary>
        public Appointment Appointment
        {
            get
            {
                return null;
            }
            set
            {
                if (value != null)
                    this.patient = value.Patient;
            }
        }

        #endregion

        #region IAddInPatient Members

        /// <summary>
        /// Plain accessor for the shared patient field; assigning here does not change the stored
        /// visit.
        /// </summary>
        public Patient Patient
        {
            get { return this.patient; }
            set { this.patient = value; }
        }
        /// <summary>
        /// When true, Import generates directly without showing the FormCCD dialog.
        /// </summary>
        public bool GenerateOnly { get; set; }

        #endregion

        #region IAddIn Members

        /// <summary>
        /// Method is called after instantiation of the addIn object
        /// </summary>
        /// <param name="addIn">Add-In's contribution</param>
        /// <param name="parent">Window handle of the host</param>
        public void Init(cyviRix.Prm.BusinessObject.ListAddIn addIn, IWin32Window parent)
        {
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes objectContext only when it is non-null; contexts opened by GenerateCcd are
        /// released by its own using block.
        /// </summary>
        public void Dispose()
        {
            if (objectContext != null)
            {
                objectContext.Dispose();
            }
        }

        #endregion
    }
}
