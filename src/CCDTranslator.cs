/*
 * Turns an HL7 CDA message string into new XML by applying HITSPC32.xslt. The result starts with a
 * stylesheet instruction pointing at CCD.xsl, and any failure is rethrown as an
 * ApplicationException whose text is the full original exception.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Text;

using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;

using log4net;

namespace cyviRix.Prm.AddIns
{
	public class CCDTranslator
	{
		StringBuilder errMessage;

		public string getTransform(string message)
		{
			string transformed = "";

			try
			{
				XmlDocument objXml = new XmlDocument();
				// A null resolver stops the loader from fetching external DTDs or entities named
				// in the message.
				objXml.XmlResolver = null;

				errMessage = new StringBuilder();

				// Every backslash is removed from the message before parsing, so escaped input
				// such as \" becomes ".
				objXml.LoadXml(message.Replace("\\",""));

				XmlNamespaceManager nsmgr = new XmlNamespaceManager(objXml.NameTable);
				nsmgr.AddNamespace( "HL7", "urn:hl7-org:v3" );

				XslCompiledTransform xslt = new XslCompiledTransform();
				// The relative name is resolved against the process's current directory.
				xslt.Load("HITSPC32.xslt");
				
				StringWriter writer = new StringWriter(); 

				xslt.Transform(objXml, null, writer);
								
				if(writer != null)
				{
					transformed = writer.ToString();

					// A StringWriter reports UTF-16, so the output carries a utf-16 declaration;
					// it is removed so the stylesheet instruction can be the first line.
					transformed = transformed.Replace(@"<?xml version=""1.0"" encoding=""utf-16""?>","");
					transformed = @"<?xml-stylesheet type=""text/xsl"" href=""CCD.xsl""?>" + transformed;				
				}
			}
			catch(Exception ex)
			{
				throw new ApplicationException(String.Format("CCD Translator Error: {0}", ex.ToString()));
			}

			return transformed;
		}

	}
}
