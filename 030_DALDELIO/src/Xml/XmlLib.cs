using System;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Globalization;
using Shared = DALDELIO.Shared;
using DALDELIO.Drawing;

namespace DALDELIO.Xml {
	public static class XmlLib {
		#region InnerText GET
		/// <summary>
		/// Gets the InnerText or the default value
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath for searching the node</param>
		/// <param name="def">The defaul value</param>
		/// <returns>The InnerText value</returns>
		public static string GetXpathText(XmlNode node, string xpath, string def) {
			// A null node yields the default rather than throwing, so callers can chain lookups on
			// optional parents.
			if(node == null)
				return def;

			// An empty xpath reads the node's own text instead of searching below it.
			if(!StdLib.IsNullOrEmpty(xpath)) {
				node = node.SelectSingleNode(xpath);

				if(node == null)
					return def;
			}

			// InnerText joins the text of every descendant, so a node with child elements returns
			// their text run together.
			return node.InnerText;
		}


		/// <summary>
		/// Gets the innerText of the node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath for searching the node</param>
		/// <returns>The InnerText value</returns>
		public static string GetXpathText(XmlNode node, string xpath) {
			return GetXpathText(node, xpath, "");
		}


		/// <summary>
		/// Gets the InnerText or the default value
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath for searching the node</param>
		/// <param name="def">The defaul value</param>
		/// <returns>The Boolean value</returns>
		public static bool GetXpathText(XmlNode node, string xpath, bool def) {
			// A missing node and an empty text both fall back to the default; only non-empty text
			// is parsed.
			string def2 = GetXpathText(node, xpath, "");

			if(StdLib.IsNullOrEmpty(def2))
				return def;

			// Converting
			try {
				// Parse failures are traced and swallowed, so a malformed value silently becomes
				// the default.
				return ParseAsBool(def2);
			}
			catch(Exception e) {
				Shared.Tracer.Write(e, "Error converting to boolean value the value {0}", def2);
				return def;
			}
		}


		/// <summary>
		/// Gets the InnerText or the default value
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath for searching the node</param>
		/// <param name="def">The defaul value</param>
		/// <returns>The int value</returns>
		public static int GetXpathText(XmlNode node, string xpath, int def) {
			string def2 = GetXpathText(node, xpath, "");

			if(StdLib.IsNullOrEmpty(def2))
				return def;

			// Converting
			try {
				// Invariant culture keeps files portable across machine locales; "1,5" fails here
				// and returns the default.
				return int.Parse(def2, CultureInfo.InvariantCulture);
			}
			catch(Exception e) {
				Shared.Tracer.Write(e, "Error converting to int value the value {0}", def2);
				return def;
			}
		}


		/// <summary>
		/// Gets the InnerText or the default value
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath for searching the node</param>
		/// <param name="def">The defaul value</param>
		/// <returns>The Double value</returns>
		public static double GetXpathText(XmlNode node, string xpath, double def) {
			string def2 = GetXpathText(node, xpath, "");

			if(StdLib.IsNullOrEmpty(def2))
				return def;

			// Converting
			try {
				// Invariant culture means the decimal separator is always a period, e.g. "2.5"
				// parses to 2.5 on any locale.
				return double.Parse(def2, CultureInfo.InvariantCulture);
			}
			catch(Exception e) {
				Shared.Tracer.Write(e, "Error converting to double value the value {0}", def2);
				return def;
			}
		}


		/// <summary>
		/// Gets the InnerText or the default value
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath for searching the node</param>
		/// <param name="def">The defaul value</param>
		/// <returns>The Float value</returns>
		public static float GetXpathText(XmlNode node, string xpath, float def) {
			string def2 = GetXpathText(node, xpath, "");

			if(StdLib.IsNullOrEmpty(def2))
				return def;

			// Converting
			try {
				return float.Parse(def2, CultureInfo.InvariantCulture);
			}
			catch(Exception e) {
				Shared.Tracer.Write(e, "Error converting to float value the value {0}", def2);
				return def;
			}
		}


