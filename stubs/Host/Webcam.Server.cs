// Stand-in for the EHR application server calls the Chart Capture launcher makes: the synchronous
// task client (cyviRix.Framework.Service) runs the named server method in-process, and the SAML
// service (cyviRix.FrameworkBO.Util) issues the sign-on response for the token parameters. The
// response is a SAML 2.0 Response, unsigned (the stand-in holds no signing key), base64-encoded.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Xml;
using cyviRix.Framework.Context;

namespace cyviRix.Framework.Service {
	public static partial class SyncTaskManagerClient {
		/// <summary>Runs the public static method <paramref name="method"/> of <paramref name="type"/> on the server.</summary>
		public static T StartSyncTaskWithMethod<T>(PrmServer server, Type type, string method, object[] args) {
			MethodInfo target = type.GetMethod(method, BindingFlags.Public | BindingFlags.Static);
			if (target == null) throw new MissingMethodException(type.FullName, method);
			try {
				T result = (T)target.Invoke(null, args);
				server?.Log.Add(new PrmServer.Call { Method = type.Name + "." + method, Arguments = args, Result = result });
				return result;
			} catch (TargetInvocationException ex) {
				throw ex.InnerException;
			}
		}
	}
}

namespace cyviRix.Framework.Context {
	public partial class PrmServer {
		/// <summary>One task the server ran: which method, with what, and its answer.</summary>
		public class Call {
			public string Method;
			public object[] Arguments;
			public object Result;
		}

		/// <summary>The server's request log.</summary>
		public List<Call> Log { get; } = new List<Call>();
	}
}

namespace cyviRix.FrameworkBO.Util {
	public partial class SAML {
		public partial class TokenParameters {
			public int expiration { get; set; }
			public string login { get; set; }
			public string lastName { get; set; }
			public string firstName { get; set; }
			public string DOB { get; set; }
			public string customerNum { get; set; }
			public string patientMRN { get; set; }
		}

		const string Protocol = "urn:oasis:names:tc:SAML:2.0:protocol", Assertion = "urn:oasis:names:tc:SAML:2.0:assertion";

		/// <summary>A SAML response for the user, valid for the token's minutes, carrying the patient attributes.</summary>
		public static string GenerateSAMLResponse(TokenParameters token) {
			if (token == null || string.IsNullOrEmpty(token.login)) throw new ArgumentException("A login is required.", nameof(token));
			DateTime now = DateTime.UtcNow;
			string issued = XmlConvert.ToString(now, XmlDateTimeSerializationMode.Utc);
			XmlDocument doc = new XmlDocument();
			XmlElement response = Add(doc, doc, Protocol, "samlp:Response");
			response.SetAttribute("ID", "_" + Guid.NewGuid().ToString("N"));
			response.SetAttribute("Version", "2.0");
			response.SetAttribute("IssueInstant", issued);
			Add(doc, response, Assertion, "saml:Issuer").InnerText = "cyviRix.Prm";
			Add(doc, Add(doc, response, Protocol, "samlp:Status"), Protocol, "samlp:StatusCode").SetAttribute("Value", "urn:oasis:names:tc:SAML:2.0:status:Success");
			XmlElement assertion = Add(doc, response, Assertion, "saml:Assertion");
			assertion.SetAttribute("ID", "_" + Guid.NewGuid().ToString("N"));
			assertion.SetAttribute("Version", "2.0");
			assertion.SetAttribute("IssueInstant", issued);
			Add(doc, assertion, Assertion, "saml:Issuer").InnerText = "cyviRix.Prm";
			Add(doc, Add(doc, assertion, Assertion, "saml:Subject"), Assertion, "saml:NameID").InnerText = token.login;
			XmlElement conditions = Add(doc, assertion, Assertion, "saml:Conditions");
			conditions.SetAttribute("NotBefore", issued);
			conditions.SetAttribute("NotOnOrAfter", XmlConvert.ToString(now.AddMinutes(token.expiration), XmlDateTimeSerializationMode.Utc));
			XmlElement attributes = Add(doc, assertion, Assertion, "saml:AttributeStatement");
			foreach (var pair in new[] { ("lastName", token.lastName), ("firstName", token.firstName), ("DOB", token.DOB), ("customerNum", token.customerNum), ("patientMRN", token.patientMRN) }) {
				XmlElement attribute = Add(doc, attributes, Assertion, "saml:Attribute");
				attribute.SetAttribute("Name", pair.Item1);
				Add(doc, attribute, Assertion, "saml:AttributeValue").InnerText = pair.Item2 ?? "";
			}
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(doc.OuterXml));
		}

		static XmlElement Add(XmlDocument doc, XmlNode parent, string ns, string name) {
			return (XmlElement)parent.AppendChild(doc.CreateElement(name, ns));
		}
	}
}
