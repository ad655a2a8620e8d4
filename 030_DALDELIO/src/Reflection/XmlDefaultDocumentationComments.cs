using System;
using System.Xml;
using System.Reflection;

using DALDELIO.Xml;

namespace DALDELIO.Reflection {
	/** <summary>XmlDefaultDocumentationComments</summary> */
	public class XmlDefaultDocumentationComments {
		/** <summary>m_xmlDocument</summary> */
		private XmlDocument m_xmlDocument;
		/**
		<summary>Load xml file from file system.</summary>
		<param name="filename"></param>
		*/
		public void Load(string filename) {
			// Replaces any document loaded before; until a document is loaded, every lookup
			// returns an empty result.
			m_xmlDocument = XmlLib.LoadFile(filename);			
		}
		/**
		<summary>Get type members.</summary>
		<param name="type"></param>
		<param name="name"></param>
		<returns>XmlNode.</returns>
		*/
		public XmlNode GetMember(string type, string name) {
			if (m_xmlDocument == null) {
				return null;
			}
			// A prefix match, so the name "N.C.Run" also matches "N.C.Run(System.Int32)" or
			// "N.C.Runner"; only the first match in document order is returned.
			string path = String.Format("/doc/members/member[starts-with(@name, '{0}:{1}')]", type, name);
			return m_xmlDocument.SelectSingleNode(path);
		}
		/**
		<summary>Get member summary.</summary>
		<param name="type"></param>
		<param name="name"></param>
		<returns>string.</returns>
		*/
		public string GetMemberSummary(string type, string name) {
			XmlNode node = GetMember(type, name);
			if (node == null) {
				return "";
			}
			if ((node = node.SelectSingleNode("summary")) != null) {
				// Inner XML is kept, so tags like <see/> stay in the text; only the whitespace is
				// collapsed.
				return StripWS(node.InnerXml);
			}
			return "";
		}
		/**
		<summary>Get member return value.</summary>
		<param name="name"></param>
		<returns>string.</returns>
		*/
		public string GetMemberReturns(string type, string name) {
			XmlNode node = GetMember(type, name);
			if (node == null) {
				return "";
			}
			if ((node = node.SelectSingleNode("returns")) != null) {
				return StripWS(node.InnerXml);
			}
			return "";
		}
		/**
		<summary>Get member exceptions.</summary>
		<param name="name"></param>
		<returns>string.</returns>
		*/
		public string GetMemberExceptions(string type, string name) {
			XmlNode node = GetMember(type, name);
			if (node == null) {
				return "";
			}
			XmlNodeList list = node.SelectNodes("exception");
			if ((list != null) && (list.Count > 0)) {
				string result = "";
				foreach (XmlNode ex in list) {
					// Each exception is rebuilt with only its cref attribute; an entry without
					// cref fails here.
					result += String.Format("<exception cref='{0}'>", ex.Attributes["cref"].Value);
					result += StripWS(ex.InnerXml);
					result += "</exception>";
				}
				return result;
			}
			return "";
		}
		/**
		<summary>Get Class.</summary>
		<param name="name"></param>
		<returns>XmlNode.</returns>
		*/
		public XmlNode GetClass(string name) {
			return GetMember("T", name);
		}
		/**
		<summary>Get Class Summary.</summary>
		<param name="name"></param>
		<returns>string.</returns>
		*/
		public string GetClassSummary(string name) {
			return GetMemberSummary("T", name);
		}
		/**
		<summary>Get field.</summary>
		<param name="name"></param>
		<returns>XmlNode.</returns>
		*/
		public XmlNode GetField(string name) {
			return GetMember("F", name);
		}
		/**
		<summary>Get field summary.</summary>
		<returns>string.</returns>
		*/
		public string GetFieldSummary(string name) {
			return GetMemberSummary("F", name);
		}
		/**
		<summary>Get method.</summary>
		<param name="name"></param>
		<returns>XmlNode.</returns>
		*/
		public XmlNode GetMethod(string name) {
			return GetMember("M", name);
		}
		/**
		<summary>Get method exceptions.</summary>
		<param name="method"></param>
		<returns>string.</returns>
		*/
		public string GetMethodExceptions(MethodBase method) {
			// Only the name is used, so with overloads the first documented overload's text is
			// returned.
			string info = method.DeclaringType.FullName + ".";
			if (method.IsConstructor) {
				// Documentation files name constructors "#ctor", unlike the ".ctor" used by
				// reflection.
				info += "#ctor";
			}	else {
				info += method.Name;
			}
			return GetMemberExceptions("M", info);
		}
		/**
		<summary>Get method summary.</summary>
		<param name="method"></param>
		<returns>string.</returns>
		*/
		public string GetMethodSummary(MethodBase method) {
			string info = method.DeclaringType.FullName + ".";
			if (method.IsConstructor) {
				info += "#ctor";
			}	else {
				info += method.Name;
			}
			return GetMemberSummary("M", info);
		}
		/**
		<summary>Get method return value.</summary>
		<param name="method"></param>
		<returns>string.</returns>
		*/
		public string GetMethodReturns(MethodBase method) {
			string info = method.DeclaringType.FullName + ".";
			if (method.IsConstructor) {
				info += "#ctor";
			}	else {
				info += method.Name;
			}
			return GetMemberReturns("M", info);
		}
		/**
		<summary>Get property exceptions.</summary>
		<param name="property"></param>
		<returns>string.</returns>
		*/
		public string GetPropertyExceptions(PropertyInfo property) {
			string info = property.DeclaringType.FullName + "." + property.Name;
			return GetMemberExceptions("P", info);
		}
		/**
		<summary>Get property summary.</summary>
		<param name="property"></param>
		<returns>string.</returns>
		*/
		public string GetPropertySummary(PropertyInfo property) {
			string info = property.DeclaringType.FullName + "." + property.Name;
			return GetMemberSummary("P", info);
		}
		/**
		<summary>Get parameter summary.</summary>
		<param name="param"></param>
		<returns>string.</returns>
		*/
		public string GetParameterSummary(ParameterInfo param) {
			XmlNode node = GetMethod(param.Member.DeclaringType.FullName + "." + (param.Member is ConstructorInfo ? "#ctor" : param.Member.Name));
			if (node == null) {
				return "";
			}
			// The parameter's name is inserted into the XPath inside single quotes.
			node = node.SelectSingleNode(String.Format("param[@name='{0}']", param.Name));
			if (node == null) {
				return "";
			}
			return StripWS(node.InnerXml);
		}		
		// Collapse multiple white spaces between words to single space
		private string StripWS(string s) {
			// Each whitespace run becomes one space, e.g. " a\n\t b " gives "a b".
			string result = "";
			string unit = "";
			for (int i = 0; i < s.Length; i++) {
				if (char.IsWhiteSpace(s[i])) {
					if (unit.Length > 0) {
						result += unit + " ";
						unit = "";
					}
				}	else {
					unit += s[i];
				}
			}
			result += unit;
			return result.Trim();
		}
	}
}
