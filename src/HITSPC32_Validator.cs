/*
 * Validates an XML message against two Schematron schemas in turn, CCD.sch and then HITSP_C32.sch,
 * and turns any reported failures into an HTML report. Validate resets the shared errorOutput
 * builder and lineList, runs ValidateMessage for each schema, and passes any non-empty XML report
 * to ParseXML, which hands its sections to ProcessXML. ProcessXML writes one list item per message
 * and records the message's line number in lineList. GetInputXML then reads lineList to anchor the
 * matching elements of the input, so it has to run after both reports are parsed. When anything
 * was reported, DisplayOutput swaps errorOutput for a complete HTML page.
 */
using System;
using System.Text;
using System.Collections;
using System.Xml;
using NMatrix.Schematron;
using System.Xml.XPath;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace cyviRix.Prm.AddIns
{
    class HITSPC32_Validator
    {
        /// <summary>
        /// Shared by every method below; rebuilt at the start of each Validate call and replaced by
        /// DisplayOutput.
        /// </summary>
        StringBuilder errorOutput;
        /// <summary>
        /// Holds line numbers as strings, without duplicates, so they can be compared with
        /// reader.LineNumber.ToString() in GetInputXML.
        /// </summary>
        ArrayList lineList;

        /// <summary>
        /// A type of 1 selects the "errors" phase and 2 the "warning" phase; any other value leaves
        /// the validator's own phase. The result is an empty builder when neither schema reported
        /// anything, otherwise a full HTML page.
        /// </summary>
        public StringBuilder Validate(string message, int type)
        {
            string output = "";
            errorOutput = new StringBuilder();
            lineList = new ArrayList();
             
            //schematron cda validate
            output = ValidateMessage("CCD.sch", message, type);

            if (!string.IsNullOrEmpty(output))
            {
                errorOutput.Append("<h3>CCD:</h3>");
                // Only the CCD pass is parsed with isFirst true, so the XML Schema results section
                // is written once.
                ParseXML(output, true);
            }

            //schematron hitsp/c32 validate
            output = ValidateMessage("HITSP_C32.sch", message, type);

            if (!string.IsNullOrEmpty(output))
            {
                errorOutput.Append("<h3>HITSP/C32:</h3>");
                ParseXML(output, false);
                
            }

            if (errorOutput.Length > 0)
            {
                    // lineList must already hold the line numbers from both passes, or the input
                    // listing would carry no error anchors.
                    DisplayOutput(GetInputXML(message), errorOutput.ToString());
            }
            return errorOutput;
        }

        /// <summary>
        /// Returns the XML-formatted report carried in the ValidationException message, or an empty
        /// string when validation raises none. A schema that fails to load is wrapped in an
        /// ApplicationException that propagates out of Validate.
        /// </summary>
        private string ValidateMessage(string schFile, string message, int type)
        {
            string output = "";
            
            OutputFormatting format = OutputFormatting.XML;
            Validator validator = new Validator(format);

            if (type == 1)
            {
                validator.Phase = "errors";
            }
            else if (type == 2)
            {
                validator.Phase = "warning";
            }

            try
            {
                validator.AddSchema(schFile);

            }
            catch (Exception ex)
            {
                throw new ApplicationException("Unable to load the Schematron schema " + schFile + ": " + ex.Message, ex);
            }

            try
            {
                TextReader sr = new StringReader(message);

                // Failures surface only through ValidationException, which is caught below.
                IXPathNavigable result = validator.Validate(
                    sr
                );


            }
            catch (ValidationException ve)
            {
                output = ve.Message;
            }

            return output;
        }

        private void ParseXML(string errorXml, bool isFirst)
        {
            if (errorXml == string.Empty)
                return;
            XmlDocument doc = new XmlDocument();

            doc.LoadXml(errorXml);

            XmlNode n;

            // Both section headings are written even when the matching node is absent, so a
            // section can appear with no list under it.
            if (isFirst)
            {
                n = doc.SelectSingleNode("/output/xml");
                errorOutput.Append("<h2>Results from XML Schema validation</h2>");
                if (n != null)
                    ProcessXML(n.OuterXml);
            }

            errorOutput.Append("<h2>Results from Schematron validation</h2>");


            n = doc.SelectSingleNode("/output/schematron");

            if (n != null)
            {
                ProcessXML(n.OuterXml);
            }
        }

        private void ProcessXML(string errorXml)
        {
            XmlDocument doc = new XmlDocument();

            doc.LoadXml(errorXml);

            XmlNodeList messages = doc.GetElementsByTagName("message");

            errorOutput.Append("<div class='errorlist'>");
            errorOutput.Append("<ul>");
            foreach (XmlNode n in messages)
            {
                errorOutput.Append("<li>");

                // The line number is read only when position is the message's last child;
                // otherwise lineNo stays empty and the link targets diverror_.
                XmlNode position = n.LastChild;

                string lineNo = "";

                if (position != null && position.Name == "position")
                    lineNo = position.Attributes["line"].Value;

                foreach (XmlNode cn in n.ChildNodes)
                {
                    if (cn.Name == "text")
                    {
                        if (!lineList.Contains(lineNo))
                            lineList.Add(lineNo);

                        // The href matches the Id that GetInputXML puts on the first element
                        // starting on that line, e.g. diverror_12.
                        errorOutput.Append(string.Format("<p><a href='#diverror_{1}'>{0}</a></p>", cn.InnerXml, lineNo));

                    }
                    else if (cn.Name == "path")
                    {
                        errorOutput.Append(string.Format("<p>Location: {0}</p>", cn.InnerXml));

                    }

                }

                errorOutput.Append("</li>");


            }

            errorOutput.Append("</ul></div>");
        }

        private string GetInputXML(string message)
        {
            StringBuilder formattedMsg = new StringBuilder();

            TextReader sr = new StringReader(message);
            XmlTextReader reader = new XmlTextReader(sr);
            // With no resolver, DTDs or external entities referenced by the message are not
            // resolved.
            reader.XmlResolver = null;

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:

                        string className = "";

                        // LineNumber is the line where the start tag begins, so every element
                        // starting on a flagged line matches here.
                        if (lineList.Contains(reader.LineNumber.ToString()))
                        {
                            className = string.Format("Id='diverror_{0}' class='error'", reader.LineNumber.ToString());

                            if (formattedMsg.ToString().Contains(className))
                                className = "";
                        }


                        // Each element opens a div that is closed either by the self-closing
                        // branch or at its EndElement, which produces the nested indentation.
                        formattedMsg.Append(string.Format(@"<div class='indent'><span {1}><span class='markup'>&lt;</span><span class='start-tag'>{0}</span>",
                            reader.Name, className));

                        while (reader.MoveToNextAttribute())
                        {
                            formattedMsg.Append(string.Format(@" <span class='attribute-name'>{0}</span><span class='markup'>=</span><span class='attribute-value'>""{1}""</span>",
                                reader.Name, WebUtility.HtmlEncode(reader.Value)));

                        }
                        // Moves back from the last attribute so that IsEmptyElement reports on the
                        // element itself.
                        reader.MoveToElement();
                        if (reader.IsEmptyElement)
                            formattedMsg.Append("<span class='markup'>/&gt;</span></span></div>");
                        else
                            formattedMsg.Append("<span class='markup'>&gt;</span></span>");
                        break;
                    case XmlNodeType.Text:
                        formattedMsg.Append(string.Format(@"<span class='text'>{0}</span>", WebUtility.HtmlEncode(reader.Value)));
                        break;
                    // Closes the div opened for the start tag; the inner span was already closed
                    // after the start tag's &gt;.
                    case XmlNodeType.EndElement:
                        formattedMsg.Append(string.Format(@"<span class='markup'>&lt;/</span><span class='end-tag'>{0}</span><span class='markup'>&gt;</span></div>", reader.Name));
                        break;
                }
            }

            reader.Close();

            return formattedMsg.ToString();
        }

        private void DisplayOutput(string inputXml, string error)
        {
            StringBuilder fmt = new StringBuilder();

            fmt.Append(@"<style type=""text/css"">");
            fmt.Append(@".indent{");
            fmt.Append(@"margin-left:1em;color:Maroon;");
            fmt.Append(@"}");
            fmt.Append(@".text{");
            fmt.Append("color: black;");
            fmt.Append("font-weight: bold;}");
            fmt.Append(@".attribute-name{");
            fmt.Append("color: Maroon;}");
            fmt.Append(@".attribute-value{");
            fmt.Append("color: #000000;font-weight: bold;}");
            fmt.Append(@".markup{");
            fmt.Append("color: #000000;}");
            fmt.Append(@".error{");
            fmt.Append("background-color:#D8E5F5;padding:2px;border:1px solid Gray;display:block;width:100%;}");
            fmt.Append(@"</style>");

            StringBuilder sb = new StringBuilder();

            sb.Append("<html><head>" + fmt.ToString() + "</head><body><div>");
            // CRLF pairs in the report text become HTML line breaks.
            sb.Append(error.Replace("\r\n", "<br/>"));
            sb.Append("</div>");
            sb.Append("<h2>Input Xml:</h2>");
            sb.Append("<div>");            
            sb.Append(inputXml);
            sb.Append("</div></body></html>");

            // Replacing the builder makes Validate return the whole page rather than the fragment
            // built by ProcessXML.
            errorOutput = sb;

        }
    }
}