		/// <summary>
		/// Gets the InnerText or the default value
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath for searching the node</param>
		/// <param name="def">The defaul value</param>
		/// <returns>The Decimal value</returns>
		public static decimal GetXpathText(XmlNode node, string xpath, decimal def) {
			string def2 = GetXpathText(node, xpath, "");

			if(StdLib.IsNullOrEmpty(def2))
				return def;

			// Converting
			try {
				return decimal.Parse(def2, CultureInfo.InvariantCulture);
			}
			catch(Exception e) {
				Shared.Tracer.Write(e, "Error converting to decimal value the value {0}", def2);
				return def;
			}
		}


		/// <summary>
		/// Gets the InnerText or the default value
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath for searching the node</param>
		/// <param name="def">The defaul value</param>
		/// <returns>The Date/Time value</returns>
		public static DateTime GetXpathText(XmlNode node, string xpath, DateTime def) {
			string def2 = GetXpathText(node, xpath, "");

			if(StdLib.IsNullOrEmpty(def2))
				return def;

			// Converting
			try {
				// Parsed with invariant culture to match the format written by the DateTime
				// setters below.
				return DateTime.Parse(def2, CultureInfo.InvariantCulture);
			}
			catch(Exception e) {
				Shared.Tracer.Write(e, "Error converting to date/time value the value {0}", def2);
				return def;
			}
		}
		#endregion


		#region Atributos Nodo GET
		/// <summary>
		/// Gets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath to find the node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="def">The value to return if the attribute doesn't exits</param>
		/// <returns>The string value of the attribute</returns>
		public static string GetXpathAttr(XmlNode node, string xpath, string name, string def) {
			#region Validations
			if(node == null)
				return def;

			if(!StdLib.IsNullOrEmpty(xpath)) {
				node = node.SelectSingleNode(xpath);

				if(node == null)
					return def;
			}

			// Non-element nodes such as text nodes have no attribute collection.
			if(node.Attributes == null)
				return def;

			// Buscando el atributo
			XmlAttribute a = node.Attributes[name];
			if(a == null)
				return def;

			// Validando el valor
			if(a.Value == null)
				return def;
			#endregion

			// An attribute present with an empty value returns the empty string, not the default.
			return a.Value;
		}


		/// <summary>
		/// Sets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath to find the node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="val">The string value of the attribute</param>
		public static void SetXpathAttr(XmlNode node, string xpath, string name, string val) {
			#region Validations
			if(node == null) {
				// Writing to a null node is traced and ignored rather than raising.
				Shared.Tracer.Debug("XmlLib.SetXpathAttr: node is null!");
				return;
			}
		
			if(!StdLib.IsNullOrEmpty(xpath)) {
				// Unlike the getter, the setter builds any missing elements along the path before
				// writing.
				node = CreateNode(node, xpath);

				// Validando el valor
				if(node == null)
					return;
			}
			#endregion

			// Attributes must be created by the owning document or SetNamedItem rejects them.
			XmlAttribute a = GetOwnerDocument(node).CreateAttribute(name);

			// Assign value
			a.Value = val;

			// Append to attributes
			if(node.Attributes == null)
				return;

			// SetNamedItem replaces an existing attribute of the same name instead of adding a
			// duplicate.
			node.Attributes.SetNamedItem(a);
		}


		/// <summary>
		/// Gets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="def">The value to return if the attribute doesn't exits</param>
		/// <returns>The string value of the attribute</returns>
		public static string GetAttr(XmlNode node, string name, string def) {
			return GetXpathAttr(node, "", name, def);
		}


		/// <summary>
		/// Sets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath to find the node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="val">The string value of the attribute</param>
		public static void SetAttr(XmlNode node, string name, string val) {
			SetXpathAttr(node, "", name, val);
		}


		/// <summary>
		/// Gets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath to find the node</param>
		/// <param name="name">The attribute name</param>
		/// <returns>The string value of the attribute</returns>
		public static string GetAttr(XmlNode node, string name) {
			return GetAttr(node, name, "");
		}


