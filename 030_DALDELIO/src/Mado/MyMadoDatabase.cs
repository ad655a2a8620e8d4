/*
 * Wraps a single ADO.NET connection, held in a protected field that this class only clears and
 * never opens, so callers need a connection already set before using any helper. Most query
 * helpers first format the SQL with FormatSQL, filling {n} codes with the arguments in the
 * invariant culture. They then create a command on that connection and run it. GetRow and GetRows
 * return readers already positioned on their first row, or null when there is none. The GetData,
 * GetDataEx and GetScalars helpers close the readers they open, while readers returned directly
 * should be closed through Close(reader).
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Globalization;

using static DALDELIO.Shared;

namespace DALDELIO.Mado
{
	//
	//	Base class for all database implemetations
	//	Provides functionality for general MS compatible databases
	//
	public abstract class MyMadoDatabase
	{
		//
		//	Database context
		//
		protected IDbConnection Connection;

		public bool IsOpen
		{
			// Reports only whether a connection object is held, not its ConnectionState; Close
			// resets the field to null.
			get { return (Connection != null); }
		}

		public virtual void Close()
		{
			if (Connection != null) {
				// Close errors are swallowed so the field is still cleared and a second Close does
				// nothing.
				try {
					Connection.Close();
				} catch {
				}
				Connection = null;
			}
		}

		//
		//	Command of the connection's own provider
		//
		protected IDbCommand CreateCommand(string sql)
		{
			IDbCommand cmd = Connection.CreateCommand();
			cmd.CommandText = sql;
			return cmd;
		}

		//
		//	Format Sql without time conversion, use invariant culture
		//
		public virtual string FormatSQL(string sql, params object[] args)
		{
			// Arguments are pasted in as text, so they must already be valid SQL fragments; for
			// example FormatSQL("select * from {0}", "T") gives "select * from T".
			return string.Format(CultureInfo.InvariantCulture, sql, args);
		}

		//
		//	Get first row selected
		//	Sql string with {n} codes
		//
		public virtual IDataReader GetRow(string sql, params object[] args)
		{
			sql = FormatSQL(sql, args);
			IDbCommand cmd = CreateCommand(sql);
			return GetRow(cmd);
		}

		public virtual IDataReader GetRow(IDbCommand cmd)
		{
			IDataReader reader = cmd.ExecuteReader(CommandBehavior.SingleRow);
			if (reader == null) {
				return null;
			}
			// With no row the reader is closed and null returned, so a non-null result is always
			// on the first row.
			if (!reader.Read()) {
				Close(reader);
				reader = null;
			}
			return reader;
		}

		//
		//	Sql string with {n} codes
		//
		public virtual object[] GetData(string sql, params object[] args)
		{
			sql = FormatSQL(sql, args);
			IDbCommand cmd = CreateCommand(sql);
			return GetData(cmd);
		}

		public virtual object[] GetData(IDbCommand cmd)
		{
			IDataReader reader = GetRow(cmd);
			if (reader == null) {
				return null;
			}
			object[] rv = GetData(reader);
			Close(reader);
			return rv;
		}

		public virtual object[] GetData(IDataReader reader)
		{
			// One slot per column in column order; database nulls stay as DBNull.Value here.
			object[] rv = new object[reader.FieldCount];
			reader.GetValues(rv);
			return rv;
		}

		//
		//	Sql string with {n} codes
		//
		public virtual Hashtable GetDataEx(string sql, params object[] args)
		{
			sql = FormatSQL(sql, args);
			IDbCommand cmd = CreateCommand(sql);
			return GetDataEx(cmd);
		}

		public virtual Hashtable GetDataEx(IDbCommand cmd)
		{
			IDataReader reader = GetRow(cmd);
			if (reader == null) {
				return null;
			}
			Hashtable rv = GetDataEx(reader);
			Close(reader);
			return rv;
		}

		public virtual Hashtable GetDataEx(IDataReader reader)
		{
			Hashtable rv = new Hashtable();
			// Columns are walked from last to first, so when two columns share a name the leftmost
			// non-null value is the one kept; null and DBNull columns get no key at all.
			for (int i = reader.FieldCount - 1; i >= 0; i--) {
				string name = reader.GetName(i);
				object v = reader.GetValue(i);
				if (v != null && v != DBNull.Value) {
					rv[name] = v;
				}
			}
			return rv;
		}

		//
		//	Return many rows from select
		//	Sql string with {n} codes
		//
		public virtual IDataReader GetRows(string sql, params object[] args)
		{
			sql = FormatSQL(sql, args);
			IDbCommand cmd = CreateCommand(sql);
			return GetRows(cmd);
		}

		public virtual IDataReader GetRows(IDbCommand cmd)
		{
			// SingleResult limits the reader to the first result set; the first row is already
			// read, so callers use the current row before calling Read.
			IDataReader reader = cmd.ExecuteReader(CommandBehavior.SingleResult);
			if (reader == null) {
				return null;
			}
			if (!reader.Read()) {
				Close(reader);
				reader = null;
			}
			return reader;
		}

		//
		//	Return first column of many rows from select
		//	Sql string with {n} codes
		//
		public virtual object[] GetScalars(string sql, params object[] args)
		{
			sql = FormatSQL(sql, args);
			IDbCommand cmd = CreateCommand(sql);
			return GetScalars(cmd);
		}

		public virtual object[] GetScalars(IDbCommand cmd)
		{
			IDataReader reader = GetRows(cmd);
			if (reader == null) {
				// An empty result gives an empty array, not null.
				return new object[0];
			}
			ArrayList list = new ArrayList();

			try {
				// do-while because GetRows has already advanced onto the first row; finally closes
				// the reader even if GetValue throws.
				do {
					list.Add(reader.GetValue(0));
				} while (reader.Read());
			} finally {
				Close(reader);
			}
			return list.ToArray();
		}

		//
		//	Sql string with {n} codes
		//
		public virtual int ExecuteNonQuery(string sql, params object[] args)
		{
			sql = FormatSQL(sql, args);
			IDbCommand cmd = CreateCommand(sql);
			int rv = cmd.ExecuteNonQuery();
			return rv;
		}

		public virtual int ExecuteNonQuery(OleDbCommand cmd)
		{
			if (cmd.Connection == null) {
				// Commands without a connection are attached to the held one, which must be an
				// OleDbConnection or the cast throws.
				cmd.Connection = (OleDbConnection)Connection;
			}
			int rv = cmd.ExecuteNonQuery();
			return rv;
		}

		//
		//	Sql string with {n} codes
		//
		public virtual object ExecuteScalar(string sql, params object[] args)
		{
			sql = FormatSQL(sql, args);
			IDbCommand cmd = CreateCommand(sql);
			object rv = cmd.ExecuteScalar();
			return rv;
		}

		public virtual object ExecuteScalar(OleDbCommand cmd)
		{
			// Runs on whatever connection the command already carries.
			object rv = cmd.ExecuteScalar();
			return rv;
		}

		//
		//	Execute SQL Insert
		//
		public virtual void ExecInsert(string table, params object[] args)
		{
			IDbCommand cmd = Connection.CreateCommand();
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("insert into {0}", table);

			StringBuilder cols = new StringBuilder();
			StringBuilder vals = new StringBuilder();
			// args are name/value pairs: even entries are column names, odd entries their values.
			for (int i = 0; i < args.Length; i += 2) {
				cols.AppendFormat(",{0}", args[i]);
				// The ? markers are positional, so parameters are added in the same order as the
				// columns.
				vals.Append(",?");
				IDbDataParameter p = cmd.CreateParameter();
				p.ParameterName = (string)args[i];
				p.Value = args[i + 1];
				cmd.Parameters.Add(p);
			}
			// Drops the leading commas; args ("A",1,"B",2) on table T give "insert into T(A,B)
			// values (?,?)". With no args the builders are empty and Remove throws.
			cols.Remove(0, 1);
			vals.Remove(0, 1);
			sb.AppendFormat("({0}) values ({1})", cols, vals);
			cmd.CommandText = sb.ToString();
			cmd.CommandType = CommandType.Text;
			cmd.ExecuteNonQuery();
		}

		//
		//	Execute SQL Update
		//
		public virtual void ExecUpdate(string table, string where, params object[] args)
		{
			IDbCommand cmd = Connection.CreateCommand();
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("update {0} set ", table);
			for (int i = 0; i < args.Length; i += 2) {
				sb.AppendFormat("{0} = ?,", args[i]);
				IDbDataParameter p = cmd.CreateParameter();
				p.ParameterName = (string)args[i];
				p.Value = args[i + 1];
				cmd.Parameters.Add(p);
			}
			// Drops the trailing comma, giving e.g. "update T set A = ?,B = ? where (id=5)"; the
			// where text is inserted as given.
			sb.Remove(sb.Length - 1, 1);
			sb.AppendFormat(" where ({0})", where);
			cmd.CommandText = sb.ToString();
			cmd.CommandType = CommandType.Text;
			cmd.ExecuteNonQuery();
		}

		//
		//	Close reader
		//
		public virtual void Close(IDataReader reader)
		{
			try {
				if (reader != null) {
					reader.Close();
				}
			} catch (Exception e) {
				// Close failures are only logged, never rethrown.
				Tracer.Debug(e, "MyMadoDatabase: Close");
			}
		}

		//
		//	Create data adapter for accessing data directly
		//	Sql string with {n} codes
		//
		public OleDbDataAdapter CreateDataAdapter(string sql, params object[] args)
		{
			return new OleDbDataAdapter(FormatSQL(sql, args), (OleDbConnection)Connection);
		}

		//
		//	Create an updater for target table (single table one-to-one updates)
		//
		public IMadoDatabaseUpdater CreateUpdaterForTable(string name)
		{
			// "top 1" limits the fetch to a single row; the table name is inserted by FormatSQL.
			return CreateUpdater("select top 1 * from {0}", name);
		}

		//
		//	Create an updater through query
		//	NOTE: will extract ALL values from query
		//
		public IMadoDatabaseUpdater CreateUpdater(string sql, params object[] args)
		{
			IMadoDatabaseUpdater rv = new MyMadoDatabaseUpdater(this);
			// The updater is opened at once on the formatted query.
			rv.Open(FormatSQL(sql, args));
			return rv;
		}

		//
		//	Get names of tables
		//
		public virtual string[] GetTableNames()
		{
			// The schema table has one row per table, and each TABLE_NAME value is copied out.
			DataTable t = ((DbConnection)Connection).GetSchema("Tables");
			if (t == null) {
				return null;
			}
			List<string> tables = new List<string>();
			foreach (DataRow row in t.Rows) {
				tables.Add(row["TABLE_NAME"].ToString());
			}
			return tables.ToArray();
		}

		//
		// Get stored procedures.
		//
		public virtual string[] GetProcedureNames()
		{
			// Null restrictions ask the OLE DB provider for every procedure it exposes.
			DataTable t = ((OleDbConnection)Connection).GetOleDbSchemaTable(OleDbSchemaGuid.Procedures, null);
			if (t == null) {
				return null;
			}
			List<string> procs = new List<string>();
			foreach (DataRow row in t.Rows) {
				procs.Add(row["PROCEDURE_NAME"].ToString());
			}
			return procs.ToArray();
		}

		//
		//	Construction
		//
		protected MyMadoDatabase()
		{
		}

		/// <summary>
		/// The finalizer closes the connection if the object is collected while still open,
		/// ignoring any error.
		/// </summary>
		~MyMadoDatabase()
		{
			try {
				Close();
			} catch {
			}
		}
	}
}
