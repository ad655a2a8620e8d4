using System;
using System.Xml;
using DALDELIO.Xml;

namespace DALDELIO.Mado.Config
{
	/// <summary>
	/// Summary description for MadoSqlParameter.
	/// </summary>
	public class SqlParameter
	{
		private string m_name;
		/// <summary>
		/// Name
		/// </summary>
		public string Name { get { return m_name; } set { m_name = value; } }

		private string m_value;
		/// <summary>
		/// Value or Reference name
		/// </summary>
		public string Value { get { return m_value; } set { m_value = value; } }

		/// <summary>
		/// True if refrence ${...}
		/// </summary>
		public bool IsReference
		{
			get
			{
				// Throws if Value is null, which the parameterless constructor leaves it as.
				return m_value.StartsWith("${") && m_value.EndsWith("}");
			}
		}

		/// <summary>
		/// Reference name if IsReference
		/// </summary>
		public string ReferencedName
		{
			get
			{
				// Strips "${" and "}", so "${user}" gives "user". This only makes sense when
				// IsReference is true.
				return m_value.Substring(2,m_value.Length-3);
			}
		}

		public SqlParameter()
		{
		}

		public SqlParameter(string name, string value):this()
		{
			m_name = name;
			m_value = value;
		}

		public SqlParameter(XmlNode node):this()
		{
			m_name =	XmlLib.GetAttr(node,"name",	  "");
			// Missing attributes become empty strings, so such a parameter is never a reference.
			m_value =	XmlLib.GetAttr(node,"data",	  "");
		}
	}
}