		/// <summary>
		/// Gets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath to find the node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="def">The value to return if the attribute doesn't exits</param>
		/// <returns>The boolean value of the attribute</returns>
		public static bool GetXpathAttr(XmlNode node, string xpath, string name, bool def) {
			// Booleans accept "true"/"false" in any case or any number, where non-zero is true.
			string def2 = GetXpathAttr(node, xpath, name, "");

			if(StdLib.IsNullOrEmpty(def2))
				return def;

			// Parseando
			try {
				return ParseAsBool(def2);
			}
			catch(Exception e) {
				Shared.Tracer.Write(e, "Error converting to bool value the value {1} of the node {0}", name, def2);
				return def;
			}
		}


		/// <summary>
		/// Sets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath to find the node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="val">The string value of the attribute</param>
		public static void SetXpathAttr(XmlNode node, string xpath, string name, bool val) {
			// Written as "True"/"False", which the bool getter reads back case-insensitively.
			SetXpathAttr(node, xpath, name, val.ToString(CultureInfo.InvariantCulture));
		}


		/// <summary>
		/// Gets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="def">The value to return if the attribute doesn't exits</param>
		/// <returns>The string value of the attribute</returns>
		public static bool GetAttr(XmlNode node, string name, bool def) {
			return GetXpathAttr(node, "", name, def);
		}


		/// <summary>
		/// Sets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="val">The string value of the attribute</param>
		public static void SetAttr(XmlNode node, string name, bool val) {
			SetXpathAttr(node, "", name, val);
		}


		/// <summary>
		/// Gets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath to find the node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="def">The value to return if the attribute doesn't exits</param>
		/// <returns>The int value of the attribute</returns>
		public static int GetXpathAttr(XmlNode node, string xpath, string name, int def) {
			string def2 = GetXpathAttr(node, xpath, name, "");

			if(StdLib.IsNullOrEmpty(def2))
				return def;

			// Parseando
			try {
				return int.Parse(def2, CultureInfo.InvariantCulture);
			}
			catch(Exception e) {
				Shared.Tracer.Write(e, "Error converting to int value the value {1} of the node {0}", name, def2);
				return def;
			}
		}


		/// <summary>
		/// Sets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath to find the node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="val">The string value of the attribute</param>
		public static void SetXpathAttr(XmlNode node, string xpath, string name, int val) {
			SetXpathAttr(node, xpath, name, val.ToString(CultureInfo.InvariantCulture));
		}


		/// <summary>
		/// Gets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="def">The value to return if the attribute doesn't exits</param>
		/// <returns>The string value of the attribute</returns>
		public static int GetAttr(XmlNode node, string name, int def) {
			return GetXpathAttr(node, "", name, def);
		}


		/// <summary>
		/// Sets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="val">The string value of the attribute</param>

		public static void SetAttr(XmlNode node, string name, int val) {
			SetXpathAttr(node, "", name, val);
		}


		/// <summary>
		/// Gets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath to find the node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="def">The value to return if the attribute doesn't exits</param>
		/// <returns>The double value of the attribute</returns>

		public static double GetXpathAttr(XmlNode node, string xpath, string name, double def) {
			string def2 = GetXpathAttr(node, xpath, name, "");

			if(StdLib.IsNullOrEmpty(def2))
				return def;

			// Parseando
			try {
				return double.Parse(def2, CultureInfo.InvariantCulture);
			}
			catch(Exception e) {
				Shared.Tracer.Write(e, "Error converting to double value the value {1} of the node {0}", name, def2);
				return def;
			}
		}


		/// <summary>
		/// Sets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath to find the node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="val">The string value of the attribute</param>
		public static void SetXpathAttr(XmlNode node, string xpath, string name, double val) {
			SetXpathAttr(node, xpath, name, val.ToString(CultureInfo.InvariantCulture));
		}


