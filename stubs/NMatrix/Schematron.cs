// Stand-in for the NMatrix.Schematron library (not served by NuGet): a small working Schematron
// validator with the members HITSPC32_Validator calls. It reads ISO or 1.5 Schematron schemas
// (ns, phase/active, pattern, rule, assert, report, name, value-of), evaluates the rules with
// System.Xml.XPath and reports the failed asserts and the fired reports. With
// OutputFormatting.XML the report is <output><xml/><schematron><message>...</message></schematron></output>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace NMatrix.Schematron
{
    public enum OutputFormatting { Boolean, Log, Simple, Default, XML }

    public class ValidationException : Exception
    {
        public ValidationException(string message) : base(message) { }
    }

    public class Validator
    {
        private readonly OutputFormatting format;
        private readonly List<XmlDocument> schemas = new List<XmlDocument>();

        public Validator() : this(OutputFormatting.Default) { }

        public Validator(OutputFormatting format)
        {
            this.format = format;
        }

        /// <summary>Phase to validate; null or "#ALL" runs every pattern.</summary>
        public string Phase { get; set; }

        public void AddSchema(string uri)
        {
            XmlDocument schema = new XmlDocument();
            schema.XmlResolver = null;
            schema.Load(uri);
            if (schema.DocumentElement == null || schema.DocumentElement.LocalName != "schema" || !IsSchematron(schema.DocumentElement))
            {
                throw new ArgumentException(uri + " is not a Schematron schema.");
            }
            schemas.Add(schema);
        }

        public IXPathNavigable Validate(TextReader reader)
        {
            List<string[]> xmlErrors = new List<string[]>();
            List<string[]> messages = new List<string[]>();
            XPathDocument document = null;
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                using (XmlReader xr = XmlReader.Create(reader, settings))
                {
                    document = new XPathDocument(xr, XmlSpace.Preserve);
                }
            }
            catch (XmlException ex)
            {
                xmlErrors.Add(new[] { ex.Message, "/", ex.LineNumber.ToString(), ex.LinePosition.ToString() });
            }
            if (document != null)
            {
                foreach (XmlDocument schema in schemas)
                {
                    Run(schema, document.CreateNavigator(), messages);
                }
            }
            if (xmlErrors.Count == 0 && messages.Count == 0)
            {
                return document;
            }
            throw new ValidationException(Format(xmlErrors, messages));
        }

        private static bool IsSchematron(XmlElement e)
        {
            return e.NamespaceURI == "http://purl.oclc.org/dsdl/schematron" || e.NamespaceURI == "http://www.ascc.net/xml/schematron";
        }

        private void Run(XmlDocument schema, XPathNavigator input, List<string[]> messages)
        {
            XmlNamespaceManager ns = new XmlNamespaceManager(new NameTable());
            List<string> active = null;
            foreach (XmlElement e in Children(schema.DocumentElement, "ns"))
            {
                ns.AddNamespace(e.GetAttribute("prefix"), e.GetAttribute("uri"));
            }
            if (!string.IsNullOrEmpty(Phase) && Phase != "#ALL")
            {
                foreach (XmlElement phase in Children(schema.DocumentElement, "phase"))
                {
                    if (phase.GetAttribute("id") == Phase)
                    {
                        active = new List<string>();
                        foreach (XmlElement a in Children(phase, "active"))
                        {
                            active.Add(a.GetAttribute("pattern"));
                        }
                    }
                }
                if (active == null)
                {
                    throw new ValidationException("Phase '" + Phase + "' is not defined in the schema.");
                }
            }
            foreach (XmlElement pattern in Children(schema.DocumentElement, "pattern"))
            {
                if (active != null && !active.Contains(pattern.GetAttribute("id")))
                {
                    continue;
                }
                // A node is checked by the first rule of a pattern whose context it matches.
                HashSet<string> done = new HashSet<string>();
                foreach (XmlElement rule in Children(pattern, "rule"))
                {
                    string context = rule.GetAttribute("context");
                    XPathNodeIterator nodes = input.Select(Compile(context.StartsWith("/") ? context : "//" + context, ns));
                    while (nodes.MoveNext())
                    {
                        XPathNavigator node = nodes.Current.Clone();
                        if (!done.Add(PathOf(node)))
                        {
                            continue;
                        }
                        foreach (XmlElement test in Children(rule, null))
                        {
                            bool isAssert = test.LocalName == "assert";
                            if (!isAssert && test.LocalName != "report")
                            {
                                continue;
                            }
                            if (ToBoolean(node.Evaluate(Compile(test.GetAttribute("test"), ns))) != isAssert)
                            {
                                IXmlLineInfo line = node as IXmlLineInfo;
                                messages.Add(new[] { Text(test, node, ns), PathOf(node), line == null ? "0" : line.LineNumber.ToString(), line == null ? "0" : line.LinePosition.ToString() });
                            }
                        }
                    }
                }
            }
        }

        private static IEnumerable<XmlElement> Children(XmlElement parent, string localName)
        {
            foreach (XmlNode n in parent.ChildNodes)
            {
                XmlElement e = n as XmlElement;
                if (e != null && IsSchematron(e) && (localName == null || e.LocalName == localName))
                {
                    yield return e;
                }
            }
        }

        private static XPathExpression Compile(string xpath, XmlNamespaceManager ns)
        {
            XPathExpression expr = XPathExpression.Compile(xpath);
            expr.SetContext(ns);
            return expr;
        }

        private static bool ToBoolean(object value)
        {
            if (value is bool) return (bool)value;
            if (value is double) return (double)value != 0 && !double.IsNaN((double)value);
            if (value is string) return ((string)value).Length > 0;
            XPathNodeIterator it = value as XPathNodeIterator;
            return it != null && it.MoveNext();
        }

        private static string Text(XmlElement test, XPathNavigator node, XmlNamespaceManager ns)
        {
            StringBuilder sb = new StringBuilder();
            foreach (XmlNode part in test.ChildNodes)
            {
                if (part is XmlText || part is XmlCDataSection || part is XmlWhitespace)
                    sb.Append(part.Value);
                else if (part.LocalName == "name")
                    sb.Append(node.Name);
                else if (part.LocalName == "value-of")
                {
                    object value = node.Evaluate(Compile(((XmlElement)part).GetAttribute("select"), ns));
                    XPathNodeIterator it = value as XPathNodeIterator;
                    sb.Append(it != null ? (it.MoveNext() ? it.Current.Value : "") : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                }
                else
                    sb.Append(part.InnerText);
            }
            return sb.ToString().Trim();
        }

        private static string PathOf(XPathNavigator node)
        {
            XPathNavigator n = node.Clone();
            string path = "";
            while (n.NodeType != XPathNodeType.Root)
            {
                if (n.NodeType == XPathNodeType.Attribute)
                {
                    path = "/@" + n.Name + path;
                }
                else
                {
                    int index = 1;
                    XPathNavigator sibling = n.Clone();
                    while (sibling.MoveToPrevious())
                    {
                        if (sibling.NodeType == n.NodeType && sibling.Name == n.Name) index++;
                    }
                    path = "/" + (n.NodeType == XPathNodeType.Element ? n.Name : "node()") + "[" + index + "]" + path;
                }
                n.MoveToParent();
            }
            return path.Length == 0 ? "/" : path;
        }

        private string Format(List<string[]> xmlErrors, List<string[]> messages)
        {
            if (format == OutputFormatting.Boolean)
            {
                return "false";
            }
            if (format != OutputFormatting.XML)
            {
                StringBuilder text = new StringBuilder();
                foreach (string[] m in xmlErrors) text.AppendLine(string.Format("XML: {0} ({2},{3})", m));
                foreach (string[] m in messages) text.AppendLine(format == OutputFormatting.Simple ? m[0] : string.Format("{0}\r\n   At: {1} ({2},{3})", m));
                return text.ToString();
            }
            StringBuilder sb = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("output");
                WriteMessages(w, "xml", xmlErrors);
                WriteMessages(w, "schematron", messages);
                w.WriteEndElement();
            }
            return sb.ToString();
        }

        private static void WriteMessages(XmlWriter w, string section, List<string[]> messages)
        {
            w.WriteStartElement(section);
            foreach (string[] m in messages)
            {
                w.WriteStartElement("message");
                w.WriteElementString("text", m[0]);
                w.WriteElementString("path", m[1]);
                w.WriteStartElement("position");
                w.WriteAttributeString("line", m[2]);
                w.WriteAttributeString("column", m[3]);
                w.WriteEndElement();
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }
    }
}
