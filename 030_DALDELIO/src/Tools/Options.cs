/*
 * Holds string options in a hash table keyed by name, filled from option elements of XML files or
 * nodes, from an attribute collection, or through the setters. Each Merge adds or overwrites
 * entries, so a later source wins over an earlier one for the same name. Typed getters read the
 * stored string and parse it with the invariant culture, falling back to the caller's default when
 * the value is missing or cannot be parsed; typed setters write the matching invariant-culture
 * string.
 */
using System;
using System.Collections;
using System.Xml;
using System.Globalization;

namespace DALDELIO.Tools {

	/// <summary>
	/// A class that merges option data from multiple sources.
	/// Each tool can have it's own options, but I want them to be
	/// documented in a central place.
	/// </summary>
	public class Options : IEnumerable {

		#region Private Data

		/// <summary>
		/// Maps option name to value; every setter shown here stores a string, and enumerating
		/// yields the table's DictionaryEntry pairs in no fixed order.
		/// </summary>
		Hashtable m_options = new Hashtable();
		
		#endregion

		#region Constructors

		public Options(string fname, string xpath) {
			Merge(fname, xpath);
		}

		public Options(XmlDocument document, string xpath) {
			Merge(document, xpath);
		}

		public Options(XmlNode node, string xpath) {
			Merge(node, xpath);
		}

		public Options(XmlNode node) : this(node, "") { }

		/// <summary>
		/// Copies every attribute as a name-to-value entry; a null collection leaves the options
		/// empty instead of throwing.
		/// </summary>
		public Options(XmlAttributeCollection attrs) {
			if( attrs == null) return;

			foreach( XmlAttribute attr in attrs) {
				this[attr.Name] = attr.Value;
			}
		}

		#endregion

		#region Loading options and searching

		/// <summary>
		/// A file that cannot be loaded is traced as an error and the options stay as they were, so
		/// the caller gets no exception.
		/// </summary>
		public void Merge(string fname, string xpath) {
			XmlDocument doc = null;
			
			try {
				doc = Xml.XmlLib.LoadFile(fname);
			} catch(Exception e) {
				Shared.Tracer.Error(e, "Options.LoadOptions: missing configuration file '{0}'", fname);
				return;
			}

			Merge(doc, xpath);
		}

		public void Merge(XmlNode document, string xpath) {
			if (document == null) return;

			// With no path given, options are searched at options/option relative to the given
			// node, so passing a document whose root is options with option children finds them;
			// Options(XmlNode) relies on this by passing an empty path.
			if (StdLib.IsNullOrEmpty(xpath)) {
				xpath = "options/option";
			}

			XmlNodeList nodes = document.SelectNodes(xpath);

			if (nodes == null) {
				Shared.Tracer.Write("Options.Merge: no options found at '{1}' in '{0}'.", document.BaseURI, xpath);
			} else {

				// NOTE: Node may be null
				foreach (XmlNode node in nodes) {
					if (node == null) {
						Shared.Tracer.Write("Options.Merge: null node encountered whilst scanning selected nodes!");
						continue;
					}

					XmlAttribute name = node.Attributes["name"];
					XmlAttribute value = node.Attributes["value"];

					// Elements lacking either a name or a value attribute are skipped without a
					// trace line.
					if((name != null) && (name.Value != null) && (value != null) && (value.Value != null)) {
						string key = name.Value;
						string val = value.Value;

						Shared.Tracer.Write("Options.Merge: {0} = '{1}'", key, val);

						// NOTE: Overwrite key if it already is defined.
						m_options[key] = val;

					}
				}
			}
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator IEnumerable.GetEnumerator() {
			return m_options.GetEnumerator();
		}

		#endregion

		#region Public Methods

		public string this[string name] {
			get {
				return Get(name);
			}

			set {
				m_options[name] = value;
			}
		}

		/// <summary>
		/// A name never set gives null from the table, so the default is returned; Get(name)
		/// therefore yields an empty string for missing names.
		/// </summary>
		public string Get(string name, string dflt) {
            object value = m_options[name];
            string svalue = value as string;

			if (value == null) return dflt;
            if(svalue != null) return svalue;
			
			return String.Format(CultureInfo.InvariantCulture, "{0}", value);
		}

		public string Get(string name) {
			return Get(name, "");
		}

		/// <summary>
		/// A missing name reads as an empty string, which Parse rejects, so the default comes back
		/// through the catch branch with a trace line; "42" gives 42, while "4.2" gives the
		/// default.
		/// </summary>
		public int Get(string name, int dflt) {
			string value = this[name];

		    try {
				return Int32.Parse(value, CultureInfo.InvariantCulture);
			} catch(Exception e) {
			    Shared.Tracer.Write(e, "DALDELIO.Tools.Options.Get(): cannot convert option '{0}' into an integer, value = '{1}'", name, value);
				return dflt;
			}
		}

        [CLSCompliant(false)]
		public uint Get(string name, uint dflt) {
			string value = this[name];

		    try {
				return UInt32.Parse(value, CultureInfo.InvariantCulture);
			} catch(Exception e) {
			    Shared.Tracer.Write(e, "DALDELIO.Tools.Options.Get(): cannot convert option '{0}' into an unsigned integer, value = '{1}'", name, value);
				return dflt;
			}
		}

		public Decimal Get(string name, Decimal dflt) {
			string value = this[name];

		    try {
				return Decimal.Parse(value, CultureInfo.InvariantCulture);
			} catch(Exception e) {
			    Shared.Tracer.Write(e, "DALDELIO.Tools.Options.Get(): cannot convert option '{0}' into a decimal, value = '{1}'", name, value);
				return dflt;
			}
		}

		public bool Get(string name, bool dflt) {
			string value = this[name];

			// Unlike the numeric getters, a missing or empty value returns the default without
			// tracing; Boolean.Parse accepts true or false in any letter case, and anything else
			// falls back to the default.
			if(StdLib.IsNullOrEmpty(value)) return dflt;

		    try {
				return Boolean.Parse(value);
			} catch(Exception e) {
			    Shared.Tracer.Write(e, "DALDELIO.Tools.Options.Get(): cannot convert option '{0}' into a boolean, value = '{1}'", name, value);
				return dflt;
			}
		}

		// Setters

		public void Set(string name, string value) {
			this[name] = value;
		}

		public void Set(string name, int value) {
			this[name] = value.ToString(CultureInfo.InvariantCulture);
		}

        [CLSCompliant(false)]
		public void Set(string name, uint value) {
			this[name] = value.ToString(CultureInfo.InvariantCulture);
		}

		public void Set(string name, Decimal value) {
			this[name] = value.ToString(CultureInfo.InvariantCulture);
		}

		public void Set(string name, bool value) {
			this[name] = value.ToString(CultureInfo.InvariantCulture);
		}

		// Look a bit similar to property getters.

		public int      GetInt(string name)     { return Get(name, 0); }
        [CLSCompliant(false)]
		public uint     GetUInt(string name)    { return Get(name, (uint)0); }
		public Decimal GetDecimal(string name) { return Get(name, (Decimal)0); }
		public bool     GetBoolean(string name) { return Get(name, false); }

        #endregion
	}
}