		/// <summary>
		/// Gets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="def">The value to return if the attribute doesn't exits</param>
		/// <returns>The string value of the attribute</returns>
		public static double GetAttr(XmlNode node, string name, double def) {
			return GetXpathAttr(node, "", name, def);
		}


		/// <summary>
		/// Sets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="val">The string value of the attribute</param>
		public static void SetAttr(XmlNode node, string name, double val) {
			SetXpathAttr(node, "", name, val);
		}


		/// <summary>
		/// Gets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath to find the node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="def">The value to return if the attribute doesn't exits</param>
		/// <returns>The float value of the attribute</returns>
		public static float GetXpathAttr(XmlNode node, string xpath, string name, float def) {
			string def2 = GetXpathAttr(node, xpath, name, "");

			if(StdLib.IsNullOrEmpty(def2))
				return def;

			// Parseando
			try {
				return float.Parse(def2, CultureInfo.InvariantCulture);
			}
			catch(Exception e) {
				Shared.Tracer.Write(e, "Error converting to float value the value {1} of the node {0}", name, def2);
				return def;
			}
		}


		/// <summary>
		/// Sets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath to find the node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="val">The string value of the attribute</param>
		public static void SetXpathAttr(XmlNode node, string xpath, string name, float val) {
			SetXpathAttr(node, xpath, name, val.ToString(CultureInfo.InvariantCulture));
		}


		/// <summary>
		/// Gets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="def">The value to return if the attribute doesn't exits</param>
		/// <returns>The string value of the attribute</returns>
		public static float GetAttr(XmlNode node, string name, float def) {
			return GetXpathAttr(node, "", name, def);
		}


		/// <summary>
		/// Sets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="val">The string value of the attribute</param>
		public static void SetAttr(XmlNode node, string name, float val) {
			SetXpathAttr(node, "", name, val);
		}


		/// <summary>
		/// Gets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath to find the node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="def">The value to return if the attribute doesn't exits</param>
		/// <returns>The decimal value of the attribute</returns>
		public static decimal GetXpathAttr(XmlNode node, string xpath, string name, decimal def) {
			string def2 = GetXpathAttr(node, xpath, name, "");

			if(StdLib.IsNullOrEmpty(def2))
				return def;

			// Parseando
			try {
				return decimal.Parse(def2, CultureInfo.InvariantCulture);
			}
			catch(Exception e) {
				Shared.Tracer.Write(e, "Error converting to decimal value the value {1} of the node {0}", name, def2);
				return def;
			}
		}


		/// <summary>
		/// Sets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath to find the node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="val">The string value of the attribute</param>
		public static void SetXpathAttr(XmlNode node, string xpath, string name, decimal val) {
			SetXpathAttr(node, xpath, name, val.ToString(CultureInfo.InvariantCulture));
		}


		/// <summary>
		/// Gets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="def">The value to return if the attribute doesn't exits</param>
		/// <returns>The string value of the attribute</returns>
		public static decimal GetAttr(XmlNode node, string name, decimal def) {
			return GetXpathAttr(node, "", name, def);
		}


		/// <summary>
		/// Sets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="val">The string value of the attribute</param>
		public static void SetAttr(XmlNode node, string name, decimal val) {
			SetXpathAttr(node, "", name, val);
		}


		/// <summary>
		/// Gets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath to find the node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="def">The value to return if the attribute doesn't exits</param>
		/// <returns>The color value of the attribute</returns>
		public static Color GetXpathAttr(XmlNode node, string xpath, string name, Color def) {
			string def2 = GetXpathAttr(node, xpath, name, "");

			if(StdLib.IsNullOrEmpty(def2))
				return def;

			// Parseando
			try {
				// ColorUtil receives the default too, so it may return it itself without throwing.
				return ColorUtil.GetColor(def2, def);
			}
			catch(Exception e) {
				Shared.Tracer.Write(e, "Error converting to Color value the value {1} of the node {0}", name, def2);
				return def;
			}
		}


