/*
 * Maps query type names to MadoSqlTypes and describes named SQL parameters whose value may refer
 * to another parameter with ${name} syntax.
 */
using System;
using System.Xml;

using static DALDELIO.Shared;
using DALDELIO.Xml;

namespace DALDELIO.Mado.Config
{
	//	Sql related enumerations
	public static class MadoSqlLib
	{
		public static MadoSqlTypes FromName(string name)
		{
			name = name.ToLowerInvariant();
			if (name.Equals("select")) {
				return MadoSqlTypes.Select;
			} else if (name.Equals("execute")) {
				return MadoSqlTypes.Execute;
			}
			// Any name other than select or execute is logged and treated as Select.
			Tracer.Debug("MadoSqlLib:Invalid query type name '{0}'. Default 'select' assumed.", name);
			return MadoSqlTypes.Select;
		}
	}

	//	Sql parameter description
	public class MadoSqlParameter
	{
		public string Name { get; set; }
		public string Value { get; set; }

		// Is a reference?
		public bool IsReference
		{
			get { return Value.StartsWith("${") && Value.EndsWith("}"); }
		}
		public string ReferencedName
		{
			// Strips the two-character prefix and the closing brace: "${abc}" has length 6, so
			// Substring(2, 3) gives "abc".
			get { return Value.Substring(2, Value.Length - 3); }
		}

		// Constructors
		public MadoSqlParameter()
		{
		}

		public MadoSqlParameter(string name, string value)
			: this()
		{
			Name = name;
			Value = value;
		}

		public MadoSqlParameter(XmlNode node)
			: this()
		{
			Name = XmlLib.GetAttr(node, "name", "");
			// Missing name or data attributes default to an empty string.
			Value = XmlLib.GetAttr(node, "data", "");
		}
	}
}
