using System;
using System.Xml;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

using static DALDELIO.Shared;
using DALDELIO.Xml;

namespace DALDELIO.Mado.Config
{
	//	Query interface
	public class MadoQuery
	{
		// Parent
		public MadoMgr Parent { get; private set; }

		// Type
		public MadoSqlTypes Type { get; set; }

		// Query Sql, with embedded ${name} values to replace with parameters
		public string Sql { get; set; }
		// Queries are not run inside a transaction
		public bool IsTransactional
		{
			get
			{
				return false;
			}
		}

		//
		//	Constructors
		//
		public MadoQuery(MadoMgr dbmgr)
			: this(dbmgr, MadoSqlTypes.Unknown)
		{
		}

		//	Sql parameters
		private Dictionary<string, MadoSqlParameter> Params = new Dictionary<string, MadoSqlParameter>();

		public MadoQuery(MadoMgr dbmgr, MadoSqlTypes type)
		{
			Type = type;
			Parent = dbmgr;
		}

		public MadoQuery(MadoMgr dbmgr, MadoSqlTypes type, string sql)
			: this(dbmgr, type)
		{
			Sql = sql;
		}

		//
		//	XML construction
		//
		public MadoQuery(MadoDatastore datastore, XmlNode node)
			: this(datastore.Parent)
		{
			// type is optional
			Type = MadoSqlLib.FromName(XmlLib.GetAttr(node, "type", "select").ToLowerInvariant());
			// sql
			XmlNode child = node.SelectSingleNode("sql");
			if (child != null) {
				Sql = child.InnerText;
			}
			// parameter nodes
			XmlNodeList nodes = node.SelectNodes("parameter");
			if (nodes != null) {
				foreach (XmlNode pnode in nodes) {
					MadoSqlParameter p = new MadoSqlParameter(pnode);
					Params[p.Name] = p;
				}
			}
		}

		// Functions
		//	Execute Sql resolving parameters values
		//	params array of name/value pairs
		public IDataReader Execute(MadoCnx cnx, params object[] parameters)
		{
			string code = "";
			List<object> values = new List<object>();
			int start = 0;
			int curpos, endpos;

			// Simple parameter placeholder (e.g. ${filename})
			// NOTE: only one layer of parameter resolution is supported
			while (true) {
				// Find beginning of path
				if ((curpos = Sql.IndexOf("${", start)) < 0) {
					// No more subchunks, just add the overall ending chunk
					code += Sql.Substring(start);
					break;
				}
				// Find end of path
				if ((endpos = Sql.IndexOf('}', curpos + 2)) < 0) {
					// No more subchunks, just add the overall ending chunk
					code += Sql.Substring(start);
					break;
				}
				// Add previous text
				if (curpos != start) {
					code += Sql.Substring(start, curpos - start);
				}
				// Check if a parameter
				string name = Sql.Substring(curpos + 2, endpos - curpos - 2);
				// Find parameter
				string value = FindParameterValue(name, parameters);

				// Missing parameter
				if (value == null) {
					throw new MadoxMissingParameter(name);
				}
				// Pass the value as a command parameter; quotes around the placeholder go with it
				bool quoted = curpos > start && Sql[curpos - 1] == '\'' && endpos + 1 < Sql.Length && Sql[endpos + 1] == '\'';
				if (quoted) {
					code = code.Substring(0, code.Length - 1);
				}
				code += cnx.ParameterMarker(values.Count);
				values.Add(value);
				// Next search beyond end of parameter
				start = quoted ? endpos + 2 : endpos + 1;
			}

			// Process sql according to type of sql
			switch (Type) {
				case MadoSqlTypes.Execute:
					cnx.ExecuteSql(code, values.ToArray());
					return null;

				case MadoSqlTypes.Select:
					return cnx.FetchData(code, CommandType.Text, values.ToArray());
			}

			return null;
		}

		//
		//	Resolve parameter value
		//	name Name (without ${ })
		//	parameters Array of parameters as name/value pairs
		private string FindParameterValue(string name, object[] parameters)
		{
			int i;
			// Compare explicit parameters first
			for (i = 0; i < parameters.Length; i += 2) {
				if (parameters[i].ToString().Equals(name)) {
					// Only string values supported in queries
					return parameters[i + 1].ToString(); 
				}
			}
			
			// Compare all params (these should not be referenced, but just in case)
			string value = Parent.GetParameter(name);
			if (value != null) {
				return value;
			}

			// Potential unset explicit parameter
			if (!Params.ContainsKey(name)) {
				return null;
			}

			// Resolve parameter found in datastore parameters
			MadoSqlParameter param = Params[name];
			if (param.IsReference) {
				// Resolve registered parameter name
				return FindParameterValue(param.ReferencedName, parameters);
			} else {
				// Return parameter value
				return param.Value;
			}
		}
	}
}