		/// <summary>
		/// Sets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath to find the node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="val">The string value of the attribute</param>
		public static void SetXpathAttr(XmlNode node, string xpath, string name, Color val) {
			SetXpathAttr(node, xpath, name, ColorUtil.GetColorString(val));
		}


		/// <summary>
		/// Gets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="def">The value to return if the attribute doesn't exits</param>
		/// <returns>The string value of the attribute</returns>
		public static Color GetAttr(XmlNode node, string name, Color def) {
			return GetXpathAttr(node, "", name, def);
		}


		/// <summary>
		/// Sets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="val">The string value of the attribute</param>
		public static void SetAttr(XmlNode node, string name, Color val) {
			SetXpathAttr(node, "", name, val);
		}


		/// <summary>
		/// Gets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath to find the node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="def">The value to return if the attribute doesn't exits</param>
		/// <returns>The date/time value of the attribute</returns>
		public static DateTime GetXpathAttr(XmlNode node, string xpath, string name, DateTime def) {
			string def2 = GetXpathAttr(node, xpath, name, "");

			if(StdLib.IsNullOrEmpty(def2))
				return def;

			// Parseando
			try {
				return DateTime.Parse(def2, CultureInfo.InvariantCulture);
			}
			catch(Exception e) {
				Shared.Tracer.Write(e, "Error converting to DateTime value the value {1} of the node {0}", name, def2);
				return def;
			}
		}


		/// <summary>
		/// Sets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath to find the node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="val">The string value of the attribute</param>
		public static void SetXpathAttr(XmlNode node, string xpath, string name, DateTime val) {
			// The invariant culture format matches the invariant parse in the DateTime getter, so
			// values round-trip.
			SetXpathAttr(node, xpath, name, val.ToString(CultureInfo.InvariantCulture));
		}


		/// <summary>
		/// Gets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="def">The value to return if the attribute doesn't exits</param>
		/// <returns>The string value of the attribute</returns>
		public static DateTime GetAttr(XmlNode node, string name, DateTime def) {
			return GetXpathAttr(node, "", name, def);
		}


		/// <summary>
		/// Sets a string attribute of the specified node
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="val">The string value of the attribute</param>
		public static void SetAttr(XmlNode node, string name, DateTime val) {
			SetXpathAttr(node, "", name, val);
		}
		#endregion


		#region Data-access helpers
		/// <summary>
		/// Normalizes an XML string by escaping reserverd characters
		/// </summary>
		/// <param name="xml">The string to escape</param>
		/// <returns>the escaped string</returns>
		public static string Normalize(string xml) {
			if(StdLib.IsNullOrEmpty(xml))
				return xml;

			// The ampersand is escaped first; doing it later would turn the "&" of each new entity
			// into "&amp;amp;".
			xml = xml.Replace(@"&", @"&amp;");
			xml = xml.Replace(@"<", @"&lt;");
			xml = xml.Replace(@">", @"&gt;");
			xml = xml.Replace(@"""", @"&quot;");

			// Control characters
			for(char i = (char)0; i < (char)32; i++) {
				// Each control character below 32 becomes a decimal character reference, e.g. a
				// tab (9) becomes "&#9;".
				if(xml.IndexOf(i) != -1) {
					// Escape digit
					string rep = String.Format("&#{0};", (int)i);
					
					// Replace all digit instances
					xml = xml.Replace(i.ToString(), rep);
				}
			}

			// Regresando resultado
			return xml;
		}


		/// <summary>
		/// Change a string into an XML Safe string
		/// </summary>
		/// <param name="xml">XML input</param>
		/// <returns>XML safe output</returns>
		public static string Encode(string xml) {
			if(StdLib.IsNullOrEmpty(xml)) {
				return xml;
			}

			// Creando el builder
			StringBuilder strb = new StringBuilder(xml);

			// Reemplazando todos los caracteres en el xml
			XmlEntity[] escentities = XmlEntity.Entities;

			foreach(XmlEntity ent in escentities) {
				// Ampersand and angle brackets are skipped, so existing markup and entities in the
				// input pass through unchanged.
				switch(ent.Code) {
				case '&': continue;
				case '<': continue;
				case '>': continue;
				case '=': break;
				default: break;
				}
				strb.Replace(ent.Code.ToString(), ent.Reference);
			}
			return strb.ToString();
		}


		/// <summary>
		/// Convert XML entities into text.
		/// </summary>
		/// <param name="data">XML data</param>
		/// <returns>Equivalent text</returns>
		public static string Decode(string data) {
			if(StdLib.IsNullOrEmpty(data))
				return data;

			// Decodificando caracteres a partir de sus códigos
			data = data.Replace(@"&lt;", @"<");
			data = data.Replace(@"&gt;", @">");
			data = data.Replace(@"&quot;", @"""");

			// Control chars
			for(char i = (char)0; i < (char)32; i++) {
				// Escape digit
				string rep = String.Format("&#{0};", (int)i);

				// Replace all digit instances
				data = data.Replace(rep, i.ToString());

				// Escape HEX
				rep = String.Format("&#x{0:X};", (int)i);

				// Replace all digit instances
				data = data.Replace(rep, i.ToString());
			}

			// Escape all basic entities
			XmlEntity[] escentities = XmlEntity.Entities;

			// Both the numeric reference and the named form of each entity are turned back into
			// the character.
			foreach(XmlEntity ent in escentities) {
				// Replace all text instances
				data = data.Replace(ent.Reference, ent.Code.ToString());

				// Replace all name instances
				data = data.Replace(ent.Name, ent.Code.ToString());
			}
			// "&amp;" is decoded last, after every other entity, so that "&amp;lt;" becomes "&lt;"
			// and "&amp;quot;" becomes "&quot;", not "<" or a literal quote.
			data = data.Replace(@"&amp;", @"&");

			// Devolviendo resultado
			return data;
		}
		#endregion
		

		#region Rename is Node
		/// <summary>
		/// Rename a node
		/// </summary>
		/// <param name="node">The node to rename</param>
		/// <param name="name">The new name</param>
		/// <returns>The node renamed</returns>
		public static XmlNode RenameNode(XmlNode node, string name) {
			// Creating new node
			XmlDocument intoDoc = GetOwnerDocument(node);
			// A DOM node's name is read-only, so renaming means building a new element and
			// swapping it in.
			XmlNode newNode = intoDoc.CreateElement(name);

			// Copying attributes
			if(node.Attributes != null) {
				foreach(XmlAttribute a in node.Attributes) {
					// Attributes are cloned because an attribute can belong to only one element at
					// a time.
					newNode.Attributes.Append((XmlAttribute)a.Clone());
				}
			}

			// Copying values
			newNode.InnerXml = node.InnerXml;

			// Replacing
			node.ParentNode.ReplaceChild(newNode, node);

			// Return result
			return newNode;
		}
		#endregion


		#region Create node
		/// <summary>
		/// Creates a node under the specified path
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath to find the node</param>
		/// <returns>The XmlNode child created</returns>
		public static XmlElement CreateNode(XmlNode node, string xpath) {
			// With an empty path the given node is returned cast to XmlElement, which throws if it
			// is not an element.
			XmlNode child = node;
			// Each path segment is treated as a plain child name, so "a/b" finds or creates a then
			// b; empty segments from leading or doubled slashes are skipped.
			string[] xpaths = xpath.Split('/');

			if(xpaths == null)
				return node as XmlElement;

			for(int i = 0; i < xpaths.Length; i++) {
				string name = xpaths[i];
				if(StdLib.IsNullOrEmpty(name))
					continue;

				// Validando existencia del nodo hijo
				if((child = node.SelectSingleNode(name)) == null) {
					child = GetOwnerDocument(node).CreateElement(name);
					node.AppendChild(child);
				}
				node = child;
			}
			// The cast throws if the last matching child is not an element.
			return (XmlElement)child;
		}


		/// <summary>
		/// Creates a child node element
		/// </summary>
		/// <param name="doc">Parent XML Document</param>
		/// <param name="parent">Parent node</param>
		/// <param name="name">Element name</param>
		/// <param name="value">Element value</param>
		/// <returns>New element</returns>
		public static XmlElement CreateNode(XmlDocument doc, XmlNode parent, string name, string value) {
			// Creating element
			XmlElement el = doc.CreateElement(name);

			// Setting value
			el.InnerText = value;

			// Añadiendo el nodo
			parent.AppendChild(el);

			// Devolviendo el nodo
			return el;
		}


		/// <summary>
		/// Append a node under the specified path
		/// </summary>
		/// <param name="node">The parent node</param>
		/// <param name="xpath">The xpath to find the node</param>
		/// <returns>The XmlNode child created</returns>
		public static XmlElement AppendNode(XmlNode node, string xpath) {
			XmlNode child = node;
			string[] xpaths = xpath.Split('/');

			if(xpaths == null)
				return node as XmlElement;

			// Every segment except the last is found or created, so shared parents are reused.
			for(int i = 0; i < xpaths.Length - 1; i++) {
				string name = xpaths[i];
				if(StdLib.IsNullOrEmpty(name))
					continue;

				// Validando existencia del nodo hijo
				if((child = node.SelectSingleNode(name)) == null) {
					child = GetOwnerDocument(node).CreateElement(name);
					node.AppendChild(child);
				}
				node = child;
			}

			// the last element always must be appended
			child = GetOwnerDocument(node).CreateElement(xpaths[xpaths.Length - 1]);
			node.AppendChild(child);

			// returning
			return (XmlElement)child;
		}


		/// <summary>
		/// Creates a new XmlAttribute and set the value.
		/// </summary>
		/// <param name="doc">The XmlDocument context</param>
		/// <param name="name">The name of the attriobute</param>
		/// <param name="value">The value of the attribute</param>
		/// <returns>the XmlAttribute instance</returns>
		public static XmlAttribute CreateAttribute(XmlDocument doc, string name, string value) {
			// Creating attribute
			XmlAttribute att = doc.CreateAttribute(name);

			// Assing value
			att.Value = value;

			// Regresando la referencia
			return att;
		}


		/// <summary>
		/// Appends or sets an XmlAttribute and set the value.
		/// </summary>
		/// <param name="node">The parent Node</param>
		/// <param name="name">The name of the attriobute</param>
		/// <param name="value">The value of the attribute</param>
		public static void AppendAttribute(XmlNode node, string name, string value) {
			// An attribute that already exists is updated in place, never duplicated.
			XmlAttribute att = node.Attributes[name];
			if(att == null) {
				// Creating attribute
				att = GetOwnerDocument(node).CreateAttribute(name);

				// Appending attribute
				if(att == null)
					return;

				// Attributo append
				node.Attributes.Append(att);
			}

			// Assing value
			if(value != null)
				att.Value = value;
		}


		/// <summary>
		/// Appends or sets an XmlAttribute and set the value.
		/// </summary>
		/// <param name="node">The parent Node</param>
		/// <param name="name">The name of the attriobute</param>
		/// <param name="value">The value of the attribute</param>
		public static void AppendAttribute(XmlNode node, string name, bool value) {
			AppendAttribute(node, name, value.ToString(CultureInfo.InvariantCulture));
		}


		/// <summary>
		/// Appends or sets an XmlAttribute and set the value.
		/// </summary>
		/// <param name="node">The parent Node</param>
		/// <param name="name">The name of the attriobute</param>
		/// <param name="value">The value of the attribute</param>
		public static void AppendAttribute(XmlNode node, string name, int value) {
			AppendAttribute(node, name, value.ToString(CultureInfo.InvariantCulture));
		}


		/// <summary>
		/// Appends or sets an XmlAttribute and set the value.
		/// </summary>
		/// <param name="node">The parent Node</param>
		/// <param name="name">The name of the attriobute</param>
		/// <param name="value">The value of the attribute</param>
		public static void AppendAttribute(XmlNode node, string name, double value) {
			AppendAttribute(node, name, value.ToString(CultureInfo.InvariantCulture));
		}


		/// <summary>
		/// Appends or sets an XmlAttribute and set the value.
		/// </summary>
		/// <param name="node">The parent Node</param>
		/// <param name="name">The name of the attriobute</param>
		/// <param name="value">The value of the attribute</param>
		public static void AppendAttribute(XmlNode node, string name, DateTime value) {
			AppendAttribute(node, name, value.ToString(CultureInfo.InvariantCulture));
		}
		#endregion


		#region LoadFile
		/// <summary>
		/// Loads a XML file, Xincludes and resolves external entities (DTD)
		/// </summary>
		/// <param name="fname">The name of the file to load</param>
		/// <returns>The XmlDocument instance</returns>
		public static XmlDocument LoadFile(string fname) {
			return LoadFile(fname, false);
		}


		/// <summary>
		/// Loads a XML file, Xincludes and resolves external entities (DTD)
		/// </summary>
		/// <param name="fname">The name of the file to load</param>
		/// <param name="preserveWhitespace">So yo preserve whitespace</param>
		/// <returns>The XmlDocument instance</returns>
		public static XmlDocument LoadFile(string fname, bool preserveWhitespace) {
			// Reader
			XmlReader xr = null;

			// The path is resolved against the current directory, so a relative name depends on
			// where the process was started.
			try {
				// Create the XInclude aware XML reader
				xr = new GotDotNet.XInclude.XIncludingReader(System.IO.Path.Combine(System.Environment.CurrentDirectory, fname));

				// Creando una nueva instancia del tipo
				XmlDocument ret = new XmlDocument();

				// Do I have to preserve whitespace?
				ret.PreserveWhitespace = preserveWhitespace;

				// cargando xml
				ret.Load(xr);

				// Devolviendo el xml
				return ret;
			}
			finally {
				if(xr != null) {
					try {
						// Errors from Close are swallowed so they cannot hide the exception from
						// the load itself.
						xr.Close();
					}
					catch(Exception) { }
				}
			}
		}


		/// <summary>
		/// Loads a XML string an returns the XmlDocument instance
		/// </summary>
		/// <param name="str">The string with XML data</param>
		/// <returns>The XmlDocument instance</returns>
		public static XmlDocument LoadString(string str) {
			return LoadString(str, false);
		}


		/// <summary>
		/// Loads a XML string an returns the XmlDocument instance
		/// </summary>
		/// <param name="str">The string with XML data</param>
		/// <param name="preserveWhitespace">Do I have to preserve whitespace?</param>
		/// <returns>The XmlDocument instance</returns>
		public static XmlDocument LoadString(string str, bool preserveWhitespace) {
			XmlDocument doc = new XmlDocument();
			// With no resolver, external DTDs and entities in the string are never fetched.
			doc.XmlResolver = null;
			doc.PreserveWhitespace = preserveWhitespace;
			doc.LoadXml(str);

			return doc;
		}
		#endregion


		#region XmlNode locating helpers
		/// <summary>
		/// "TRUE", "False" and any number are accepted; "0" and "0.0" are false, "2" is true. Other
		/// text throws.
		/// </summary>
		private static bool ParseAsBool(string s) {
			s = s.ToLowerInvariant();

			// First test as textual value
			if(s == "true") {
				return true;
			}
			else if(s == "false") {
				return false;
			}

			// Any non-zero number is true, e.g. "-1" and "0.5" both give true.
			return double.Parse(s, CultureInfo.InvariantCulture) != 0;
		}


		/// <summary>
		/// A node without an owner is either the document itself or detached.
		/// </summary>
		private static XmlDocument GetOwnerDocument(XmlNode node) {
			if(node.OwnerDocument != null) {
				return node.OwnerDocument;
			}
			else if(node as XmlDocument != null) {
				return node as XmlDocument;
			}
			else {
				// A new empty document is returned as a last resort; elements it creates cannot be
				// appended to the original node.
				return new XmlDocument();
			}
		}
		#endregion
	}
}
